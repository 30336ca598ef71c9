/*
 * Invisible trigger that fires once, on contact by a player-controlled Player or a non-player
 * collider. Pausing tutorials also play voice-over and take over the swipe callback. OnGesture
 * then waits for the gesture that matches the tutorial type, and Success releases the callback,
 * closes the tutorial, re-enables the player's gesture listener and replays the gesture on the
 * player.
 */
using UnityEngine;
using zenrara;

public class TriggerTutorial : TriggerboxVisibilityOff
{
	public ZenraRaManager.TutorialType tutorialtype;

	public bool willPause = true;

	void OnTriggerEnter(Collider col)
	{
		Player player = col.transform.root.GetComponent<Player>();
		if(player != null)
		if(!player.isPlayerControlled)
			return;

		// The player check comes first, so a non-controlled Player does not use up the trigger.
		// Disabling the collider makes later contacts return here.
		if (!collider.enabled)
		{
			return;
		}
		collider.enabled = false;
		// The collider is already off at this point, so without the manager the trigger is spent
		// with nothing shown.
		if (ZenraRaManager.Instance == null)
			return;

		if(willPause)
		{
			ZenraRaManager.Instance.GameShowTutorial(tutorialtype);

			if(GameManager.Instance.audiomanager != null)
				GameManager.Instance.audiomanager.playTutorialVO((int)tutorialtype);

			if (SwipeGestures.Instance != null)
				SwipeGestures.Instance.OnGestureCallback = OnGesture;
		}
		else
		{
			ZenraRaManager.Instance.GameShowInGamePopup(tutorialtype);
		}
	}

	void OnGesture(SwipeGestures.Gesture gesture)
	{
		// The Scent tutorial accepts any gesture, and Success does not forward it.
		if (tutorialtype == ZenraRaManager.TutorialType.Scent)
		{
			Success(gesture);
			return;
		}
		// A listed gesture of the wrong kind just breaks, and only unlisted ones reach Fail, which
		// does nothing. Either way the callback stays set and the tutorial keeps waiting.
		switch (gesture)
		{
			case SwipeGestures.Gesture.SwipeDown:
				if (tutorialtype == ZenraRaManager.TutorialType.Duck)
				{
					Success(gesture);
				}
				break;		
			case SwipeGestures.Gesture.SwipeUp:
				if (tutorialtype == ZenraRaManager.TutorialType.Jump)
				{
					Success(gesture);
				}
				break;		
			case SwipeGestures.Gesture.Tap:
				if (tutorialtype == ZenraRaManager.TutorialType.Smash)
				{
					Success(gesture);
				}
				break;
			case SwipeGestures.Gesture.SwipeRight:
			case SwipeGestures.Gesture.SwipeLeft:
				if (tutorialtype == ZenraRaManager.TutorialType.Move)
				{
					Success(gesture);
				}
				break;
			default:
				Fail();
				break;
		}
	}

	void Success(SwipeGestures.Gesture gesture)
	{
		if (SwipeGestures.Instance != null)
			SwipeGestures.Instance.OnGestureCallback = null;

		ZenraRaManager.Instance.GameCloseTutorial();
		GameManager.Instance.player.ActivateGestureListener(true);
		if(tutorialtype != ZenraRaManager.TutorialType.Scent)
			GameManager.Instance.player.OnGesture(gesture);
	}

	void Fail()
	{
		// You need to do the correct gesture.
	}
}
