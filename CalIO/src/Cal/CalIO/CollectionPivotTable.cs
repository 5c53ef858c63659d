using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using CalBinding;

namespace Cal.CalIO
{
    /// <summary>
    /// Measurements turned on their side for a data grid: a row per colour-space property (its
    /// key, its display name, then its value at each measured point, rounded to Decimals) and a
    /// column per point. The table is rebuilt when the measurements change.
    /// </summary>
    public class CollectionPivotTable : SimpleDependencyObject
    {
        public static readonly SimpleDependencyProperty MeasurementsProperty = SimpleDependencyProperty.Register("Measurements", typeof(IEnumerable<MeasureDataPoint>), typeof(CollectionPivotTable), new PropertyChangedCallback(MeasurementsChanged));

        private readonly string pivotColumnName;
        private DataTable pivotTable;
        private uint decimals = 4;

        public CollectionPivotTable(string pivotColumnName)
        {
            this.pivotColumnName = pivotColumnName;
            Rebuild();
        }

        public IEnumerable<MeasureDataPoint> Measurements
        {
            get { return (IEnumerable<MeasureDataPoint>)GetValue(MeasurementsProperty); }
            set { SetValue(MeasurementsProperty, value); }
        }

        public DataTable PivotTable
        {
            get { return pivotTable; }
        }

        public uint Decimals
        {
            get { return decimals; }
            set
            {
                if (decimals != value)
                {
                    decimals = value;
                    Rebuild();
                }
            }
        }

        private static void MeasurementsChanged(SimpleDependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CollectionPivotTable table = (CollectionPivotTable)d;
            INotifyCollectionChanged old = e.OldValue as INotifyCollectionChanged;
            if (old != null)
            {
                old.CollectionChanged -= table.Measurements_CollectionChanged;
            }
            INotifyCollectionChanged current = e.NewValue as INotifyCollectionChanged;
            if (current != null)
            {
                current.CollectionChanged += table.Measurements_CollectionChanged;
            }
            table.Rebuild();
        }

        private void Measurements_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Rebuild();
        }

        private void Rebuild()
        {
            DataTable table = new DataTable("Pivot");
            table.Columns.Add(pivotColumnName ?? "Key", typeof(string));
            table.Columns.Add("Name", typeof(string));
            List<MeasureDataPoint> points = (Measurements ?? Enumerable.Empty<MeasureDataPoint>()).ToList();
            for (int i = 0; i < points.Count; i++)
            {
                table.Columns.Add("P" + i, typeof(string)).Caption = points[i].Label;
            }
            foreach (PropertyInfo property in MeasureDataPoint.ColorspaceProperties)
            {
                DataRow row = table.NewRow();
                row[0] = property.Name;
                row[1] = Localizer.GetDataDisplayName(property.Name);
                for (int i = 0; i < points.Count; i++)
                {
                    row[i + 2] = points[i].IsSet ? Math.Round((double)property.GetValue(points[i], null), (int)decimals).ToString() : string.Empty;
                }
                table.Rows.Add(row);
            }
            table.PrimaryKey = new[] { table.Columns[0] };
            pivotTable = table;
            OnPropertyChanged("PivotTable");
        }
    }
}
