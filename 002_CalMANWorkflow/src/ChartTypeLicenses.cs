using CalMAN_Workflow;
using RoboHelpAPI;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalMAN_Workflow
{
    /// <summary>
    /// Maps each chart window type to one license entry.
    /// </summary>
    public class ChartTypeLicenses
    {
        public Dictionary<ChildWindowTypes, ChartTypeLicense> LicensedChartTypes { get; private set; }

        /// <summary>
        /// Command to instantiate when there are only (possibly) valid read from the license node in the CalHWDXXXX values.
        /// Otherwise the active license command should be called.
        /// </summary>
        public ChartTypeLicenses(LicensedElement_XML[] xmlData)
        {
            LicensedChartTypes = new Dictionary<ChildWindowTypes, ChartTypeLicense>();
            if (xmlData != null)
            {
                ChartTypeLicense newLicensedChartType;
                foreach (LicensedElement_XML licensedChartType in xmlData)
                {
                    newLicensedChartType = new ChartTypeLicense(licensedChartType);
                    // When a chart type repeats in the XML, the first entry is kept and later ones
                    // are ignored.
                    if (!LicensedChartTypes.Keys.Contains(newLicensedChartType.LicensedChartType))
                        LicensedChartTypes.Add(newLicensedChartType.LicensedChartType, newLicensedChartType);
                }
            }
        }

        /// <summary>
        /// Should be used when consolidating all licensing values into the singular glob file.
        /// This command take within it all the currently active licenses and merges/updates them into a singular glob object.
        /// </summary>
        public ChartTypeLicenses(ChartTypeLicenses[] currentActiveLicenses)
        {
            LicensedChartTypes = new Dictionary<ChildWindowTypes, ChartTypeLicense>();
            foreach (ChartTypeLicenses licenseType in currentActiveLicenses)
            {
                foreach (ChartTypeLicense licensedChart in licenseType.LicensedChartTypes.Values)
                {
                    // The first entry for a type is added whether enabled or not. A later entry
                    // replaces it only when enabled, so an enabled entry from any license
                    // overrides a disabled one, and among enabled entries the last one wins.
                    if (LicensedChartTypes.Keys.Contains(licensedChart.LicensedChartType))
                    {
                        if (licensedChart.Enabled)
                            LicensedChartTypes[licensedChart.LicensedChartType] = licensedChart;
                    }
                    else
                        LicensedChartTypes.Add(licensedChart.LicensedChartType, licensedChart);
                }
            }
        }
    }
}
