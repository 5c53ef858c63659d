/*
 * Holds a window label's text and docking position and round-trips both through saved window data
 * as strings, with the position stored as its enum name. Restore reads each key on its own, so a
 * missing key leaves that value as it was. Changing the position raises a DockLocation
 * notification alongside the Position notification.
 */
using System;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    public class LabelProperty : PropertiesControlVM
    {
        static readonly string Label_Key = "LabelProp_Label";
        static readonly string LabelPos_Key = "LabelProp_Pos";

        private string _Label = "";
        private LabelPosition _Position;

        public LabelProperty()
        {
        }

        public override void RestoreData(ChildWindowSaved restoreData)
        {
            if (restoreData != null)
            {
                ChildWindowSavedProperty prop;
                if (restoreData.Properties.TryFindNode(Label_Key, out prop))
                {
                    this.Label = prop.Value;
                }

                if (restoreData.Properties.TryFindNode(LabelPos_Key, out prop))
                {
                    // This starts from the current position so that a value which is not a
                    // LabelPosition name makes Enum.Parse throw into the empty catch and leaves
                    // the position unchanged.
                    LabelPosition value = this.Position;
                    try
                    {
                        value = (LabelPosition)Enum.Parse(typeof(LabelPosition), prop.Value);
                    }
                    catch
                    { }

                    this.Position = value;
                }
            }
        }

        public override void SaveData(ChildWindowSaved saveData)
        {
            // A null target is ignored instead of throwing.
            if (saveData != null)
            {
                saveData.Properties.Add(new ChildWindowSavedProperty(LabelProperty.Label_Key, this.Label));
                saveData.Properties.Add(new ChildWindowSavedProperty(LabelProperty.LabelPos_Key, this.Position.ToString()));
            }
        }

        public string Label
        {
            get { return _Label; }

            set
            {
                if (_Label != value)
                {
                    _Label = value;
                    OnPropertyChanged("Label");
                }
            }
        }

        public LabelPosition Position
        {
            get { return _Position; }

            set
            {
                if (_Position != value)
                {
                    _Position = value;
                    OnPropertyChanged("Position");
                    OnPropertyChanged("DockLocation");
                }
            }
        }
    }
}
