using System;
using System.Linq;
using Cal.CalIO;
using CalAppPlatform;

namespace ClientApps.Tests.CalMAN_Workflow
{
    /// <summary>
    /// The tests' own licensing object: one licence device holding licence 1 without expiry, and
    /// the feature list that licence 1 opens (custom workflows and reports, design mode,
    /// automated control, data export, every run type and the new-workflow GUID).
    /// </summary>
    public class TestLicensing : ICalLicensing
    {
        public static string FeaturesXml
        {
            get
            {
                string runTypes = string.Concat(Enum.GetNames(typeof(RunType)).Select(name => "<RunType Key=\"" + name + "\" Enabled=\"true\"/>"));
                return "<FeaturesRoot><License Key=\"TEST\" DisplayString=\"Test\" Value=\"1\" Type=\"Base\"><Features>"
                    + "<Feature Key=\"AllowCustomWorkflow\" Enabled=\"true\"/><Feature Key=\"AllowCustomReport\" Enabled=\"true\"/>"
                    + "<Feature Key=\"DesignMode\" Enabled=\"true\"/><Feature Key=\"AutomatedControl\" Enabled=\"true\"/><Feature Key=\"DataExport\" Enabled=\"true\"/></Features>"
                    + "<Workflows><Workflow Key=\"3B68A7CA-693B-415B-9520-FC927E1B93E2\" Enabled=\"true\"/></Workflows>"
                    + "<RunTypes>" + runTypes + "</RunTypes></License></FeaturesRoot>";
            }
        }

        public string LicenseDevices { get { return "CalMANv5"; } }

        public string LicensedClientList { get { return string.Empty; } }

        public string LicenseEnum(string serialNumber)
        {
            return "000000,1";
        }

        public void LicenseAdd(string license, string licenseDevices)
        {
        }

        public void LicenseErase(string serialNumber)
        {
        }
    }
}
