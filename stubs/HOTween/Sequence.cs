// Replacement for HOTween's Sequence (outside code that can't be had): tweens and intervals played one after another.
using System;
using System.Collections.Generic;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	/// <summary>
	/// A sequence waits for Play. Each appended tween starts when the ones before it have ended and
	/// reads its start values then; on each new loop the sequence rewinds to its start values.
	/// </summary>
	public class Sequence : ABSTween
	{
		class Item
		{
			internal double start;
			internal Tweener tween;
			internal bool done;
		}

		readonly List<Item> _items = new List<Item>();
		// Time is summed in double: 60 frames of 1/60 s in float fall short of 1 s.
		double _duration;
		double _position;
		int _completedLoops;
		bool _isPlaying;

		public Sequence() : this(new SequenceParms())
		{
		}

		public Sequence(SequenceParms p_parms)
		{
			loops = p_parms.loops;
			updateType = HOTween.defUpdateType;
		}

		/// <summary>
		/// Adds the tween at the end; the sequence drives it from now on.
		/// </summary>
		public Sequence Append(Tweener p_tween)
		{
			HOTween.RemoveTween(p_tween);
			p_tween.isSequenced = true;
			Item item = new Item();
			item.start = _duration;
			item.tween = p_tween;
			_items.Add(item);
			_duration += p_tween.duration;
			return this;
		}

		public Sequence AppendInterval(float p_duration)
		{
			_duration += p_duration;
			return this;
		}

		public void Play()
		{
			if (_isPlaying || isKilled || isComplete) return;
			_isPlaying = true;
			HOTween.AddTween(this);
		}

		/// <summary>
		/// Kills the tweens in the sequence, empties it and stops it.
		/// </summary>
		public void Clear()
		{
			foreach (Item item in _items) {
				item.tween.Kill();
			}
			_items.Clear();
			_duration = 0;
			_position = 0;
			_completedLoops = 0;
			_isPlaying = false;
			HOTween.RemoveTween(this);
		}

		public override void Kill()
		{
			foreach (Item item in _items) {
				item.tween.Kill();
			}
			base.Kill();
		}

		internal override void Update(float deltaTime)
		{
			bool anyLeft = _items.Count == 0;
			foreach (Item item in _items) {
				if (!item.tween.isKilled && !item.tween.IsTargetGone()) anyLeft = true;
			}
			if (!anyLeft) {
				Kill();
				return;
			}

			_position += deltaTime;
			bool done = false;
			while (true) {
				Advance(Math.Min(_position, _duration));
				if (_position < _duration) break;
				if (loops >= 0 && _completedLoops + 1 >= loops) {
					done = true;
					break;
				}
				_completedLoops++;
				if (_duration <= 0) {
					_position = 0;
					break;
				}
				_position -= _duration;
				Rewind();
			}
			CallOnUpdate();
			if (done) Complete();
		}

		/// <summary>
		/// Moves every tween that has begun by this position and not yet ended to its value there.
		/// </summary>
		void Advance(double position)
		{
			foreach (Item item in _items) {
				if (item.done || position < item.start) continue;
				Tweener tween = item.tween;
				if (tween.isKilled || tween.IsTargetGone()) {
					item.done = true;
					continue;
				}
				if (!tween.isStarted) tween.Startup();
				double time = Math.Min(position - item.start, tween.duration);
				tween.Goto((float)time);
				if (time >= tween.duration) item.done = true;
			}
		}

		/// <summary>
		/// Puts the tweens back to their start values, last first, so the earliest start wins.
		/// </summary>
		void Rewind()
		{
			for (int i = _items.Count - 1; i >= 0; i--) {
				Item item = _items[i];
				item.done = false;
				if (item.tween.isStarted && !item.tween.isKilled && !item.tween.IsTargetGone()) {
					item.tween.Goto(0f);
				}
			}
		}
	}
}
