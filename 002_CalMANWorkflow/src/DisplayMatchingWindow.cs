/*
 * Child window for display matching that owns a matching view model and two check boxes,
 * verification-only and include-gamut, whose saved states come from restoreData. The check boxes'
 * effective values are copied into the view model at construction and again on each change, and
 * the view model is disposed before the base window.
 */
using Cal.CalIO;
namespace CalMAN_Workflow {
    public class DisplayMatchingWindow : ChildWindow, IDisplayMatchingDataContext {
        public DisplayMatchingWindow(ChildWindowBaseVM newContext, DataHistoryReportPageBase parent, ChildWindowSaved restoreData)
            : base(newContext, ChildWindowTypes.DISPLAY_MATCHING_TOOL, parent, restoreData, new ChartSubType[] { ChartSubType.NOSUBTYPE }, new RunType[0])
        {

            MatchingVM = new DisplayMatchingVM(newContext.TheAppContext);
            VerificationCheckBox = new CheckBoxProperty(CheckBoxTypes.VERIFICATION, restoreData);
            _MatchGamutCheckBox = new CheckBoxProperty(CheckBoxTypes.MATCH_INCLUDES_GAMUT, restoreData);
            CheckBoxProps.CheckBoxes.Add(VerificationCheckBox);
            CheckBoxProps.CheckBoxes.Add(MatchGamutCheckBox);
            VerificationCheckBox.PropertyChanged += VerificationCheckBox_PropertyChanged;
            MatchGamutCheckBox.PropertyChanged += MatchGamutCheckBox_PropertyChanged;
            // Initial copy, because the handlers above run only on later changes.
            MatchingVM.VerificationOnly = VerificationCheckBox.EffectiveCheck;
            MatchingVM.IncludeGamut = MatchGamutCheckBox.EffectiveCheck;
            RestoreChildWindow2(restoreData);
        }

        public DisplayMatchingVM MatchingVM { get; private set; }
        CheckBoxProperty VerificationCheckBox;
        CheckBoxProperty _MatchGamutCheckBox;
        public CheckBoxProperty MatchGamutCheckBox { get { return _MatchGamutCheckBox; } }
        /// <summary>
        /// Runs on any property change of the check box, not only its check state, and simply
        /// re-reads EffectiveCheck.
        /// </summary>
        private void VerificationCheckBox_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            MatchingVM.VerificationOnly = VerificationCheckBox.EffectiveCheck;
        }
        private void MatchGamutCheckBox_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            MatchingVM.IncludeGamut = MatchGamutCheckBox.EffectiveCheck;
        }
        protected override void DisposeManaged() {
            MatchingVM.Dispose();
            base.DisposeManaged();
        }
    }
}
