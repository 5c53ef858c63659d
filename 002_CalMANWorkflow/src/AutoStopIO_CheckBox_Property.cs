/*
 * Auto-stop check box that tracks the parent workflow's selected history through a binding. When
 * that history is replaced while the box is effectively checked, it cancels I/O on the previous
 * history's context through IOManager.
 */
using Cal.CalIO;

namespace CalMAN_Workflow
{
    public class AutoStopIO_CheckBox_Property : CheckBoxProperty
    {
        public static CalBinding.SimpleDependencyProperty CurrentDataHistoryProperty = CalBinding.SimpleDependencyProperty.Register
          ("CurrentDataHistory", typeof(DataHistoryReportPageBase), typeof(AutoStopIO_CheckBox_Property), new CalBinding.PropertyChangedCallback(HandleHistoryChange));
        private Workflow _Parent;

  
        /// <summary>
        /// Starts requested (checked); the other constructor takes its state from saved data
        /// instead.
        /// </summary>
        public AutoStopIO_CheckBox_Property(Workflow parent)
            : base(CheckBoxTypes.AUTOSTOP_IO, true)
        {
            SetBinding(parent);
        }
        
        public AutoStopIO_CheckBox_Property(Workflow parent, ChildWindowSaved restoreData)
            : base(CheckBoxTypes.AUTOSTOP_IO, restoreData)
        {
            SetBinding(parent);
        }

        private void SetBinding(Workflow parent)
        {
            _Parent = parent;
            // Binding path through the parent's selected category and layout; a change anywhere
            // along it updates CurrentDataHistory and fires HandleHistoryChange.
            SetBinding(CurrentDataHistoryProperty, new CalBinding.Binding("SelectedCategory.SelectedLayout.SelectedHistory") { Source = _Parent });
        }

        /// <summary>
        /// Gets the history that will be monitored.
        /// </summary>
        public DataHistoryReportPageBase CurrentDataHistory
        {
            get
            {
                return (DataHistoryReportPageBase)GetValue(CurrentDataHistoryProperty);
            }
            set
            {
                SetValue(CurrentDataHistoryProperty, value);

            }
        }
        /// <summary>
        /// Only a previous value that is a DataHistory gets cancelled; the first assignment from
        /// null cancels nothing, and neither does a box that is unchecked or disabled.
        /// </summary>
        protected static void HandleHistoryChange(CalBinding.SimpleDependencyObject obj, CalBinding.DependencyPropertyChangedEventArgs e)
        {
            AutoStopIO_CheckBox_Property prop = obj as AutoStopIO_CheckBox_Property;
            DataHistory oldHistory = e.OldValue as DataHistory;
            if (oldHistory != null && prop != null && prop.EffectiveCheck)
            {

                IOManager.Instance.Cancel(oldHistory.calContext as CalContext);
            }
            
        }
    }
}
