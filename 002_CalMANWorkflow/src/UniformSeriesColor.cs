// UniformSeriesColor.cs, part of CalMAN_Workflow

using System.Drawing;
using Cal.CalIO;
using CalBinding;

namespace CalMAN_Workflow
{
	/// <summary>
	/// Gives one solid brush in the color set at construction, whatever the data point or chart
	/// style.
	/// </summary>
	public class UniformSeriesColor : ISeriesColorBindInfo
	{
		private Color UniformColor;
		public UniformSeriesColor(Color uniformColor)
		{
			UniformColor = uniformColor;
		}

		#region Implementation of ISeriesColorBindInfo

		public IBrushInfo GetBrush(MeasureDataPoint refPoint, ChartStyle chartStyle)
		{
			return new SolidBrushInfo(UniformColor);
		}

		#endregion
	}
}
