using System.Windows;

namespace CalUI
{
    /// <summary>
    /// Shows the splash screen, which starts the I/O side and builds the main window, then shows
    /// that window; a start that does not succeed ends the program.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            ShutdownMode = ShutdownMode.OnExplicitShutdown;
            StatusSplashScreen splash = new StatusSplashScreen();
            splash.ShowDialog();

            if (!splash.Success)
            {
                Shutdown();
                return;
            }

            MainWindow = splash.mainWindow;
            ShutdownMode = ShutdownMode.OnMainWindowClose;
            splash.mainWindow.Show();
        }
    }
}
