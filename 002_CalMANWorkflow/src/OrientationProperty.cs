/*
 * Holds a chart's orientation, which is Vertical until restored data says otherwise, and saves it
 * as the enum name. When the constructor is given saved data it restores at once, so a new
 * instance already reflects the saved choice.
 */
using System;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    public class OrientationProperty : PropertiesControlVM
    {
        private Orientation _SelectedOrientation;
        private const string CHARTORIENTATION_KEY = "ChartOrientation";

        public ChildWindowBaseVM ChartChildContext { get; private set; }

        public OrientationProperty(ChildWindowSaved restoreData)
        {
            this.DisplayOrder = 2;

            // This is set before restoring so that a missing or unparseable saved value still
            // leaves Vertical.
            this.SelectedOrientation = Orientation.Vertical;

            if (restoreData != null)
            {
                this.RestoreData(restoreData);
            }
        }

        public override void RestoreData(ChildWindowSaved restoreData)
        {
            if (restoreData == null)
                return;

            ChildWindowSavedProperty savedOrientation = restoreData.Properties.FindNode(CHARTORIENTATION_KEY);
            if (savedOrientation != null)
            {
                // Enum.Parse throws on text that is not an Orientation name, and the empty catch
                // then keeps the current orientation.
                try
                {
                    Orientation setTo = (Orientation)Enum.Parse(typeof(Orientation), savedOrientation.Value);
                    this.SelectedOrientation = setTo;
                }
                catch
                { }
            }
        }

        public override void SaveData(ChildWindowSaved saveData)
        {
            saveData.Properties.Add(new ChildWindowSavedProperty(CHARTORIENTATION_KEY, this.SelectedOrientation.ToString()));
        }

        public Orientation SelectedOrientation
        {
            get
            {
                return _SelectedOrientation;
            }
            set
            {
                if (_SelectedOrientation != value)
                {
                    _SelectedOrientation = value;
                    OnPropertyChanged("SelectedOrientation");
                }
            }
        }
    }
}
