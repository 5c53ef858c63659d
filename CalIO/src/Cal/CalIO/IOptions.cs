using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Cal.CalIO
{
    /// <summary>
    /// The colour-space and pattern options a context measures under.
    /// </summary>
    public interface IOptions : INotifyPropertyChanged
    {
        event PropertyChangedEventHandler ColorSpacePropertyChanged;

        IUI_OptionsSource UI_Options { get; }

        bool Is8Bit { get; set; }

        bool IsVideoLevels { get; set; }

        int BlackLevel { get; }

        int WhiteLevel { get; }

        double GamutLevel { get; set; }

        ReadOnlyCollection<double> AvailableGamutLevels { get; }

        CalLevels SelectedGrayscaleLevels { get; set; }

        ReadOnlyCollection<CalLevels> AvailableGrayscaleLevels { get; }

        ReadOnlyCollection<CalLevels> AvailableGrayscaleTwoPoint { get; }

        CalGamut GamutCoordinates { get; set; }

        bool GamutUseNativeGamma { get; set; }

        bool UseMeasuredWhite { get; set; }

        bool UseMeasuredBlack { get; set; }

        XML_Options_Data GetSerializedData();

        void RestoreSerializedData(XML_Options_Data data);
    }
}
