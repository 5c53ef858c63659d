/*
 * Charts correlated colour temperature on a category axis, plotting each measured point's CCT in
 * the chart style the window has selected. There is no target series, because SetTargets is empty.
 * A single goldenrod trend line marks CCT_Target instead. CCT_Target is bound to the gamut white
 * point CCT in the calibration options, and its change callback rebuilds the trend line.
 */
using System;
using System.Collections.Generic;

using Cal.CalIO;
using CalBinding;
using System.Drawing;


namespace CalMAN_Workflow
{
    public class CCT_VM : BaseInteractiveChartVM, IBarLineColumnVM
    {
        public IBaseLineChartWindow LineChartWindow
        {
            get { return ChartWindow as BaseLineChartWindow; }
        }

        public CCTWindow WindowData
        {
            get { return ChartWindow as CCTWindow; }
        }

        public CCT_VM(CCTWindow ownerWindow, ChildWindowBaseVM windowContext)
            : base(ownerWindow, windowContext)
        {
            SetMeasured();
            SetInteractive();
            // The binding path starts at this view model's own ChildWindowContext property, so a
            // new context or a new options value both reach CCT_Target.
            Binding ccWhitePointCCT = new Binding("ChildWindowContext.ChildCalContext.Options.GamutWhitePoint_CCT") { Source = this };
            SetBinding(CCT_TargetProperty, ccWhitePointCCT);
        }

        public static readonly SimpleDependencyProperty CCT_TargetProperty = SimpleDependencyProperty.Register("CCT_Target", typeof(double), typeof(CCT_VM), new PropertyChangedCallback(UpdateTrendLine));
        public double CCT_Target
        {
            get { return (double)GetValue(CCT_TargetProperty); }
            set { SetValue(CCT_TargetProperty, value); }
        }

        /// <summary>
        /// Static change callback for CCT_Target; it ignores owners that are not CCT_VM, and it is
        /// the only place here that rebuilds the trend line.
        /// </summary>
        private static void UpdateTrendLine(SimpleDependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CCT_VM cctVM = d as CCT_VM;
            if(cctVM != null)
                cctVM.SetTrendLine();
        }


        protected override AxisType GetXAxisType()
        {
            return AxisType.Category;
        }

        #region Chart Updates

        /// <summary>
        /// Left empty, so no interactive subset is published for this chart.
        /// </summary>
        public override void SetInteractive()
        {
        }

        /// <summary>
        /// Replaces TrendLines with one goldenrod line at the current CCT_Target value.
        /// </summary>
        public void SetTrendLine()
        {
            TrendLines = new List<TrendLineInfo> { new TrendLineInfo(CCT_Target, Color.Goldenrod) };
        }

        /// <summary>
        /// Left empty, because the target is drawn as the trend line rather than as a series.
        /// </summary>
        public override void SetTargets()
        {
        }

        /// <summary>
        /// Replaces MeasuredBindings with one series reading CCT, colored from the measured points
        /// with a gray default, on the data path chosen by the effective flag.
        /// </summary>
        public override void SetMeasured()
        {
            string dataPath = "";
            System.Linq.Expressions.Expression<Func<MeasureDataPoint, double>> expressionMember = null;
            string labelMember = "Label";

            bool effective = WindowData.SinglePoint.EffectiveCheck;
            dataPath = GetRunTypeDataPath(effective);
            ChartStyle style = LineChartWindow.ChartStyleProp.SelectedChartStyle;
            expressionMember = point => point.CCT;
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
