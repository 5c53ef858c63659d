/*
 * Abstract base for chart child windows. It registers title, single-point, axis and (when
 * interactive run types are given) interactive properties, gets a chart view model from the
 * subclass, and binds to the data set that matches the current run type. Changes to the subtype,
 * run type, axis or window context re-run InitDataSet, SetInteractiveState and the abstract
 * SetScale. Data set events refresh the chart bindings and the scale. InitDataSet detaches the
 * previous data set's handlers before attaching the new one, and DisposeManaged removes the same
 * subscriptions.
 */
using Cal.CalIO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Reflection;

namespace CalMAN_Workflow
{
    public abstract class BaseChartWindow : ChildWindow, IBaseChartWindow
    {
        #region Protected Fields
        /// <summary>
        /// Run types for which the Interactive box may be enabled, tested with Contains in
        /// SetInteractiveState; when this is empty, the interactive handlers and checkbox are never
        /// set up.
        /// </summary>
        protected RunType[] interactiveRunTypes;
        /// <summary>
        /// Subtypes that must also match, together with the run type, before the Interactive box is
        /// enabled.
        /// </summary>
        protected ChartSubType[] interactiveSubTypes;
        /// <summary>
        /// Backing field for CurrentDataset; the window's data handlers are attached to whatever
        /// set this holds.
        /// </summary>
        private CalDataSet _CurrentDataset;

        #endregion

        /// <summary>
        /// Assigned once in the constructor from GetChartVMObj; it stays null while the earlier
        /// restore steps run.
        /// </summary>
        public BaseChartVM CurrentChartVM { get; private set; }                

        #region Protected Methods
        /// <summary>
        /// Called from the base constructor, so an override runs before any derived constructor
        /// body and must not depend on state set there.
        /// </summary>
        protected abstract BaseChartVM GetChartVMObj();
        #endregion


        /// <summary>
        /// This default is replaced by the axisProp constructor argument before any handler is
        /// attached to it.
        /// </summary>
        private readonly AxisProperty _AxisProp = new AxisProperty(true, true, new ZeroRootedAxis(1d));
        public AxisProperty AxisProp
        {
            get
            {
                return _AxisProp;
            }
        }


        /// <summary>
        /// Each checkbox property is restored from saved data and then added to CheckBoxProps in
        /// the constructor; Interactive is added only when interactive run types exist.
        /// </summary>
        private CheckBoxProperty _ShowTitle = new CheckBoxProperty(CheckBoxTypes.SHOWTITLE);
        public CheckBoxProperty ShowTitle
        {
            get
            {
                return _ShowTitle;
            }
        }

        private CheckBoxProperty _SinglePoint = new CheckBoxProperty(CheckBoxTypes.SINGLEPOINT);
        public CheckBoxProperty SinglePoint
        {
            get
            {
                return _SinglePoint;
            }
        }

        private CheckBoxProperty _Interactive = new CheckBoxProperty(CheckBoxTypes.INTERACTIVE);
        public CheckBoxProperty Interactive
        {
            get
            {
                return _Interactive;
            }
        }


        #region Constructors

        public BaseChartWindow(ChildWindowBaseVM newChildWindowContext, ChildWindowTypes WindowType, DataHistoryReportPageBase parent, ChildWindowSaved restoreData, AxisProperty axisProp, ChartSubType[] chartSubTypes, RunType[] chartRunTypes, RunType[] interactiveRunTypes, ChartSubType[] interactiveSubTypes)
            : base(newChildWindowContext, WindowType, parent, restoreData, chartSubTypes, chartRunTypes)
        {
            this.childWindowContext.ChartSourceProp.MultiModeEnabled = true;

            ShowTitle.RestoreData(restoreData);
            CheckBoxProps.CheckBoxes.Add(ShowTitle);
            SinglePoint.RestoreData(restoreData);
            CheckBoxProps.CheckBoxes.Add(SinglePoint);
            // The axis is swapped in before subscribing and restoring, so changes raised by
            // RestoreData reach AxisProp_PropertyChanged while CurrentChartVM is still null.
            _AxisProp = axisProp;
                AxisProp.PropertyChanged += AxisProp_PropertyChanged;
            AxisProp.RestoreData(restoreData);
            _Properties.Add(AxisProp);

            // The view model is created only after the checkbox and axis restores, and before the
            // handlers that call SetScale are attached.
            CurrentChartVM = GetChartVMObj();
            this.SubTypeProps.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(SubTypeProps_PropertyChanged);
            this.RunTypeProp.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(RunTypeProp_PropertyChanged);
            this.childWindowContext.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(DataSourceProp_PropertyChanged);


            this.interactiveRunTypes = interactiveRunTypes;
            this.interactiveSubTypes = interactiveSubTypes;
            // An empty array skips every interactive subscription, so SetInteractiveState can
            // still run but only ever turns off a box that was never added.
            if (interactiveRunTypes.Length > 0)
            {
                this.childWindowContext.PropertyChanging += new System.ComponentModel.PropertyChangingEventHandler(childWindowContext_PropertyChanging);
                this.childWindowContext.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(childWindowContext_PropertyChanged);
                Interactive.RestoreData(restoreData);
                CheckBoxProps.CheckBoxes.Add(Interactive);
                // Only a CalContext raises InteractiveControlsChanged; other context types get no
                // interactive refresh.
                var cCalCont = newChildWindowContext.ChildCalContext as CalContext;
                if (cCalCont != null)
                {
                    cCalCont.InteractiveControlsChanged += new EventHandler(ResetInteractive);
                }
            }
            // Needs ChildCalContext.Data to be present, because the run-type switch reads from it
            // without checks.
            InitDataSet();
        }


        private void AxisProp_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {

            // The null check skips rescaling during construction, when the restore raises
            // CurrentMode before the view model exists.
            if (e.PropertyName == "CurrentMode" && CurrentChartVM != null)
            {
                SetScale();
            }
        }

        private void SubTypeProps_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A new subtype can change both interactive eligibility and the value range, so both
            // are recomputed.
            if (e.PropertyName == "SelectedSubType")
            {
                SetInteractiveState();
                SetScale();
            }
        }

        private void DataSourceProp_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // When the whole context is replaced, bindings to Data are told to refresh and the
            // data set is re-chosen from the new context. InRestore is set only for the duration
            // of InitDataSet.
            if (e.PropertyName == "ChildCalContext")
            {
                this.OnPropertyChanged("Data");
                InRestore = true;
                    InitDataSet();
                InRestore = false;
                SetScale();
            }
        }

        private void RunTypeProp_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A run-type change picks a different data set (for example GAMUT_L switches to
            // GamutLuminanceData) and can change whether interactive mode is allowed.
            if (e.PropertyName == "CurrentRunType")
            {
                this.InitDataSet();
                SetInteractiveState();
            }
        }

        private void AutoScale_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {

            if (e.PropertyName == "EffectiveCheck")
            {
                SetScale();
            }
        }

        #endregion


        protected abstract void SetScale();

        /// <summary>
        /// Name of the MeasureDataPoint property read by reflection in
        /// GetIndependantValsFromGrayscaleBitarray; an override must name a public property of that
        /// type.
        /// </summary>
        protected virtual string theIndependentValue
        {
            get
            {
                return "Label";
            }
        }

        public CalDataSet CurrentDataset
        {
            get
            {
                return this._CurrentDataset;
            }
            set
            {
                // Notifies only when the reference actually changes, so assigning the same set
                // twice raises nothing.
                if (this._CurrentDataset != value)
                {
                    this._CurrentDataset = value;
                    this.OnPropertyChanged("CurrentDataset");
                }
            }
        }
        /// <summary>
        /// Passes straight through to the current context's data with no null checks.
        /// </summary>
        public CalData Data
        {
            get
            {
                return childWindowContext.ChildCalContext.Data;
            }
        }
        protected void InitDataSet()
        {
            // Detaching first keeps each handler to a single subscription, even when the switch
            // picks the same set again.
            if (CurrentDataset != null)
            {
                CurrentDataset.CursorMoved -= new PatternCursorEventHandler(DataCursorMoved);
                CurrentDataset.DataChanged -= new EventHandler(DataChanged);  
                CurrentDataset.DataPointsUpdated -= new EventHandler(DataPointsUpdated);
                if (CurrentDataset is GamutDataSet)
                {
                    (CurrentDataset as GamutDataSet).TargetGamutChanged -= new EventHandler(GamutUpdated);
                }
            }
            // Any run type not listed falls back to GrayScaleData, the same as GRAYSCALE.
            switch (this.RunTypeProp.CurrentRunType)
            {
                case RunType.GAMUT:                    
                    // Only the gamut set raises TargetGamutChanged to this window; the cast
                    // assumes GamutData is a GamutDataSet.
                    this.CurrentDataset = childWindowContext.ChildCalContext.Data.GamutData;
                    (CurrentDataset as GamutDataSet).TargetGamutChanged += new EventHandler(GamutUpdated); 
                    break;
                case RunType.GAMUT_L:                    
                    this.CurrentDataset = childWindowContext.ChildCalContext.Data.GamutLuminanceData;
                    break;
                case RunType.GAMUT_S:
                    this.CurrentDataset = childWindowContext.ChildCalContext.Data.GamutSaturationData;
                    break;
                case RunType.COLORCHECKER:
                    this.CurrentDataset = childWindowContext.ChildCalContext.Data.ColorCheckerData;
                    break;
                case RunType.GRAYSCALE:
                    this.CurrentDataset = childWindowContext.ChildCalContext.Data.GrayScaleData;
                    break;
                case RunType.CUBE:
                    this.CurrentDataset = childWindowContext.ChildCalContext.Data.CubeData;
                    break;
                case RunType.SPECTRUM:
                    this.CurrentDataset = childWindowContext.ChildCalContext.Data.SpectrumData;
                    break;
                default:
                    this.CurrentDataset = childWindowContext.ChildCalContext.Data.GrayScaleData;
                    break;
            }
            // Handlers are attached after the assignment, so they always belong to the set now
            // held in CurrentDataset.
            CurrentDataset.CursorMoved += new PatternCursorEventHandler(DataCursorMoved);
            CurrentDataset.DataChanged += new EventHandler(DataChanged); 
            CurrentDataset.DataPointsUpdated += new EventHandler(DataPointsUpdated);
        }   
        /// <summary>
        /// Empty hook for subclasses; it is only wired up while the run type is GAMUT.
        /// </summary>
        protected virtual void GamutUpdated(object sender, EventArgs e)    {

        }

        /// <summary>
        /// Walks the grayscale measurements in their stored order and keeps the reflected property
        /// value of each point whose PatternIndex is inside the bit array and set. For example,
        /// bits {true,false,true} over patterns 0 to 4 yield the values of patterns 0 and 2, and
        /// patterns 3 and 4 fall outside the array and are skipped. A null array gives an empty
        /// list.
        /// </summary>
        protected List<string> GetIndependantValsFromGrayscaleBitarray(BitArray activeBits)
        {
            var vals = new List<string>();
            var tt = typeof(MeasureDataPoint);
            var pi = tt.GetProperty(theIndependentValue);
            if (activeBits != null)
            {
                int index;
                foreach (MeasureDataPoint entry in childWindowContext.ChildCalContext.Data.GrayScaleData.Measurements)
                {
                    index = entry.PatternIndex;
                    if (index < activeBits.Length && activeBits[index])
                    {
                        vals.Add(pi.GetValue(entry, null).ToString());
                    }
                }
            }
            return vals;
        }
        #region Protected Virtual Methods
                
       
        /// <summary>
        /// New or removed points need the chart series rebuilt before the range is recomputed.
        /// </summary>
        protected virtual void DataPointsUpdated(object sender, EventArgs e)
        {            
            ResetChartBindings();
            SetScale();
        }
        
        /// <summary>
        /// Changed values only move the range, so only the scale is refreshed.
        /// </summary>
        protected virtual void DataChanged(object sender, EventArgs e)
        {
            SetScale();
        }

        /// <summary>
        /// Cursor moves matter only in single-point mode, where the shown point follows the cursor.
        /// </summary>
        protected virtual void DataCursorMoved(object sender, PatternCursorEventArgs e)
        {            
            if (this.SinglePoint.EffectiveCheck)
            {
                // if we don't already have single point checked, we don't care here
                ResetChartBindings();
                SetScale();
            }
            
            
        }

        #endregion

        /// <summary>
        /// Rebinds targets, then measured values, and then interactive values, the last only for
        /// interactive view models.
        /// </summary>
        private void ResetChartBindings()
        {
            CurrentChartVM.SetTargets();
            CurrentChartVM.SetMeasured();
            if (CurrentChartVM is BaseInteractiveChartVM)
            {
                (this.CurrentChartVM as BaseInteractiveChartVM).SetInteractive();                            
            }
        }

        #region Restore Methods

        public override void RestoreChildWindow2(ChildWindowSaved restoreData)
        {
            base.RestoreChildWindow2(restoreData);           
        }

        /// <summary>
        /// Fires after the context swap, so ChildCalContext here is the new context and receives
        /// the subscription that the PropertyChanging handler removed from the old one.
        /// </summary>
        private void childWindowContext_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var theContext = childWindowContext.ChildCalContext as CalContext;
            if (theContext != null)
            {

                if (e.PropertyName == "ChildCalContext")                
                {

                    theContext.InteractiveControlsChanged += new EventHandler(ResetInteractive);
                    SetInteractiveState();

                }               
            }            
        }

        /// <summary>
        /// Raised by the context when its interactive controls change; subclasses may extend it.
        /// </summary>
        protected virtual void ResetInteractive(object sender, EventArgs e)
        {
            this.SetInteractiveState();

        }

        /// <summary>
        /// The box is enabled only when the licence grants the interactive feature, the context is
        /// a CalContext, the run type and subtype are both in the interactive lists, and
        /// ChartInteractiveCheck agrees. Otherwise it is disabled.
        /// </summary>
        public void SetInteractiveState()
        {
            bool enableInteractive = false;
            if (childWindowContext.AppLicensing.CurrentPermissions.Features.InteractivControl)
            {
                var theContext = childWindowContext.ChildCalContext as CalContext;
                if (theContext != null)
                {
                    if (this.interactiveRunTypes.Contains(this.RunTypeProp.CurrentRunType) && this.interactiveSubTypes.Contains(this.SubTypeProps.SelectedSubType) && this.ChartInteractiveCheck())
                    {
                        enableInteractive = true;
                    }
                }

            }
            this.Interactive.IsBoxEnabled = enableInteractive;
        }

        /// <summary>
        /// The base returns false, so a subclass must override this before interactive mode can
        /// ever be enabled.
        /// </summary>
        protected virtual bool ChartInteractiveCheck()
        {
            return false;
        }
        /// <summary>
        /// Fires before the swap, while ChildCalContext still refers to the old context, so its
        /// handler is detached before the reference is lost.
        /// </summary>
        private void childWindowContext_PropertyChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e)
        {
            var theContext = childWindowContext.ChildCalContext as CalContext;
            if (theContext != null)
            {
                if (e.PropertyName == "ChildCalContext" && theContext != null)
                {
                    theContext.InteractiveControlsChanged -= new EventHandler(ResetInteractive);
                }
            }
        }

        #endregion
        /// <summary>
        /// Removes every subscription made by the constructor, InitDataSet and the context
        /// handlers, so the window is no longer reachable from longer-lived objects.
        /// </summary>
        protected override void DisposeManaged()
        {
            this.childWindowContext.PropertyChanging -= new System.ComponentModel.PropertyChangingEventHandler(childWindowContext_PropertyChanging);
            this.childWindowContext.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(childWindowContext_PropertyChanged);
            var theContext = childWindowContext.ChildCalContext as CalContext;
            if (theContext != null)
            {
                theContext.InteractiveControlsChanged -= new EventHandler(ResetInteractive);                
            }
            if (this.RunTypeProp != null)
            {
                this.RunTypeProp.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(RunTypeProp_PropertyChanged);                            
            }
            if (this.SubTypeProps != null)
            {

                this.SubTypeProps.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(SubTypeProps_PropertyChanged);
            }
            if (childWindowContext != null)
            {
                this.childWindowContext.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(DataSourceProp_PropertyChanged);
                this.childWindowContext.PropertyChanging -= new System.ComponentModel.PropertyChangingEventHandler(childWindowContext_PropertyChanging);
                this.childWindowContext.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(childWindowContext_PropertyChanged);

            }
            if (CurrentDataset != null)
            {
                CurrentDataset.CursorMoved -= new PatternCursorEventHandler(DataCursorMoved);
                CurrentDataset.DataChanged -= new EventHandler(DataChanged);
                CurrentDataset.DataPointsUpdated -= new EventHandler(DataPointsUpdated);
                if (CurrentDataset is GamutDataSet)
                {
                    (CurrentDataset as GamutDataSet).TargetGamutChanged -= new EventHandler(GamutUpdated);
                }
            }
            if (this.AxisProp != null)
            {
                this.AxisProp.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(AxisProp_PropertyChanged);
            }
            
            // Clearing the data set raises a CurrentDataset change if a set was held; this happens
            // before the base teardown.
            CurrentDataset = null;
            base.DisposeManaged();
        }
    }
}
