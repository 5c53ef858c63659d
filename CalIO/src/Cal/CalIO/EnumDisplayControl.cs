using System.Collections.Generic;
using System.Linq;

namespace Cal.CalIO
{
    /// <summary>
    /// A display control set to one of a list of named values.
    /// </summary>
    public class EnumDisplayControl : DynamicControl
    {
        private List<DisplayControlValue> availableValues;

        /// <summary>
        /// The range is the whole double range, so Value never clamps; the list of values is copied
        /// here.
        /// </summary>
        public EnumDisplayControl(string key, string displayName, string group, double defaultValue, IEnumerable<DisplayControlValue> values)
            : base(key, displayName, group, defaultValue, double.MinValue, double.MaxValue)
        {
            Type = DisplayControlTypes.Enum;
            availableValues = values.ToList();
        }

        public List<DisplayControlValue> AvailableValues
        {
            get { return availableValues; }
            // The setter keeps the given list as it is and always notifies, even when it is the
            // same list.
            set
            {
                availableValues = value;
                OnPropertyChanged("AvailableValues");
            }
        }
    }
}
