using System;

namespace Cal.CalIO
{
    /// <summary>
    /// Data and options a report page shows; it has no devices.
    /// </summary>
    public class ReportContext : IContextInfo, IDisposable
    {
        internal ReportContext(IOptions options)
        {
            Options = options;
            Data = new CalData(options);
        }

        public IOptions Options { get; private set; }

        public CalData Data { get; private set; }

        public void ClearData()
        {
            Data.ClearData();
        }

        public XML_ContextData GetSerializedData()
        {
            return new XML_ContextData() { ContextOptions = Options.GetSerializedData(), ContextData = Data.GetSerializedData() };
        }

        public void RestoreSerializedData(XML_ContextData data, bool restoreOptions)
        {
            if (data == null)
            {
                return;
            }
            if (restoreOptions && data.ContextOptions != null)
            {
                Options.RestoreSerializedData(data.ContextOptions);
            }
            if (data.ContextData != null)
            {
                Data.RestoreSerializedData(data.ContextData);
            }
        }

        public void Dispose()
        {
        }
    }
}
