/*
 * Prepares and runs ICC profile creation on a private calibration context whose options isolate
 * the selected grayscale levels from the master options. On construction and whenever master
 * options change, it builds a new context and disposes the old one. It filters grayscale levels
 * down to ramps that contain black and white, and keeps the selection among them.
 * StartICC_Measurements enqueues a CreateICC_Command with the chosen ICC version and tracks
 * progress through IsReadingICC, while CancelMeasurements cancels the context's queued work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.ComponentModel;
using System.Data;

using CalBinding;
using Cal.CalIO;


namespace CalMAN_Workflow
{
    public class ICC_CreatorVM : PrivateContextVM_Base, INotifyPropertyChanged
    {
        public CalContext ICC_Context { get; protected set; }
        public static SimpleDependencyProperty AvailableGrayscaleLevelsProperty =
              CalBinding.SimpleDependencyProperty.Register("AvailableLevels", typeof(DataTable),
              typeof(ICC_CreatorVM), new CalBinding.PropertyChangedCallback(UpdateGrayscaleLevels));
        public static SimpleDependencyProperty DigitalLevelVideoProperty =
        CalBinding.SimpleDependencyProperty.Register("IsVideoLevels", typeof(bool), typeof(ICC_CreatorVM), new CalBinding.PropertyChangedCallback(UpdateGrayscaleLevels));
        public ContextManager TheContextManager { get; private set; }

        /// <summary>
        /// Pairs a display label with a version number; the number is what ICC_Ver holds and what
        /// is passed to CreateICC_Command. The default of 2 matches the 2.4 entry.
        /// </summary>
        private KeyValuePair<string,int>[] _ICC_VerAvailable = new KeyValuePair<string,int>[]{
            new KeyValuePair<string,int>("2.4",2),
            new KeyValuePair<string,int>("4.2",4)
        };
        private int _ICC_Ver = 2;

        public ICC_CreatorVM(AppContext appContext) : base (appContext)
        {
            this.TheContextManager = appContext.TheContextManager;
            this.MasterOptionsChanged += new EventHandler(ICC_CreatorVM_MasterOptionsChanged);
            SetNewICC_Context();
            this.SetBinding(AvailableGrayscaleLevelsProperty, new Binding("Options.AvailableGrayscaleLevels") { Source = this.ICC_Context });
            this.SetBinding(DigitalLevelVideoProperty, new Binding("Options.IsVideoLevels") { Source = this.ICC_Context });
            DoUpdateGrayscaleLevels();
        }

        void ICC_CreatorVM_MasterOptionsChanged(object sender, EventArgs e)
        {
            this.SetNewICC_Context();
        }
        /// <summary>
        /// The new context is created before the old one is disposed, so ICC_Context never refers
        /// to a disposed context.
        /// </summary>
        private void SetNewICC_Context()
        {
            CalContext oldContext = ICC_Context;
            IOptionParent localOptions = MasterOptions.GetChildOptions("ICC local options", new PropertyInfo[] { BaseOptions.SelectedGrayscaleLevelsProp }, WorkflowColorspaceProperties.IsolateLevelsOptions);
            this.ICC_Context = this.TheContextManager.GetNewContext(localOptions);
            if (oldContext != null)
                oldContext.Dispose();
        }

        static void UpdateGrayscaleLevels(SimpleDependencyObject d, CalBinding.DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Keeps levels whose mask sets the bits for 0% and 100% at the current bit depth and level
        /// range. If the current selection's mask matches none of them, the first ramp is selected;
        /// with no ramps, the selection is left as it is.
        /// </summary>
        private void DoUpdateGrayscaleLevels()
        {
            int blackLevel = Utility.GetBitFromPercent(0.0, this.ICC_Context.Options.Is8Bit, this.ICC_Context.Options.IsVideoLevels);
            int whiteLevel = Utility.GetBitFromPercent(100.0, this.ICC_Context.Options.Is8Bit, this.ICC_Context.Options.IsVideoLevels);
            _BlackAndWhiteRamps =
                    this.ICC_Context.Options.AvailableGrayscaleLevels.Where(level => level.PatternMask[blackLevel] && level.PatternMask[whiteLevel]).ToArray();
            base.OnPropertyChanged("BlackAndWhiteRamps");
            CalLevels result = this.BlackAndWhiteRamps.FirstOrDefault(level =>
                 Utility.CompareBitArrays(level.PatternMask, ICC_Context.Options.SelectedGrayscaleLevels.PatternMask));
            if (result == null && this.BlackAndWhiteRamps.Length > 0)
            {
                ICC_Context.Options.SelectedGrayscaleLevels = this.BlackAndWhiteRamps[0];
            }

        }

        public CalLevels[] BlackAndWhiteRamps { get{return _BlackAndWhiteRamps;}} CalLevels[] _BlackAndWhiteRamps;
        #region Start Measurements
        /// <summary>
        /// Runs only when a 100% gamut level is available; otherwise nothing is enqueued and
        /// IsReadingICC stays false. The command's callback clears IsReadingICC when it runs.
        /// </summary>
        public void StartICC_Measurements()
        {
            if (ICC_Context.Options.AvailableGamutLevels.Contains(100.0))
            {
                this.IsReadingICC = true;
                CreateICC_Command createAction = new CreateICC_Command(ICC_Ver);
                ContextIOCommand command = new ContextIOCommand(createAction, this.ICC_Context, delegate(object param0) { this.IsReadingICC = false; }, null);
                IOManager.Instance.EnqueueSyncCommand(command);
            }
        }

        public void CancelMeasurements()
        {
            IOManager.Instance.Cancel(this.ICC_Context);
        }
        #endregion

        /// <summary>
        /// True only when at least one black-and-white ramp exists and a 100% gamut level is
        /// available, the same level that StartICC_Measurements requires.
        /// </summary>
        public bool IsSourceSupported { get { return this._BlackAndWhiteRamps.Length > 0 && this.ICC_Context.Options.AvailableGamutLevels.Contains(100.0); } }
        public bool IsDisplaySupported { get { return this.ICC_Context.DisplayResponse.HasICC; } }
        public bool IsReadingICC { get { return _IsReadingICC; } set { if(_IsReadingICC != value){ _IsReadingICC = value; base.OnPropertyChanged("IsReadingICC");}} } bool _IsReadingICC;

        public KeyValuePair<string, int>[] ICC_VerAvailable { get { return _ICC_VerAvailable; } }
        public int ICC_Ver { 
            get { return _ICC_Ver; } 
            // Only versions listed in ICC_VerAvailable are stored, but the change notification is
            // raised for any value that differs from the current one.
            set 
            {
                if (this._ICC_Ver != value)
                {
                    KeyValuePair<string, int> selected = ICC_VerAvailable.FirstOrDefault(KeyValuePair => KeyValuePair.Value == value);
                    if (selected.Value == value)
                    {
                        _ICC_Ver = value;
                    }
                    base.OnPropertyChanged("ICC_Ver");
                }

            } 
        }
        /// <summary>
        /// After base disposal, the context is also removed from the context manager.
        /// </summary>
        protected override void DisposeManaged()
        {
            base.DisposeManaged();
            this.TheContextManager.RemoveContext(this.ICC_Context);
        }
    }
}
