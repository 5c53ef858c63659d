namespace Cal.CalIO
{
    /// <summary>
    /// A display with controls, as its driver offers it.
    /// </summary>
    public interface IDisplayDevice
    {
        string Name { get; }

        bool IsSimulated { get; }

        /// <summary>
        /// Whether the display takes an ICC profile.
        /// </summary>
        bool HasICC { get; }

        /// <summary>
        /// The controls with their current values.
        /// </summary>
        DynamicControl[] GetControls();

        void SetControl(string key, double value);

        /// <summary>
        /// Sets the controls of a group ("1D", "CMS", "3D", "Picture", "ICC", or null for all) back to
        /// their defaults.
        /// </summary>
        void Reset(string group);
    }
}
