/*
 * Presents an EnumDisplayControl as a combo box of its AvailableValues, shown by Name, and keeps
 * the selection and the numeric ControlValue in step both ways. User picks go through
 * SelectionChanged into SelectedDisplayValue, which writes ControlValue. Changes to the wrapped
 * Value or AvailableValues come back through ControlPropertyChanged and are pushed into the box.
 * During those pushes updatingList is raised, so the box's resulting SelectionChanged does not
 * write the value back.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using Cal.CalIO;
using System.ComponentModel;

namespace CalUI
{
    public class EnumInteractiveDisplayControl : CalMAN_Workflow.BaseInteractiveDisplayControl
    {
        #region membervariables
        private EnumDisplayControl enumControl;
        private ComboBox theBox;
        /// <summary>
        /// True only while ControlPropertyChanged is updating the box; while it is set,
        /// SelectedDisplayValue neither stores the value nor writes it back.
        /// </summary>
        private bool updatingList;
        #endregion
        public EnumInteractiveDisplayControl(EnumDisplayControl control)
            : base(control)
        {
            enumControl = control;
            this.ControlType = Cal.CalIO.DisplayControlTypes.Enum;
        }
        #region overriden methods
        /// <summary>
        /// theBox is set only in GetVisuals, so both branches touch it only once GetVisuals has run.
        /// </summary>
        protected override void ControlPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Value")
            {
                double currentVal = this.ControlValue;
                // Matches the entry whose Value equals the current number exactly. With no match
                // this yields null, which clears the selection without touching ControlValue.
                this.SelectedDisplayValue = enumControl.AvailableValues.FirstOrDefault(pair => pair.Value == currentVal);
                // BeginInvoke queues the box update on the box's dispatcher thread, where it runs
                // later rather than inline in this handler.
                if (theBox != null)
                theBox.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        updatingList = true;
                        theBox.SelectedItem = SelectedDisplayValue;
                        updatingList = false;
                    }));
            }
            if (e.PropertyName == "AvailableValues")
            {
                double currentVal = this.ControlValue;
                this.SelectedDisplayValue = enumControl.AvailableValues.FirstOrDefault(pair => pair.Value == currentVal);
                if (theBox != null)
                theBox.Dispatcher.BeginInvoke((Action)(() =>
                {
                    updatingList = true;
                    // ItemsSource is replaced before SelectedItem, so the selection is looked up
                    // in the new list.
                    theBox.ItemsSource = this.enumControl.AvailableValues;
                    theBox.SelectedItem = SelectedDisplayValue;
                    updatingList = false;
                }));
            }
            base.ControlPropertyChanged(sender, e);
        }
        #endregion
        #region properties
        private DisplayControlValue _SelectedDisplayValue;
        public DisplayControlValue SelectedDisplayValue
        {
            get
            {
                return _SelectedDisplayValue;
            }
            set
            {
                if (value != this._SelectedDisplayValue)
                {
                    // While updatingList is set, the stored value stays as it was, but the change
                    // notice below still fires.
                    if (!updatingList)
                    {
                        _SelectedDisplayValue = value;
                        if (value != null)
                        {
                            this.ControlValue = this.SelectedDisplayValue.Value;
                        }
                    }
                    OnPropertyChanged("SelectedDisplayValue");
                }
            }
        }
        #endregion
        #region visuals
        public override object GetVisuals()
        {
            theBox = new ComboBox();
            theBox.IsSynchronizedWithCurrentItem = true;
            theBox.DisplayMemberPath = "Name";
            theBox.ItemsSource = enumControl.AvailableValues;

            DisplayControlValue val = enumControl.AvailableValues.FirstOrDefault(pair => pair.Value == this.ControlValue);
            // Falls back to the first entry when ControlValue matches none. For example, the value
            // 7 against entries 0 and 1 picks entry 0, which then also sets ControlValue to 0. An
            // empty list leaves the selection null.
            if (val == null)
                val = enumControl.AvailableValues.FirstOrDefault();
            this.SelectedDisplayValue = val;
            theBox.SelectedItem = SelectedDisplayValue;
            // The handler is hooked only after the initial selection, so that selection does not
            // pass through it. Each call builds a fresh box and repoints theBox at it.
            theBox.SelectionChanged +=new SelectionChangedEventHandler(theBox_SelectionChanged);
            return theBox;
        }

        void theBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SelectedDisplayValue = theBox.SelectedItem as DisplayControlValue;
        }
        #endregion
    }
}
