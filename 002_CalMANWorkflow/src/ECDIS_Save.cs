/*
 * Asks the user for a path and writes an ECDIS .rgb file there, followed by a matching .ctfx
 * targets file and a readme beside it.
 */
using System;
using System.Windows.Forms;

using Cal.CalIO;
using System.IO;

namespace CalMAN_Workflow
{
    class ECDIS_Save
    {
        public static void PromptECDIS_Export(CalContext context, XYZ_CalDataSet data)
        {
            try
            {
                SaveFileDialog sd = new SaveFileDialog();
                sd.Filter = "ECDIS (*.rgb)|*.rgb";
                sd.DefaultExt = "rgb";

                // Only an OK result writes anything; cancelling leaves the disk untouched.
                DialogResult result = sd.ShowDialog();

                if (result == DialogResult.OK)
                {
                    string fileName = Path.GetFileNameWithoutExtension(sd.FileName);
                    string directory = Path.GetDirectoryName(sd.FileName);

                    string saveData = ECDIS_Export.GetECDIS_File(context.Options.GamutCoordinates, context.Options.GammaController, data.Y_Min, data.Y_Max);
                    
                    File.WriteAllText(sd.FileName, saveData);

                    #region Save corresponding ctfx file

                    // The companion files share the chosen base name: choosing night.rgb yields
                    // night.ctfx and "night readme.txt" in the same folder.
                    string ctfxFileName = Path.Combine(directory, fileName + ".ctfx");

                    FullColorspaceTargets_XML FinalTarget = ConfigurationManager.ExportTargets(context.Options);

                    // The targets carry the same Y_Min and Y_Max that went into the .rgb content.
                    FinalTarget.MaxY = data.Y_Max;
                    FinalTarget.MinY = data.Y_Min;

                    CalXML_Writer.WriteXMLString(new FileInfo(ctfxFileName), FinalTarget, true);

                    #endregion

                    #region Save Read me

                    string readmeFile = Path.Combine(directory, fileName + " readme.txt");
                    File.WriteAllText(readmeFile, "In order to validate the ECDIS RGB file at a later date, CalMAN will require the matching ctfx file.");

                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and swallowed, and files written before the failing step
                // stay on disk.
                CalAppPlatform.AppLogger.WriteExceptionMessage(ex);
            }
        }
    }
}
