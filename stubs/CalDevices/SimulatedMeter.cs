// Stand-in for a meter: reads back the XYZ the simulated display gives for the last pattern shown.
using Cal.CalIO;

namespace CalDevices
{
    public class SimulatedMeter : IMeterDevice
    {
        private readonly SimulatedDisplay display;

        public SimulatedMeter(SimulatedDisplay display)
        {
            this.display = display;
        }

        public string Name
        {
            get { return "Simulated meter"; }
        }

        public string Serial
        {
            get { return "SIM-0001"; }
        }

        public bool IsSimulated
        {
            get { return true; }
        }

        public bool IsSpectrometer
        {
            get { return false; }
        }

        public double[] ReadXYZ()
        {
            return display.Emit();
        }
    }
}
