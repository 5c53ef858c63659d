using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Cal.CalIO
{
    /// <summary>
    /// Hands out the I/O contexts and holds the connected devices they share: the meters (the
    /// first is the active one), the pattern source and the display, found through the hardware
    /// driver.
    /// </summary>
    public class ContextManager : INotifyPropertyChanged
    {
        private readonly List<CalContext> contexts = new List<CalContext>();
        private MeterHardwareResponse meterResponse;
        private SourceHardwareResponse sourceResponse;
        private DisplayHardwareResponse displayResponse;
        private bool hardwareInIO;

        public ContextManager(IHardwareDriver driver, IUserInteraction prompt)
        {
            UserPrompt = prompt;
            Connect(driver);
            IOManager.Instance.BlockingIOStarting += delegate { HardwareInIO = true; };
            IOManager.Instance.BlockingIOEnding += delegate { HardwareInIO = false; };
        }

        public static IUserInteraction UserPrompt { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<DisplayActivationRequestEventArgs> ActivateDisplayRequested;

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
            MeterHardwareResponse meter = new MeterHardwareResponse(driver == null ? null : driver.FindMeter());
            ConnectedMeterResponses = meter.Status == HardwareConnectionStatus.Connected ? new[] { meter } : new MeterHardwareResponse[0];
            MeterResponse = meter;
            OnPropertyChanged("ConnectedMeterResponses");

            SourceHardwareResponse source = new SourceHardwareResponse(driver == null ? null : driver.FindSource());
            ConnectedSourceResponses = source.Status == HardwareConnectionStatus.Connected ? new[] { source } : new SourceHardwareResponse[0];
            SourceResponse = source;

            DisplayResponse = new DisplayHardwareResponse(driver == null ? null : driver.FindDisplay());
        }

        public CalContext GetNewContext(IOptions options)
        {
            CalContext context = new CalContext(this, options);
            lock (contexts)
            {
                contexts.Add(context);
            }
            return context;
        }

        public ReportContext GetNewReportContext(IOptions options)
        {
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
