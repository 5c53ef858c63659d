using System.Collections.Generic;
using System.Threading;
using Cal.CalIO;
using CalDevices;
using Xunit;

namespace ClientApps.Tests.CalIO
{
    public class IOManagerTests
    {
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
                Release.WaitOne(5000);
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
            Assert.Equal(11, grays.Count);
            Assert.All(grays, point => Assert.True(point.IsSet));
            double white = grays[10].Y;
            Assert.InRange(grays[5].Y / white, 0.215, 0.225);
            Assert.InRange(grays[10].x, 0.3127 - 0.01, 0.3127 + 0.01);

            // Doubling the display's contrast doubles what the meter reads on white.
            manager.DisplayResponse.AvailableControls[1].Value = 100;
            DirectHardwareCommand update = new DirectHardwareCommand(new DoDisplayUpdate(manager.DisplayResponse));
            IOManager.Instance.EnqueueSyncCommand(update);
            update.WaitHandle.WaitOne(5000);
            read = new ContextIOCommand(new MeterCommand(RunType.Grayscale, MeterCommandTypes.ReadOneMeasure, 10), context);
            IOManager.Instance.EnqueueSyncCommand(read);
            read.WaitHandle.WaitOne(5000);
            Assert.InRange(grays[10].Y / white, 1.99, 2.0);
        }

        [Fact]
        public void CommandsRunInOrderAndCancelStopsTheRest()
        {
            ContextManager manager = new ContextManager(new SimulatedHardware(), null);
            CalContext context = NewContext(manager);
            List<int> done = new List<int>();
            Step first = new Step(done, 1);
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
            IOManager.Instance.Cancel(context);
            Assert.True(commands[1].WaitHandle.WaitOne(5000));
            first.Release.Set();
            Assert.True(commands[0].WaitHandle.WaitOne(5000));
            Assert.True(commands[0].WasCancled);
            Assert.True(commands[1].WasCancled);
            Assert.Equal(new[] { 1 }, done);
        }

        [Fact]
        public void LicenceControllerRefuses()
        {
            LicenseController controller = new LicenseController();
            Assert.Equal("", controller.LicenseDevices);
            Assert.Throws<InvalidLicenseException>(() => controller.LicenseAdd("ANY-KEY", controller.LicenseDevices));
            Assert.Equal("", controller.LicensedClientList);
            Assert.Throws<InvalidLicenseException>(() => controller.ReadCatFileXML("Features.ccfx"));
            Assert.False(new CalDisplay("CLIENT-1", controller).SetLicense());
        }
    }
}
