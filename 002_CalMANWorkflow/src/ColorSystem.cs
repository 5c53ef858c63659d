// ColorSystem.cs, part of CalMAN_Workflow

namespace CalMAN_Workflow
{
	/// <summary>
	/// Holds the CIE xy chromaticities of the red, green and blue primaries and of the white point,
	/// which RGBMatrix reads to build its xyz-to-rgb matrix; the constructor fills one fixed set.
	/// </summary>
	internal class ColorSystem
	{
		internal double xRed;
		internal double yRed;
		internal double xGreen;
		internal double yGreen;
		internal double xBlue;
		internal double yBlue;
		internal double xWhite;
		internal double yWhite;

		public ColorSystem()
		{
			xRed = 0.64;     yRed = 0.33;
			xGreen = 0.3;    yGreen = 0.6;
			xBlue = 0.15;    yBlue = 0.06;
			xWhite = 0.3127; yWhite = 0.3291;
		}
	}
}
