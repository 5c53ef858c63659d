// Stand-in for the WPF Toolkit charting library: an axis of categories, one equal slot for each distinct value of its series, in order of appearance.
using System.Collections.Generic;

namespace System.Windows.Controls.DataVisualization.Charting
{
    public class CategoryAxis : DisplayAxis
    {
        private readonly List<object> mCategories = new List<object>();

        internal override void Update()
        {
            mCategories.Clear();
            if (SeriesHost != null)
            {
                foreach (object value in SeriesHost.GetValues(this))
                {
                    if (value != null && !mCategories.Contains(value))
                        mCategories.Add(value);
                }
            }
        }

        internal override double? GetPlotPosition(object value, double length)
        {
            int index = mCategories.IndexOf(value);
            if (index < 0)
                return null;
            return (index + 0.5) * length / mCategories.Count;
        }

        internal override IEnumerable<KeyValuePair<double, string>> GetTicks(double length)
        {
            foreach (object category in mCategories)
                yield return new KeyValuePair<double, string>(GetPlotPosition(category, length).Value, category.ToString());
        }
    }
}
