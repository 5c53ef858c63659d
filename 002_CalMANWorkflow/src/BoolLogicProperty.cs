using System;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;

namespace CalMAN_Workflow
{
    /// <summary>
    /// Property panel holding one pass/fail statement. Subclasses supply the key it is saved under
    /// and its default title; a new property holds a constant true statement.
    /// </summary>
    public abstract class BoolLogicProperty : PropertiesControlVM
    {
        private readonly ChildWindowBaseVM parentContext;

        /// <summary>
        /// GetDefaultTitle and GetPropSaveKey run from here, before the subclass constructor body,
        /// so they must not depend on subclass fields. The title and the constant true statement
        /// are set before RestoreData, so a missing key or an empty node keeps those defaults.
        /// </summary>
        protected BoolLogicProperty(ChildWindowBaseVM parentContext, ChildWindowSaved restoreData)
        {
            this.parentContext = parentContext;
            this.PropertyTitle = GetDefaultTitle();
            this.Statement = new ConstantLogicComponent(true);
            RestoreData(restoreData);
        }

        protected abstract string GetPropSaveKey();

        protected abstract string GetDefaultTitle();

        private string _PropertyTitle;
        public string PropertyTitle
        {
            get { return _PropertyTitle; }
            set
            {
                if (value != _PropertyTitle)
                {
                    _PropertyTitle = value;
                    OnPropertyChanged("PropertyTitle");
                }
            }
        }

        private ILogicComponent _Statement;
        public ILogicComponent Statement
        {
            get { return _Statement; }
            set
            {
                if (value != _Statement)
                {
                    _Statement = value;
                    OnPropertyChanged("Statement");
                }
            }
        }

        public void OpenStatementEditor()
        {
            // The editor is disposed on every path. Cancel, or a null final statement, leaves
            // Statement unchanged.
            using (IPassFailStatementEditor editor = UI_Provider.NewPassFailStetementEditor(Statement, parentContext))
            {
                if (editor.ShowDialog() == DialogResult.OK)
                {
                    var finalStatement = editor.RetrieveFinalStatement();
                    if (finalStatement != null)
                    {
                        this.Statement = finalStatement;
                    }
                }
            }
        }

        public override void RestoreData(ChildWindowSaved restoreData)
        {
            if (restoreData != null)
            {
                ChildWindowSavedProperty data;
                if (restoreData.Properties.TryFindNode(GetPropSaveKey(), out data))
                {
                    // Only the first nested node is read, matching the single node SaveData
                    // writes.
                    var logicData = data.NestedProperties.FirstOrDefault();
                    if (logicData != null)
                    {
                        this.Statement = LogicHelper.BuildLogicComponent(logicData, parentContext);
                    }
                }
            }
        }

        public override void SaveData(ChildWindowSaved saveData)
        {
            // The key node's own value is empty; the statement is saved as its one nested node.
            ChildWindowSavedProperty statementNode = new ChildWindowSavedProperty(GetPropSaveKey(), "");
            statementNode.NestedProperties.Add(Statement.GetSavedPropertyNode());
            saveData.Properties.Add(statementNode);
        }

        protected override void DisposeManaged()
        {
            if (_Statement != null)
            {
                _Statement.Dispose();
            }
            base.DisposeManaged();
        }
    }
}
