// Replacement for HOTween's tween base (outside code that can't be had): what tweens and sequences share.
using System.Collections;

namespace Holoville.HOTween.Core
{
	/// <summary>
	/// A Tweener or Sequence: its loops, callbacks and state. WaitForCompletion lets a coroutine
	/// wait for it: `yield return StartCoroutine(tween.WaitForCompletion())`.
	/// </summary>
	public abstract class ABSTween
	{
		internal int loops = 1;
		internal UpdateType updateType;
		internal bool isKilled;
		internal bool isComplete;
		internal TweenDelegate.TweenCallback onComplete;
		internal TweenDelegate.TweenCallbackWParms onCompleteWParms;
		internal object[] onCompleteParms;
		internal TweenDelegate.TweenCallback onUpdate;
		internal TweenDelegate.TweenCallbackWParms onUpdateWParms;
		internal object[] onUpdateParms;

		/// <summary>
		/// Stops the tween where it is; OnComplete is not called.
		/// </summary>
		public virtual void Kill()
		{
			if (isKilled) return;
			isKilled = true;
			HOTween.RemoveTween(this);
		}

		/// <summary>
		/// Runs until the tween completes (or is killed, which would otherwise leave the caller waiting forever).
		/// </summary>
		public IEnumerator WaitForCompletion()
		{
			while (!isComplete && !isKilled) {
				yield return null;
			}
		}

		internal abstract void Update(float deltaTime);

		protected void CallOnUpdate()
		{
			if (onUpdate != null) onUpdate();
			if (onUpdateWParms != null) onUpdateWParms(new TweenEvent(onUpdateParms));
		}

		/// <summary>
		/// Marks the tween complete, takes it off the frame loop and calls OnComplete.
		/// </summary>
		protected void Complete()
		{
			isComplete = true;
			HOTween.RemoveTween(this);
			if (onComplete != null) onComplete();
			if (onCompleteWParms != null) onCompleteWParms(new TweenEvent(onCompleteParms));
		}
	}
}
