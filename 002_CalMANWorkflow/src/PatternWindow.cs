/*
 * Child window that follows the pattern last shown by the source hardware and picks which kind of
 * pattern control to present. The constructor binds CurrentPattern to the application's last
 * source pattern, GamutOptions to the calibration options, UseICC to whether the display response
 * has an ICC profile, and the expand checkbox to a UI preference. Each new CurrentPattern runs
 * UpdateSeletedItem, which maps the pattern's MetaCommand to a PatternWindowType and raises a
 * change only when the type differs.
 */
using System;
using System.Linq;
using System.Drawing.Design;
using System.ComponentModel;
using Cal.CalIO;
using CalBinding;

namespace CalMAN_Workflow
{
    public enum PatternWindowTypes
    {
        Brightness,
        Gradient,
        RGB,
        Tint,
        Image,
        BrightnessRamp
    }
    public class PatternWindow : ChildWindow, IPatternControlContainer, INotifyPropertyChanged
    {
        public PatternWindow(ChildWindowBaseVM newContext, DataHistoryReportPageBase parent, ChildWindowSaved restoreData)
            : base(newContext, ChildWindowTypes.PATTERN_WINDOW, parent, restoreData, new ChartSubType[] { ChartSubType.NOSUBTYPE }, new RunType[0])
        {

            // The expand checkbox is bound to the application setting
            // UI_Preferences.ExpandPatterns, not to the window's own saved data.
            ExpandLevelsProp.SetBinding(CheckBoxProperty.IsRequestedProperty, new Binding("UI_Preferences.ExpandPatterns") { Source = newContext.TheAppContext.CurrentAppSettings });
            SetBinding(CurrentPatternProperty, new Binding("GlobalHardware.SourceResponse.LastPattern") { Source = newContext.TheAppContext });
            SetBinding(GamutOptionsProperty, new Binding("ChildCalContext.Options") { Source = newContext });
            SetBinding(UseICCProperty, new Binding("ChildCalContext.DisplayResponse.HasICC") { Source = newContext });
            RestoreChildWindow2(restoreData);
        }

        public static readonly SimpleDependencyProperty UseICCProperty = SimpleDependencyProperty.Register("UseICC", typeof(Boolean), typeof(PatternWindow));
        public static readonly SimpleDependencyProperty GamutOptionsProperty = SimpleDependencyProperty.Register("GamutOptions", typeof(IOptions), typeof(PatternWindow));


        CheckBoxProperty _ExpandLevelsProp = new CheckBoxProperty(CheckBoxTypes.EXPANDPATTERN);
        public CheckBoxProperty ExpandLevelsProp
        {
            get
            {
                return _ExpandLevelsProp;
            }
        }


        public bool UseICC
        {
            get
            {
                return (bool)GetValue(UseICCProperty);
            }
            set
            {
                SetValue(UseICCProperty, value);
            }
        }

        public IOptions GamutOptions
        {
            get
            {
                return (IOptions)GetValue(GamutOptionsProperty);
            }
            set
            {
                SetValue(GamutOptionsProperty, value);
            }
        }

        /// <summary>
        /// Until the binding supplies a pattern, the default value is an 8-bit RGB_SourcePattern.
        /// </summary>
        public static SimpleDependencyProperty CurrentPatternProperty = SimpleDependencyProperty.Register("CurrentPattern", typeof(ISourcePattern), typeof(PatternWindow), new PropertyChangedCallback(UpdateSelectedItemCallback), null, new RGB_SourcePattern() { Is8Bit = true });

        public ISourcePattern CurrentPattern
        {
            get
            {
                return (ISourcePattern)GetValue(CurrentPatternProperty);
            }
            set
            {

                SetValue(CurrentPatternProperty, value);
            }
        }
        /// <summary>
        /// Casts with as, so the owner is expected to be a PatternWindow.
        /// </summary>
        private static void UpdateSelectedItemCallback(SimpleDependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var patWin = d as PatternWindow;
            patWin.UpdateSeletedItem(e);
        }
        /// <summary>
        /// Starts at RGB, the same type used as the fallback for unknown commands.
        /// </summary>
        PatternWindowTypes _PatternWindowType = PatternWindowTypes.RGB;
        public PatternWindowTypes PatternWindowType
        {
            get
            {
                return _PatternWindowType;
            }
            // With a private setter, only the pattern callback changes the type; the equality
            // check keeps repeated patterns of the same kind from raising change events.
            private set
            {
                if (value != _PatternWindowType)
                {
                    _PatternWindowType = value;
                    OnPropertyChanged("PatternWindowType");
                }
            }
        }
        /// <summary>
        /// Example: "CONTRAST" or "BRIGHTNESS" give Brightness, "COLOR" or "TINT" give Tint, a
        /// command containing "X_USER" gives Image, and any other command, including null, falls
        /// through to RGB. Matching is case-sensitive.
        /// </summary>
        private void UpdateSeletedItem(DependencyPropertyChangedEventArgs e)
        {
            ISourcePattern newPattern = e.NewValue as ISourcePattern;
            switch (newPattern.MetaCommand)
            {
                case "CONTRAST":
                case "BRIGHTNESS":
                    PatternWindowType = PatternWindowTypes.Brightness;
                    return;
                case "GRADIENT":
                    PatternWindowType = PatternWindowTypes.Gradient;
                    return;
                case "COLOR":
                case "TINT":
                    PatternWindowType = PatternWindowTypes.Tint;
                    return;
                case "BRIGHTNESS_RAMP":
                    PatternWindowType = PatternWindowTypes.BrightnessRamp;
                    return;
                default:
                    // A null MetaCommand reaches this default branch, so it is checked before
                    // Contains is called.
                    if (newPattern.MetaCommand != null && newPattern.MetaCommand.Contains("X_USER"))
                    {
                        PatternWindowType = PatternWindowTypes.Image;
                        return;
                    }
                    break;
            }
            PatternWindowType = PatternWindowTypes.RGB;
        }
    }

}
