/*
 * Shows a tutorial popup for one ZenraRaManager.TutorialType, with the web or mobile icon and a
 * localized tip. Callers set tutorialType and isDeath before calling Show. A death popup stays
 * until Hide is called; an in-game popup schedules Hide after _inGamePopupDuration. Show grows and
 * fades the panel in from 0.8 scale and alpha; Hide tweens back to those values and then runs
 * OnDisable, which deactivates the popup and restores the panel for the next Show.
 */
using wellevio;
using Holoville.HOTween;
using UnityEngine;
using I2.Loc;


namespace zenrara.menus
{	
	public class InGamePopup : MonoBehaviour
	{
		[HideInInspector] public ZenraRaManager.TutorialType
			tutorialType;
		/// <summary>
		/// Set by Show and cleared by Hide when its tween starts, not when the fade ends.
		/// </summary>
		[HideInInspector] public bool
			isVisible;
		[HideInInspector] public bool
			isDeath;

		[SerializeField] private UI2DSprite
			_panel;
		[SerializeField] private UILabel
			_deathLabel;
		[SerializeField] private UILabel
			_ingameLabel;
		[SerializeField] private UI2DSprite
			_iconBarge;
		[SerializeField] private UI2DSprite
			_iconBargePC;
		[SerializeField] private UI2DSprite
			_iconJump;
		[SerializeField] private UI2DSprite
			_iconJumpPC;
		[SerializeField] private UI2DSprite
			_iconDuck;
		[SerializeField] private UI2DSprite
			_iconDuckPC;
		[SerializeField] private UI2DSprite
			_iconSwipe;
		[SerializeField] private UI2DSprite
			_iconSwipePC;
		[SerializeField] private float
			_tweenDuration;
		[SerializeField] private float 
			_inGamePopupDuration;
		[SerializeField] private GameObject 
			_deathLabelHolder;
		[SerializeField] private GameObject 
			_ingameLabelHolder;

		/// <summary>
		/// Start and end point of the Show and Hide tweens for both panel scale and alpha.
		/// </summary>
		private float 
			_tweenScale = 0.8f;
		private float 
			_tweenAlpha = 0.8f;

		private void Awake()
		{
		}

		private void OnEnable()
		{
			// Show activates the object before turning one holder on, so this reset runs first and
			// only the chosen holder ends up visible.
			_deathLabelHolder.SetActive(false);
			_ingameLabelHolder.SetActive(false);
		}

		private void OnDisable()
		{
			// Also passed as the Hide tween's completion callback, so the popup deactivates itself
			// once fully faded; the panel goes back to full size and alpha for the next Show.
			NGUITools.SetActive(gameObject, false);
			_panel.gameObject.transform.localScale = Vector3.one;
			_panel.alpha = 1f;
		}

		public void Show()
		{
			DisableIcons();

			InitPopup();

			isVisible = true;

			NGUITools.SetActive(gameObject, true);
			// The From tweens end at the current panel values, which OnDisable restored to scale 1
			// and alpha 1.
			HOTween.From(_panel.gameObject.transform, _tweenDuration, new TweenParms()
			           .Prop("localScale", new Vector3(_tweenScale, _tweenScale, 0))
			           .Ease(EaseType.EaseOutCubic)
			           );
			
			HOTween.From(_panel, _tweenDuration, new TweenParms()
			           .Prop("alpha", _tweenAlpha)
			           .Ease(EaseType.EaseOutCubic)
			           );

			if(isDeath)
			{
				_deathLabelHolder.SetActive(true);
			}else{
				_ingameLabelHolder.SetActive(true);
				// Runs only for in-game tips; Invoke finds Hide by this string name.
				Invoke("Hide", _inGamePopupDuration);
			}
		}

		public void Hide()
		{
			isVisible = false;
			
			HOTween.To(_panel.gameObject.transform, _tweenDuration, new TweenParms()
			           .Prop("localScale", new Vector3(_tweenScale, _tweenScale, 0))
			           .Ease(EaseType.EaseOutCubic)
			           );
			
			HOTween.To(_panel, _tweenDuration, new TweenParms()
			           .Prop("alpha", _tweenAlpha)
			           .Ease(EaseType.EaseOutCubic)
			           .OnComplete(OnDisable)
			           );
		}

		private void DisableIcons()
		{
			NGUITools.SetActive(_iconBarge.gameObject, false);
			NGUITools.SetActive(_iconJump.gameObject, false);
			NGUITools.SetActive(_iconDuck.gameObject, false);
			NGUITools.SetActive(_iconSwipe.gameObject, false);
			NGUITools.SetActive(_iconBargePC.gameObject, false);
			NGUITools.SetActive(_iconJumpPC.gameObject, false);
			NGUITools.SetActive(_iconDuckPC.gameObject, false);
			NGUITools.SetActive(_iconSwipePC.gameObject, false);
		}

		private void InitPopup()
		{
			string outcome = string.Empty;
			
			// Smash, Jump, Duck and Move map to tip terms 0, 1, 2 and 3, with the DEATH_ or
			// INGAME_ prefix chosen by isDeath. Any other type leaves the text empty and no icon
			// shown.
			switch(tutorialType)
			{
				case ZenraRaManager.TutorialType.Smash:
					if(P3Globals.isWeb)
					{
						NGUITools.SetActive(_iconBargePC.gameObject, true);
					}else
					{
						NGUITools.SetActive(_iconBarge.gameObject, true);
					}
					
					if(isDeath)
					{
						outcome = LocalizationManager.GetTermTranslation("DEATH_TIP_0");
					}else{
						outcome = LocalizationManager.GetTermTranslation("INGAME_TIP_0");
					}
					break;
				case ZenraRaManager.TutorialType.Jump:
					
					if(P3Globals.isWeb)
					{
						NGUITools.SetActive(_iconJumpPC.gameObject, true);
					}else
					{
						NGUITools.SetActive(_iconJump.gameObject, true);
					}
					
					if(isDeath)
					{
						outcome = LocalizationManager.GetTermTranslation("DEATH_TIP_1");
					}else{
						outcome = LocalizationManager.GetTermTranslation("INGAME_TIP_1");
					}
					break;
				case ZenraRaManager.TutorialType.Duck:
					
					if(P3Globals.isWeb)
					{
						NGUITools.SetActive(_iconDuckPC.gameObject, true);
					}else
					{
						NGUITools.SetActive(_iconDuck.gameObject, true);
					}
					
					if(isDeath)
					{
						outcome = LocalizationManager.GetTermTranslation("DEATH_TIP_2");
					}else{
						outcome = LocalizationManager.GetTermTranslation("INGAME_TIP_2");
					}
					break;
				case ZenraRaManager.TutorialType.Move:
					
					if(P3Globals.isWeb)
					{
						NGUITools.SetActive(_iconSwipePC.gameObject, true);
					}else
					{
						NGUITools.SetActive(_iconSwipe.gameObject, true);
					}
					
					
					if(isDeath)
					{
						outcome = LocalizationManager.GetTermTranslation("DEATH_TIP_3");
					}else{
						outcome = LocalizationManager.GetTermTranslation("INGAME_TIP_3");
					}
					break;
			}
			
			// Both labels get the same uppercased text; only the holder activated in Show is seen.
			_deathLabel.text = outcome.ToUpper();
			_ingameLabel.text = outcome.ToUpper();
		}
	}
}
