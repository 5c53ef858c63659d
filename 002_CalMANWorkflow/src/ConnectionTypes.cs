namespace CalMAN_Workflow
{
    /// <summary>
    /// Kinds of external connection.
    /// </summary>
    public enum ConnectionTypes
    {
        CalTables,
        InsideLive
    }
}
