// Stand-in for IxroNix Easing and EasingUtility: easing curves by mode and interpolation of floats, colors and rotations.
using UnityEngine;

namespace IxroNix
{
	public static class Easing
	{
		public enum Mode { Linear, In, Out, InOut, QuadIn, QuadOut, QuintIn, QuintOut, InBack, OutBack, InOutBack, SmoothStart, SmoothStop, SmoothStep }

		public static float Ease(float t, Mode mode)
		{
			const float s = 1.70158f, s2 = s * 1.525f;
			switch (mode)
			{
				case Mode.In: case Mode.QuadIn: case Mode.SmoothStart: return t * t;
				case Mode.Out: case Mode.QuadOut: case Mode.SmoothStop: return 1f - (1f - t) * (1f - t);
				case Mode.InOut: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
				case Mode.QuintIn: return t * t * t * t * t;
				case Mode.QuintOut: { float u = 1f - t; return 1f - u * u * u * u * u; }
				case Mode.InBack: return t * t * ((s + 1f) * t - s);
				case Mode.OutBack: { float u = t - 1f; return u * u * ((s + 1f) * u + s) + 1f; }
				case Mode.InOutBack:
					if (t < 0.5f) { float u = 2f * t; return 0.5f * (u * u * ((s2 + 1f) * u - s2)); }
					else { float u = 2f * t - 2f; return 0.5f * (u * u * ((s2 + 1f) * u + s2) + 2f); }
				case Mode.SmoothStep: return t * t * (3f - 2f * t);
				default: return t;
			}
		}
	}

	public static class EasingUtility
	{
		public static float Interpolate(float from, float to, float t, Easing.Mode mode) { return from + (to - from) * Easing.Ease(Mathf.Clamp01(t), mode); }
		public static Color Interpolate(Color from, Color to, float t, Easing.Mode mode) { return Color.LerpUnclamped(from, to, Easing.Ease(Mathf.Clamp01(t), mode)); }
		public static Quaternion Interpolate(Quaternion from, Quaternion to, float t, Easing.Mode mode) { return Quaternion.SlerpUnclamped(from, to, Easing.Ease(Mathf.Clamp01(t), mode)); }
	}
}
