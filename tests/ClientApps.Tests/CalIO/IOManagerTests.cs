using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Cal.CalIO;
using CalDevices;
using CalUI;
using Xunit;

namespace ClientApps.Tests.CalIO
{
    public class IOManagerTests
    {
        /// <summary>
        /// A test command that signals Started, waits on Release, then records its number. Release
        /// starts set, so an unheld step runs straight through.
        /// </summary>
        private class Step : IOCommand
        {
            private readonly List<int> done;
            private readonly int number;

            public Step(List<int> done, int number)
            {
                this.done = done;
                this.number = number;
            }

            public ManualResetEvent Started { get; } = new ManualResetEvent(false);

            public ManualResetEvent Release { get; } = new ManualResetEvent(true);

            public override void Execute(CalContext context)
            {
                Started.Set();
                // The 5 s timeout keeps the IO thread from hanging if a failed test never releases
                // the step.
                Release.WaitOne(5000);
                // done is appended on the IO thread and read by the test thread.
                lock (done)
                {
                    done.Add(number);
                }
            }
        }

        private static CalContext NewContext(ContextManager manager)
        {
            return manager.GetNewContext(new OptionsMaster("test"));
        }

        [Fact]
        public void QueuedMeterReadFillsTheDataFromThePatternsShown()
        {
            ContextManager manager = new ContextManager(new SimulatedHardware(), null);
            CalContext context = NewContext(manager);

            ContextIOCommand read = new ContextIOCommand(new MeterCommand(RunType.Grayscale, MeterCommandTypes.Read), context);
            IOManager.Instance.EnqueueSyncCommand(read);
            Assert.True(read.WaitHandle.WaitOne(5000));

            MeasureCollection grays = context.Data.GrayScaleData.Measurements;
            // A grayscale read fills all 11 points. The midpoint-to-white ratio fits a 2.2 power
            // response: 0.5^2.2 ≈ 0.218. White x lands within 0.01 of 0.3127.
            Assert.Equal(11, grays.Count);
            Assert.All(grays, point => Assert.True(point.IsSet));
            double white = grays[10].Y;
            Assert.InRange(grays[5].Y / white, 0.215, 0.225);
            Assert.InRange(grays[10].x, 0.3127 - 0.01, 0.3127 + 0.01);

            // Doubling the display's contrast on its slider (the display-controls panel's) and
            // committing doubles what the meter reads on white.
            new RangeInteractiveDisplayControl((RangedDisplayControl)manager.DisplayResponse.AvailableControls[1]).ControlValue = 100;
            DirectHardwareCommand update = new DirectHardwareCommand(new DoDisplayUpdate(manager.DisplayResponse));
            IOManager.Instance.EnqueueSyncCommand(update);
            update.WaitHandle.WaitOne(5000);
            // Only point 10 is read again. grays[10] changes in place while white keeps the value
            // from before the change, so the ratio shows the doubling.
            read = new ContextIOCommand(new MeterCommand(RunType.Grayscale, MeterCommandTypes.ReadOneMeasure, 10), context);
            IOManager.Instance.EnqueueSyncCommand(read);
            read.WaitHandle.WaitOne(5000);
            Assert.InRange(grays[10].Y / white, 1.99, 2.0);
        }

        [Fact]
        public void AUniformityCellOfTheOptionsGridAndTheSlidersRunArePickedAndShown()
        {
            ContextManager manager = new ContextManager(new SimulatedHardware(), null);
            CalContext context = NewContext(manager);
            // The grid has 4 rows by 5 columns. Row 3, column 4 is the last cell, and its cursor
            // is 3 × 5 + 4 = 19.
            context.Options.UniformityRows = 4;
            context.Options.UniformityColumns = 5;
            UniformityDataSet grid = context.Data.UniformityData;

            grid.CurrentRow = 3;
            grid.CurrentCol = 4;
            Assert.Equal(19, grid.PatternCursor);
            // Showing pattern 12 of run 2 moves the grid to run 2. In a 5-column grid, 12 is row
            // 2, column 2, because 12 = 2 × 5 + 2.
            ContextIOCommand show = new ContextIOCommand(new PatternSourceDirectCommand(RunType.Uniformity, 12, 2, PatternShowTypes.Show), context);
            IOManager.Instance.EnqueueSyncCommand(show);
            Assert.True(show.WaitHandle.WaitOne(5000));
            Assert.Equal(2, grid.CurrentRunIndex);
            Assert.Equal(new[] { 2, 2 }, new[] { grid.CurrentRow, grid.CurrentCol });
            Assert.Equal(new[] { 0.0, 1.0, 0.0 }, manager.SourceResponse.LastStimulus);
        }

        [Fact]
        public void CommandsRunInOrderAndCancelStopsTheRest()
        {
            ContextManager manager = new ContextManager(new SimulatedHardware(), null);
            CalContext context = NewContext(manager);
            List<int> done = new List<int>();
            Step first = new Step(done, 1);
            // first is held, so steps 2 and 3 queue behind it. done coming out as 1, 2, 3 shows
            // the commands run one at a time, in order.
            first.Release.Reset();
            ContextIOCommand[] commands =
            {
                new ContextIOCommand(first, context),
                new ContextIOCommand(new Step(done, 2), context),
                new ContextIOCommand(new Step(done, 3), context)
            };
            foreach (ContextIOCommand command in commands)
            {
                IOManager.Instance.EnqueueSyncCommand(command);
            }
            Assert.True(first.Started.WaitOne(5000));
            first.Release.Set();
            // The commands run in order, so waiting on the last one covers all three.
            Assert.True(commands[2].WaitHandle.WaitOne(5000));
            Assert.Equal(new[] { 1, 2, 3 }, done);

            done.Clear();
            first = new Step(done, 1);
            first.Release.Reset();
            commands[0] = new ContextIOCommand(first, context);
            commands[1] = new ContextIOCommand(new Step(done, 2), context);
            IOManager.Instance.EnqueueSyncCommand(commands[0]);
            IOManager.Instance.EnqueueSyncCommand(commands[1]);
            Assert.True(first.Started.WaitOne(5000));
            // Cancel is called while first is still running. The queued second command completes
            // without executing. The running one finishes after release but is still flagged as
            // cancelled, so done holds only 1.
            IOManager.Instance.Cancel(context);
            Assert.True(commands[1].WaitHandle.WaitOne(5000));
            first.Release.Set();
            Assert.True(commands[0].WaitHandle.WaitOne(5000));
            Assert.True(commands[0].WasCancled);
            Assert.True(commands[1].WasCancled);
            Assert.Equal(new[] { 1 }, done);
        }

        [Fact]
        public void AutoCalBringsWhiteAndGammaToTheTarget()
        {
            ContextManager manager = new ContextManager(new SimulatedHardware(), null);
            CalContext context = NewContext(manager);
            // Gamma is pushed to 2.4 and sent, so the calibration has to pull the display back.
            // Afterwards white must be within 0.002 of 0.3127, 0.3290, and the midpoint gamma
            // within 2.15–2.25.
            manager.DisplayResponse.AvailableControls.First(control => control.Key == "Gamma").Value = 2.4;
            manager.DisplayResponse.SendControls();

            GrayscaleFull_Standard_Cal command = new GrayscaleFull_Standard_Cal(manager.DisplayResponse, context.Data.GrayScaleData, context.Options, 0.5, DeltaEFormulas.FORMULA_2000);
            ContextIOCommand queued = new ContextIOCommand(command, context);
            IOManager.Instance.EnqueueSyncCommand(queued);
            // This allows 10 s, twice the other waits.
            Assert.True(queued.WaitHandle.WaitOne(10000));

            MeasureDataPoint white = context.Data.GrayScaleData.Measurements.Last();
            Assert.True(white.IsSet);
            Assert.InRange(white.x, 0.3127 - 0.002, 0.3127 + 0.002);
            Assert.InRange(white.y, 0.3290 - 0.002, 0.3290 + 0.002);
            MeasureDataPoint half = context.Data.GrayScaleData.Measurements[5];
            Assert.InRange(half.GammaPoint, 2.15, 2.25);
        }

        [Fact]
        public void BootstrapperConnectsTheLoadersDevicesAndItsLicenceCheckRefuses()
        {
            string folder = Path.Combine(Path.GetTempPath(), "loader-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                File.WriteAllText(Path.Combine(folder, "Loader.ccfx"), "<Loader><Xml Key=\"USERS\" Value=\"Users.ccfx\"/><Xml Key=\"FEATURES\" Value=\"Features.ccfx\"/>"
                    + "<Xml Key=\"GAMUTS\" Value=\"Gamuts.ccfx\"/><Xml Key=\"DEVICES\" Value=\"" + typeof(SimulatedHardware).Assembly.Location + "\"/></Loader>");
                File.WriteAllText(Path.Combine(folder, "Users.ccfx"), "<Users><Xml Key=\"SETTINGS\" Value=\"Settings.ccfx\"/></Users>");

                Bootstrapper loader = new Bootstrapper(Path.Combine(folder, "Loader.ccfx"), null);
                // Settings.ccfx is given as a bare name and resolves into the loader's folder.
                Assert.Equal(Path.Combine(folder, "Settings.ccfx"), loader.ConfigManager.UsersFileInfo.SettingsFilePath);
                // The gamut copies D65 and changes only the red primary.
                CalGamut wide = new CalGamut("Wide", true, false);
                wide.CopyFrom(CalGamut.GetD65());
                wide.Red.SetAll(0.708, 0.292);
                loader.ConfigManager.AddColorGamut(wide);
                // A second ConfigurationManager on the same loader file sees the added gamut, so
                // AddColorGamut must persist it.
                CalGamut read = new ConfigurationManager(Path.Combine(folder, "Loader.ccfx")).SupportedGamuts.Single(gamut => gamut.GamutName == "Wide");
                Assert.Equal(0.708, read.Red.x, 6);
                ContextManager manager = loader.GetNewContextManager(null);
                Assert.Equal(HardwareConnectionStatus.Connected, manager.MeterResponse.Status);
                Assert.True(manager.MeterResponse.IsSimulated);

                LicenseController licensing = loader.LicenseControler;
                // With no licensed devices, adding any key, reading the features file and
                // licensing a display all refuse.
                Assert.Equal("", licensing.LicenseDevices);
                Assert.Throws<InvalidLicenseException>(() => licensing.LicenseAdd("ANY-KEY", licensing.LicenseDevices));
                Assert.Throws<InvalidLicenseException>(() => licensing.ReadCatFileXML(loader.ConfigManager.LoaderFileInfo.FeaturesXmlPath));
                Assert.False(new CalDisplay("CLIENT-1", licensing).SetLicense());
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
