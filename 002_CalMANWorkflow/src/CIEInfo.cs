// CIEInfo.cs, part of CalMAN_Workflow

namespace CalMAN_Workflow
{
	/// <summary>
	/// Summary description for CIEInfo.
	/// </summary>
	public class CIEInfo
	{
		/// <summary>
		/// Axis extents are in chromaticity units: 0.84 covers the xy diagram and 0.60 covers the
		/// u'v' diagram.
		/// </summary>
		private const double 
			XYGamutScale = 0.84,
			UVGamutScale = 0.60;
		
		// sizes of labels
		private const double 
			XYGamutScaleInterval = 0.1,
			UVGamutScaleInterval = 0.1;

		protected CIEtypes_3D theCIEtype = CIEtypes_3D.xy;	// current display mode
		protected string xAxisName = "x";
		protected string yAxisName = "y";
		protected double myScaleSize = XYGamutScale;	// size of coordinate axes
		/// <summary>
		/// These defaults match the xy case, so they stay in place for any type the switch below
		/// does not list.
		/// </summary>
		protected double myScaleInterval = XYGamutScaleInterval;	// size of coordinate axes


		// Initialize CIE information
		public CIEInfo(CIEtypes_3D newCIEtype)
		{
			SetCIEType(newCIEtype);
		}

		private void SetCIEType(CIEtypes_3D newCIEType)
		{
			// Set CIE type
			theCIEtype = newCIEType;

			switch (newCIEType)
			{
				// Unlisted CIE types only record the type and keep whatever axis names and scales
				// were already set.
				default:
					break;
				case CIEtypes_3D.xy:
					xAxisName = "x";
					yAxisName = "y";
					myScaleSize = XYGamutScale;	// size of coordinate axes
					myScaleInterval = XYGamutScaleInterval;
					break;
				case CIEtypes_3D.uv:
					xAxisName = "u";
					yAxisName = "v";
					myScaleSize = UVGamutScale;	// size of coordinate axes
					myScaleInterval = UVGamutScaleInterval;
					break;
				case CIEtypes_3D.ab:
					xAxisName = "a";
					yAxisName = "b";
					// The a*b* axes use Lab units, 128 per side with a mark every 10, unlike the
					// unit-range chromaticity axes.
					myScaleSize = 128.0;	// size of coordinate axes
					myScaleInterval = 10.0;
					break;
			}
		}

		public CIEtypes_3D CurrentCIEtype
		{
			get { return theCIEtype; }
		}
		public string XAxis
		{
			get { return xAxisName; }
		}
		public string YAxis
		{
			get { return yAxisName; }
		}
		public double ScaleSize
		{
			get { return myScaleSize; }
		}
		public double ScaleInterval
		{
			get { return myScaleInterval; }
		}

		/// <summary>
		/// Shared instances. The type is set only in the constructor, so these two never change
		/// mode.
		/// </summary>
		public static CIEInfo xy = new CIEInfo(CIEtypes_3D.xy);
		public static CIEInfo uv = new CIEInfo(CIEtypes_3D.uv);
	}
}
