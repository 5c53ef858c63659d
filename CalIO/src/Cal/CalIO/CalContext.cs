using System;
using System.ComponentModel;
using System.Drawing;

namespace Cal.CalIO
{
    /// <summary>
    /// The I/O scope of a page or tool: its options, its measured data, and the devices of the
    /// context manager it came from.
    /// </summary>
    public class CalContext : IContextInfo, IHardwareConsumer, IDisposable
    {
        private readonly ContextManager manager;
        private DisplayControls interactiveControls = new DisplayControls();
        private Color legendColor;
        private string name;
        private MeterHardwareResponse meterResponse;
        private SourceHardwareResponse sourceResponse;
        private DisplayHardwareResponse displayResponse;

        internal CalContext(ContextManager manager, IOptions options)
        {
            this.manager = manager;
            Options = options;
            Data = new CalData();
            manager.PropertyChanged += Manager_PropertyChanged;
            // The uniformity grid holds its positions from the start, so that a cell click can pick one.
            options.PropertyChanged += Options_PropertyChanged;
            CalDataPatterns.GetPoints(Data, RunType.Uniformity, options);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler InteractiveControlsChanged;

        public IOptions Options { get; private set; }

        public CalData Data { get; private set; }

        /// <summary>
        /// The manager's meter, unless one was set for this context.
        /// </summary>
        public MeterHardwareResponse MeterResponse
        {
            get { return meterResponse ?? manager.MeterResponse; }
            set
            {
                meterResponse = value;
                OnPropertyChanged("MeterResponse");
            }
        }

        /// <summary>
        /// The manager's source, unless one was set for this context.
        /// </summary>
        public SourceHardwareResponse SourceResponse
        {
            get { return sourceResponse ?? manager.SourceResponse; }
            set
            {
                sourceResponse = value;
                OnPropertyChanged("SourceResponse");
            }
        }

        /// <summary>
        /// The manager's display, unless one was set for this context.
        /// </summary>
        public DisplayHardwareResponse DisplayResponse
        {
            get { return displayResponse ?? manager.DisplayResponse; }
            set
            {
                displayResponse = value;
                OnPropertyChanged("DisplayResponse");
            }
        }

        /// <summary>
        /// Shows the last pattern again, for a source that lost it.
        /// </summary>
        public void SyncSource()
        {
            SourceHardwareResponse source = SourceResponse;
            SourcePattern specialty = source == null ? null : source.LastPattern as SourcePattern;
            if (specialty != null)
            {
                source.ShowSpecialtyPattern(specialty.Command);
            }
            else if (source != null && source.LastStimulus != null)
            {
                source.ShowStimulus(source.LastStimulus[0], source.LastStimulus[1], source.LastStimulus[2]);
            }
        }

        public bool HardwareInIO
        {
            get { return manager.HardwareInIO; }
        }

        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        public Color LegendColor
        {
            get { return legendColor; }
            set
            {
                legendColor = value;
                OnPropertyChanged("LegendColor");
            }
        }

        /// <summary>
        /// The display adjustments interactive charts of this context may drive.
        /// </summary>
        public DisplayControls InteractiveControls
        {
            get { return interactiveControls; }
            set
            {
                interactiveControls = value ?? new DisplayControls();
                OnPropertyChanged("InteractiveControls");
                EventHandler handler = InteractiveControlsChanged;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

        public void ClearData()
        {
            CalDataPatterns.Clear(Data);
            CalDataPatterns.GetPoints(Data, RunType.Uniformity, Options);
        }

        public XML_ContextData GetSerializedData()
        {
            return new XML_ContextData() { Name = Name, ContextOptions = Options.GetSerializedData(), ContextData = CalDataPatterns.Save(Data) };
        }

        public void RestoreSerializedData(XML_ContextData data, bool restoreOptions)
        {
            if (data == null)
            {
                return;
            }
            if (data.Name != null)
            {
                Name = data.Name;
            }
            CalDataPatterns.Restore(Data, Options, data, restoreOptions);
        }

        public void Dispose()
        {
            manager.PropertyChanged -= Manager_PropertyChanged;
            Options.PropertyChanged -= Options_PropertyChanged;
        }

        /// <summary>
        /// The uniformity grid follows the options' rows and columns.
        /// </summary>
        private void Options_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "UniformityRows" || e.PropertyName == "UniformityColumns")
            {
                CalDataPatterns.GetPoints(Data, RunType.Uniformity, Options);
            }
        }

        private void Manager_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "MeterResponse":
                case "SourceResponse":
                case "DisplayResponse":
                case "HardwareInIO":
                    OnPropertyChanged(e.PropertyName);
                    break;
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
