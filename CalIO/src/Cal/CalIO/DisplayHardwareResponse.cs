using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using CalAppPlatform;

namespace Cal.CalIO
{
    /// <summary>
    /// A connected display: its controls, LUTs and colour management, and the grey levels it is
    /// adjusted at. Control changes reach the device when a display update is sent.
    /// </summary>
    public class DisplayHardwareResponse : HardwareResponse
    {
        private readonly IDisplayDevice device;
        private DatapointSetDescription dataPoints;
        private string outputPath;
        private int memoryID;

        public DisplayHardwareResponse(IDisplayDevice device)
            : base(device == null ? null : device.Name, device == null || device.IsSimulated)
        {
            this.device = device;
            AvailableControls = device == null ? new DynamicControl[0] : device.GetControls();
            BitArray ends = new BitArray(256);
            ends[0] = true;
            ends[255] = true;
            DataPointsAvailable = new DatapointSetDescription[] { new DatapointSetDescription("2_POINT", ends) };
            dataPoints = DataPointsAvailable[0];
            ActiveGrayscaleLUT = new GrayscaleLUT(new GrayscaleLUTPoint[0], false, true);
            Cube_LUT = new CubeLUT_Control(new int[0]);
            CMS = new CMS_Controls(CMS_ControlTypes.None);
            CMS_StepSize = 1;
            CMS_NativeStepSize = 1;
            LuminanceKey = "Contrast";
            if (device != null)
            {
                XMLInit = new XML_DisplayInit() { Name = device.Name, DisplayKey = device.Name };
            }
        }

        public XML_DisplayInit XMLInit { get; private set; }

        /// <summary>
        /// The format the display's 3D LUT is written in at OutputPath.
        /// </summary>
        public CubeFormat SelectedCubeFormat { get; set; } = ConfigurationManager.InputCubeFormats[0];

        /// <summary>
        /// Sets the 3D LUT's points from a cube table ("LUT_3D_SIZE n", then n³ lines of red,
        /// green and blue from 0 to 1, red changing fastest) of the LUT's own size.
        /// </summary>
        public void LoadLUT_FromFile(string path)
        {
            string[] rows = File.ReadAllLines(path).Select(line => line.Trim()).Where(line => line.Length > 0 && !line.StartsWith("#")).ToArray();
            string sizeRow = rows.FirstOrDefault(row => row.StartsWith("LUT_3D_SIZE"));
            ushort[] axis = Cube_LUT.AvailableIndexes;
            if (sizeRow == null || int.Parse(sizeRow.Substring("LUT_3D_SIZE".Length).Trim(), CultureInfo.InvariantCulture) != axis.Length)
            {
                throw new InvalidDataException(path + " is not a cube table of " + axis.Length + " points an axis.");
            }
            double top = axis.Length == 0 ? 0 : axis.Max();
            double[][] values = rows.Where(row => row.Length > 0 && (char.IsDigit(row[0]) || row[0] == '-' || row[0] == '.'))
                .Select(row => row.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Select(value => double.Parse(value, CultureInfo.InvariantCulture)).ToArray())
                .ToArray();
            int position = 0;
            foreach (ushort blue in axis)
            {
                foreach (ushort green in axis)
                {
                    foreach (ushort red in axis)
                    {
                        CubeLUT_Point point = Cube_LUT.LUT[ColorspacePublic.EncodeRGB_Index(red, green, blue)];
                        point.Red = values[position][0] * top;
                        point.Green = values[position][1] * top;
                        point.Blue = values[position][2] * top;
                        position++;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the 3D LUT from the cube table an automatic calibration left in its log.
        /// </summary>
        public void LoadLUT_FromLog(string path)
        {
            LoadLUT_FromFile(path);
        }

        public event EventHandler ControlsSending;

        public event EventHandler ControlsSent;

        /// <summary>
        /// Whether this connection is to the supported display the info describes.
        /// </summary>
        public bool BasedOnDeviceInfo(DisplayDeviceInfo info)
        {
            return XMLInit != null && info != null && XMLInit.DisplayKey == info.Key;
        }

        public DynamicControl[] AvailableControls { get; private set; }

        /// <summary>
        /// The display's memories (picture presets); the driver's displays keep none.
        /// </summary>
        public List<MemorySetting> MemoriesAvailable
        {
            get { return new List<MemorySetting>(); }
        }

        /// <summary>
        /// Asks the display for its memories again.
        /// </summary>
        public void ForceMemoriesAvailableGet()
        {
            OnPropertyChanged("MemoriesAvailable");
        }

        /// <summary>
        /// The key of the control that sets the white luminance.
        /// </summary>
        public string LuminanceKey { get; private set; }

        public DatapointSetDescription[] DataPointsAvailable { get; private set; }

        public DatapointSetDescription DataPoints
        {
            get { return dataPoints; }
            set
            {
                dataPoints = value;
                OnPropertyChanged("DataPoints");
            }
        }

        public GrayscaleLUT ActiveGrayscaleLUT { get; private set; }

        public CubeLUT_Control Cube_LUT { get; private set; }

        public CMS_Controls CMS { get; private set; }

        public double CMS_StepSize { get; private set; }

        public double CMS_NativeStepSize { get; private set; }

        public bool HasICC
        {
            get { return device != null && device.HasICC; }
        }

        public bool SupportsVirutalLut
        {
            get { return false; }
        }

        /// <summary>
        /// A simulated cube is written to OutputPath instead of the display.
        /// </summary>
        public bool IsSimulated_Cube
        {
            get { return false; }
        }

        public bool IsFastUpdate
        {
            get { return AvailableControls.All(control => control.IsFastUpdate); }
        }

        public string OutputPath
        {
            get { return outputPath; }
            set
            {
                outputPath = value;
                OnPropertyChanged("OutputPath");
                OnPropertyChanged("OutputPathIsValid");
            }
        }

        public bool OutputPathIsValid
        {
            get
            {
                if (string.IsNullOrWhiteSpace(outputPath))
                {
                    return false;
                }
                string folder = Path.GetDirectoryName(Path.GetFullPath(outputPath));
                return Directory.Exists(folder);
            }
        }

        public int MemoryID
        {
            get { return memoryID; }
            set
            {
                memoryID = value;
                OnPropertyChanged("MemoryID");
            }
        }

        /// <summary>
        /// Sends the changed controls to the display.
        /// </summary>
        public void SendControls()
        {
            if (ControlsSending != null)
            {
                ControlsSending(this, EventArgs.Empty);
            }
            foreach (DynamicControl control in AvailableControls.Where(control => (bool)control.IsDirty))
            {
                device.SetControl(control.Key, control.Value);
                control.IsDirty = false;
            }
            if (ControlsSent != null)
            {
                ControlsSent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Sends measured points to a display that takes them; other displays take none.
        /// </summary>
        public void ReceiveData(MeasureDataPoint[] points)
        {
            IDisplayDataReceiver receiver = device as IDisplayDataReceiver;
            if (receiver != null)
            {
                receiver.ReceiveData(points);
            }
            else
            {
                AppLogger.WriteDebugMessage(UI_IO_DebugDevice.AutoCal, DisplayName + " takes no measured data.");
            }
        }

        /// <summary>
        /// Resets a group of the display's controls ("1D", "CMS", "3D", "Picture", "ICC"; null for all)
        /// and reads the values back.
        /// </summary>
        public void Reset(string group)
        {
            device.Reset(group);
            InitDisplay();
            if (group == null || group == "CMS")
            {
                foreach (CMS_ControlNode node in CMS.AllControls)
                {
                    node.Reset();
                }
            }
        }

        /// <summary>
        /// Reads the display's control values back.
        /// </summary>
        public void InitDisplay()
        {
            foreach (DynamicControl read in device.GetControls())
            {
                DynamicControl control = AvailableControls.FirstOrDefault(c => c.Key == read.Key);
                if (control != null)
                {
                    control.Value = read.Value;
                    control.IsDirty = false;
                }
            }
        }
    }
}
