// Replacement for HOTween's easing equations (outside code that can't be had): each curve maps elapsed time to a 0..1 factor.
using System;

namespace Holoville.HOTween.Core
{
	internal static class Ease
	{
		const float BackOvershoot = 1.70158f;

		/// <summary>
		/// Factor between start (0) and end (1) at time t of duration d; Back and Elastic overshoot.
		/// </summary>
		internal static float Evaluate(EaseType ease, float t, float d)
		{
			if (d <= 0f || t >= d) return 1f;
			if (t <= 0f) return 0f;
			float p = t / d;
			switch (ease) {
			case EaseType.Linear: return p;
			case EaseType.EaseInSine: return 1f - (float)Math.Cos(p * Math.PI / 2);
			case EaseType.EaseOutSine: return (float)Math.Sin(p * Math.PI / 2);
			case EaseType.EaseInOutSine: return -0.5f * ((float)Math.Cos(Math.PI * p) - 1f);
			case EaseType.EaseInQuad: return In(p, 2);
			case EaseType.EaseOutQuad: return Out(p, 2);
			case EaseType.EaseInOutQuad: return InOut(p, 2);
			case EaseType.EaseInCubic: return In(p, 3);
			case EaseType.EaseOutCubic: return Out(p, 3);
			case EaseType.EaseInOutCubic: return InOut(p, 3);
			case EaseType.EaseInQuart: return In(p, 4);
			case EaseType.EaseOutQuart: return Out(p, 4);
			case EaseType.EaseInOutQuart: return InOut(p, 4);
			case EaseType.EaseInQuint: return In(p, 5);
			case EaseType.EaseOutQuint: return Out(p, 5);
			case EaseType.EaseInOutQuint: return InOut(p, 5);
			case EaseType.EaseInExpo: return ExpoIn(p);
			case EaseType.EaseOutExpo: return 1f - ExpoIn(1f - p);
			case EaseType.EaseInOutExpo: return p < 0.5f ? ExpoIn(p * 2f) / 2f : 1f - ExpoIn((1f - p) * 2f) / 2f;
			case EaseType.EaseInCirc: return CircIn(p);
			case EaseType.EaseOutCirc: return 1f - CircIn(1f - p);
			case EaseType.EaseInOutCirc: return p < 0.5f ? CircIn(p * 2f) / 2f : 1f - CircIn((1f - p) * 2f) / 2f;
			case EaseType.EaseInElastic: return ElasticIn(p);
			case EaseType.EaseOutElastic: return 1f - ElasticIn(1f - p);
			case EaseType.EaseInOutElastic: return p < 0.5f ? ElasticIn(p * 2f) / 2f : 1f - ElasticIn((1f - p) * 2f) / 2f;
			case EaseType.EaseInBack: return BackIn(p);
			case EaseType.EaseOutBack: return 1f - BackIn(1f - p);
			case EaseType.EaseInOutBack: return p < 0.5f ? BackIn(p * 2f) / 2f : 1f - BackIn((1f - p) * 2f) / 2f;
			case EaseType.EaseInBounce: return 1f - BounceOut(1f - p);
			case EaseType.EaseOutBounce: return BounceOut(p);
			case EaseType.EaseInOutBounce: return p < 0.5f ? (1f - BounceOut(1f - p * 2f)) / 2f : 0.5f + BounceOut(p * 2f - 1f) / 2f;
			}
			return p;
		}

		static float In(float p, int power)
		{
			return (float)Math.Pow(p, power);
		}

		static float Out(float p, int power)
		{
			return 1f - (float)Math.Pow(1f - p, power);
		}

		static float InOut(float p, int power)
		{
			return p < 0.5f ? In(p * 2f, power) / 2f : 1f - In((1f - p) * 2f, power) / 2f;
		}

		static float ExpoIn(float p)
		{
			return p <= 0f ? 0f : (float)Math.Pow(2, 10 * (p - 1f));
		}

		static float CircIn(float p)
		{
			return 1f - (float)Math.Sqrt(1f - p * p);
		}

		static float BackIn(float p)
		{
			return p * p * ((BackOvershoot + 1f) * p - BackOvershoot);
		}

		static float ElasticIn(float p)
		{
			if (p <= 0f || p >= 1f) return p;
			const float period = 0.3f;
			float q = p - 1f;
			return -(float)(Math.Pow(2, 10 * q) * Math.Sin((q - period / 4f) * (2 * Math.PI) / period));
		}

		static float BounceOut(float p)
		{
			if (p < 1f / 2.75f) return 7.5625f * p * p;
			if (p < 2f / 2.75f) { p -= 1.5f / 2.75f; return 7.5625f * p * p + 0.75f; }
			if (p < 2.5f / 2.75f) { p -= 2.25f / 2.75f; return 7.5625f * p * p + 0.9375f; }
			p -= 2.625f / 2.75f;
			return 7.5625f * p * p + 0.984375f;
		}
	}
}
