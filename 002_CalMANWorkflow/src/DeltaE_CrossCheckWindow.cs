/*
 * Shows a pairwise colour-difference grid for the measurements of one selected calibration data
 * set, alongside the same differences computed from the target values. The window picks the data
 * set from the current run type and subscribes to that set's DataPointsUpdated event. It rebuilds
 * an n-by-n array of PointComparision objects whenever the run type, the calibration context or
 * the points change. Each PointComparision holds two points and the options and recomputes its dE
 * values on their events, so it must be disposed to drop those subscriptions; the ComparisionArray
 * setter does this for the array it replaces.
 */
using System;
using System.ComponentModel;

using CalMAN_Workflow;
using Cal.CalIO;
using CalBinding;

namespace CalMAN_Workflow
{
    public partial class DeltaE_CrossCheckWindow : ChildWindow
    {
        /// <summary>
        /// Public entry point that fixes the window type to dE_CrossCheck.
        /// </summary>
        public DeltaE_CrossCheckWindow(ChildWindowBaseVM newContext, DataHistoryReportPageBase parent, ChildWindowSaved restoreData)
            : this(newContext, parent, restoreData, ChildWindowTypes.dE_CrossCheck)
        {
        }

        /// <summary>
        /// Lets a subclass supply its own window type while keeping the NOSUBTYPE sub-type and the
        /// seven run types listed here.
        /// </summary>
        protected DeltaE_CrossCheckWindow(ChildWindowBaseVM newContext, DataHistoryReportPageBase parent, ChildWindowSaved restoreData, ChildWindowTypes windowType)
            : base(newContext, windowType, parent, restoreData, new ChartSubType[] { ChartSubType.NOSUBTYPE },
                new RunType[] { RunType.ColorChecker, RunType.Grayscale, RunType.RealWorldGamut, RunType.LuminanceGamut, RunType.SaturationGamut, RunType.Cube, RunType.Spectrum })
        {
            // Restore runs before the handlers are attached, so changes applied while restoring do
            // not fire InitDataSet or UpdateBindings. The last two calls then do that once against
            // the restored state.
            RestoreChildWindow2(restoreData);
            RunTypeProp.PropertyChanged += RunTypeProp_PropertyChanged;
            SubTypeProps.PropertyChanged += SubTypeProps_PropertyChanged;
            childWindowContext.PropertyChanged += DataSourceProp_PropertyChanged;
            InitDataSet();
            UpdateBindings();
        }

        CalDataSet _CurrentDataset;
        /// <summary>
        /// Data set whose measurements feed the grid; only InitDataSet assigns it, and it also
        /// moves the DataPointsUpdated subscription to the new set.
        /// </summary>
        public CalDataSet CurrentDataset
        {
            get { return this._CurrentDataset; }
            set
            {
                if (value != this._CurrentDataset)
                {
                    this._CurrentDataset = value;
                    this.OnPropertyChanged("CurrentDataset");
                }
            }
        }

        PointComparision[,] _ComparisionArray;
        /// <summary>
        /// Square array indexed [row, column] by measurement index: cell [r, c] compares
        /// measurement r with measurement c, so the diagonal compares each point with itself and
        /// [c, r] holds the same pair in reverse order.
        /// </summary>
        public PointComparision[,] ComparisionArray
        {
            get { return this._ComparisionArray; }
            set
            {
                if (value != this._ComparisionArray)
                {
                    var oldArray = this._ComparisionArray;
                    this._ComparisionArray = value;
                    this.OnPropertyChanged("ComparisionArray");

                    // Disposal follows the change notification, so anything reacting to the
                    // notification still sees the old cells intact.
                    disposeOldArray(oldArray);
                }
            }
        }

        /// <summary>
        /// Disposes every cell of a replaced array and skips a null array, which is what the first
        /// assignment replaces. UpdateBindings fills every cell, so no cell is null here.
        /// </summary>
        static void disposeOldArray(PointComparision[,] array)
        {
            if (array != null)
            {
                for (int r = 0; r < array.GetLength(0); r++)
                {
                    for (int c = 0; c < array.GetLength(1); c++)
                    {
                        array[r,c].Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Only a change of CurrentRunType switches the data set; other property names are ignored.
        /// </summary>
        void RunTypeProp_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentRunType")
            {
                InitDataSet();
                UpdateBindings();
            }
        }
        /// <summary>
        /// The data set itself is unchanged, so only the grid is rebuilt.
        /// </summary>
        void DataPointsUpdated(object sender, EventArgs e)
        {
            UpdateBindings();
        }
        /// <summary>
        /// Nothing to do, since the window allows only the NOSUBTYPE sub-type.
        /// </summary>
        void SubTypeProps_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
        void DataSourceProp_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ChildCalContext")
            {
                // InRestore is held true only while the data set is switched, and is cleared
                // before the grid is rebuilt.
                InRestore = true;
                InitDataSet();
                InRestore = false;

                UpdateBindings();
            }
        }
        /// <summary>
        /// Rebuilds the grid from scratch: for n measurements it creates n×n new comparisons, so 24
        /// points give 576 objects, each subscribed to both of its points and to the options.
        /// Measurements are cast to MeasureDataPoint, so any other entry type throws
        /// InvalidCastException.
        /// </summary>
        void UpdateBindings()
        {
            int size = CurrentDataset.Measurements.Count;
            PointComparision[,] comp = new PointComparision[size, size];

            for (int r = 0; r < size; r++)
            {
                for (int c = 0; c < size; c++)
                {
                    comp[r, c] = new PointComparision((MeasureDataPoint)CurrentDataset.Measurements[r], (MeasureDataPoint)CurrentDataset.Measurements[c], childWindowContext.ChildCalContext.Options);
                }
            }

            this.ComparisionArray = comp;
        }

        protected void InitDataSet()
        {
            // Detach from the outgoing set first so its later updates no longer rebuild this grid.
            if (CurrentDataset != null)
            {
                CurrentDataset.DataPointsUpdated -= DataPointsUpdated;
            }

            switch (RunTypeProp.CurrentRunType)
            {
                case RunType.RealWorldGamut:
                    this.CurrentDataset = childWindowContext.ChildCalContext.Data.GamutData;
                    break;
                case RunType.LuminanceGamut:
                    this.CurrentDataset = childWindowContext.ChildCalContext.Data.GamutLuminanceData;
                    break;
                case RunType.SaturationGamut:
                    this.CurrentDataset = childWindowContext.ChildCalContext.Data.GamutSaturationData;
                    break;
                case RunType.ColorChecker:
                    this.CurrentDataset = childWindowContext.ChildCalContext.Data.ColorCheckerData;
                    break;
                case RunType.Grayscale:
                    this.CurrentDataset = childWindowContext.ChildCalContext.Data.GrayScaleData;
                    break;
                case RunType.Cube:
                    this.CurrentDataset = childWindowContext.ChildCalContext.Data.CubeData;
                    break;
                case RunType.Spectrum:
                    this.CurrentDataset = childWindowContext.ChildCalContext.Data.SpectrumData;
                    break;
                default:
                    // Any run type not listed falls back to the grayscale data.
                    this.CurrentDataset = childWindowContext.ChildCalContext.Data.GrayScaleData;
                    break;
            }

            // Attached even when the same set is chosen again; the detach above keeps it to a
            // single subscription.
            CurrentDataset.DataPointsUpdated += DataPointsUpdated;
        }
    }

    /// <summary>
    /// One cell of the cross-check grid: the measured dE between Point1 and Point2, and the target
    /// dE between their target coordinates, both relative to the gamut white point from the
    /// options.
    /// </summary>
    public class PointComparision : SimpleDependencyObject
    {
        public MeasureDataPoint Point1 { get; private set; }
        public MeasureDataPoint Point2 { get; private set; }
        IOptions options;

        public PointComparision(MeasureDataPoint point1, MeasureDataPoint point2, IOptions options)
        {
            Point1 = point1;
            Point2 = point2;

            this.options = options;
            // A new delegate instance is registered here, and removing another new instance in
            // DisposeManaged still works because delegates compare by target and method.
            options.ColorSpacePropertyChanged += new PropertyChangedEventHandler(options_ColorSpacePropertyChanged);

            point1.MeasurementUpdated += PointMeasurementUpdated;
            point2.MeasurementUpdated += PointMeasurementUpdated;

            // Both values are computed up front, so the cell is usable before any event fires.
            UpdateDe();
            UpdateTargetDe();
        }

        void options_ColorSpacePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateDe();
            UpdateTargetDe();
        }

        /// <summary>
        /// A remeasurement changes only the measured coordinates, so the target dE is left as it
        /// is.
        /// </summary>
        void PointMeasurementUpdated(object sender, EventArgs e)
        {
            UpdateDe();
        }

        void UpdateDe()
        {
            this.dE = new DeltaEs(Point1.XnYnZn, Point2.XnYnZn, options.GamutCoordinates.White);
        }
        void UpdateTargetDe()
        {
            this.Target_dE = new DeltaEs(new XnYnZn(Point1.Target_Xn, Point1.Target_Yn, Point1.Target_Zn), new XnYnZn(Point2.Target_Xn, Point2.Target_Yn, Point2.Target_Zn), options.GamutCoordinates.White);
        }

        DeltaEs _dE;
        public DeltaEs dE
        {
            get { return this._dE; }
            set
            {
                if (value != this._dE)
                {
                    this._dE = value;
                    this.OnPropertyChanged("dE");
                }
            }
        }

        DeltaEs _Target_dE;
        public DeltaEs Target_dE
        {
            get { return this._Target_dE; }
            set
            {
                if (value != this._Target_dE)
                {
                    this._Target_dE = value;
                    this.OnPropertyChanged("Target_dE");
                }
            }
        }

        /// <summary>
        /// Without these removals, the options and points would keep every discarded cell reachable
        /// and recalculating on their events.
        /// </summary>
        protected override void DisposeManaged()
        {
            options.ColorSpacePropertyChanged -= new PropertyChangedEventHandler(options_ColorSpacePropertyChanged);
            Point1.MeasurementUpdated -= PointMeasurementUpdated;
            Point2.MeasurementUpdated -= PointMeasurementUpdated;
        }
    }
}
