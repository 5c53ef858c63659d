using System.Windows;
using System.Windows.Controls;

namespace CalUI
{
    /// <summary>
    /// This class is used to pass information to the event handler that such an entry
    /// has been made in a ValueChangedDataGrid 'Cell'
    /// </summary>
    public class ValueChangedEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// The routed event goes to the base so handlers can identify it. The dependent value is a
        /// double, while the independent value and the data point stay untyped.
        /// </summary>
        public ValueChangedEventArgs(RoutedEvent evt, double newDepVal, object newIndepVal, object dataPoint, string depValueName) : base(evt) 
        {
            this.NewDependentValue = newDepVal;
            this.NewInDependentValue = newIndepVal;
            this.DependentPathName = depValueName;
            this.DataPoint = dataPoint;
        }
       
        public double NewDependentValue { get; set; }
        public object NewInDependentValue { get; set; }
        public string DependentPathName { get; set; }
        public object DataPoint { get; set; }        
    }
}
