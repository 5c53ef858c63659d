/*
 * Holds which editors a license enables, keyed by editor name, built from XML elements or by
 * merging several Editors instances. Both constructors fill the dictionary and then call
 * PopulateLocalVariables. That method copies the Enabled value of five fixed keys into backing
 * fields read by the public properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalMAN_Workflow
{
    public class Editors
    {
        /// <summary>
        /// Returns the live dictionary; entries changed through it after construction are not
        /// reflected in the backing fields.
        /// </summary>
        public Dictionary<string, EditorLicense> AllEditors
        {
            get
            {
                return _AllEditors;
            }
        }
        private Dictionary<string, EditorLicense> _AllEditors = new Dictionary<string, EditorLicense>();

        public Editors(LicensedElement_XML[] xmlData)
        {
            foreach (var item in xmlData)
            {
                var feature = new EditorLicense(item);
                // Duplicate keys make Dictionary.Add throw ArgumentException.
                _AllEditors.Add(feature.Key, feature);
            }
            PopulateLocalVariables();
        }

        public Editors(Editors[] currentActiveLicenses)
        {
            foreach (var license in currentActiveLicenses) // for each of the currently active licenses
            {
                foreach (var item in license._AllEditors.Values) // for each feature of the license
                {
                    // An existing key is replaced only by an enabled entry, so the merged value is
                    // enabled when any license enables it.
                    if (_AllEditors.Keys.Contains(item.Key)) //check if we already have this key
                    {
                        if (item.Enabled)
                            _AllEditors[item.Key] = item; // if enabled -> replace
                    }
                    else
                    {
                        _AllEditors.Add(item.Key, item); // if not -> add to key
                    }
                }
            }
            PopulateLocalVariables();
        }

        void PopulateLocalVariables() // maps DB Feature Keys to properties of this object
        {
            // Only these five literal keys are mapped; any other key stays in AllEditors but sets
            // no field, and a missing key leaves its field false.
            if (_AllEditors.Keys.Contains("IR"))
                _IR = _AllEditors["IR"].Enabled;

            if (_AllEditors.Keys.Contains("Levels"))
                _Levels = _AllEditors["Levels"].Enabled;

            if (_AllEditors.Keys.Contains("MeterProfile"))
                _MeterProfile = _AllEditors["MeterProfile"].Enabled;

            if (_AllEditors.Keys.Contains("WhitePoint"))
                _WhitePoint = _AllEditors["WhitePoint"].Enabled;

            if (_AllEditors.Keys.Contains("Customer"))
                _Customer = _AllEditors["Customer"].Enabled;
        }
        #region public Properties
        private bool _IR;
        public bool IR
        {
            get { return _IR; }
        }

        private bool _Levels;
        public bool Levels
        {
            get { return _Levels; }
        }

        private bool _MeterProfile;
        public bool MeterProfile
        {
            get { return _MeterProfile; }
        }

        private bool _WhitePoint;
        public bool WhitePoint
        {
            get { return _WhitePoint; }
        }

        private bool _Customer;
        public bool Customer
        {
            get { return _Customer; }
        }

        public bool AnyEditorEnabled
        {
            get
            {
                // Counts only IR, WhitePoint and MeterProfile; Levels and Customer do not affect
                // this result.
                return IR || WhitePoint || MeterProfile;
            }
        }
        #endregion
    }
}
