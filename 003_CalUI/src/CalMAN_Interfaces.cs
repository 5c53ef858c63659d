/*
 * Declares contracts for charts, series brushes, print mode and property controls that UI pieces
 * implement.
 */
using System;
using System.Windows.Media;
using Cal.CalIO;
using CalMAN_Workflow;

namespace CalUI
{
    public interface IChart
    {
        void Refresh();
        bool ShowTitle { get; set; }
        /// <summary>
        /// Write-only here; IPrintable_UI exposes a readable PrintMode.
        /// </summary>
        bool PrintMode { set; }
    }

    public interface ISeriesColorBindInfo
    {
        Brush GetBrush(MeasureDataPoint refPoint, ChartStyle chartStyle);
    }

    interface IPrintable_UI
    {
        bool PrintMode { get; set; }
    }

    interface IPropertyControl
    {
        Type ViewModelType { get; }
    }
}
