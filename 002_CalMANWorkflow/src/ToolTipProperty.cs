/*
 * Holds a button's normal and disabled tool tips and exposes ActiveToolTip, which picks one of the
 * two according to UseStandardToolTip. Both texts treat blank as null. Each raises a change notice
 * for itself, and also for ActiveToolTip when it is the text currently shown. Both are saved and
 * restored under their own keys.
 */
using CalBinding;
using System.ComponentModel;

namespace CalMAN_Workflow
{
    public class ToolTipProperty : PropertiesControlVM
    {
        public const string BUTTON_TOOL_TIP = "BUTTON_TOOL_TIP";
        public const string BUTTON_DISABLED_TOOL_TIP = "BUTTON_DISABLED_TOOL_TIP";

        private string _ToolTip;
        public ToolTipProperty()
        {
        }

        private void ToolTipSource_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Relays a source's Value change as a ToolTip change, so bound views read the text
            // again.
            if (e.PropertyName == "Value")
            {
                this.OnPropertyChanged("ToolTip");
            }
        }

        /// <summary>
        /// Defaults to true, so the standard tool tip is active until this is set to false.
        /// </summary>
        public static readonly SimpleDependencyProperty UseStandardToolTipProperty = SimpleDependencyProperty.Register("UseStandardToolTip", typeof(bool), typeof(ToolTipProperty), new PropertyChangedCallback(SetDisabled), (CoerceValueCallback)null, true);

        private static void SetDisabled(SimpleDependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ToolTipProperty ttp = obj as ToolTipProperty;
            // Runs on every change of UseStandardToolTip, to true or to false, and sets
            // ShowDisabledToolTip to true whatever the new value. It also raises ActiveToolTip
            // because the choice of text has changed.
            ttp.ShowDisabledToolTip = true;
            ttp.OnPropertyChanged("ActiveToolTip");
        }

        public bool UseStandardToolTip
        {
            get
            {
                return (bool)GetValue(UseStandardToolTipProperty);
            }
            set
            {
                SetValue(UseStandardToolTipProperty, value);
            }
        }

        public string ActiveToolTip
        {
            get
            {
                if (UseStandardToolTip)
                {
                    return this.ToolTip;
                }
                return this.DisabledToolTip;
            }
        }

        public string ToolTip
        {
            get
            {
                // Blank or whitespace text reads as null; "  " gives null, so views get no tool
                // tip instead of an empty one.
                if (string.IsNullOrWhiteSpace(_ToolTip))
                {
                    return null;
                }
                return _ToolTip;
            }
            set
            {
                // The comparison uses the raw field, so changing null to "  " still raises notices
                // even though the getter returns null both times.
                if (value != _ToolTip)
                {
                    _ToolTip = value;
                    OnPropertyChanged("ToolTip");
                    if (UseStandardToolTip)
                    {
                        OnPropertyChanged("ActiveToolTip");
                    }
                }
            }
        }

        /// <summary>
        /// Starts as an empty string, which the getter reports as null.
        /// </summary>
        private string _DisabledToolTip = "";
        public string DisabledToolTip
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_DisabledToolTip))
                {
                    return null;
                }
                return _DisabledToolTip;
            }
            set
            {
                if (value != _DisabledToolTip)
                {
                    _DisabledToolTip = value;
                    OnPropertyChanged("DisabledToolTip");
                    if (!UseStandardToolTip)
                    {
                        OnPropertyChanged("ActiveToolTip");
                    }
                }
            }
        }

        private bool _ShowDisabledToolTip;
        public bool ShowDisabledToolTip
        {
            get
            {
                return _ShowDisabledToolTip;
            }
            set
            {
                if (value != _ShowDisabledToolTip)
                {
                    _ShowDisabledToolTip = value;
                    OnPropertyChanged("ShowDisabledToolTip");
                }
            }
        }

        public override void RestoreData(ChildWindowSaved restoreData)
        {
            if (restoreData != null)
            {
                ChildWindowSavedProperty saveData;
                if (restoreData.Properties.TryFindNode(BUTTON_TOOL_TIP, out saveData))
                {
                    this.ToolTip = saveData.Value;
                }
                if (restoreData.Properties.TryFindNode(BUTTON_DISABLED_TOOL_TIP, out saveData))
                {
                    this.DisabledToolTip = saveData.Value;
                }
            }
        }

        public override void SaveData(ChildWindowSaved saveData)
        {
            // Values are saved through the getters, so blank texts are written as null.
            saveData.Properties.Add(new ChildWindowSavedProperty(BUTTON_TOOL_TIP, this.ToolTip));
            saveData.Properties.Add(new ChildWindowSavedProperty(BUTTON_DISABLED_TOOL_TIP, this.DisabledToolTip));
        }
    }
}
