// Replacement for iTween (outside code that can't be had): moves run on the engine stand-in's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// MoveTo and MoveBy with the keys the scripts give: "position" (MoveTo, world space), "x", "y",
/// "z" (MoveBy, along the object's own axes), "time" (seconds, default 1) and "oncomplete" (a
/// method name sent with SendMessage to the moved object at the end). Moves start on the next
/// frame, run on game time with the easeOutExpo curve, wait while their object is inactive and
/// stop when it is destroyed.
/// </summary>
public class iTween
{
	class Move
	{
		internal GameObject target;
		internal bool isBy;
		internal Vector3 amount;
		internal float time;
		internal string onComplete;
		internal bool started;
		internal Vector3 start;
		internal Vector3 moved;
		internal double elapsed;
	}

	static readonly List<Move> _moves = new List<Move>();

	static iTween()
	{
		Engine.UpdateHooks.Add(Tick);
		Engine.ResetHooks.Add(Reset);
	}

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2) {
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Add(target, args, false, (Vector3)args["position"]);
	}

	public static void MoveBy(GameObject target, Hashtable args)
	{
		Vector3 amount = new Vector3(Number(args, "x", 0f), Number(args, "y", 0f), Number(args, "z", 0f));
		Add(target, args, true, amount);
	}

	/// <summary>
	/// Stops the moves of this object where they are.
	/// </summary>
	public static void Stop(GameObject target)
	{
		_moves.RemoveAll(m => m.target == target);
	}

	static void Add(GameObject target, Hashtable args, bool isBy, Vector3 amount)
	{
		Move move = new Move();
		move.target = target;
		move.isBy = isBy;
		move.amount = amount;
		move.time = Number(args, "time", 1f);
		move.onComplete = args["oncomplete"] as string;
		_moves.Add(move);
	}

	static float Number(Hashtable args, string key, float defaultValue)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : defaultValue;
	}

	static void Reset()
	{
		_moves.Clear();
	}

	static void Tick()
	{
		foreach (Move move in _moves.ToArray()) {
			if (!_moves.Contains(move)) continue;
			if (move.target == null) {
				_moves.Remove(move);
				continue;
			}
			if (!move.target.activeInHierarchy) continue;
			Transform transform = move.target.transform;
			if (!move.started) {
				// Started on the frame after the call; this frame's time is not counted.
				move.started = true;
				move.start = transform.position;
				continue;
			}

			move.elapsed += Time.deltaTime;
			bool done = move.elapsed >= move.time;
			float p = done ? 1f : (float)(move.elapsed / move.time);
			float factor = done ? 1f : 1f - Mathf.Pow(2f, -10f * p);
			if (move.isBy) {
				// Translated by the change since the last frame, along the object's own axes, so
				// other movement of the object adds to it.
				Vector3 moved = move.amount * factor;
				transform.position += transform.rotation * (moved - move.moved);
				move.moved = moved;
			} else {
				transform.position = move.start + (move.amount - move.start) * factor;
			}

			if (done) {
				_moves.Remove(move);
				if (!string.IsNullOrEmpty(move.onComplete)) {
					move.target.SendMessage(move.onComplete, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
}
