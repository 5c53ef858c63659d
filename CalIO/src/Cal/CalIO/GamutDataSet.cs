using System.Linq;

namespace Cal.CalIO
{
    /// <summary>
    /// The measurements of a gamut run, found by colour.
    /// </summary>
    public class GamutDataSet : XYZ_CalDataSet
    {
        public GamutDataSet(RunType runType)
            : base(runType)
        {
        }

        public MeasureDataPoint GetSingleMeasure(GamutColor color)
        {
            return Measurements.OfType<GamutMeasureDataPoint>().FirstOrDefault(p => p.Color == color);
        }

        /// <summary>
        /// An index is read as a gamut colour; it finds nothing when no point has that colour.
        /// </summary>
        public override MeasureDataPoint GetSingleMeasure(int index)
        {
            return GetSingleMeasure((GamutColor)index);
        }
    }
}
