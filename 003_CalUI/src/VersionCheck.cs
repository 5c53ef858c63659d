/*
 * Downloads an XML version manifest from the brand's VersionURL, deserializes it into a
 * VersionRoot, picks the entry whose Key matches the brand's ProductKey ignoring case, and reports
 * whether the running version is older than the one listed. A load failure and a parse failure
 * each show their own user message, and the method then returns false.
 */
using System;
using System.Linq;
using System.Net;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Forms;
using CalMAN_Workflow;
namespace CalUI
{
    public static class VersionCheck
    {
        /// <summary>
        /// Returns true only when the manifest was read, the product entry was found and
        /// currentVersion is lower; parseSuccessful tells a real "not outdated" apart from a failed
        /// check.
        /// </summary>
        public static bool IsVersionOutdated(Version currentVersion, out bool parseSuccessful, out Version latestVersion, out string InfoURL) 
        {
            InfoURL = "";
            parseSuccessful = false;
            latestVersion = new Version();
            bool result = false;
            VersionRoot vr = null;
            string versionURL = Util.GetBrandKey("VersionURL");
            string ProductKey = Util.GetBrandKey("ProductKey");
            string latestVersionStr = "";
            string infoURL = "";

            try
            {
                System.Xml.Serialization.XmlSerializer xml = new System.Xml.Serialization.XmlSerializer(typeof(VersionRoot));
                System.Net.WebRequest request = System.Net.WebRequest.Create(versionURL);
                System.Net.WebResponse response = request.GetResponse();
                System.IO.StreamReader reader = new StreamReader(response.GetResponseStream());
                System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
                // With DTDs prohibited and no resolver, a manifest that carries a DOCTYPE makes
                // Deserialize throw, which ends in the cannot-load message below.
                settings.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                using (System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(reader, settings))
                {
                    vr = (VersionRoot)xml.Deserialize(xmlReader);
                }
                reader.Close();
            }
            catch (Exception)
            {
                Cal.CalIO.UI_IUserInteraction.ShowUserMessage(Util.LOC("UI_ERROR_CANNOT_LOAD") + Environment.NewLine, "", MessageBoxIcon.Asterisk);
                return false;
            }
            try
            {
                VersionRootProduct product = vr.Items.FirstOrDefault(item => item.Key.ToLower() == ProductKey.ToLower());
                if (product != null)  //this product was found
                {
                    latestVersionStr = product.Version;    // One specific product
                    infoURL = product.VersionInformation;
                    InfoURL = infoURL;  //this will be sent with the message
                    // Version compares component by component: current 1.2.0 against "1.10"
                    // compares minor 2 < 10, so it counts as outdated. A malformed string throws
                    // here into the empty catch, which leaves parseSuccessful false even though
                    // InfoURL is already set.
                    latestVersion = new Version(latestVersionStr);
                    if (currentVersion < latestVersion)
                    {
                        result = true;
                    }
                    parseSuccessful = true;
                }
            }
            catch 
            { 
            }
            if (parseSuccessful == false) //show message that we couldn't parse the xml
            {
                Cal.CalIO.UI_IUserInteraction.ShowUserMessage(Util.LOC("UI_ERROR_CANNOT_PARSE") + versionURL, "", MessageBoxIcon.Asterisk);
            }
            return result;
        }
    }
}
