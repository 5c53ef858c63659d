using System.Windows;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// Edits the if / else if / else actions of an action property: each condition and action is edited
    /// in its own editor, else-if clauses are added and removed here.
    /// </summary>
    public partial class LogicActionCreator : Window, ILogicActionCreator
    {
        private ActionLogicBaseProperty _ActionProperty;

        public LogicActionCreator()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
        }

        public ActionLogicBaseProperty ActionProperty
        {
            get { return _ActionProperty; }
            set
            {
                _ActionProperty = value;
                // Bindings in the window point at the logic actions, not at the property; a null
                // property clears them.
                DataContext = value == null ? null : value.LogicActions;
            }
        }

        /// <summary>
        /// Null whenever no property is set or its logic actions are not an
        /// If_IfElse_Else_ActionLogic, so every handler below checks it.
        /// </summary>
        private If_IfElse_Else_ActionLogic LogicActions
        {
            get { return DataContext as If_IfElse_Else_ActionLogic; }
        }

        /// <summary>
        /// Hides Window.ShowDialog. Only a call through this type or its interface gets the
        /// WinForms result: true is OK, false is Cancel, null is None.
        /// </summary>
        public new System.Windows.Forms.DialogResult ShowDialog()
        {
            return Util.Convert_WPF_ShowDiaglog(base.ShowDialog());
        }

        private void EditStatement_Click(object sender, RoutedEventArgs e)
        {
            IfActionClause clause = ((FrameworkElement)sender).DataContext as IfActionClause;
            if (clause != null)
                clause.OpenStatementEditor();
        }

        private void EditAction_Click(object sender, RoutedEventArgs e)
        {
            // Uses the base clause type, so clauses without a condition of their own can still
            // have their action edited.
            IfAcationClauseBase clause = ((FrameworkElement)sender).DataContext as IfAcationClauseBase;
            if (clause != null)
                clause.PromptEditAction();
        }

        private void AddElseIf_Click(object sender, RoutedEventArgs e)
        {
            if (LogicActions != null)
                LogicActions.AddElseIfClause();
        }

        private void RemoveElseIf_Click(object sender, RoutedEventArgs e)
        {
            IfActionClause clause = ((FrameworkElement)sender).DataContext as IfActionClause;
            if (LogicActions != null && clause != null)
                LogicActions.RemoveElseIfClause(clause);
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            // The only way out sets true, so the edits made are kept.
            DialogResult = true;
        }
    }
}
