namespace CalMAN_Workflow
{
    /// <summary>
    /// Indicates the lock state of the property
    /// </summary>
    public interface ILockerProperty
    {
        /// <summary>
        /// Gets or sets whether the property is locked
        /// </summary>
        bool IsLocked { get; set; }
    }
}
