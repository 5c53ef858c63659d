/*
 * Shows the application's option settings in a user control whose DataContext wraps an
 * OptionsSettingsVM. Setting ChildContext builds that view model from the given context and wraps
 * it in the private SimpleDataContext. The private OptionSettingsVM property reads it back through
 * IPreferencesDataContext, and the two browse handlers use it to reach the main app context,
 * prompt for a file and store the chosen path in the UI preferences. The handlers rely on the
 * DataContext having been set this way, or to another IPreferencesDataContext, before they run.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CalMAN_Workflow;
using AppContext = CalMAN_Workflow.AppContext;

namespace CalUI
{
	/// <summary>
	/// Interaction logic for Preferences.xaml
	/// </summary>
	public partial class Prefrences : UserControl
	{
        private OptionsSettingsVM OptionSettingsVM
        {
            get
            {
                // A DataContext that is null or does not implement IPreferencesDataContext yields
                // null here.
                IPreferencesDataContext prefsDC = this.DataContext as IPreferencesDataContext;
                if (prefsDC != null)
                    return prefsDC.PrefsVM;
                return null;
            }
        }

        private class SimpleDataContext : IPreferencesDataContext
        {
            public OptionsSettingsVM PrefsVM { get; private set;}
            public SimpleDataContext(OptionsSettingsVM vm)
            {
                PrefsVM = vm;
            }
        }

        public ChildWindowBaseVM ChildContext
        {
            set
            {
                OptionsSettingsVM tempOptionSettingsVM;

                tempOptionSettingsVM = new OptionsSettingsVM(value);

                DataContext = new SimpleDataContext(tempOptionSettingsVM);
            }
        }
		
		public Prefrences()
		{
            // Required to initialize variables
            InitializeComponent();

            // Each selector lists every value of its enum, except the delta E selector, which
            // offers only the four formulas named below.
            LumaUnitsSelector.ItemsSource = Enum.GetValues(typeof(Cal.CalIO.LumaUnits));
            StimulusUnitsSelector.ItemsSource = Enum.GetValues(typeof(Cal.CalIO.StimulusUnits));
            ObserverSelector.ItemsSource = Enum.GetValues(typeof(Cal.CalIO.ColorMatchingFunction));
            DeltaESelector.ItemsSource = new Cal.CalIO.DeltaEFormulas[] { Cal.CalIO.DeltaEFormulas.DeltaE76,
                Cal.CalIO.DeltaEFormulas.DeltaE94, Cal.CalIO.DeltaEFormulas.DeltaEuv, Cal.CalIO.DeltaEFormulas.DeltaEu_v_2000 };
		}

        private void WorkflowBrowse(object sender, RoutedEventArgs e)
        {
            string fileName;

            WorkflowLoadSave loadSaveWf = OptionSettingsVM.MainAppContext.WFLoadSave;
            // The path is stored only when the prompt returns true; otherwise the existing setting
            // is left unchanged.
            if (loadSaveWf.PromptLoadWorkflowFileName(out fileName))
            {
                OptionSettingsVM.MainAppContext.CurrentAppSettings.UI_Preferences.SpecificWorkflowPath = fileName;
            }
        }

        private void ReportBrowseButton_Click(object sender, RoutedEventArgs e)
        {
            string fileName;

            WorkflowLoadSave loadSaveWf = OptionSettingsVM.MainAppContext.WFLoadSave;
            if (loadSaveWf.PromptLoadReportFileName(out fileName))
            {
                OptionSettingsVM.MainAppContext.CurrentAppSettings.UI_Preferences.SpecificReportPath = fileName;
            }
        }
	}
}
