using System;

namespace Cal.CalIO
{
    /// <summary>
    /// Tells the on-screen pattern views that the source showed a new pattern.
    /// </summary>
    public static class CalPatternSource
    {
        public static event EventHandler PatternRedrawRequest;

        internal static void OnPatternRedrawRequest(object source)
        {
            EventHandler handler = PatternRedrawRequest;
            if (handler != null)
            {
                handler(source, EventArgs.Empty);
            }
        }
    }
}
