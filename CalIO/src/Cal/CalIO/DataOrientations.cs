namespace Cal.CalIO
{
    /// <summary>
    /// How exported data is laid out: as rows or as vertical lists.
    /// </summary>
    public enum DataOrientations
    {
        Rows,
        VerticalLists
    }
}
