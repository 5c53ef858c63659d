using System;
using System.Linq;

namespace Cal.CalIO
{
    /// <summary>
    /// An automatic calibration of the display: the options updater first puts the command's
    /// options in place, then the display's controls are adjusted while the meter reads, and the
    /// run's points are read again to show the result.
    /// </summary>
    public abstract class DisplayCommand : IOCommand
    {
        private const int MaxSteps = 8;

        protected DisplayCommand(DisplayHardwareResponse display, CalDataSet dataSet, IOptions options, double deltaETarget, DeltaEFormulas formula)
        {
            Display = display;
            DataSet = dataSet;
            Options = options;
            DeltaETarget = deltaETarget;
            Formula = formula;
        }

        public DisplayCommandOptionsUpdater OptionsUpdater { get; set; }

        protected DisplayHardwareResponse Display { get; private set; }

        protected CalDataSet DataSet { get; private set; }

        protected IOptions Options { get; private set; }

        protected double DeltaETarget { get; private set; }

        protected DeltaEFormulas Formula { get; private set; }

        public override void Execute(CalContext context)
        {
            if (OptionsUpdater != null)
            {
                OptionsUpdater(context.Options);
            }
            if (context.MeterResponse == null || context.MeterResponse.Meter == null || Display == null)
            {
                return;
            }
            Calibrate(context);
            if (!IsCancelled && DataSet != null)
            {
                new MeterCommand(DataSet.RunType, MeterCommandTypes.Read).Execute(context);
            }
        }

        protected abstract void Calibrate(CalContext context);

        /// <summary>
        /// Shows a drive (each channel 0 to 1) and reads it.
        /// </summary>
        protected double[] Read(CalContext context, double red, double green, double blue)
        {
            if (context.SourceResponse != null)
            {
                context.SourceResponse.ShowStimulus(red, green, blue);
            }
            return context.MeterResponse.Meter.Read();
        }

        protected double DeltaE(MeasureDataPoint point)
        {
            switch (Formula)
            {
                case DeltaEFormulas.FORMULA_1976:
                    return point.dE76_Lab;
                case DeltaEFormulas.FORMULA_1994:
                    return point.dE94;
                case DeltaEFormulas.FORMULA_CIE_LUV_1976:
                    return point.dE76_LUV;
                default:
                    return point.dE2000;
            }
        }

        /// <summary>
        /// Moves the red, green and blue gains until white at the level has the target
        /// chromaticity, within the dE target. The primaries are read once to know what each gain
        /// does; the gains are only lowered, so white loses as little light as it must.
        /// </summary>
        protected void BalanceWhite(CalContext context, double level)
        {
            DynamicControl[] gains = { Find(CalDisplay.RedGainKey), Find(CalDisplay.GreenGainKey), Find(CalDisplay.BlueGainKey) };
            if (gains.Any(gain => gain == null))
            {
                return;
            }
            double[][] primaries = { Read(context, level, 0, 0), Read(context, 0, level, 0), Read(context, 0, 0, level) };
            double[,] inverse = Matrix3.Invert(Matrix3.FromColumns(primaries));
            SingleColorTarget white = Options.GamutCoordinates.White;
            for (int step = 0; step < MaxSteps && !IsCancelled; step++)
            {
                double[] measured = Read(context, level, level, level);
                MeasureDataPoint point = new MeasureDataPoint(0, 0, "White", level, level, level);
                point.SetMeasurement(measured[0], measured[1], measured[2]);
                point.SetReference(measured[1], 0);
                point.SetTarget(white.x, white.y, 1);
                if (DeltaE(point) <= DeltaETarget)
                {
                    return;
                }
                double Y = measured[1];
                double[] wanted = { white.x / white.y * Y, Y, (1 - white.x - white.y) / white.y * Y };
                double[] now = Matrix3.Multiply(inverse, measured);
                double[] need = Matrix3.Multiply(inverse, wanted);
                double[] ratio = { need[0] / now[0], need[1] / now[1], need[2] / now[2] };
                double top = ratio.Max();
                for (int channel = 0; channel < 3; channel++)
                {
                    gains[channel].Value = gains[channel].Value * ratio[channel] / top;
                }
                Display.SendControls();
            }
        }

        /// <summary>
        /// Moves the gamma control until the grey at half drive has the luminance the target gamma
        /// gives.
        /// </summary>
        protected void AdjustGamma(CalContext context, double targetGamma)
        {
            DynamicControl gamma = Find("Gamma");
            if (gamma == null)
            {
                return;
            }
            for (int step = 0; step < MaxSteps && !IsCancelled; step++)
            {
                double white = Read(context, 1, 1, 1)[1];
                double black = Read(context, 0, 0, 0)[1];
                double half = Read(context, 0.5, 0.5, 0.5)[1];
                double measured = Math.Log((half - black) / (white - black)) / Math.Log(0.5);
                if (Math.Abs(measured - targetGamma) < 0.01)
                {
                    return;
                }
                gamma.Value = gamma.Value * targetGamma / measured;
                Display.SendControls();
            }
        }

        /// <summary>
        /// Moves the luminance control until white reads the target luminance (within 0.5 %).
        /// </summary>
        protected void AdjustLuminance(CalContext context, double targetY)
        {
            DynamicControl luminance = Find(Display.LuminanceKey);
            if (luminance == null || targetY <= 0)
            {
                return;
            }
            for (int step = 0; step < MaxSteps && !IsCancelled; step++)
            {
                double measured = Read(context, 1, 1, 1)[1];
                if (Math.Abs(measured - targetY) <= targetY * 0.005)
                {
                    return;
                }
                luminance.Value = luminance.Value * targetY / measured;
                Display.SendControls();
            }
        }

        protected DynamicControl Find(string key)
        {
            return Display.AvailableControls.FirstOrDefault(control => control.Key == key);
        }
    }
}
