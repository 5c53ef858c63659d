using System;
using System.Linq;

namespace Cal.CalIO
{
    /// <summary>
    /// The measurements of a gamut run, found by colour.
    /// </summary>
    public class GamutDataSet : XYZ_CalDataSet
    {
        public GamutDataSet(RunType runType)
            : base(runType, new GamutCollection())
        {
        }

        /// <summary>
        /// Raised when the points are given a new target gamut.
        /// </summary>
        public event EventHandler TargetGamutChanged;

        public void SetTargetGamut(CalGamut gamut)
        {
            foreach (MeasureDataPoint point in Measurements)
                point.TargetGamut = gamut;
            EventHandler handler = TargetGamutChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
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
