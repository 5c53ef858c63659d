using System.Windows;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// Edits the report sources of a workflow: add one, remove one that may be removed, import the
    /// sources' data, and edit the name, data source and options of the selected one.
    /// </summary>
    public partial class ReportSourcesEditor : Window, IReportSourcesEditor
    {
        public ReportSourcesEditor(ReportSourcesManager manager)
        {
            SourcesManager = manager;
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            DataContext = manager;
        }

        public ReportSourcesManager SourcesManager { get; private set; }

        public new System.Windows.Forms.DialogResult ShowDialog()
        {
            return Util.Convert_WPF_ShowDiaglog(base.ShowDialog());
        }

        private void Add_Click(object sender, RoutedEventArgs e)
        {
            SourcesList.SelectedItem = SourcesManager.AddReportSource();
        }

        private void Remove_Click(object sender, RoutedEventArgs e)
        {
            ReportSource source = SourcesList.SelectedItem as ReportSource;
            if (source != null && source.Removable)
                SourcesManager.RemoveReportSource(source);
        }

        private void Import_Click(object sender, RoutedEventArgs e)
        {
            SourcesManager.ImportData();
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
