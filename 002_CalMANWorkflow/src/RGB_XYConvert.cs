// RGB_XYConvert.cs, part of CalMAN_Workflow

using System;

namespace CalMAN_Workflow
{
	/// <summary>
	/// Holds linear R, G and B components that may be negative or above 1 before being turned into
	/// 0-255 bytes.
	/// </summary>
	internal class RGB
	{
		internal double R;
		internal double G;
		internal double B;

		/// <summary>
		/// The byte components are scaled so the largest channel maps to 255, which keeps the hue
		/// and drops the brightness.
		/// </summary>
		internal byte sR
		{
			get { return (byte)(Scale(R)); }
		}
		internal byte sG
		{
			get { return (byte)(Scale(G)); }
		}
		internal byte sB
		{
			get { return (byte)(Scale(B)); }
		}
		/// <summary>
		/// The largest of the three components. The byte scaling divides by it, so it sets the
		/// channel that reaches full scale.
		/// </summary>
		private double maxRGB
		{
			get
			{
				double m = R;
				if (G > m) m = G;
				if (B > m) m = B;
				return m;
			}
		}

		/// <summary>
		/// Clamps negative values to 0, then divides by the largest component. Example: R=0.5,
		/// G=0.25, B=0 gives 255, 128 and 0.
		/// </summary>
		private int Scale(double value)
		{
			// This check comes first because the division below would otherwise be by zero.
			if (maxRGB == 0.0) return 0;          // special case for dark

			  double normal;  // rescale to [0,1]
			  if (value < 0.0)
				 normal = 0.0;
			  else if (value > maxRGB)
				 normal = maxRGB;
			  else
				 normal = value;
			  return (int)(Math.Round(255.0 * normal / maxRGB));
		}

		/// <summary>
		/// A colour is out of gamut when any channel is negative. Values above 1 still count as
		/// inside, because the scaling absorbs them.
		/// </summary>
		public bool InsideGamut()
		{
			if (R < 0.0 | G < 0.0 | B < 0.0) return false;
			return true;
		}

		internal RGB(double pR, double pG, double pB)
		{
			R = pR;
			G = pG;
			B = pB;
		}
	}

	/// <summary>
	/// Builds an xyz-to-rgb matrix from the primaries and white point of a ColorSystem, so that the
	/// white point maps to equal R, G and B.
	/// </summary>
	internal class RGBMatrix
	{
		private double xr,yr,zr;
		private double xg,yg,zg;
		private double xb,yb,zb;
		private double xw,yw,zw;
		private double rx,ry,rz;
		private double gx,gy,gz;
		private double bx,by,bz;
		private double rw,gw,bw;

		/// <summary>
		/// Each z is 1 - x - y, so the primaries and white must not lie on the line x + y = 1. A
		/// white point with yw = 0 would divide by zero.
		/// </summary>
		internal RGBMatrix(ColorSystem cs)
		{
			xr = cs.xRed;    yr = cs.yRed;    zr = 1 - (xr + yr);
			xg = cs.xGreen;  yg = cs.yGreen;  zg = 1 - (xg + yg);
			xb = cs.xBlue;   yb = cs.yBlue;   zb = 1 - (xb + yb);
			xw = cs.xWhite;  yw = cs.yWhite;  zw = 1 - (xw + yw);
 
			/* xyz -> rgb matrix, before scaling to white. */
			rx = (yg * zb) - (yb * zg);  ry = (xb * zg) - (xg * zb);  rz = (xg * yb) - (xb * yg);
			// Each row is a cross product of the other two primaries' xyz vectors, giving the
			// inverse of the primaries matrix up to a common factor.
			gx = (yb * zr) - (yr * zb);  gy = (xr * zb) - (xb * zr);  gz = (xb * yr) - (xr * yb);
			bx = (yr * zg) - (yg * zr);  by = (xg * zr) - (xr * zg);  bz = (xr * yg) - (xg * yr);
 
			/* White scaling factors.Dividing by yw scales the white luminance to unity, as conventional. */
			rw = ((rx * xw) + (ry * yw) + (rz * zw)) / yw;
			gw = ((gx * xw) + (gy * yw) + (gz * zw)) / yw;
			bw = ((bx * xw) + (by * yw) + (bz * zw)) / yw;
 
			/* xyz -> rgb matrix, correctly scaled to white. */
			rx = rx / rw;  ry = ry / rw;  rz = rz / rw;
			gx = gx / gw;  gy = gy / gw;  gz = gz / gw;
			bx = bx / bw;  by = by / bw;  bz = bz / bw;
		}

		// Convert chromaticity coordinates to RGB.
		internal RGB XYtoRGB(double xc, double yc, CIEtypes_3D xyCIEType)
		{
			// convert u'v' coordinates to xy
			if (xyCIEType != CIEtypes_3D.xy)
			{
				double tmp_x = xc;
				double tmp_y = yc;
				// Both results share one denominator. It is zero where 6x - 16y + 12 = 0, which
				// gives infinite coordinates.
				xc = (9.0 * tmp_x) / ((6.0 * tmp_x) - (16.0 * tmp_y) + 12.0);
				yc = (4.0 * tmp_y) / ((6.0 * tmp_x) - (16.0 * tmp_y) + 12.0);
			}

			/* Convert Yxz to R'G'B' using Y xz -> rgb matrix */
			double zc = 1.0 - (xc + yc);
			double R = (rx * xc) + (ry * yc) + (rz * zc);
			double G = (gx * xc) + (gy * yc) + (gz * zc);
			double B = (bx * xc) + (by * yc) + (bz * zc);

			return new RGB(R, G, B);

		}
	}
}
