/*
 * Backs the floating pattern window. Two bindings made in the constructor keep the expand-patterns
 * checkbox in step with the UI preferences. They also keep CurrentPattern in step with the last
 * pattern sent through the global hardware's source response. Every change of CurrentPattern runs
 * a static callback that maps the pattern's MetaCommand onto PatternWindowType, which raises its
 * own change notification so the view can switch pages. Gamut options and the ICC flag are read
 * straight from the application context on each get.
 */
using System;
using System.Printing;
using Cal.CalIO;
using CalBinding;
using CalMAN_Workflow;
using AppContext = CalMAN_Workflow.AppContext;

namespace CalUI
{
    public class FloatingPatternWindowVM : SimpleDependencyObject, IPatternControlContainer
    {
        private AppContext theAppContext;

        public FloatingPatternWindowVM(AppContext theAppContext)
        {
            this.theAppContext = theAppContext;

            // Both bindings dereference the constructor argument, so a null app context fails
            // here. The paths are resolved against the app context and its current settings rather
            // than against this object.
            this.ExpandLevelsProp.SetBinding(CheckBoxProperty.IsRequestedProperty, new Binding("UI_Preferences.ExpandPatterns") { Source = theAppContext.CurrentAppSettings });
            this.SetBinding(CurrentPatternProperty, new Binding("GlobalHardware.SourceResponse.LastPattern") { Source = theAppContext });
        }

        readonly CheckBoxProperty _ExpandLevelsProp = new CheckBoxProperty(CheckBoxTypes.EXPANDPATTERN);
        public CheckBoxProperty ExpandLevelsProp
        {
            get { return _ExpandLevelsProp; }
        }

        /// <summary>
        /// Registers UpdateSelectedItemCallback, so each change of the value, including those
        /// pushed by the binding in the constructor, recomputes PatternWindowType.
        /// </summary>
        public static SimpleDependencyProperty CurrentPatternProperty = SimpleDependencyProperty.Register("CurrentPattern", typeof(ISourcePattern), typeof(FloatingPatternWindowVM), new PropertyChangedCallback(UpdateSelectedItemCallback), null, new RGB_SourcePattern() { Is8Bit = true });
        public ISourcePattern CurrentPattern
        {
            get { return (ISourcePattern)GetValue(CurrentPatternProperty); }
            set { SetValue(CurrentPatternProperty, value); }
        }
        /// <summary>
        /// Static entry point required by the property registration; it hands the change to the
        /// instance whose value changed.
        /// </summary>
        private static void UpdateSelectedItemCallback(SimpleDependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var fpw = d as FloatingPatternWindowVM;
            fpw.UpdateSeletedItem(e);

        }

        /// <summary>
        /// Which pattern page the window shows. Only UpdateSeletedItem sets it, through the private
        /// setter, which notifies only when the value actually changes.
        /// </summary>
        PatternWindowTypes _PatternWindowType;
        public PatternWindowTypes PatternWindowType
        {
            get { return _PatternWindowType; }
            private set
            {
                if (value != _PatternWindowType)
                {
                    _PatternWindowType = value;
                    OnPropertyChanged("PatternWindowType");
                }
            }
        }

        private void UpdateSeletedItem(DependencyPropertyChangedEventArgs e)
        {
            // The new value is expected to be an ISourcePattern; if it is not one, temp is null
            // and the current page is kept.
            var temp = e.NewValue as ISourcePattern;
            if (temp == null)
                return;
            // Several commands share a page: CONTRAST and BRIGHTNESS both give Brightness, and
            // TINT and COLOR both give Tint. For example, MetaCommand "COLOR" selects Tint, while
            // a null MetaCommand matches no case and falls into default, giving RGB.
            switch (temp.MetaCommand)
            {
                case "CONTRAST":
                case "BRIGHTNESS":
                    PatternWindowType = PatternWindowTypes.Brightness;
                    break;
                case "GRADIENT":
                    PatternWindowType = PatternWindowTypes.Gradient;
                    break;
                case "TINT":
                case "COLOR":
                    PatternWindowType = PatternWindowTypes.Tint;
                    break;
                case "BRIGHTNESS_RAMP":
                    PatternWindowType = PatternWindowTypes.BrightnessRamp;
                    break;
                default:
                    // Any command that merely contains X_USER, not only one equal to it, selects
                    // the Image page. Everything else that reached the default case becomes RGB.
                    if (temp.MetaCommand != null && temp.MetaCommand.Contains("X_USER"))
                    {
                        PatternWindowType = PatternWindowTypes.Image;
                    }
                    else
                    {
                        PatternWindowType = PatternWindowTypes.RGB;
                    }
                    break;
            }
        }

        public IOptions GamutOptions
        {
            // Evaluated on every read and raises no change notification of its own.
            get { return theAppContext.CurrentIOContext.Options; }
        }

        public bool UseICC
        {
            get { return theAppContext.GlobalHardware.SourceResponse.ICC_PatternsEnabled; }
        }
    }
}
