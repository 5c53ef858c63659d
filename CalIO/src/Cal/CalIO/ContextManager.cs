using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Cal.CalIO
{
    /// <summary>
    /// Hands out the I/O contexts and holds the connected devices they share: the meters (the
    /// first is the active one), the pattern source and the display, found through the hardware
    /// driver.
    /// </summary>
    public class ContextManager : INotifyPropertyChanged, IDisposable
    {
        private readonly List<CalContext> contexts = new List<CalContext>();
        private readonly List<DisplayHardwareResponse> displays = new List<DisplayHardwareResponse>();
        private IHardwareDriver driver;
        private MeterHardwareResponse meterResponse;
        private SourceHardwareResponse sourceResponse;
        private DisplayHardwareResponse displayResponse;
        private bool hardwareInIO;

        public ContextManager(IHardwareDriver driver, IUserInteraction prompt)
        {
            UserPrompt = prompt;
            // Devices are connected before the I/O handlers are hooked up.
            Connect(driver);
            // HardwareInIO follows IOManager's blocking I/O. These handlers stay on the IOManager
            // singleton.
            IOManager.Instance.BlockingIOStarting += delegate { HardwareInIO = true; };
            IOManager.Instance.BlockingIOEnding += delegate { HardwareInIO = false; };
        }

        /// <summary>
        /// Static: each new manager replaces the prompt for all users of the property.
        /// </summary>
        public static IUserInteraction UserPrompt { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<DisplayActivationRequestEventArgs> ActivateDisplayRequested;

        public event EventHandler<MeterIOEventArgs> StartMeterIO;

        public event EventHandler<MeterIOEventArgs> EndMeterIO;

        public event EventHandler<SourceIOEventArgs> StartSourceIO;

        public event EventHandler<SourceIOEventArgs> EndSourceIO;

        public event EventHandler StartDisplayIO;

        public event EventHandler EndDisplayIO;

        public MeterHardwareResponse[] ConnectedMeterResponses { get; private set; }

        public SourceHardwareResponse[] ConnectedSourceResponses { get; private set; }

        public MeterHardwareResponse MeterResponse
        {
            get { return meterResponse; }
            set { meterResponse = value; OnPropertyChanged("MeterResponse"); }
        }

        public SourceHardwareResponse SourceResponse
        {
            get { return sourceResponse; }
            set { sourceResponse = value; OnPropertyChanged("SourceResponse"); }
        }

        public DisplayHardwareResponse DisplayResponse
        {
            get { return displayResponse; }
            set { displayResponse = value; OnPropertyChanged("DisplayResponse"); }
        }

        public bool HardwareInIO
        {
            get { return hardwareInIO; }
            private set
            {
                // Raises only on a real change.
                if (hardwareInIO != value)
                {
                    hardwareInIO = value;
                    OnPropertyChanged("HardwareInIO");
                }
            }
        }

        /// <summary>
        /// Connects the devices the driver finds; a missing driver or device leaves a
        /// not-connected response.
        /// </summary>
        public void Connect(IHardwareDriver driver)
        {
            this.driver = driver;
            // With no driver or no meter, the response has no device. It still becomes
            // MeterResponse but is not listed as connected.
            MeterHardwareResponse meter = Track(new MeterHardwareResponse(driver == null ? null : driver.FindMeter()));
            ConnectedMeterResponses = meter.Status == HardwareConnectionStatus.Connected ? new[] { meter } : new MeterHardwareResponse[0];
            MeterResponse = meter;
            OnPropertyChanged("ConnectedMeterResponses");

            SourceHardwareResponse source = Track(new SourceHardwareResponse(driver == null ? null : driver.FindSource()));
            ConnectedSourceResponses = source.Status == HardwareConnectionStatus.Connected ? new[] { source } : new SourceHardwareResponse[0];
            SourceResponse = source;

            // A display goes into the list only when connected.
            DisplayResponse = Track(new DisplayHardwareResponse(driver == null ? null : driver.FindDisplay()));
            if (DisplayResponse.Status == HardwareConnectionStatus.Connected)
            {
                displays.Add(DisplayResponse);
            }
        }

        /// <summary>
        /// Connects the meter the init object names. A meter already connected answers with its
        /// connection; one the driver does not have answers not connected.
        /// </summary>
        public MeterHardwareResponse AddMeter(MeterInitObject init)
        {
            // A connected meter's XMLInit.Name is matched against the init object's MeterInfo.Key.
            MeterHardwareResponse response = ConnectedMeterResponses.FirstOrDefault(meter => meter.XMLInit.Name == init.MeterInfo.Key);
            if (response == null)
            {
                IMeterDevice device = driver == null ? null : driver.FindMeter();
                // The driver offers a single meter. A meter with another name gives a
                // not-connected response that is never listed.
                response = Track(new MeterHardwareResponse(device != null && device.Name == init.MeterInfo.Key ? device : null));
                if (response.Status == HardwareConnectionStatus.Connected)
                {
                    // MeterID is set only on a newly connected meter; an existing one keeps its
                    // own.
                    response.XMLInit.MeterID = init.MeterID;
                    ConnectedMeterResponses = ConnectedMeterResponses.Concat(new[] { response }).ToArray();
                    OnPropertyChanged("ConnectedMeterResponses");
                }
            }
            return response;
        }

        public void RemoveMeter(MeterHardwareResponse response)
        {
            ConnectedMeterResponses = ConnectedMeterResponses.Where(meter => meter != response).ToArray();
            OnPropertyChanged("ConnectedMeterResponses");
            if (MeterResponse == response)
            {
                // Falls back to the first meter left, else to a response with no device, so
                // MeterResponse is never null.
                MeterResponse = ConnectedMeterResponses.FirstOrDefault() ?? new MeterHardwareResponse(null);
            }
        }

        /// <summary>
        /// The meters found on the serial ports: the driver's meter, connected if it was not.
        /// </summary>
        public MeterHardwareResponse[] GetMetersSerial(int portMask, int baudRate)
        {
            return SearchMeters();
        }

        public MeterHardwareResponse[] GetMetersUSB()
        {
            return SearchMeters();
        }

        private MeterHardwareResponse[] SearchMeters()
        {
            IMeterDevice device = driver == null ? null : driver.FindMeter();
            if (device != null)
            {
                // A simulated meter gets the simulated ID; any other meter gets 1.
                int id = device.IsSimulated ? MeterDeviceInfo.SimulatedMeterID : 1;
                // AddMeter answers an already connected meter of that name, so repeated searches
                // do not add duplicates.
                AddMeter(new MeterInitObject(id, device.Serial, new MeterDeviceInfo(device.Name, id, "", device.Name)));
            }
            return ConnectedMeterResponses;
        }

        public SourceHardwareResponse AddSource(SourceInitObject init)
        {
            SourceHardwareResponse response = FindSource(init);
            if (response == null)
            {
                IPatternSourceDevice device = driver == null ? null : driver.FindSource();
                response = Track(new SourceHardwareResponse(device != null && device.Name == init.SourceKey ? device : null));
                if (response.Status == HardwareConnectionStatus.Connected)
                {
                    ConnectedSourceResponses = ConnectedSourceResponses.Concat(new[] { response }).ToArray();
                    OnPropertyChanged("ConnectedSourceResponses");
                }
            }
            // The init settings are applied to every answer: an existing, a new or a not-connected
            // response.
            response.DeviceInfo = init.SourceInfo;
            response.IsIR = init.IR;
            response.Delay = init.Delay;
            return response;
        }

        /// <summary>
        /// Stops a meter search still running. The driver's meters connect at once, so none is
        /// ever running.
        /// </summary>
        public void CancelMeterConnect()
        {
        }

        /// <summary>
        /// Stops a source connection still being made. The driver's sources connect at once, so
        /// none is ever pending.
        /// </summary>
        public void CancelSourceConnect()
        {
        }

        /// <summary>
        /// The connection of the source the init object names; null when it is not connected.
        /// </summary>
        public SourceHardwareResponse FindSource(SourceInitObject init)
        {
            // Responses without an XMLInit never match.
            return ConnectedSourceResponses.FirstOrDefault(source => source.XMLInit != null && source.XMLInit.SourceKey == init.SourceKey);
        }

        /// <summary>
        /// When the last source goes, the no-device response the manager falls back to takes its
        /// place in the list, so a removal never leaves the list empty.
        /// </summary>
        public void RemoveSource(SourceHardwareResponse response)
        {
            ConnectedSourceResponses = ConnectedSourceResponses.Where(source => source != response).ToArray();
            if (SourceResponse == response)
            {
                SourceResponse = ConnectedSourceResponses.FirstOrDefault() ?? new SourceHardwareResponse(null);
            }
            // Runs after the fallback above, so the list then holds exactly the current
            // SourceResponse.
            if (ConnectedSourceResponses.Length == 0)
            {
                ConnectedSourceResponses = new[] { SourceResponse };
            }
            OnPropertyChanged("ConnectedSourceResponses");
        }

        public DisplayHardwareResponse AddDisplay(DisplayInitObject init)
        {
            DisplayHardwareResponse response = FindDisplay(init);
            if (response == null)
            {
                IDisplayDevice device = driver == null ? null : driver.FindDisplay();
                response = Track(new DisplayHardwareResponse(device != null && device.Name == init.DisplayKey ? device : null));
                if (response.Status == HardwareConnectionStatus.Connected)
                {
                    displays.Add(response);
                }
            }
            return response;
        }

        /// <summary>
        /// The connection of the display the init object names; null when it is not connected.
        /// </summary>
        public DisplayHardwareResponse FindDisplay(DisplayInitObject init)
        {
            // The list holds only displays that connected.
            return displays.FirstOrDefault(display => display.XMLInit.DisplayKey == init.DisplayKey);
        }

        public void RemoveDisplay(DisplayHardwareResponse response)
        {
            displays.Remove(response);
            if (DisplayResponse == response)
            {
                // Falls back to the first display left, else to a response with no device.
                DisplayResponse = displays.FirstOrDefault() ?? new DisplayHardwareResponse(null);
            }
        }

        private MeterHardwareResponse Track(MeterHardwareResponse response)
        {
            // Meter I/O events exist only when there is a device. Each delegate reads the event
            // field when the read happens, so handlers added later are still called.
            if (response.Meter != null)
            {
                response.Meter.ReadStarting += delegate { Raise(StartMeterIO, new MeterIOEventArgs(response)); };
                response.Meter.ReadEnded += delegate { Raise(EndMeterIO, new MeterIOEventArgs(response)); };
            }
            return response;
        }

        private SourceHardwareResponse Track(SourceHardwareResponse response)
        {
            // Source and display responses are hooked up even without a device; their events come
            // from the response itself.
            response.PatternStarting += delegate { Raise(StartSourceIO, new SourceIOEventArgs(response)); };
            response.PatternShown += delegate { Raise(EndSourceIO, new SourceIOEventArgs(response)); };
            return response;
        }

        private DisplayHardwareResponse Track(DisplayHardwareResponse response)
        {
            response.ControlsSending += delegate { Raise(StartDisplayIO, EventArgs.Empty); };
            response.ControlsSent += delegate { Raise(EndDisplayIO, EventArgs.Empty); };
            return response;
        }

        private void Raise<T>(EventHandler<T> handler, T args)
        {
            if (handler != null)
            {
                handler(this, args);
            }
        }

        private void Raise(EventHandler handler, EventArgs args)
        {
            if (handler != null)
            {
                handler(this, args);
            }
        }

        public CalContext GetNewContext(IOptions options)
        {
            CalContext context = new CalContext(this, options);
            // The list is locked because contexts can be added and removed from different threads.
            lock (contexts)
            {
                contexts.Add(context);
            }
            return context;
        }

        public ReportContext GetNewReportContext(IOptions options)
        {
            // Report contexts are not listed, so Dispose does not remove them.
            return new ReportContext(options);
        }

        public ReportContext GetNewReportContext(IOptions options, XML_ContextData data)
        {
            ReportContext context = new ReportContext(options);
            context.RestoreSerializedData(data, true);
            return context;
        }

        /// <summary>
        /// Cancels the context's commands and lets it go.
        /// </summary>
        public void RemoveContext(CalContext context)
        {
            if (context == null)
            {
                return;
            }
            // The order matters: the context's commands are cancelled before it leaves the list
            // and is disposed.
            IOManager.Instance.Cancel(context);
            lock (contexts)
            {
                contexts.Remove(context);
            }
            context.Dispose();
        }

        /// <summary>
        /// Asks the application to activate a display that needs its own client licence.
        /// </summary>
        public void RequestDisplayActivation(CalDisplay display)
        {
            EventHandler<DisplayActivationRequestEventArgs> handler = ActivateDisplayRequested;
            if (handler != null)
            {
                handler(this, new DisplayActivationRequestEventArgs(display));
            }
        }

        /// <summary>
        /// Cancels and lets go every context still out.
        /// </summary>
        public void Dispose()
        {
            CalContext[] open;
            lock (contexts)
            {
                // Takes a copy under the lock, so RemoveContext can change the list while the loop
                // runs and no cancel or dispose happens inside the lock.
                open = contexts.ToArray();
            }
            foreach (CalContext context in open)
            {
                RemoveContext(context);
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
