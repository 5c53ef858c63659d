using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// Edits a pass/fail statement as a list of conditions (data field comparisons, or the constants of an
    /// older statement) all joined by one operator. The statement given is taken apart into its conditions;
    /// the final statement joins the conditions left to right (none gives a constant true).
    /// </summary>
    public partial class PassFailStatementEditor : Window, IPassFailStatementEditor, INotifyPropertyChanged
    {
        private readonly ChildWindowBaseVM StatementContext;
        private LogicalOperators _JoinOperator = LogicalOperators.And;

        public PassFailStatementEditor(ILogicComponent statement, ChildWindowBaseVM statementContext)
        {
            // The conditions and the operator are filled before InitializeComponent, so the first
            // bindings already see them without a change notification.
            StatementContext = statementContext;
            Conditions = new ObservableCollection<ILogicComponent>();
            AddConditions(statement);
            InitializeComponent();
            Owner = Application.Current.MainWindow;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<ILogicComponent> Conditions { get; private set; }

        public LogicalOperators JoinOperator
        {
            get { return _JoinOperator; }
            set
            {
                if (_JoinOperator != value)
                {
                    _JoinOperator = value;
                    OnPropertyChanged("JoinOperator");
                }
            }
        }

        public new System.Windows.Forms.DialogResult ShowDialog()
        {
            return Util.Convert_WPF_ShowDiaglog(base.ShowDialog());
        }

        /// <summary>
        /// The fold runs left to right. For example, A, B, C with Or gives (A Or B) Or C. A single
        /// condition is returned unchanged; an empty list gives a constant true.
        /// </summary>
        public ILogicComponent RetrieveFinalStatement()
        {
            if (Conditions.Count == 0)
                return new ConstantLogicComponent(true);
            ILogicComponent statement = Conditions[0];
            for (int i = 1; i < Conditions.Count; i++)
                statement = new LogicComparision(StatementContext, statement, Conditions[i], JoinOperator);
            return statement;
        }

        // A comparison is taken apart into its two sides; the operator of the last one met is kept.
        private void AddConditions(ILogicComponent statement)
        {
            LogicComparision comparison = statement as LogicComparision;
            if (comparison != null)
            {
                AddConditions(comparison.LeftObj);
                AddConditions(comparison.RightObj);
                // Mixed operators are flattened into one. For example, (A And B) Or C becomes A,
                // B, C joined by Or.
                _JoinOperator = comparison.CompareType;
            }
            else if (statement != null)
            {
                // A null statement adds nothing, so the editor starts empty.
                Conditions.Add(statement);
            }
        }

        private void Add_Click(object sender, RoutedEventArgs e)
        {
            // A new data field condition with no field chosen yet. It is selected so that it is
            // shown at once for editing.
            PassFailDataFieldEvaluator condition = new PassFailDataFieldEvaluator(StatementContext.TheAppContext, StatementContext.ParentWorkflow, StatementContext.ContainingComponent, null);
            Conditions.Add(condition);
            ConditionsList.SelectedItem = condition;
        }

        private void Remove_Click(object sender, RoutedEventArgs e)
        {
            ILogicComponent condition = ConditionsList.SelectedItem as ILogicComponent;
            // Only the selected condition is removed; with nothing selected, nothing happens.
            if (condition != null)
                Conditions.Remove(condition);
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public void Dispose()
        {
        }
    }
}
