using System;
using System.Collections.Generic;
using System.Linq;

namespace CalMAN_Workflow
{
    /// <summary>
    /// Keyed by each license's Value, so two entries with the same Value in one license throw on
    /// Add.
    /// </summary>
    public class GammaLicenses
    {
        private Dictionary<int, GammaLicense> _LicensedGammas = new Dictionary<int, GammaLicense>();

        public GammaLicenses(LicensedElement_XML[] xmlData)
        {
            // A null array gives an empty set; the Meter, Source and Display classes have no such
            // check and throw on null.
            if (xmlData != null)
            {
                foreach (var lic in xmlData)
                {
                    var lSource = new GammaLicense(lic);
                    _LicensedGammas.Add(lSource.Value, lSource);
                }
            }
        }

        /// <summary>
        /// Merge rule matches the other license sets: first entry for a Value is kept, and a later
        /// license replaces it only with an enabled entry.
        /// </summary>
        public GammaLicenses(GammaLicenses[] currentActiveLicenses)
        {
            foreach (var license in currentActiveLicenses) // for each of the currently active licenses
            {
                foreach (var item in license.LicensedGammas.Values) // for each feature of the license
                {
                    if (_LicensedGammas.Keys.Contains(item.Value)) //check if we already have this key
                    {
                        if (item.Enabled)
                            _LicensedGammas[item.Value] = item; // if enabled -> replace
                    }
                    else
                    {
                        _LicensedGammas.Add(item.Value, item); // if not -> add to key
                    }
                }
            }
        }

        public Dictionary<int, GammaLicense> LicensedGammas
        {
            get
            {
                return _LicensedGammas;
            }
        }
    }

    /// <summary>
    /// Keyed by Value; duplicate Values within one license throw on Add.
    /// </summary>
    public class GamutLicenses
    {
        private Dictionary<int, GamutLicense> _LicensedGamuts = new Dictionary<int, GamutLicense>();

        public GamutLicenses(LicensedElement_XML[] xmlData)
        {
            // Null input gives an empty set.
            if (xmlData != null)
            {
                foreach (var lic in xmlData)
                {
                    var lSource = new GamutLicense(lic);
                    _LicensedGamuts.Add(lSource.Value, lSource);
                }
            }
        }

        /// <summary>
        /// First entry for a Value is kept unless a later license supplies an enabled one.
        /// </summary>
        public GamutLicenses(GamutLicenses[] currentActiveLicenses)
        {
            foreach (var license in currentActiveLicenses) // for each of the currently active licenses
            {
                foreach (var item in license.LicensedGamuts.Values) // for each feature of the license
                {
                    if (_LicensedGamuts.Keys.Contains(item.Value)) //check if we already have this key
                    {
                        if (item.Enabled)
                            _LicensedGamuts[item.Value] = item; // if enabled -> replace
                    }
                    else
                    {
                        _LicensedGamuts.Add(item.Value, item); // if not -> add to key
                    }
                }
            }
        }

        public Dictionary<int, GamutLicense> LicensedGamuts
        {
            get
            {
                return _LicensedGamuts;
            }
        }
    }

    public class MeterLicenses
    {
        private Dictionary<int, MeterLicense> _LicensedMeters = new Dictionary<int, MeterLicense>();

        /// <summary>
        /// Unlike the gamma and gamut sets, a null array throws here.
        /// </summary>
        public MeterLicenses(LicensedElement_XML[] xmlData)
        {
            foreach (var lic in xmlData)
            {
                var lSource = new MeterLicense(lic);
                _LicensedMeters.Add(lSource.Value, lSource);
            }
        }

        /// <summary>
        /// A later enabled entry replaces an earlier one with the same Value; a later disabled
        /// entry is ignored.
        /// </summary>
        public MeterLicenses(MeterLicenses[] currentActiveLicenses)
        {
            foreach (var license in currentActiveLicenses) // for each of the currently active licenses
            {
                foreach (var item in license.LicensedMeters.Values) // for each feature of the license
                {
                    if (_LicensedMeters.Keys.Contains(item.Value)) //check if we already have this key
                    {
                        if (item.Enabled)
                            _LicensedMeters[item.Value] = item; // if enabled -> replace
                    }
                    else
                    {
                        _LicensedMeters.Add(item.Value, item); // if not -> add to key
                    }
                }
            }
        }

        public Dictionary<int, MeterLicense> LicensedMeters
        {
            get
            {
                return _LicensedMeters;
            }
        }
    }

    public class SourceLicenses
    {
        private Dictionary<int, SourceLicense> _LicensedSources = new Dictionary<int, SourceLicense>();

        /// <summary>
        /// A null array throws; each Value may appear only once per license.
        /// </summary>
        public SourceLicenses(LicensedElement_XML[] xmlData)
        {
            foreach (var lic in xmlData)
            {
                var lSource = new SourceLicense(lic);
                _LicensedSources.Add(lSource.Value, lSource);
            }
        }

        /// <summary>
        /// Same merge rule: enabled entries from later licenses override earlier ones.
        /// </summary>
        public SourceLicenses(SourceLicenses[] currentActiveLicenses)
        {
            foreach (var license in currentActiveLicenses) // for each of the currently active licenses
            {
                foreach (var item in license.LicensedSources.Values) // for each feature of the license
                {
                    if (_LicensedSources.Keys.Contains(item.Value)) //check if we already have this key
                    {
                        if (item.Enabled)
                            _LicensedSources[item.Value] = item; // if enabled -> replace
                    }
                    else
                    {
                        _LicensedSources.Add(item.Value, item); // if not -> add to key
                    }
                }
            }
        }

        public Dictionary<int, SourceLicense> LicensedSources
        {
            get
            {
                return _LicensedSources;
            }
        }
    }

    public class DisplayLicenses
    {
        private Dictionary<int, DisplayLicense> _LicensedDisplays = new Dictionary<int, DisplayLicense>();

        /// <summary>
        /// A null array throws; each Value may appear only once per license.
        /// </summary>
        public DisplayLicenses(LicensedElement_XML[] xmlData)
        {
            foreach (var lic in xmlData)
            {
                var lSource = new DisplayLicense(lic);
                _LicensedDisplays.Add(lSource.Value, lSource);
            }
        }

        /// <summary>
        /// Same merge rule: enabled entries from later licenses override earlier ones.
        /// </summary>
        public DisplayLicenses(DisplayLicenses[] currentActiveLicenses)
        {
            foreach (var license in currentActiveLicenses) // for each of the currently active licenses
            {
                foreach (var item in license.LicensedDisplays.Values) // for each feature of the license
                {
                    if (_LicensedDisplays.Keys.Contains(item.Value)) //check if we already have this key
                    {
                        if (item.Enabled)
                            _LicensedDisplays[item.Value] = item; // if enabled -> replace
                    }
                    else
                    {
                        _LicensedDisplays.Add(item.Value, item); // if not -> add to key
                    }
                }
            }
        }

        public Dictionary<int, DisplayLicense> LicensedDisplays
        {
            get
            {
                return _LicensedDisplays;
            }
        }
    }
}
