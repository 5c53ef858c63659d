namespace Cal.CalIO
{
    /// <summary>
    /// How densely a cube is measured, and how many points that makes.
    /// </summary>
    public class CubeDetailOption
    {
        public CubeDetailOption(string key, int totalPoints)
        {
            Key = key;
            TotalPoints = totalPoints;
        }

        public string Key { get; private set; }

        public int TotalPoints { get; private set; }
    }
}
