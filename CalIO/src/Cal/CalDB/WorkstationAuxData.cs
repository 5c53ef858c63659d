namespace Cal.CalDB
{
    /// <summary>
    /// What a workstation keeps besides its fields: the targets its displays are matched to.
    /// </summary>
    public class WorkstationAuxData
    {
    }
}
