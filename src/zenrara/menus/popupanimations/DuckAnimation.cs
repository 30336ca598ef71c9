/*
 * Loops a sprite through fading in, sliding vertically by animateDistance, fading out and pausing,
 * using a HOTween sequence that is rebuilt each time the object is enabled and killed when it is
 * disabled. With the defaults one loop lasts 2.3 seconds.
 */
using UnityEngine;
using Holoville.HOTween;

namespace zenrara.menus.popupanimations{
	public class DuckAnimation : MonoBehaviour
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
		public int animateDistance = -80;
		public float pauseTime = 1f;

		void Awake() {
			_sprite = GetComponent<UI2DSprite>();
			// Captured once, so every re-enable restarts from the same spot even if a previous run
			// was stopped mid-slide.
			_origional = _sprite.transform.localPosition;
		}

		void OnEnable()
		{
			_sprite.alpha = 0f;
			_sprite.transform.localPosition = _origional;
			
			_sequence = new Sequence(new SequenceParms().Loops(-1));
			
			_sequence.Append(HOTween.To(_sprite, fadeInTime, new TweenParms().Prop("alpha", 1f).Ease(fadeInEaseType)));
			// The target is computed from the position just reset. With a distance of -80, a
			// sprite at y 50 slides down to y -30.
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
