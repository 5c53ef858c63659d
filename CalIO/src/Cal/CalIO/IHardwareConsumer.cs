using System.ComponentModel;

namespace Cal.CalIO
{
    /// <summary>
    /// Something that works with the connected devices under a set of options.
    /// </summary>
    public interface IHardwareConsumer : INotifyPropertyChanged
    {
        MeterHardwareResponse MeterResponse { get; }

        SourceHardwareResponse SourceResponse { get; }

        DisplayHardwareResponse DisplayResponse { get; }

        IOptions Options { get; }

        bool HardwareInIO { get; }
    }
}
