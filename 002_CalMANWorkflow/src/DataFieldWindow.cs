/*
 * Child window that shows a single data field, built from four property objects: a tab-stop
 * setting, a field chooser, a scaling mode and a text alignment. After restoring saved settings it
 * listens to the chooser and scaling objects and binds two dependency properties to the chooser's
 * data source. Changes to the field value, the format string or the chosen scaling all funnel into
 * one UpdateVisualsRequest event. When the bound field name changes, a format string still in its
 * default "name: {0}" shape is rewritten to the new name; handlers are detached in DisposeManaged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using CalBinding;
using System.ComponentModel;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    public class DataFieldWindow : ChildWindow, IChangeVisualsRequest
    {
        public DataFieldWindow(ChildWindowBaseVM newContext, DataHistoryReportPageBase parent, ChildWindowSaved restoreData)
            : base(newContext, ChildWindowTypes.DATAFIELD, parent, restoreData, new ChartSubType[] { ChartSubType.NOSUBTYPE }, new RunType[0])
        {

            TabStopProp = new TabStopProperty();
            FieldChooserProp = new DataProviderProperty(newContext);
            ScalingProp = new ScalingProperty(new ScalingTypes[] { ScalingTypes.ShrinkToFit, ScalingTypes.FixedSize, ScalingTypes.ShrinkToHeight, ScalingTypes.ShrinkToWidth, ScalingTypes.MultiLineShrinkToHeight }, ScalingTypes.ShrinkToFit);
            TextAlignmentProp = new TextAlignmentProperty();
            // Tab-stop settings are restored only when saved data exists; the other properties
            // receive restoreData as given.
            if (restoreData != null)
            {
                TabStopProp.RestoreData(restoreData);
            }
            TextAlignmentProp.RestoreData(restoreData);
            // Restore runs before the PropertyChanged handlers are attached below, so values
            // coming back from saved data do not raise visuals requests.
            RestoreChildWindow2(restoreData);
            _Properties.Add(FieldChooserProp);
            _Properties.Add(ScalingProp);
            _Properties.Add(TextAlignmentProp);
            _Properties.Add(TabStopProp);
            FieldChooserProp.PropertyChanged += FieldChooserPropertyChanged;
            ScalingProp.PropertyChanged += ScalingProp_PropertyChanged;
            // Bindings are set last, once FieldChooserProp exists; the path reaches through the
            // chooser's data source, so a new field value or field name flows into
            // CurrentDataFieldProperty and CurrentFieldNameProperty.
            SetBinding(CurrentDataFieldProperty, new Binding("FieldChooserProp.MyDataSource.PropertyValue") { Source = this });
            SetBinding(CurrentFieldNameProperty, new Binding("FieldChooserProp.MyDataSource.CurrentPropertyName") { Source = this });
        }

        public static readonly SimpleDependencyProperty CurrentDataFieldProperty = SimpleDependencyProperty.Register("CurrentDataField", typeof(IFieldValue), typeof(DataFieldWindow), new PropertyChangedCallback(FieldChanged));

        public TabStopProperty TabStopProp { get; private set; }
        public DataProviderProperty FieldChooserProp { get; private set; }
        public ScalingProperty ScalingProp { get; private set; }
        public TextAlignmentProperty TextAlignmentProp { get; private set; }


        public event EventHandler UpdateVisualsRequest;
        public IFieldValue CurrentDataField
        {
            get { return (IFieldValue)GetValue(CurrentDataFieldProperty); }
            set { SetValue(CurrentDataFieldProperty, value); }
        }

        protected static SimpleDependencyProperty CurrentFieldNameProperty = SimpleDependencyProperty.Register("SourceFieldName", typeof(KeyValuePair<string, string>), typeof(DataFieldWindow), new PropertyChangedCallback(CurrentFieldNameChanged));


        /// <summary>
        /// Raises a visuals request only for a non-null new field value; clearing the field does
        /// not trigger a redraw.
        /// </summary>
        private static void FieldChanged(SimpleDependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            DataFieldWindow dfw = obj as DataFieldWindow;
            if ((dfw != null) && (e.NewValue != null))
            {
                dfw.OnVisualsRequest();
            }
        }

        void ScalingProp_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedScaling")
            {
                OnVisualsRequest();
            }
        }

        /// <summary>
        /// Only DataFieldFormatString changes lead to a redraw; other chooser property changes are
        /// ignored.
        /// </summary>
        void FieldChooserPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "DataFieldFormatString":
                    OnVisualsRequest();
                    break;
            }
        }
        string _DataFieldContent;
        public string DataFieldContent
        {
            get
            {
                return _DataFieldContent;
            }
            set
            {
                // A null value is not stored, but a change event is still raised, so the previous
                // content stays in place.
                if (_DataFieldContent != value)
                {
                    if (value != null)
                    {
                        _DataFieldContent = value;
                    }

                    OnPropertyChanged("DataFieldContent");
                }
            }
        }

        protected string SourceFieldName
        {
            get
            {
                return (string)GetValue(CurrentFieldNameProperty);
            }
            set
            {
                SetValue(CurrentFieldNameProperty, value);
            }

        }

        protected static void CurrentFieldNameChanged(SimpleDependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DataFieldWindow)
            {
                (d as DataFieldWindow).UpdateFieldFormat(e);
            }
        }

        /// <summary>
        /// Rewrites the format only while it is still the default built from the old name's Value.
        /// Example: old Value "Gamma" with format "Gamma: {0}" and new Value "Peak" gives "Peak:
        /// {0}"; a format the user has edited, such as "G = {0}", is left unchanged.
        /// </summary>
        protected void UpdateFieldFormat(DependencyPropertyChangedEventArgs e)
        {
            KeyValuePair<string, string> oldValue = (KeyValuePair<string, string>)e.OldValue;
            KeyValuePair<string, string> newValue = (KeyValuePair<string, string>)e.NewValue;

            if (FieldChooserProp.DataFieldFormatString == String.Format("{0}: {1}", oldValue.Value, "{0}"))
            {
                FieldChooserProp.DataFieldFormatString = String.Format("{0}: {1}", newValue.Value, "{0}");
            }
        }

        public override void RestoreChildWindow2(ChildWindowSaved restoreData)
        {
            base.RestoreChildWindow2(restoreData);
            RestoreLocalData(restoreData);
        }
        /// <summary>
        /// InRestore is held true while the chooser and scaling settings are read back, and reset
        /// afterwards.
        /// </summary>
        void RestoreLocalData(ChildWindowSaved restoreData)
        {
            InRestore = true;
            FieldChooserProp.RestoreData(restoreData);
            ScalingProp.RestoreData(restoreData);
            InRestore = false;
        }


        protected override void DisposeManaged()
        {
            FieldChooserProp.PropertyChanged -= FieldChooserPropertyChanged;
            ScalingProp.PropertyChanged -= ScalingProp_PropertyChanged;
            base.DisposeManaged();
        }

        

        private void OnVisualsRequest()
        {
            if (UpdateVisualsRequest != null)
            {
                UpdateVisualsRequest(this, new EventArgs());
            }
        }
    }
}
