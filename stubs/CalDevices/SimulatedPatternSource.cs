// Stand-in for a pattern source: sends each pattern it is asked for to the simulated display.
using Cal.CalIO;

namespace CalDevices
{
    public class SimulatedPatternSource : IPatternSourceDevice
    {
        private readonly SimulatedDisplay display;

        public SimulatedPatternSource(SimulatedDisplay display)
        {
            this.display = display;
        }

        public string Name
        {
            get { return "Simulated pattern source"; }
        }

        public bool IsSimulated
        {
            get { return true; }
        }

        /// <summary>
        /// Full black and full white fields.
        /// </summary>
        public string[] SpecialtyPatterns
        {
            get { return new[] { "BLACK", "WHITE" }; }
        }

        /// <summary>
        /// Offers resync: the application's resync sends it the last pattern again.
        /// </summary>
        public string Resync
        {
            get { return "Shows the last pattern again."; }
        }

        public void ShowRGB(double red, double green, double blue)
        {
            display.Show(red, green, blue);
        }

        public void ShowSpecialtyPattern(string key)
        {
            double level = key == "WHITE" ? 1 : 0;
            display.Show(level, level, level);
        }
    }
}
