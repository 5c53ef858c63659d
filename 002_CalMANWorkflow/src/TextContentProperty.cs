/*
 * Holds a named piece of text content that is saved and restored under the TextContent key.
 * ContentName is set once at construction and is not stored.
 */
namespace CalMAN_Workflow
{
    public class TextContentProperty : PropertiesControlVM
    {
        public const string CONTENT_KEY = "TextContent";

        public string ContentName { get; private set; }


        public TextContentProperty(string contentName)
        {
            ContentName = contentName;
        }
        #region properties
        private string _TextContent;

        #region virtual methods
        public override void RestoreData(ChildWindowSaved restoreData)
        {
            if (restoreData != null)
            {
                var prop = restoreData.Properties.FindNode(CONTENT_KEY);
                if (prop != null)
                {
                    this.TextContent = prop.Value;
                }
            }
        }

        public override void SaveData(ChildWindowSaved saveData)
        {
            // The text may be null when it is saved, because it is never given a default.
            saveData.Properties.Add(new ChildWindowSavedProperty(CONTENT_KEY, this.TextContent));
        }
        #endregion

        public string TextContent
        {
            get
            {
                return _TextContent;
            }
            set
            {
                if (_TextContent != value)
                {
                    _TextContent = value;
                    // CONTENT_KEY equals "TextContent", the property's own name, so it also serves
                    // as the name in the change notice.
                    OnPropertyChanged(CONTENT_KEY);
                }
            }
        }
        #endregion
    }
}
