using Cal.CalIO;

namespace CalMAN_Workflow
{
    /// <summary>
    /// A fake DataSource used to create certain workflows and IO test objects.
    /// Doesn't actually handle changing the selected contexts.
    /// </summary>
		public class SingleContextOnlyDataSource : DataSourceProperty
    {
        private Cal.CalIO.CalContext The_IO_Context;

        public SingleContextOnlyDataSource(Cal.CalIO.CalContext the_IO_Context)
        {
            this.The_IO_Context = the_IO_Context;
            // The one context goes straight into the list. No workflow is set and the reorder
            // handler is never attached.
            _ReadWriteSelectedContexts.Add(the_IO_Context);
        }
    }
}
