// JND_Window.cs, part of CalMAN_Workflow

using CalBinding;
using Cal.CalIO;

namespace CalMAN_Workflow
{
	/// <summary>
	/// Chart window for grayscale JND results with four subtypes, drawn by JND_VM. A colored-lines
	/// checkbox is restored and enabled only for the DE_JND subtype, kept in step through subtype
	/// change events. SetScale chooses the Y-axis logic per subtype before the base class scales,
	/// and toggling the single-point option reruns it.
	/// </summary>
	public class JND_Window : BaseLineChartWindow
	{
		public JND_Window(ChildWindowBaseVM newContext, DataHistoryReportPageBase parent, ChildWindowSaved restoreData)
			: base(newContext, ChildWindowTypes.JND, parent, new AxisProperty(false, true, new AutoRangeAxis()), restoreData,
				new ChartSubType[] { ChartSubType.JND, ChartSubType.DE_JND, ChartSubType.D_GSDF, ChartSubType.JND_DDL }, new RunType[] { RunType.GRAYSCALE }, new RunType[0], new ChartSubType[0])
		{
			ShowColoredLines.RestoreData(restoreData);
			CheckBoxProps.CheckBoxes.Add(ShowColoredLines);
			SubTypeProps.PropertyChanged += SubTypeProps_PropertyChanged;
			SinglePoint.PropertyChanged += SinglePoint_PropertyChanged;
			// These set the initial checkbox state and axis, since the handlers only react to
			// later change events.
			SetColoredLinesEnabled();
			SetScale();
		}

		public CheckBoxProperty _ShowColoredLines = new CheckBoxProperty(CheckBoxTypes.SHOWTARGETLINES);

		public CheckBoxProperty ShowColoredLines
		{
			get { return _ShowColoredLines; }
		}
		private void SubTypeProps_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "SelectedSubType")
			{
				SetColoredLinesEnabled();
			}
		}

		private void SetColoredLinesEnabled()
		{
			ShowColoredLines.IsBoxEnabled = SubTypeProps.SelectedSubType == ChartSubType.DE_JND;
		}

		private void SignedDeBox_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "EffectiveCheck")
				SetScale();
		}

		protected override IBarLineColumnVM GetLineChartVM()
		{
			return new JND_VM(this, childWindowContext);
		}

		private void SinglePoint_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "EffectiveCheck")
				SetScale();
		}

		protected override void SetScale()
		{
			// DE_JND uses TargetZeroAxis(15.0), D_GSDF uses AutoBase10RangeAxis(0.001) and JND_DDL
			// uses a zero-rooted axis with step-down values; every other subtype, including JND,
			// falls back to AutoRangeAxis.
			if (SubTypeProps.SelectedSubType == ChartSubType.DE_JND)
				AxisProp.YAxisLogic = new TargetZeroAxis(15.0);
			else if (SubTypeProps.SelectedSubType == ChartSubType.D_GSDF)
				AxisProp.YAxisLogic = new AutoBase10RangeAxis(0.001);
			else if (SubTypeProps.SelectedSubType == ChartSubType.JND_DDL)
			{
				var stepdown_vals = new double[] {20.0, 12.0, 8.0, 4.0};

				AxisProp.YAxisLogic = new ZeroRootedAxis(4.0)
				                      	{StepDownValues = stepdown_vals, IncrementsAboveMax = 10.0};
			}
			else
			{
				double min;
				double max;
				CurrentChartVM.GetDependentMinMax(out min, out max, true);
				AxisProp.YAxisLogic = new AutoRangeAxis();
			}
			// The base scaling runs only after the axis logic has been replaced.
			base.SetScale();
		}
	}
}
