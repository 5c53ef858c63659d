using System;
using System.Linq;
using System.ComponentModel;
using System.Windows;

using CalAppPlatform;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    /// <summary>
    /// Workflow button that runs its pre, main and post actions in that order against the window's
    /// CalContext.
    /// </summary>
    public class ActionButtonWindow : ChildWindow
    {
        public ActionButtonWindow(ChildWindowBaseVM newContext, DataHistoryReportPageBase parent, ChildWindowSaved restoreData)
            : base(newContext, ChildWindowTypes.ACTIONBUTTON, parent, restoreData, new ChartSubType[] { ChartSubType.NOSUBTYPE }, new RunType[0])
        {

            ButtonProps = new ButtonProperty(newContext);
            EnableLogic = new GenericBoolLogicProperty(newContext, restoreData);
            AutoStopProp = new CheckBoxProperty(CheckBoxTypes.AUTOSTOP_IO);
            _Properties.Add(ButtonProps);
            _Properties.Add(EnableLogic);
            CheckBoxProps.CheckBoxes.Add(AutoStopProp);
            ButtonProps.PropertyChanged += ButtonProps_PropertyChanged;
            RestoreChildWindow2(restoreData);
            SetActionState();
        }

        public ButtonProperty ButtonProps { get; private set; }
        public GenericBoolLogicProperty EnableLogic { get; private set; }
        public CheckBoxProperty AutoStopProp;

        #region Constructor Helpers

        // This handler detects changes to the property structure and updates relevant flags,
        // and modifies child elements as appropriate
        private void ButtonProps_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // we only need to update the display image property if the logic action changes type (wrt the existence of a pre and post action)
            if (e.PropertyName == "PreLogicAction")
            {
       
                // The image is replaced only while it is still the workflow's default button
                // image, so a user-chosen image is kept.
                if (childWindowContext.ParentWorkflow != null && ButtonProps.StaticButtonDescription.WF_Image == childWindowContext.ParentWorkflow.NamedImages.BUTTON_DEFAULT)
                {
                    ButtonProps.StaticButtonDescription.WF_Image = AppActions.GetDefaultImagePath(ButtonProps.PreLogicAction, childWindowContext.ParentWorkflow);
                }
            }

            // if the property is one of any of the properties that signifiy that the action has an action
            // then set that property in this object
            if ((e.PropertyName == "PreLogicAction") || (e.PropertyName == "LogicActionString") || (e.PropertyName == "PostLogicAction"))
            {
                SetActionState();
            }
        }

        /// <summary>
        /// Whitespace-only actions count as set here, but ActionButton_Click tests them with
        /// IsNullOrWhiteSpace. HasAction can therefore be true when clicking runs nothing.
        /// </summary>
        private void SetActionState()
        {
            // bool var to whether any of the logic actions are set
            HasAction = !String.IsNullOrEmpty(ButtonProps.PreLogicAction) || !String.IsNullOrEmpty(ButtonProps.PostLogicAction) || !String.IsNullOrEmpty(ButtonProps.LogicActionString);
        }
        private bool _HasAction = false;
        public bool HasAction
        {
            get
            {
                return _HasAction;
            }
            protected set
            {
                if (value != _HasAction)
                {
                    _HasAction = value;
                    OnPropertyChanged("HasAction");
                }
            }
        }

        #endregion

        #region Button_Click
        private bool _InAction = false;

        /// <summary>
        /// This overload allows additional sequences to run from other actions within the design of the workflow (Ie Auto On/Off). Used sparingly.
        /// </summary>
        /// <param name="overrideDesignMode"></param>
        public void ActionButton_Click(bool overrideDesignMode)
        {
            if (!this.IsInDesignMode || overrideDesignMode)
            {
                CalContext context = this.childWindowContext.ChildCalContext as CalContext;
                // With no CalContext, nothing happens: no cancel, no InAction and no actions.
                if (context != null)
                {
                    //Stop any measurement sequence background worker. It's not always desirable to stop the existing sequence, especially while using the 
                    //(future) pre-conditioning feature. These preconditioning measurements need to be streamed to the context prior to invoking the resulting process.
                    //If this refactoring is necessary, it should happen upstream of this logic.
                    if (this.AutoStopProp.EffectiveCheck)
                    {
                        IOManager.Instance.Cancel(context);
                    }

                    // InAction is set to true here and is never set back to false within this
                    // class.
                    InAction = true;

                    if (!string.IsNullOrWhiteSpace(ButtonProps.PreLogicAction) || 
                        !string.IsNullOrWhiteSpace(ButtonProps.LogicActionString) || 
                        !string.IsNullOrWhiteSpace(ButtonProps.PostLogicAction))
                    {
                        //This object will be used to both store the final result and handle messaging the background thread
                        AppActionContainer actionContainer = new AppActionContainer();

                        //Use this syhchronous call, the result object will prevent main thread from asynchronously executing till any
                        //background work has completed. Also, if any part of this sequence => measurements forks the sequence to the 
                        //background thread, then an additional result object will be needed.
                        AppActions.PerfomButtonAction(ButtonProps.PreLogicAction, actionContainer, childWindowContext.TheAppContext, context, this);
                        AppActions.PerfomButtonAction(ButtonProps.LogicActionString, actionContainer, childWindowContext.TheAppContext, context, this);
                        AppActions.PerfomButtonAction(ButtonProps.PostLogicAction, actionContainer, childWindowContext.TheAppContext, context, this);
                    }
                }
            }
            else
            {
                childWindowContext.TheAppContext.ActiveElement = this;
            }


        }

        public bool InAction
        {
            get
            {
                return _InAction;
            }
            set
            {
                if (value != _InAction)
                {
                    _InAction = value;
                    OnPropertyChanged("InAction");
                }
            }
        }

        #endregion

        #region Load Save

        /// <summary>
        /// The base restore runs first, then each property restores itself from the same saved
        /// data.
        /// </summary>
        public override void RestoreChildWindow2(ChildWindowSaved restoreData)
        {
            base.RestoreChildWindow2(restoreData);
            this.ButtonProps.RestoreData(restoreData);
            this.AutoStopProp.RestoreData(restoreData);
            this.EnableLogic.RestoreData(restoreData);
        }

        #endregion

        #region IDisposable members


        protected override void DisposeManaged()
        {
            base.DisposeManaged();

            AutoStopProp.Dispose();
            ButtonProps.Dispose();
            EnableLogic.Dispose();
        }
        #endregion

    }
}
