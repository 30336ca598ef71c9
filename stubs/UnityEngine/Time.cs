// Stand-in for UnityEngine's Time (the engine is not here): game time advanced by Engine.Step,
// scaled by timeScale; realtimeSinceStartup advances by the unscaled step, not the wall clock.
namespace UnityEngine
{
	public class Time
	{
		internal static double timeD;
		static double realtimeD;
		static double fixedTimeD;
		static float delta;
		static float unscaledDelta;
		static float smoothDelta;
		static int frames;
		static bool inFixedStep;
		static float scale = 1f;
		static float fixedDelta = 0.02f;

		// Inside FixedUpdate, as in Unity, time and deltaTime are those of the fixed step.
		public static float time
		{
			get { return (float)(inFixedStep ? fixedTimeD : timeD); }
		}

		public static float deltaTime
		{
			get { return inFixedStep ? fixedDelta : delta; }
		}

		public static float unscaledDeltaTime
		{
			get { return unscaledDelta; }
		}

		public static float smoothDeltaTime
		{
			get { return smoothDelta; }
		}

		public static float realtimeSinceStartup
		{
			get { return (float)realtimeD; }
		}

		public static int frameCount
		{
			get { return frames; }
		}

		public static float fixedTime
		{
			get { return (float)fixedTimeD; }
		}

		public static float fixedDeltaTime
		{
			get { return fixedDelta; }
			set { fixedDelta = value; }
		}

		public static float timeScale
		{
			get { return scale; }
			set
			{
				if (value < 0f)
				{
					Debug.LogError("Time.timeScale can't be negative");
					return;
				}
				scale = value;
			}
		}

		internal static void BeginFrame(float dt)
		{
			frames++;
			unscaledDelta = dt;
			delta = dt * scale;
			timeD += delta;
			realtimeD += dt;
			smoothDelta = frames == 1 ? delta : smoothDelta + (delta - smoothDelta) * 0.2f;
		}

		internal static void BeginFixedStep()
		{
			fixedTimeD += fixedDelta;
			inFixedStep = true;
		}

		internal static void EndFixedStep()
		{
			inFixedStep = false;
		}

		internal static void Reset()
		{
			timeD = 0;
			realtimeD = 0;
			fixedTimeD = 0;
			delta = 0f;
			unscaledDelta = 0f;
			smoothDelta = 0f;
			frames = 0;
			inFixedStep = false;
			scale = 1f;
			fixedDelta = 0.02f;
		}
	}
}
