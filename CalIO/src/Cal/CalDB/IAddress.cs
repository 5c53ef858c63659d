namespace Cal.CalDB
{
    /// <summary>
    /// A postal address with contact and phone numbers, as kept for an identity, a client or a
    /// client location.
    /// </summary>
    public interface IAddress
    {
        string ContactName { get; set; }
        string Company { get; set; }
        string AddressLine1 { get; set; }
        string AddressLine2 { get; set; }
        string City { get; set; }
        string State { get; set; }
        string Zip { get; set; }
        string Phone1 { get; set; }
        string Phone2 { get; set; }

        /// <summary>
        /// A detached copy of the nine fields.
        /// </summary>
        TemporaryAddress ToTemporaryAddress();

        void UpdateFromTemporraryAddress(TemporaryAddress source);
    }
}
