namespace Cal.CalIO
{
    /// <summary>
    /// The part of the options the device commands read: the user's preferences.
    /// </summary>
    public interface IOptionsForIO
    {
        IUI_OptionsSource UI_Options { get; }
    }
}
