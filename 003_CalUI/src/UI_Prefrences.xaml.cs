/*
 * Drives a preferences panel whose application context the host supplies through MainAppContext.
 * From that context the panel derives the configuration manager and, through a binding chain, the
 * colorspace options of the selected layout. Clicking a navigation item sets PanelMode, which
 * selects the visible page and the help topic. The browse handlers store the chosen workflow or
 * report paths in the app settings. The offset buttons build a per-read calibration context and
 * queue an ambient meter read on the shared IO manager.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Data;

using CalMAN_Workflow;
using AppContext = CalMAN_Workflow.AppContext;
using Cal.CalIO;


namespace CalUI
{
    /// <summary>
    /// Interaction logic for UI_Preferences.xaml
    /// </summary>
    public partial class UI_Prefrences : UserControl, INotifyPropertyChanged, IConfingPanel
    {
        public UI_Prefrences()
        {
            InitializeComponent();

            //Initialize members with dependency properties
            LumaUnitsSelector.ItemsSource = Enum.GetValues(typeof( LumaUnits ));
            // Each selector lists every value of its enum, so a new enum member becomes a choice
            // without changing this code.
            StimulusUnitsSelector.ItemsSource = Enum.GetValues(typeof(StimulusUnits));
            ObserverSelector.ItemsSource = Enum.GetValues(typeof(ColorMatchingFunction));
            GammaFormulasSelector.ItemsSource = Enum.GetValues(typeof(GammaFormulas));

            //Bind navigation controls to respective properties on each page.
            // The panel, not the control, takes this control as its DataContext: the host's
            // bindings on the control (MainAppContext, Visibility) keep resolving against the host.
            theDockPanel.DataContext = this;

            // Source is this control, so the path starts at MainAppContext and Options is
            // re-evaluated when that property or any notifying link below it changes; if any link
            // is null, Options falls back to its default of null.
            this.SetBinding(OptionsProperty, new Binding("MainAppContext.CurrentWorkflow.SelectedCategory.SelectedLayout.ColorspaceOptionsProp.ColorspaceOptions") { Source = this });
        }

        #region UI Props
        /// <summary>
        /// Identifies the MainAppContext dependency property.
        /// </summary>
        public static readonly DependencyProperty MainAppContextProperty = DependencyProperty.Register("MainAppContext",
            typeof(AppContext), typeof(UI_Prefrences), new PropertyMetadata(MainAppContextChanged));

        public AppContext MainAppContext
        {
            get
            {
                return (AppContext)GetValue(MainAppContextProperty);
            }
            set
            {
                SetValue(MainAppContextProperty, value);
            }
        }

        /// <summary>
        /// ConfigManager is a computed property with no storage of its own, so this callback raises
        /// PropertyChanged for it; bindings on ConfigManager then re-read it after MainAppContext
        /// is replaced.
        /// </summary>
        static void MainAppContextChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            UI_Prefrences cp = sender as UI_Prefrences;
            if (sender != null)
            {
                cp.OnPropertyChanged("ConfigManager");
            }
        }


        /// <summary>
        /// Yields null while MainAppContext is unset; otherwise the value is read from the current
        /// context on every get.
        /// </summary>
        public ConfigurationManager ConfigManager
        {
            get
            {
                if (MainAppContext != null)
                {
                    return MainAppContext.ConfigManager;
                } else
                {
                    return null;
                }
            }
        }


        /// <summary>
        /// Identifies the Options dependency property.
        /// </summary>
        public static readonly DependencyProperty OptionsProperty = DependencyProperty.Register("Options",
            typeof(IOptions), typeof(UI_Prefrences));

        public IOptions Options
        {
            get
            {
                return (IOptions)GetValue(OptionsProperty);
            }
            set
            {
                SetValue(OptionsProperty, value);
            }
        }


        #region PanelMode

        PreferencesPanelModes _PanelMode;
        public PreferencesPanelModes PanelMode
        {
            get { return _PanelMode; }
            set
            {
                // Assigning the mode that is already active raises no event, so clicking the
                // selected page again does nothing.
                if (value != _PanelMode)
                {
                    _PanelMode = value;

                    OnPropertyChanged("PanelMode");
                }
            }
        }
        #endregion


        #endregion


        #region UI Events
        private void WorkflowBrowse(object sender, RoutedEventArgs e)
        {
            AppContext appContext = MainAppContext;
            if (appContext != null)
            {
                string fileName;
                WorkflowLoadSave fileMgr = appContext.WFLoadSave;
                // Only a true result from the prompt stores the path; a cancelled prompt leaves
                // the saved setting untouched.
                if (fileMgr.PromptLoadWorkflowFileName(out fileName) == true)
                {
                    appContext.CurrentAppSettings.UI_Preferences.SpecificWorkflowPath = fileName;
                }
            }
        }

        private void ReportBrowseButton_Click(object sender, RoutedEventArgs e)
        {
            AppContext appContext = MainAppContext;
            if (appContext != null)
            {
                string fileName;
                WorkflowLoadSave fileMgr = appContext.WFLoadSave;
                if (fileMgr.PromptLoadReportFileName(out fileName) == true)
                {
                    appContext.CurrentAppSettings.UI_Preferences.SpecificReportPath = fileName;
                }
            }
        }

        protected void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        private void WorkflowBasic_Click(object sender, MouseButtonEventArgs e)
        {
            PanelMode = PreferencesPanelModes.WorkflowBasic;
        }

        private void WorkflowAdvanced_Click(object sender, MouseButtonEventArgs e)
        {
            PanelMode = PreferencesPanelModes.WorkflowAdvanced;
        }

        private void AppColor_Click(object sender, MouseButtonEventArgs e)
        {
            PanelMode = PreferencesPanelModes.AppColor;
        }

        private void AppPrefs_Click(object sender, MouseButtonEventArgs e)
        {
            PanelMode = PreferencesPanelModes.AppPref;
        }

        private void OpenGamutEditor(object sender, RoutedEventArgs e)
        {
            // The editor opens only when the app context is a Window1VM; for any other context
            // type the click is ignored.
            Window1VM window = MainAppContext as Window1VM;
            if (window != null)
            {
                window.ShowGamutTargetEditor();
            }
        }

        private void Read_Y_Offset(object sender, RoutedEventArgs e)
        {
            ReadOffset(true);
        }

        void ReadOffset(bool isY_Only)
        {
            if (MainAppContext != null)
            {
                // Read_Y_Offset passes true to get ReadAmbientYOnly, and Read_XYZ_Offset passes
                // false to get ReadAmbient.
                MeterCommandTypes offsetCommand = isY_Only ? MeterCommandTypes.ReadAmbientYOnly : MeterCommandTypes.ReadAmbient;
                // Child options are derived from the workflow's colorspace options under the name
                // "UI Ambient Read", with SelectedGrayscaleLevelsProp given in both arrays; the
                // new context below is built from these child options.
                IOptionParent parentOptions =
                    MainAppContext.CurrentWorkflow.ColorspaceOptions.GetChildOptions("UI Ambient Read",
                    new[] { BaseOptions.SelectedGrayscaleLevelsProp },
                    new[] { BaseOptions.SelectedGrayscaleLevelsProp });
                CalContext context = MainAppContext.TheContextManager.GetNewContext(parentOptions);

                // Picks the first available grayscale level whose PatternMask is true at the
                // BlackLevel index; when none matches, the context keeps the level it started
                // with.
                CalLevels lightLevel = context.Options.AvailableGrayscaleLevels.FirstOrDefault(level => level.PatternMask[context.Options.BlackLevel] == true);
                if (lightLevel != null)
                {
                    context.Options.SelectedGrayscaleLevels = lightLevel;
                }

                MeterCommand md = new MeterCommand(RunType.Global, offsetCommand);
                // The delegate disposes the per-read context, so the queued command owns the
                // context and this method returns right after enqueueing.
                ContextIOCommand ioCmd = new ContextIOCommand(md, context, delegate { context.Dispose(); }, null);

                IOManager.Instance.EnqueueSyncCommand(ioCmd);
            }
        }

        private void ShowHelp(object sender, RoutedEventArgs e)
        {
            // Each of the four panel modes maps to a fixed help topic number; any other PanelMode
            // value opens no help.
            switch (PanelMode)
            {
                case PreferencesPanelModes.WorkflowBasic:
                    AppContext.RoboHelp.OpenHelpTopic(22);
                    break;
                case PreferencesPanelModes.WorkflowAdvanced:
                    AppContext.RoboHelp.OpenHelpTopic(20);
                    break;
                case PreferencesPanelModes.AppColor:
                    AppContext.RoboHelp.OpenHelpTopic(40);
                    break;
                case PreferencesPanelModes.AppPref:
                    AppContext.RoboHelp.OpenHelpTopic(21);
                    break;
            }
        }

        private void Read_XYZ_Offset(object sender, RoutedEventArgs e)
        {
            ReadOffset(false);
        }
    }
}
