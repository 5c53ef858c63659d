/*
 * Holds the enabled state of database-related features as one bool per property, built either from
 * a list of XML elements or by merging several instances. Both constructors fill the
 * All_DB_Features dictionary first. Each then calls PopulateLocalVariables, which copies each
 * entry's Enabled value onto the bool property of the same name through reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace CalMAN_Workflow
{
    public class DB_Licensing
    {
        /// <summary>
        /// Each bool is set only by PopulateLocalVariables, and only when a feature key equals its
        /// name exactly; without such a key it stays false, so renaming a property detaches it from
        /// its key.
        /// </summary>
        public bool SwitchableIdentity { get; private set; }
        public bool NewIdentity { get; private set; }
        public bool IsVisibleIdentity { get; private set; }
        public bool EditIdentity { get; private set; }
        public bool SwitchableCalibrator { get; private set; }
        public bool NewCalibrator { get; private set; }
        public bool IsVisibleCalibrator { get; private set; }
        public bool EditCalibrator { get; private set; }
        public bool SwitchableClient { get; private set; }
        public bool NewClient { get; private set; }
        public bool IsVisibleClient { get; private set; }
        public bool EditClient { get; private set; }
        public bool SwitchableLocation { get; private set; }
        public bool NewLocation { get; private set; }
        public bool IsVisibleLocation { get; private set; }
        public bool EditLocation { get; private set; }
        public bool SwitchableWorkstation { get; private set; }
        public bool NewWorkstation { get; private set; }
        public bool IsVisibleWorkstation { get; private set; }
        public bool EditWorkstation { get; private set; }
        public bool SwitchableDisplay { get; private set; }
        public bool NewDisplay { get; private set; }
        public bool IsVisibleDisplay { get; private set; }
        public bool EditDisplay { get; private set; }

        private Dictionary<string, FeatureLicense> _All_DB_Features = new Dictionary<string, FeatureLicense>();

        public DB_Licensing(LicensedElement_XML[] xmlData)
        {
            foreach (var item in xmlData)
            {
                var feature = new FeatureLicense(item);
                // Dictionary.Add throws ArgumentException if two elements produce the same Key,
                // failing the whole constructor.
                _All_DB_Features.Add(feature.Key, feature);
            }
            PopulateLocalVariables();
        }

        public DB_Licensing(DB_Licensing[] currentActiveLicenses)
        {
            foreach (var license in currentActiveLicenses) // for each of the currently active licenses
            {
                foreach (var item in license.All_DB_Features.Values) // for each feature of the license
                {
                    // The first license to contain a key inserts its entry, and later ones replace
                    // it only when enabled, so a key ends up enabled if any license enables it:
                    // false then true gives true, and true then false also gives true.
                    if (All_DB_Features.Keys.Contains(item.Key)) //check if we already have this key
                    {
                        if (item.Enabled)
                            All_DB_Features[item.Key] = item; // if enabled -> replace
                    }
                    else
                    {
                        All_DB_Features.Add(item.Key, item); // if not -> add to key
                    }
                }
            }
            PopulateLocalVariables();
        }

        public Dictionary<string, FeatureLicense> All_DB_Features
        {
            get
            {
                return _All_DB_Features;
            }
        }

        private void PopulateLocalVariables() // maps DB Feature Keys to properties of this object
        {
            var properties = typeof(DB_Licensing).GetProperties();
            foreach (PropertyInfo p in properties)
            {
                // Keys with no matching bool property remain in the dictionary but set nothing.
                if (p.PropertyType == typeof(bool) && All_DB_Features.Keys.Contains(p.Name))
                    p.SetValue(this, All_DB_Features[p.Name].Enabled, null);
            }
        }



    }
}
