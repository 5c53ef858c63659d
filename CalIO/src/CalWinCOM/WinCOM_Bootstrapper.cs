namespace CalWinCOM
{
    /// <summary>
    /// The Windows platform's loader: the loader file the program starts from and the user it
    /// starts for. The I/O side's Bootstrapper starts from it.
    /// </summary>
    public class WinCOM_Bootstrapper
    {
        public WinCOM_Bootstrapper(string loaderPath, string userName)
        {
            LoaderPath = loaderPath;
            UserName = userName;
        }

        public string LoaderPath { get; private set; }

        public string UserName { get; private set; }
    }
}
