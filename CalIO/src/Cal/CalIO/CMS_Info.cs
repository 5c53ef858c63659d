namespace Cal.CalIO
{
    /// <summary>
    /// Holds the HSL description of a display's CMS.
    /// </summary>
    public class CMS_Info
    {
        public CMS_Info(CMS_HSL_Description hslCms)
        {
            HSL_CMS = hslCms;
        }

        public CMS_HSL_Description HSL_CMS { get; private set; }
    }
}
