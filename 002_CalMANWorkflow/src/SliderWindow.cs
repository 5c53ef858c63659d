/*
 * Child window with a slider that steps through the measurement points of the data set for the
 * chosen run type and can show the pattern for a point. The run type decides which data set
 * CurrentDataSet is bound to, and each new data set has its CursorMoved event hooked and feeds
 * SliderPoints, SliderValue and RunValue. Setting SliderValue or RunValue does not store the
 * number: it disables the slider and sends an async pattern command. The fields change only when
 * the data set's cursor moves or the command's callback re-reads the cursor, so cursor events and
 * that callback own _SliderValue and _RunValue.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;
using CalBinding;
using Cal.CalIO;
using System.Threading;

namespace CalMAN_Workflow
{
    public class SliderWindow : ChildWindow
    {
        public SliderWindow(ChildWindowBaseVM newContext, DataHistoryReportPageBase parent, ChildWindowSaved restoreData)
            : base(newContext, ChildWindowTypes.SLIDER, parent, restoreData, new ChartSubType[] { ChartSubType.NOSUBTYPE }, new RunType[] { RunType.GrayScale, RunType.Gamut, RunType.GamutLuminance, RunType.GamutSaturation, RunType.ColorChecker, RunType.Cube, RunType.Uniformity })
        {

            // Subscribing first means a run type changed during restore rebinds the data set; the
            // explicit call after restore binds for whatever run type is current, whether or not a
            // change was raised.
            RunTypeProp.PropertyChanged += RunTypeProp_PropertyChanged;
            RestoreChildWindow2(restoreData);
            ResetDataSetBinding();
        }


        public static readonly SimpleDependencyProperty CurrentDataSetProperty = SimpleDependencyProperty.Register("CurrentDataSet",typeof(CalDataSet),typeof(SliderWindow), new PropertyChangedCallback(DataSetChanged));
        public static readonly SimpleDependencyProperty SliderPointsProperty = SimpleDependencyProperty.Register("SliderPoints", typeof(IEnumerable<MeasureDataPoint>), typeof(SliderWindow), new PropertyChangedCallback(SliderPointsReset));

        /// <summary>
        /// Maps the run type to a data set path under ChildCalContext.Data; GrayScale and any run
        /// type without its own case bind to GrayScaleData. When the rebinding yields a different
        /// set, DataSetChanged runs with the old and new sets.
        /// </summary>
        private void ResetDataSetBinding()
        {
            switch (RunTypeProp.CurrentRunType)
            {
                case RunType.ColorCheck:
                    SetBinding(CurrentDataSetProperty, new Binding("ChildCalContext.Data.SpectrumData")
                    {
                        Source = childWindowContext
                    });
                    break;
                case RunType.GamutLuminance:
                    SetBinding(CurrentDataSetProperty, new Binding("ChildCalContext.Data.GamutLuminanceData")
                    {
                        Source = childWindowContext
                    });
                    break;
                case RunType.GamutSaturation:
                    SetBinding(CurrentDataSetProperty, new Binding("ChildCalContext.Data.GamutSaturationData")
                    {
                        Source = childWindowContext
                    });
                    break;
                case RunType.Gamut:
                    SetBinding(CurrentDataSetProperty, new Binding("ChildCalContext.Data.GamutData")
                    {
                        Source = childWindowContext
                    });
                    break;
                case RunType.ColorChecker:
                    SetBinding(CurrentDataSetProperty, new Binding("ChildCalContext.Data.ColorCheckerData")
                    {
                        Source = childWindowContext
                    });
                    break;
                case RunType.Cube:
                    SetBinding(CurrentDataSetProperty, new Binding("ChildCalContext.Data.CubeData")
                    {
                        Source = childWindowContext
                    });
                    break;
                case RunType.Uniformity:
                    SetBinding(CurrentDataSetProperty, new Binding("ChildCalContext.Data.UniformityData")
                    {
                        Source = childWindowContext
                    });
                    break;
                case RunType.GrayScale:
                default:
                    SetBinding(CurrentDataSetProperty, new Binding("ChildCalContext.Data.GrayScaleData")
                    {
                        Source = childWindowContext
                    });
                    break;
            }
        }

        public CalDataSet CurrentDataSet
        {
            get
            {
                return (CalDataSet)GetValue(CurrentDataSetProperty);
            }
            set
            {
                SetValue(CurrentDataSetProperty, value);
            }
        }
        public IEnumerable<MeasureDataPoint> SliderPoints
        {
            get
            {
                return (IEnumerable<MeasureDataPoint>)GetValue(SliderPointsProperty);
            }
            set
            {
                SetValue(SliderPointsProperty, value);
            }
        }
        static void SliderPointsReset(SimpleDependencyObject propertyOwner, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Moves the cursor subscription from the old set to the new one, so only the current set
        /// updates the slider. Values are written to the fields directly, not through the setters,
        /// because the setters would send pattern commands. RunValue becomes the set's current run
        /// index, or -1 for a set that is not an IMultiRunDataSet. A null new set leaves the old
        /// cursor values and the SliderPoints binding in place.
        /// </summary>
        private static void DataSetChanged(SimpleDependencyObject propertyOwner, DependencyPropertyChangedEventArgs e)
        {
            if (propertyOwner is SliderWindow)
            {
                var oldDS = e.OldValue as CalDataSet;
                var newDS = e.NewValue as CalDataSet;
                var sw = (propertyOwner as SliderWindow);
                if (oldDS != null)
                {
                    oldDS.CursorMoved -= sw.CursorMoved;
                }
                if (newDS != null)
                {
                    newDS.CursorMoved += sw.CursorMoved;
                    sw._SliderValue = newDS.PatternCursor;
                    if (newDS is IMultiRunDataSet)
                    {
                        sw._RunValue = ((IMultiRunDataSet)newDS).CurrentRunIndex;
                    }
                    else
                    {
                        sw._RunValue = -1;
                    }
                    sw.OnPropertyChanged("SliderValue");
                    sw.OnPropertyChanged("RunValue");
                    // SliderPoints is rebound to FilteredPoints for filterable sets, and to all
                    // Measurements otherwise.
                    sw.ClearBinding(SliderPointsProperty);
                    if (sw.CurrentDataSet is IFilterableDataset)
                    {
                        BindingOperations.SetBinding(sw, SliderPointsProperty, new Binding("CurrentDataSet.FilteredPoints")
                        {
                            Source = sw
                        });
                    }
                    else
                    {
                        sw.SetBinding(SliderPointsProperty, new Binding("CurrentDataSet.Measurements")
                        {
                            Source = sw
                        });
                    }
                }
            }
        }

        private void RunTypeProp_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "CurrentRunType":
                    ResetDataSetBinding();
                    break;
            }
        }
        int _RunValue = 0;
        int _SliderValue = 0;

        /// <summary>
        /// The setter never writes _RunValue; the displayed value changes only when the cursor
        /// event or the command callback reports it.
        /// </summary>
        public int RunValue
        {
            get
            {
                return _RunValue;
            }
            set
            {
                UpdateDataSetForRunValue(value);
            }
        }


        public int SliderValue
        {
            get
            {
                return _SliderValue;
            }
            set
            {
                UpdateDataSetForSlideValue(value);
            }
        }

        /// <summary>
        /// Disables the slider, then asks the IO manager to show the pattern at the given point for
        /// the current run type; the callback re-enables the slider and reads back the cursor.
        /// Example: dragging to 5 sends a command for point 5, and SliderValue shows 5 only once
        /// the cursor reports it.
        /// </summary>
        void UpdateDataSetForSlideValue(int value)
        {
            IsSliderEnabled = false;
            var calContext = childWindowContext.ChildCalContext as CalContext;
            if (calContext != null)
            {
                PatternSourceDirectCommand psdc = new PatternSourceDirectCommand(RunTypeProp.CurrentRunType, value, PatternShowTypes.Show);
                ContextIOCommand cc = new ContextIOCommand(psdc, calContext, new SendOrPostCallback((o) =>
                {
                    ReEnableSlider();
                }), null);
                IOManager.Instance.ExecuteAsyncCommand(cc);
            }
        }
        /// <summary>
        /// Works like the slider command but also passes the run index, keeping the current
        /// SliderValue as the point.
        /// </summary>
        void UpdateDataSetForRunValue(int value)
        {
            IsSliderEnabled = false;
            var calContext = childWindowContext.ChildCalContext as CalContext;
            if (calContext != null)
            {
                PatternSourceDirectCommand psdc = new PatternSourceDirectCommand(RunTypeProp.CurrentRunType, SliderValue, value, PatternShowTypes.Show);
                ContextIOCommand cc = new ContextIOCommand(psdc, calContext, new SendOrPostCallback((o) =>
                {
                    ReEnableSlider();
                }), null);
                IOManager.Instance.ExecuteAsyncCommand(cc);
            }
        }


        /// <summary>
        /// Copies the cursor position, and for multi-run sets the run index, straight into the
        /// fields and raises both changes; for other sets RunValue keeps its previous value.
        /// </summary>
        private void CursorMoved(object sender, PatternCursorEventArgs e)
        {
            _SliderValue = e.CursorPosition;
            if (CurrentDataSet is IMultiRunDataSet)
            {
                _RunValue = ((IMultiRunDataSet)CurrentDataSet).CurrentRunIndex;
            }

            OnPropertyChanged("SliderValue");
            OnPropertyChanged("RunValue");

        }

        private void ReEnableSlider(object sender, RunWorkerCompletedEventArgs e)
        {
            ReEnableSlider();
        }

        /// <summary>
        /// Reads the cursor from CurrentDataSet so the slider lands where the command left it, then
        /// enables the slider; with no data set the slider is only enabled.
        /// </summary>
        void ReEnableSlider()
        {
            if (CurrentDataSet != null)
            {
                _SliderValue = CurrentDataSet.GetCursorPosition();
                OnPropertyChanged("SliderValue");
            }
            IsSliderEnabled = true;
        }
        /// <summary>
        /// Starts enabled, and is false while a pattern command is pending.
        /// </summary>
        bool _IsSliderEnabled = true;
        public bool IsSliderEnabled
        {
            get
            {
                return _IsSliderEnabled;
            }
            set
            {
                if (_IsSliderEnabled != value)
                {
                    _IsSliderEnabled = value;
                    OnPropertyChanged("IsSliderEnabled");
                }
            }
        }
    }
}
