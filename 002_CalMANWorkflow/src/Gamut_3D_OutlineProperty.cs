/*
 * Holds the type and complexity used to draw a 3D gamut outline, Shaded and Medium by default, and
 * saves both with the window as enum names under two keys.
 */
using System;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    /// <summary>
    /// Defines properties for controlling the display of the outline of a 3D gamut.
    /// </summary>
		public class Gamut_3D_OutlineProperty : PropertiesControlVM
    {




        private static readonly String _3D_Outline_Key = "3D_Outline_Key";
        private static readonly String _3D_OutlineComplexity_Key = "3D_OutlineComplexity_Key";
        private GamutOutlineTypes _OutlineType = GamutOutlineTypes.Shaded;

        private GamutOutlineComplexities _OutlineComplexity = GamutOutlineComplexities.Medium;

      
        public override void RestoreData(ChildWindowSaved restoreData)
        {
            // Each value is restored on its own, and a missing or unparsable entry keeps the
            // current value.
            if (restoreData == null) return;
            ChildWindowSavedProperty prop;
            GamutOutlineTypes tempOutline;
            if (restoreData.Properties.TryFindNode(_3D_Outline_Key, out prop) && Cal.CalIO.Utility.EnumTryParse(prop.Value, out tempOutline))
                this.OutlineType = tempOutline;
            GamutOutlineComplexities tempComplexity;
            if (restoreData.Properties.TryFindNode(_3D_OutlineComplexity_Key, out prop) && Cal.CalIO.Utility.EnumTryParse(prop.Value, out tempComplexity))
                this.OutlineComplexity = tempComplexity;
        }

        public override void SaveData(ChildWindowSaved saveData)
        {
            // Saves nothing when there is no property store to write to.
            if (saveData == null) return;
            if (saveData.Properties == null) return;
            saveData.Properties.AddNode(_3D_Outline_Key, OutlineType.ToString());
            saveData.Properties.AddNode(_3D_OutlineComplexity_Key, OutlineComplexity.ToString());
        }

        public GamutOutlineTypes OutlineType
        {
            get { return _OutlineType; }
            set
            {
                // Notifies only on an actual change, so restoring the same value raises no event.
                if (_OutlineType != value)
                {
                    _OutlineType = value;
                    OnPropertyChanged("OutlineType");
                }
            }
        }
        public GamutOutlineComplexities OutlineComplexity
        {
            get { return _OutlineComplexity; }
            set
            {
                if (_OutlineComplexity != value)
                {
                    _OutlineComplexity = value;
                    OnPropertyChanged("OutlineComplexity");
                }
            }
        }
    }
}
