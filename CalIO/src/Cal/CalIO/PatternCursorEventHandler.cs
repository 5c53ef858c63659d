namespace Cal.CalIO
{
    /// <summary>
    /// Handles a move of a run's pattern cursor.
    /// </summary>
    public delegate void PatternCursorEventHandler(object sender, PatternCursorEventArgs e);
}
