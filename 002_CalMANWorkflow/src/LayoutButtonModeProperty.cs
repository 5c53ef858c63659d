/*
 * Stores which toolbar button layout a window uses, exposing five modes for selection and saving
 * the chosen mode as its enum name.
 */
using Cal.CalIO;

namespace CalMAN_Workflow
{
    public class LayoutButtonModeProperty : PropertiesControlVM
    {
        public static readonly string LayoutButtonMode_Key = "LayoutButtonMode_Key";

        LayoutButtonModes _LayoutButtonMode;
        /// <summary>
        /// The order of this array is the order in which the choices are exposed through
        /// AvailableModes.
        /// </summary>
        LayoutButtonModes[] _AvailableModes = {LayoutButtonModes.Toolbar_Full, 
                                                     LayoutButtonModes.NoSpecialtyPatterns, 
                                                    LayoutButtonModes.StandardButtonsOnly,
                                                    LayoutButtonModes.NavOnly,
                                                    LayoutButtonModes.NoToolbar};
        public LayoutButtonModeProperty()
        {
        }

        public LayoutButtonModes[] AvailableModes
        {
            get
            {
                return _AvailableModes;
            }
        }

        public LayoutButtonModes LayoutButtonMode
        {
            get
            {
                return _LayoutButtonMode;
            }
            set
            {
                if (value != _LayoutButtonMode)
                {
                    _LayoutButtonMode = value;
                    OnPropertyChanged("LayoutButtonMode");
                }
            }
        }

        public override void RestoreData(ChildWindowSaved restoreData)
        {
            // Resetting first makes NoToolbar the result whenever the key is missing or its value
            // is not recognised.
            this.LayoutButtonMode = LayoutButtonModes.NoToolbar;

            ChildWindowSavedProperty prop;
            if (restoreData.Properties.TryFindNode(LayoutButtonMode_Key, out prop))
            {
                LayoutButtonModes newValue = LayoutButtonModes.Toolbar_Full;
                // When EnumTryParse reports failure, the literal "Full" still maps to
                // Toolbar_Full; any other text leaves the NoToolbar set by the reset above.
                if(Cal.CalIO.Utility.EnumTryParse(prop.Value, out newValue))
                {
                    LayoutButtonMode = newValue;
                }

                else if (prop.Value == "Full")
                    LayoutButtonMode = LayoutButtonModes.Toolbar_Full;

            }
        }

        public override void SaveData(ChildWindowSaved saveData)
        {
            // This writes the mode's ToString form, which is the form the restore parse reads
            // back.
            saveData.Properties.Add(new ChildWindowSavedProperty(LayoutButtonMode_Key, this.LayoutButtonMode.ToString()));
        }
    }
}
