/*
 * Chooses one action out of an if / else-if / else chain of clauses. Each clause holds an action
 * string and optional button visuals, and if-type clauses also hold a logic statement whose IsTrue
 * decides whether they apply. The chain listens to every clause and re-evaluates whenever a clause
 * reports a change of IsTrue or ActionString. It then publishes the action and button description
 * of the first true clause, or of the else clause. The chain can also be saved to a tree of
 * ChildWindowSavedProperty nodes and rebuilt from one, with the else-if clauses numbered in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Cal.CalIO;
using CalBinding;
using System.Windows.Forms;
using System.ComponentModel;

namespace CalMAN_Workflow
{
    public class If_IfElse_Else_ActionLogic : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Node keys; else-if nodes append their index, giving IF_ELSE_CLAUSE_KEY_0,
        /// IF_ELSE_CLAUSE_KEY_1 and so on.
        /// </summary>
        private const string IF_CLAUSE_KEY      = "IF_CLAUSE_KEY";
        private const string IF_ELSE_CLAUSE_KEY = "IF_ELSE_CLAUSE_KEY_";
        private const string ELSE_CLAUSE_KEY    = "ELSE_KEY";

        public IfActionClause IfClause { get; private set; }
        public ObservableRangeCollection<IfActionClause> ElseIfClauses { get; private set; }
        public ElseActionClause ElseClause { get; private set; }

        /// <summary>
        /// Passed to every clause created here, including clauses added or restored later, so all
        /// clauses agree on whether they have button visuals.
        /// </summary>
        readonly bool IncludeButtonVisuals;
        ChildWindowBaseVM ChildContext;

        public If_IfElse_Else_ActionLogic(ChildWindowBaseVM childContext, bool includeButtonVisuals)
        {
            this.IncludeButtonVisuals = includeButtonVisuals;
            this.ChildContext = childContext;

            IfClause = new IfActionClause(childContext, IncludeButtonVisuals);
            IfClause.PropertyChanged += this.Statement_PropertyChanged;

            ElseIfClauses = new ObservableRangeCollection<IfActionClause>();

            ElseClause = new ElseActionClause(childContext, IncludeButtonVisuals);
            ElseClause.PropertyChanged += this.Statement_PropertyChanged;
        }
        /// <summary>
        /// Clause property changes under any other name are ignored.
        /// </summary>
        void Statement_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsTrue" ||
                e.PropertyName == "ActionString")
            {
                CheckLogic();
            }
        }

        /// <summary>
        /// The new clause is subscribed, but the active action is not re-evaluated until some
        /// clause raises IsTrue or ActionString, or until a removal or restore runs CheckLogic.
        /// </summary>
        public void AddElseIfClause()
        {
            IfActionClause newAction = new IfActionClause(ChildContext, IncludeButtonVisuals);
            newAction.PropertyChanged += this.Statement_PropertyChanged;
            this.ElseIfClauses.Add(newAction);
        }
        /// <summary>
        /// Clauses not in the list are ignored. A removed clause is unsubscribed and disposed, so
        /// it must not be reused.
        /// </summary>
        public void RemoveElseIfClause(IfActionClause action)
        {
            if (this.ElseIfClauses.Contains(action))
            {
                action.PropertyChanged -= this.Statement_PropertyChanged;
                action.Dispose();
                this.ElseIfClauses.Remove(action);
                CheckLogic();
            }
        }

        #region Saving

        /// <summary>
        /// Writes the if node, then one node per else-if in list order, then the else node;
        /// RestoreData depends on these indices running in order.
        /// </summary>
        public ChildWindowSavedProperty CreateSavedPropertyNode(string topNodeName)
        {
            var saveNode = new ChildWindowSavedProperty(topNodeName, "");
            saveNode.NestedProperties = new List<ChildWindowSavedProperty>();
            saveNode.NestedProperties.Add(CreateNode(IF_CLAUSE_KEY, this.IfClause));
            int count = 0;
            foreach (IfActionClause step in ElseIfClauses)
            {
                saveNode.NestedProperties.Add(CreateNode(IF_ELSE_CLAUSE_KEY + count.ToString(), step));

                count++;
            }
            saveNode.NestedProperties.Add(CreateNode(ELSE_CLAUSE_KEY, this.ElseClause));

            CreateNode(IF_CLAUSE_KEY, this.IfClause);

            return saveNode;
        }

        public void RestoreData(ChildWindowSavedProperty saveData)
        {
            ChildWindowSavedProperty data;

            // Each part is optional; a missing if or else node leaves that clause as it is.
            if (saveData.NestedProperties.TryFindNode(IF_CLAUSE_KEY, out data))
            {
                this.IfClause.RestoreData(data);
            }

            int count = 0;

            // Iterates over a copy because RemoveElseIfClause changes the collection.
            var list = ElseIfClauses.ToArray();
            foreach (var item in list)
            {
                RemoveElseIfClause(item);
            }
            ElseIfClauses.Clear();
            // Reads indices from 0 upward and stops at the first gap, so nodes _0, _1 and _3
            // restore only two clauses.
            while (saveData.NestedProperties.TryFindNode(IF_ELSE_CLAUSE_KEY + count.ToString(), out data))
            {
                IfActionClause temp = new IfActionClause(ChildContext, this.IncludeButtonVisuals);
                temp.RestoreData(data);
                // Subscribed after RestoreData, so restoring a clause does not run CheckLogic once
                // per clause; a single CheckLogic runs at the end.
                temp.PropertyChanged += this.Statement_PropertyChanged;
                this.ElseIfClauses.Add(temp);

                count++;
            }

            ChildWindowSavedProperty recreatedElseData;
            if(saveData.NestedProperties.TryFindNode(ELSE_CLAUSE_KEY, out recreatedElseData))
            {
                this.ElseClause.RestoreData(recreatedElseData);
            }

            CheckLogic();
        }

        private static ChildWindowSavedProperty CreateNode(string key, IfAcationClauseBase baseIf)
        {
            return baseIf.GetSavedPropertyNode(key);
        }

        #endregion

        #region ActiveAction

        private string _ActiveActionString;
        public string ActiveActionString
        {
            get { return this._ActiveActionString; }
            set
            {
                if (value != this._ActiveActionString)
                {
                    this._ActiveActionString = value;
                    this.OnPropertyChanged("ActiveActionString");
                }
            }
        }

        private ButtonVisualsDescription _ActiveButtonDescription;
        public ButtonVisualsDescription ActiveButtonDescription
        {
            get { return this._ActiveButtonDescription; }
            set
            {
                if (value != this._ActiveButtonDescription)
                {
                    this._ActiveButtonDescription = value;
                    this.OnPropertyChanged("ActiveButtonDescription");
                }
            }
        }


        /// <summary>
        /// The first clause whose EvaluateLogic is true wins. If the if clause is false, else-if 0
        /// is false and else-if 1 is true, then else-if 1's action is used and later clauses are
        /// not checked. The else clause is taken without being evaluated.
        /// </summary>
        private void CheckLogic()
        {
            if (IfClause.EvaluateLogic())
            {
                this.ActiveActionString = IfClause.ActionString;
                this.ActiveButtonDescription = IfClause.ButtonDescription;
            }
            else
            {
                foreach (IfActionClause clause in ElseIfClauses)
                {
                    if (clause.EvaluateLogic())
                    {
                        this.ActiveActionString = clause.ActionString;
                        this.ActiveButtonDescription = clause.ButtonDescription;
                        return;
                    }
                }

                this.ActiveActionString = ElseClause.ActionString;
                this.ActiveButtonDescription = ElseClause.ButtonDescription;
            }
        }

        #endregion
        #region Boring INotifyPropertyChanged Stuff

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool _disposed = false;

        /// <summary>
        /// The clauses are released only on an explicit Dispose; the finalizer path sets the flag
        /// and nothing else. Each else-if removal here also reruns CheckLogic.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    this.IfClause.Dispose();
                    this.IfClause.PropertyChanged -= Statement_PropertyChanged;
                    var list = ElseIfClauses.ToArray();
                    foreach (var item in list)
                    {
                        RemoveElseIfClause(item);
                    }
                    this.ElseClause.Dispose();
                    this.ElseClause.PropertyChanged -= Statement_PropertyChanged;
                }
                _disposed = true;
            }
        }

        ~If_IfElse_Else_ActionLogic()
        {
            Dispose(false);
        }

        #endregion
    }

    /// <summary>
    /// Shared part of every clause: the action string and the optional button visuals, along with
    /// saving and restoring both into one node.
    /// </summary>
    public abstract class IfAcationClauseBase : SimpleDependencyObject, INotifyPropertyChanged, IDisposable
    {
        private const string IfAction_Key    = "IfAction.Action";

        protected readonly ChildWindowBaseVM ChildContext;

        public IfAcationClauseBase(ChildWindowBaseVM childContext, bool buildVisuals)
        {
            this.ChildContext = childContext;

            // Without visuals, ButtonDescription stays null; saving, restoring and disposal all
            // check for that.
            if (buildVisuals)
            {
                this.ButtonDescription = new ButtonVisualsDescription(childContext);
            }
        }

        public ButtonVisualsDescription ButtonDescription { get; private set; }

        public abstract bool EvaluateLogic();

        #region Saving

        /// <summary>
        /// The action string goes under IfAction.Action, and the button description's properties
        /// are copied flat into the same nested list beside it.
        /// </summary>
        public virtual ChildWindowSavedProperty GetSavedPropertyNode(string key)
        {
            ChildWindowSavedProperty mainProperty = new ChildWindowSavedProperty(key, "");

            mainProperty.NestedProperties.Add(new ChildWindowSavedProperty(IfAction_Key, this.ActionString));

            ChildWindowSaved buttonData = new ChildWindowSaved();
            if (this.ButtonDescription != null)
            {
                this.ButtonDescription.SaveData(buttonData);
            }
            foreach (var item in buttonData.Properties)
            {
                mainProperty.NestedProperties.Add(item);
            }

            return mainProperty;
        }

        public virtual void RestoreData(ChildWindowSavedProperty saveData)
        {
            ChildWindowSavedProperty data;

            // Nothing is restored, not even the button visuals, unless the action node is present.
            // The button description receives the whole nested list and picks its own entries out
            // of it.
            if (saveData.NestedProperties.TryFindNode(IfAction_Key, out data))
            {
                this.ActionString = data.Value;

                ChildWindowSaved buttonData = new ChildWindowSaved();
                buttonData.Properties = saveData.NestedProperties;
                if (this.ButtonDescription != null)
                {
                    this.ButtonDescription.RestoreData(buttonData);
                }
            }
        }

        #endregion
        #region Action String

        private string _ActionString;
        public string ActionString
        {
            get { return this._ActionString; }
            set
            {
                if (value != this._ActionString)
                {
                    this._ActionString = value;
                    this.OnPropertyChanged("ActionString");
                }
            }
        }

        /// <summary>
        /// ActionString changes only on OK, and its change notification makes the owning chain
        /// re-evaluate.
        /// </summary>
        public void PromptEditAction()
        {
            IActionCreator creator = UI_Provider.NewActionCreator(this.ChildContext.TheAppContext, this.ActionString);
            DialogResult result = creator.ShowDialog();

            if (result == DialogResult.OK)
            {
                this.ActionString = creator.ActionStringText;
            }
        }

        #endregion

        protected override void DisposeManaged()
        {
            if (ButtonDescription != null)
            {
                ButtonDescription.Dispose();
            }

            base.DisposeManaged();
        }
    }

    public class IfActionClause : IfAcationClauseBase
    {
        /// <summary>
        /// Mirrors Statement.IsTrue through the binding set in the constructor, so a change in the
        /// statement reaches the chain as an IsTrue change.
        /// </summary>
        static readonly SimpleDependencyProperty IsTrueProperty = SimpleDependencyProperty.Register("IsTrue", typeof(bool), typeof(IfActionClause));
        public bool IsTrue
        {
            get { return (bool)GetValue(IsTrueProperty); }
            set { SetValue(IsTrueProperty, value); }
        }

        const string IfStatement_Key = "IfAction.Statement";

        ChildWindowBaseVM parentContext;
        public IfActionClause(ChildWindowBaseVM childContext, bool includeButtonVisuals)
            : base(childContext, includeButtonVisuals)
        {
            parentContext = childContext;
            // Starts with a default pass/fail evaluator, so a new clause has a statement to
            // evaluate and save.
            this.Statement = new PassFailDataFieldEvaluator(childContext.TheAppContext, childContext.ParentWorkflow, ChildContext.ContainingComponent, null);

            // The binding path runs through this clause's Statement property, which raises a
            // change notification when the statement is replaced.
            this.SetBinding(IsTrueProperty, new CalBinding.Binding("Statement.IsTrue") { Source = this });
        }

        /// <summary>
        /// Reads the statement directly rather than the bound IsTrue value.
        /// </summary>
        public override bool EvaluateLogic()
        {
            return this.Statement.IsTrue;
        }

        ILogicComponent _Statement;
        public ILogicComponent Statement
        {
            get { return this._Statement; }
            set
            {
                if (value != this._Statement)
                {
                    this._Statement = value;
                    this.OnPropertyChanged("Statement");
                }
            }
        }

        /// <summary>
        /// The editor is disposed on every path; the statement is replaced only on OK with a
        /// non-null result.
        /// </summary>
        public void OpenStatementEditor()
        {
            using (IPassFailStatementEditor editor = UI_Provider.NewPassFailStetementEditor(Statement, parentContext))
            {
                DialogResult result = editor.ShowDialog();
                if (result == DialogResult.OK)
                {
                    var finalStatement = editor.RetrieveFinalStatement();
                    if (finalStatement != null)
                    {
                        this.Statement = finalStatement;
                    }
                }
            }
        }

        /// <summary>
        /// Adds an IfAction.Statement node whose single child is the statement's own saved node.
        /// </summary>
        public override ChildWindowSavedProperty GetSavedPropertyNode(string key)
        {
            ChildWindowSavedProperty mainProperty = base.GetSavedPropertyNode(key);

            mainProperty.NestedProperties.Add(
                new ChildWindowSavedProperty(IfStatement_Key, "")
                {
                    NestedProperties = new List<ChildWindowSavedProperty> { Statement.GetSavedPropertyNode() }
                });

            return mainProperty;
        }
        /// <summary>
        /// A null node restores nothing. The statement is rebuilt from the first child of
        /// IfAction.Statement, if there is one, before the base restores the action string and
        /// visuals.
        /// </summary>
        public override void RestoreData(ChildWindowSavedProperty saveData)
        {
            if (saveData != null)
            {
                ChildWindowSavedProperty data;

                if (saveData.NestedProperties.TryFindNode(IfStatement_Key, out data))
                {
                    var logicData = data.NestedProperties.FirstOrDefault();
                    if (logicData != null)
                    {
                        this.Statement = LogicHelper.BuildLogicComponent(logicData, this.parentContext);
                    }
                }

                base.RestoreData(saveData);
            }
        }
    }
    /// <summary>
    /// Fallback clause; its logic is always true.
    /// </summary>
    public class ElseActionClause : IfAcationClauseBase
    {
        public ElseActionClause(ChildWindowBaseVM childContext, bool includeButtonVisuals)
            : base(childContext, includeButtonVisuals)
        { }

        public override bool EvaluateLogic()
        {
            return true;
        }
    }
}
