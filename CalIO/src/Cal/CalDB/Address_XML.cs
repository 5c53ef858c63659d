namespace Cal.CalDB
{
    /// <summary>
    /// The stored form of an address.
    /// </summary>
    public class Address_XML : TemporaryAddress
    {
        public Address_XML()
        {
        }

        public Address_XML(TemporaryAddress source)
            : base(source)
        {
        }

        /// <summary>
        /// A stored copy of any address; null stays null.
        /// </summary>
        public static Address_XML CopyOf(IAddress source)
        {
            return source == null ? null : new Address_XML(source.ToTemporaryAddress());
        }
    }
}
