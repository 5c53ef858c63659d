using System;
using System.Windows;
using System.Windows.Controls;
using Cal.Toolbox.PerformUIAction;
using UIComponents;
using CalBinding;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    /// <summary>
    /// Panel with text content and alignment that can ask its host to redraw.
    /// </summary>
    public class LabelWindow : ChildWindow, IChangeVisualsRequest
    {
        public TextContentProperty ContentProp { get; private set; }
        public TextAlignmentProperty TextAlignmentProp { get; private set; }

        public event EventHandler UpdateVisualsRequest;

        /// <summary>
        /// Copying is not needed here because the handler is invoked on the calling thread only.
        /// </summary>
        private void OnVisualsRequest()
        {
            if (UpdateVisualsRequest != null)
            {
                UpdateVisualsRequest(this, new EventArgs());
            }
        }
    }
}
