/*
 * Holds a chart title that is saved and restored under the ChartTitle key.
 */
namespace CalMAN_Workflow
{
    public class TitleProperty : PropertiesControlVM
    {
        public const string TitleProp_Key = "ChartTitle";

        #region title
        private string _Title;
        public string Title
        {
            get
            {
                return _Title;
            }
            set
            {
                if (_Title != value)
                {
                    _Title = value;
                    OnPropertyChanged("Title");
                }
            }
        }
        #endregion

        public TitleProperty()
        {
            // SubTypeChartProperty uses 1; the title gets 0.
            DisplayOrder = 0;
        }

        #region overrides
        public override void RestoreData(ChildWindowSaved restoreData)
        {
            if (restoreData != null)
            {
                // A missing key or a null restoreData leaves the title as it was.
                var prop = restoreData.Properties.FindNode(TitleProp_Key);
                if (prop != null)
                {
                    this.Title = prop.Value;
                }
            }
        }

        public override void SaveData(ChildWindowSaved saveData)
        {
            saveData.Properties.Add(new ChildWindowSavedProperty(TitleProp_Key, this.Title));
        }


        public override string ToString()
        {
            // Lets the object show as its title wherever it is turned into text. The result is
            // null until a title is set.
            return this.Title;
        }
        #endregion
    }
}
