namespace Cal.CalIO
{
    /// <summary>
    /// A context as saved in a workflow: its name, options and measured data.
    /// </summary>
    public class XML_ContextData
    {
        public string Name;

        public XML_Options_Data ContextOptions;

        public XML_CalData ContextData;
    }
}
