/*
 * Shows one of four settings panels (meter, source, display, dark calibration) inside LayoutRoot,
 * chosen by the SelectedSubType of the HardwareSettingsWindow that arrives as the new DataContext.
 * UpdateDataContext stores that window in childWindow, whose setter moves the PropertyChanged
 * subscription to the new window's SubTypeProps, and then refreshes the view; later
 * SelectedSubType changes refresh it again. Each refresh hides the panel that was shown, creates
 * the requested panel on first use with the window's childContextForVMS, and makes it visible.
 * Panels stay in LayoutRoot and are reused, and disposal disposes whichever were created.
 */
using System;
using CalMAN_Workflow;
using System.Windows.Controls;
using System.Windows;
using CalBinding;
using DependencyPropertyChangedEventArgs = System.Windows.DependencyPropertyChangedEventArgs;
using System.ComponentModel;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for HardwareSettingsControl.xaml
    /// </summary>
    public partial class HardwareSettingsControl : UserControl, IDisposable
    {

        public HardwareSettingsControl()
        {
            this.InitializeComponent();
        }


        #region Private Members
        /// <summary>
        /// Each panel field stays null until its subtype is first selected; after that the same
        /// instance is shown again, so its state is kept across switches.
        /// </summary>
        private MeterSettings meterSettingsObj;
        private SourceSettings sourceSettingsObj;
        private DisplaySettings displaySettingsObj;
        private DarkCal meterInitSettingObj;
        /// <summary>
        /// The panel made visible last; it is hidden again at the start of the next refresh.
        /// </summary>
        private UserControl currentSettings;
        private HardwareSettingsWindow _childWindow;
        #endregion

        #region Properties
        private HardwareSettingsWindow childWindow
        {
            get
            {
                return _childWindow;
            }

            // Unsubscribing from the old window before the swap stops it calling
            // SubTypeProps_PropertyChanged after it is replaced, and a null value leaves no
            // subscription. Assigning the same window again does nothing, so the handler is never
            // attached twice.
            set
            {
                if (this._childWindow != value)
                {
                    if (this._childWindow != null) 
                    {
                       this._childWindow.SubTypeProps.PropertyChanged -= new PropertyChangedEventHandler(SubTypeProps_PropertyChanged);
                    }

                    this._childWindow = value;
                    if (this._childWindow != null)
                    {
                        this._childWindow.SubTypeProps.PropertyChanged += new PropertyChangedEventHandler(SubTypeProps_PropertyChanged);
                    }
                }
            }
        }
        #endregion

        #region Events
        private void SubTypeProps_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property changes on SubTypeProps are ignored.
            if (e.PropertyName == "SelectedSubType")
            {
                UpdateCurrentSettingsControl();
            }
        }
        /// <summary>
        /// With no child window the current panel is only hidden, leaving nothing shown; a subtype
        /// outside the four cases likewise leaves every panel hidden.
        /// </summary>
        private void UpdateCurrentSettingsControl()
        {
            // Hide the settings control currently shown
            if (this.currentSettings != null)
            {
                currentSettings.Visibility = Visibility.Hidden;
            }

            // Select the new setting  
            if (this.childWindow != null)
            {
                switch (childWindow.SubTypeProps.SelectedSubType)
                {
                    case ChartSubType.METERSETTINGS:
                        {
                            // A panel already created keeps the context it was built with, even if
                            // childWindow later changes.
                            if (this.meterSettingsObj == null)
                                CreateMeterSettings(childWindow.childContextForVMS);

                            SetCurrentSettings(this.meterSettingsObj, true);
                        }
                        break;
                    case ChartSubType.SOURCESETTINGS:
                        {
                            if (this.sourceSettingsObj == null)
                                CreateSourceSettings(childWindow.childContextForVMS);

                            SetCurrentSettings(this.sourceSettingsObj, true);
                        }
                        break;
                    case ChartSubType.DISPLAYSETTINGS:
                        {
                            if (this.displaySettingsObj == null)
                                CreateDisplaySettings(childWindow.childContextForVMS);

                            SetCurrentSettings(this.displaySettingsObj, true);
                        }
                        break;
                    case ChartSubType.DARKCAL:
                        {
                            if (this.meterInitSettingObj == null)
                                CreateMeterInitSettings(childWindow.childContextForVMS);

                            SetCurrentSettings(this.meterInitSettingObj, true);
                        }
                        break;

                }
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Each Create method adds its panel hidden, with local context scope and a margin of 5, so
        /// it appears only when SetCurrentSettings makes it visible; all panels share LayoutRoot
        /// and are told apart by visibility alone.
        /// </summary>
        private void CreateMeterInitSettings(ChildWindowBaseVM childContext)
        {
            this.meterInitSettingObj = new DarkCal(childContext);
            this.meterInitSettingObj.contextscope = CalMAN_Workflow.ContextScopes.Local;
            this.meterInitSettingObj.Visibility = Visibility.Hidden;
            this.meterInitSettingObj.Margin = new Thickness(5);
            this.LayoutRoot.Children.Add(meterInitSettingObj);
        }
        private void CreateDisplaySettings(ChildWindowBaseVM childContext)
        {
            this.displaySettingsObj = new DisplaySettings(childContext);
            this.displaySettingsObj.contextscope = CalMAN_Workflow.ContextScopes.Local;
            this.displaySettingsObj.Visibility = Visibility.Hidden;
            this.displaySettingsObj.Margin = new Thickness(5);
            this.LayoutRoot.Children.Add(displaySettingsObj);
        }
        private void CreateSourceSettings(ChildWindowBaseVM childContext)
        {
            this.sourceSettingsObj = new SourceSettings(childContext);
            this.sourceSettingsObj.contextscope = CalMAN_Workflow.ContextScopes.Local;
            this.sourceSettingsObj.Visibility = Visibility.Hidden;
            this.sourceSettingsObj.Margin = new Thickness(5);
            this.LayoutRoot.Children.Add(sourceSettingsObj);
        }
        private void CreateMeterSettings(ChildWindowBaseVM childContext)
        {
            this.meterSettingsObj = new MeterSettings(childContext);
            this.meterSettingsObj.Margin = new Thickness(5);
            this.meterSettingsObj.contextscope = CalMAN_Workflow.ContextScopes.Local;
            this.meterSettingsObj.Visibility = Visibility.Hidden;
            this.LayoutRoot.Children.Add(meterSettingsObj);
        }
        /// <summary>
        /// When LicenseVal is false the panel still becomes current but stays hidden; every call
        /// here passes true.
        /// </summary>
        private void SetCurrentSettings(UserControl newSelectedControl, bool LicenseVal)
        {
            if (LicenseVal)
            {
                newSelectedControl.Visibility = Visibility.Visible;
            }

            this.currentSettings = newSelectedControl;
        }
        #endregion
        #region Event Handlers
        private void UpdateDataContext(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A DataContext that is not a HardwareSettingsWindow yields null, which drops the
            // subscription and leaves the current panel hidden.
            childWindow = e.NewValue as HardwareSettingsWindow;
            UpdateCurrentSettingsControl();
        }
        #endregion
        #region IDisposable Implementation

        #region IDisposable Members
        private bool disposedValue = false;
        /// <summary>
        /// Panels are disposed only when called from Dispose(); the finalizer path disposes
        /// nothing. disposedValue is set either way, so a second call skips the body.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (this.meterSettingsObj != null)
                    { this.meterSettingsObj.Dispose(); }
                    if (this.sourceSettingsObj != null)
                    { this.sourceSettingsObj.Dispose(); }
                    if (this.displaySettingsObj != null)
                    { this.displaySettingsObj.Dispose(); }
                    if (this.meterInitSettingObj != null)
                    { this.meterInitSettingObj.Dispose(); }
                }
            }
            disposedValue = true;
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            // SuppressFinalize keeps the finalizer from running after an explicit Dispose.
            GC.SuppressFinalize(this);
        }

        #endregion

        ~HardwareSettingsControl()
        {
            Dispose(false);
        }
        #endregion

    }
}
