namespace Cal.CalIO
{
    public class SourceInitObject : HardwareInitObject
    {
        public SourceInitObject(string sourceKey, hardwareApp application, SourceDeviceInfo sourceInfo)
        {
            SourceKey = sourceKey;
            Application = application;
            SourceInfo = sourceInfo;
        }

        public string SourceKey { get; private set; }

        public hardwareApp Application { get; private set; }

        public SourceDeviceInfo SourceInfo { get; private set; }
    }
}
