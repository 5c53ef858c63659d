using System;
using System.Linq;

namespace Cal.CalIO
{
    /// <summary>
    /// A connected pattern source. While patterns are suppressed, nothing is sent to it.
    /// </summary>
    public class SourceHardwareResponse : HardwareResponse
    {
        private readonly IPatternSourceDevice device;
        private ISourcePattern lastPattern;

        public SourceHardwareResponse(IPatternSourceDevice device)
            : base(device == null ? null : device.Name, device == null || device.IsSimulated)
        {
            this.device = device;
            SpecialtyPatterns = device == null
                ? new SpecialtyPattern[0]
                : device.SpecialtyPatterns.Select(key => new SpecialtyPattern(key, key)).ToArray();
            if (device != null)
            {
                XMLInit = new XML_SourceInit() { Name = device.Name, SourceKey = device.Name };
                // The driver's source is the supported source number 1, until AddSource names it.
                DeviceInfo = new SourceDeviceInfo(device.Name, 1, "", device.Name);
            }
        }

        public XML_SourceInit XMLInit { get; private set; }

        /// <summary>
        /// The supported source this connection was made for.
        /// </summary>
        public SourceDeviceInfo DeviceInfo { get; set; }

        public event EventHandler PatternStarting;

        public event EventHandler PatternShown;

        public SpecialtyPattern[] SpecialtyPatterns { get; private set; }

        public bool SupressPatterns { get; set; }

        /// <summary>
        /// Milliseconds to wait after each pattern, for the display to settle.
        /// </summary>
        public double Delay { get; set; }

        /// <summary>
        /// Whether the source is a disc player driven by infrared.
        /// </summary>
        public bool IsIR { get; set; }

        /// <summary>
        /// The disc player the infrared commands are for.
        /// </summary>
        public int PlayerID { get; set; }

        /// <summary>
        /// Whether the source takes the ICC profile's patterns.
        /// </summary>
        public bool ICC_PatternsEnabled { get; set; }

        /// <summary>
        /// Whether the application drives the source (a manual source shows what the user picks).
        /// </summary>
        public bool IsAutomated
        {
            get { return device != null; }
        }

        /// <summary>
        /// The last colour sent, each channel from 0 to 1.
        /// </summary>
        public double[] LastStimulus { get; private set; }

        /// <summary>
        /// The pattern last shown, as 8-bit code values.
        /// </summary>
        public ISourcePattern LastPattern
        {
            get { return lastPattern; }
            private set
            {
                lastPattern = value;
                OnPropertyChanged("LastPattern");
            }
        }

        public void ShowStimulus(double red, double green, double blue)
        {
            LastStimulus = new[] { red, green, blue };
            LastPattern = new RGB_SourcePattern()
            {
                Is8Bit = true,
                Red = Utility.GetBitFromPercent(red * 100, true, false),
                Green = Utility.GetBitFromPercent(green * 100, true, false),
                Blue = Utility.GetBitFromPercent(blue * 100, true, false)
            };
            if (device != null && !SupressPatterns)
            {
                OnPattern(PatternStarting);
                device.ShowRGB(red, green, blue);
                if (Delay > 0)
                {
                    System.Threading.Thread.Sleep(TimeSpan.FromMilliseconds(Delay));
                }
                OnPattern(PatternShown);
            }
        }

        public void ShowSpecialtyPattern(string command)
        {
            if (device != null && !SupressPatterns)
            {
                OnPattern(PatternStarting);
                device.ShowSpecialtyPattern(command);
                LastPattern = new SourcePattern(command);
                OnPattern(PatternShown);
            }
        }

        private void OnPattern(EventHandler handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
            if (handler == PatternShown)
            {
                CalPatternSource.OnPatternRedrawRequest(this);
            }
        }
    }
}
