using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using CalBinding;

namespace Cal.CalIO
{
    /// <summary>
    /// Turns a list of measurements into a table with one row per colour space property (column 0
    /// the property name as key, column 1 its shown name) and one column per measurement, headed
    /// by the measurement's value of the pivot property (its label when it has no such property).
    /// Rebuilt whenever the bound measurements, a value of one of them (a reading stored into it)
    /// or the number of decimals change.
    /// </summary>
    public class CollectionPivotTable : SimpleDependencyObject
    {
        public static readonly SimpleDependencyProperty MeasurementsProperty =
            SimpleDependencyProperty.Register("Measurements", typeof(IEnumerable<MeasureDataPoint>), typeof(CollectionPivotTable), new CalBinding.PropertyChangedCallback(MeasurementsChanged));

        private readonly string pivotColumnName;
        private uint _Decimals = 2;
        private DataTable _PivotTable;
        private List<MeasureDataPoint> points = new List<MeasureDataPoint>();
        private volatile bool rebuildPending;

        public CollectionPivotTable(string pivotColumnName)
        {
            this.pivotColumnName = pivotColumnName;
        }

        public IEnumerable<MeasureDataPoint> Measurements
        {
            get { return (IEnumerable<MeasureDataPoint>)GetValue(MeasurementsProperty); }
            set { SetValue(MeasurementsProperty, value); }
        }

        public uint Decimals
        {
            get { return _Decimals; }
            set
            {
                if (value != _Decimals)
                {
                    _Decimals = value;
                    OnPropertyChanged("Decimals");
                    Rebuild();
                }
            }
        }

        public DataTable PivotTable
        {
            get { return _PivotTable; }
        }

        private static void MeasurementsChanged(SimpleDependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CollectionPivotTable table = (CollectionPivotTable)d;
            INotifyCollectionChanged oldList = e.OldValue as INotifyCollectionChanged;
            if (oldList != null)
                oldList.CollectionChanged -= table.Measurements_CollectionChanged;
            INotifyCollectionChanged newList = e.NewValue as INotifyCollectionChanged;
            if (newList != null)
                newList.CollectionChanged += table.Measurements_CollectionChanged;
            table.OnPropertyChanged("Measurements");
            table.Rebuild();
        }

        private void Measurements_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Rebuild();
        }

        /// <summary>
        /// Readings are stored on the I/O thread; the table is rebuilt on the UI thread, where the
        /// grid reads it, once for the changes that come before the rebuild runs.
        /// </summary>
        private void Point_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!rebuildPending)
            {
                rebuildPending = true;
                CalUISync.Instance.DoPostAsync_(state =>
                {
                    rebuildPending = false;
                    Rebuild();
                });
            }
        }

        private void Rebuild()
        {
            points.ForEach(point => point.PropertyChanged -= Point_PropertyChanged);
            points = (Measurements ?? Enumerable.Empty<MeasureDataPoint>()).ToList();
            points.ForEach(point => point.PropertyChanged += Point_PropertyChanged);
            PropertyInfo[] rows = points.OfType<UniformityDataPoint>().Any() ? UniformityDataPoint.ColorspaceProperties : MeasureDataPoint.ColorspaceProperties;
            string format = "F" + _Decimals.ToString(CultureInfo.InvariantCulture);

            DataTable table = new DataTable();
            table.Columns.Add("Key", typeof(string));
            table.Columns.Add("Name", typeof(string));
            foreach (MeasureDataPoint point in points)
            {
                string header = ColumnHeader(point);
                string name = header;
                for (int copy = 2; table.Columns.Contains(name); copy++)
                    name = header + " (" + copy + ")";
                table.Columns.Add(name, typeof(string));
            }
            foreach (PropertyInfo row in rows)
            {
                DataRow dataRow = table.NewRow();
                dataRow[0] = row.Name;
                dataRow[1] = Localizer.GetDataDisplayName(row.Name);
                for (int i = 0; i < points.Count; i++)
                    dataRow[i + 2] = ((double)row.GetValue(points[i], null)).ToString(format, CultureInfo.CurrentCulture);
                table.Rows.Add(dataRow);
            }
            table.CaseSensitive = true;
            table.PrimaryKey = new[] { table.Columns[0] };
            table.AcceptChanges();

            _PivotTable = table;
            OnPropertyChanged("PivotTable");
        }

        private string ColumnHeader(MeasureDataPoint point)
        {
            PropertyInfo pivot = string.IsNullOrEmpty(pivotColumnName) ? null : point.GetType().GetProperty(pivotColumnName);
            object value = pivot == null ? null : pivot.GetValue(point, null);
            return value != null ? value.ToString() : (point.Label ?? point.Index.ToString(CultureInfo.InvariantCulture));
        }
    }
}
