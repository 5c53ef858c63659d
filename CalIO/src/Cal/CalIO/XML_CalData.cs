using System.Collections.Generic;

namespace Cal.CalIO
{
    /// <summary>
    /// A context's measured data as saved.
    /// </summary>
    public class XML_CalData
    {
        public List<PatternReading> Readings = new List<PatternReading>();
    }
}
