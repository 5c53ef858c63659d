using System;

namespace Cal.CalIO
{
    /// <summary>
    /// The cursor position a run's pattern list moved to.
    /// </summary>
    public class PatternCursorEventArgs : EventArgs
    {
        public PatternCursorEventArgs(int cursorPosition)
        {
            CursorPosition = cursorPosition;
        }

        public int CursorPosition { get; private set; }
    }
}
