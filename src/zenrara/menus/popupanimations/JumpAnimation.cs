/*
 * Plays a repeating HOTween loop on a sprite on each enable: fade in, rise by animateDistance,
 * fade out, then pause. The loop is killed on disable. With the defaults one loop takes 2.3
 * seconds.
 */
using UnityEngine;
using Holoville.HOTween;

namespace zenrara.menus.popupanimations{
	public class JumpAnimation : MonoBehaviour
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
		public int animateDistance = 120;
		public float pauseTime = 1f;
		
		void Awake() {
			_sprite = GetComponent<UI2DSprite>();
			_origional = _sprite.transform.localPosition;
		}
		
		void OnEnable()
		{
			_sprite.transform.localPosition = _origional;
			_sprite.alpha = 0f;
			
			// Loops(-1) repeats the sequence until OnDisable kills it. Rebuilding it in each
			// OnEnable keeps the tween values current.
			_sequence = new Sequence(new SequenceParms().Loops(-1));
			
			_sequence.Append(HOTween.To(_sprite, fadeInTime, new TweenParms().Prop("alpha", 1f).Ease(fadeInEaseType)));
			// The target is relative to the restored start. With the default of 120, a sprite at y
			// 0 rises to y 120.
			_sequence.Append(HOTween.To(_sprite.transform, animateTime, new TweenParms().Prop("localPosition", new Vector3(_sprite.transform.localPosition.x, _sprite.transform.localPosition.y + animateDistance)).Ease(animateEaseType)));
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
