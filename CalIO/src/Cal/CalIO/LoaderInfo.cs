namespace Cal.CalIO
{
    /// <summary>
    /// The loader file beside the program: where the features, resources, images, help, database
    /// definitions, connections, users, gamut, disc-player, chart and tool files are, and the database
    /// connection string.
    /// </summary>
    public class LoaderInfo : CalXMLFile
    {
        public LoaderInfo(string path)
            : base(path)
        {
        }

        public string FeaturesXmlPath { get { return GetPath("FEATURES"); } }

        public string ResourcesXmlPath { get { return GetPath("RESOURCES"); } }

        public string ImagesXmlPath { get { return GetPath("IMAGES"); } }

        public string UsersXmlPath { get { return GetPath("USERS"); } }

        public string GamutsXmlPath { get { return GetPath("GAMUTS"); } }

        public string LevelsXmlPath { get { return GetPath("LEVELS"); } }

        public string DVDPlayersXmlPath { get { return GetPath("DVD_PLAYERS"); } }

        public string ChartsXmlPath { get { return GetPath("CHARTS"); } }

        public string ToolsXmlPath { get { return GetPath("TOOLS"); } }

        public string DB_ConnString { get { return GetValue("DB_CONNECTION"); } }
    }
}
