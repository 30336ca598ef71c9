// Replacement for HOTween's Tweener (outside code that can't be had): tweens fields and properties of one target over time.
using System.Collections.Generic;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

namespace Holoville.HOTween
{
	/// <summary>
	/// Made by HOTween.To and HOTween.From. A To tween reads its start values when it starts (after
	/// its delay); a From tween sets the given values at once and tweens back to the current ones.
	/// A tween whose target is a destroyed UnityEngine.Object stops.
	/// </summary>
	public class Tweener : ABSTween
	{
		internal readonly object target;
		internal readonly float duration;
		internal readonly List<TweenPlugin> plugins = new List<TweenPlugin>();
		internal bool isStarted;
		internal bool isSequenced;
		readonly EaseType _easeType;
		// Time is summed in double: 60 frames of 1/60 s in float fall short of 1 s.
		double _delayLeft;
		double _elapsed;
		int _completedLoops;

		internal Tweener(object p_target, float p_duration, TweenParms p_parms, bool p_isFrom)
		{
			target = p_target;
			duration = p_duration;
			_easeType = p_parms.easeType;
			_delayLeft = p_parms.delay;
			loops = p_parms.loops;
			updateType = HOTween.defUpdateType;
			onComplete = p_parms.onComplete;
			onCompleteWParms = p_parms.onCompleteWParms;
			onCompleteParms = p_parms.onCompleteParms;
			onUpdate = p_parms.onUpdate;
			onUpdateWParms = p_parms.onUpdateWParms;
			onUpdateParms = p_parms.onUpdateParms;
			if (!IsTargetGone()) {
				foreach (TweenPlugin plugin in p_parms.props) {
					if (plugin.Bind(target)) plugins.Add(plugin);
				}
			}
			HOTween.AddTween(this);
			if (p_isFrom && !IsTargetGone()) {
				foreach (TweenPlugin plugin in plugins) {
					plugin.StartupFrom(target);
				}
				isStarted = true;
				HOTween.Overwrite(this);
			}
		}

		internal bool IsTargetGone()
		{
			if (target == null) return true;
			UnityEngine.Object obj = target as UnityEngine.Object;
			return !ReferenceEquals(obj, null) && obj == null;
		}

		internal void Startup()
		{
			foreach (TweenPlugin plugin in plugins) {
				plugin.StartupTo(target);
			}
			isStarted = true;
			if (!isSequenced) HOTween.Overwrite(this);
		}

		/// <summary>
		/// Sets every tweened member to its value at the given time of one loop.
		/// </summary>
		internal void Goto(float time)
		{
			float factor = Ease.Evaluate(_easeType, time, duration);
			foreach (TweenPlugin plugin in plugins) {
				plugin.Apply(target, factor);
			}
		}

		internal override void Update(float deltaTime)
		{
			if (IsTargetGone()) {
				Kill();
				return;
			}
			double time = deltaTime;
			if (_delayLeft > 0) {
				_delayLeft -= time;
				if (_delayLeft > 0) return;
				time = -_delayLeft;
				_delayLeft = 0;
			}
			if (!isStarted) Startup();

			_elapsed += time;
			bool done = false;
			while (_elapsed >= duration) {
				if (loops >= 0 && _completedLoops + 1 >= loops) {
					_elapsed = duration;
					done = true;
					break;
				}
				_completedLoops++;
				if (duration <= 0f) {
					_elapsed = 0;
					break;
				}
				_elapsed -= duration;
			}
			Goto((float)_elapsed);
			CallOnUpdate();
			if (done) Complete();
		}
	}
}
