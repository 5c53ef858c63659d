/*
 * Shows an About window owned by the application's main window and, on request, reports whether a
 * version check finds the running assembly's version outdated, using a localized information
 * message.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for AboutWindow.xaml
    /// </summary>
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();

            // Making the main window the owner keeps this window in front of it and minimizes and
            // closes it along with the main window.
            this.Owner = Application.Current.MainWindow;

			this.Icon = null;
        }

	protected void CheckVersion_Click(object sender, RoutedEventArgs e)
	{
		string message;
		bool lastVersion = false;

		Version lastAvailableVersion;
		Version currentVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;

		// Only the bool result picks the localized prefix; the returned message text is appended
		// after either prefix.
		bool outdatedVersion = VersionCheck.IsVersionOutdated(currentVersion, out lastVersion, out lastAvailableVersion, out message);

		if (outdatedVersion) {
			Cal.CalIO.UI_IUserInteraction.ShowUserMessage(Util.LOC("A_NEW_VERSION_IS_AVAILABLE") + message, "", System.Windows.Forms.MessageBoxIcon.Information);
		} else {
			Cal.CalIO.UI_IUserInteraction.ShowUserMessage(Util.LOC("RUNNING_LATEST_VERSION") + message, "", System.Windows.Forms.MessageBoxIcon.Information);
		}
	}
    }
}
