namespace CalMAN_Workflow
{
    /// <summary>
    /// Kinds of external connection; CalTables is the only member.
    /// </summary>
    public enum ConnectionTypes
    {
        CalTables,
        InsideLive
    }
}
