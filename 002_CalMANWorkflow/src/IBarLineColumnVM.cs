using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    /// <summary>
    /// Exposes members used to create content in a bar-line window... for a base window that can become bar, line, or column format
    /// </summary>
    public interface IBarLineColumnVM : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets the parent <see cref="IBaseLineChartWindow"/>
        /// </summary>
        IBaseLineChartWindow LineChartWindow { get; }

        /// <summary>
        /// Gets or sets the list of target <see cref="SeriesBindingInfo"/>.
        /// </summary>
        List<SeriesBindingInfo> TargetBindings { get; set; }

        /// <summary>
        /// Gets or sets the list of measured <see cref="SeriesBindingInfo"/>
        /// </summary>
        List<SeriesBindingInfo> MeasuredBindings { get; set; }

        /// <summary>
        /// Gets or sets the child interactive bindings
        /// </summary>
        List<SeriesBindingInfo> InteractiveBindings { get; set; }

        /// <summary>
        /// Gets or sets the list of <see cref="TrendLineInfo"/>
        /// </summary>
        List<TrendLineInfo> TrendLines { get; set; }

        /// <summary>
        /// Gets a readonly collection of filtered measured data for the interactive window
        /// </summary>
        ReadOnlyCollection<MeasureDataPoint> FilteredInteractive { get; }

        /// <summary>
        /// Gets the X Axis typy
        /// </summary>
        AxisType XAxisType { get; }

        /// <summary>
        /// Gets the Y Axis type
        /// </summary>
        AxisType YAxisType { get; }

        /// <summary>
        /// Gets whether the chart style has a horizontal axis
        /// </summary>
        bool IsHorizontal { get; }

        /// <summary>
        /// Fires before a new interactive request occurs
        /// </summary>
        event EventHandler ClearAllOldSeriesRequest;

        /// <summary>
        /// Requests the current state of this window to set to an interactive data handling window.
        /// </summary>
        void SetInteractive();
    }
}
