// Stand-in for the hardware driver: one simulated display, with a meter and a source bound to it, and an IR transceiver.
using Cal.CalIO;

namespace CalDevices
{
    public class SimulatedHardware : IHardwareDriver
    {
        private readonly SimulatedDisplay display = new SimulatedDisplay();
        private readonly SimulatedUIRT uirt = new SimulatedUIRT();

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

        public IUIRT_Device FindUIRT()
        {
            return uirt;
        }
    }
}
