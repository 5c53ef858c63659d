using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Cal.CalIO
{
    /// <summary>
    /// The colour-space and pattern options a context measures under.
    /// </summary>
    public interface IOptions : IOptionsForIO, INotifyPropertyChanged
    {
        event PropertyChangedEventHandler ColorSpacePropertyChanged;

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

        /// <summary>
        /// The ambient light's luminance read with the meter (cd/m²).
        /// </summary>
        double AmbientOffset_Y { get; set; }

        /// <summary>
        /// The black luminance the grey targets start from (cd/m²).
        /// </summary>
        double BlackLevelTarget { get; set; }

        GammaFormulas GammaFormula { get; set; }

        double Gamma { get; set; }

        CustomGammaSpline CustomGamma { get; set; }

        /// <summary>
        /// A GammaExponentController for a power-law target; null for the other formulas.
        /// </summary>
        object GammaController { get; }

        double GamutWhitePoint_CCT { get; }

        SourceSaturationDescription SaturationLevels { get; set; }

        int UniformityRows { get; set; }

        int UniformityColumns { get; set; }

        CubeDescription_XML SelectedCubeDescription { get; set; }

        ICubeDescription SelectedCubeController { get; set; }

        List<CubeDescription_XML> AvailableCubeDescriptions { get; }

        /// <summary>
        /// Takes the gamut, gamma and luminance range of saved targets.
        /// </summary>
        void SetFromTargets(FullColorspaceTargets targets);

        /// <summary>
        /// Sets an option by name from text; false when there is no such option or the text
        /// does not convert.
        /// </summary>
        bool TrySetProperty(string name, string value);

        XML_Options_Data GetSerializedData();

        void RestoreSerializedData(XML_Options_Data data);
    }
}
