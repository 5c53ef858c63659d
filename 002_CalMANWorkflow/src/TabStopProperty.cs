/*
 * Stores whether a window takes part in tab navigation and its place in the tab order. It defaults
 * to a tab stop at index 50 and saves both values as text under their own keys.
 */
namespace CalMAN_Workflow
{
    public class TabStopProperty : PropertiesControlVM
    {
        /// <summary>
        /// These strings are the saved property names. Renaming them would make existing saved
        /// windows lose these settings.
        /// </summary>
        private readonly string IsTabStopKey = "IsTabStopKey";
        private readonly string TabIdexKey = "TabIdexKey";

        public override void RestoreData(ChildWindowSaved restoreData)
        {
            {
                ChildWindowSavedProperty prop;
                // restoreData and its Properties must be non-null here. Each key is read on its
                // own, so a missing or unparseable value leaves that setting as it is.
                if (restoreData.Properties.TryFindNode(IsTabStopKey, out prop))
                {
                    bool saved;
                    if (bool.TryParse(prop.Value, out saved))
                    {
                        IsTabStop = saved;
                    }
                }

                if (restoreData.Properties.TryFindNode(TabIdexKey, out prop))
                {
                    int saved;
                    if (int.TryParse(prop.Value, out saved))
                    {
                        TabIndex = saved;
                    }
                }

            }
        }

        public override void SaveData(ChildWindowSaved saveData)
        {
            // bool.ToString gives "True" or "False", which bool.TryParse reads back. The index is
            // written as a whole number for int.TryParse.
            saveData.Properties.Add(new ChildWindowSavedProperty(IsTabStopKey, IsTabStop.ToString()));
            saveData.Properties.Add(new ChildWindowSavedProperty(TabIdexKey, TabIndex.ToString()));
        }

        #region IsTabStop
        private bool _IsTabStop = true;
        public bool IsTabStop
        {
            get
            {
                return _IsTabStop;
            }
            set
            {
                if(value != _IsTabStop)
                {
                    _IsTabStop = value;
                    OnPropertyChanged("IsTabStop");
                }
            }
        }
        #endregion

        #region TabIndex
        private int _TabIndex = 50;
        public int TabIndex
        {
            get
            {
                return _TabIndex;
            }
            set
            {
                if(value != _TabIndex)
                {
                    _TabIndex = value;
                    OnPropertyChanged("TabIndex");
                }
            }
        }
        #endregion
    }
}
