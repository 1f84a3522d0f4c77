// Stand-in for IxroNix ColorTG: colors from hex numbers, RGB replacement keeping alpha, alpha replacement keeping RGB.
using UnityEngine;

namespace IxroNix
{
	public static class ColorTG
	{
		public static Color FromHex(int hex, float alpha = 1f)
		{
			return new Color(((hex >> 16) & 0xFF) / 255f, ((hex >> 8) & 0xFF) / 255f, (hex & 0xFF) / 255f, alpha);
		}

		public static Color SetRGB(this Color color, Color rgb) { return new Color(rgb.r, rgb.g, rgb.b, color.a); }
		public static Color SetAlpha(this Color color, float alpha) { return new Color(color.r, color.g, color.b, alpha); }
	}
}
