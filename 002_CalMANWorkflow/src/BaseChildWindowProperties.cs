namespace CalMAN_Workflow
{
    /// <summary>
    /// Placement of a child window on its page: position, size and stacking order, saved in the
    /// ChildWindowSaved fields, with the window's position lock.
    /// </summary>
    public class BaseChildWindowProperties : LockPositionProperty
    {
        private double _Left;
        private double _Top;
        private double _ChildWidth;
        private double _ChildHeight;
        private int _ChildZIndex;

        /// <summary>
        /// Placement starts at zero for every field until RestoreData sets it.
        /// </summary>
        public BaseChildWindowProperties(ChildWindowBaseVM childContext)
            : base(childContext.ParentWorkflow)
        {
        }

        /// <summary>
        /// A null restoreData leaves the placement as it is. The base still restores the lock, and
        /// it runs after the placement fields are set.
        /// </summary>
        public override void RestoreData(ChildWindowSaved restoreData)
        {
            if (restoreData != null)
            {
                Left = restoreData.Left;
                Top = restoreData.Top;
                ChildWidth = restoreData.Width;
                ChildHeight = restoreData.Height;
                ChildZIndex = restoreData.ZIndex;
            }
            base.RestoreData(restoreData);
        }

        public double Left
        {
            get { return _Left; }
            set
            {
                // Each setter raises a change only when the value differs, so restoring equal
                // values raises nothing. NaN never compares equal with !=, so setting NaN raises
                // every time.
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
