using System;

namespace Cal.CalIO
{
    /// <summary>
    /// A named correction of a meter's readings, made in one meter mode.
    /// </summary>
    public class MeterProfile
    {
        public MeterProfile(string name, MeterMode modeUsed, bool isPassive)
        {
            Name = name;
            ModeUsed = modeUsed;
            IsPassive = isPassive;
            Matrix = new MeterProfile_XYZ();
        }

        public string Name { get; private set; }

        public MeterMode ModeUsed { get; set; }

        /// <summary>
        /// A passive profile leaves the readings as they are.
        /// </summary>
        public bool IsPassive { get; private set; }

        public MeterProfile_XYZ Matrix { get; private set; }

        /// <summary>
        /// Takes a mode for the profile; a passive profile keeps its own, and null is refused.
        /// </summary>
        public bool SetModeUsed(MeterMode mode)
        {
            if (mode == null || IsPassive)
            {
                return false;
            }
            ModeUsed = mode;
            return true;
        }

        /// <summary>
        /// The matrix that turns the target meter's readings of red, green and blue (gamut data)
        /// into the reference meter's: reference × target⁻¹, with XYZ of each primary as a column.
        /// </summary>
        public void CreateMatrixFromMeasures(CalData reference, CalData target, MeterMode mode)
        {
            double[,] correction = Matrix3.Multiply(Primaries(reference), Matrix3.Invert(Primaries(target)));
            Matrix.Initialize();
            for (int row = 0; row < 3; row++)
            {
                for (int column = 0; column < 3; column++)
                {
                    Matrix.Rows[row][column + 1] = correction[row, column];
                }
            }
            ModeUsed = mode;
        }

        private static double[,] Primaries(CalData data)
        {
            double[][] xyz = new double[3][];
            GamutColor[] colors = { GamutColor.Red, GamutColor.Green, GamutColor.Blue };
            for (int column = 0; column < 3; column++)
            {
                xyz[column] = CalDataPatterns.AbsoluteXYZ(data.GamutData.GetSingleMeasure(colors[column]));
                if (xyz[column] == null)
                {
                    throw new InvalidOperationException("The " + colors[column] + " primary has not been measured.");
                }
            }
            return Matrix3.FromColumns(xyz);
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
