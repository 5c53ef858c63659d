/*
 * Holds a text alignment that starts at Left, the enum's default, and saves and restores it by
 * enum name under ALIGNMENT_KEY.
 */
using Cal.CalIO;
using System.Windows;

namespace CalMAN_Workflow
{
    public class TextAlignmentProperty : PropertiesControlVM
    {
        private TextAlignment _TextAlignment;



        #region virtual methods

        private const string ALIGNMENT_KEY = "ALIGNMENT_KEY";

        public TextAlignmentProperty()
        {

        }

        public override void RestoreData(ChildWindowSaved restoreData)
        {
            if (restoreData == null)
            {
                return;
            }
            ChildWindowSavedProperty savedProp;
            // A missing key, or a name that is not a TextAlignment value, leaves the current
            // alignment. A null restoreData does nothing.
            if (restoreData.Properties.TryFindNode(ALIGNMENT_KEY, out savedProp))
            {
                TextAlignment loadedAlignment;
                if (Utility.EnumTryParse(savedProp.Value, out loadedAlignment))
                {
                    this.TextAlignment = loadedAlignment;
                }
            }
        }

        public override void SaveData(ChildWindowSaved saveData)
        {
            // A null saveData or Properties skips saving without error. The value is written as
            // its name, for example "Center", which RestoreData parses back.
            if (saveData == null)
            {
                return;
            }
            if (saveData.Properties == null)
            {
                return;
            }
            saveData.Properties.AddNode(ALIGNMENT_KEY, this.TextAlignment.ToString());
        }
        #endregion

        #region TextAlignment
        public TextAlignment TextAlignment
        {
            get
            {
                return _TextAlignment;
            }
            set
            {
                if (value != _TextAlignment)
                {
                    _TextAlignment = value;
                    OnPropertyChanged("TextAlignment");
                }
            }
        }
        #endregion
    }
}
