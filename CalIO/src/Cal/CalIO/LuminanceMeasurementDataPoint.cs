using System;

namespace Cal.CalIO
{
    /// <summary>
    /// A grayscale step judged against the DICOM grayscale standard display function: JND indexes
    /// of the measured and target luminance, the JNDs gained from the previous step, and the
    /// average JNDs per digital driving level (DDL) from the first step, with their tolerances.
    /// </summary>
    public class LuminanceMeasurementDataPoint : MeasureDataPoint
    {
        public LuminanceMeasurementDataPoint(int drivingLevel, ulong index, int patternIndex, string label, double stimulus)
            : base(index, patternIndex, label, stimulus, stimulus, stimulus)
        {
            DrivingLevel = drivingLevel;
        }

        public int DrivingLevel { get; private set; }

        /// <summary>
        /// The step before this one, and the first step of the ramp; set by the data set.
        /// </summary>
        public LuminanceMeasurementDataPoint Previous { get; set; }

        public LuminanceMeasurementDataPoint First { get; set; }

        public double JND { get { return Formulas.JndIndex(Y); } }

        public double Target_JND { get { return Formulas.JndIndex(Target_Unit_Y); } }

        public double Delta_JND { get { return Previous == null ? 0 : JND - Previous.JND; } }

        public double Delta_GSDF { get { return Delta_JND; } }

        /// <summary>
        /// The JNDs the standard display function asks for from the previous step to this one.
        /// </summary>
        public double Target_GSDF { get { return Previous == null ? 0 : Target_JND - Previous.Target_JND; } }

        public double Target_GSDF_p10 { get { return Target_GSDF * 1.1; } }

        public double Target_GSDF_n10 { get { return Target_GSDF * 0.9; } }

        public double Target_GSDF_p20 { get { return Target_GSDF * 1.2; } }

        public double Target_GSDF_n20 { get { return Target_GSDF * 0.8; } }

        public double AVG_JNDperDDL { get { return PerLevel(JND, First == null ? 0 : First.JND); } }

        public double Target_AVG_JNDperDDL { get { return PerLevel(Target_JND, First == null ? 0 : First.Target_JND); } }

        public double Target_AVG_JNDperDDL_p2 { get { return Target_AVG_JNDperDDL * 1.02; } }

        public double Target_AVG_JNDperDDL_n2 { get { return Target_AVG_JNDperDDL * 0.98; } }

        private double PerLevel(double value, double firstValue)
        {
            int levels = First == null ? 0 : DrivingLevel - First.DrivingLevel;
            return levels == 0 ? 0 : (value - firstValue) / Math.Abs(levels);
        }
    }
}
