// Stand-in for the hardware driver: one simulated display, with a meter and a source bound to it.
using Cal.CalIO;

namespace CalDevices
{
    public class SimulatedHardware : IHardwareDriver
    {
        private readonly SimulatedDisplay display = new SimulatedDisplay();

        public IMeterDevice FindMeter()
        {
            return new SimulatedMeter(display);
        }

        public IPatternSourceDevice FindSource()
        {
            return new SimulatedPatternSource(display);
        }

        public IDisplayDevice FindDisplay()
        {
            return display;
        }
    }
}
