using System.ComponentModel;

namespace Cal.CalIO
{
    /// <summary>
    /// Something that works with the connected devices under a set of options.
    /// </summary>
    public interface IHardwareConsumer : INotifyPropertyChanged
    {
        MeterHardwareResponse MeterResponse { get; set; }

        SourceHardwareResponse SourceResponse { get; set; }

        DisplayHardwareResponse DisplayResponse { get; set; }

        IOptions Options { get; }

        bool HardwareInIO { get; }
    }
}
