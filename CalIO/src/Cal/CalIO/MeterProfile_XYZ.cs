using System.Collections.Generic;

namespace Cal.CalIO
{
    /// <summary>
    /// A meter correction matrix: three rows of [row index, X, Y, Z factors]; the identity when
    /// initialised.
    /// </summary>
    public class MeterProfile_XYZ
    {
        public MeterProfile_XYZ()
        {
            Initialize();
        }

        public List<List<double>> Rows { get; set; }

        public void Initialize()
        {
            Rows = new List<List<double>>();
            for (int row = 0; row < 3; row++)
            {
                List<double> values = new List<double> { row, 0, 0, 0 };
                values[row + 1] = 1;
                Rows.Add(values);
            }
        }

        /// <summary>
        /// The corrected reading.
        /// </summary>
        public double[] Apply(double[] xyz)
        {
            double[] result = new double[3];
            for (int row = 0; row < 3; row++)
            {
                result[row] = Rows[row][1] * xyz[0] + Rows[row][2] * xyz[1] + Rows[row][3] * xyz[2];
            }
            return result;
        }
    }
}
