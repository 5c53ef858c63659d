using System.Globalization;
using System.Text;

namespace Cal.CalIO
{
    /// <summary>
    /// The colour file a chart display is checked against: the target primaries and white, the
    /// gamma and the luminance range, one "name x y Y" line per colour.
    /// </summary>
    public static class ECDIS_Export
    {
        public static string GetECDIS_File(CalGamut gamut, object gammaController, double minY, double maxY)
        {
            StringBuilder text = new StringBuilder();
            GammaExponentController exponent = gammaController as GammaExponentController;
            text.AppendLine("GAMUT " + gamut.GamutName);
            text.AppendLine("GAMMA " + (exponent == null ? (gamut.GammaFormula ?? GammaFormulas.Power).ToString() : exponent.Exponent.ToString("0.00", CultureInfo.InvariantCulture)));
            text.AppendLine("MIN_Y " + minY.ToString("0.0000", CultureInfo.InvariantCulture));
            text.AppendLine("MAX_Y " + maxY.ToString("0.0000", CultureInfo.InvariantCulture));
            foreach (GamutColor color in new[] { GamutColor.White, GamutColor.Red, GamutColor.Green, GamutColor.Blue })
            {
                SingleColorTarget target = gamut.GetColorInfo(color);
                text.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0} {1:0.0000} {2:0.0000} {3:0.0000}", color, target.x, target.y, target.Yn * maxY));
            }
            return text.ToString();
        }
    }
}
