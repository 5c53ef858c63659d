namespace Cal.CalIO
{
    /// <summary>
    /// A display's colour management: its kind and one node per primary and secondary.
    /// </summary>
    public class CMS_Controls
    {
        public CMS_Controls(CMS_ControlTypes type)
        {
            CMS_Type = type;
            // A None CMS disables all six nodes.
            bool enabled = type != CMS_ControlTypes.None;
            // One range serves hue, saturation and luminance, and the same info object is shared
            // by all six nodes.
            ILUT_PointInfo range = new LUT_PointInfo(-50, 50, 1);
            CMS_Info info = new CMS_Info(new CMS_HSL_Description(range, range, range));
            RedControl = new CMS_ControlNode(GamutColor.Red, info, enabled);
            GreenControl = new CMS_ControlNode(GamutColor.Green, info, enabled);
            BlueControl = new CMS_ControlNode(GamutColor.Blue, info, enabled);
            CyanControl = new CMS_ControlNode(GamutColor.Cyan, info, enabled);
            MagentaControl = new CMS_ControlNode(GamutColor.Magenta, info, enabled);
            YellowControl = new CMS_ControlNode(GamutColor.Yellow, info, enabled);
        }

        public CMS_ControlTypes CMS_Type { get; private set; }

        /// <summary>
        /// How many colours the CMS adjusts.
        /// </summary>
        public int CMS_Points
        {
            // Either 0 or 6; the nodes exist either way.
            get { return CMS_Type == CMS_ControlTypes.None ? 0 : 6; }
        }

        public CMS_ControlNode RedControl { get; private set; }

        public CMS_ControlNode GreenControl { get; private set; }

        public CMS_ControlNode BlueControl { get; private set; }

        public CMS_ControlNode CyanControl { get; private set; }

        public CMS_ControlNode MagentaControl { get; private set; }

        public CMS_ControlNode YellowControl { get; private set; }

        public CMS_ControlNode[] AllControls
        {
            // A new array on every read, in the order red, green, blue, cyan, magenta, yellow.
            get { return new[] { RedControl, GreenControl, BlueControl, CyanControl, MagentaControl, YellowControl }; }
        }
    }
}
