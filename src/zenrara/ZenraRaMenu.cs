/*
 * Animates an NGUI menu panel in and out with HOTween. Slide types move localPosition by about one
 * screen width, and fade types tween scale and UIPanel alpha. Show brings the panel forward,
 * starts an In tween, activates it and shows the modal block only for popups. In tweens end in
 * TransitionInComplete, which re-enables GelManager buttons and raises TransitionInCompleteEvent.
 * Out tweens end in ResetGameObject, which restores the pose, deactivates the panel and raises
 * TransitionOutCompleteEvent.
 */
using UnityEngine;


namespace zenrara
{
public class ZenraRaMenu : MonoBehaviour
{
	public delegate void TransitionInCompleteDelegate();
	public delegate void TransitionOutCompleteDelegate();
	public event TransitionInCompleteDelegate TransitionInCompleteEvent;
	public event TransitionOutCompleteDelegate TransitionOutCompleteEvent;
	public enum MenuType
	{
		None,
		SlideLeft,
		SlideRight,
		FadeIn,
		FadeOut
	}

	public enum DirectionType
	{
		In,
		Out
	}
	
	/// <summary>
	/// TWEEN_START_SCALE and TWEEN_START_ALPHA are where a popup fade-in starts and where a
	/// fade-out ends.
	/// </summary>
	public const float TWEEN_DURATION_POSITION = 0.8f;
	public const float TWEEN_DURATION_POPUP_IN = 0.3f;
	public const float TWEEN_DURATION_POPUP_OUT = 0.2f;
	public const float TWEEN_START_SCALE = 0.9f;
	public const float TWEEN_START_ALPHA = 0f;
	
	private const Holoville.HOTween.EaseType EASE_DIRECTION_TYPE = Holoville.HOTween.EaseType.EaseInOutCubic;
	private const Holoville.HOTween.EaseType EASE_POPUP_TYPE = Holoville.HOTween.EaseType.EaseOutCubic;
	
	private const int PANEL_PADDING = 10;
	
	/// <summary>
	/// Active only while a popup menu is shown.
	/// </summary>
	[SerializeField]
	private GameObject _modalBlock;
	
	public bool isCutscene = false;
	[HideInInspector]
	public bool isPopup = false;
	[HideInInspector]
	public ZenraRaMenu previousMenu;
	
	[HideInInspector]
	public ZenraRaMenu parentGateNextMenu;
	
	public void Awake()
	{
		
	}
	
	public void Show(MenuType transiton)
	{
		NGUITools.BringForward(gameObject);
		// With MenuType.None no tween runs, so no completion event fires, but the panel is still
		// activated.
		StartTween(transiton, DirectionType.In);
		NGUITools.SetActive(gameObject, true);
		if(!isPopup)
			NGUITools.SetActive( _modalBlock, false );
		else
			NGUITools.SetActive( _modalBlock, true );
	}
	
	public void Hide(MenuType transiton)
	{
		// MenuType.None starts no tween, so the menu stays active and TransitionOutCompleteEvent
		// never fires.
		StartTween(transiton, DirectionType.Out);
	}

	public void ClosePopup()
	{
		// GelManager is told before the 0.2 s fade-out begins, not when it ends.
		ZenraRaManager.Instance.GelManager.PopupClosed();
		
		StartTween(MenuType.FadeOut, DirectionType.Out);
	}
	
	private void StartTween(MenuType transiton, DirectionType direction)
	{
		switch (transiton)
		{
		case MenuType.SlideLeft:
		case MenuType.SlideRight:
			// Only slides disable buttons here, and only TransitionInComplete re-enables them, so
			// an Out slide's completion does not.
			ZenraRaManager.Instance.GelManager.DectivateButtons();
			TweenPosition(transiton, direction);
			break;

		case MenuType.FadeIn:
		case MenuType.FadeOut:
			TweenPopup(transiton, direction);
			break;
		}
	}
	
	private void TweenPosition(MenuType transiton, DirectionType direction)
	{
		// Slide distance is one screen width in UIRoot-adjusted units plus padding. For example,
		// an adjustment of 1.0 on a 1024-pixel-wide screen gives 1034.
		int pixelPos = Mathf.FloorToInt(UIRoot.GetPixelSizeAdjustment(gameObject) * Screen.width) + PANEL_PADDING;
		
		switch(transiton)
		{
		case MenuType.SlideLeft:
			switch (direction)
			{
			case DirectionType.In:
				// From runs from the offset back to the current localPosition, so SlideLeft enters
				// from the right and exits to the left.
				Holoville.HOTween.HOTween.From(gameObject.transform, TWEEN_DURATION_POSITION, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(pixelPos, 0.5f, 0.0f)).Ease(EASE_DIRECTION_TYPE).OnComplete(TransitionInComplete));
				break;
			case DirectionType.Out:
				Holoville.HOTween.HOTween.To(gameObject.transform, TWEEN_DURATION_POSITION, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(-pixelPos, 0.5f, 0.0f)).Ease(EASE_DIRECTION_TYPE).OnComplete(ResetGameObject, new object[] {gameObject}));
				break;
			}
			break;

		case MenuType.SlideRight:
			switch (direction)
			{
			case DirectionType.In:
				Holoville.HOTween.HOTween.From(gameObject.transform, TWEEN_DURATION_POSITION, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(-pixelPos, 0f, 0f)).Ease(EASE_DIRECTION_TYPE).OnComplete(TransitionInComplete));
				break;
			case DirectionType.Out:
				Holoville.HOTween.HOTween.To(gameObject.transform, TWEEN_DURATION_POSITION, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(pixelPos, 0f, 0f)).Ease(EASE_DIRECTION_TYPE).OnComplete(ResetGameObject, new object[] {gameObject}));
				break;
			}
			break;
		}
	}
	
	private void TweenPopup(MenuType transiton, DirectionType direction)
	{
		switch (direction)
		{
		case DirectionType.In:
			// Scale goes from 0.9 to 1. Only the alpha tween carries the callback, so
			// TransitionInComplete runs once.
			Holoville.HOTween.HOTween.From(gameObject.transform, TWEEN_DURATION_POPUP_IN, new Holoville.HOTween.TweenParms().Prop("localScale", new Vector3(TWEEN_START_SCALE, TWEEN_START_SCALE, 0f)).Ease(EASE_POPUP_TYPE));
			Holoville.HOTween.HOTween.To(gameObject.transform, TWEEN_DURATION_POPUP_IN, new Holoville.HOTween.TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EASE_POPUP_TYPE));
			Holoville.HOTween.HOTween.From(gameObject.GetComponent<UIPanel>(), TWEEN_DURATION_POPUP_IN, new Holoville.HOTween.TweenParms().Prop("alpha", TWEEN_START_ALPHA).Ease(EASE_POPUP_TYPE).OnComplete(TransitionInComplete));
			break;
		case DirectionType.Out:
			Holoville.HOTween.HOTween.To(gameObject.transform, TWEEN_DURATION_POPUP_OUT, new Holoville.HOTween.TweenParms().Prop("localScale", new Vector3(TWEEN_START_SCALE, TWEEN_START_SCALE, 0f)).Ease(EASE_POPUP_TYPE));
			// Completion hangs on the alpha tween, which has the same duration as the scale tween.
			Holoville.HOTween.HOTween.To(gameObject.GetComponent<UIPanel>(), TWEEN_DURATION_POPUP_OUT, new Holoville.HOTween.TweenParms().Prop("alpha", TWEEN_START_ALPHA).Ease(EASE_POPUP_TYPE).OnComplete(ResetGameObject, new object[] {gameObject}));
			break;
		}
	}
	
	private void TransitionInComplete()
	{		
		ZenraRaManager.Instance.GelManager.ActivateButtons();
		if( TransitionInCompleteEvent != null )
			TransitionInCompleteEvent();
	}

	private void ResetGameObject(Holoville.HOTween.TweenEvent data)
	{
		// The parms array holds the menu's own GameObject, passed in by the Out tweens.
		GameObject tweenGameObject = ((object[]) data.parms)[0] as GameObject;
		// Restoring the transform and full alpha undoes what the Out tween left, so the next From
		// tween starts from the neutral pose.
		tweenGameObject.transform.localRotation = Quaternion.identity;
		tweenGameObject.transform.localPosition = Vector3.zero;
		tweenGameObject.transform.localScale = Vector3.one;
		tweenGameObject.GetComponent<UIPanel>().alpha = 1.0f;
		NGUITools.SetActive(tweenGameObject, false);
		if( TransitionOutCompleteEvent != null )
			TransitionOutCompleteEvent();
	}
}
}
