/*
 * Base view model for a control that carries actions. It holds pre and post CalScript action
 * strings, an If/Else logic block (LogicActions) and, when asked for at construction, a static
 * button visual description. The ButtonDescription dependency property is bound either to
 * StaticButtonDescription or to LogicActions.ActiveButtonDescription, depending on
 * ButtonVisualSource, and each change of that source rebinds it. SaveData nests the action
 * strings, the visual source and the logic node under one top-level node, while the static button
 * visuals write their own entries directly into the same ChildWindowSaved. RestoreData reads that
 * layout back. Subclasses supply ActionTypeName.
 */
using System;
using System.ComponentModel;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    public abstract class ActionLogicBaseProperty : PropertiesControlVM
    {
        /// <summary>
        /// Application context taken from the child window at construction; it seeds the action
        /// editor dialogs.
        /// </summary>
        protected readonly AppContext TheAppContext;
        protected readonly ChildWindowBaseVM TheChildContext;

        #region Action
        /// <summary>
        /// Node names used by SaveData and RestoreData; the pre, post and logic keys are children
        /// of the node named TOP_ACTION_KEY.
        /// </summary>
        public static readonly string TOP_ACTION_KEY = "Top_Logic_Action";
        public static readonly string PRE_ACTION_KEY = "Pre_Action";
        public static readonly string POST_ACTION_KEY = "Post_Action";
        public static readonly string LOGIC_ACTION_KEY = "Logic_Action";
        public static readonly string ACTION_KEY = "Action";

        /// <summary>
        /// Key of the ButtonVisualSource value; SaveData writes it inside the top action node, but
        /// RestoreData also accepts it at the top level of the saved data.
        /// </summary>
        static private readonly string BUTTON_DESCRIPTION_SOURCE = "BUTTON_DESCRIPTION_SOURCE";

        private string _PreLogicAction;

        private string _PostLogicAction;

        /// <summary>
        /// Holds the conditional action branches; its ActiveActionString feeds LogicActionString
        /// and its ActiveButtonDescription feeds the dynamic button binding.
        /// </summary>
        public If_IfElse_Else_ActionLogic LogicActions { get; private set; }
        #endregion


        #region Buttons
        /// <summary>
        /// Dependency property whose binding SetVisualsBinding swaps between the static description
        /// and the logic block's active description.
        /// </summary>
        public static readonly CalBinding.SimpleDependencyProperty ButtonDescriptionProperty = CalBinding.SimpleDependencyProperty.Register
           ("ButtonDescription", typeof(ButtonVisualsDescription), typeof(ButtonProperty));
        /// <summary>
        /// Created only when button visuals are included; otherwise it stays null, which is why
        /// save, restore and dispose all check IncludeButtonVisuals first.
        /// </summary>
        public ButtonVisualsDescription StaticButtonDescription { get; private set; }
        #endregion

        private readonly bool _IncludeButtonVisuals;
        /// <summary>
        /// Returns true if this action is to include button visuals 
        /// </summary>
        public bool IncludeButtonVisuals
        {
            get
            {
                return _IncludeButtonVisuals;
            }
        }

        abstract public string ActionTypeName { get; }

        /// <summary>
        /// LogicActions must exist before SetVisualsBinding runs, because the Dynamic case binds to
        /// it. The first binding uses whatever ButtonVisualSource holds before any restore; a later
        /// restore that changes the source rebinds through the property setter.
        /// </summary>
        public ActionLogicBaseProperty(ChildWindowBaseVM childContext, bool includeButtonVisuals)
        {
            _IncludeButtonVisuals = includeButtonVisuals;
            TheChildContext = childContext;
            TheAppContext = childContext.TheAppContext;

            #region Action
            LogicActions = new If_IfElse_Else_ActionLogic(childContext, includeButtonVisuals);
            LogicActions.PropertyChanged += LogicActions_PropertyChanged;
            #endregion

            #region Buttons
            if (IncludeButtonVisuals)
            {
                StaticButtonDescription = new ButtonVisualsDescription(childContext);
                SetVisualsBinding(ButtonVisualSource);
            }
            #endregion
        }

        /// <summary>
        /// LogicActionString is a pass-through getter with no field of its own, so a change of the
        /// logic block's ActiveActionString is raised again under that name so that bindings
        /// refresh.
        /// </summary>
        private void LogicActions_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ActiveActionString")
            {
                OnPropertyChanged("LogicActionString");
            }
        }
        /// <summary>
        /// Does nothing for null input. Each value is applied only if its node is found, so missing
        /// entries keep their current values. The top-level BUTTON_DESCRIPTION_SOURCE is read after
        /// the nested one, so when both are present the top-level value wins; a value that does not
        /// parse as ButtonDescriptionSource is ignored.
        /// </summary>
        public override void RestoreData(ChildWindowSaved restoreData)
        {
            if (restoreData != null)
            {
                if (IncludeButtonVisuals)
                {
                    StaticButtonDescription.RestoreData(restoreData);
                }
                ChildWindowSavedProperty actionNode;
                // Leave previous version for compatibility
                if (restoreData.Properties.TryFindNode(TOP_ACTION_KEY, out actionNode))
                {
                    ChildWindowSavedProperty prePropertyNode;
                    if (actionNode.NestedProperties.TryFindNode(PRE_ACTION_KEY, out prePropertyNode))
                    {
                        this.PreLogicAction = prePropertyNode.Value;
                    }
                    ChildWindowSavedProperty postPropertyNode;
                    if (actionNode.NestedProperties.TryFindNode(POST_ACTION_KEY, out postPropertyNode))
                    {
                        this.PostLogicAction = postPropertyNode.Value;
                    }
                    ChildWindowSavedProperty logicPropertyNode;
                    if (actionNode.NestedProperties.TryFindNode(LOGIC_ACTION_KEY, out logicPropertyNode))
                    {
                        // The logic block restores its own branches from its nested node.
                        LogicActions.RestoreData(logicPropertyNode);
                    }
                    ChildWindowSavedProperty visualNode;
                    ButtonDescriptionSource newVisualsSource;
                    if (actionNode.NestedProperties.TryFindNode(BUTTON_DESCRIPTION_SOURCE, out visualNode)
                        && Utility.EnumTryParse<ButtonDescriptionSource>(visualNode.Value, out newVisualsSource))
                    {
                        ButtonVisualSource = newVisualsSource;
                    }
                }
                ChildWindowSavedProperty visualNode2;
                ButtonDescriptionSource newVisualsSource2;
                if (restoreData.Properties.TryFindNode(BUTTON_DESCRIPTION_SOURCE, out visualNode2)
                    && Utility.EnumTryParse<ButtonDescriptionSource>(visualNode2.Value, out newVisualsSource2))
                {
                    ButtonVisualSource = newVisualsSource2;
                }
            }
        }

        /// <summary>
        /// Save the current state of this logic control into the provided ChildWindowSaved object
        /// </summary>
        /// <param name="saveData">File object to save state data into</param>
        public override void SaveData(ChildWindowSaved saveData)
        {
            // The top node carries an empty value and serves only as a container for the nested
            // entries.
            ChildWindowSavedProperty actionProp = new ChildWindowSavedProperty(TOP_ACTION_KEY, "");
            actionProp.NestedProperties.Add(new ChildWindowSavedProperty(PRE_ACTION_KEY, PreLogicAction));
            actionProp.NestedProperties.Add(new ChildWindowSavedProperty(POST_ACTION_KEY, PostLogicAction));
            // The visual source is saved even when button visuals are not included.
            actionProp.NestedProperties.Add(new ChildWindowSavedProperty(BUTTON_DESCRIPTION_SOURCE, ButtonVisualSource.ToString()));
            actionProp.NestedProperties.Add(LogicActions.CreateSavedPropertyNode(LOGIC_ACTION_KEY));
            if (IncludeButtonVisuals)
            {
                // Static visuals are written as separate top-level entries of saveData, not nested
                // under the action node.
                StaticButtonDescription.SaveData(saveData);
            }
            saveData.Properties.Add(actionProp);
        }

        /// <summary>
        /// This class is the aggregate of a normal, pressed, and disabled image, and possibly
        /// text that goes across.
        /// </summary>
        public ButtonVisualsDescription ButtonDescription
        {
            get
            {
                return (ButtonVisualsDescription)GetValue(ButtonDescriptionProperty);
            }
            set
            {
                SetValue(ButtonDescriptionProperty, value);
            }
        }

        /// <summary>
        /// Gets the English description for the "A" (Logic) buttons
        /// </summary>
        public string LogicActionString
        {
            get
            {
                return LogicActions.ActiveActionString;
            }
        }

        #region Action
        /// <summary>
        /// A string in CalScript form for the process to be acted upon as each node of the 
        /// chat graph is entered.
        /// </summary>
        virtual public string PreLogicAction
        {
            get
            {
                return _PreLogicAction;
            }
            set
            {
                if (value != _PreLogicAction)
                {
                    _PreLogicAction = value;
                    OnPropertyChanged("PreLogicAction");
                }
            }
        }

        /// <summary>
        /// A string in CalScript form for the process to be acted upon as each node of the 
        /// chat graph is exited.
        /// </summary>
        public string PostLogicAction
        {
            get
            {
                return _PostLogicAction;
            }
            set
            {
                if (value != _PostLogicAction)
                {
                    _PostLogicAction = value;
                    OnPropertyChanged("PostLogicAction");

                }
            }
        }

        /// <summary>
        /// Opens the action editor seeded with the current pre action. Only an OK result replaces
        /// it, and the setter raises PreLogicAction only when the text actually differs.
        /// </summary>
        public void PromptEditPreAction()
        {
            IActionCreator scriptDialog = UI_Provider.NewActionCreator(TheAppContext, PreLogicAction);
            if (scriptDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                PreLogicAction = scriptDialog.ActionStringText;
            }
        }

        /// <summary>
        /// Same flow as PromptEditPreAction, for the post action.
        /// </summary>
        public void PromptEditPostAction()
        {
            IActionCreator scriptDialog = UI_Provider.NewActionCreator(TheAppContext, PostLogicAction);
            if (scriptDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                PostLogicAction = scriptDialog.ActionStringText;
            }
        }
        #endregion

        #region Buttons
        private ButtonDescriptionSource _ButtonVisualSource;

        public ButtonDescriptionSource ButtonVisualSource
        {
            get
            {
                return _ButtonVisualSource;
            }
            set
            {
                // Rebinding happens only on a real change, so setting the same source again keeps
                // the existing binding.
                if (value != _ButtonVisualSource)
                {
                    _ButtonVisualSource = value;
                    SetVisualsBinding(value);
                    OnPropertyChanged("ButtonVisualSource");
                }
            }
        }

        /// <summary>
        /// Hands this property to the logic action creator dialog, which edits it directly; the
        /// dialog result is not inspected.
        /// </summary>
        public void PromptNewLogicAction()
        {
            ILogicActionCreator actionCreator = UI_Provider.NewLogicActionCreator();
            actionCreator.ActionProperty = this;
            actionCreator.ShowDialog();
        }

        /// <summary>
        /// Static binds ButtonDescription to this object's StaticButtonDescription; Dynamic binds
        /// it to LogicActions.ActiveButtonDescription, so the button follows whichever branch is
        /// active. Any other value throws ArgumentOutOfRangeException.
        /// </summary>
        private void SetVisualsBinding(ButtonDescriptionSource source)
        {
            switch (source)
            {
                case ButtonDescriptionSource.Static:
                    SetBinding(ButtonDescriptionProperty, new CalBinding.Binding("StaticButtonDescription") { Source = this });
                    break;
                case ButtonDescriptionSource.Dynamic:
                    SetBinding(ButtonDescriptionProperty, new CalBinding.Binding("ActiveButtonDescription") { Source = LogicActions });
                    break;
                default:
                    throw new ArgumentOutOfRangeException("source", source + " not supported");
            }
        }
        #endregion

        #region Destructor
        /// <summary>
        /// Disposes the static visuals only when they were created, then detaches the handler from
        /// LogicActions before the base class disposes.
        /// </summary>
        protected override void DisposeManaged()
        {
            if (IncludeButtonVisuals)
            {
                StaticButtonDescription.Dispose();
            }

            LogicActions.PropertyChanged -= LogicActions_PropertyChanged;
            base.DisposeManaged();
        }
        #endregion
    }
}
