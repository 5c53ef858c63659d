/*
 * Each instance is one data history page that owns its own CalContext. The context is built from
 * child colorspace options of the parent Layout and gets the next colour from a shared rotating
 * legend palette. A page can be created fresh, pasted as a copy with its chart items added at
 * once, or restored with its layout items queued in ChildsToRestore; a Workflow-parented restore
 * can also reload saved context data. SetupContext then names the context after the parent and
 * page titles and subscribes to its data changes. GetSaveData writes the context, child windows,
 * queued and pending items, and per-button state back to XML. ManagedDispose unhooks all of this
 * and removes the context from the manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cal.CalIO;
using CalBinding;

namespace CalMAN_Workflow
{
	public class DataHistory : DataHistoryReportPageBase
	{
	    /// <summary>
	    /// Saved XML kept so RestoreButtonState can find the "ButtonN" properties; it stays null
	    /// for a fresh page, so its buttons keep the defaults set in BuildActionButtons.
	    /// </summary>
	    private XML_DataHistory restoreData;
	    /// <summary>
	    /// Owned by this page: ManagedDispose removes it from the context manager and then sets it
	    /// to null.
	    /// </summary>
	    private CalContext _calContext;

        /// <summary>
        /// The parent must be a Layout, because its LayoutColorspaceOptions feed GetCalContext. The
        /// context is created before SetupContext, which names it and subscribes to its Data.
        /// Buttons are built last, with restoreData still null, so no saved state is applied to
        /// them.
        /// </summary>
        public DataHistory(AppContext mainAppContext, WorkflowComponent parent) : base(mainAppContext, parent)
        {
            _calContext = GetCalContext(mainAppContext.TheContextManager, (parent as Layout).LayoutColorspaceOptions);
            _calContext.LegendColor = DataHistoryLegendColors.GetNextColor();
            SetupContext();
            InitContextComponents(null);
            BuildActionButtons();
        }

        /// <summary>
        /// Called from restore and when we need to copy the workflow.
        /// </summary>
        /// <param name="saveData"></param>
        /// <param name="restoreType"></param>
        public DataHistory(XML_DataHistory saveData, AppContext mainAppContext, WorkflowComponent parent, WorkflowSaveRestoreTypes restoreType) : base(mainAppContext, parent, saveData)
        {
            // On the copy-paste path, chart items are added directly rather than queued.
            // restoreData is set before DoLocalInit so the buttons it builds pick up the saved
            // button states. No saved context data is restored on this path.
            if(restoreType == WorkflowSaveRestoreTypes.WorkflowCopyPate)
            {
                restoreData = saveData;
                _calContext = GetCalContext(mainAppContext.TheContextManager, (parent as Layout).LayoutColorspaceOptions);
                _calContext.LegendColor = DataHistoryLegendColors.GetNextColor();
                AddChartsRange(saveData.LayoutItems);
                DoLocalInit();
            }
            else
            {

                // The context is made whatever the parent workflow is, because SetupContext below
                // needs it; only a Workflow's data is restored into it.
                _calContext = GetCalContext(mainAppContext.TheContextManager, (parent as Layout).LayoutColorspaceOptions);
                _calContext.LegendColor = DataHistoryLegendColors.GetNextColor();
                Workflow workflow = ParentWorkflow as Workflow;
                if (workflow != null)
                {
                    // GetSaveData sets ContextData to null for any save type other than
                    // WorkflowAndData, so this check also skips saves made without data.
                    if (restoreType == WorkflowSaveRestoreTypes.WorkflowAndData &&
                        saveData.saveData.ContextData != null)
                    {
                        _calContext.RestoreSerializedData(saveData.saveData, true);
                    }
                }

                // Saved layout items are queued here rather than created now; GetSaveData later
                // includes any that are still queued.
                lock (ChildsToRestore)
                {
                    saveData.LayoutItems.ForEach(item => { ChildsToRestore.Enqueue(item); });
                }
                // Kept for RestoreButtonState, which looks up the saved button properties by name.
                restoreData = saveData;

            }

	        // Runs for every constructor path, once _calContext has been assigned in each branch.
	        SetupContext();
            InitContextComponents(saveData);

        }

	    /// <summary>
	    /// The options are keyed by "Data history tab " plus the page title as it is at this
	    /// moment, together with the tab's colorspace and isolate-levels option sets. The result is
	    /// cast to IOptions for the manager.
	    /// </summary>
	    private CalContext GetCalContext(ContextManager manager, IOptionParent parentOptions)
	    {
	        var childOpts = parentOptions.
                    GetChildOptions("Data history tab " + TitleProp.Title,
                                     WorkflowColorspaceProperties.DataHistoryTabColorspaceOptions, WorkflowColorspaceProperties.DataHistoryTabIsolateLevelsOptions);
	        return manager.GetNewContext((IOptions)childOpts);
        }

        public override void DoPostRestoreWork(IWorkflowStatusSplash splash)
	    {
            
            base.DoPostRestoreWork(splash);  
	        
	    }
	
        /// <summary>
        /// Rebuilds all ten buttons and replaces the Button1–Button10 properties with new windows.
        /// </summary>
        public override void DoLocalInit()
	    {
            BuildActionButtons();
	    }

        /// <summary>
        /// A single ChildWindowSaved template and its two property objects are reused throughout.
        /// Their values are changed before each factory call, so each button is made from the
        /// values set just before its call. Buttons 8 and 9 get an empty action and NO_IMAGE, which
        /// makes them blank slots. Saved state is applied only after all ten buttons exist, and
        /// property-changed events are raised at the end.
        /// </summary>
        private void BuildActionButtons()
        {
            ChildWindowSaved saveData = new ChildWindowSaved();
            saveData.ItemType = ChildWindowTypes.ACTIONBUTTON;

            // These constructor values are overwritten with the same values just below, before the
            // first factory call.
            ChildWindowSavedProperty actionProp = new ChildWindowSavedProperty(ButtonProperty.ACTION_KEY, "METER.STOP");
            ChildWindowSavedProperty actionPropText = new ChildWindowSavedProperty("BUTTON_TOOL_TIP", Localizer.LOC("BUTTON_STOP"));
            saveData.Properties.Add(actionProp);
            saveData.Properties.Add(actionPropText);

            actionProp.Value = "METER.STOP";
            actionPropText.Value = Localizer.LOC("BUTTON_STOP");
            Button1 = (ActionButtonWindow)ChildWindowFactory.RestoreChildWindowSaved(saveData, this, MainAppContext);

            actionProp.Value = "METER.READSINGLE";
            actionPropText.Value = Localizer.LOC("BUTTON_READ_ONE");
            Button2 = (ActionButtonWindow)ChildWindowFactory.RestoreChildWindowSaved(saveData, this, MainAppContext);

            actionProp.Value = "METER.READALL";
            actionPropText.Value = Localizer.LOC("BUTTON_READ_SERIES");
            Button3 = (ActionButtonWindow)ChildWindowFactory.RestoreChildWindowSaved(saveData, this, MainAppContext);

            actionProp.Value = "METER.READCONTINUOUS";
            actionPropText.Value = Localizer.LOC("BUTTON_READ_CONTINUOUS");
            Button4 = (ActionButtonWindow)ChildWindowFactory.RestoreChildWindowSaved(saveData, this, MainAppContext);

            actionProp.Value = "DISPLAYACTION.AUTO_CAL_CURRENT";
            actionPropText.Value = Localizer.LOC("BUTTON_AUTOCAL");
            Button5 = (ActionButtonWindow)ChildWindowFactory.RestoreChildWindowSaved(saveData, this, MainAppContext);

            actionProp.Value = "DISPLAYACTION.COMMITDISPLAYCONTROLS";
            actionPropText.Value = Localizer.LOC("BUTTON_DISPLAY_COMMIT");
            Button6 = (ActionButtonWindow)ChildWindowFactory.RestoreChildWindowSaved(saveData, this, MainAppContext);

            actionProp.Value = "WORKFLOW.PREVIOUS";
            actionPropText.Value = Localizer.LOC("BUTTON_PREV");
            Button7 = (ActionButtonWindow)ChildWindowFactory.RestoreChildWindowSaved(saveData, this, MainAppContext);

            actionProp.Value = "";
            actionPropText.Value = "";
            Button8 = (ActionButtonWindow)ChildWindowFactory.RestoreChildWindowSaved(saveData, this, MainAppContext);
            Button8.ButtonProps.StaticButtonDescription.WF_Image = ParentWorkflow.NamedImages.NO_IMAGE;

            actionProp.Value = "";
            actionPropText.Value = "";
            Button9 = (ActionButtonWindow)ChildWindowFactory.RestoreChildWindowSaved(saveData, this, MainAppContext);
            Button9.ButtonProps.StaticButtonDescription.WF_Image = ParentWorkflow.NamedImages.NO_IMAGE;

            actionProp.Value = "WORKFLOW.NEXT";
            actionPropText.Value = Localizer.LOC("BUTTON_NEXT");
            Button10 = (ActionButtonWindow)ChildWindowFactory.RestoreChildWindowSaved(saveData, this, MainAppContext);

            // These names must match the ones GetButtonProps writes in GetSaveData, or the saved
            // state is not found.
            RestoreButtonState(Button1, "Button1");
            RestoreButtonState(Button2, "Button2");
            RestoreButtonState(Button3, "Button3");
            RestoreButtonState(Button4, "Button4");
            RestoreButtonState(Button5, "Button5");
            RestoreButtonState(Button6, "Button6");
            RestoreButtonState(Button7, "Button7");
            RestoreButtonState(Button8, "Button8");
            RestoreButtonState(Button9, "Button9");
            RestoreButtonState(Button10, "Button10");

            // Raised for every button so that bindings pick up the newly created window instances.
            OnPropertyChanged("Button1");
            OnPropertyChanged("Button2");
            OnPropertyChanged("Button3");
            OnPropertyChanged("Button4");
            OnPropertyChanged("Button5");
            OnPropertyChanged("Button6");
            OnPropertyChanged("Button7");
            OnPropertyChanged("Button8");
            OnPropertyChanged("Button9");
            OnPropertyChanged("Button10");
        }

        /// <summary>
        /// Takes the first property in restoreData named buttonName and wraps its nested properties
        /// in a new save record before applying it. For example, "Button3" holds the properties
        /// that GetButtonProps captured from Button3. If there is no restoreData or no match, the
        /// button stays unchanged.
        /// </summary>
        private void RestoreButtonState(ActionButtonWindow button, string buttonName)
        {
            ChildWindowSaved saveData = new ChildWindowSaved(){ItemType = ChildWindowTypes.ACTIONBUTTON};
            if (restoreData != null)
            {
                ChildWindowSavedProperty buttonNameProp = restoreData.Properties.FirstOrDefault(prop => prop.Name == buttonName);
                if (buttonNameProp != null)
                {
                    saveData.Properties = buttonNameProp.NestedProperties;

                    button.RestoreChildWindow2(saveData);
                }
            }
        }

		/// <summary>
		/// Both title change handlers keep the context name in step with renames. For example,
		/// parent "Workflow" and page "History 1" give "Workflow-History 1". ManagedDispose removes
		/// both handlers.
		/// </summary>
		private void SetupContext() {

		    TitleProp.PropertyChanged += UpdateTitle;
            Parent.TitleProp.PropertyChanged += UpdateTitle;

            _calContext.Name = Parent.TitleProp.Title + "-" + TitleProp.Title;

            AttachToContext();
        }

        private void UpdateTitle(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            _calContext.Name = Parent.TitleProp.Title + "-" + TitleProp.Title;
        }

        private void GetContextFromWorkflow()
		{
		}

		/// <summary>
		/// Both branches serialize the whole context. Only the non-data save drops ContextData,
		/// which makes the restore constructor skip reloading it. The restore queue is frozen while
		/// created windows, queued items and any pending item are gathered, so that all three are
		/// read from one consistent state.
		/// </summary>
		public XML_DataHistory GetSaveData(WorkflowSaveRestoreTypes saveType)
		{
		    XML_DataHistory saveData = new XML_DataHistory();
            saveData.Type = XML_DataHistoryType.DataHistory;

		    if (saveType == WorkflowSaveRestoreTypes.WorkflowAndData)
		    {
                saveData.saveData = _calContext.GetSerializedData();
		    }
            else
            {
                saveData.saveData = _calContext.GetSerializedData();
                saveData.saveData.ContextData = null;
		    }

            DataHistoryReportPageBase itemToBeRestored;
            ChildWindowSaved pendingItemSaveData;
            // Returns the item the queue is currently restoring and its save data; the queue stays
            // frozen until ThawRestore below.
            ParentWorkflow.RestoreQueue.FreezeRestoreAndCheckState(out itemToBeRestored, out pendingItemSaveData);

            foreach (ChildWindow window in _ChildWindows)
		    {
		        saveData.LayoutItems.Add(window.GetXMLData());
		    }

		    foreach (var child in ChildsToRestore)
		    {
                saveData.LayoutItems.Add(child);                
		    }

            // The pending item is saved only when it belongs to this page, so an item being
            // restored is not lost from the save.
            if (itemToBeRestored == this && pendingItemSaveData != null)
                saveData.LayoutItems.Add(pendingItemSaveData);

            ParentWorkflow.RestoreQueue.ThawRestore();

            saveData.Properties.Add(GetButtonProps(Button1, "Button1"));
            saveData.Properties.Add(GetButtonProps(Button2, "Button2"));
            saveData.Properties.Add(GetButtonProps(Button3, "Button3"));
            saveData.Properties.Add(GetButtonProps(Button4, "Button4"));
            saveData.Properties.Add(GetButtonProps(Button5, "Button5"));
            saveData.Properties.Add(GetButtonProps(Button6, "Button6"));
            saveData.Properties.Add(GetButtonProps(Button7, "Button7"));
            saveData.Properties.Add(GetButtonProps(Button8, "Button8"));
            saveData.Properties.Add(GetButtonProps(Button9, "Button9"));
            saveData.Properties.Add(GetButtonProps(Button10, "Button10"));

		    SaveBaseComponentData(saveData);

		    return saveData;
		}

        /// <summary>
        /// The button's own saved property list is stored as nested properties under a property
        /// named after the button, with an empty value; RestoreButtonState reverses this.
        /// </summary>
        private ChildWindowSavedProperty GetButtonProps(ActionButtonWindow button, string buttonName)
        {
            ChildWindowSaved buttonSave = button.GetXMLData();
            return new ChildWindowSavedProperty(buttonName, ""){NestedProperties = buttonSave.Properties};
        }

		/// <summary>
		/// When IsHotPath holds, this page's context becomes the application's current IO context
		/// before the base class handles the selection change.
		/// </summary>
		public override void ParentSelectedChanged(object sender, WorkflowElementSelctionChangedEventArgs e)
		{
			if (IsHotPath())
				MainAppContext.CurrentIOContext = _calContext;
			base.ParentSelectedChanged(sender, e);
		}

		private void AttachToContext() {
            if (_calContext != null) {
                _calContext.Data.ChildDataChanged += ChildDataUpdated;
            }
		}

		/// <summary>
		/// Unlike AttachToContext, this also checks Data, because it runs during disposal.
		/// </summary>
		private void DetachContext() {
            if (_calContext != null && _calContext.Data != null) {
                _calContext.Data.ChildDataChanged -= ChildDataUpdated;
            }
        }

        public override IContextInfo calContext
        {
			get {return _calContext;}
		}

        /// <summary>
        /// Skipped once the page is disposed. PathString is updated only when the parent is a
        /// Workflow that finds this context's index; otherwise it keeps its old value.
        /// </summary>
        public override void OnWorkflowReordred()
        {
            base.OnWorkflowReordred();

            if (!disposedValue)
            {
                var workflow = ParentWorkflow as Workflow;
                WorkflowContextIndex pathIndex;
                if (workflow != null && workflow.TryFindIndex(_calContext, out pathIndex))
                {
                    PathString = pathIndex.ToString();
                }
            }

        }

        public override void ClearData() {
            calContext.ClearData();
        }

        /// <summary>
        /// The slider is created on first entry only. The binding to MainAppContext's
        /// CurrentRunType is set on every entry, and DoExitComponent clears it, so the two calls
        /// come in pairs.
        /// </summary>
        protected override void DoEnterComponent(bool loadComplete, bool inDesignMode)
        {
            base.DoEnterComponent(loadComplete, inDesignMode);

            if (!disposedValue)
            {
                //This is a hack, but we need to not bind to this until the windows are restored
                if (HistorySlider == null)
                {
                    HistorySlider =
                        (SliderWindow)(ChildWindowFactory.RestoreChildWindowSaved(
                            new ChildWindowSaved() { ItemType = ChildWindowTypes.SLIDER }, this, MainAppContext));
                }

                BindingOperations.SetBinding(HistorySlider.RunTypeProp, RunTypeProperty.CurrentRunTypeProperty,
                                            new Binding("CurrentRunType", MainAppContext));
            }
        }

        protected override void DoExitComponent(bool loadComplete, bool inDesignMode)
        {
            base.DoExitComponent(loadComplete, inDesignMode);

            if (HistorySlider != null) HistorySlider.RunTypeProp.ClearBinding(RunTypeProperty.CurrentRunTypeProperty);
        }

		/// <summary>
		/// disposedValue is set first so that OnWorkflowReordred and DoEnterComponent do nothing
		/// from here on. The child windows are copied and the list is nulled under the lock, while
		/// the windows themselves are disposed outside it. The context leaves the manager only
		/// after its handler has been detached.
		/// </summary>
		protected override void ManagedDispose() {
            ChildWindow[] children = null;
            disposedValue = true;
            lock (ChildWindowAddRemoveLocker)
            {
                children = ChildWindows.ToArray();
                _ChildWindows = null;
                ChildsToRestore.Clear();
            }

            if (TitleProp != null)
                TitleProp.PropertyChanged -= UpdateTitle;
            if (Parent != null && Parent.TitleProp != null)
                Parent.TitleProp.PropertyChanged -= UpdateTitle;
            DetachContext();
            foreach(ChildWindow child in children) {
                child.PropertyChanged -= ChildWindowPropertyChanged;
                child.Dispose();
            }

            if (Button1 != null) Button1.Dispose();
            if (Button2 != null) Button2.Dispose();
            if (Button3 != null) Button3.Dispose();
            if (Button4 != null) Button4.Dispose();
            if (Button5 != null) Button5.Dispose();
            if (Button6 != null) Button6.Dispose();
            if (Button7 != null) Button7.Dispose();
            if (Button8 != null) Button8.Dispose();
            if (Button9 != null) Button9.Dispose();
            if (Button10 != null) Button10.Dispose();

            if (HistorySlider != null) HistorySlider.Dispose();

            ChildWindows = null;
            MainAppContext.TheContextManager.RemoveContext(_calContext);
            _calContext = null;
			base.ManagedDispose();
            
		}

		/// <summary>
		/// Produces a page with the localized "HISTORY" text plus " 1" as its title, no layout
		/// items and empty context data.
		/// </summary>
		public static XML_DataHistory GetEmptyDataHistory() {
			return new XML_DataHistory() {
                    Title = Localizer.LOC("HISTORY") + " " + 1,
                    Type = XML_DataHistoryType.DataHistory,
                    LayoutItems = new List<ChildWindowSaved>(),
				    saveData = new XML_ContextData()
                };
                    

		}

        public override CalContext GetSelectedContext()
        {
            return _calContext;
        }


        #region Action Buttons

        public ActionButtonWindow Button1 { get; private set; }
        public ActionButtonWindow Button2 { get; private set; }
        public ActionButtonWindow Button3 { get; private set; }
        public ActionButtonWindow Button4 { get; private set; }
        public ActionButtonWindow Button5 { get; private set; }
        public ActionButtonWindow Button6 { get; private set; }
        public ActionButtonWindow Button7 { get; private set; }
        public ActionButtonWindow Button8 { get; private set; }
        public ActionButtonWindow Button9 { get; private set; }
        public ActionButtonWindow Button10 { get; private set; }

        #endregion

        public SliderWindow HistorySlider { get; private set; }

	}

    /// <summary>
    /// A palette of 12 colours shared by all pages and handed out in turn. For example, the 13th
    /// call returns Red again.
    /// </summary>
    public static class DataHistoryLegendColors
    {
        private static object lockObj = new object();
        private static int index = 0;
        private static System.Drawing.Color[] chartColors = new System.Drawing.Color[]{System.Drawing.Color.Red, 
            System.Drawing.Color.Blue, System.Drawing.Color.LightGray, System.Drawing.Color.Green, 
            System.Drawing.Color.Purple, System.Drawing.Color.Cyan, System.Drawing.Color.LightPink, 
            System.Drawing.Color.Tan, System.Drawing.Color.MediumVioletRed, System.Drawing.Color.DarkSeaGreen,
            System.Drawing.Color.Goldenrod, System.Drawing.Color.LightCoral};

        public static System.Drawing.Color GetNextColor()
        {
            System.Drawing.Color toReturn;
            // The lock keeps pages that are created at the same time from getting the same index
            // or reading past the end. After the 12th call, index is 12 and is reset to 0 before
            // the next read.
            lock (lockObj)
            {
                if (index >= chartColors.Length) index = 0;
                toReturn = chartColors[index];
                index++;
            }
            return toReturn;
        }
    }
}
