/*
 * Supplies chart series bindings for a spectrum window. Measured bindings hold one area series of
 * intensity against wavelength from the current measurement's spectral readings. Target bindings
 * hold observer-curve X, Y and Z lines in red, green and blue while ShowObserverCurve is checked.
 * Interactive bindings hold the readings' X, Y and Z lines while ShowSPD_XYZ is checked.
 * GetSpectralDataPath builds every data path from the current run type; the constructor builds
 * measured and target bindings, while interactive bindings are built only when the SPD checkbox
 * changes.
 */
using Cal.CalIO;

namespace CalMAN_Workflow
{
    public class SpectrumVM : BaseChartVM
	{		
		/// <summary>
		/// Null if ChartWindow is not a SpectrumWindow; the constructor takes a SpectrumWindow as
		/// owner.
		/// </summary>
		public SpectrumWindow WindowData
		{ get { return ChartWindow as SpectrumWindow; } }
		
		#region CTORS
		public SpectrumVM(SpectrumWindow ownerWindow, ChildWindowBaseVM windowContext) : base(ownerWindow, windowContext)
		{
	    	// Handlers are attached before the initial bindings are built, and WindowData must
	    	// already be non-null here.
	    	WindowData.ShowObserverCurve.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(ShowObserverCurve_PropertyChanged);
	    	WindowData.ShowSPD_XYZ.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(ShowSPD_XYZ_PropertyChanged);
			SetMeasured();
			SetTargets();
		}
		#endregion
		
	    private void ShowSPD_XYZ_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
	    {
	        if (e.PropertyName == "EffectiveCheck")
	        { SetSPD(); }
	    }
	    
	    private void ShowObserverCurve_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
	    {
            if (e.PropertyName == "EffectiveCheck")
            { SetTargets(); }
	    }

		#region Protected methods
		protected override AxisType GetXAxisType()
		{
			return AxisType.Range;
		}
		public override void SetTargets()
		{
		    // Each call replaces TargetBindings with a new list; when unchecked the list is empty,
		    // which clears the target series.
		    if (WindowData.ShowObserverCurve.EffectiveCheck)
		    {
				string path = GetSpectralDataPath(WindowData.RunTypeProp.CurrentRunType, SpectralDataType.ObserverCurve);
				TargetBindings = new System.Collections.Generic.List<SeriesBindingInfo>()
			   	{ 
			   		new SeriesBindingInfo(ChildWindowContext, path, "nm", (SpectrumXYZ point) => point.X, new UniformSeriesColor(System.Drawing.Color.Red)){ SeriesDisplayType = ChartStyle.LINE },
			   		new SeriesBindingInfo(ChildWindowContext, path, "nm", (SpectrumXYZ point) => point.Y, new UniformSeriesColor(System.Drawing.Color.Green)){ SeriesDisplayType = ChartStyle.LINE }, 
			   		new SeriesBindingInfo(ChildWindowContext, path, "nm", (SpectrumXYZ point) => point.Z, new UniformSeriesColor(System.Drawing.Color.Blue)){ SeriesDisplayType = ChartStyle.LINE }
			   	};
		    }
		    else
		    {
		        TargetBindings = new System.Collections.Generic.List<SeriesBindingInfo>();
		    }
		}
		
	    enum SpectralDataType {Readings, ObserverCurve}
        
        protected void SetSPD()
        {
            var paths = new System.Collections.Generic.List<SeriesBindingInfo>();
            string dataPath = GetSpectralDataPath(WindowData.RunTypeProp.CurrentRunType, SpectralDataType.Readings);
            string xAxisPath = "NM";

            // When unchecked, an empty list is assigned, removing any SPD series.
            if (WindowData.ShowSPD_XYZ.EffectiveCheck)
            {
                paths.Add(new SeriesBindingInfo(ChildWindowContext, dataPath, xAxisPath, (WaveLengthData point) => point.X, new UniformSeriesColor(System.Drawing.Color.Red)){ SeriesDisplayType = ChartStyle.LINE });
                paths.Add(new SeriesBindingInfo(ChildWindowContext, dataPath, xAxisPath, (WaveLengthData point) => point.Y, new UniformSeriesColor(System.Drawing.Color.Green)){ SeriesDisplayType = ChartStyle.LINE }); 
                paths.Add(new SeriesBindingInfo(ChildWindowContext, dataPath, xAxisPath, (WaveLengthData point) => point.Z, new UniformSeriesColor(System.Drawing.Color.Blue)){ SeriesDisplayType = ChartStyle.LINE });
            }

            InteractiveBindings = paths;
        }
        
		public override void SetMeasured()
		{
		    var paths = new System.Collections.Generic.List<SeriesBindingInfo>();
            string dataPath = GetSpectralDataPath(WindowData.RunTypeProp.CurrentRunType, SpectralDataType.Readings);
            System.Linq.Expressions.Expression<System.Func<WaveLengthData, double>> yAxisPath = point => point.Intensity;
            string xAxisPath = "NM";

		    
            // A single series drawn as AREA, passing null as its color argument.
            paths.Add(new SeriesBindingInfo(ChildWindowContext, dataPath, xAxisPath, yAxisPath, null){ SeriesDisplayType = ChartStyle.AREA });
		    MeasuredBindings = paths;
		}
		
		/// <summary>
		/// Turns a run type and data kind into a binding path. Unlisted run types fall back to
		/// grayscale data. Example: Gamut with Readings gives
		/// "ChildCalContext.Data.GamutData.CurrentSingleMeasure.SpectralData.ChartingReads".
		/// </summary>
		private string GetSpectralDataPath(RunType currentRunType, SpectralDataType type)
		{
		    string runTypeStr;
		    switch (currentRunType)
		    {
		    	case RunType.GrayScale: runTypeStr = "GrayScaleData"; break;
		        case RunType.Gamut: runTypeStr = "GamutData"; break;
		        case RunType.GamutLuminance: runTypeStr = "GamutLuminanceData"; break;
		        case RunType.GamutSaturation: runTypeStr = "GamutSaturationData"; break;
		        case RunType.PatternRun: runTypeStr = "ColorCheckerData"; break;
		        case RunType.History: runTypeStr = "HistoryData"; break;
		        case RunType.SpectrumMeasurement: runTypeStr = "SpectrumData"; break;
		        default: runTypeStr = "GrayScaleData"; break;
		    }
		    switch (type)
            {
                case SpectralDataType.Readings: { return string.Format("ChildCalContext.Data.{0}.CurrentSingleMeasure.SpectralData.ChartingReads", runTypeStr); }
                // Any type other than Readings gets the ObserverCurve path.
                default: { return string.Format("ChildCalContext.Data.{0}.CurrentSingleMeasure.SpectralData.ObserverCurve", runTypeStr); }
		    }
		}
		
		#endregion
		
		public void SetInteractive()
		{ }
		
	}
}
