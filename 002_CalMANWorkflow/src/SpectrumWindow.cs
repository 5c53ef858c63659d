// SpectrumWindow.cs, part of CalMAN_Workflow

using System.Linq;
using Cal.CalIO;
using CalBinding;

namespace CalMAN_Workflow
{
	/// <summary>
	/// Chart window for spectral power data, drawn by SpectrumVM and offered for spectrum,
	/// grayscale and gamut runs. It restores three checkboxes: background, observer curves and
	/// SPD-XYZ. SetScale sizes the zero-rooted Y axis to the peak intensity of the brightest
	/// measurement, and it reruns whenever the data cursor moves.
	/// </summary>
	public class SpectrumWindow : BaseChartWindow
	{
		public SpectrumWindow(ChildWindowBaseVM newContext, DataHistoryReportPageBase parent, ChildWindowSaved restoreData)
			: base(newContext, ChildWindowTypes.SPECTRUM, parent, restoreData, new AxisProperty(false, true, new ZeroRootedAxis(1d)),
				new ChartSubType[] { ChartSubType.NOSUBTYPE }, new RunType[] { RunType.SPECTRUM, RunType.GRAYSCALE, RunType.GAMUT, RunType.GAMUT_L, RunType.GAMUT_S },
				new RunType[0], new ChartSubType[0])
		{
			// ShowBackground is created here while the other two come from field initializers, so
			// all three exist before the loop.
			ShowBackground = new CheckBoxProperty(CheckBoxTypes.BACKGROUND);
			foreach (CheckBoxProperty checkBox in new CheckBoxProperty[] { ShowBackground, ShowObserverCurve, ShowSPD_XYZ })
			{
				checkBox.RestoreData(restoreData);
				CheckBoxProps.CheckBoxes.Add(checkBox);
			}
		}

		public CheckBoxProperty ShowBackground { get; private set; }

		private CheckBoxProperty _ShowObserverCurve = new CheckBoxProperty(CheckBoxTypes.OBSERVER_CURVES);
		private CheckBoxProperty _ShowSPD_XYZ = new CheckBoxProperty(CheckBoxTypes.SPD_XYZ);
		public CheckBoxProperty ShowObserverCurve
		{
			get { return _ShowObserverCurve; }
		}
		public CheckBoxProperty ShowSPD_XYZ
		{
			get { return _ShowSPD_XYZ; }
		}
		protected override string GetTitleOnSubTypeChange(ChartSubType newSubType)
		{
			return Localizer.LOC("SPECTRUM");
		}

		protected override BaseChartVM GetChartVMObj()
		{
			return new SpectrumVM(this, childWindowContext);
		}

		protected override void SetScale()
		{
			double maxSPD = 0;
			double maxY = 0;
			MeasureDataPoint maxFillLine = null;

			// Picks the measurement with the highest Y; on ties the first one is kept, and Y
			// values at or below zero never select one.
			foreach (MeasureDataPoint measure in CurrentDataset.Measurements)
			{
				if (measure.Y > maxY)
				{
					maxY = measure.Y;
					maxFillLine = measure;
				}
			}

			// With no selected measurement, the current single measure's spectrum is used instead;
			// DefaultIfEmpty(0) makes an empty reading list give a maximum of 0.
			if (maxFillLine != null)
				maxSPD = maxFillLine.SpectralData.Readings.Select(waveData => waveData.Intensity).DefaultIfEmpty(0).Max();
			else
				maxSPD = CurrentDataset.CurrentSingleMeasure.SpectralData.Readings.Select(waveData => waveData.Intensity).DefaultIfEmpty(0).Max();

			(AxisProp.YAxisLogic as ZeroRootedAxis).SetMeasuredMinMax(0, maxSPD);
		}

		protected override void DataCursorMoved(object sender, PatternCursorEventArgs e)
		{
			SetScale();
		}

		protected static double[] stepVals = new double[]
		                                     	{
		                                     		50, 20, 15, 10, 5, 3, 1, 0.5, 0.3, 0.1, 0.05, 0.03, 0.01, 0.005, 0.003, 0.001, 0.0005,
		                                     		0.0003, 0.0001, 0.00005, 0.00003, 0.00001
		                                     	};
	}
}
