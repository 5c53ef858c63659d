namespace Cal.CalIO
{
    /// <summary>
    /// Moves of a data set's pattern cursor.
    /// </summary>
    public enum PatternCursorMoveType
    {
        First,
        Last,
        Next,
        Previous
    }
}
