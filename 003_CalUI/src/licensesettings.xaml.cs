/*
 * License panel that receives its child-window context through ChildContext, wrapped in a small
 * private data-context object. It uses that context's licensing to add a typed license key, or to
 * clear all licenses after a Yes/No confirmation. Both handlers do nothing when no context is set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Cal.CalIO;
using System.Windows.Input;
using CalMAN_Workflow;

namespace CalUI
{
	/// <summary>
	/// Interaction logic for licensesettings.xaml
	/// </summary>
	public partial class LicenseSettings : UserControl
	{
		public LicenseSettings()
		{
			InitializeComponent();
		}

		private class SimpleLicenseSettingContext : ILicenseSettingsDataContext
		{
			public ChildWindowBaseVM LicenseContext { get; private set; }
			public SimpleLicenseSettingContext(ChildWindowBaseVM childBaseVM)
			{
				this.LicenseContext = childBaseVM;
			}
		}

		public ChildWindowBaseVM ChildContext
		{
			get
			{
				// Returns null when the DataContext is anything other than an
				// ILicenseSettingsDataContext, for example when none is set.
				ILicenseSettingsDataContext thisContext = this.DataContext as ILicenseSettingsDataContext;
				if (thisContext != null)
					return thisContext.LicenseContext;
				return null;
			}
			set
			{
				this.DataContext = new SimpleLicenseSettingContext(value);
			}
		}

		private void Remove_Click(object sender, RoutedEventArgs e)
		{
			if (ChildContext != null)
			{
                // The device string is read before asking, then passed to ClearAllLicenses if the
                // user answers Yes.
                string deviceString = ChildContext.Loader.LicenseControler.LicenseDevices;
				string message = Util.LOC("THIS_WILL_REMOVE_ALL_LICENSES") + Environment.NewLine + Environment.NewLine +
					Util.LOC("ARE_YOU_SURE");
				
				System.Windows.Forms.DialogResult areYouSureResult = UI_IUserInteraction.GetUserResponse(message, Util.LOC("ARE_YOU_SURE"), 
					System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Asterisk);

				if (areYouSureResult == System.Windows.Forms.DialogResult.Yes)
				{
					this.Cursor = Cursors.Wait;
					ChildContext.AppLicensing.ClearAllLicenses(deviceString);
					this.Cursor = Cursors.Arrow;
				}
			}
		}

		private void Add_Click(object sender, RoutedEventArgs e)
		{
			if (ChildContext != null)
			{
				this.Cursor = Cursors.Wait;
				bool addedNewLicense = ChildContext.AppLicensing.AddLicense(NewLicense.Text);
				this.Cursor = Cursors.Arrow;

				// On success the entry box is emptied for the next key. Otherwise the text stays
				// and a not-found message is shown.
				if (addedNewLicense)
				{
					NewLicense.Text = string.Empty;
				}
				else
				{
					UI_IUserInteraction.ShowUserMessage(Util.LOC("LICENSE_LICENSE_NOT_FOUND"), string.Empty, System.Windows.Forms.MessageBoxIcon.Asterisk);
				}
			}
		}
	}
}
