/*
 * Shared constants for animated charts, namely a 500 ms data transition (also kept as a TimeSpan)
 * and the series name prefixes, plus an immutable value-and-colour pair for a trend line.
 */
using System;
using System.Drawing;

namespace CalMAN_Workflow
{
	public static class StaticChartInfo
	{
		#region Infomation that is used to create Dynamic Charts

        public static readonly int ChartDataTrasitionTimeMS = 500;
        /// <summary>
        /// Built from the millisecond constant, so the two values always agree.
        /// </summary>
        public static readonly TimeSpan ChartDataTransionTimeSpan = new TimeSpan(0, 0, 0, 0, ChartDataTrasitionTimeMS);
        /// <summary>
        /// Prefixes tell measured, target and interactive series apart by name.
        /// </summary>
        public static readonly string MeasuredSeriesPrefix = "Measured";
        public static readonly string TargetSeriesPrefix = "Target";
        public static readonly string InteractiveSeriesPrefix = "Interactive";
        public static readonly string InteractiveTargetSeriesPrefix = "InteractiveTarget";

		#endregion
	}

    public class TrendLineInfo
    {
        public double TrendValue { get; private set; }
        public Color TrendColor { get; private set; }

        public TrendLineInfo( double trendValue, Color trendColor)
        {
            this.TrendValue = trendValue;
            this.TrendColor = trendColor;
        }
    }
}
