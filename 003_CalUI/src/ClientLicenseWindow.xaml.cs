/*
 * Dialog for licensing one client display against the pool of client licenses held by the
 * application's licensing object. It is its own DataContext, so the markup binds straight to its
 * properties. Whether Authorize is shown depends on an existing license for the display's serial
 * number or free licenses in the pool. The Authorize handler calls DoClientLicensing, records the
 * outcome in Authorized, and hides the request panel in favour of the confirmation panel.
 */
using System;
using System.Windows;
using CalMAN_Workflow;
using System.ComponentModel;
using System.Linq;
using Cal.CalIO;

namespace CalUI
{
    public partial class ClientLicenseWindow : Window, INotifyPropertyChanged, IClientLicenseWindow
    {
        #region Fields
        private bool _Authorized;

        private Visibility _ConfirmationVisbility = Visibility.Collapsed;
        /// <summary>
        /// Starts as Visible, the default Visibility value, so the request panel shows first while
        /// the confirmation panel starts collapsed.
        /// </summary>
        private Visibility _RequestVisibility;
        #endregion

        #region Constructor
        public ClientLicenseWindow(CalDisplay displayToUnlock, ApplicationLicensing appLic)
        {
            AppLic = appLic;
            // Making the main window the owner keeps this dialog above it.
            Owner = Application.Current.MainWindow;
            InitializeComponent();
            Display = displayToUnlock;
            // The DataContext is set last, after Display, so the first binding pass already sees
            // the display.
            DataContext = this;
        }
        #endregion

        public CalDisplay Display { get; private set; }

        public ApplicationLicensing AppLic { get; set; }

        /// <summary>
        /// Read from AppLic on each access, so a replaced ClientLicenses object is picked up.
        /// </summary>
        public ClientLicensing ClientLics
        {
            get
            {
                return AppLic.ClientLicenses;
            }
        }

        public bool PreviouslyLicensed
        {
            get
            {
                // With no display this is false. Otherwise it is true when any issued license
                // carries the display's serial number.
                return (Display != null) &&
                       ClientLics.IssuedLicenses.Any(lic => lic.ClientSerialNumber == Display.ClientSerialNumber);
            }
        }

        #region Events

        private void CloseWindow(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void AuthorizeClient(object sender, RoutedEventArgs e)
        {
            if (Display != null)
            {
                // Nothing happens without a display. Success or failure, the request panel
                // collapses and the confirmation panel shows the result text.
                Authorized = (ClientLics.DoClientLicensing(Display));
                if (Authorized)
                    confirmationBlock.Text = "Client successfully licensed";
                else
                    confirmationBlock.Text = "An error occoured attempting to license the client.";
                RequestVisibility = Visibility.Collapsed;
                ConfirmationVisbility = Visibility.Visible;
            }
        }
        #endregion

        #region Public Properties

        public bool Authorized
        {
            get { return _Authorized; }
            set
            {
                if (value != _Authorized)
                {
                    _Authorized = value;
                    OnPropertyChanged("Authorized");
                }
            }
        }

        public Visibility ShowAuthorize
        {
            // This and the message properties raise no change notice, so bindings read them when
            // the DataContext is set.
            get {
                if(this.PreviouslyLicensed || (this.ClientLics.AvailableLics > 0))
                    return System.Windows.Visibility.Visible;

                return System.Windows.Visibility.Collapsed;
            }   
        }

        public Visibility RequestVisibility
        {
            get { return _RequestVisibility; }
            set
            {
                if (value != _RequestVisibility)
                {
                    _RequestVisibility = value;
                    OnPropertyChanged("RequestVisibility");
                }
            }
        }
        public Visibility ConfirmationVisbility
        {
            get { return _ConfirmationVisbility; }
            set
            {
                if (value != _ConfirmationVisbility)
                {
                    _ConfirmationVisbility = value;
                    OnPropertyChanged("ConfirmationVisbility");
                }
            }
        }

        public string ClientNeedsLicMessage
        {
            get 
            {
                if (Display != null) 
                {
                    // The localized text has {0} replaced by the display's serial number. Without
                    // a display the message is empty.
                    return Util.LOC("CLIENT_LICENSING_NEEDS_LIC").Replace("{0}", Display.ClientSerialNumber);
                }
                return ""; 
            }
        }

        public string NoLicsAvailableMessage
        {
            get 
            {
                //Get company name for message
                string company = Util.GetBrandKey("Company");
                // {0} in the localized text is replaced by the brand's company name.
                string msg = Util.LOC("CLIENT_LICENSING_NO_LICS");
                return msg.Replace("{0}", company); 
            }
        }

        public string PreviouslyLicMessage
        {
            get
            {
                if (Display != null)
                {
                    return Util.LOC("CLIENT_LICENSING_PREVIOUS").Replace("{0}", Display.ClientSerialNumber);
                }
                return "";
            }
        }
        #endregion

        #region System Overrides

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region IClientLicenseWindow Members

        /// <summary>
        /// Forwards to Window.Show, which opens the dialog without blocking the caller.
        /// </summary>
        void IClientLicenseWindow.Show()
        {
            this.Show();
        }

        #endregion
    }
}
