/*
 * Dialog in which the caller picks a report layout to import. The caller sets Reports, shows the
 * window with the DialogResult-returning ShowDialog, then reads SelectedReport and ImportReport.
 * The window binds to itself, and each property raises PropertyChanged on change so the XAML
 * follows it.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using CalMAN_Workflow;
using System.ComponentModel;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for ReportImportWindow.xaml
    /// </summary>
    public partial class ReportImportWindow : Window, INotifyPropertyChanged, IReportImportWindow
    {

        private bool _ImportReport = false;
        private List<XML_Layout> _Reports = null;
        private XML_Layout _SelectedReport = null;

        public ReportImportWindow()
        {
            InitializeComponent();
            // Owned by the application's main window; ImportReport starts true, and the window is
            // its own DataContext so the XAML binds straight to these properties.
            this.Owner = System.Windows.Application.Current.MainWindow;
            this.ShowInTaskbar = true;
            this.ImportReport = true;
            this.DataContext = this;
        }

        #region IReportImportWindow Properties

        public bool ImportReport
        {
            get { return _ImportReport; }
            set
            {
                if( _ImportReport != value )
                {
                    _ImportReport = value;
                    OnPropertyChanged( "ImportReport" );
                }
            }
        }
        public List<XML_Layout> Reports
        {
            get { return _Reports; }
            set
            {
                // Reference comparison: assigning a different list raises the event, while
                // changing items inside the same list does not.
                if( _Reports != value )
                {
                    _Reports = value;
                    OnPropertyChanged( "Reports" );
                }
            }
        }
        public XML_Layout SelectedReport
        {
            get { return _SelectedReport; }
            set
            {
                if( _SelectedReport != value )
                {
                    _SelectedReport = value;
                    OnPropertyChanged( "SelectedReport" );
                }
            }
        }

        #endregion

        #region IReportImportWindow Members

        /// <summary>
        /// Hides Window.ShowDialog and converts its nullable bool result into a Windows Forms
        /// DialogResult for callers of IReportImportWindow.
        /// </summary>
        public System.Windows.Forms.DialogResult ShowDialog()
        {
            return Util.Convert_WPF_ShowDiaglog( base.ShowDialog() );
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged( string propertyName )
        {
            // Copies the handler first, so a subscriber removed between the null check and the
            // call cannot cause a null invocation.
            PropertyChangedEventHandler tempEvent = PropertyChanged;
            if( tempEvent != null )
            {
                tempEvent( this, new PropertyChangedEventArgs( propertyName ) );
            }
        }

        #endregion

        /// <summary>
        /// Closes without setting DialogResult or changing ImportReport.
        /// </summary>
        private void Button_Click( object sender, RoutedEventArgs e )
        {
            this.Close();
        }
    }
}
