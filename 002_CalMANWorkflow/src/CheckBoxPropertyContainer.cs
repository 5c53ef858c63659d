using System.Collections.ObjectModel;

namespace CalMAN_Workflow
{
    /// <summary>
    /// Groups the check boxes of a window or workflow component into one panel, and saves and
    /// restores them together.
    /// </summary>
    public class CheckBoxPropertyContainer : PropertiesControlVM
    {
        private readonly ObservableCollection<CheckBoxProperty> _CheckBoxes = new ObservableCollection<CheckBoxProperty>();

        public ObservableCollection<CheckBoxProperty> CheckBoxes
        {
            get { return _CheckBoxes; }
        }

        public override void RestoreData(ChildWindowSaved restoreData)
        {
            foreach (CheckBoxProperty checkBox in CheckBoxes)
            {
                checkBox.RestoreData(restoreData);
            }
        }

        public override void SaveData(ChildWindowSaved saveData)
        {
            foreach (CheckBoxProperty checkBox in CheckBoxes)
            {
                checkBox.SaveData(saveData);
            }
        }
    }
}
