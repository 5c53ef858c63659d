// RGB_BalanceWindow.cs, part of CalMAN_Workflow

using Cal.CalIO;
using CalBinding;

namespace CalMAN_Workflow
{
	/// <summary>
	/// Chart window for grayscale RGB balance, drawn by RGB_BalanceVM. It starts on
	/// TargetZeroAxis(30.0). Selecting the absolute reference switches to Target100Axis with
	/// AbsoluteMin 0, and any reference change also refreshes the interactive state. Chart editing
	/// is never enabled here.
	/// </summary>
	public class RGB_BalanceWindow : BaseLineChartWindow
	{
		public RGB_BalanceWindow(ChildWindowBaseVM newContext, DataHistoryReportPageBase parent, ChildWindowSaved restoreData)
			: base(newContext, ChildWindowTypes.GRAYSCALE, parent, new AxisProperty(false, true, new TargetZeroAxis(30.0)), restoreData,
				new ChartSubType[] { ChartSubType.NOSUBTYPE }, new RunType[] { RunType.GRAYSCALE }, new RunType[0], new ChartSubType[0])
		{
			AbsoluteRelProp.PropertyChanged += AbsoluteRelProp_PropertyChanged;
			AbsoluteRelProp.RestoreData(restoreData);
			_Properties.Add(AbsoluteRelProp);
		}

		private readonly AbsoluteRelProperty _AbsoluteRelProp = new AbsoluteRelProperty(null);
		public AbsoluteRelProperty AbsoluteRelProp
		{
			get { return _AbsoluteRelProp; }
		}

		private void AbsoluteRelProp_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "SelectedRefType")
			{
				// The interactive state is refreshed before the axis, and SetAxisLogic ends with
				// SetScale.
				SetInteractiveState();
				SetAxisLogic();
			}
		}

		private void SetAxisLogic()
		{
			if (AbsoluteRelProp.SelectedRefType == Reference.Absolute)
				AxisProp.YAxisLogic = new Target100Axis() {AbsoluteMin = 0.0};
			else
				AxisProp.YAxisLogic = new TargetZeroAxis(30.0);
			// Rescales right after the axis logic is replaced, so the new logic takes effect at
			// once.
			SetScale();
		}

		protected override IBarLineColumnVM GetLineChartVM()
		{
			return new RGB_BalanceVM(this, childWindowContext);
		}
		protected void chart_ValueChanged(object sender, ChartValueChangedEventArgs e)
		{
		}
		protected override bool ChartInteractiveCheck()
		{
			return false;
		}
	}
}
