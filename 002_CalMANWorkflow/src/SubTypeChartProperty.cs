/*
 * Holds the chart sub-type chosen from a fixed list and persists it under SubType. The constructor
 * picks the first entry and then applies any saved value.
 */
using System;
using System.Linq;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    public class SubTypeChartProperty : PropertiesControlVM
    {
        public static readonly string SUBTYPE_KEY = "SubType";

        private ChartSubType _SelectedSubType;

        public SubTypeChartProperty(ChartSubType[] availableProperties, ChildWindowSaved restoreData)
        {
            // TitleProperty sets DisplayOrder 0, and this one sets 1.
            this.DisplayOrder = 1;
            this.AvailableSubTypes = availableProperties;
            // Requires at least one sub-type, since index 0 is read here. The field is set
            // directly, so no change notice is raised during construction.
            _SelectedSubType = this.AvailableSubTypes[0];
            if (restoreData != null)
            {
                RestoreData(restoreData);
            }
        }

        public ChartSubType[] AvailableSubTypes { get; private set; }

        public ChildWindowBaseVM ChartChildContext { get; private set; }

        public ChartSubType SelectedSubType {
            get
            {
                return _SelectedSubType;
            }
            set
            {
                if (_SelectedSubType != value)
                {
                    // A value outside AvailableSubTypes is not stored, yet the change notice is
                    // still raised and the selection stays as it was.
                    if (AvailableSubTypes.Contains(value))
                        _SelectedSubType = value;
                    OnPropertyChanged("SelectedSubType");
                }
            }
        }

        #region implement virtual
        public override void RestoreData(ChildWindowSaved restoreData)
        {
            if (restoreData == null)
            {
                return;
            }
            var subTypeProp = restoreData.Properties.FindNode(SUBTYPE_KEY);
            if (subTypeProp != null)
            {
                ChartSubType saved;
                // A saved name that is unknown, or that is not in the list, falls back to the
                // first sub-type. A missing key leaves the selection unchanged.
                if (Utility.EnumTryParse(subTypeProp.Value, out saved))
                {
                    if (AvailableSubTypes.Contains(saved))
                    {
                        SelectedSubType = saved;
                    }
                    else if (AvailableSubTypes.Length > 0)
                    {
                        SelectedSubType = AvailableSubTypes[0];
                    }
                }
                else if (AvailableSubTypes.Length > 0)
                {
                    SelectedSubType = AvailableSubTypes[0];
                }
            }
        }

        public override void SaveData(ChildWindowSaved saveData)
        {
            saveData.Properties.Add(new ChildWindowSavedProperty(SUBTYPE_KEY, SelectedSubType.ToString()));
        }
        #endregion
    }
    
}
