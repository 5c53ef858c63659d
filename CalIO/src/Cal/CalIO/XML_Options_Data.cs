using System.Collections.Generic;

namespace Cal.CalIO
{
    /// <summary>
    /// Options as saved: the values set on the options themselves, by property name, as text.
    /// </summary>
    public class XML_Options_Data
    {
        public string Name;

        public List<XML_OptionValue> Values = new List<XML_OptionValue>();
    }
}
