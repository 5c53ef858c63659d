/*
 * Builds a category-axis chart of normalised luminance from the measured points. SetMeasured plots
 * each point's Yn, and SetTargets plots Target_Yn as a goldenrod series. Both series read the data
 * path that GetRunTypeDataPath picks from the single-point EffectiveCheck, and both use the
 * selected chart style. SetInteractive is empty, so the base class's triggers do nothing here.
 */
using System;
using System.Collections.Generic;

using Cal.CalIO;
using CalBinding;
using System.Drawing;


namespace CalMAN_Workflow
{
    public class BrightnessVM : BaseInteractiveChartVM, IBarLineColumnVM
    {
        /// <summary>
        /// The window is exposed as IBaseLineChartWindow so both Set methods can read the selected
        /// chart style from it.
        /// </summary>
        public IBaseLineChartWindow LineChartWindow
        {
            get { return ChartWindow as BaseLineChartWindow; }
        }

        public BrightnessWindow WindowData
        {
            get { return ChartWindow as BrightnessWindow; }
        }

        public BrightnessVM(BrightnessWindow ownerWindow, ChildWindowBaseVM windowContext)
            : base(ownerWindow, windowContext)
        {
            // Called after the base constructor has wired its event handlers, so the initial
            // series are built from the current effective flag and chart style.
            SetMeasured();
            SetTargets();
            SetInteractive();
        }

        protected override AxisType GetXAxisType()
        {
            return AxisType.Category;
        }

        #region Chart Updates

        /// <summary>
        /// Left empty, so this chart never publishes an interactive subset and FilteredInteractive
        /// keeps the base's empty collection.
        /// </summary>
        public override void SetInteractive()
        {
        }

        /// <summary>
        /// Replaces TargetBindings with a single goldenrod series plotting each point's Target_Yn,
        /// so every call discards the previous target series.
        /// </summary>
        public override void SetTargets()
        {
            string dataPath = "";
            System.Linq.Expressions.Expression<Func<MeasureDataPoint, double>> expressionMember = null;
            string labelMember = "Label";

            bool effective = WindowData.SinglePoint.EffectiveCheck;
            dataPath = GetRunTypeDataPath(effective);
            ChartStyle style = LineChartWindow.ChartStyleProp.SelectedChartStyle;
            expressionMember = point => point.Target_Yn;
            TargetBindings = new List<SeriesBindingInfo>()
            {
                new SeriesBindingInfo(ChildWindowContext, dataPath, labelMember, expressionMember, new UniformSeriesColor(Color.Goldenrod))
                {
                    SeriesDisplayType = style,
                }
            };
        }

        public override void SetMeasured()
        {
            string dataPath = "";
            System.Linq.Expressions.Expression<Func<MeasureDataPoint, double>> expressionMember = null;
            string labelMember = "Label";

            bool effective = WindowData.SinglePoint.EffectiveCheck;
            dataPath = GetRunTypeDataPath(effective);
            ChartStyle style = LineChartWindow.ChartStyleProp.SelectedChartStyle;
            // The measured series reads Yn, and its colors come from each measured point.
            expressionMember = point => point.Yn;
            MeasuredBindings = new List<SeriesBindingInfo>()
            {
                new SeriesBindingInfo(ChildWindowContext, dataPath, labelMember, expressionMember, new SeriesColorByMeasuredPointColor(Color.FromArgb(150, 150, 150)))
                {
                    SeriesDisplayType = style,
                }
            };
        }

        #endregion

        /// <summary>
        /// Fixed at 10 whatever the data.
        /// </summary>
        public int LogBase
        {
            get { return 10; }
        }
    }
}
