/*
 * Records which individually licensable application features are enabled, as one bool property per
 * feature plus the AllFeatures dictionary keyed by feature name. An instance is built from the
 * Feature elements of one license or by merging several instances. In both cases
 * PopulateLocalVariables then copies each key's Enabled value, via reflection, onto the bool
 * property with exactly the same name. GetPropetyNames lists the properties with a "Features."
 * prefix, so the property names double as the feature keys expected in the license XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace CalMAN_Workflow
{
    public class Features
    {
        /// <summary>
        /// Yields the Names of all the Properties in this class, i. E. the names of all the features that can be individually licensed.
        /// Additionally replaces each name with its full Path, i. e. "Features.About"
        /// </summary>
        public static string[] GetPropetyNames()
        {
            // GetProperties covers every public property, both the feature bools and AllFeatures;
            // for example AboutView becomes "Features.AboutView".
            var properties = from prop in typeof(Features).GetProperties()
                             select "Features." + prop.Name;
            // Only the exact string "Features.All_DB_Features" is removed; every other prefixed
            // name passes through.
            var filtered = properties.Where( name => name != "Features.All_DB_Features");
            return filtered.ToArray();
        }

        #region pubic Properties
        /// <summary>
        /// Every property in this region has a private setter that only PopulateLocalVariables
        /// writes, by reflection; a property whose name matches no key stays false, and renaming
        /// one breaks its link to the key in the license XML.
        /// </summary>
        public bool AboutView
        {
            get;
            private set;
        }

        public bool ChartsView
        {
            get;
            private set;
        }

        public bool DataExport
        {
            get;
            private set;
        }

        public bool ShowStartSession
        {
            get;
            private set;
        }

        public bool ShowSaveSession
        {
            get;
            private set;
        }

        public bool ShowFindSession
        {
            get;
            private set;
        }

        public bool DataLoad
        {
            get;
            private set;
        }

        public bool DataSave
        {
            get;
            private set;
        }

        public bool DatasetDelete
        {
            get;
            private set;
        }

        public bool DatasetNew
        {
            get;
            private set;
        }

        public bool DesignMode
        {
            get;
            private set;
        }

        public bool DisableRightPanel
        {
            get;
            private set;
        }

        public bool DisableLeftPanel
        {
            get;
            private set;
        }

        public bool HelpView
        {
            get;
            private set;
        }

        public bool InteractivControl
        {
            get;
            private set;
        }

        public bool AutomatedControl
        {
            get;
            private set;
        }

        public bool LayoutDelete
        {
            get;
            private set;
        }

        public bool LayoutMove
        {
            get;
            private set;
        }

        public bool LayoutNew
        {
            get;
            private set;
        }

        public bool LayoutRename
        {
            get;
            private set;
        }

        public bool MenuPinLeft
        {
            get;
            private set;
        }

        public bool MenuPinRight
        {
            get;
            private set;
        }

        public bool PDF
        {
            get;
            private set;
        }

        public bool Printing
        {
            get;
            private set;
        }

        public bool Reports
        {
            get;
            private set;
        }

        public bool ReportsSave
        {
            get;
            private set;
        }

        public bool ReportsNew
        {
            get;
            private set;
        }

        public bool WorkflowLoad
        {
            get;
            private set;
        }

        public bool WorkflowNew
        {
            get;
            private set;
        }

        public bool WorkflowSave
        {
            get;
            private set;
        }

        public bool WorkflowSaveRaw
        {
            get;
            private set;
        }

        public bool AllowCustomWorkflow
        {
            get;
            private set;
        }

        public bool AllowCustomReport
        {
            get;
            private set;
        }

        public bool Licensing
        {
            get;
            private set;
        }

        public bool Logging
        {
            get;
            private set;
        }

        public bool About
        {
            get;
            private set;
        }

        public bool Help
        {
            get;
            private set;
        }

        public bool PropertiesView
        {
            get;
            private set;
        }

        public bool HideMainMenu
        {
            get;
            private set;
        }

        public bool HideLayoutTabs
        {
            get;
            private set;
        }

        public bool HideHardwareTabs
        {
            get;
            private set;
        }

        public bool HideProperties
        {
            get;
            private set;
        }

        public bool HideConfig
        {
            get;
            private set;
        }

        public bool GammaOption
        {
            get;
            private set;
        }

        public bool GamutOption
        {
            get;
            private set;
        }

        public bool UserGamuts
        {
            get;
            private set;
        }

        public bool TargetsImportExport
        {
            get;
            private set;
        }

        public bool SpecialtyPatternControl
        {
            get;
            private set;
        }

        public bool IsDeveloperLicense
        {
            get;
            private set;
        }

        public bool LoadLUT_FromLog
        {
            get;
            private set;
        }
        #endregion

        /// <summary>
        /// Returns the live dictionary; entries changed through it after construction are not
        /// reflected in the bool properties.
        /// </summary>
        public Dictionary<string, FeatureLicense> AllFeatures
        {
            get
            {
                return _AllFeatures;
            }
        }
        private Dictionary<string, FeatureLicense> _AllFeatures = new Dictionary<string, FeatureLicense>();

        public Features(LicensedElement_XML[] xmlData)
        {
            foreach (var item in xmlData)
            {
                var feature = new FeatureLicense(item);
                // Two elements with the same Key make Dictionary.Add throw ArgumentException, so
                // the whole constructor fails.
                _AllFeatures.Add(feature.Key, feature);
            }
            PopulateLocalVariables();
        }

        public Features(Features[] currentActiveLicenses)
        {
            // Licenses are folded in array order. The first to carry a key inserts it, and a later
            // one overrides it only when its entry is enabled, so enabled wins: with DataExport
            // disabled in the first license and enabled in the second, or the reverse, the merged
            // DataExport is enabled. An empty array yields an empty dictionary and all properties
            // false.
            foreach (var license in currentActiveLicenses) // for each of the currently active licenses
            {
                foreach (var item in license._AllFeatures.Values) // for each feature of the license
                {
                    if (_AllFeatures.Keys.Contains(item.Key)) //check if we already have this key
                    {
                        if (item.Enabled)
                            _AllFeatures[item.Key] = item; // if enabled -> replace
                    }
                    else
                    {
                        _AllFeatures.Add(item.Key, item); // if not -> add to key
                    }
                }
            }
            PopulateLocalVariables();
        }

        void PopulateLocalVariables() // maps feature keys to properties of this object
        {
            // Matching is case-sensitive because the dictionary uses the default string comparer,
            // so a key "aboutview" sets nothing.
            var properties = typeof(Features).GetProperties();
            foreach (PropertyInfo p in properties)
            {
                // The bool type check keeps SetValue off AllFeatures; GetProperties returns only
                // public properties, and SetValue can still go through their private setters.
                if (p.PropertyType == typeof(bool) && AllFeatures.Keys.Contains(p.Name))
                    p.SetValue(this, AllFeatures[p.Name].Enabled, null);
            }
        }
    }
}
