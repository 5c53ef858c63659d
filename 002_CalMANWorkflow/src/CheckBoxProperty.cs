/*
 * View model for one option check box identified by a CheckBoxTypes value, with a localized
 * display name. The user's choice (IsRequested) and whether the box can be used (IsBoxEnabled) are
 * separate dependency properties. EffectiveCheck is true only when both are, and a change of
 * either raises EffectiveCheck. Saved state uses keys built from the type name, with a fallback to
 * older key names kept in two static tables.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace CalMAN_Workflow
{
    public class CheckBoxProperty : PropertiesControlVM
    {
        public static readonly CalBinding.SimpleDependencyProperty IsRequestedProperty = CalBinding.SimpleDependencyProperty.Register
            ("IsRequested", typeof(bool), typeof(CheckBoxProperty), new CalBinding.PropertyChangedCallback(UpdateEffectiveCheck), null, false);
        public static readonly CalBinding.SimpleDependencyProperty IsBoxEnabledProperty = CalBinding.SimpleDependencyProperty.Register
           ("IsBoxEnabled", typeof(bool), typeof(CheckBoxProperty), new CalBinding.PropertyChangedCallback(UpdateEffectiveCheck),
           null, true);

        public CheckBoxTypes CheckBoxType { get; private set; }

        private string _DisplayName;

        /// <summary>
        /// Legacy names of the requested value for each listed type, tried when no
        /// "&lt;type&gt;_Requested" node exists.
        /// </summary>
        static private Dictionary<CheckBoxTypes, string> OldSaveLoadValueKeys = new Dictionary<CheckBoxTypes, string>()
        {
            {CheckBoxTypes.SHOWTITLE, "ShowTitle"},
            {CheckBoxTypes.AUTO_SCALE, "AutoScale"},
            {CheckBoxTypes.SINGLEPOINT, "SinglePoint"},
            {CheckBoxTypes.BREAKOUT,"Breakout"},
            {CheckBoxTypes.BACKGROUND, "Background"},
            {CheckBoxTypes.BLACKBODY_CURVE, "Blackbody"},
            {CheckBoxTypes.GAMUT_OUTLINE,"Outline"},
            {CheckBoxTypes.AUTOZOOM,"AutoZoom"},
            {CheckBoxTypes.GRIDLINES,"GridLines"},
            {CheckBoxTypes.INTERACTIVE,"InteractiveRequested"}
        };

        /// <summary>
        /// Legacy name of the enabled value; only INTERACTIVE has one, so other types keep
        /// "&lt;type&gt;_Enabled" on the fallback attempt.
        /// </summary>
        static private Dictionary<CheckBoxTypes, string> OldSaveLoadEnabledKeys = new Dictionary<CheckBoxTypes,string>()
        {
            {CheckBoxTypes.INTERACTIVE,"InteractiveEnabled"}
        };
        
        public CheckBoxProperty(CheckBoxTypes checkBoxType)
        {
            InitClass(checkBoxType, null);
        }

        /// <summary>
        /// Applies the initial state after InitClass; the IsRequested callback raises
        /// EffectiveCheck.
        /// </summary>
        public CheckBoxProperty(CheckBoxTypes checkBoxType, bool initialState)
        {
            InitClass(checkBoxType, null);
            IsRequested = initialState;
        }

        public CheckBoxProperty(CheckBoxTypes checkBoxType, ChildWindowSaved restoreData)
        {
            InitClass(checkBoxType, restoreData);
        }

        /// <summary>
        /// The display name comes from localizing the enum name. RestoreData with null is a no-op,
        /// so the plain constructors skip restoring. The handler is attached after restoring, so
        /// values set during restore do not reach UpdateLocalEnabled.
        /// </summary>
        private void InitClass(CheckBoxTypes checkBoxType, ChildWindowSaved restoreData)
        {
            CheckBoxType = checkBoxType;
            DisplayName = Cal.CalIO.Localizer.LOC(checkBoxType.ToString());
            RestoreData(restoreData);

            PropertyChanged += UpdateLocalEnabled;
        }

        /// <summary>
        /// When IsBoxEnabled is reported and the box is requested, EffectiveCheck is raised again,
        /// since enabling or disabling changes it only in that case.
        /// </summary>
        private void UpdateLocalEnabled(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsBoxEnabled")
            {
                if (IsRequested)
                {
                    OnPropertyChanged("EffectiveCheck");
                }
            }


        }

        /// <summary>
        /// Tries the current keys first. Example for INTERACTIVE: "INTERACTIVE_Requested" and
        /// "INTERACTIVE_Enabled"; if the requested node is missing, it retries with
        /// "InteractiveRequested" and "InteractiveEnabled". For a type in neither table, the retry
        /// uses the same keys and finds nothing again.
        /// </summary>
        public override void RestoreData(ChildWindowSaved restoreData)
        {
            if (restoreData != null)
            {
                string checkKey = CheckBoxType + "_Requested";
                string enabledKey = CheckBoxType + "_Enabled";
                if (!DoRestoreData(restoreData, checkKey, enabledKey))
                {
                    if (OldSaveLoadValueKeys.ContainsKey(CheckBoxType))
                    {
                        checkKey = OldSaveLoadValueKeys[CheckBoxType];
                    }

                    if (OldSaveLoadEnabledKeys.ContainsKey(CheckBoxType))
                    {
                        enabledKey = OldSaveLoadEnabledKeys[CheckBoxType];
                    }
                    
                    DoRestoreData(restoreData, checkKey, enabledKey);
                }
            }
        }
        /// <summary>
        /// Only the requested value is written, under the current key, so this method does not
        /// persist IsBoxEnabled.
        /// </summary>
        public override void SaveData(ChildWindowSaved saveData)
        {
            string checkKey = CheckBoxType + "_Requested";
            string enabledKey = CheckBoxType + "_Enabled";
            saveData.Properties.Add(new ChildWindowSavedProperty(checkKey, IsRequested.ToString()));
        }

        /// <summary>
        /// Returns true whenever the requested node exists, even if its value does not parse, and
        /// that stops the legacy retry. The enabled node is looked up only in that case, and
        /// unparseable values leave the properties unchanged.
        /// </summary>
        private bool DoRestoreData(ChildWindowSaved restoreData, string requestedKey, string enabledKey)
        {
            bool returnVal = false;

            ChildWindowSavedProperty setting = restoreData.Properties.FindNode(requestedKey);
            if (setting != null)
            {
                bool value;
                if (Boolean.TryParse(setting.Value, out value))
                {
                    IsRequested = value;
                }
                setting = restoreData.Properties.FindNode(enabledKey);
                if (setting != null)
                {
                    bool enabled;
                    if (Boolean.TryParse(setting.Value, out enabled))
                    {
                        IsBoxEnabled = enabled;
                    }
                }
                returnVal = true;
            }

            return returnVal;
        }

        public string DisplayName
        {
            get
            {
                return _DisplayName;
            }
            set
            {
                if (value != _DisplayName)
                {
                    _DisplayName = value;
                    OnPropertyChanged("DisplayName");
                }
            }
        }

        public bool IsRequested
        {
            get
            {
                return (bool)GetValue(IsRequestedProperty);
            }
            set
            {
                SetValue(IsRequestedProperty, value);
            }
        }

        /// <summary>
        /// Returns the true if requested and true if it is actually editable in the GUI
        /// </summary>
        public bool EffectiveCheck
        {
            get
            {
                return IsRequested && IsBoxEnabled;
            }
        }

        public bool IsBoxEnabled
        {
            get
            {
                return (bool)GetValue(IsBoxEnabledProperty);
            }
            set
            {
                SetValue(IsBoxEnabledProperty, value);
            }
        }

        /// <summary>
        /// Change callback shared by both dependency properties; it only raises EffectiveCheck
        /// again, because that value has no storage of its own.
        /// </summary>
        private static void UpdateEffectiveCheck(CalBinding.SimpleDependencyObject obj, CalBinding.DependencyPropertyChangedEventArgs e)
        {
            CheckBoxProperty prop = obj as CheckBoxProperty;
            if (prop != null)
            {
                prop.OnPropertyChanged("EffectiveCheck");
            }
        }


    }
}
