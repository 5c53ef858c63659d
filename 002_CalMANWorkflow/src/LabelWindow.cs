/*
 * Child window showing a text label, with a content property that defaults to the localized
 * "LABEL" text and an alignment property. Any change reported by either property raises
 * UpdateVisualsRequest so the view can redraw.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CalBinding;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    public class LabelWindow : ChildWindow, IChangeVisualsRequest
    {
        public LabelWindow(ChildWindowBaseVM newContext, DataHistoryReportPageBase parent, ChildWindowSaved restoreData)
            : base(newContext, ChildWindowTypes.LABEL, parent, restoreData, new ChartSubType[] { ChartSubType.NOSUBTYPE }, new RunType[0])
        {

            ContentProp = new TextContentProperty(Localizer.LOC("LABEL"));
            TextAlignmentProp = new TextAlignmentProperty();
            ContentProp.RestoreData(restoreData);
            TextAlignmentProp.RestoreData(restoreData);
            _Properties.Add(ContentProp);
            _Properties.Add(TextAlignmentProp);
            // The handlers attach after the two RestoreData calls, so those calls raise no
            // requests; RestoreChildWindow2 runs after them, so changes it makes can raise
            // requests.
            ContentProp.PropertyChanged += (sender, e) => OnVisualsRequest();
            TextAlignmentProp.PropertyChanged += (sender, e) => OnVisualsRequest();
            RestoreChildWindow2(restoreData);
        }

        public TextContentProperty ContentProp { get; private set; }
        public TextAlignmentProperty TextAlignmentProp { get; private set; }

        public event EventHandler UpdateVisualsRequest;

        private void OnVisualsRequest()
        {
            // The event is null-checked first, so with no subscribers nothing happens.
            if (UpdateVisualsRequest != null)
            {
                UpdateVisualsRequest(this, new EventArgs());
            }
        }
    }
}
