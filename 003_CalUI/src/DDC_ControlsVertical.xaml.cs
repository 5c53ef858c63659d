namespace CalUI
{
    /// <summary>
    /// The display's own controls (DDC), one row each, from the display data grid's filtered controls list.
    /// </summary>
    public partial class DDC_ControlsVertical : DDC_ControlsBase
    {
        public DDC_ControlsVertical()
        {
            InitializeComponent();
        }
    }
}
