using Cal;
using Cal.CalIO;
using CalMAN_Workflow;
using CalBinding;

namespace CalMAN_Workflow
{
    public partial class UniformityWindow : ChildWindow
    {
        /// <summary>
        /// Grid data with its column and row counts, registered as dependency properties so
        /// bindings follow changes.
        /// </summary>
        static readonly SimpleDependencyProperty UniformityDataProperty = SimpleDependencyProperty.Register("UniformityData", typeof(UniformityDataSet), typeof(UniformityWindow));
        public UniformityDataSet UniformityData
        {
            get { return (UniformityDataSet)GetValue(UniformityDataProperty); }
            set { SetValue(UniformityDataProperty, value); }
        }

        static readonly SimpleDependencyProperty ColsProperty = SimpleDependencyProperty.Register("Cols", typeof(int), typeof(UniformityWindow));
        public int Cols
        {
            get { return (int)GetValue(ColsProperty); }
            set { SetValue(ColsProperty, value); }
        }

        static readonly SimpleDependencyProperty RowsProperty = SimpleDependencyProperty.Register("Rows", typeof(int), typeof(UniformityWindow));
        public int Rows
        {
            get { return (int)GetValue(RowsProperty); }
            set { SetValue(RowsProperty, value); }
        }
    }
}
