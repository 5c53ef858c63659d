// GamutLuminanceWindow.cs, part of CalMAN_Workflow

using System.Linq;
using Cal.CalIO;
using CalBinding;

namespace CalMAN_Workflow
{
	/// <summary>
	/// Chart window for the luminance of gamut measurements, offered for the GAMUT, GAMUT_L and
	/// GAMUT_S run types and drawn by GamutLuminanceVM. An absolute/relative reference property is
	/// restored from saved data and listened to. Switching it swaps the Y-axis logic, then
	/// refreshes the interactive state and the scale. Editing on the chart needs column style, the
	/// absolute reference and a gamut-luminance interactive control other than NONE.
	/// </summary>
	public class GamutLuminanceWindow : BaseLineChartWindow
	{
		public GamutLuminanceWindow(ChildWindowBaseVM newContext, DataHistoryReportPageBase parent, ChildWindowSaved restoreData)
			: base(newContext, ChildWindowTypes.GAMUT_LUMINANCE, parent, new AxisProperty(false, true, new TargetZeroAxis()), restoreData,
				new ChartSubType[] { ChartSubType.NOSUBTYPE }, new RunType[] { RunType.GAMUT, RunType.GAMUT_L, RunType.GAMUT_S },
				new RunType[] { RunType.GAMUT, RunType.GAMUT_L, RunType.GAMUT_S }, new ChartSubType[] { ChartSubType.NOSUBTYPE })
		{
			// Subscribing before RestoreData lets any change raised while restoring reach the
			// handler.
			AbsoluteRelProp.PropertyChanged += AbsoluteRelProp_PropertyChanged;
			AbsoluteRelProp.RestoreData(restoreData);
			_Properties.Add(AbsoluteRelProp);
		}

		private readonly AbsoluteRelProperty _AbsoluteRelProp = new AbsoluteRelProperty(null);
		public AbsoluteRelProperty AbsoluteRelProp
		{
			get { return _AbsoluteRelProp; }
		}

		protected override string GetTitleOnSubTypeChange(ChartSubType newSubType)
		{
			return Localizer.LOC("GAMUT_LUMINANCE");
		}

		protected override IBarLineColumnVM GetLineChartVM()
		{
			return new GamutLuminanceVM(this, childWindowContext);
		}

		private void AbsoluteRelProp_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "SelectedRefType")
			{
				// Absolute uses ZeroRootedAxis(1.0) and relative uses TargetZeroAxis; the axis
				// logic is replaced before SetScale, so the rescale uses the new logic.
				if (AbsoluteRelProp.SelectedRefType == Reference.Absolute)
					AxisProp.YAxisLogic = new ZeroRootedAxis(1.0);
				else
					AxisProp.YAxisLogic = new TargetZeroAxis();
				SetInteractiveState();
				SetScale();
			}
		}

		protected override void InteractiveValueChanged(object sender, ChartValueChangedEventArgs e)
		{
			IBarLineColumnVM GLuminanceplots = CurrentChartVM as IBarLineColumnVM;
			GLuminanceplots.SetInteractive();
		}

		protected double ConvertToYn(double Y_abs, MeasureDataPoint dataPoint)
		{
			// Y_abs is read as a percent offset from the target: Y_abs 10 with Target_Yn 50 gives
			// (0.1 + 1) × 50 = 55.
			double Y_n = (((Y_abs / 100.0) + 1.0) * dataPoint.Target_Yn);
			return Y_n;
		}

		/// <summary>
		/// With the single-point option checked, min and max both take the current single measure's
		/// Y_Absolute. Otherwise they span all gamut measurements, and Enumerable.Min and Max throw
		/// on an empty collection.
		/// </summary>
		private void SetMinMaxAbsolute(ref double min, ref double max)
		{
			MeasureCollection Measurements = childWindowContext.ChildCalContext.Data.GamutData.Measurements;
			if (SinglePoint.EffectiveCheck)
			{
				GamutMeasureDataPoint measure = (GamutMeasureDataPoint)childWindowContext.ChildCalContext.Data.GamutData.CurrentSingleMeasure;
				min = measure.Y_Absolute;
				max = measure.Y_Absolute;
			}
			else
			{
				min = Measurements.Min(MeasureDataPoint => MeasureDataPoint.Y_Absolute);
				max = Measurements.Max(MeasureDataPoint => MeasureDataPoint.Y_Absolute);
			}
		}
		protected override bool ChartInteractiveCheck()
		{
			CalContext cal = childWindowContext.ChildCalContext as CalContext;

			// The cast to CalContext yields null for any other context type, which disables
			// editing.
			if (cal != null &&
				ChartStyleProp.SelectedChartStyle == ChartStyle.COLUMN &&
				Reference.Absolute == AbsoluteRelProp.SelectedRefType &&
				cal.InteractiveControls.GamutLumininace !=
				CMS_ControlType.NONE)
				return true;

			return false;
		}
	}
}
