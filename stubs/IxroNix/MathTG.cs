// Stand-in for IxroNix MathTG: maps a value linearly from one range onto another.
namespace IxroNix
{
	public static class MathTG
	{
		public static float Remap(float value, float fromMin, float fromMax, float toMin, float toMax)
		{
			return toMin + (value - fromMin) * (toMax - toMin) / (fromMax - fromMin);
		}
	}
}
