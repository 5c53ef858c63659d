using System.Linq;
using System.Reflection;

namespace Cal.CalIO
{
    /// <summary>
    /// A measurement at one position of a uniformity grid.
    /// </summary>
    public class UniformityDataPoint : MeasureDataPoint
    {
        private static PropertyInfo[] _ColorspaceProperties;

        public UniformityDataPoint(int row, int column, ulong index, int patternIndex, string label, double redStimulus, double greenStimulus, double blueStimulus)
            : base(index, patternIndex, label, redStimulus, greenStimulus, blueStimulus)
        {
            Row = row;
            Column = column;
        }

        public int Row { get; private set; }

        public int Column { get; private set; }

        /// <summary>
        /// Hides the base list. It is built once, on first use, from every public double instance
        /// property, inherited ones included. Row and Column are int, so they are left out. Two
        /// threads may both build it, with the same result.
        /// </summary>
        public new static PropertyInfo[] ColorspaceProperties
        {
            get
            {
                if (_ColorspaceProperties == null)
                    _ColorspaceProperties = typeof(UniformityDataPoint).GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.PropertyType == typeof(double)).ToArray();
                return _ColorspaceProperties;
            }
        }
    }
}
