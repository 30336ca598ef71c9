// Replacement for CameraFade (outside code that can't be had): the screen overlay fade kept as state and run on the engine stand-in's frame loop.
using System;
using UnityEngine;

/// <summary>
/// A fade of a full-screen colour overlay: in (from the colour to clear) or out (from clear to the
/// colour), after a delay. There is no screen, so only its end is timed. It
/// runs on real frame time, so a fade started while the game is paused still ends; a new fade
/// replaces the one running, and its callback with it.
/// </summary>
public class CameraFade
{
	static bool _fading;
	static float _duration;
	// Time is summed in double: 60 frames of 1/60 s in float fall short of 1 s.
	static double _delayLeft;
	static double _elapsed;
	static Action _onFadeFinish;

	static CameraFade()
	{
		Engine.UpdateHooks.Add(Tick);
		Engine.ResetHooks.Add(Reset);
	}

	/// <summary>
	/// Calls OnFadeFinish on the frame the fade ends.
	/// </summary>
	public static void StartAlphaFade(Color newScreenOverlayColor, bool isFadeIn, float fadeDuration, float fadeDelay, Action OnFadeFinish = null)
	{
		_duration = fadeDuration;
		_delayLeft = fadeDelay;
		_elapsed = 0;
		_onFadeFinish = OnFadeFinish;
		_fading = true;
	}

	static void Reset()
	{
		_fading = false;
		_onFadeFinish = null;
	}

	static void Tick()
	{
		if (!_fading) return;
		double deltaTime = Time.unscaledDeltaTime;
		if (_delayLeft > 0) {
			_delayLeft -= deltaTime;
			if (_delayLeft > 0) return;
			deltaTime = -_delayLeft;
			_delayLeft = 0;
		}
		_elapsed += deltaTime;
		if (_elapsed < _duration) return;
		_fading = false;
		Action onFadeFinish = _onFadeFinish;
		_onFadeFinish = null;
		if (onFadeFinish != null) onFadeFinish();
	}
}
