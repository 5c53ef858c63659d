using System.Collections.ObjectModel;
using System.Windows;
using Cal.CalIO;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// Picks data from the workflow's tree of categories, layouts and data histories: one data history
    /// (Single), a layout (Layout), or a list of data sources built with Add and Remove (Multiple). A data
    /// source is named by its place in the tree.
    /// </summary>
    public partial class SourceSelector : Window, ISourceSelector
    {
        private readonly DataSourceMode SelectMode;

        public SourceSelector(Workflow parentWorkflow, IContextInfo[] selectedContexts, DataSourceMode selectMode)
        {
            ParentWorkflow = parentWorkflow;
            SelectMode = selectMode;
            // The list is filled before InitializeComponent, so the list view binds to the given
            // sources.
            SelectedContexts = new ObservableCollection<ContextWithLocation>();
            if (selectedContexts != null)
            {
                foreach (IContextInfo context in selectedContexts)
                    SelectedContexts.Add(new ContextWithLocation(context, FindLocation(context)));
            }
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            // The Add/Remove list is only shown in Multiple mode; the other modes use the tree's
            // selection.
            if (selectMode != DataSourceMode.Multiple)
                MultiplePanel.Visibility = Visibility.Collapsed;
        }

        public Workflow ParentWorkflow { get; private set; }

        public Layout SelectedLayout { get; set; }

        public DataHistory SelectedHistory { get; set; }

        public ObservableCollection<ContextWithLocation> SelectedContexts { get; private set; }

        public new System.Windows.Forms.DialogResult ShowDialog()
        {
            return Util.Convert_WPF_ShowDiaglog(base.ShowDialog());
        }

        // "Category.Layout.History" of the data history that holds the context, or "" when none does.
        private string FindLocation(IContextInfo context)
        {
            // The first match in tree order wins. For example, category Main, layout Grey and
            // history Run1 give "Main.Grey.Run1".
            if (ParentWorkflow == null || context == null)
                return "";
            foreach (LayoutCategory category in ParentWorkflow.LayoutCategories)
                foreach (Layout layout in category.Layouts)
                    foreach (DataHistoryReportPageBase history in layout.History)
                        if (history.calContext == context)
                            return category.TitleProp.Title + "." + layout.TitleProp.Title + "." + history.TitleProp.Title;
            return "";
        }

        private void Add_Click(object sender, RoutedEventArgs e)
        {
            // Only a data history that has a context can be added.
            DataHistoryReportPageBase history = WorkflowTree.SelectedItem as DataHistoryReportPageBase;
            if (history != null && history.calContext != null)
                SelectedContexts.Add(new ContextWithLocation(history.calContext, FindLocation(history.calContext)));
        }

        private void Remove_Click(object sender, RoutedEventArgs e)
        {
            ContextWithLocation selected = SelectedList.SelectedItem as ContextWithLocation;
            if (selected != null)
                SelectedContexts.Remove(selected);
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // Returning without setting DialogResult keeps the dialog open until the mode's
            // selection is valid. Single needs a DataHistory; Layout needs a Layout; Multiple
            // needs at least one source.
            switch (SelectMode)
            {
                case DataSourceMode.Single:
                    SelectedHistory = WorkflowTree.SelectedItem as DataHistory;
                    if (SelectedHistory == null)
                        return;
                    break;
                case DataSourceMode.Layout:
                    SelectedLayout = WorkflowTree.SelectedItem as Layout;
                    if (SelectedLayout == null)
                        return;
                    break;
                case DataSourceMode.Multiple:
                    if (SelectedContexts.Count == 0)
                        return;
                    break;
            }
            DialogResult = true;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
