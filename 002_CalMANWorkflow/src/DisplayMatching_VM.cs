/*
 * Keeps a list of per-display rows in step with the active session's workstation displays, always
 * followed by one totals row, and measures each display through a private measurement context
 * built from the workflow's colour options. MeasureDisplay queues a black reading that fills MinY,
 * then a white reading, plus primaries when IncludeGamut is set, that fills MaxY and the
 * primaries. CalcTargets combines the measured rows into the totals row and flags displays that
 * stray from the others, and SaveTargets writes the totals into the workstation's targets and the
 * workflow's options. Each display row writes every change back to its display and saves it, while
 * the totals row only marks itself dirty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CalBinding;
using Cal.CalDB;
using Cal.CalIO;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using System.Reflection;

namespace CalMAN_Workflow
{
    public class DisplayMatchingVM : PrivateContextVM_Base
    {
        private AppContext _TheAppContext;
        public CalContext MatchingContext { get; private set; }

        /// <summary>
        /// The single summary row. It has no display behind it, so edits to its MinY or MaxY set
        /// IsDirty instead of saving, and SaveTargets later reads it.
        /// </summary>
        private WorkstationDisplayInfo TotalsRow = new WorkstationDisplayInfo(Localizer.LOC("TOTALS_ROW"));
        private ObservableRangeCollection<WorkstationDisplayInfo> _DisplaysInfo = new ObservableRangeCollection<WorkstationDisplayInfo>();
        public ObservableRangeCollection<WorkstationDisplayInfo> DisplaysInfo
        {
            get { return _DisplaysInfo; }
        }

        /// <summary>
        /// Passed to GetChildOptions with IsolateLevelsOptions when the constructor builds the
        /// options for MatchingContext.
        /// </summary>
        private static readonly ReadOnlyCollection<PropertyInfo> displayProps = new ReadOnlyCollection<PropertyInfo>(new PropertyInfo[]
            {
				BaseOptions.GamutCoordinatesProp,
				BaseOptions.SelectedGrayscaleLevelsProp,
				BaseOptions.GamutLevelProp,
				BaseOptions.GamutBitProp,
				BaseOptions.GamutUseNativeGammaProp,
            }
        );

        public DisplayMatchingVM(AppContext appContext)
            : base(appContext)
        {
            _TheAppContext = appContext;

            // Every change to the session's workstation display list is pushed into
            // AvailableDisplays, which runs UpdateDisplaysList.
            BindingOperations.SetBinding(this, AvailableDisplaysProperty, new CalBinding.Binding("ActiveCalibrationSession.Workstation.Displays") { Source = appContext });

            // The matching context is built once, here, from whatever workflow is current at
            // construction.
            var child = MasterOptions.GetChildOptions("Display Matching Local", displayProps, WorkflowColorspaceProperties.IsolateLevelsOptions);
            this.MatchingContext = TheAppContext.TheContextManager.GetNewContext(child);
            // First throws if no available level set has the family key "Black_Only".
            this.MatchingContext.Options.SelectedGrayscaleLevels = this.MatchingContext.Options.AvailableGrayscaleLevels.First(levels => levels.LevelFamily.Key == "Black_Only");
            this.MatchingContext.Options.GamutUseNativeGamma = false;
        }

        public static readonly SimpleDependencyProperty AvailableDisplaysProperty = SimpleDependencyProperty.Register("AvailableDisplays", typeof(IEnumerable<IDisplays>), typeof(DisplayMatchingVM), UpdateDisplaysList);
        public IEnumerable<IDisplays> AvailableDisplays
        {
            get { return (IEnumerable<IDisplays>)GetValue(AvailableDisplaysProperty); }
            set { SetValue(AvailableDisplaysProperty, value); }
        }

        /// <summary>
        /// Merges the new display list into DisplaysInfo so that rows for displays still present
        /// keep their state. Example: rows A, B, Totals and a new list B, C give A removed, B kept
        /// as it was, a new row for C added from C's saved aux data, and Totals put back last. If
        /// the new value is null, only the totals row is removed and the other rows stay.
        /// </summary>
        private static void UpdateDisplaysList(SimpleDependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            DisplayMatchingVM vm = sender as DisplayMatchingVM;
            if (vm != null)
            {
                // Taking the totals row out first and adding it again at the end keeps it last
                // after the new rows.
                vm.DisplaysInfo.Remove(vm.TotalsRow);
                IEnumerable<IDisplays> newValue = e.NewValue as IEnumerable<IDisplays>;
                if (newValue != null)
                {
                    // A copy, so that displays that already have a row can be struck off, leaving
                    // only the ones that need a new row.
                    List<IDisplays> newDisplays = newValue.ToList();
                    // Removals are collected and applied after the loop, because removing from
                    // DisplaysInfo while enumerating it would throw.
                    List<WorkstationDisplayInfo> toRemove = new List<WorkstationDisplayInfo>();
                    foreach (var display in vm.DisplaysInfo)
                    {
                        // TotalsRow is already gone by this point, so this drops any other row
                        // built as a total row.
                        if (display.IsTotalRow)
                        {
                            toRemove.Add(display);
                        }
                        else
                        {
                            if (newDisplays.Contains(display.DisplayInfo))
                            {
                                newDisplays.Remove(display.DisplayInfo);
                            }
                            else
                            {
                                toRemove.Add(display);
                            }
                        }
                    }
                    foreach (var display in toRemove)
                    {
                        vm.DisplaysInfo.Remove(display);
                    }
                    foreach (var display in newDisplays)
                    {
                        vm.DisplaysInfo.Add(new WorkstationDisplayInfo(display));
                    }
                    vm.DisplaysInfo.Add(vm.TotalsRow);
                }
            }
        }

        public AppContext TheAppContext
        {
            get { return _TheAppContext; }
        }

        private bool _VerificationOnly;
        public bool VerificationOnly
        {
            get { return _VerificationOnly; }
            set
            {
                if (value != _VerificationOnly)
                {
                    _VerificationOnly = value;
                    OnPropertyChanged("VerificationOnly");
                }
            }
        }

        private bool _IncludeGamut;
        /// <summary>
        /// Decides whether MeasureDisplay reads the primaries, whether CalcTargets intersects gamut
        /// triangles and warns about them, and whether the targets use measured or D65 primaries.
        /// </summary>
        public bool IncludeGamut
        {
            get { return _IncludeGamut; }
            set
            {
                if (value != _IncludeGamut)
                {
                    _IncludeGamut = value;
                    OnPropertyChanged("IncludeGamut");
                }
            }
        }

        private bool _AdvancedMode;
        public bool AdvancedMode
        {
            get { return _AdvancedMode; }
            set
            {
                if (value != _AdvancedMode)
                {
                    _AdvancedMode = value;
                    OnPropertyChanged("AdvancedMode");
                }
            }
        }

        private int _Cols = 1;
        public int Cols
        {
            get { return _Cols;}
            set
            {
                if (value != _Cols)
                {
                    _Cols = value;
                    OnPropertyChanged("Cols");
                }
            }
        }
        private int _Rows = 1;
        public int Rows
        {
            get { return _Rows; }
            set
            {
                if (value != _Rows)
                {
                    _Rows = value;
                    OnPropertyChanged("Rows");
                }
            }
        }

        /// <summary>
        /// Asks the user to confirm the meter placement, then queues two commands on the matching
        /// context in order: a grayscale reading whose result becomes MinY, then an automated
        /// reading whose white result becomes MaxY. On Cancel nothing is queued and nextCommand is
        /// not called.
        /// </summary>
        public void MeasureDisplay(WorkstationDisplayInfo display, VoidDelegate nextCommand)
        {            
            string msg1 = String.Format(Localizer.LOC("DISPLAY_MATCHING_MEASURE_PROMPT"), display.DisplayInfo.Manufacturer, display.DisplayInfo.Model, display.DisplayInfo.Col, display.DisplayInfo.Row, this.MatchingContext.MeterResponse.DisplayName);
            DialogResult result = UI_IUserInteraction.GetUserResponse(msg1, "", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
            if (result != DialogResult.Cancel)
            {                
                // The reading is taken at the 0% level, converted to a code value for the
                // context's bit depth and video or full range.
                MeterCommand cmd = new MeterCommand(RunType.syncronous, MeterCommandTypes.measureGrayscale, Utility.GetBitFromPercent(0, this.MatchingContext.Options.Is8Bit, this.MatchingContext.Options.IsVideoLevels));
                ContextIOCommand fcmd = new ContextIOCommand(cmd, this.MatchingContext, delegate(object state)
                {
                    MeasureDataPoint LumPoint = this.MatchingContext.Data.GrayScaleData.GetCurrentSingleMeasure();
                    display.MinY = LumPoint.Y;
                }, null);
                // Queued before the second command, so MinY is filled before the white and primary
                // readings are taken.
                IOManager.Instance.EnqueueSyncCommand(fcmd);

                int[] colors;

                if (IncludeGamut)
                {
                    colors = new int[] { 7, 1, 2, 3 };
                }
                else
                {
                    colors = new int[] { 7 };
                }

                cmd = new MeterCommand(RunType.automated, colors);
                fcmd = new ContextIOCommand(cmd, this.MatchingContext, delegate(object state)
                {                    
                    // First throws if no white point was measured. The primaries use
                    // FirstOrDefault, and their values are only read when IncludeGamut is set.
                    MeasureDataPoint lum = this.MatchingContext.Data.GamutData.Measurements.First<MeasureDataPoint>(point => (point as GamutMeasureDataPoint).Color == GamutColor.W);
                    MeasureDataPoint red = this.MatchingContext.Data.GamutData.Measurements.FirstOrDefault<MeasureDataPoint>(point => (point as GamutMeasureDataPoint).Color == GamutColor.R);
                    MeasureDataPoint green = this.MatchingContext.Data.GamutData.Measurements.FirstOrDefault<MeasureDataPoint>(point => (point as GamutMeasureDataPoint).Color == GamutColor.G);
                    MeasureDataPoint blue = this.MatchingContext.Data.GamutData.Measurements.FirstOrDefault<MeasureDataPoint>(point => (point as GamutMeasureDataPoint).Color == GamutColor.B);
                    // On a display row, a changed MaxY runs UpdateDisplay, which saves the row's
                    // values to the display.
                    display.MaxY = lum.Y;

                    if (IncludeGamut)
                    {
                        display.Red.x = red.x;
                        display.Red.y = red.y;
                        display.Red.Yn = red.Yn;

                        display.Green.x = green.x;
                        display.Green.y = green.y;
                        display.Green.Yn = green.Yn;

                        display.Blue.x = blue.x;
                        display.Blue.y = blue.y;
                        display.Blue.Yn = blue.Yn;
                    }

                    display.IsMeasured = true;

                    // Called from inside the completion callback, so a caller that chains displays
                    // starts the next measurement only after this one's data is stored.
                    if (nextCommand != null)
                    {
                        nextCommand();
                    }
                }, null);
                IOManager.Instance.EnqueueSyncCommand(fcmd);
            }
        }

        /// <summary>
        /// Copies the totals row into the workstation's targets, saves the workstation, then resets
        /// the workflow's colour options from the same targets object. CalcTargets should run
        /// first, or the totals row still holds its last values. Setting InUpdate makes IsDirty
        /// read false while saving, and IsDirty is cleared at the end.
        /// </summary>
        public void SaveTargets()
        {
            TotalsRow.InUpdate = true;

            FullColorspaceTargets allTargets = TheAppContext.ActiveCalibrationSession.Workstation.AuxData.Targets;
            CalGamut g = TheAppContext.ActiveCalibrationSession.Workstation.AuxData.Targets.Gamut;
            g.GamutName = TheAppContext.ActiveCalibrationSession.Workstation.Name + " Gamut";

            if (IncludeGamut)
            {
                g.Red.x = TotalsRow.Red.x;
                g.Red.y = TotalsRow.Red.y;
                g.Green.x = TotalsRow.Green.x;
                g.Green.y = TotalsRow.Green.y;
                g.Blue.x = TotalsRow.Blue.x;
                g.Blue.y = TotalsRow.Blue.y;
            }
            else
            {
                // Without IncludeGamut the target primaries come from D65. The white point always
                // comes from the matching context's options.
                CalGamut d65 = CalGamut.GetD65();
                g.Red.x = d65.Red.x;
                g.Red.y = d65.Red.y;
                g.Green.x = d65.Green.x;
                g.Green.y = d65.Green.y;
                g.Blue.x = d65.Blue.x;
                g.Blue.y = d65.Blue.y;
            }
            g.White.x = this.MatchingContext.Options.GamutCoordinates.White.x;
            g.White.y = this.MatchingContext.Options.GamutCoordinates.White.y;

            // Both flags are set before ProcessGamutUpdate runs, so that call sees them.
            g.CalculateYn = true;
            g.CalculateSecondaries = true;
            g.ProcessGamutUpdate();

            allTargets.MinY = TotalsRow.MinY;
            allTargets.MaxY = TotalsRow.MaxY;
            allTargets.Gamut.GammaFormula = this.MatchingContext.Options.GammaFormula;

            // For a non-custom formula the exponent is copied only when the gamma controller
            // implements IGammaExponent. For the custom formula, the custom gamma data is copied
            // instead.
            if (this.MatchingContext.Options.GammaFormula != GammaFormulas.Custom)
            {
                if (MatchingContext.Options.GammaController is IGammaExponent)
                {
                    allTargets.Gamut.GammaExp = this.MatchingContext.Options.Gamma;
                }
            }
            else
            {
                allTargets.Gamut.CustomGammaData = this.MatchingContext.Options.CustomGamma;
            }
            
            TheAppContext.ActiveCalibrationSession.Workstation.SaveChanges();
            TheAppContext.CurrentWorkflow.ColorspaceOptions.SetFromTargets(allTargets);
            
            TotalsRow.IsDirty = false;
            TotalsRow.InUpdate = false;
        }

        /// <summary>
        /// Makes three passes. The first pass, over measured display rows, takes the common
        /// luminance range (highest MinY, lowest MaxY), sums both values and, with IncludeGamut,
        /// narrows the gamut triangle. The second pass compares each display with the mean of the
        /// others and sets MaxY_Low and MinY_High. The last step either reports success
        /// (verifyOnly) or writes the totals row. In verify mode the totals row is never changed.
        /// </summary>
        public void CalcTargets(bool verifyOnly)
        {
            // Each start is the extreme opposite to its fold, so the first measured display sets
            // both. If nothing is measured, count stays 0 and the totals are not written.
            double bottom = Double.MinValue;
            double top = Double.MaxValue;
            double topSum = 0;
            double bottomSum = 0;
            int count = 0;
            PointD white = new PointD(MatchingContext.Options.GamutCoordinates.White.x, MatchingContext.Options.GamutCoordinates.White.y);
            // The running triangle starts from the target gamut coordinates and is combined in
            // turn with each display triangle that encloses the white point.
            GamutTriangle triangle = new GamutTriangle(MatchingContext.Options.GamutCoordinates);
            
            
            foreach (var display in DisplaysInfo)
            {
                if (!display.IsTotalRow)
                {
                    if (display.IsMeasured)
                    {
                        GamutTriangle triangle1 = new GamutTriangle(display.Red, display.Green, display.Blue);
                        // A display whose primaries do not enclose the white point is left out of
                        // the triangle but still counts toward the luminance range and sums.
                        if (triangle1.VerifyContainsWhite(white))
                        {
                            if (IncludeGamut)
                            {
                                triangle = GamutCondenser.CommonTriangle(triangle, triangle1);
                            } 
                        }
                        else
                        {
                           if (IncludeGamut)
                           {
                               UI_IUserInteraction.ShowUserMessage(String.Format(Localizer.LOC("DISPLAY_MATCING_PERF"), display.Name, display.DisplayInfo.Col, display.DisplayInfo.Row), "", MessageBoxIcon.Asterisk);
                           }
                           
                        }
                        bottom = Math.Max(bottom, display.MinY);
                        top = Math.Min(top, display.MaxY);
                        topSum += display.MaxY;
                        bottomSum += display.MinY;
                        ++count;
                    }
                }
            }

            // Verify mode allows 5% and calculation mode 20%. bottomThreshold scales MaxY and
            // topThreshold scales MinY.
            double topThreshold = verifyOnly ? .95 : (1 - .2);
            double bottomThreshold = verifyOnly ? (1 + .05) : (1 + .2);

            bool acceptUserResponse = true;
            foreach (var display in DisplaysInfo)
            {
                if (!display.IsTotalRow)
                {
                    if (display.IsMeasured)
                    {
                        // This is the mean of the other displays. Example in calculation mode,
                        // MaxY 100, 120 and 140: for 100, topVal = (360 - 100) / 2 = 130 and 100 *
                        // 1.2 = 120 < 130, so it is flagged; for 120, 144 < 120 is false. With one
                        // measured display this is 0 / 0 = NaN, every comparison is false, and
                        // nothing is flagged.
                        double topVal = (topSum - display.MaxY) / (count - 1);
                        display.MaxY_Low = ((display.MaxY * bottomThreshold) < topVal);
                        double bottomVal = (bottomSum - display.MinY) / (count - 1);
                        // A black level at or below 1 is never flagged. Example in calculation
                        // mode: MinY 2 against a mean of 1.5 gives 2 * 0.8 = 1.6 > 1.5, so it is
                        // flagged.
                        display.MinY_High = ((display.MinY > 1) && ((display.MinY * topThreshold) > bottomVal));
                        if (display.MaxY_Low || display.MinY_High)
                        {
                            acceptUserResponse = false;
                            UI_IUserInteraction.ShowUserMessage(String.Format(Localizer.LOC("DISPLAY_MATCING_PERF"), display.Name, display.DisplayInfo.Col, display.DisplayInfo.Row), "", MessageBoxIcon.Asterisk);
                        }
                    }
                }
            }
 
            
            // Any flagged display has already raised its own message. In that case verify mode
            // ends here without a summary.
            if (verifyOnly)
            {
                if (acceptUserResponse)
                {
                    UI_IUserInteraction.ShowUserMessage(Localizer.LOC("DISPLAY_MATCING_VERIFIED"), "", MessageBoxIcon.Asterisk);
                    return;
                }
            }
            else
            {
                if (count > 0)
                {
                    bool calcAccept = true;
                    // Asks the user when the common range gives less than 5:1 contrast. Example:
                    // top 100 and bottom 25 gives 100 < 125, so the user is asked, and No leaves
                    // the totals row untouched.
                    if (top < (5*bottom))
                    {
                        DialogResult ratioResult = UI_IUserInteraction.GetUserResponse(Localizer.LOC("DISPLAY_MATCHING_BAD_CR"), "", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                        calcAccept = ratioResult == DialogResult.Yes;                        
                    }
                    
                    if (calcAccept)
                    {                        
                        // The totals row has no display behind it, so these setters mark it
                        // measured and dirty through UpdateDisplay, until SaveTargets clears the
                        // flag.
                        TotalsRow.MinY = bottom;
                        TotalsRow.MaxY = top;
                        if (IncludeGamut)
                        {
                            TotalsRow.Red.x = triangle.Red.X;
                            TotalsRow.Red.y = triangle.Red.Y;
                            TotalsRow.Green.x = triangle.Green.X;
                            TotalsRow.Green.y = triangle.Green.Y;
                            TotalsRow.Blue.x = triangle.Blue.X;
                            TotalsRow.Blue.y = triangle.Blue.Y;
                        }
                        else
                        {
                            CalGamut d65 = CalGamut.GetD65();
                            TotalsRow.Red.x = d65.Red.x;
                            TotalsRow.Red.y = d65.Red.y;
                            TotalsRow.Green.x = d65.Green.x;
                            TotalsRow.Green.y = d65.Green.y;
                            TotalsRow.Blue.x = d65.Blue.x;
                            TotalsRow.Blue.y = d65.Blue.y;
                        }
                    }
                }
            }
        }
    }
        
    /// <summary>
    /// One row of the matching table. It is either tied to a display, in which case every change to
    /// MinY, MaxY or a primary is written to that display's aux data and saved, or it is the totals
    /// row, which holds the combined targets and only tracks IsDirty.
    /// </summary>
    public class WorkstationDisplayInfo : INotifyPropertyChanged
    {
        private IDisplays _DisplayInfo;
        public IDisplays DisplayInfo
        {
            get { return _DisplayInfo; }
        }

        private SingleColorTarget _Red = new SingleColorTarget() { Color = GamutColor.R };
        public SingleColorTarget Red
        {
            get { return _Red; }
        }

        private SingleColorTarget _Green = new SingleColorTarget() { Color = GamutColor.G };
        public SingleColorTarget Green
        {
            get { return _Green; }
        }

        private SingleColorTarget _Blue = new SingleColorTarget() { Color = GamutColor.B };
        public SingleColorTarget Blue
        {
            get { return _Blue; }
        }
        

        /// <summary>
        /// Values are copied into the backing fields and targets before the change handlers are
        /// attached, so building a row does not run UpdateDisplay or save the display.
        /// </summary>
        public WorkstationDisplayInfo(IDisplays display)
        {
            this._DisplayInfo = display;
            Name = display.Model;
            this._IsTotalRow = false;
            this._MinY = display.AuxData.MinY;
            this._MaxY = display.AuxData.MaxY;

            this.Red.CopyFrom(display.AuxData.RedTarget);
            this.Green.CopyFrom(display.AuxData.GreenTarget);
            this.Blue.CopyFrom(display.AuxData.BlueTarget);

            this.Red.PropertyChanged += this.singleTargetChanged;
            this.Green.PropertyChanged += this.singleTargetChanged;
            this.Blue.PropertyChanged += this.singleTargetChanged;
        }

        void singleTargetChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateDisplay();
        }

        /// <summary>
        /// The totals row has no DisplayInfo and does not listen to its primaries, so only MinY and
        /// MaxY changes mark it dirty.
        /// </summary>
        public WorkstationDisplayInfo(string totalRowName)
        {
            Name = totalRowName;
            _IsTotalRow = true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private string _Name;
        public string Name
        {
            get { return _Name; }
            private set
            {
                if (value != _Name)
                {
                    _Name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        private double _MinY;
        public double MinY
        {
            get { return _MinY; }
            set
            {
                if (value != _MinY)
                {
                    _MinY = value;
                    UpdateDisplay();
                    OnPropertyChanged("MinY");
                }
            }
        }

        private double _MaxY;
        public double MaxY
        {
            get { return _MaxY; }
            set
            {
                if (value != _MaxY)
                {
                    _MaxY = value;
                    UpdateDisplay();
                    OnPropertyChanged("MaxY");
                }
            }
        }


        private bool _IsTotalRow;
        public bool IsTotalRow
        {
            get { return _IsTotalRow; }
        }

        private bool _IsMeasured;
        public bool IsMeasured
        {
            get { return _IsMeasured; }
            set
            {
                if (value != _IsMeasured)
                {
                    _IsMeasured = value;
                    OnPropertyChanged("IsMeasured");
                }
            }
        }

        private bool _MaxY_Low;
        public bool MaxY_Low
        {
            get { return _MaxY_Low; }
            set
            {
                if (value != _MaxY_Low)
                {
                    _MaxY_Low = value;
                    OnPropertyChanged("MaxY_Low");
                }
            }
        }

        private bool _MinY_High;
        public bool MinY_High
        {
            get { return _MinY_High; }
            set
            {
                if (value != _MinY_High)
                {
                    _MinY_High = value;
                    OnPropertyChanged("MinY_High");
                }
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Runs on any change, including a manual edit, so it also marks the row measured. A
        /// display row copies all five values to the display's aux data and saves them. The totals
        /// row only sets IsDirty.
        /// </summary>
        private void UpdateDisplay()
        {
            IsMeasured = true;
            if (DisplayInfo != null)
            {
                DisplayInfo.AuxData.MaxY = this.MaxY;                
                DisplayInfo.AuxData.MinY = this.MinY;
                DisplayInfo.AuxData.RedTarget.CopyFrom(this.Red);
                DisplayInfo.AuxData.GreenTarget.CopyFrom(this.Green);
                DisplayInfo.AuxData.BlueTarget.CopyFrom(this.Blue);

                DisplayInfo.SaveChanges();

            }
            else
            {
                IsDirty = true;
            }
            
        }

        private bool _IsDirty;
        public bool IsDirty
        {
            get
            {
                // Reads false while SaveTargets runs, so the row does not show as dirty mid-save.
                if (InUpdate)
                {
                    return false;
                }

                return _IsDirty;
            }
            set
            {
                if (value != _IsDirty)
                {
                    _IsDirty = value;
                    OnPropertyChanged("IsDirty");
                }
            }
        }

        private bool _InUpdate;
        public bool InUpdate
        {
            get { return _InUpdate; }
            set
            {
                if (value != _InUpdate)
                {
                    _InUpdate = value;
                    OnPropertyChanged("InUpdate");
                    // IsDirty depends on InUpdate, so listeners are told to read it again.
                    OnPropertyChanged("IsDirty");
                }
            }
        }
    }
}
