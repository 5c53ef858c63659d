// Stand-in for the WPF Toolkit charting library: a position on an axis with its unit.
namespace System.Windows.Controls.DataVisualization
{
    public struct UnitValue
    {
        public UnitValue(double value, Unit unit)
            : this()
        {
            Value = value;
            Unit = unit;
        }

        public double Value { get; private set; }

        public Unit Unit { get; private set; }
    }
}
