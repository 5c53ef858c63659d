namespace Cal.CalIO
{
    /// <summary>
    /// A set of measured data with the options it was measured under.
    /// </summary>
    public interface IContextInfo : IHardwareConsumer, ChildCalibratorContext
    {
        void ClearData();

        XML_ContextData GetSerializedData();

        void RestoreSerializedData(XML_ContextData data, bool restoreOptions);
    }
}
