using System.IO;

namespace Cal.CalIO
{
    /// <summary>
    /// The user's file: the settings file and the folders of workflows, reports, data files,
    /// logs and meter profiles. The folders are made when first asked for.
    /// </summary>
    public class UsersInfo : CalXMLFile
    {
        public UsersInfo(string path)
            : base(path)
        {
        }

        public string SettingsFilePath { get { return GetPath("SETTINGS"); } }

        public string WorkflowDirPath { get { return GetDirectory("WORKFLOWS"); } }

        public string ReportsDirPath { get { return GetDirectory("REPORTS"); } }

        public string CDFX_DirPath { get { return GetDirectory("CDFXS"); } }

        public string ProfilesDirPath { get { return GetDirectory("PROFILES"); } }

        public string TargetsDirPath { get { return GetDirectory("TARGETS"); } }

        public string LUTsDirPath { get { return GetDirectory("LUTS"); } }

        public DirectoryInfo LoggingDir { get { return new DirectoryInfo(GetDirectory("LOGGING")); } }

        private string GetDirectory(string key)
        {
            string path = GetPath(key);
            if (path != null)
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }
    }
}
