// Stand-in for UnityEngine's AsyncOperation (the engine is not here): a scene load that the
// Engine finishes at a frame end, or an operation that is done at once.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal string sceneName;
		internal float progressValue;
		internal bool done;

		public AsyncOperation()
		{
			allowSceneActivation = true;
		}

		internal static AsyncOperation Done()
		{
			AsyncOperation op = new AsyncOperation();
			op.progressValue = 1f;
			op.done = true;
			return op;
		}

		public bool isDone
		{
			get { return done; }
		}

		// A scene load stops at 0.9 while allowSceneActivation is false.
		public float progress
		{
			get { return progressValue; }
		}

		public bool allowSceneActivation { get; set; }

		internal override bool keepWaiting
		{
			get { return !done; }
		}
	}
}
