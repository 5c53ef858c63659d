using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// The displays of the workstation to match, measured one by one (or one after another); the
    /// matching targets are then worked out and saved. The DataContext is the window's
    /// IDisplayMatchingDataContext.
    /// </summary>
    public partial class DisplayMatchingEditor : UserControl
    {
        public DisplayMatchingEditor()
        {
            InitializeComponent();
        }

        private DisplayMatchingVM MatchingVM
        {
            get
            {
                IDisplayMatchingDataContext context = DataContext as IDisplayMatchingDataContext;
                return context == null ? null : context.MatchingVM;
            }
        }

        private void Measure_Click(object sender, RoutedEventArgs e)
        {
            WorkstationDisplayInfo display = DisplaysGrid.SelectedItem as WorkstationDisplayInfo;
            if (MatchingVM != null && display != null && !display.IsTotalRow)
                MatchingVM.MeasureDisplay(display, null);
        }

        private void MeasureAll_Click(object sender, RoutedEventArgs e)
        {
            if (MatchingVM != null)
                MeasureFrom(MatchingVM.DisplaysInfo.Where(d => !d.IsTotalRow).ToArray(), 0);
        }

        // Each display's measurement queues the next one as its follow-up command.
        private void MeasureFrom(WorkstationDisplayInfo[] displays, int index)
        {
            if (index < displays.Length)
                MatchingVM.MeasureDisplay(displays[index], () => MeasureFrom(displays, index + 1));
        }

        private void CalcTargets_Click(object sender, RoutedEventArgs e)
        {
            if (MatchingVM != null)
                MatchingVM.CalcTargets(MatchingVM.VerificationOnly);
        }

        private void SaveTargets_Click(object sender, RoutedEventArgs e)
        {
            if (MatchingVM != null)
                MatchingVM.SaveTargets();
        }
    }
}
