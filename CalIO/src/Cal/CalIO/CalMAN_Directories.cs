namespace Cal.CalIO
{
    /// <summary>
    /// Folders of the user's file: data files, saved targets and custom LUTs.
    /// </summary>
    public enum CalMAN_Directories
    {
        DataFiles,
        TARGET_SETTINGS,
        CustomLUTs
    }
}
