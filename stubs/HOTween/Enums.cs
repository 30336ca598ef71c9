// Replacement for HOTween's enums and event data (outside code that can't be had): the names the scripts use.
namespace Holoville.HOTween
{
	/// <summary>
	/// Easing curves a tween follows from its start to its end value.
	/// </summary>
	public enum EaseType
	{
		Linear,
		EaseInSine,
		EaseOutSine,
		EaseInOutSine,
		EaseInQuad,
		EaseOutQuad,
		EaseInOutQuad,
		EaseInCubic,
		EaseOutCubic,
		EaseInOutCubic,
		EaseInQuart,
		EaseOutQuart,
		EaseInOutQuart,
		EaseInQuint,
		EaseOutQuint,
		EaseInOutQuint,
		EaseInExpo,
		EaseOutExpo,
		EaseInOutExpo,
		EaseInCirc,
		EaseOutCirc,
		EaseInOutCirc,
		EaseInElastic,
		EaseOutElastic,
		EaseInOutElastic,
		EaseInBack,
		EaseOutBack,
		EaseInOutBack,
		EaseInBounce,
		EaseOutBounce,
		EaseInOutBounce
	}

	/// <summary>
	/// Which clock a tween runs on: scaled game time, or real frame time that ignores Time.timeScale.
	/// </summary>
	public enum UpdateType
	{
		Update,
		TimeScaleIndependentUpdate
	}

	/// <summary>
	/// Handed to callbacks that take parameters; parms holds the values given with the callback.
	/// </summary>
	public class TweenEvent
	{
		private object[] _parms;

		public object[] parms { get { return _parms; } }

		internal TweenEvent(object[] p_parms)
		{
			_parms = p_parms;
		}
	}
}

namespace Holoville.HOTween.Core
{
	public class TweenDelegate
	{
		public delegate void TweenCallback();
		public delegate void TweenCallbackWParms(TweenEvent p_callbackData);
	}
}
