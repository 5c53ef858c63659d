using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Cal.CalIO;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// Profiles a meter against a reference meter. As a child window its DataContext is the window's
    /// IMeterProfilerDataContext; in the app window TheAppContext gives it a profiler view model of its own,
    /// and SetTargetMeter picks the meter to profile.
    /// </summary>
    public partial class MeterProfiler : UserControl
    {
        public MeterProfiler()
        {
            InitializeComponent();
        }

        public CalMAN_Workflow.AppContext TheAppContext
        {
            get
            {
                if (ProfilerVM == null)
                    return null;
                return ProfilerVM.TheAppContext;
            }
            // Only builds a new view model when none exists yet; later sets are ignored.
            set
            {
                if (ProfilerVM == null)
                    DataContext = new SimpleProfilerContext(new MeterProfilerVM(value));
            }
        }

        public void SetTargetMeter(MeterHardwareResponse meter)
        {
            if (ProfilerVM != null && meter != null)
                ProfilerVM.TargetContext.MeterResponse = meter;
        }

        private MeterProfilerVM ProfilerVM
        {
            get
            {
                IMeterProfilerDataContext context = DataContext as IMeterProfilerDataContext;
                return context == null ? null : context.ProfilerVM;
            }
        }

        private void AddProfile_Click(object sender, RoutedEventArgs e)
        {
            if (ProfilerVM != null)
                ProfilerVM.AddProfile();
        }

        private void RemoveProfile_Click(object sender, RoutedEventArgs e)
        {
            if (ProfilerVM != null)
                ProfilerVM.RemoveProfile();
        }

        private void SinglePass_Click(object sender, RoutedEventArgs e)
        {
            if (ProfilerVM != null)
                ProfilerVM.SinglePassCreation();
        }

        private void DualPass_Click(object sender, RoutedEventArgs e)
        {
            if (ProfilerVM != null)
                ProfilerVM.DualPassCreation();
        }

        private void Validate_Click(object sender, RoutedEventArgs e)
        {
            if (ProfilerVM != null)
                ProfilerVM.ValidateProfile();
        }

        // A mode chosen here is set on the current profile (the view model may ask first); when it is
        // refused, the selector shows the profile's mode again.
        private void MeterMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            MeterMode mode = MeterModeSelector.SelectedItem as MeterMode;
            if (ProfilerVM == null || mode == null || ProfilerVM.CurrentProfile == null)
                return;
            MeterMode used = ProfilerVM.CurrentProfile.ModeUsed;
            if (used != null && used.Key == mode.Key)
                return;
            if (!ProfilerVM.SetProfileMode(mode))
            {
                BindingExpression modeBinding = MeterModeSelector.GetBindingExpression(ComboBox.SelectedValueProperty);
                if (modeBinding != null)
                    modeBinding.UpdateTarget();
            }
        }

        private class SimpleProfilerContext : IMeterProfilerDataContext
        {
            public MeterProfilerVM ProfilerVM { get; private set; }

            public SimpleProfilerContext(MeterProfilerVM vm)
            {
                ProfilerVM = vm;
            }
        }
    }
}
