/*
 * Wraps a SourceInitObject so property changes can be reported to the UI, and pairs it with the
 * SourceHardwareResponse of a live connection when one exists. A static list of wrappers, one per
 * source in the configuration manager's supported sources, is built once under a lock and shared
 * by every caller. Several getters choose between the stored init settings and the live response,
 * falling back to the init object when there is no response or the response is in error. Setting
 * CurrentHardwareResponse is the hub: it rejects responses for other devices, carries the cached
 * player ID onto DVD responses, and notifies every property derived from the response.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Cal.CalIO;

namespace CalUI
{
    /// <summary>
    /// This Class wraps the SourceInitObject class because we need to be able to notify the GUI of changes,
    /// but can't for various technical reasons in each DLL boundary
    /// </summary>
    public class SourceInitObjectWrapper : INotifyPropertyChanged
    {
        /// <summary>
        /// Init settings for this source; every pass-through property reads or writes it, so the
        /// constructor must receive a non-null object.
        /// </summary>
        private SourceInitObject sourceInitObject;
        protected SourceHardwareResponse _CurrentHardwareResponse;
        private static object InitLocker = new object();
        /// <summary>
        /// Null until InitSupportedSources runs, then shared by all instances and all view models
        /// that read SupportedSources.
        /// </summary>
        protected static List<SourceInitObjectWrapper> _SupportedSources = null;

        public SourceHardwareResponse CurrentHardwareResponse
        {
            get { return _CurrentHardwareResponse; }
            set
            {
                if (_CurrentHardwareResponse != value)
                {
                    if (value != null)// We're being fed a new object to configure
                    {
                        // A response whose device info value differs from this source's is turned
                        // into null, so the wrapper shows as disconnected rather than adopting
                        // another device's response.
                        if (sourceInitObject.SourceInfo.Value != value.DeviceInfo.Value)
                        {
                            value = null;
                        }
                        else
                        {
                            // For DVD sources the player ID lives in this wrapper, so the cached
                            // value is copied onto each accepted response.
                            if (sourceInitObject.DVD)
                            {
                                value.PlayerID = _PlayerID; // we're using the last used playerID
                            }
                        }
                    }
                    _CurrentHardwareResponse = value;
                    // IsHardwareConnected, Unlicensed, IsIR and SyncReady all depend on the response,
                    // so each one is notified here as well.
                    NotifyPropertyChanged("IsHardwareConnected");
                    NotifyPropertyChanged("CurrentHardwareResponse");
                    NotifyPropertyChanged("Unlicensed");
                    NotifyPropertyChanged("IsIR");
                    NotifyPropertyChanged("SyncReady");
                }
            }
        }

        public bool IsSimulated
        {
            get { return this.sourceInitObject.SourceInfo.Value == 61; }
        }

        public bool IsHardwareConnected
        {
            get
            {
                if (_CurrentHardwareResponse == null)
                {
                    return false;
                }
                // Any status other than Error counts as connected, so an Unlicensed response still
                // reports true here while Unlicensed also reports true.
                return !(_CurrentHardwareResponse.Status == HardwareConnectionStatus.Error);
            }
        }
        public bool Unlicensed
        {
            get
            {
                if (_CurrentHardwareResponse == null)
                {
                    return false;
                }
                return _CurrentHardwareResponse.Status == HardwareConnectionStatus.Unlicensed; ;
            }
        }
        public SourceInitObjectWrapper(SourceInitObject sio)
        {
            sourceInitObject = sio;
        }

        public static List<SourceInitObjectWrapper> SupportedSources
        {
            get
            {
                return _SupportedSources;
            }
        }

        /// <summary>
        /// Double-checked locking: the outer null test skips the lock once the list exists. The
        /// inner test stops a thread that waited on the lock from building the list a second time.
        /// </summary>
        public static void InitSupportedSources(ConfigurationManager configManager, ContextManager contextManager)
        {
            if (_SupportedSources == null)
            {
                lock (InitLocker)
                {
                    if (_SupportedSources == null)
                    {
                        _SupportedSources = new List<SourceInitObjectWrapper>();
                        foreach (SourceDeviceInfo sdi in configManager.SupportedSources.Values)
                        {
                            SourceInitObjectWrapper sss = new SourceInitObjectWrapper(
                                new SourceInitObject(sdi.Key, hardwareApp.HARDWARE_APPLICATION_UI, sdi));
                            // Seeds each wrapper with whatever response the context manager
                            // already holds for it; the value goes through the
                            // CurrentHardwareResponse device check.
                            sss.CurrentHardwareResponse = contextManager.FindSource(sss.SourceInit);
                            _SupportedSources.Add(sss);
                        }
                    }
                }
            }
        }

        public int SourceID
        {
            get { return this.sourceInitObject.SourceInfo.Value; }

        }
        public SourceInitObject SourceInit
        {
            get { return this.sourceInitObject; }
        }

        public string Manufacture
        {
            get { return this.sourceInitObject.SourceInfo.Manufacture; }

        }

        public string Name
        {
            get { return this.sourceInitObject.SourceInfo.Model; }

        }
        public bool COMM
        {
            get { return this.sourceInitObject.COMM; }

        }
        public int CommPort
        {
            get { return this.sourceInitObject.CommPort; }
            set { this.sourceInitObject.CommPort = value; NotifyPropertyChanged("CommPort"); }
        }

        public bool SupportsCalmanDiscovery
        {
            get { return this.sourceInitObject.SupportsCalmanDiscovery; }
        }
        int _PlayerID;
        public int PlayerID
        {
            get { return _PlayerID; }
            set
            {
                int oldID;
                if (CurrentHardwareResponse != null)
                {
                    oldID = _CurrentHardwareResponse.PlayerID;
                }
                else
                {
                    oldID = _PlayerID;
                }
                // A change is applied when the new value differs from the cache, or when a
                // connected response's ID has drifted from the cache. Example: cache 2, response
                // 3, set to 2; oldID is 3, so 2 is pushed to the response and both notifications
                // fire.
                if (_PlayerID != value || oldID != _PlayerID)
                {
                    _PlayerID = value;
                    if (CurrentHardwareResponse != null)//We're connected currently;
                    {
                        CurrentHardwareResponse.PlayerID = value;
                    }
                    NotifyPropertyChanged("PlayerID");
                    // IsIR is read from the response, so it is notified alongside PlayerID.
                    NotifyPropertyChanged("IsIR");
                }

            }
        }

        public double Delay
        {
            get
            {
                // With no response, the delay comes from the init object. With a response, any
                // status except Error returns the response's delay.
                if (_CurrentHardwareResponse == null)
                {
                    return this.sourceInitObject.Delay;
                }
                else
                {
                    if (_CurrentHardwareResponse.Status != HardwareConnectionStatus.Error)
                    {
                        return _CurrentHardwareResponse.Delay;
                    }
                    else
                    {
                        return this.sourceInitObject.Delay;
                    }
                }
            }
            set
            {
                // The init object is written in every case. The response is written only when its
                // status is Connected.
                if (_CurrentHardwareResponse == null)
                {
                    this.sourceInitObject.Delay = value;
                }
                else
                {
                    if (_CurrentHardwareResponse.Status == HardwareConnectionStatus.Connected)
                    {
                        _CurrentHardwareResponse.Delay = value;
                    }
                    this.sourceInitObject.Delay = value;
                }
                NotifyPropertyChanged("Delay");
            }

        }

        public bool Socket
        {
            get { return this.sourceInitObject.Socket; }

        }

        public int SocketPort
        {
            get { return this.sourceInitObject.SocketPort; }

        }

        public string IP
        {
            get { return this.sourceInitObject.IP; }
            set { this.sourceInitObject.IP = value; NotifyPropertyChanged("IP"); }
        }

        public bool IR
        {
            get { return this.sourceInitObject.IR; }

        }

        public bool Addressable
        {
            get { return this.sourceInitObject.Addressable; }

        }

        public int CommGroup
        {
            get { return this.sourceInitObject.CommGroup; }

            set
            {
                if (this.sourceInitObject.CommGroup != value)
                {
                    this.sourceInitObject.CommGroup = value;
                    NotifyPropertyChanged("CommGroup");
                }
            }
        }

        public int CommID
        {
            get { return this.sourceInitObject.CommID; }
            set
            {
                if (this.sourceInitObject.CommID != value)
                {
                    this.sourceInitObject.CommID = value;
                    NotifyPropertyChanged("CommID");
                }
            }
        }

        public bool IsDVD
        {
            get { return sourceInitObject.DVD; }
        }

        public bool IsIR
        {
            get
            {
                if (CurrentHardwareResponse == null)
                {
                    return false;
                }
                return CurrentHardwareResponse.IsIR;
            }
        }

        public bool SyncCapable
        {
            get
            {
                return !string.IsNullOrEmpty(sourceInitObject.SourceInfo.Setup.Resync);
            }
        }

        public bool SyncReady
        {
            get
            {
                // True only with a Connected response and a non-empty Resync string in the source
                // setup, as checked by SyncCapable.
                return (_CurrentHardwareResponse != null && (_CurrentHardwareResponse.Status == HardwareConnectionStatus.Connected && SyncCapable));
            }
        }

        public string ResyncMessage
        {
            get { return sourceInitObject.SourceInfo.Setup.Resync; }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged only when a handler is attached. The name must match the property
        /// name exactly for bindings to refresh.
        /// </summary>
        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }
}
