/*
 * Repeats a fade-in, a diagonal move by animateMoveX and animateMoveY, a fade-out and a pause on a
 * sprite. The HOTween sequence is rebuilt on every enable from the position saved in Awake and
 * killed on disable.
 */
using UnityEngine;
using Holoville.HOTween;

namespace zenrara.menus.popupanimations{
	public class MoveAnimation : MonoBehaviour
	{
		private UI2DSprite _sprite;
		private Sequence _sequence;
		private Vector3 _origional;
		
		public float fadeInTime = 0.3f;
		public EaseType fadeInEaseType = EaseType.EaseOutCubic;
		[Space(5)]
		public float animateTime = 0.8f;
		public EaseType animateEaseType = EaseType.EaseInOutCubic;
		[Space(5)]
		public float fadeOutTime = 0.2f;
		public EaseType fadeOutEaseType = EaseType.EaseOutCubic;
		[Space(5)]
		public int animateMoveX = -120;
		public int animateMoveY = 55;
		[Space(5)]
		public float pauseTime = 1f;
		
		void Awake() {
			_sprite = GetComponent<UI2DSprite>();
			_origional = _sprite.transform.localPosition;
		}
		
		void OnEnable()
		{
			_sprite.transform.localPosition = _origional;
			_sprite.alpha = 0f;
			
			_sequence = new Sequence(new SequenceParms().Loops(-1));
			
			_sequence.Append(HOTween.To(_sprite, fadeInTime, new TweenParms().Prop("alpha", 1f).Ease(fadeInEaseType)));
			// Both offsets are added to the restored start. With the defaults, a sprite at (10,20)
			// moves to (-110,75).
			_sequence.Append(HOTween.To(_sprite.transform, animateTime, new TweenParms().Prop("localPosition", new Vector3(_sprite.transform.localPosition.x + animateMoveX, _sprite.transform.localPosition.y + animateMoveY)).Ease(animateEaseType)));
			_sequence.Append(HOTween.To(_sprite, fadeOutTime, new TweenParms().Prop("alpha", 0f).Ease(fadeOutEaseType)));
			_sequence.AppendInterval(pauseTime);
			
			_sequence.Play();
		}
		
		void OnDisable()
		{
			_sequence.Kill();
		}
	}
	
}
