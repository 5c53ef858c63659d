using System.Collections.Generic;
using System.Linq;

namespace Cal.CalIO
{
    /// <summary>
    /// A data set of X, Y, Z measurements with its luminance range.
    /// </summary>
    public class XYZ_CalDataSet : CalDataSet, IFilterableDataset
    {
        public XYZ_CalDataSet(RunType runType)
            : base(runType)
        {
        }

        protected XYZ_CalDataSet(RunType runType, MeasureCollection measurements)
            : base(runType, measurements)
        {
        }

        /// <summary>
        /// Lowest Y among the set points, or 0 when no point is set, so an empty set doesn't throw.
        /// </summary>
        public double Y_Min
        {
            get { return SetPoints().Select(p => p.Y).DefaultIfEmpty(0).Min(); }
        }

        public double Y_Max
        {
            get { return SetPoints().Select(p => p.Y).DefaultIfEmpty(0).Max(); }
        }

        /// <summary>
        /// Keeps only points with a stimulus above 0. ToList takes a snapshot, so later changes to
        /// Measurements don't show here.
        /// </summary>
        public IEnumerable<MeasureDataPoint> Measurements_NoBlack
        {
            get { return Measurements.Where(p => p.StimulusPercent > 0).ToList(); }
        }

        /// <summary>
        /// Shows only the points of one colour's ramp: the points whose stimulus drives exactly
        /// that colour's channels, equally.
        /// </summary>
        public void SetToRamp(GamutColor color)
        {
            // Secondaries and white drive several channels: yellow is red plus green, cyan is
            // green plus blue, magenta is red plus blue. A colour not listed wants no channel, so
            // only black points pass.
            bool red = color == GamutColor.Red || color == GamutColor.Magenta || color == GamutColor.Yellow || color == GamutColor.White;
            bool green = color == GamutColor.Green || color == GamutColor.Cyan || color == GamutColor.Yellow || color == GamutColor.White;
            bool blue = color == GamutColor.Blue || color == GamutColor.Cyan || color == GamutColor.Magenta || color == GamutColor.White;
            FilteredPoints = Measurements.Where(p => OnRamp(p, red, green, blue)).ToList();
        }

        private static bool OnRamp(MeasureDataPoint point, bool red, bool green, bool blue)
        {
            double[] drive = { point.Red_StimulusPercent, point.Green_StimulusPercent, point.Blue_StimulusPercent };
            bool[] wanted = { red, green, blue };
            double level = point.StimulusPercent;
            for (int i = 0; i < 3; i++)
            {
                // A wanted channel must equal the point's overall stimulus and every other channel
                // must be zero, compared exactly. For Yellow at stimulus 50, 50/50/0 passes and
                // 50/50/10 fails. A black point, 0/0/0 at 0, is on every ramp.
                if (wanted[i] ? drive[i] != level : drive[i] != 0)
                    return false;
            }
            return true;
        }

        private IEnumerable<MeasureDataPoint> SetPoints()
        {
            return Measurements.Where(p => p.IsSet);
        }
    }
}
