// Replacement for HOTween (outside code that can't be had): tweens run on the engine stand-in's frame loop.
using System;
using System.Collections.Generic;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using UnityEngine;

namespace Holoville.HOTween
{
	/// <summary>
	/// Makes tweens and advances them once a frame, after the scripts' Update, by the frame's game
	/// time (or by its real time for UpdateType.TimeScaleIndependentUpdate). Running tweens are
	/// updated in the order they were made, so a later tween of the same member wins.
	/// </summary>
	public static class HOTween
	{
		/// <summary>
		/// Update type given to tweens and sequences made from now on.
		/// </summary>
		public static UpdateType defUpdateType = UpdateType.Update;

		static bool _overwriteManager;
		static readonly List<ABSTween> _tweens = new List<ABSTween>();

		static HOTween()
		{
			Engine.UpdateHooks.Add(Tick);
			Engine.ResetHooks.Add(Reset);
		}

		/// <summary>
		/// With p_allowOverwriteManager, a tween that starts takes over the members that running
		/// tweens of the same target are tweening; a tween left with none is killed.
		/// </summary>
		public static void Init(bool p_permanentInstance, bool p_renameInstanceToCountTweens, bool p_allowOverwriteManager)
		{
			_overwriteManager = p_allowOverwriteManager;
		}

		public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
		{
			return new Tweener(p_target, p_duration, p_parms, false);
		}

		public static Tweener From(object p_target, float p_duration, TweenParms p_parms)
		{
			return new Tweener(p_target, p_duration, p_parms, true);
		}

		/// <summary>
		/// The tweens and settings of one engine run end with it.
		/// </summary>
		static void Reset()
		{
			_tweens.Clear();
			defUpdateType = UpdateType.Update;
			_overwriteManager = false;
		}

		internal static void AddTween(ABSTween tween)
		{
			if (!_tweens.Contains(tween)) _tweens.Add(tween);
		}

		internal static void RemoveTween(ABSTween tween)
		{
			_tweens.Remove(tween);
		}

		/// <summary>
		/// Takes the members the starting tween tweens away from the other running tweens of its target.
		/// </summary>
		internal static void Overwrite(Tweener tweener)
		{
			if (!_overwriteManager) return;
			foreach (ABSTween running in _tweens.ToArray()) {
				Tweener other = running as Tweener;
				if (other == null || other == tweener || !other.isStarted || !ReferenceEquals(other.target, tweener.target)) continue;
				foreach (TweenPlugin plugin in tweener.plugins) {
					other.plugins.RemoveAll(p => p.propName == plugin.propName);
				}
				if (other.plugins.Count == 0) other.Kill();
			}
		}

		static void Tick()
		{
			foreach (ABSTween tween in _tweens.ToArray()) {
				if (tween.isKilled || tween.isComplete || !_tweens.Contains(tween)) continue;
				try {
					tween.Update(tween.updateType == UpdateType.TimeScaleIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
				} catch (Exception e) {
					Debug.LogException(e);
				}
			}
		}
	}
}
