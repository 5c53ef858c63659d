// SeriesColorByMeasuredPointColor.cs, part of CalMAN_Workflow

using System.Drawing;
using Cal.CalIO;

namespace CalMAN_Workflow
{
	/// <summary>
	/// Gives a solid brush in the measured point's PC_Color; line charts, and calls with a null
	/// point, get the default color given at construction instead.
	/// </summary>
	public class SeriesColorByMeasuredPointColor : ISeriesColorBindInfo
	{
		private Color DefaultForLine;
		public SeriesColorByMeasuredPointColor(Color defaultForLine)
		{
			DefaultForLine = defaultForLine;
		}

		public IBrushInfo GetBrush(MeasureDataPoint refPoint, ChartStyle chartStyle)
		{
			if (chartStyle == ChartStyle.LINE || refPoint == null)
				return new SolidBrushInfo(DefaultForLine);
			return new SolidBrushInfo(refPoint.PC_Color);
		}
	}
}
