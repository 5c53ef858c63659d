using Cal.CalIO;

namespace CalMAN_Workflow
{
    /// <summary>
    /// Look of an action button: its image from the workflow's images and its button type.
    /// </summary>
    public class ButtonVisualsDescription : ImageProperty
    {
        private const string BUTTON_TYPE_KEY = "ButtonType";

        private ButtonTypes _ButtonType = ButtonTypes.ACTION;

        public ButtonVisualsDescription(ChildWindowBaseVM childContext)
            : base(childContext)
        {
        }

        public ButtonTypes ButtonType
        {
            get { return _ButtonType; }
            set
            {
                if (_ButtonType != value)
                {
                    _ButtonType = value;
                    OnPropertyChanged("ButtonType");
                }
            }
        }

        /// <summary>
        /// The image is restored by the base first. A missing node, or a value that does not parse
        /// to ButtonTypes, keeps the current type (ACTION on a new object).
        /// </summary>
        public override void RestoreData(ChildWindowSaved restoreData)
        {
            base.RestoreData(restoreData);
            if (restoreData != null)
            {
                ChildWindowSavedProperty typeNode = restoreData.Properties.FindNode(BUTTON_TYPE_KEY);
                ButtonTypes savedType;
                if (typeNode != null && Utility.EnumTryParse(typeNode.Value, out savedType))
                {
                    ButtonType = savedType;
                }
            }
        }

        public override void SaveData(ChildWindowSaved saveData)
        {
            base.SaveData(saveData);
            // Saved by enum name for RestoreData to parse, so a renamed ButtonTypes member no
            // longer restores from files saved before.
            saveData.Properties.Add(new ChildWindowSavedProperty(BUTTON_TYPE_KEY, ButtonType.ToString()));
        }
    }
}
