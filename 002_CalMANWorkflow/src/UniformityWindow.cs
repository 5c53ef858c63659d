/*
 * Window for the Uniformity run type that exposes the context's uniformity data set, together with
 * the column and row counts, as bindable properties.
 */
using Cal.CalIO;
using CalMAN_Workflow;
using CalBinding;

namespace CalMAN_Workflow
{
    public partial class UniformityWindow : ChildWindow
    {
        public UniformityWindow(ChildWindowBaseVM newContext, DataHistoryReportPageBase parent, ChildWindowSaved restoreData)
            : base(newContext, ChildWindowTypes.UNIFORMITY, parent, restoreData, new ChartSubType[] { ChartSubType.NOSUBTYPE }, new RunType[] { RunType.Uniformity })
        {

            // All three binding paths start at the context passed in and go through
            // ChildCalContext; they are set before RestoreChildWindow2 runs.
            SetBinding(UniformityDataProperty, new Binding("ChildCalContext.Data.UniformityData") { Source = newContext });
            SetBinding(ColsProperty, new Binding("ChildCalContext.Options.UniformityColumns") { Source = newContext });
            SetBinding(RowsProperty, new Binding("ChildCalContext.Options.UniformityRows") { Source = newContext });
            RestoreChildWindow2(restoreData);
        }

        static readonly SimpleDependencyProperty UniformityDataProperty = SimpleDependencyProperty.Register("UniformityData", typeof(UniformityDataSet), typeof(UniformityWindow));
        public UniformityDataSet UniformityData
        {
            get { return (UniformityDataSet)GetValue(UniformityDataProperty); }
            set { SetValue(UniformityDataProperty, value); }
        }

        /// <summary>
        /// Cols and Rows come from the options' UniformityColumns and UniformityRows, not from the
        /// data set itself.
        /// </summary>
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
