using System;
using System.Linq;

namespace Cal.CalIO
{
    /// <summary>
    /// 3 × 3 matrix sums for colour conversions.
    /// </summary>
    internal static class Matrix3
    {
        /// <summary>
        /// The matrix whose columns are the given vectors.
        /// </summary>
        public static double[,] FromColumns(double[][] columns)
        {
            double[,] m = new double[3, 3];
            for (int row = 0; row < 3; row++)
            {
                for (int column = 0; column < 3; column++)
                {
                    // Each entry of columns is one vector, placed as a column.
                    m[row, column] = columns[column][row];
                }
            }
            return m;
        }

        public static double[,] Invert(double[,] m)
        {
            double det = m[0, 0] * (m[1, 1] * m[2, 2] - m[1, 2] * m[2, 1])
                - m[0, 1] * (m[1, 0] * m[2, 2] - m[1, 2] * m[2, 0])
                + m[0, 2] * (m[1, 0] * m[2, 1] - m[1, 1] * m[2, 0]);
            // The threshold is absolute, so whether a matrix is rejected depends on the scale of
            // its entries.
            if (Math.Abs(det) < 1e-12)
            {
                throw new InvalidOperationException("The primaries do not span a colour space.");
            }
            double[,] inverse = new double[3, 3];
            for (int row = 0; row < 3; row++)
            {
                for (int column = 0; column < 3; column++)
                {
                    // The cyclic indices give each cofactor with its sign built in. Reading row
                    // and column swapped gives the adjugate, which divided by det is the inverse.
                    int r1 = (column + 1) % 3, r2 = (column + 2) % 3, c1 = (row + 1) % 3, c2 = (row + 2) % 3;
                    inverse[row, column] = (m[r1, c1] * m[r2, c2] - m[r1, c2] * m[r2, c1]) / det;
                }
            }
            return inverse;
        }

        public static double[,] Multiply(double[,] a, double[,] b)
        {
            double[,] product = new double[3, 3];
            for (int row = 0; row < 3; row++)
            {
                for (int column = 0; column < 3; column++)
                {
                    product[row, column] = a[row, 0] * b[0, column] + a[row, 1] * b[1, column] + a[row, 2] * b[2, column];
                }
            }
            return product;
        }

        public static double[] Multiply(double[,] m, double[] v)
        {
            // m × v; v needs at least three entries.
            return Enumerable.Range(0, 3).Select(row => m[row, 0] * v[0] + m[row, 1] * v[1] + m[row, 2] * v[2]).ToArray();
        }
    }
}
