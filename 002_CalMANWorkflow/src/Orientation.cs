namespace CalMAN_Workflow
{
    /// <summary>
    /// Exposes composite and document orientation modes
    /// </summary>
    public enum Orientation
    {
        /// <summary>
        /// Sets the orientation to Landscape
        /// </summary>
        Horizontal,

        /// <summary>
        /// Sets the orientation to Portrait
        /// </summary>
        Vertical
    }
}
