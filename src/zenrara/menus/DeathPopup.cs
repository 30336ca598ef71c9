/*
 * Shows a death tip popup chosen by tutorialType, which callers set before calling Show. Show
 * switches off all four icons, switches on the one matching the type and sets the label to the
 * upper-cased localized tip. It then activates the popup and tweens the panel in from reduced
 * scale and alpha. Hide tweens the panel back to those reduced values, then deactivates the popup
 * and resets the panel. isVisible lets callers track which of the two calls was made last.
 */
using UnityEngine;
using I2.Loc;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

namespace zenrara.menus{
	public class DeathPopup : MonoBehaviour {
	[HideInInspector]
		public ZenraRaManager.TutorialType tutorialType;
	
	[HideInInspector]
		public bool isVisible;

		[SerializeField]
		UI2DSprite _panel;
		[SerializeField]
		UILabel _label;
		[SerializeField]
		UI2DSprite _iconBarge;
		[SerializeField]
		UI2DSprite _iconJump;
		[SerializeField]
		UI2DSprite _iconDuck;
		[SerializeField]
		UI2DSprite _iconSwipe;

		[SerializeField]
		float _tweenDuration;
		/// <summary>
		/// The same 0.8 scale and alpha act as the starting point of Show and the end point of
		/// Hide, so the popup grows in and shrinks out symmetrically.
		/// </summary>
		float _tweenScale = 0.8f;
		float _tweenAlpha = 0.8f;


		void Awake()
		{
		}

		void OnEnable()
		{
		}

		void OnDisable()
		{
			// Keeps the popup's child hierarchy inactive too whenever the object is disabled, and
			// brings the panel back to full size and alpha for the next Show's From tweens.
			NGUITools.SetActive(gameObject, false);
			_panel.gameObject.transform.localScale = Vector3.one;
			_panel.alpha = 1f;

		}
		public void Show(){
			DisableIcons();
			InitPopup();
			isVisible = true;
			NGUITools.SetActive(gameObject, true);	
			// From animates from the given values to the current ones, so Show depends on the
			// panel already sitting at scale 1 and alpha 1. OnDisable restores those values after
			// the previous Hide. The z scale of 0 is the tween's starting value.
			HOTween.From(_panel.gameObject.transform, _tweenDuration, new TweenParms().Prop("localScale", new Vector3(_tweenScale, _tweenScale, 0f)).Ease(EaseType.EaseOutCubic));
			HOTween.From(_panel, _tweenDuration, new TweenParms().Prop("alpha", _tweenAlpha).Ease(EaseType.EaseOutCubic));
	
		}

		public void Hide(){
			// The flag turns false at once, before the out tween has finished.
			isVisible = false;
			HOTween.To(_panel.gameObject.transform, _tweenDuration, new TweenParms().Prop("localScale", new Vector3(_tweenScale, _tweenScale, 0f)).Ease(EaseType.EaseOutCubic));
			// When the fade completes, OnDisable is called directly, deactivates the popup's object
			// and restores the panel.
			HOTween.To(_panel, _tweenDuration, new TweenParms().Prop("alpha", _tweenAlpha).Ease(EaseType.EaseOutCubic).OnComplete(OnDisable));
			

		}

		void DisableIcons(){
			
			NGUITools.SetActive(_iconBarge.gameObject, false);
			NGUITools.SetActive(_iconJump.gameObject, false);
			NGUITools.SetActive(_iconDuck.gameObject, false);
			NGUITools.SetActive(_iconSwipe.gameObject, false);
		}

		void InitPopup(){

			string sLocalized = string.Empty;
			// A type that matches none of the four cases leaves every icon off and the label
			// empty.
			switch(tutorialType){
			case ZenraRaManager.TutorialType.Smash:
				NGUITools.SetActive(_iconBarge.gameObject, true);
				sLocalized = LocalizationManager.GetTermTranslation("DEATH_TIP_0");
				break;
			case ZenraRaManager.TutorialType.Jump:
				NGUITools.SetActive(_iconJump.gameObject, true);
				sLocalized = LocalizationManager.GetTermTranslation("DEATH_TIP_1");
				
				break;
			case ZenraRaManager.TutorialType.Duck:
				NGUITools.SetActive(_iconDuck.gameObject, true);
				sLocalized = LocalizationManager.GetTermTranslation("DEATH_TIP_2");
				
				break;
			case ZenraRaManager.TutorialType.Move:
				NGUITools.SetActive(_iconSwipe.gameObject, true);
				sLocalized = LocalizationManager.GetTermTranslation("DEATH_TIP_3");
				
				break;
			}
			_label.text = sLocalized.ToUpper();
		}
	}
}
