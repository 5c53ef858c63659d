using System;
using System.IO;
using System.Linq;
using Cal.CalIO;
using CalDevices;
using CalUI;
using CalWinCOM;
using Xunit;

namespace ClientApps.Tests.CalIO
{
    public class HardwareConnectionTests
    {
        /// <summary>
        /// The start's device steps: the platform loader, the simulated meter by its number, the
        /// source settings of the source connected at the start (they offer Resync), the saved
        /// source found again (disconnected, it leaves the no-device response last and connects
        /// again), a meter the driver lacks, and the meter I/O events.
        /// </summary>
        [Fact]
        public void StartConnectsTheSimulatedMeterAndTheSavedSource()
        {
            // Each run uses a unique temp folder so parallel runs never share loader files. The
            // finally block deletes it.
            string folder = Path.Combine(Path.GetTempPath(), "devices-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                // DEVICES points at the assembly holding SimulatedHardware. USERS is a bare file
                // name, which resolves next to the loader file.
                File.WriteAllText(Path.Combine(folder, "Loader.ccfx"), "<Loader><Xml Key=\"USERS\" Value=\"Users.ccfx\"/><Xml Key=\"DEVICES\" Value=\""
                    + typeof(SimulatedHardware).Assembly.Location + "\"/></Loader>");
                File.WriteAllText(Path.Combine(folder, "Users.ccfx"), "<Users />");
                Bootstrapper loader = new Bootstrapper(new WinCOM_Bootstrapper(Path.Combine(folder, "Loader.ccfx"), "user"), null);
                ContextManager manager = loader.GetNewContextManager(null);

                MeterHardwareResponse meter = manager.AddMeter(new MeterInitObject(MeterDeviceInfo.SimulatedMeterID, "12345678", loader.ConfigManager.SupportedMeters[MeterDeviceInfo.SimulatedMeterID]));
                Assert.Same(manager.MeterResponse, meter);
                // The driver does not support MeterID 3. AddMeter returns a NotConnected response
                // and does not add it to the connected list.
                XML_MeterInit unknown = new XML_MeterInit() { Name = "Other meter", MeterID = 3 };
                Assert.Equal(HardwareConnectionStatus.NotConnected, manager.AddMeter(unknown.GetMeterInitObj()).Status);
                Assert.Single(manager.ConnectedMeterResponses);

                // After the supported sources are initialised, the first one is SyncReady, which
                // is what offers Resync.
                SourceInitObjectWrapper.InitSupportedSources(loader.ConfigManager, manager);
                Assert.True(SourceInitObjectWrapper.SupportedSources[0].SyncReady);
                XML_SourceInit saved = manager.SourceResponse.XMLInit;
                // Adding the already connected saved source returns its existing response rather
                // than a second connection.
                Assert.Same(manager.SourceResponse, manager.AddSource(saved.GetSourceInitObject()));
                // After removal, the current source response is the last connected one, the
                // no-device response. The saved source can then connect again.
                manager.RemoveSource(manager.SourceResponse);
                Assert.Same(manager.SourceResponse, manager.ConnectedSourceResponses.Last());
                Assert.Equal(HardwareConnectionStatus.Connected, manager.AddSource(saved.GetSourceInitObject()).Status);

                // One Read raises StartMeterIO and EndMeterIO exactly once each. EndMeterIO
                // carries the meter that did the read.
                int started = 0, ended = 0;
                manager.StartMeterIO += (sender, e) => started++;
                manager.EndMeterIO += (sender, e) => { Assert.Same(meter, e.Meter); ended++; };
                meter.Meter.Read();
                Assert.Equal(1, started);
                Assert.Equal(1, ended);

                // Once the only meter is removed, MeterResponse falls back to a NotConnected
                // response.
                manager.RemoveMeter(meter);
                Assert.Empty(manager.ConnectedMeterResponses);
                Assert.Equal(HardwareConnectionStatus.NotConnected, manager.MeterResponse.Status);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
