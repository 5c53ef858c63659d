namespace Cal.CalIO
{
    /// <summary>
    /// The ranges of a CMS node's hue, saturation and luminance.
    /// </summary>
    public class CMS_HSL_Description
    {
        public CMS_HSL_Description(ILUT_PointInfo hue, ILUT_PointInfo saturation, ILUT_PointInfo luminance)
        {
            Hue = hue;
            Saturation = saturation;
            Luminance = luminance;
        }

        public ILUT_PointInfo Hue { get; private set; }

        public ILUT_PointInfo Saturation { get; private set; }

        public ILUT_PointInfo Luminance { get; private set; }
    }
}
