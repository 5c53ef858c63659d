// LuminanceWindow.cs, part of CalMAN_Workflow

using System;
using System.Windows;
using Cal.CalIO;
using CalBinding;

namespace CalMAN_Workflow
{
	/// <summary>
	/// Chart window for luminance and point-gamma results across grayscale, gamut and auto runs,
	/// drawn by LuminanceVM. Three checkboxes are restored from saved data. Breakout is enabled
	/// only for AUTO runs. The log scale and normalize Y boxes choose the Y-axis logic through
	/// their checked state and then rescale. Editing on the chart needs column style, the POINT
	/// subtype and a non-empty active grayscale LUT.
	/// </summary>
	public class LuminanceWindow : BaseLineChartWindow
	{
		public LuminanceWindow(ChildWindowBaseVM newContext, DataHistoryReportPageBase parent, ChildWindowSaved restoreData)
			: base(newContext, ChildWindowTypes.LUMINANCE, parent, new AxisProperty(false, true, new AutoRangeAxis()), restoreData,
				new ChartSubType[] { ChartSubType.LUMINANCE, ChartSubType.POINT }, new RunType[] { RunType.GRAYSCALE, RunType.GAMUT, RunType.AUTO },
				new RunType[] { RunType.GRAYSCALE }, new ChartSubType[] { ChartSubType.POINT })
		{
			// Each checkbox restores its saved state and joins the checkbox panel in this fixed
			// order.
			foreach (CheckBoxProperty checkBox in new CheckBoxProperty[] { Breakout, UseLog, NormalizeY })
			{
				checkBox.RestoreData(restoreData);
				CheckBoxProps.CheckBoxes.Add(checkBox);
			}
			RunTypeProp.PropertyChanged += RunTypeProp_PropertyChanged;
			UseLog.PropertyChanged += AxisTypeUpdated;
			NormalizeY.PropertyChanged += AxisTypeUpdated;
			// Breakout enablement is set here and again on every run type change.
			Breakout.IsBoxEnabled = RunTypeProp.CurrentRunType == RunType.AUTO;
			// SetAxisType runs once here, since AxisTypeUpdated only reacts to later
			// EffectiveCheck changes.
			SetAxisType();
		}

		private readonly CheckBoxProperty _Breakout = new CheckBoxProperty(CheckBoxTypes.BREAKOUT);
		private readonly CheckBoxProperty _UseLog = new CheckBoxProperty(CheckBoxTypes.USE_LOG_SCALE);
		private readonly CheckBoxProperty _NormalizeY = new CheckBoxProperty(CheckBoxTypes.NORMALIZE_Y);

		public CheckBoxProperty Breakout
		{
			get { return _Breakout; }
		}
		public CheckBoxProperty UseLog
		{
			get { return _UseLog; }
		}
		public CheckBoxProperty NormalizeY
		{
			get { return _NormalizeY; }
		}
		private void RunTypeProp_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			Breakout.IsBoxEnabled = RunTypeProp.CurrentRunType == RunType.AUTO;
		}
		private void AxisTypeUpdated(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Only EffectiveCheck changes rebuild the axis; other notifications from the two
			// checkboxes are ignored.
			if (e.PropertyName == "EffectiveCheck")
				SetAxisType();
		}

		protected override IBarLineColumnVM GetLineChartVM()
		{
			return new LuminanceVM(this, childWindowContext);
		}

		private void SetAxisType()
		{
			// Log scale with normalized Y gets AutoBase10RangeAxis(1e-5) and log scale alone gets
			// AutoBase10RangeAxis(0.001); without log scale, NormalizeY has no effect on the axis.
			if (UseLog.EffectiveCheck)
			{
				if (NormalizeY.EffectiveCheck)
					AxisProp.YAxisLogic = new AutoBase10RangeAxis(1e-5);
				else
					AxisProp.YAxisLogic = new AutoBase10RangeAxis(0.001);
			}
			else
				AxisProp.YAxisLogic = new AutoRangeAxis();
			SetScale();
		}

		protected override bool ChartInteractiveCheck()
		{
			CalContext cal = childWindowContext.ChildCalContext as CalContext;

			if (cal != null
			    && ChartStyleProp.SelectedChartStyle == ChartStyle.COLUMN
			    && SubTypeProps.SelectedSubType == ChartSubType.POINT
			    && cal.DisplayResponse.ActiveGrayscaleLUT.LUT.Count > 0)
				return true;
			return false;
		}

		protected override void InteractiveValueChanged(object sender, ChartValueChangedEventArgs e)
		{
			LineChartVM.SetInteractive();
		}

		/// <summary>
		/// Maps the dependent path of a chart edit to a luminance adjustment type and takes the new
		/// value as the target point gamma; an unmatched path leaves RGB_POINT with NaN. Example:
		/// "GammaPointGreen" with 2.2 gives G_POINT and 2.2.
		/// </summary>
		private static void GetPointGammaChartAdjustments(ChartValueChangedEventArgs e, out LuminanceTypes adjType,
		                                                 out double target_PointGamma)
		{
			adjType = LuminanceTypes.RGB_POINT;
			target_PointGamma = Double.NaN;

			switch (e.DependentPathName)
			{
				case "GammaPoint":
					adjType = LuminanceTypes.RGB_POINT;
					target_PointGamma = e.NewDependentValue;
					break;
				case "GammaPointRed":
					adjType = LuminanceTypes.R_POINT;
					target_PointGamma = e.NewDependentValue;
					break;
				case "GammaPointGreen":
					adjType = LuminanceTypes.G_POINT;
					target_PointGamma = e.NewDependentValue;
					break;
				case "GammaPointBlue":
					adjType = LuminanceTypes.B_POINT;
					target_PointGamma = e.NewDependentValue;
					break;
			}
		}
	}
}
