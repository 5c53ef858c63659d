// BindingDataPointColor.cs, part of CalMAN_Workflow

using System;
using System.Drawing;
using Cal.CalIO;
using CalBinding;

namespace CalMAN_Workflow
{
	/// <summary>
	/// Builds the fill for one chart data point as a linear gradient whose stop colors are bound to
	/// two paths on the point, so the fill follows the point's values. GetBrush adds an origin stop
	/// at offset 0 and a distal stop at offset 1. When a split path is given, it also adds two
	/// middle stops whose offsets Offset_Converter derives by comparing the point's split value
	/// with SplitValue. The chart style picks the gradient direction, and a line chart gets a plain
	/// light gray brush instead.
	/// </summary>
	public class BindingDataPointColor : ISeriesColorBindInfo
	{
		/// <summary>
		/// OriginValuePath and DistalValuePath are binding paths on the data point for the colors
		/// at the start and at the end of the gradient.
		/// </summary>
		private string OriginValuePath;
		private string DistalValuePath;
		/// <summary>
		/// Null leaves out the two middle stops; otherwise the value at this path is compared with
		/// SplitValue.
		/// </summary>
		private string SplitPath;
		private double SplitValue;

		public BindingDataPointColor(string originValuePath, string distalValuePath, string splitPath, double splitValue)
		{
			OriginValuePath = originValuePath;
			DistalValuePath = distalValuePath;
			SplitPath = splitPath;
			SplitValue = splitValue;
		}

		public IBrushInfo GetBrush(MeasureDataPoint refPoint, ChartStyle chartStyle)
		{
			LinearGradientBrushInfo newBrush = new LinearGradientBrushInfo();

			GradientStopInfo OriginStop = new GradientStopInfo()
			                              	{
			                              		Offset = 0,
			                              	};
			BindingOperations.SetBinding(OriginStop, SolidBrushInfo.ColorProperty, new Binding(OriginValuePath) {Source = refPoint});
			newBrush.GradientStopInfos.Add(OriginStop);

			// Example with SplitValue 10: a split value of 5 puts the middle stops at 0.05 and
			// 0.6, so the blend happens near the origin end; a value of 12 moves them to 0.4 and
			// 0.95.
			if (SplitPath != null)
			{
				Offset_Converter converter = new Offset_Converter();

				GradientStopInfo SplitBeforeStop = new GradientStopInfo();
				BindingOperations.SetBinding(SplitBeforeStop, GradientStopInfo.OffsetProperty,
				                           new Binding(SplitPath)
				                           	{
				                           		Source = refPoint,
				                           		Converter = converter,
				                           		ConverterParameter = new double[]{SplitValue, 0.05, 0.4}
				                           	});
				// The stop before the split keeps the origin color, so the origin color stays
				// solid from offset 0 up to this stop's offset.
				BindingOperations.SetBinding(SplitBeforeStop, SolidBrushInfo.ColorProperty, new Binding(OriginValuePath) {Source = refPoint});
				newBrush.GradientStopInfos.Add(SplitBeforeStop);

				GradientStopInfo SplitAfterStop = new GradientStopInfo();
				BindingOperations.SetBinding(SplitAfterStop, GradientStopInfo.OffsetProperty,
				                          new Binding(SplitPath)
				                          	{
				                          		Source = refPoint,
				                          		Converter = converter,
				                          		ConverterParameter = new double[]{SplitValue, 0.6, 0.95}
				                          	});
				// The stop after the split carries the distal color, so the blend between the two
				// colors spans only the gap between the two split offsets.
				BindingOperations.SetBinding(SplitAfterStop, SolidBrushInfo.ColorProperty, new Binding(DistalValuePath) {Source = refPoint});
				newBrush.GradientStopInfos.Add(SplitAfterStop);
			}

			GradientStopInfo DistalStop = new GradientStopInfo()
			                              	{
			                              		Offset = 1,
			                              	};
			BindingOperations.SetBinding(DistalStop, SolidBrushInfo.ColorProperty, new Binding(DistalValuePath) {Source = refPoint});
			newBrush.GradientStopInfos.Add(DistalStop);

			// Column gradients run vertically from (0,1) to (0,0), and bar gradients run
			// horizontally from (0,0) to (1,0); any other style except LINE keeps the brush's own
			// default points.
			if (chartStyle == ChartStyle.COLUMN)
			{
				newBrush.StartPoint = new Point(0, 1);
				newBrush.EndPoint = new Point(0, 0);
			}
			else if (chartStyle == ChartStyle.BAR)
			{
				newBrush.StartPoint = new Point(0, 0);
				newBrush.EndPoint = new Point(1, 0);
			}
			else if (chartStyle == ChartStyle.LINE)
				return new SolidBrushInfo(Color.LightGray);

			return newBrush;
		}

		protected class Offset_Converter : ISimpleValueConverter
		{
			#region Implementation of ISimpleValueConverter

			/// <summary>
			/// Returns offsetInfo[1] when the value is below offsetInfo[0], else offsetInfo[2]. If
			/// the value is not a double, or the parameter is not a double array of at least three
			/// items, the exception is swallowed and 0.5 is returned.
			/// </summary>
			public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
			{
				double newOffset = 0.5;
				try
				{
					double val = (double)value;
					double[] offsetInfo = (double[])parameter;

					if (val < offsetInfo[0])
						newOffset = offsetInfo[1];
					else
						newOffset = offsetInfo[2];
				}
				catch
				{
				}
				return newOffset;
			}

			public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
			{
				return "error";
			}

			#endregion
		}
	}
}
