/*
 * Tracks whether a window's position is locked, and makes it read as locked whenever the parent
 * workflow's design-mode EffectiveCheck is false. The constructor subscribes to the design mode's
 * PropertyChanged and DisposeManaged removes the handler. EffectiveCheck changes are relayed as
 * IsLocked changes so that bound views re-read the effective value.
 */
using Cal.CalIO;
using System.ComponentModel;

namespace CalMAN_Workflow
{
    public class LockPositionProperty : PropertiesControlVM, ILockerProperty
    {
        private const string LOCKEDPROP = "IsLocked";
        bool _IsLocked;
        WorkflowBase _ParentWorkflow;

        public LockPositionProperty(WorkflowBase parentWorkflow)
        {
            _ParentWorkflow = parentWorkflow;

            if (_ParentWorkflow != null)
                _ParentWorkflow.DesignMode.PropertyChanged += DesignMode_PropertyChanged;
        }

        void DesignMode_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only EffectiveCheck is relayed because IsLocked's getter depends on it.
            if (e.PropertyName == "EffectiveCheck")
                OnPropertyChanged(LOCKEDPROP);
        }

        public override void RestoreData(ChildWindowSaved restoreData)
        {
            if (restoreData != null)
            {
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
            // This writes the getter's result, so saving while EffectiveCheck is false stores True
            // even when the stored flag is false.
            saveData.Properties.Add(new ChildWindowSavedProperty(LOCKEDPROP, IsLocked.ToString()));
        }

        public bool IsLocked
        {
            get
            {
                if (_ParentWorkflow != null && !_ParentWorkflow.DesignMode.EffectiveCheck)
                    return true;

                return _IsLocked;
            }
            set
            {
                // The comparison uses the stored flag, not the getter, so a value set while the
                // override is active still updates the flag that applies once EffectiveCheck turns
                // true.
                if (_IsLocked != value)
                {
                    _IsLocked = value;
                    OnPropertyChanged(LOCKEDPROP);
                }
            }
        }

        protected override void DisposeManaged()
        {
            if (_ParentWorkflow != null)
                _ParentWorkflow.DesignMode.PropertyChanged -= DesignMode_PropertyChanged;

            base.DisposeManaged();
        }
    }
}
