/*
 * View model for a chart's X and Y axis settings, each held in an IndividualAxisProperty. Unless
 * CurrentMode is Manual, the Y range and tick follow the recommended scale published by the
 * YAxisLogic object, which learns about this instance through AxisProp and raises
 * RecomendedAxisValuesChanged. The X axis is never driven by it. Enabled changes on either axis
 * are raised again as BothEnabled. Settings persist under one nested node, with numbers written
 * and parsed in the invariant culture so saved data reads the same under any UI locale.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    public class AxisProperty : PropertiesControlVM
    {
        /// <summary>
        /// Name of the container node; the other keys name its nested entries.
        /// </summary>
        private const string saveRestoreKey = "AxisProp";
        private const string modeKey = "mode";
        private const string xminKey = "xmin";
        private const string xmaxKey = "xmax";
        private const string xtickKey = "xTick";
        private const string xShowGridLines = "xGrid";
        private const string yminKey = "ymin";
        private const string ymaxKey = "ymax";
        private const string ytickKey = "yTick";
        private const string yShowGridLines = "yGrid";
        private const string xShowAxis = "xShowAxis";
        private const string yShowAxis = "yShowAxis";

        

        /// <summary>
        /// Current Y axis logic; always replaced through YAxisLogic, whose setter keeps the event
        /// subscription in step.
        /// </summary>
        private IAxisType _YAxisLogic;
        private AxisMode _CurrentMode;
        public IndividualAxisProperty X { get; private set; }
        public IndividualAxisProperty Y { get; private set; }
        /// <summary>
        /// Y starts with gridlines and a 0 to 100 range. Initializer order matters: Min is set
        /// while Max is still null, so 0 is accepted, then Max 100 passes because it exceeds 0. The
        /// axis logic is attached last, after both axes exist.
        /// </summary>
        public AxisProperty(bool xEnabled, bool yEnabled, IAxisType axisLogic)
        {
            X = new IndividualAxisProperty()
            {
                Enabled = xEnabled
            };
            Y = new IndividualAxisProperty()
            {
                Enabled = yEnabled,
                ShowGridlines = true,
                Min = 0,
                Max = 100
            };
            X.PropertyChanged += new PropertyChangedEventHandler(AxisPropertyChanged);
            Y.PropertyChanged += new PropertyChangedEventHandler(AxisPropertyChanged);
            YAxisLogic = axisLogic;
        }

        /// <summary>
        /// Gets or sets the instance of the interface, see its documentation.
        /// </summary>
        public IAxisType YAxisLogic
        {
            get
            {
                return _YAxisLogic;
            }
            // Null is ignored. The first non-null logic is attached directly. A later one replaces
            // it only when its runtime type differs, in which case the handler moves from the old
            // object to the new one; a replacement of the same type is ignored and the current
            // object stays attached.
            set
            {
                if (_YAxisLogic != value)
                {
                    if (value != null)
                    {
                        if(_YAxisLogic != null)
                        {
                        if (_YAxisLogic.GetType() != value.GetType())
                        {
                            YAxisLogic.RecomendedAxisValuesChanged -= YAxisLogicMeasuredChange;
                            _YAxisLogic = value;
                            _YAxisLogic.AxisProp = this;

                            _YAxisLogic.RecomendedAxisValuesChanged += YAxisLogicMeasuredChange;
                        }
                        }
                        else
                        {
                            _YAxisLogic = value;
                            _YAxisLogic.AxisProp = this;

                            _YAxisLogic.RecomendedAxisValuesChanged += YAxisLogicMeasuredChange;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// In Manual mode the user's range is left alone; otherwise Y takes the logic's ScaleMin,
        /// ScaleMax and Tick.
        /// </summary>
        private void YAxisLogicMeasuredChange(object sender, EventArgs e)
        {
            if (CurrentMode != AxisMode.Manual)
            {
                Y.MinMaxPair = new RangeAxisMinMaxPair(YAxisLogic.ScaleMin, YAxisLogic.ScaleMax);
                Y.Tick = YAxisLogic.Tick;
            }
        }

        /// <summary>
        /// Raises BothEnabled when an axis is enabled or disabled.
        /// </summary>
        private void AxisPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Enabled")
            {
                OnPropertyChanged("BothEnabled");
            }
        }

        /// <summary>
        /// Each entry is applied only when present and parseable. A mode value that fails
        /// Enum.Parse falls back to Fixed; a missing mode node keeps the current mode.
        /// </summary>
        public override void RestoreData(ChildWindowSaved restoreData)
        {
            ChildWindowSavedProperty setting = restoreData.Properties.FindNode(saveRestoreKey);
            if (setting != null)
            {
                Double xMin, xMax, yMin, yMax, tick;
                bool showGridLines;
                var modeProp = setting.NestedProperties.FindNode(modeKey);
                if (modeProp != null)
                {
                    try
                    {
                        AxisMode result = (AxisMode)Enum.Parse(typeof(AxisMode), modeProp.Value);
                        CurrentMode = result;
                    }
                    catch
                    {
                        CurrentMode = AxisMode.Fixed;
                    }
                }

                // Saved ranges are restored only in Manual mode. In the other modes the range
                // comes from YAxisLogic, which the CurrentMode setter already applied if the mode
                // changed. Both ends of a pair must parse, otherwise that pair is left as it is.
                if (CurrentMode == AxisMode.Manual)
                {
                    var strXMin = setting.NestedProperties.FindNode(xminKey);
                    var strXMax = setting.NestedProperties.FindNode(xmaxKey);
                    if (strXMin != null && strXMax != null && Double.TryParse(strXMin.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out xMin) && Double.TryParse(strXMax.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out xMax))
                    {
                        X.MinMaxPair = new RangeAxisMinMaxPair(xMin, xMax);
                    }
                    var strYMin = setting.NestedProperties.FindNode(yminKey);
                    var strYMax = setting.NestedProperties.FindNode(ymaxKey);
                    if (strYMin != null && strYMax != null && Double.TryParse(strYMin.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out yMin) && Double.TryParse(strYMax.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out yMax))
                    {
                        Y.MinMaxPair = new RangeAxisMinMaxPair(yMin, yMax);

                    }

                }

                // Tick, gridline and axis visibility are restored in every mode. Example: a saved
                // yTick of "12.5" parses to 12.5 under any UI culture because of InvariantCulture.
                var strYTick = setting.NestedProperties.FindNode(ytickKey);
                if (strYTick != null && Double.TryParse(strYTick.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out tick))
                {
                    Y.Tick = tick;
                }

                var showGridLinesProp = setting.NestedProperties.FindNode(yShowGridLines);
                if (showGridLinesProp != null && Boolean.TryParse(showGridLinesProp.Value, out showGridLines))
                {
                    Y.ShowGridlines = showGridLines;
                }

                // strYTick is reused here to hold the X tick node.
                strYTick = setting.NestedProperties.FindNode(xtickKey);
                if (strYTick != null && Double.TryParse(strYTick.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out tick))
                {
                    X.Tick = tick;
                }

                showGridLinesProp = setting.NestedProperties.FindNode(xShowGridLines);
                if (showGridLinesProp != null && Boolean.TryParse(showGridLinesProp.Value, out showGridLines))
                {
                    X.ShowGridlines = showGridLines;
                }
                
                // X axis showing axis
                ChildWindowSavedProperty showAxisProp;
                bool xShowAxisBool;
                if (setting.NestedProperties.TryFindNode(xShowAxis, out showAxisProp) && bool.TryParse(showAxisProp.Value, out xShowAxisBool))
                {
                    X.ShowAxis = xShowAxisBool;
                }

                bool yShowAxisBool;
                if (setting.NestedProperties.TryFindNode(yShowAxis, out showAxisProp) && bool.TryParse(showAxisProp.Value, out yShowAxisBool))
                {
                    Y.ShowAxis = yShowAxisBool;
                }
            }
        }

        /// <summary>
        /// Every value is written regardless of mode, so min and max are stored even though
        /// RestoreData reads them only in Manual mode.
        /// </summary>
        public override void SaveData(ChildWindowSaved saveData)
        {
            ChildWindowSavedProperty setting = new ChildWindowSavedProperty(saveRestoreKey, null);
            setting.NestedProperties = new System.Collections.Generic.List<ChildWindowSavedProperty>();
            setting.NestedProperties.Add(new ChildWindowSavedProperty(modeKey, CurrentMode.ToString()));
            setting.NestedProperties.Add(new ChildWindowSavedProperty(xminKey, Utility.ToString(X.Min, CultureInfo.InvariantCulture)));
            setting.NestedProperties.Add(new ChildWindowSavedProperty(xmaxKey, Utility.ToString(X.Max, CultureInfo.InvariantCulture)));
            setting.NestedProperties.Add(new ChildWindowSavedProperty(xtickKey, Utility.ToString(X.Tick, CultureInfo.InvariantCulture)));
            setting.NestedProperties.Add(new ChildWindowSavedProperty(xShowGridLines, X.ShowGridlines.ToString()));
            setting.NestedProperties.Add(new ChildWindowSavedProperty(xShowAxis, X.ShowAxis.ToString()));

            setting.NestedProperties.Add(new ChildWindowSavedProperty(yminKey, Utility.ToString(Y.Min, CultureInfo.InvariantCulture)));
            setting.NestedProperties.Add(new ChildWindowSavedProperty(ymaxKey, Utility.ToString(Y.Max, CultureInfo.InvariantCulture)));
            setting.NestedProperties.Add(new ChildWindowSavedProperty(ytickKey, Utility.ToString(Y.Tick, CultureInfo.InvariantCulture)));
            setting.NestedProperties.Add(new ChildWindowSavedProperty(yShowGridLines, Y.ShowGridlines.ToString()));
            setting.NestedProperties.Add(new ChildWindowSavedProperty(yShowAxis, Y.ShowAxis.ToString()));
            saveData.Properties.Add(setting);
        }

        /// <summary>
        /// Returns true if both axis are enabled or true.
        /// </summary>
        public bool BothEnabled
        {
            get
            {
                return X.Enabled && Y.Enabled;
            }
        }

        /// <summary>
        /// Switching to any non-manual mode immediately pulls the Y range from YAxisLogic;
        /// switching to Manual keeps the current range for the user to edit. IsManual is raised
        /// alongside because it is derived from this value.
        /// </summary>
        public AxisMode CurrentMode
        {
            get
            {
                return _CurrentMode;
            }
            set
            {
                if (_CurrentMode != value)
                {
                    _CurrentMode = value;
                    if (_CurrentMode != AxisMode.Manual)
                    {
                        Y.MinMaxPair = new RangeAxisMinMaxPair(YAxisLogic.ScaleMin, YAxisLogic.ScaleMax);
                    }
                    OnPropertyChanged("CurrentMode");
                    OnPropertyChanged("IsManual");
                }
            }
        }

        public bool IsManual
        {
            get
            {
                return CurrentMode == AxisMode.Manual;
            }
        }
    }
}
