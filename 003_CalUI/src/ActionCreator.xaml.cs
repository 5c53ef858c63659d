/*
 * Modal editor that builds a semicolon-separated command string of the form
 * agent.action(argument). The user picks an agent and one of its actions, and the selection
 * setters show or hide the file browse box and the layout selector. Add appends the composed
 * command to the ActionString text box. That text is the working state: UpdateActionList splits it
 * into a fresh list for CommandList after each change, and Delete rebuilds the text from that
 * list.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Microsoft.Win32;
using CalMAN_Workflow;
using System.IO;
using System.ComponentModel;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for ActionCreator.xaml
    /// </summary>
    public partial class ActionCreator : Window, INotifyPropertyChanged, IActionCreator
    {
        /// <summary>
        /// Assumes GetActions returns at least one agent and that the first agent has at least one
        /// action, since both are indexed at 0. Assigning the first agent runs its setter, which
        /// also picks that agent's first action and sets panel visibility.
        /// </summary>
        public ActionCreator(CalMAN_Workflow.AppContext wVM, String currentString)
        {
            this.Owner = Application.Current.MainWindow;
            AllActionList = ActionableObject.GetActions();
            InitializeComponent();
            _mainappcontext = wVM;
            workflowpath = _mainappcontext.WFLoadSave.WorkflowPath;

            this.ActionString.Text = currentString;
            SelectedActionableObject = this.AllActionList[0];
            UpdateActionList();

            this.DataContext = this;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected string workflowpath;

        /// <summary>
        /// Hides Window.ShowDialog so callers get a WinForms DialogResult built from the WPF
        /// nullable bool result.
        /// </summary>
        public new System.Windows.Forms.DialogResult ShowDialog() { return Util.Convert_WPF_ShowDiaglog(base.ShowDialog()); }

        public ActionableObject[] AllActionList { get; private set; }
        private CalMAN_Workflow.AppContext _mainappcontext;

        private ActionableObject _SelectedActionableObject;
        public ActionableObject SelectedActionableObject
        {
            get { return _SelectedActionableObject; }
            // Changing the agent resets the action to the agent's first one, which in turn runs
            // DoActionSelected.
            set
            {
                if (SelectedActionableObject != value)
                {
                    _SelectedActionableObject = value;
                    OnPropertyChanged("SelectedActionableObject");
                    DoSelectedActionObjectUpdates();
                    SelectedAction = SelectedActionableObject.ObjectActions[0];
                }
            }
        }
        private aoAction _SelectedAction;
        public aoAction SelectedAction
        {
            get { return _SelectedAction; }
            set
            {
                if (_SelectedAction != value)
                {
                    _SelectedAction = value;
                    OnPropertyChanged("SelectedAction");
                    DoActionSelected();
                }
            }
        }
        public string ActionStringText { get { return this.ActionString.Text; } }
        /// <summary>
        /// Only Directory shows the file box here. DoActionSelected runs right after and may show
        /// it again for WORKFLOW with LOAD.
        /// </summary>
        private void DoSelectedActionObjectUpdates()
        {
            if (SelectedActionableObject.Command == ActionAgents.Directory.ToString())
                FileNameBrowseBox.Visibility = Visibility.Visible;
            else
                FileNameBrowseBox.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// A null action is treated as an empty key. GENERATE_REPORT opens the layout selector for
        /// any agent, and the selector stays up until Add or Clear hides it.
        /// </summary>
        private void DoActionSelected()
        {
            string actionKey = "";
            if (SelectedAction != null)
                actionKey = SelectedAction.Command;


            if (actionKey == WorkflowActions.GENERATE_REPORT.ToString())
            {
                ShowNamePrompt();
            }
            if (SelectedActionableObject.Command == ActionAgents.WORKFLOW.ToString())
            {
                if (actionKey == WorkflowActions.LOAD.ToString())
                    FileNameBrowseBox.Visibility = Visibility.Visible;
                else
                    FileNameBrowseBox.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Example: text "A.X" plus "B.Y" gives "A.X;B.Y". Empty text takes the command alone, so
        /// there is no leading separator.
        /// </summary>
        private void AddCommand(string c)
        {
            if (this.ActionString.Text == "") this.ActionString.Text = c;
            else this.ActionString.Text = this.ActionString.Text + ";" + c;
            UpdateActionList();
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            this.ActionString.Text = "";
            UpdateActionList();
            HideNamePrompt();
        }

        private void Add_Click(object sender, RoutedEventArgs e)
        {
            AddCommand(GetCommand());
            HideNamePrompt();
        }

        /// <summary>
        /// Each row's DataContext is its command string. IndexOf finds the first equal entry, and
        /// with duplicates any equal entry can be removed. The cast holds because UpdateActionList
        /// assigns a List&lt;string&gt;.
        /// </summary>
        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            Button b = (Button)sender;
            var index = this.CommandList.Items.IndexOf(b.DataContext);
            List<string> s = (List<string>)this.CommandList.ItemsSource;
            s.RemoveAt(index);
            this.CommandList.ItemsSource = s;

            // Rebuilding leaves a trailing separator, as in "A.X;B.Y;", which UpdateActionList
            // drops through RemoveEmptyEntries.
            this.ActionString.Text = "";
            foreach (string c in this.CommandList.Items)
            {
                this.ActionString.Text += c + ";";
            }

            UpdateActionList();
        }

        private void CommandList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing the selection keeps rows from staying highlighted.
            this.CommandList.SelectedIndex = -1;
        }

        private void FileBrowseButton_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = GetFileBrowseFilter();
            if (openFileDialog.ShowDialog() == true && File.Exists(openFileDialog.FileName))
            {
                // Removes every occurrence of the workflow folder path, so a file inside it is
                // stored relative. For example, folder C:\WF\ and file C:\WF\a.xml give a.xml.
                FileNameBox.Text = openFileDialog.FileName.Replace(workflowpath, "");
            }
        }


        /// <summary>
        /// Starts with the document filter and switches to the workflow filter only for WORKFLOW
        /// with LOAD selected. Any exception, such as a missing selection, leaves the default.
        /// </summary>
        private string GetFileBrowseFilter()
        {
            var retValue = Util.LOC("FIND_DOCUMENT_FILTER");

            try
            {
                ActionableObject selectedObj = (ActionableObject)ActionObjects.SelectedItem;
                if (selectedObj.Command == ActionAgents.WORKFLOW.ToString())
                {
                    string actionKey = "";
                    if (ObjectActions.Items.Count > 0 && ObjectActions.SelectedItem != null)
                        actionKey = ((aoAction)ObjectActions.SelectedItem).Command;

                    if (actionKey == WorkflowActions.LOAD.ToString())
                        retValue = Util.LOC("FIND_WORKFLOW_FILTER");
                }
            }
            catch { }

            return retValue;
        }

        private string GetCommand()
        {
            string action = "";

            // With no actions listed the right side stays empty, giving "agent.".
            if (ObjectActions.Items.Count > 0)
                action = ((aoAction)ObjectActions.SelectedItem).Command;

            return GetCommand(action);
        }

        /// <summary>
        /// Takes the agent at ActionObjects.SelectedIndex, so that list must be in AllActionList
        /// order. GENERATE_REPORT adds category and layout titles, as in
        /// agent.GENERATE_REPORT(Cat,Layout). LOAD, or any Directory action, adds the file box
        /// text. The checks run in that order, so at most one argument is added.
        /// </summary>
        private string GetCommand(string right)
        {
            string left = (AllActionList[ActionObjects.SelectedIndex]).Command;
            string s = "";
            s = left + "." + right;
            if (WorkflowActions.GENERATE_REPORT.ToString() == right)
                s += "(" + (this.AvailableCategories.SelectedItem as LayoutCategory).TitleProp.Title + "," + (this.AvailableLayouts.SelectedItem as LayoutReportBase).TitleProp.Title + ")";
            else if (WorkflowActions.LOAD.ToString() == right)
                s += "(" + this.FileNameBox.Text + ")";
            else if (ActionAgents.Directory.ToString() == left)
                s += "(" + this.FileNameBox.Text + ")";

            return s;
        }

        /// <summary>
        /// Requires the current workflow to have at least one layout category. The first category
        /// and its first layout are preselected.
        /// </summary>
        private void ShowNamePrompt()
        {
            this.AvailableCategories.ItemsSource = this._mainappcontext.CurrentWorkflow.LayoutCategories;
            this.AvailableLayouts.ItemsSource = this._mainappcontext.CurrentWorkflow.LayoutCategories[0].Layouts;
            this.AvailableCategories.SelectedIndex = 0;
            this.AvailableLayouts.SelectedIndex = 0;
            this.LayoutSelector.Visibility = Visibility.Visible;
        }

        private void HideNamePrompt()
        {
            this.LayoutSelector.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Assigns a new list each time, which Delete_Click then edits in place.
        /// </summary>
        private void UpdateActionList()
        {
             char[] c = { ';' };
             this.CommandList.ItemsSource = new List<string> (this.ActionString.Text.Split(c, StringSplitOptions.RemoveEmptyEntries));
        }

        private void AvailableCategories_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Changing the category swaps the layout list and selects its first layout.
            this.AvailableLayouts.ItemsSource = this._mainappcontext.CurrentWorkflow.LayoutCategories[this.AvailableCategories.SelectedIndex].Layouts;
            this.AvailableLayouts.SelectedIndex = 0;

        }

        private void OnPropertyChanged(String propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
 

    }
}
