using System.Collections;

namespace Cal.CalIO
{
    /// <summary>
    /// Which display adjustments an interactive chart may drive: the grey levels with a 1D LUT
    /// point (bit i for level i), the channels of those points and the colour management kinds.
    /// </summary>
    public class DisplayControls
    {
        public DisplayControls()
        {
            Gamma = new BitArray(256);
            WhiteGammaMode = WhiteGammaAdjMode.NoMode;
            GamutCoords = CMS_ControlType.None;
            GamutLumininace = CMS_ControlType.None;
        }

        public BitArray Gamma { get; set; }

        public bool GammaRed { get; set; }

        public bool GammaGreen { get; set; }

        public bool GammaBlue { get; set; }

        public WhiteGammaAdjMode WhiteGammaMode { get; set; }

        public CMS_ControlType GamutCoords { get; set; }

        public CMS_ControlType GamutLumininace { get; set; }
    }
}
