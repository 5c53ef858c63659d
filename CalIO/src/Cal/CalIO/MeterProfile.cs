namespace Cal.CalIO
{
    /// <summary>
    /// A named correction of a meter's readings, made in one meter mode.
    /// </summary>
    public class MeterProfile
    {
        public MeterProfile(string name, MeterMode modeUsed, bool isPassive)
        {
            Name = name;
            ModeUsed = modeUsed;
            IsPassive = isPassive;
            Matrix = new MeterProfile_XYZ();
        }

        public string Name { get; private set; }

        public MeterMode ModeUsed { get; set; }

        /// <summary>
        /// A passive profile leaves the readings as they are.
        /// </summary>
        public bool IsPassive { get; private set; }

        public MeterProfile_XYZ Matrix { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
