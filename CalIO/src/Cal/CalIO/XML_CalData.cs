using System.Collections.Generic;

namespace Cal.CalIO
{
    /// <summary>
    /// A context's measured points as saved.
    /// </summary>
    public class XML_CalData
    {
        public List<XML_MeasurePoint> Points = new List<XML_MeasurePoint>();
    }
}
