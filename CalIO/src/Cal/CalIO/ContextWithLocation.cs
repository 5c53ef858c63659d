namespace Cal.CalIO
{
    /// <summary>
    /// A context with where it is found (its layout or history page).
    /// </summary>
    public class ContextWithLocation
    {
        public ContextWithLocation(IContextInfo context, string location)
        {
            Context = context;
            Location = location;
        }

        public IContextInfo Context { get; private set; }

        public string Location { get; private set; }
    }
}
