using System;
using System.ComponentModel;

namespace Cal.CalIO
{
    /// <summary>
    /// Data and options a report page shows; it has no devices.
    /// </summary>
    public class ReportContext : IContextInfo, IDisposable
    {
        /// <summary>
        /// Data starts empty; a report gets its data through RestoreSerializedData.
        /// </summary>
        internal ReportContext(IOptions options)
        {
            Options = options;
            Data = new CalData();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public IOptions Options { get; private set; }

        public MeterHardwareResponse MeterResponse
        {
            // The device getters always return null. The setters throw, so a report can never be
            // given a device.
            get { return null; }
            set { throw new NotSupportedException("A report has no devices."); }
        }

        public SourceHardwareResponse SourceResponse
        {
            get { return null; }
            set { throw new NotSupportedException("A report has no devices."); }
        }

        public DisplayHardwareResponse DisplayResponse
        {
            get { return null; }
            set { throw new NotSupportedException("A report has no devices."); }
        }

        /// <summary>
        /// Always false, since a report holds no hardware.
        /// </summary>
        public bool HardwareInIO
        {
            get { return false; }
        }

        public CalData Data { get; private set; }

        public void ClearData()
        {
            CalDataPatterns.Clear(Data);
        }

        public XML_ContextData GetSerializedData()
        {
            // Saves the options and the data together so a restore can bring back either.
            return new XML_ContextData() { ContextOptions = Options.GetSerializedData(), ContextData = CalDataPatterns.Save(Data) };
        }

        public void RestoreSerializedData(XML_ContextData data, bool restoreOptions)
        {
            // Null data leaves the current data and options as they are.
            if (data != null)
            {
                CalDataPatterns.Restore(Data, Options, data, restoreOptions);
            }
        }

        /// <summary>
        /// Nothing to release; present for IDisposable.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
