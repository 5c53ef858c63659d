/*
 * Child window showing an image. Its only extra setting is an ImageProperty, which is restored
 * from saved data and added to the property list. On restore the base settings are read back with
 * InRestore held true, and saving adds nothing beyond the base data.
 */
using System.Drawing.Design;
using Cal.CalIO;
using System.Windows;
using System.Windows.Controls;

namespace CalMAN_Workflow
{
    public class GraphicWindow : ChildWindow
    {
        public GraphicWindow(ChildWindowBaseVM newContext, DataHistoryReportPageBase parent, ChildWindowSaved restoreData)
            : base(newContext, ChildWindowTypes.GRAPHIC, parent, restoreData, new ChartSubType[] { ChartSubType.NOSUBTYPE }, new RunType[0])
        {

            ImageProp = new ImageProperty(newContext);
            ImageProp.RestoreData(restoreData);
            _Properties.Add(ImageProp);
            RestoreChildWindow2(restoreData);
        }

        protected string filename;

        public ImageProperty ImageProp { get; private set; }

        public override ChildWindowSaved GetXMLData()
        {
            ChildWindowSaved csaSaveData = base.GetXMLData();
            return csaSaveData;
        }

        public override void RestoreChildWindow2(ChildWindowSaved restoreData)
        {
            base.RestoreChildWindow2(restoreData);
            RestoreLocalData(restoreData);
        }
        void RestoreLocalData(ChildWindowSaved restoreData)
        {
            InRestore = true;
            // BaseProps is read again from saved data, but only when such data exists.
            if (restoreData != null)
            {
                BaseProps.RestoreData(restoreData);
            }
            InRestore = false;
        }
    }
}
