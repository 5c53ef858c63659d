namespace Cal.CalIO
{
    /// <summary>
    /// A pattern the pattern window offers; the meta command names its kind (RGB, CONTRAST, ...).
    /// </summary>
    public interface ISourcePattern
    {
        string MetaCommand { get; }
    }
}
