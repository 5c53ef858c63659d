namespace CalMAN_Workflow
{
    /// <summary>
    /// Placement of a child window on its page: position, size, stacking order and lock. The
    /// placement is saved in the ChildWindowSaved fields, the lock as a property.
    /// </summary>
    public class BaseChildWindowProperties : PropertiesControlVM, ILockerProperty
    {
        private const string LOCKEDPROP = "IsLocked";

        private bool _IsLocked;
        private double _Left;
        private double _Top;
        private double _ChildWidth;
        private double _ChildHeight;
        private int _ChildZIndex;

        public BaseChildWindowProperties(ChildWindowBaseVM childContext)
        {
        }

        public override void RestoreData(ChildWindowSaved restoreData)
        {
            if (restoreData != null)
            {
                Left = restoreData.Left;
                Top = restoreData.Top;
                ChildWidth = restoreData.Width;
                ChildHeight = restoreData.Height;
                ChildZIndex = restoreData.ZIndex;

                ChildWindowSavedProperty lockProp = restoreData.Properties.FindNode(LOCKEDPROP);
                bool newLockedValue;
                if (lockProp != null && bool.TryParse(lockProp.Value, out newLockedValue))
                {
                    IsLocked = newLockedValue;
                }
            }
        }

        public override void SaveData(ChildWindowSaved saveData)
        {
            saveData.Properties.Add(new ChildWindowSavedProperty(LOCKEDPROP, IsLocked.ToString()));
        }

        public bool IsLocked
        {
            get { return _IsLocked; }
            set
            {
                if (_IsLocked != value)
                {
                    _IsLocked = value;
                    OnPropertyChanged(LOCKEDPROP);
                }
            }
        }

        public double Left
        {
            get { return _Left; }
            set
            {
                if (_Left != value)
                {
                    _Left = value;
                    OnPropertyChanged("Left");
                }
            }
        }

        public double Top
        {
            get { return _Top; }
            set
            {
                if (_Top != value)
                {
                    _Top = value;
                    OnPropertyChanged("Top");
                }
            }
        }

        public double ChildWidth
        {
            get { return _ChildWidth; }
            set
            {
                if (_ChildWidth != value)
                {
                    _ChildWidth = value;
                    OnPropertyChanged("ChildWidth");
                }
            }
        }

        public double ChildHeight
        {
            get { return _ChildHeight; }
            set
            {
                if (_ChildHeight != value)
                {
                    _ChildHeight = value;
                    OnPropertyChanged("ChildHeight");
                }
            }
        }

        public int ChildZIndex
        {
            get { return _ChildZIndex; }
            set
            {
                if (_ChildZIndex != value)
                {
                    _ChildZIndex = value;
                    OnPropertyChanged("ChildZIndex");
                }
            }
        }
    }
}
