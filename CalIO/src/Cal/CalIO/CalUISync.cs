using System.Threading;

namespace Cal.CalIO
{
    /// <summary>
    /// Runs work on the UI thread through the synchronisation context the bootstrapper was given.
    /// Without one, sends run on the calling thread and posts on the thread pool.
    /// </summary>
    public class CalUISync
    {
        private static readonly CalUISync instance = new CalUISync();

        public static CalUISync Instance
        {
            get { return instance; }
        }

        public SynchronizationContext UIContext { get; set; }

        public void DoSendSync_(SendOrPostCallback work)
        {
            SynchronizationContext context = UIContext;
            if (context == null || context == SynchronizationContext.Current)
            {
                work(null);
            }
            else
            {
                context.Send(work, null);
            }
        }

        public void DoPostAsync_(SendOrPostCallback work)
        {
            SynchronizationContext context = UIContext;
            if (context == null)
            {
                ThreadPool.QueueUserWorkItem(state => work(state));
            }
            else
            {
                context.Post(work, null);
            }
        }
    }
}
