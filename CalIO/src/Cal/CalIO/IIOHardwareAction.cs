namespace Cal.CalIO
{
    /// <summary>
    /// Work done on the hardware, for a context or (null) for the devices themselves.
    /// </summary>
    public interface IIOHardwareAction
    {
        void Execute(CalContext context);
    }
}
