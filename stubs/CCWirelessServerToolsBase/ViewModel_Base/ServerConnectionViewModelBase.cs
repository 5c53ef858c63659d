// Stand-in for the outside tools library: the view-model base that connects to the wireless server (stand-in).
using System;
using System.IO;
using System.Threading.Tasks;
using CCWirelessServerCiLib;
using CCWirelessServerToolsBase.MVVM;

namespace CCWirelessServerToolsBase.ViewModel_Base
{
    public class ServerConnectionViewModelBase : ViewModelBase
    {
        public ServerConnectionViewModelBase()
        {
            Connect();
        }

        public ServerConnection ServerConnection { get; private set; }

        /// <summary>
        /// Connects once the derived constructor has run, on the caller's synchronization context.
        /// </summary>
        private async void Connect()
        {
            await Task.Yield();
            try
            {
                ServerConnection = new ServerConnection(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ServerConfiguration.xml"));
            }
            catch (Exception ex)
            {
                OnConnectionErrorMessage(ex);
                return;
            }
            OnConnected();
        }

        public void Disconnect()
        {
            ServerConnection = null;
            NotifyPropertyChanged("ServerConnection");
        }

        protected virtual void OnConnected()
        {
            NotifyPropertyChanged("ServerConnection");
        }

        protected virtual void OnConnectionErrorMessage(Exception ex)
        {
        }
    }
}
