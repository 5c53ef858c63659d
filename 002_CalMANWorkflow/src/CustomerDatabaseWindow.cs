using Cal.CalIO;

namespace CalMAN_Workflow
{
    /// <summary>
    /// The customer database tool: hands its view the application, whose session database it shows.
    /// </summary>
    public class CustomerDatabaseWindow : ChildWindow
    {
        public CustomerDatabaseWindow(ChildWindowBaseVM newContext, DataHistoryReportPageBase parent, ChildWindowSaved restoreData)
            : base(newContext, ChildWindowTypes.CUSTOMERDATABASE, parent, restoreData, new ChartSubType[] { ChartSubType.NOSUBTYPE }, new RunType[0])
        {
            MainAppContext = newContext.TheAppContext;
            RestoreChildWindow2(restoreData);
        }

        public AppContext MainAppContext { get; private set; }
    }
}
