// Stand-in for UnityEngine's YieldInstruction, WaitForSeconds, WaitForEndOfFrame and
// WaitForFixedUpdate (the engine is not here).
namespace UnityEngine
{
	public class YieldInstruction
	{
		// True while a coroutine yielding this must keep waiting; stand-ins override it.
		internal virtual bool keepWaiting
		{
			get { return false; }
		}
	}

	// Waits in scaled game time.
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}
}
