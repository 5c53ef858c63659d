namespace CalUI
{
    /// <summary>
    /// The display's own controls (DDC), one column each, from the display data grid's filtered controls list.
    /// </summary>
    public partial class DDC_ControlsHorizontal : DDC_ControlsBase
    {
        public DDC_ControlsHorizontal()
        {
            InitializeComponent();
        }
    }
}
