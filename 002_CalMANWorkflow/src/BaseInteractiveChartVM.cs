/*
 * Provides the abstract base for chart view models that keep an "interactive" subset of measured
 * points in step with the window state. Derived classes implement SetInteractive, and this class
 * calls it again whenever something that could change the subset changes. Those triggers are a
 * data source refresh, a new InteractiveControls value bound from the window context, and
 * EffectiveCheck changing on the Interactive or SinglePoint settings. The selected chart style,
 * run type and subtype are triggers too. Two protected helpers pick points, by CMS control type or
 * by a grayscale bit mask. SetFileterdInteractiveList then publishes a list through the read-only
 * FilteredInteractive property.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CalBinding;
using Cal.CalIO;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Drawing;

namespace CalMAN_Workflow
{
    public abstract class BaseInteractiveChartVM : BaseChartVM
    {
        /// <summary>
        /// Starts as an empty collection, so FilteredInteractive returns an empty collection rather
        /// than null until a list is first published.
        /// </summary>
        protected ReadOnlyCollection<MeasureDataPoint> _FilteredInteractive = new ReadOnlyCollection<MeasureDataPoint>(new List<MeasureDataPoint>());

        public BaseInteractiveChartVM(IBaseChartWindow chartWindow, ChildWindowBaseVM windowContext)
            : base(chartWindow, windowContext)
        {
            // The handler ignores every property except EffectiveCheck on the Interactive
            // settings.
            ChartWindow.Interactive.PropertyChanged += new PropertyChangedEventHandler(Interactive_PropertyChanged);
            // The path is resolved against windowContext, so replacing ChildCalContext or its
            // InteractiveControls pushes the new value into InteractiveControlsProperty, whose
            // change callback rebuilds the interactive set.
            Binding binding = new Binding("ChildCalContext.InteractiveControls") { Source = windowContext };
            SetBinding(InteractiveControlsProperty, binding);
        }

        protected override void UpdateChartsFromDatasourceUpdate()
        {
            base.UpdateChartsFromDatasourceUpdate();
            // Runs after the base refresh so the interactive subset is rebuilt from the newly
            // loaded data rather than the previous data.
            SetInteractive();
        }

        public abstract void SetInteractive();

        public static SimpleDependencyProperty InteractiveControlsProperty = SimpleDependencyProperty.Register("InteractiveControls", typeof(DisplayControls), typeof(BaseInteractiveChartVM), new PropertyChangedCallback(InteractiveControlsChanged));
        public DisplayControls InteractiveControls
        {
            get { return (DisplayControls)GetValue(InteractiveControlsProperty); }
            set { SetValue(InteractiveControlsProperty, value); }
        }

        /// <summary>
        /// Static callback shared by every instance; the type check skips owners that are not
        /// BaseInteractiveChartVM.
        /// </summary>
        private static void InteractiveControlsChanged(SimpleDependencyObject propertyOwner, DependencyPropertyChangedEventArgs e)
        {
            if (propertyOwner is BaseInteractiveChartVM)
                (propertyOwner as BaseInteractiveChartVM).SetInteractive();
        }
        void Interactive_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "EffectiveCheck")
                SetInteractive();
        }

        /// <summary>
        /// The base handler runs first, and the interactive set is rebuilt only for
        /// SelectedChartStyle; any other property name gets just the base behaviour.
        /// </summary>
        protected override void ChartStyleProp_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.ChartStyleProp_PropertyChanged(sender, e);
            if (e.PropertyName == "SelectedChartStyle")
                SetInteractive();
        }
        /// <summary>
        /// Same pattern as the chart style handler, keyed on EffectiveCheck of the single-point
        /// settings.
        /// </summary>
        protected override void SinglePoint_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.SinglePoint_PropertyChanged(sender, e);
            if (e.PropertyName == "EffectiveCheck")
                SetInteractive();
        }

        /// <summary>
        /// Rebuilds only when CurrentRunType changes, after the base handler has run.
        /// </summary>
        protected override void RunType_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.RunType_PropertyChanged(sender, e);
            if (e.PropertyName == "CurrentRunType")
                SetInteractive();
        }

        /// <summary>
        /// Rebuilds only when SelectedSubType changes, after the base handler has run.
        /// </summary>
        protected override void SubTypeProps_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.SubTypeProps_PropertyChanged(sender, e);
            if (e.PropertyName == "SelectedSubType")
                SetInteractive();
        }


        public ReadOnlyCollection<MeasureDataPoint> FilteredInteractive
        {
            get { return _FilteredInteractive; }
        }

        /// <summary>
        /// A null argument becomes an empty list. ReadOnlyCollection wraps the given list without
        /// copying, so later changes the caller makes to that list show through FilteredInteractive
        /// without a new change notification.
        /// </summary>
        protected void SetFileterdInteractiveList(List<MeasureDataPoint> newFilteredList)
        {
            if (newFilteredList == null)
                newFilteredList = new List<MeasureDataPoint>();
            _FilteredInteractive = new ReadOnlyCollection<MeasureDataPoint>(newFilteredList);
            OnPropertyChanged("FilteredInteractive");
        }

        /// <summary>
        /// Returns an empty list if any source point is not a GamutMeasureDataPoint, or if the
        /// control type is not one of the four listed cases. Otherwise it keeps points whose Color
        /// is in the type's set, in source order and with duplicates kept. For example,
        /// CMS_6_Vectors keeps White, red, green, blue, cyan, magenta and yellow points, while
        /// HSL_Tertiary keeps only red, green and blue. A null sourcePoints throws from Any.
        /// </summary>
        protected List<MeasureDataPoint> GetIndependantValsFromCMSControls(CMS_ControlType controls, List<MeasureDataPoint> sourcePoints)
        {
            if (sourcePoints.Any(point => !(point is GamutMeasureDataPoint)))
                return new List<MeasureDataPoint>();
            List<GamutColor> supportedColors = new List<GamutColor>();
            switch (controls)
            {
                case CMS_ControlType.HSL_Secondary:
                    supportedColors.Add(GamutColor.White);
                    supportedColors.Add(GamutColor.Red);
                    supportedColors.Add(GamutColor.Green);
                    supportedColors.Add(GamutColor.Blue);
                    break;
                case CMS_ControlType.CMS_6_Vectors:
                    supportedColors.Add(GamutColor.White);
                    supportedColors.Add(GamutColor.Red);
                    supportedColors.Add(GamutColor.Green);
                    supportedColors.Add(GamutColor.Blue);
                    supportedColors.Add(GamutColor.Cyan);
                    supportedColors.Add(GamutColor.Magenta);
                    supportedColors.Add(GamutColor.Yellow);
                    break;
                case CMS_ControlType.HSL_Tertiary:
                    supportedColors.Add(GamutColor.Red);
                    supportedColors.Add(GamutColor.Green);
                    supportedColors.Add(GamutColor.Blue);
                    break;
                case CMS_ControlType.Saturation_Hue:
                    supportedColors.Add(GamutColor.Red);
                    supportedColors.Add(GamutColor.Green);
                    supportedColors.Add(GamutColor.Blue);
                    supportedColors.Add(GamutColor.Cyan);
                    supportedColors.Add(GamutColor.Magenta);
                    supportedColors.Add(GamutColor.Yellow);
                    break;
            }
            List<MeasureDataPoint> independantPoints = new List<MeasureDataPoint>();
            if (supportedColors.Count > 0)
                independantPoints = sourcePoints.Where((MeasureDataPoint) => supportedColors.Contains((MeasureDataPoint as GamutMeasureDataPoint).Color)).ToList();
            return independantPoints;
        }

#region Gamma and EOTF Points

        /// <summary>
        /// Every enabled list is built from the same Gamma bit mask, so the red, green, blue and
        /// white lists have identical contents whenever their switches are on. The white list is
        /// enabled by any WhiteGammaMode other than NoMode, and a disabled channel gets an empty
        /// list.
        /// </summary>
        protected void SetGrayscaleFilterLists(DisplayControls currentControls, List<MeasureDataPoint> sourcePoints, out List<MeasureDataPoint> WhiteList, out List<MeasureDataPoint> RedList, out List<MeasureDataPoint> GreenList, out List<MeasureDataPoint> BlueList)
        {
            if (currentControls.GammaRed)
                RedList = GetIndependantValsFromGrayscaleControls(currentControls.Gamma, sourcePoints);
            else
                RedList = new List<MeasureDataPoint>();

            if (currentControls.GammaGreen)
                GreenList = GetIndependantValsFromGrayscaleControls(currentControls.Gamma, sourcePoints);
            else
                GreenList = new List<MeasureDataPoint>();

            if (currentControls.GammaBlue)
                BlueList = GetIndependantValsFromGrayscaleControls(currentControls.Gamma, sourcePoints);
            else
                BlueList = new List<MeasureDataPoint>();

            if (currentControls.WhiteGammaMode != WhiteGammaAdjMode.NoMode)
                WhiteList = GetIndependantValsFromGrayscaleControls(currentControls.Gamma, sourcePoints);
            else
                WhiteList = new List<MeasureDataPoint>();
        }

        /// <summary>
        /// Each set bit i stands for the gray patch with red, green and blue all equal to i. For
        /// example, bits 0 and 2 look up the indices encoded from (0,0,0) and (2,2,2). The result
        /// follows bit order, a bit with no matching point adds nothing, and only the first point
        /// with a given Index is taken.
        /// </summary>
        protected List<MeasureDataPoint> GetIndependantValsFromGrayscaleControls(System.Collections.BitArray activePoints, List<MeasureDataPoint> sourcePoints)
        {
            List<MeasureDataPoint> ret = new List<MeasureDataPoint>();
            for (int colorIndex = 0; colorIndex < activePoints.Count; colorIndex++)
            {
                if (activePoints[colorIndex])
                {
                    ulong cs_Index = PublicFormulas.EncodeRGB_Index((ushort)colorIndex, (ushort)colorIndex, (ushort)colorIndex);
                    MeasureDataPoint matchingPoint = sourcePoints.FirstOrDefault(MeasureDataPoint => MeasureDataPoint.Index == cs_Index);
                    if (matchingPoint != null)
                        ret.Add(matchingPoint);
                }
            }
            return ret;
        }

        #endregion
    }
}
