namespace Cal.CalIO
{
    /// <summary>
    /// A display that calibrates itself from measured points its driver is sent.
    /// </summary>
    public interface IDisplayDataReceiver
    {
        void ReceiveData(MeasureDataPoint[] points);
    }
}
