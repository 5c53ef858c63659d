using CalBinding;
using Binding = CalBinding.Binding;
using Cal.CalIO;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CalAppPlatform;
using System.Threading;
using System.Windows.Forms;

namespace CalMAN_Workflow
{
    public class MeterProfilerVM : PrivateContextVM_Base
    {
        // Create locker for multi-threading
        private object syncRoot = new object();


        // The custom eventhandler when the profile that is being viewed 
        //	visually has been changed by the ViewModel
        public event ProfileModeChangedEventHandler ProfileModeChanged;

        #region Vars
            // A manager for fancy interactions between Contexts
            Cal.CalIO.ContextManager contextManager;
            // Collection of the available Common Meter Modes between the Reference and Target
            MeterMode[] _CommonMeterModes = new MeterMode[0];
            // Tracks whether the view should be displaying the name edit text box instead of
            // the name display content
            bool _IsEditingName = false;
            // Should all my action stop?
            bool stopAllIO = false;
            // Is there a context that is calibrating?
            bool _NotCalibrating = true;
            // The last command executed
            ManualResetEvent[] lastCommandsWaits;
            // Should the Reference be facing the projector.
            bool _ReferenceFacingProjector = false;
        #endregion

        public AppContext TheAppContext {
            get { return appContext; }
        }

        /// <summary>
        /// The context of the meter being profiled
        /// </summary>
        public CalContext TargetContext { get; private set; }

        /// <summary>
        /// The context of the meter used as the reference
        /// </summary>
        public CalContext ReferenceContext { get; private set; }

        #region Intialization
        /// <summary>
        /// Creates the Meter Profiler View
        /// </summary>
        /// <param name="appContext"></param>
        public MeterProfilerVM( AppContext appContext )
            : base( appContext ){
            if (appContext == null)
                throw new ArgumentNullException("appContext");

            MasterOptionsChanged += new EventHandler(MeterProfilerVM_MasterOptionsChanged);

            contextManager = appContext.TheContextManager;
            contextManager.PropertyChanged += new PropertyChangedEventHandler(contextManager_PropertyChanged);
            
            // Contexts must exist before SetDefaultMeters and SetCommonMeterModes, since both read
            // the contexts' MeterResponse.
            SetupContexts();

            SetDefaultMeters(true);

            SetCommonMeterModes();

            {
                // The path starts at this VM's TargetContext, so replacing the context or its
                // meter or profile still updates CurrentProfile and raises ProfileModeChanged.
                Binding binding = new Binding("TargetContext.MeterResponse.Meter.CurrentProfile");
                binding.Source = this;
                SetBinding(CurrentProfileProperty, binding);
            }

            {
                // Setup data binding
                Binding binding = new Binding("TargetContext.MeterResponse.Meter.CurrentProfile.ModeUsed");
                // The path starts at this VM's TargetContext, so TargetMeterMode follows the
                // profile's ModeUsed and refreshes IsTargetFacingScreen.
                binding.Source = this;
                SetBinding(TargetMeterModeProperty, binding);
            }
        }

        void contextManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "ConnectedMeterResponses":
                    SetDefaultMeters(false);
                    break;
                case "MeterResponse":
                    // Reset our knowledge of the manager's answer
                    TargetContext.MeterResponse = contextManager.MeterResponse;
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// Responds to when there master options is changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void MeterProfilerVM_MasterOptionsChanged(object sender, EventArgs e)
        {
            // Copy Information for UnWiring
            CalContext targetTmpCon = TargetContext;
            CalContext referenceTmpCon = ReferenceContext;
            // add our child options and the children colorspace options to our context options
            SetupContexts();
            // Remove the wiring for the previous contexts after the new ones are setup
            UnwireContexts(targetTmpCon, referenceTmpCon);
            // Moves the bindings on TargetContext to the new context
            OnPropertyChanged("TargetContext");
        }

        /// <summary>
        /// Removes Event Wiring and Avaliablity of Old Contexts
        /// </summary>
        /// <param name="OldTargetContext">the previous target context</param>
        /// <param name="OldReferenceContext">the previous reference context</param>
        private void UnwireContexts(CalContext OldTargetContext, CalContext OldReferenceContext ){
            if (OldTargetContext != null){
                OldTargetContext.PropertyChanged -= TargetContextChanged;
                // Carries the selected meter over to the new target context, so rebuilding the
                // options does not lose the user's meter choice.
                TargetContext.MeterResponse = OldTargetContext.MeterResponse;
                OldTargetContext.Dispose();
            }
            if (OldReferenceContext != null){
                OldReferenceContext.PropertyChanged -= ReferenceContextChanged;
                ReferenceContext.MeterResponse = OldReferenceContext.MeterResponse;
                OldReferenceContext.Dispose();
            }
        }

        /// <summary>
        /// Initializes the Contexts
        /// </summary>
        private void SetupContexts(){
            // This subscribes again each time SetupContexts runs, including on every master
            // options change.
            MasterOptions.PropertyChanged += new PropertyChangedEventHandler(GlobalOptionChanged);
            // Setup Options
            var targetChildOptions = MasterOptions.GetChildOptions("Meter Profiler VM Target",
                WorkflowColorspaceProperties.LayoutSettableColorspaceOptions,
                WorkflowColorspaceProperties.IsolateLevelsOptions);

            TargetContext = contextManager.GetNewContext(targetChildOptions);
            TargetContext.PropertyChanged += new PropertyChangedEventHandler(TargetContextChanged);

            var referenceChildOptions = MasterOptions.GetChildOptions("Meter Profiler VM Reference",
                WorkflowColorspaceProperties.LayoutSettableColorspaceOptions,
                WorkflowColorspaceProperties.IsolateLevelsOptions);

            ReferenceContext = contextManager.GetNewContext(referenceChildOptions);
            ReferenceContext.PropertyChanged += new PropertyChangedEventHandler(ReferenceContextChanged);


            // Picks the largest gamut level at or below 100, so with levels 50, 75, 100 and 110
            // this gives 100. Only when every level is above 100 does it fall back to the overall
            // maximum. Max throws if there are no levels at all.
            var ALGs = from level in MasterOptions.AvailableGamutLevels where level <= 100 select level;

            if (ALGs.Count() > 0)
                GamutLevel = ALGs.Max();
            else
            {
                // There were no Gamut levels that were <= 100,
                // So just pick the highest one available.
                GamutLevel = MasterOptions.AvailableGamutLevels.Max();
            }
        }
        private void GlobalOptionChanged(object sender, PropertyChangedEventArgs e){
            if (e.PropertyName == "Popups")
                OnPropertyChanged("ShowPopups");

            if (e.PropertyName == "currentLevel")
                OnPropertyChanged("currentLevel");
        }

        private void ReferenceContextChanged(Object sender, PropertyChangedEventArgs e){
            if (e.PropertyName == "MeterResponse"){
                SetCommonMeterModes();
                OnPropertyChanged("IsSameMeters");
            }

            // Update the Source Being used
            if (e.PropertyName == "SourceResponse"){
                // The reference always follows the target's source. This is compared first so that
                // setting it does not raise the same change again.
                if (ReferenceContext.SourceResponse != TargetContext.SourceResponse)
                    ReferenceContext.SourceResponse = TargetContext.SourceResponse;
            }
        }
        private void TargetContextChanged(Object sender, PropertyChangedEventArgs e){
            if (e.PropertyName == "MeterResponse"){
                // Make the Manager remember the last used meter for pre selecting in dropdowns
                contextManager.MeterResponse = TargetContext.MeterResponse;
                SetCommonMeterModes();
                OnPropertyChanged("IsSameMeters");
            }

            // Update the Source Being used
            if (e.PropertyName == "SourceResponse"){
                OnPropertyChanged("CurrentSource");
            }
        }

        public bool IsSameMeters
        {
            // This is a reference comparison of the response objects. Both contexts on one meter
            // count as the same.
            get { return ( this.TargetContext.MeterResponse == this.ReferenceContext.MeterResponse ); }
        }

        public ContextManager TheContextManager {
            get { return this.contextManager; }
        }

        #endregion

        #region Events and Binding
        void MeterResponse_PropertyChanged(object sender, PropertyChangedEventArgs e){
            if (e.PropertyName == "CurrentProfile")
                OnPropertyChanged("ProfileMeterMode");
        }
        private static void UpdateCurrentProfile(SimpleDependencyObject d, DependencyPropertyChangedEventArgs e){
            var target = (d as MeterProfilerVM);
            var prof = e.NewValue as MeterProfile;

            target.OnProfileModeChanged(prof.ModeUsed);
        }

        public static SimpleDependencyProperty CurrentProfileProperty = SimpleDependencyProperty.Register("CurrentProfile", typeof(MeterProfile), typeof(MeterProfilerVM),
            new PropertyChangedCallback(UpdateCurrentProfile));

        public MeterProfile CurrentProfile {
            get { return (MeterProfile)GetValue(CurrentProfileProperty); }
            set { SetValue(CurrentProfileProperty, value); }
        }

        private static void UpdateTargetMeterMode (SimpleDependencyObject d, DependencyPropertyChangedEventArgs e){
            var theVM = d as MeterProfilerVM;

            theVM.OnPropertyChanged("IsTargetFacingScreen");
        }

        public static SimpleDependencyProperty TargetMeterModeProperty =
            SimpleDependencyProperty.Register("TargetMeterMode", typeof(MeterMode), typeof(MeterProfilerVM), new PropertyChangedCallback(UpdateTargetMeterMode));

        /// <summary>
        /// Gets the common meter modes between the Target and Reference Meter
        /// </summary>
        public MeterMode[] CommonMeterModes{
            get { return this._CommonMeterModes; }
            set{
                if (value != this._CommonMeterModes){
                    this._CommonMeterModes = value;
                    OnPropertyChanged("CommonMeterModes");
                }
            }
        }
        #endregion

        #region Profile Collection Interaction
        /// <summary>
        /// A function that is bound to the Meters AddProfile function
        /// </summary>
        public void AddProfile(){
            // Lock to one at a time
            bool locked = false;
            try
            {
                // Enter with ref locked, so the finally block only exits a monitor that was
                // actually taken.
                Monitor.Enter(syncRoot, ref locked);
                // The suffix is the profile count plus one. For example, three existing profiles
                // give "…4", and a null list gives "…1".
                int profRead = 1;
                if (TargetContext.MeterResponse.Meter.AvailableProfiles != null)
                {
                    profRead = TargetContext.MeterResponse.Meter.AvailableProfiles.Length + 1;
                }

                // There was a concern that this might be the same name, but it seems to work just fine.
                var tempProf = TargetContext.MeterResponse.Meter.AddProfile(
                    Localizer.LOC("PROFILE_UNTITLED") + profRead);
                TargetContext.MeterResponse.Meter.CurrentProfile = tempProf;
            }
            finally
            {
                    if (locked)
                Monitor.Exit(syncRoot);
            }
        }

        /// <summary>
        /// A function that is bound to the Meter command to remove a profile
        /// </summary>
        public void RemoveProfile()
        {
            bool locked = false;
            try
            {
                Monitor.Enter(syncRoot, ref locked);

                TargetContext.MeterResponse.Meter.RemoveCurrentProfile();

            }
            finally
            {
                if (locked)
                    Monitor.Exit(syncRoot);
            }
        }

        /// <summary>
        /// Gets or sets whether or not the textbox for editing name should be shown
        /// </summary>
        public bool IsEditingName{
            get { return this._IsEditingName; }
            set{
                if (this._IsEditingName != value){
                    this._IsEditingName = value;
                    OnPropertyChanged("IsEditingName");
                }
            }
        }
        #endregion

        #region Source Selection
        public SourceHardwareResponse[] AvailableSources {
            get { return this.contextManager.ConnectedSourceResponses; }
        }
        public SourceHardwareResponse CurrentSource {
            get { return this.TargetContext.SourceResponse; }
            set{
                if (this.TargetContext.SourceResponse != value)
                {
                    TargetContext.SourceResponse = value;
                    // Target and reference are always measured from the same source.
                    ReferenceContext.SourceResponse = value;
                    OnPropertyChanged("CurrentSource");
                }
            }
        }
        #endregion

        #region Static Pattern Stuff
            public System.Collections.ObjectModel.ReadOnlyCollection<double> AvailableGamutLevels{
                get { return this.MasterOptions.AvailableGamutLevels; }
            }

            /// <summary>
            /// Gets or sets the size of the box as a percent
            /// </summary>
            public double GamutLevel{
                get { return TargetContext.Options.GamutLevel; }
                set{
                    if (TargetContext.Options.GamutLevel!= value){
                        TargetContext.Options.GamutLevel = value;
                        ReferenceContext.Options.GamutLevel = value;
                        OnPropertyChanged("GamutLevel");
                    }
                }
            }
        #endregion



        #region Popup Options
            public bool ShowPopups{
                get { return this.ReferenceContext.Options.UI_Options.Popups; }
                set{
                    if (ReferenceContext.Options.UI_Options.Popups != value)
                    {
                        ReferenceContext.Options.UI_Options.Popups = value;
                        TargetContext.Options.UI_Options.Popups = value;
                        OnPropertyChanged("ShowPopups");
                    }
                }
            }
            #endregion



        #region Data Collection
        /// <summary>
        /// A function bound to the Meter Button that begins one pass to make the meter profile
        /// </summary>
        public void SinglePassCreation(){
            // One pass sets up and measures both contexts together behind a single prompt.
            ExecuteReadCommand(ProfilerRun.Both);
        }
        /// <summary>
        /// A function bound to the Meter Button that begins a Dual pass to make the meter profile
        /// </summary>
        public void DualPassCreation(){
            // A dual pass reads the reference first. Its callback then starts a separate Target
            // run with its own prompt.
            ExecuteReadCommand(ProfilerRun.Reference);
        }
            
        /// <summary>
        /// Initializes connected meters, returns false if they are not
        /// </summary>
        /// <returns></returns>
        private bool CheckMeters(){
            String errorMesg;
            bool refReady = this.ReferenceContext.MeterResponse.Meter.IsReady;
            bool targetReady = this.TargetContext.MeterResponse.Meter.IsReady;

            if (!targetReady){
                errorMesg = Localizer.LOC("PROFILE_METER_NEEDS_INIT").Replace("{0}", TargetContext.MeterResponse.DisplayName);
                UI_IUserInteraction.ShowUserMessage(errorMesg, "", MessageBoxIcon.Asterisk);
            }
            if (!refReady){
                errorMesg = Localizer.LOC("PROFILE_METER_NEEDS_INIT").Replace("{0}", ReferenceContext.MeterResponse.DisplayName);
                UI_IUserInteraction.ShowUserMessage(errorMesg, "", MessageBoxIcon.Asterisk);
            }

            // Both readiness checks run first, so the user sees every meter that needs init before
            // the command stops.
            if (!refReady)
                return false;
            return targetReady;
        }

        /// <summary>
        /// A lot of the execute command seems like it could be done much easier
        /// but it all works nicely as is, so its not high priority.
        /// </summary>
        /// <param name="runAsObject"></param>
        private void ExecuteReadCommand(ProfilerRun runAsObject){
            // stopAllIO is read under the same lock DisposeManaged uses to set it, so no new run
            // starts once disposal begins.
            lock (this){
                if (stopAllIO)
                    return;
            }
            // Make our ProfilingRun
            ProfilerRun runType = runAsObject;

            if (CheckMeters() == false)
                return;

            // Check to see if we need the refernce to be facing the projector,
            // if so, then reassign the refmode.
            if (IsTargetFacingScreen && ReferenceFacingProjector)
            {
                // Check to see if the front mode is already in the meter
                var MM = ReferenceContext.MeterResponse.Meter.SupportedMeterModes.Where<MeterMode>(tempMode => tempMode.Value == 12);

                // If it is, then just use it, otherwise, make one manually.
                if (MM.FirstOrDefault<MeterMode>() != null)
                    ReferenceContext.MeterResponse.Meter.MeterMode = MM.FirstOrDefault<MeterMode>();
                else
                    ReferenceContext.MeterResponse.Meter.MeterMode = new MeterMode() { Value = 12, Key = "", Name = ""};
            }


            // Assign the mode to the meter.
            TargetContext.MeterResponse.Meter.MeterMode = TargetContext.MeterResponse.Meter.CurrentProfile.ModeUsed;

            // If we are validating, there is no need to clear the current matrix.
            if (runType != ProfilerRun.Validate)
                this.TargetContext.MeterResponse.Meter.CurrentProfile.Matrix.Initialize();

            // if we are looking at a meter that has a passive mode, assign the passive mode to the built in meter.
            // passive modes are those where the reference is not faced towards the projector.
            MeterProfile PassiveProfile = ReferenceContext.MeterResponse.Meter.AvailableProfiles.FirstOrDefault<MeterProfile>
                (MeterProfile => MeterProfile.IsPassive == true);
            // The reference switches to its first passive profile unless its current one is
            // already passive.
            if (PassiveProfile != null && !ReferenceContext.MeterResponse.Meter.CurrentProfile.IsPassive)
            {
                ReferenceContext.MeterResponse.Meter.CurrentProfile = PassiveProfile;
            }


            String message = null;			// The message for our box of users in the UI
            CalContext[] contextsSubjectToCommand = null;		// The Contexts to execute the command on
            SendOrPostCallback callback = null;					// What to do when done
            MessageBoxIcon icon = MessageBoxIcon.Asterisk;				// The Icon of the user notification
            bool stopAndRequestUser = true;						// Do we need to ask the user anything?

            // Configure our logging and command type overall
            switch (runType){
                case ProfilerRun.Both:
                    contextsSubjectToCommand = new CalContext[] { TargetContext, ReferenceContext};
                    // References must be read first to ensure the profile  is valid
                    message = Localizer.LOC("PROFILE_PREPARE_METERS")
                        .Replace("{0}", ReferenceContext.MeterResponse.DisplayName)
                        .Replace("{1}", TargetContext.MeterResponse.DisplayName);

                    callback = (object param0 ) => UpdateProfileFromMeasures();
                    icon = MessageBoxIcon.Exclamation;
                    break;
                case ProfilerRun.Reference:
                    contextsSubjectToCommand = new CalContext[] {ReferenceContext};
                    // References must be read first to ensure the profile  is valid
                    message = Localizer.LOC("PROFILE_PREPARE_METER").Replace("{0}", ReferenceContext.MeterResponse.DisplayName);

                    // The target run is started from the completion callback, so it only begins
                    // after the reference measure finishes.
                    callback = (object param0 ) => ExecuteReadCommand(ProfilerRun.Target);
                    break;

                case ProfilerRun.Target:
                    contextsSubjectToCommand = new CalContext[] { TargetContext};
                    // References must be read first to ensure the profile  is valid
                    message = Localizer.LOC("PROFILE_PREPARE_METER").Replace("{0}", TargetContext.MeterResponse.DisplayName);
                    callback = (object param0 ) => UpdateProfileFromMeasures();
                    break;
                case ProfilerRun.Validate:
                    contextsSubjectToCommand = new CalContext[] { TargetContext};
                    // Validation goes straight to the meters without a prompt.
                    stopAndRequestUser = false;
                    callback = (object param0 ) => this.ValidateProfile();
                    break;
                default:
                    break;
            }
            // If we need to check the user for whether or not we should continue, make sure we do that.
            if (stopAndRequestUser && UI_IUserInteraction.GetUserResponse(message,
                    "", MessageBoxButtons.OKCancel, icon) != DialogResult.OK)
                return;							// The user wants to stop the command from going on

            // Reset, init, setup and measure are queued in this order on the same contexts. Only
            // the measure command carries the callback, so profile work happens after all four.
            List<ManualResetEvent> lastCommandWaits = new List<ManualResetEvent>();

            // Now do all the commands, as there won't be any user interaction hence forth
            // in this command executing process
            // *RESET and PREP*
            MeterCommand ResetCommand = new MeterCommand(RunType.NonTest,
                MeterCommandTypes.IndividualFunction, (int)MeterEventCommand.Reset);
            ContextIOCommand resetIOCommand = new ContextIOCommand(ResetCommand, contextsSubjectToCommand);
            IOManager.Instance.EnqueueSyncCommand(resetIOCommand);

            lastCommandWaits.Add(resetIOCommand.WaitHandle);

            // Our next command in the queue will be to initialize the meters

            MeterCommand initCommand = new MeterCommand(RunType.NonTest,
                MeterCommandTypes.IndividualFunction, (int)MeterEventCommand.Init);

            ContextIOCommand initIOCommand = new ContextIOCommand(initCommand, contextsSubjectToCommand);
            IOManager.Instance.EnqueueSyncCommand(initIOCommand);

            lastCommandWaits.Add(initIOCommand.WaitHandle);

            // Now setup the meters

            MeterCommand prepCommand = new MeterCommand(RunType.NonTest,
                MeterCommandTypes.IndividualFunction, (int)MeterEventCommand.Setup);

            ContextIOCommand prepCommandIO = new ContextIOCommand(prepCommand, contextsSubjectToCommand);

            IOManager.Instance.EnqueueSyncCommand(prepCommandIO);
            lastCommandWaits.Add(prepCommandIO.WaitHandle);

            // *Reference Reading* (for both) [1/2] *Unpolished Target Reading* (for target) ||

            MeterCommand measureCommand = new MeterCommand(RunType.NonTest,
                MeterCommandTypes.IndividualFunction, (int)MeterEventCommand.Measure);

            ContextIOCommand measureIOCommand = new ContextIOCommand(measureCommand, contextsSubjectToCommand,
                callback, null);

            IOManager.Instance.EnqueueSyncCommand(measureIOCommand);
            lastCommandWaits.Add(measureIOCommand.WaitHandle);

            lock (this){       // Update our internal last Command Wait Array
                // Stored under lock so DisposeManaged waits on the handles of the latest run.
                lastCommandsWaits = lastCommandWaits.ToArray();
            }

        }

        /// <summary>
        /// Given a valid meter and loaded Reference Context,
        /// loads the rows of the meter profile based on the
        /// reference and target contexts.
        /// <para>Requires: Reference and Target have valid measure data</para>
        /// </summary>
        public void UpdateProfileFromMeasures(){
            // Load the Reference and target into the profile and interpolate accordingly
            TargetContext.MeterResponse.Meter.CurrentProfile.CreateMatrixFromMeasures(
                ReferenceContext.Data, TargetContext.Data, TargetContext.MeterResponse.Meter.MeterMode);

            ValidateProfile();

        }
        /// <summary>
        /// Compares the Color drift between the reference and Target Context
        /// and checks the resulting profile matrix
        /// </summary>
        public void ValidateProfile(){

            // White and measures 1 to 3 are taken from both contexts and compared pairwise.
            MeasureDataPoint Refmeas = ReferenceContext.Data.GamutData.GetSingleMeasure(GamutColor.White);
            MeasureDataPoint Tarmeas = TargetContext.Data.GamutData.GetSingleMeasure(GamutColor.White);
            MeasureDataPoint RedRefmeas = ReferenceContext.Data.GamutData.GetSingleMeasure(1);
            MeasureDataPoint RedTarmeas = TargetContext.Data.GamutData.GetSingleMeasure(1);
            MeasureDataPoint GreenRefmeas = ReferenceContext.Data.GamutData.GetSingleMeasure(2);
            MeasureDataPoint GreenTarmeas = TargetContext.Data.GamutData.GetSingleMeasure(2);
            MeasureDataPoint BlueRefmeas = ReferenceContext.Data.GamutData.GetSingleMeasure(3);
            MeasureDataPoint BlueTarmeas = TargetContext.Data.GamutData.GetSingleMeasure(3);

            double actual_xDiff, actual_yDiff, bigYPercent;
            bool resultIsGood = verifyMeasures(Refmeas, Tarmeas, out actual_xDiff, out actual_yDiff, out bigYPercent);

            double actualRed_xDiff, actualRed_yDiff, bigYPercentRed;
            bool resultIsGoodRed = verifyMeasures(RedRefmeas, RedTarmeas, out actualRed_xDiff, out actualRed_yDiff, out bigYPercentRed);

            double actualGreen_xDiff, actualGreen_yDiff, bigYPercentGreen;
            bool resultIsGoodGreen = verifyMeasures(GreenRefmeas, GreenTarmeas, out actualGreen_xDiff, out actualGreen_yDiff, out bigYPercentGreen);

            double actualBlue_xDiff, actualBlue_yDiff, bigYPercentBlue;
            bool resultIsGoodBlue = verifyMeasures(BlueRefmeas, BlueTarmeas, out actualBlue_xDiff, out actualBlue_yDiff, out bigYPercentBlue);

            if (!(resultIsGood && resultIsGoodRed && resultIsGoodGreen && resultIsGoodBlue))
                UI_IUserInteraction.ShowUserMessage(Localizer.LOC("PROFILE_DRIFT"), "", MessageBoxIcon.Exclamation);

            // If we arent targetting the screen, we don't need to check the matrix.

            if (! (IsTargetFacingScreen && ReferenceFacingProjector) )
                CheckMatrix(TargetContext.MeterResponse.Meter.CurrentProfile.Matrix);

        }

        /// <summary>
        /// Checks the actual and relative measures to decide if the drift between the values are alarming
        /// </summary>
        /// <param name="reference">Average reference measure</param>
        /// <param name="measured">Average Target measure</param>
        /// <param name="actual_xDiff">the average x value difference</param>
        /// <param name="actual_yDiff">the average y value difference</param>
        /// <param name="bigYPercent">the average relative YPercent</param>
        /// <returns>true if they seem acceptable and false if there is to much difference</returns>
        private bool verifyMeasures(MeasureDataPoint reference, MeasureDataPoint measured, out double actual_xDiff, out double actual_yDiff, out double bigYPercent ){

            // x and y may differ by at most 0.004, and Y by at most 5% relative. For example, x
            // 0.3127 against 0.3160 differs by 0.0033 and passes. A Y ratio of 0.94 is 6% off and
            // fails.
            double maxXDiff = 0.004;
            double maxYDiff = 0.004;
            double maxYPercent = 0.05;


            bool showMort = true;

            actual_xDiff = Math.Abs(reference.x - measured.x);
            if (actual_xDiff > maxXDiff)
                showMort = false;

            actual_yDiff = Math.Abs(reference.y - measured.y);
            if (actual_yDiff > maxYDiff)
                showMort = false;

            // This is a ratio of target to reference, so 1 means equal luminance.
            bigYPercent = measured.Y / reference.Y;
            if (Math.Abs(bigYPercent - 1) > maxYPercent)
                showMort = false;

            return showMort;


        }

        /// <summary>
        /// Checks that the profile matrix stays close to identity and warns the user if it does not
        /// </summary>
        /// <param name="matrix">The profile matrix to check</param>
        private void CheckMatrix(MeterProfile_XYZ matrix){
            double maxOffDiagonal = 0.2;
            double maxDiagonalDiff = 0.4;
            double diff;
            bool isSane = true;

            // Rows 0 to 2 are checked against columns 1 to 3. Column col is the diagonal for row
            // col-1, so rows[0][1], rows[1][2] and rows[2][3] must lie within 0.4 of 1. All other
            // cells must lie within 0.2 of 0.
            for (int row = 0; row < 3; row++){
                for (int col = 1; col < 4; col++){
                    double value = matrix.Rows[row].ToArray()[col];

                    if (col - 1 == row){
                        // The diagonal should be close to one
                        diff = Math.Abs(value - 1);
                        if (diff > maxDiagonalDiff){
                            isSane = false;
                            // The first value out of range ends both loops, so at most one warning
                            // is shown.
                            break;
                        }
                    }
                    else{
                        // Everything else should be close to zero
                        diff = Math.Abs(value);
                        if (diff > maxOffDiagonal){
                            isSane = false;
                            break;
                        }
                    }
                }
                if (!isSane)
                    break;
            }

            if (!isSane)
                UI_IUserInteraction.ShowUserMessage(Localizer.LOC("ERROR_SANE_PROFILE"), "", MessageBoxIcon.Hand);
        }
        #endregion

        private void SetDefaultMeters(bool firstTime){
            // Adjust the Reference Meter.
            foreach (MeterHardwareResponse meterResp in this.contextManager.ConnectedMeterResponses)
            {
                // The first connected non-simulated spectrometer becomes the reference. Without
                // one, the reference stays as it was.
                if (meterResp.Meter.IsSpectrometer && !meterResp.Meter.IsSimulated){
                    this.ReferenceContext.MeterResponse = meterResp;
                    break;
                }
            }

            // Adjust the Target Meter.
            if (firstTime || ReferenceContext.MeterResponse == TargetContext.MeterResponse){
                foreach (MeterHardwareResponse meterResp in this.contextManager.ConnectedMeterResponses) {
                    if (meterResp != this.ReferenceContext.MeterResponse && !meterResp.Meter.IsSimulated) {
                        this.TargetContext.MeterResponse = meterResp;
                    }
                }
            }
        }

        /// <summary>
        /// Collects the modes shared by the reference and target,
        /// and offers the modes supported by the target meter
        /// </summary>
        private void SetCommonMeterModes(){

            List<MeterMode> newMeterModes = new List<MeterMode>();
            // Add every mode where the MeterMode exists in the Reference's collection
            foreach (MeterMode mode in this.TargetContext.MeterResponse.Meter.SupportedMeterModes){
                if (ReferenceContext.MeterResponse.Meter.SupportedMeterModes.Contains(mode))
                    newMeterModes.Add(mode);
            }

            this.CommonMeterModes = this.TargetContext.MeterResponse.Meter.SupportedMeterModes;
        }


        public bool NotCalibrating
        {
            get { return _NotCalibrating; }
            set
            {
                if (_NotCalibrating != value)
                {
                    _NotCalibrating = value;
                    OnPropertyChanged("NotCalibrating");
                }
            }
        }



        public bool IsTargetFacingScreen {
            get {
                // A profile counts as facing the screen when its mode key contains
                // "FRONT_PROJECTOR".
                bool isIt = TargetContext.MeterResponse.Meter.CurrentProfile.ModeUsed.Key.Contains("FRONT_PROJECTOR");
                return isIt;
            }
        }

        public bool ReferenceFacingProjector {
            get { return _ReferenceFacingProjector; }
            set {
                if (_ReferenceFacingProjector != value) {
                    _ReferenceFacingProjector = value;
                    OnPropertyChanged("ReferenceFacingProjector");
                }
            }
        }

        #region Calibration

        public void Calibrate(CalContext contextMeterToInit){
            // Stays false until the calibration command's callback runs CalibrationComplete.
            NotCalibrating = false;
            MeterCommand cMCalibrateCommand = new MeterCommand(RunType.Calibration,
                MeterCommandTypes.MeterCalibrate);
            // Create the Context IO command using the Current measure command
            if (contextMeterToInit != null) {
                var IOcalibrationCommand = new ContextIOCommand(cMCalibrateCommand, contextMeterToInit, (object param0 ) =>  CalibrationComplete( ), null );
                    IOManager.Instance.ExecuteAsyncCommand(IOcalibrationCommand);
            }
        }

        private void CalibrationComplete(){
            NotCalibrating = true;
        }

        #endregion

        /// <summary>
        /// Responds to the user changing the profile mode and asks if they want
        /// to create a new profile or reset this one.
        /// </summary>
        /// <param name="newMode">The new measure type to use</param>
        /// <returns></returns>
        public bool SetProfileMode(MeterMode newMode){
            // A faster route when the profile is passive, so just set it right away
            if (TargetContext.MeterResponse.Meter.CurrentProfile.IsPassive == true)
                return DoSetProfile(newMode);
            else{
                // Configure our User Prompt
                IProfileModeChangePrompt profileModePrompt = UI_Provider.NewProfileModeChangePrompt();
                profileModePrompt.ShowDialog();

                switch (profileModePrompt.PromptResult)
                {
                    case ProfileModeChangePromptResult.New:
                        // AddProfile makes the new profile current, so the mode below is applied
                        // to that new profile.
                        AddProfile();

                        return DoSetProfile(newMode);


                    case ProfileModeChangePromptResult.Reset:
                        // Reset keeps the profile but clears its matrix before the mode changes.
                        TargetContext.MeterResponse.Meter.CurrentProfile.Matrix.Initialize();
                        return DoSetProfile(newMode);

                    case ProfileModeChangePromptResult.Cancel:
                    default:
                        return false;
                }
            }
        }
        private bool DoSetProfile(MeterMode newMode){
            // When SetModeUsed refuses the mode, neither meter's mode is changed.
            if (TargetContext.MeterResponse.Meter.CurrentProfile.SetModeUsed(newMode)) {
                //	Automatically cache this profile and mode used
                TargetContext.MeterResponse.Meter.MeterMode = newMode;


                // The reference follows the mode only if it supports it. Otherwise it keeps its
                // own mode.
                if (ReferenceContext.MeterResponse.Meter.SupportedMeterModes.Contains(newMode))
                    ReferenceContext.MeterResponse.Meter.MeterMode = newMode;

                return true;
            }
            return false;
        }

        private void OnProfileModeChanged(MeterMode newMode){
            // Copy the delegate so a handler removed on another thread between the check and the
            // call does not cause a failure.
            var theEvent = ProfileModeChanged;
            if (theEvent != null)
                theEvent(this, new ProfileModeChangedEventArgs(newMode));
        }


        /// <summary>
        /// Cleans up our instance, notably by canceling all IO
        /// </summary>
        protected override void DisposeManaged(){
            // Stop IO
            lock (this){
                // Set first, so any ExecuteReadCommand that starts from here on returns early.
                stopAllIO = true;
            }

            // Unwire and Unwait for commands before disposed
            this.TargetContext.PropertyChanged -= TargetContextChanged;
            this.ReferenceContext.PropertyChanged -= ReferenceContextChanged;
            this.MasterOptions.PropertyChanged -= GlobalOptionChanged;
            this.contextManager.PropertyChanged -= contextManager_PropertyChanged;
            this.MasterOptionsChanged -= MeterProfilerVM_MasterOptionsChanged;

            // Cancelling and waiting run on a pool thread so disposal does not block the caller.
            // The contexts are removed only after the pending commands finish.
            ThreadPool.QueueUserWorkItem((object state) =>
            {
                IOManager.Instance.Cancel(this.ReferenceContext);
                IOManager.Instance.Cancel(this.TargetContext);
                ManualResetEvent[] lastCommandsWaitsClone;
                lock (this)
                {			// Get them back without any chance of being edited
                    // Read under the same lock that ExecuteReadCommand uses when storing the
                    // handles.
                    lastCommandsWaitsClone = this.lastCommandsWaits;
                }

                if (lastCommandsWaitsClone != null)
                    WaitHandle.WaitAll(this.lastCommandsWaits);

                contextManager.RemoveContext(this.TargetContext);
                contextManager.RemoveContext(this.ReferenceContext);
            });

            base.DisposeManaged();
        }
    }
}
