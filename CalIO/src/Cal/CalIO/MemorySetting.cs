namespace Cal.CalIO
{
    /// <summary>
    /// One memory (picture preset) of a display.
    /// </summary>
    public class MemorySetting
    {
        public MemorySetting(int id, string name)
        {
            ID = id;
            Name = name;
        }

        public int ID { get; private set; }

        public string Name { get; private set; }
    }
}
