/*
 * Shows one pickup badge with the collected skill's icon and a pie timer, then animates it out
 * after the skill's duration. isRunning marks a badge on screen: a new pickup during one cancels
 * the pending hide, clears the icons and resets the timer before showing the new skill. A cancel
 * event stops the pending hide and animates the badge out at once.
 */
using Holoville.HOTween;
using UnityEngine;



namespace zenrara.menus
{	
	public class GamePickup : MonoBehaviour
	{
		[SerializeField] private GameObject
			_pickupGO;
		[SerializeField] private UI2DSprite
			_iconMultiplier;
		[SerializeField] private UI2DSprite
			_iconPath;
		[SerializeField] private UI2DSprite
			_iconShield;
		[SerializeField] private UI2DSprite
			_iconScent;
		[SerializeField] private float
			_tweenDuration = 0.4f;

		private ZenraRaManager
			_uiManager;
		private UIWidget
			_pickupWidget;
		private PieTimer
			_pickupTimer;
		private bool
			isRunning;

		private void Awake()
		{
			_uiManager = ZenraRaManager.Instance;

			_pickupWidget = _pickupGO.GetComponent<UIWidget>();
			_pickupTimer = _pickupGO.GetComponent<PieTimer>();

			//Disable the widget at start
			NGUITools.SetActive(_pickupGO, false);
			DisableIcons();
		}

		private void OnEnable()
		{
			DisableIcons();

			_uiManager.PickupCollectedEvent += OnPickUpCollected;
			_uiManager.PickupCancelledEvent += OnPickUpCancelled;
		}

		private void OnDisable()
		{
			_uiManager.PickupCollectedEvent -= OnPickUpCollected;
			_uiManager.PickupCancelledEvent -= OnPickUpCancelled;
		}

		private void DisableIcons()
		{
			NGUITools.SetActive(_iconPath.gameObject, false);
			NGUITools.SetActive(_iconScent.gameObject, false);
			NGUITools.SetActive(_iconShield.gameObject, false);
			NGUITools.SetActive(_iconMultiplier.gameObject, false);
		}

		private void AnimateOutPickUp()
		{
			isRunning = false;
			// Both tweens last 40% of _tweenDuration (0.16 s with the default 0.4); the scale
			// tween's completion deactivates the badge and its icons.
			HOTween.To(_pickupWidget, _tweenDuration * 0.4f, new TweenParms()
			           .Prop("alpha", 0.6f)
			           .Ease(EaseType.EaseOutCubic)
			           );
			
			HOTween.To(_pickupWidget.gameObject.transform, _tweenDuration * 0.4f, new TweenParms()
			           .Prop("localScale", new Vector3(0.6f, 0.6f))
			           .Ease(EaseType.EaseOutCubic)
			           .OnComplete(HidePickup));
		}

		private void HidePickup()
		{
			DisableIcons();
			NGUITools.SetActive(_pickupGO, false);
		}

		private void OnPickUpCollected(WolfPackManager.SkillType skill, float duration)
		{
			if(isRunning)
			{
				CancelInvoke("AnimateOutPickUp");
				DisableIcons();
				_pickupTimer.Reset();
			}

			isRunning = true;


			// A skill not listed here still shows the badge and timer, only with no icon.
			switch(skill)
			{
				case WolfPackManager.SkillType.Moon_Path:
					NGUITools.SetActive(_iconPath.gameObject, true);
					break;
				case WolfPackManager.SkillType.Super_Sense:
					NGUITools.SetActive(_iconScent.gameObject, true);
					break;
				case WolfPackManager.SkillType.Multiplier:
					NGUITools.SetActive(_iconMultiplier.gameObject, true);
					break;
				case WolfPackManager.SkillType.Shadow_Shield:
					NGUITools.SetActive(_iconShield.gameObject, true);
					break;
			}

			NGUITools.SetActive(_pickupGO, true);
			// Alpha and scale are reset first because the From tweens below run from 0.6 back to
			// these values; a badge left shrunk by AnimateOutPickUp would otherwise end small.
			_pickupWidget.alpha = 1;
			_pickupWidget.gameObject.transform.localScale = Vector3.one;
			
			HOTween.From(_pickupWidget, _tweenDuration, new TweenParms()
			           .Prop("alpha", 0.6f)
			           .Ease(EaseType.EaseOutCubic)
			           );
			
			HOTween.From(_pickupWidget.gameObject.transform, _tweenDuration, new TweenParms()
			           .Prop("localScale", new Vector3(0.6f, 0.6f))
			           .Ease(EaseType.EaseOutBack)
			           );

			//Start animating the timer
			_pickupTimer.StartTimer(duration, true);

			// Invoke looks the method up by this string, so renaming AnimateOutPickUp breaks the
			// hide and the CancelInvoke calls.
			Invoke("AnimateOutPickUp", duration);
		}

		private void OnPickUpCancelled(WolfPackManager.SkillType skill, float duration)
		{
			// Clears isRunning, so a pickup that follows shows without cancelling; the pending hide
			// is cancelled here instead.
			CancelInvoke("AnimateOutPickUp");
			AnimateOutPickUp();
		}
	}
}
