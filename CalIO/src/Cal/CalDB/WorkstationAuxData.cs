using System.Xml.Serialization;
using Cal.CalIO;

namespace Cal.CalDB
{
    /// <summary>
    /// What a workstation keeps besides its fields: the targets its displays are matched to.
    /// </summary>
    public class WorkstationAuxData
    {
        public WorkstationAuxData()
        {
            Targets = new FullColorspaceTargets();
        }

        [XmlIgnore]
        public FullColorspaceTargets Targets { get; set; }

        /// <summary>
        /// The targets as stored, in the form of a saved target file: the gamut's white and
        /// primaries, its gamma and the luminance range. The luminances of the primaries and the
        /// secondaries are worked out again on reading.
        /// </summary>
        [XmlElement("Targets")]
        public FullColorspaceTargets_XML TargetsData
        {
            get
            {
                CalGamut gamut = Targets.Gamut;
                return new FullColorspaceTargets_XML()
                {
                    GamutName = gamut.GamutName,
                    White_x = gamut.White.x,
                    White_y = gamut.White.y,
                    Red_x = gamut.Red.x,
                    Red_y = gamut.Red.y,
                    Green_x = gamut.Green.x,
                    Green_y = gamut.Green.y,
                    Blue_x = gamut.Blue.x,
                    Blue_y = gamut.Blue.y,
                    GammaFormula = gamut.GammaFormula,
                    GammaExp = gamut.GammaExp,
                    MinY = Targets.MinY,
                    MaxY = Targets.MaxY
                };
            }
            set
            {
                CalGamut gamut = Targets.Gamut;
                gamut.GamutName = value.GamutName;
                gamut.White.SetAll(value.White_x, value.White_y);
                gamut.Red.SetAll(value.Red_x, value.Red_y);
                gamut.Green.SetAll(value.Green_x, value.Green_y);
                gamut.Blue.SetAll(value.Blue_x, value.Blue_y);
                gamut.GammaFormula = value.GammaFormula;
                gamut.GammaExp = value.GammaExp;
                gamut.CalculateYn = true;
                gamut.CalculateSecondaries = true;
                gamut.ProcessGamutUpdate();
                Targets.MinY = value.MinY;
                Targets.MaxY = value.MaxY;
            }
        }
    }
}
