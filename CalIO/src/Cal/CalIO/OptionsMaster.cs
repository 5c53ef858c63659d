namespace Cal.CalIO
{
    /// <summary>
    /// The root options of a workflow; layouts, pages and tools take child options from it.
    /// </summary>
    public class OptionsMaster : BaseOptions
    {
        public OptionsMaster(string name)
            : base(name)
        {
        }
    }
}
