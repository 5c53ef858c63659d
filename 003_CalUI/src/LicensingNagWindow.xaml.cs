/*
 * Shows a licensing reminder whose header, message and button text come from one of two presets,
 * evaluation or expiring, exposed as change-notifying properties. The constructor shows the
 * evaluation preset, and SetExpiringText switches to the expiring one with the day count filled
 * in. Add_Click submits the typed key to the licensed features of the AppContext in DataContext.
 * When a new license changes the base license or ends evaluation, it records any intro workflow,
 * sets DialogResult and closes; Continue just closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using CalMAN_Workflow;
using Cal.CalIO;
using System.Windows.Input;
using System.Windows.Forms;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for LicensingNagWindow.xaml
    /// </summary>
    public partial class LicensingNagWindow : Window, INotifyPropertyChanged
    {
        #region INotifyPropertyChanged Implementation
        public event PropertyChangedEventHandler PropertyChanged = null;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler bw = this.PropertyChanged;
            if (bw != null)
            {
                bw(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// A value type, so SetTextState works on a copy and a preset changes only through
        /// assignments to its own field.
        /// </summary>
        struct TextState
        {
            public string HeaderText { get; set;}
            public string MessageText { get; set; }
            public string ButtonText { get; set; }
        }

        /// <summary>
        /// Field initializers run during construction, before the constructor body, so both presets
        /// hold localized text by the time SetTextState is first called.
        /// </summary>
        private TextState EvalLic = new TextState()
        { 
            HeaderText = Localizer.LOC("NO_LICENSE_HEADER"),
            MessageText = Localizer.GetBrandKey("NO_LICENSE_BLURB"),
            ButtonText = Localizer.LOC("CONTINUE_EVAL"),
        };

        private TextState ExpiringLic = new TextState()
        { 
            HeaderText = Localizer.LOC("EXPIRING_LICENSE_HEADER"), //This text contains {0} for days remaining.
            MessageText = Localizer.GetBrandKey("EXPIRING_LICENSE_BLURB"),
            ButtonText = Localizer.LOC("CONTINUE"),
        };

        public LicensingNagWindow()
        {
            InitializeComponent();
            SetTextState(EvalLic);
        }

        public void SetExpiringText(int daysRemaining)
        {
            // Rewrites the stored preset itself; with daysRemaining 12, a header containing {0}
            // reads with 12 in its place.
            ExpiringLic.HeaderText = ExpiringLic.HeaderText.Replace("{0}", daysRemaining.ToString());
            SetTextState(ExpiringLic);
        }

        public void SetEvalText()
        {
            SetTextState(EvalLic);
        }

        /// <summary>
        /// The property setters raise PropertyChanged only for texts that differ from the current
        /// ones.
        /// </summary>
        private void SetTextState(TextState state)
        {
            HeaderText = state.HeaderText;
            MessageText = state.MessageText;
            ButtonText = state.ButtonText;
        }

        private void Add_Click(object sender, RoutedEventArgs e)
        { 
            // When DataContext is not an AppContext the click does nothing.
            CalMAN_Workflow.AppContext c = this.DataContext as CalMAN_Workflow.AppContext;
            
            if (c != null)
            {
                // The wait cursor covers only the synchronous AddLicense call.
                this.Cursor = System.Windows.Input.Cursors.Wait;
                // The base license value is read before and after AddLicense so a change can be
                // detected.
                Int32 prevLicense = c.LicensedFeatures.CurrentBaseLicense.Value;
                bool foundNew = c.LicensedFeatures.AddLicense(this.NewLicense.Text);
                Int32 currentLicense = c.LicensedFeatures.CurrentBaseLicense.Value;
                this.Cursor = System.Windows.Input.Cursors.Arrow;

                if (foundNew)
                {
                    NewLicense.Text = "";
                    // The window closes only when the base license changed or the permissions are
                    // no longer evaluation; a key accepted without either leaves it open with the
                    // box cleared.
                    if ((prevLicense != currentLicense) || (!c.LicensedFeatures.CurrentPermissions.IsEval))
                    {
                        string message = c.LicensedFeatures.CurrentBaseLicense.DisplayString;
                        string wfPath = c.WFLoadSave.WorkflowPath;
                        string path = c.LicensedFeatures.CurrentBaseLicense.IntroWorkflow;
                        // An empty or whitespace IntroWorkflow leaves the first-run path as it
                        // was; otherwise it is joined to the workflow folder, so folder
                        // "Workflows" and "Intro.wf" give "Workflows\Intro.wf".
                        if (!string.IsNullOrWhiteSpace(path))
                        {
                            c.CurrentAppSettings.UI_Preferences.FirstRunWorkflowPath = System.IO.Path.Combine(wfPath, path);
                        }
                        // Lets a ShowDialog caller see that a license was added.
                        DialogResult = true;
                        UI_IUserInteraction.ShowUserMessage(Util.LOC("LICENSE_UPDATED_START").Replace("{0}", message), "", MessageBoxIcon.Information);
                        Close();
                        
                    }
                     
                }
                else
                {
                    // Shown when AddLicense reports no new license.
                    UI_IUserInteraction.ShowUserMessage(Util.LOC("LICENSE_LICENSE_NOT_FOUND"), "", MessageBoxIcon.Information);
                }
            }
        }

        private void Continue_Click(object sender, RoutedEventArgs e)
        { 
            // Closes without setting DialogResult.
            Close();
        }

        private string _HeaderText;
        public string HeaderText
        {
            get { return _HeaderText; }
            set
            {
                if (value != _HeaderText)
                {
                    _HeaderText = value;
                    OnPropertyChanged("HeaderText");
                }
            }
        }
        private string _MessageText;
        public string MessageText
        {
            get { return _MessageText; }

            set
            {
                if (value != _MessageText)
                {
                    _MessageText = value;
                    OnPropertyChanged("MessageText");
                }
            }
        }

        private string _ButtonText;
        public string ButtonText
        {
            get { return _ButtonText; }

            set
            {
                if (value != _ButtonText)
                {
                    _ButtonText = value;
                    OnPropertyChanged("ButtonText");
                }
            }
        }
    }
}
