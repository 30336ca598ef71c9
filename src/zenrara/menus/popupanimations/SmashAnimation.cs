/*
 * Runs a looping pulse on a sprite's scale on each enable and kills it on disable: grow over 0.4s,
 * snap smaller over 0.1s, settle over 0.3s, then pause 1s, for 1.8s per loop.
 */
using UnityEngine;
using Holoville.HOTween;

namespace zenrara.menus.popupanimations{
	public class SmashAnimation : MonoBehaviour
	{
		private UI2DSprite _sprite;
		private Sequence _sequence;
		private Vector3 _origional;
		
		void Awake() {
			_sprite = GetComponent<UI2DSprite>();
			_origional = _sprite.transform.localScale;
		}

		void OnEnable()
		{
			// Restores the scale saved in Awake so each run starts from the same size.
			_sprite.transform.localScale = _origional;
			
			_sequence = new Sequence(new SequenceParms().Loops(-1));
			
			// The targets are absolute scales, not multiples of the saved scale, so the pulse
			// always ends at 1.
			_sequence.Append(HOTween.To(_sprite.transform, 0.4f, new TweenParms().Prop("localScale", new Vector3(1.05f, 1.05f)).Ease(EaseType.EaseInCubic)));
			_sequence.Append(HOTween.To(_sprite.transform, 0.1f, new TweenParms().Prop("localScale", new Vector3(0.9f, 0.9f)).Ease(EaseType.EaseInSine)));
			_sequence.Append(HOTween.To(_sprite.transform, 0.3f, new TweenParms().Prop("localScale", new Vector3(1f, 1f)).Ease(EaseType.EaseOutSine)));
			_sequence.AppendInterval(1f);
			
			_sequence.Play();
		}
		
		void OnDisable()
		{
			_sequence.Kill();
		}
	}
	
}
