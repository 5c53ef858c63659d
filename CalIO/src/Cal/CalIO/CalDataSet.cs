using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Cal.CalIO
{
    /// <summary>
    /// The measurements of one run type, with a pattern cursor over them. As a data field source it
    /// offers the colour space values of the measurement at the cursor.
    /// </summary>
    public class CalDataSet : ICalDataSourceProvider
    {
        private int _PatternCursor;
        private IEnumerable<MeasureDataPoint> _FilteredPoints;

        public CalDataSet(RunType runType)
            : this(runType, new MeasureCollection())
        {
        }

        protected CalDataSet(RunType runType, MeasureCollection measurements)
        {
            RunType = runType;
            Measurements = measurements;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public event PatternCursorEventHandler CursorMoved;

        /// <summary>
        /// Raised when points are added or removed.
        /// </summary>
        public event EventHandler DataChanged;

        /// <summary>
        /// Raised when a point's measurement changes.
        /// </summary>
        public event EventHandler DataPointsUpdated;

        public RunType RunType { get; private set; }

        public MeasureCollection Measurements { get; private set; }

        /// <summary>
        /// The points shown; all measurements until a filter is set.
        /// </summary>
        public IEnumerable<MeasureDataPoint> FilteredPoints
        {
            // A null filter means "no filter"; setting FilteredPoints to null shows all
            // measurements again.
            get { return _FilteredPoints ?? Measurements; }
            set { _FilteredPoints = value; OnPropertyChanged("FilteredPoints"); }
        }

        public int PatternCursor
        {
            get { return _PatternCursor; }
            set
            {
                // Clamps to 0..Count-1; for example, 7 with 5 points gives 4. With no points Min
                // gives -1 and Max lifts it to 0, so the cursor is never negative.
                int position = Math.Max(0, Math.Min(value, Measurements.Count - 1));
                // A value that clamps to the current position raises no events.
                if (position == _PatternCursor)
                    return;
                _PatternCursor = position;
                OnPropertyChanged("PatternCursor");
                OnPropertyChanged("CurrentSingleMeasure");
                OnCursorMoved();
            }
        }

        public MeasureDataPoint CurrentSingleMeasure
        {
            // Null when the cursor is outside the measurements, which includes every empty set.
            get { return GetSingleMeasure(_PatternCursor); }
        }

        public string[] PropertyNames
        {
            get { return MeasureDataPoint.ColorspaceProperties.Select(p => p.Name).ToArray(); }
        }

        public IFieldValue GetPropertyValue(string propertyName)
        {
            return FieldValueReflectorProperty.GetPropertyValue(CurrentSingleMeasure, propertyName);
        }

        public int GetCursorPosition()
        {
            return PatternCursor;
        }

        public MeasureDataPoint GetCurrentSingleMeasure()
        {
            return CurrentSingleMeasure;
        }

        public virtual MeasureDataPoint GetSingleMeasure(int index)
        {
            return index >= 0 && index < Measurements.Count ? Measurements[index] : null;
        }

        public void AddMeasurement(MeasureDataPoint point)
        {
            // Luminance steps are chained before the point is added. Previous is the last step
            // already in the set (null for the first), and First is the set's first step or, for
            // the first one, the step itself.
            LuminanceMeasurementDataPoint step = point as LuminanceMeasurementDataPoint;
            if (step != null)
            {
                List<LuminanceMeasurementDataPoint> steps = Measurements.OfType<LuminanceMeasurementDataPoint>().ToList();
                step.Previous = steps.LastOrDefault();
                step.First = steps.Count > 0 ? steps[0] : step;
            }
            // The subscription is removed again only in ClearData.
            point.MeasurementUpdated += Point_MeasurementUpdated;
            Measurements.Add(point);
            OnDataChanged();
        }

        public void ClearData()
        {
            // Unhooks first so cleared points no longer raise DataPointsUpdated for this set.
            foreach (MeasureDataPoint point in Measurements)
                point.MeasurementUpdated -= Point_MeasurementUpdated;
            Measurements.Clear();
            _FilteredPoints = null;
            // The field is set directly, so neither a PatternCursor change nor CursorMoved is
            // raised here.
            _PatternCursor = 0;
            OnPropertyChanged("FilteredPoints");
            OnPropertyChanged("CurrentSingleMeasure");
            OnDataChanged();
        }

        private void Point_MeasurementUpdated(object sender, EventArgs e)
        {
            OnPropertyChanged("CurrentSingleMeasure");
            // The sender is the data set, not the point that changed.
            EventHandler handler = DataPointsUpdated;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Tells where the cursor is (also when the run under it changes).
        /// </summary>
        protected void OnCursorMoved()
        {
            PatternCursorEventHandler handler = CursorMoved;
            if (handler != null)
                handler(this, new PatternCursorEventArgs(_PatternCursor));
        }

        protected void OnDataChanged()
        {
            OnPropertyChanged("Measurements");
            EventHandler handler = DataChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
