/*
 * Holds the scaling choice for a child window: the scaling types it may use, the selected one, a
 * line-height value and an enabled flag, with change notification on each editable value. The
 * scaling choice and the line height are saved to and restored from a window's saved properties;
 * IsEnabled is not stored.
 */
using Cal.CalIO;
using System.Linq;
using System;

namespace CalMAN_Workflow
{
    public class ScalingProperty : PropertiesControlVM
    {
        #region constructors
        public ScalingProperty(ScalingTypes[] availableTypes, ScalingTypes selectedType)
        {
            // A null or empty list becomes {None}, so AvailableScalingTypes is never empty.
            if (availableTypes == null || availableTypes.Length == 0)
            {
                availableTypes = new ScalingTypes[]{ ScalingTypes.None};
            }
            this.AvailableScalingTypes = availableTypes;
            // A selectedType outside the available list is ignored. SelectedScaling then keeps the
            // enum's default value, which may itself not be in the list.
            if (AvailableScalingTypes.Contains(selectedType))
            {
                this.SelectedScaling = selectedType;
            }
        }
        #endregion
        public ScalingTypes[] AvailableScalingTypes { get; private set; }

        #region SelectedScaling
        private ScalingTypes _SelectedScaling;
        public ScalingTypes SelectedScaling {
            get
            {
                return _SelectedScaling;
            }
            set
            {
                if(this.SelectedScaling != value)
                {
                    _SelectedScaling = value;
                    OnPropertyChanged("SelectedScaling");
                }
            }
        }
        #endregion

        #region MultiLineHeightLike
        /// <summary>
        /// Starts at 30 and is restored from the LINE_HEIGHT_FIT key.
        /// </summary>
        private double _MultiLineHeightLike = 30;
        public double MultiLineHeightLike
        {
            get
            {
                return _MultiLineHeightLike;
            }
            set
            {
                if(value != this._MultiLineHeightLike)
                {
                    this._MultiLineHeightLike = value;
                    OnPropertyChanged("MultiLineHeightLike");
                }
            }
        }
        #endregion

        #region IsEnabled
        private bool _IsEnabled;
        public bool IsEnabled
        {
            get
            {
                return _IsEnabled;
            }
            set
            {
                if(value != _IsEnabled)
                {
                    _IsEnabled = value;
                    OnPropertyChanged("IsEnabled");
                }
            }
        }
        #endregion

        #region scale enabled properties
        /// <summary>
        /// Computed on each read from AvailableScalingTypes, which is only set in the constructor,
        /// so these values never raise change notifications.
        /// </summary>
        public bool ShrinkToFitEnabled { get { return this.AvailableScalingTypes.Contains(ScalingTypes.ShrinkToFit); } }
        public bool FixedSizeEnabled { get { return this.AvailableScalingTypes.Contains(ScalingTypes.FixedSize); } }
        public bool ShrinkToHeightEnabled { get { return this.AvailableScalingTypes.Contains(ScalingTypes.ShrinkToHeight); } }
        public bool MultiLineShrinkToHeightEnabled { get { return this.AvailableScalingTypes.Contains(ScalingTypes.MultiLineShrinkToHeight); } }
        public bool ShrinkToWidthEnabled { get { return this.AvailableScalingTypes.Contains(ScalingTypes.ShrinkToWidth); } }
        #endregion

        #region property keys

        private const string SCALING_KEY = "SCALING";

        #endregion

        private const string LINE_FIT_KEY = "LINE_HEIGHT_FIT";
        #region virtual 
        public override void RestoreData(ChildWindowSaved restoreData)
        {
            if (restoreData == null)
            {
                return;
            }
            ChildWindowSavedProperty savedData;
            // A missing key, text that is not a ScalingTypes name, or a name outside the available
            // list leaves the current selection unchanged.
            if (restoreData.Properties.TryFindNode(SCALING_KEY, out savedData))
            {
                ScalingTypes loadedScaling;
                if (Cal.CalIO.Utility.EnumTryParse(savedData.Value, out loadedScaling))
                {
                    if (AvailableScalingTypes.Contains(loadedScaling))
                    {
                        SelectedScaling = loadedScaling;
                    }
                }
            }

            if (restoreData.Properties.TryFindNode(LINE_FIT_KEY, out savedData))
            {
                double loaded;
                // double.TryParse here and ToString in SaveData both use the current culture. Text
                // that fails to parse leaves the current value; "30" loads as 30.
                if (double.TryParse(savedData.Value, out loaded))
                {
                    this.MultiLineHeightLike = loaded;
                }
                
            }
        }

        public override void SaveData(ChildWindowSaved saveData)
        {
            // A null saveData or a null Properties collection writes nothing rather than throwing.
            if (saveData == null)
            {
                return;
            }
            if (saveData.Properties == null)
            {
                return;
            }
            // Both values are written as text: the scaling as its enum name, which RestoreData
            // parses back, and the height through ToString.
            saveData.Properties.AddNode(SCALING_KEY, this.SelectedScaling.ToString());
            saveData.Properties.AddNode(LINE_FIT_KEY, this.MultiLineHeightLike.ToString());
        }
        #endregion
    }
}
