/*
 * Edits a LogicComparision statement: setting the LogicCompareStatement dependency property makes
 * that statement the control's DataContext, so bindings in the markup resolve against it.
 */
using System.Windows.Controls;
using System.Windows;
using CalMAN_Workflow;
namespace CalUI
{
    /// <summary>
    /// Interaction logic for LogicComparisionEditorControl.xaml
    /// </summary>
    public partial class LogicComparisionEditorControl : StatementEditorBase
    {
        public LogicComparisionEditorControl()
        {
            InitializeComponent();
        }


        #region Public Properties
        public LogicComparision LogicCompareStatement
        {
            get { return (LogicComparision)GetValue(LogicCompareStatementProperty); }
            set { SetValue(LogicCompareStatementProperty, value); }
        }
        #endregion
        /// <summary>
        /// Registered with ResetDataGrid as its change callback, which runs each time the value
        /// changes.
        /// </summary>
        public static DependencyProperty LogicCompareStatementProperty = DependencyProperty.Register("LogicCompareStatement", typeof(LogicComparision), typeof(LogicComparisionEditorControl), new PropertyMetadata(ResetDataGrid));

        #region Private Methods
        /// <summary>
        /// Static callback, so the control instance comes from obj; a null new value clears
        /// DataContext.
        /// </summary>
        private static void ResetDataGrid(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            LogicComparisionEditorControl logicComparisionEditor = obj as LogicComparisionEditorControl;
            if (logicComparisionEditor != null)
            {
                logicComparisionEditor.DataContext = e.NewValue;
            }
        }
        #endregion
    }
}
