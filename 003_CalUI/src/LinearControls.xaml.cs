/*
 * Provides a selector in which the red, green and blue channels each either sit in their Active
 * state or hold one fixed index. Seven dependency properties are bound to the current data set,
 * reached through the control's own DataContext. Their change callbacks raise change events for
 * the combined nullable RedValue, GreenValue and BlueValue properties, where null stands for the
 * Active state. Each change to AvailableIndexes rebuilds IndexList, a list of RampSelectorValue
 * entries headed by one with no index. Equality on those entries depends only on the index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.ComponentModel;

namespace CalUI {
    /// <summary>
    /// Selector entry pairing a display name with an optional index; the entry with a null index is
    /// the one that matches a channel value of null.
    /// </summary>
    public class RampSelectorValue {
        public string DisplayName { get; private set; }
        public Nullable<ushort> IndexValue { get; private set; }

        public RampSelectorValue(string displayName, Nullable<ushort> indexValue) {
            this.DisplayName = displayName;
            this.IndexValue = indexValue;
        }

        /// <summary>
        /// Compares by IndexValue alone and ignores DisplayName. Two null references are equal, one
        /// null reference is unequal, and entries with null indexes equal each other, so a rebuilt
        /// entry with index 5 equals an earlier one with index 5.
        /// </summary>
        public static bool operator ==(RampSelectorValue lhObj, RampSelectorValue rhObj) {
            if (((object)lhObj == null) || ((object)rhObj == null)) {
                return ((object)lhObj == (object)rhObj);
            }
            else {
                return (lhObj.IndexValue == rhObj.IndexValue);
            }
        }

        public static bool operator !=(RampSelectorValue lhObj, RampSelectorValue rhObj) {
            return !(lhObj == rhObj);
        }

        /// <summary>
        /// Hashes only IndexValue so that the hash agrees with equality; a null index hashes to 0.
        /// </summary>
        public override int GetHashCode() {
            return IndexValue.GetHashCode();
        }

        /// <summary>
        /// A null argument or any other type gives false; otherwise the result comes from the ==
        /// operator.
        /// </summary>
        public override bool Equals(object obj) {
            RampSelectorValue rhObj = obj as RampSelectorValue;

            if ((object)rhObj == null) {
                return false;
            }

            return (rhObj == this);
        }

    }

    /// <summary>
    /// Interaction logic for SliderIIndexedSelector.xaml
    /// </summary>
    public partial class SliderIIndexedSelector : UserControl, INotifyPropertyChanged {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A channel's Active and Index properties share one callback, so a change to either one
        /// raises the change event for that channel's combined value.
        /// </summary>
        public static readonly DependencyProperty RedActiveProperty =
            DependencyProperty.Register("RedActive", typeof(bool), typeof(SliderIIndexedSelector), new PropertyMetadata(UpdateFromDataSetRed));

        public static readonly DependencyProperty GreenActiveProperty =
            DependencyProperty.Register("GreenActive", typeof(bool), typeof(SliderIIndexedSelector), new PropertyMetadata(UpdateFromDataSetGreen));

        public static readonly DependencyProperty BlueActiveProperty =
            DependencyProperty.Register("BlueActive", typeof(bool), typeof(SliderIIndexedSelector), new PropertyMetadata(UpdateFromDataSetBlue));

        public static readonly DependencyProperty RedIndexProperty =
            DependencyProperty.Register("RedIndex", typeof(ushort), typeof(SliderIIndexedSelector), new PropertyMetadata(UpdateFromDataSetRed));

        public static readonly DependencyProperty GreenIndexProperty =
            DependencyProperty.Register("GreenIndex", typeof(ushort), typeof(SliderIIndexedSelector), new PropertyMetadata(UpdateFromDataSetGreen));

        public static readonly DependencyProperty BlueIndexProperty =
            DependencyProperty.Register("BlueIndex", typeof(ushort), typeof(SliderIIndexedSelector), new PropertyMetadata(UpdateFromDataSetBlue));

        public static readonly DependencyProperty AvailableIndexesProperty =
            DependencyProperty.Register("AvailableIndexes", typeof(ushort[]), typeof(SliderIIndexedSelector), new PropertyMetadata(UpdateIndexPoints));


        /// <summary>
        /// Stays null until AvailableIndexes first holds a non-null array.
        /// </summary>
        private List<RampSelectorValue> _IndexList;

        public SliderIIndexedSelector() {
            this.InitializeComponent();

            // Source = this makes each path start at the control's own DataContext property. The
            // bindings therefore follow whichever object is set as DataContext and write edits
            // back to its CurrentDataSet.
            SetBinding(RedActiveProperty, new Binding("DataContext.CurrentDataSet.RedActive") { Source = this, Mode = BindingMode.TwoWay });
            SetBinding(GreenActiveProperty, new Binding("DataContext.CurrentDataSet.GreenActive") { Source = this, Mode = BindingMode.TwoWay });
            SetBinding(BlueActiveProperty, new Binding("DataContext.CurrentDataSet.BlueActive") { Source = this, Mode = BindingMode.TwoWay });

            SetBinding(RedIndexProperty, new Binding("DataContext.CurrentDataSet.RedIndex") { Source = this, Mode = BindingMode.TwoWay });
            SetBinding(GreenIndexProperty, new Binding("DataContext.CurrentDataSet.GreenIndex") { Source = this, Mode = BindingMode.TwoWay });
            SetBinding(BlueIndexProperty, new Binding("DataContext.CurrentDataSet.BlueIndex") { Source = this, Mode = BindingMode.TwoWay });

            // No mode is given here, so unlike the six bindings above this one uses the property's
            // default mode rather than TwoWay.
            SetBinding(AvailableIndexesProperty, new Binding("DataContext.CurrentDataSet.AvailableIndexes") { Source = this });
        }

        public bool RedActive {
            get { return (bool)GetValue(RedActiveProperty); }
            set { SetValue(RedActiveProperty, value); }
        }

        public bool GreenActive {
            get { return (bool)GetValue(GreenActiveProperty); }
            set { SetValue(GreenActiveProperty, value); }
        }

        public bool BlueActive {
            get { return (bool)GetValue(BlueActiveProperty); }
            set { SetValue(BlueActiveProperty, value); }
        }

        public ushort RedIndex {
            get { return (ushort)GetValue(RedIndexProperty); }
            set { SetValue(RedIndexProperty, value); }
        }

        public ushort GreenIndex {
            get { return (ushort)GetValue(GreenIndexProperty); }
            set { SetValue(GreenIndexProperty, value); }
        }

        public ushort BlueIndex {
            get { return (ushort)GetValue(BlueIndexProperty); }
            set { SetValue(BlueIndexProperty, value); }
        }

        public ushort[] AvailableIndexes {
            get { return (ushort[])GetValue(AvailableIndexesProperty); }
            set { SetValue(AvailableIndexesProperty, value); }
        }

        /// <summary>
        /// Raises RedValue rather than RedActive or RedIndex, because the combined value is the one
        /// that depends on both.
        /// </summary>
        private static void UpdateFromDataSetRed(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
            SliderIIndexedSelector s = sender as SliderIIndexedSelector;
            if (s != null) {
                s.OnPropertyChanged("RedValue");
            }
        }

        private static void UpdateFromDataSetGreen(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
            SliderIIndexedSelector s = sender as SliderIIndexedSelector;
            if (s != null) {
                s.OnPropertyChanged("GreenValue");
            }
        }

        private static void UpdateFromDataSetBlue(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
            SliderIIndexedSelector s = sender as SliderIIndexedSelector;
            if (s != null) {
                s.OnPropertyChanged("BlueValue");
            }
        }

        /// <summary>
        /// Static change callback that forwards to the instance method of the same name on the
        /// control whose value changed.
        /// </summary>
        private static void UpdateIndexPoints(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
            SliderIIndexedSelector s = sender as SliderIIndexedSelector;
            if (s != null) {
                s.UpdateIndexPoints();
            }
        }

        #region Index List Functions

        // Updates the index list based on Available Indexes

        private void UpdateIndexPoints() {
            // A null array leaves the previous list in place. Otherwise the list is rebuilt:
            // AvailableIndexes {0, 128, 255} gives four entries, the one with no index followed by
            // "0", "128" and "255".
            if (AvailableIndexes != null) {
                var newList = new List<RampSelectorValue>();
                newList.Add(new RampSelectorValue(Util.LOC("Ramp"), null));
                foreach (ushort index in AvailableIndexes) {
                    newList.Add(new RampSelectorValue(index.ToString(), index));
                }
                IndexList = newList;
            }
        }

        // Since the actual control value bits are different from the ones the control uses, some manipulations
        // must be made before returning the values

        public Nullable<ushort> RedValue {
            get {
                // Example: with RedActive true the result is null whatever RedIndex holds; with
                // RedActive false and RedIndex 12 the result is 12.
                return RedActive ? null : (Nullable<ushort>)RedIndex;
            }
            set {
                // Setting null sets RedActive and leaves RedIndex at its old value. Setting 12
                // first clears RedActive and then stores 12. Each write goes through the two-way
                // binding to the data set and raises RedValue again through the change callback.
                RedActive = !(value.HasValue);
                if (value.HasValue) {
                    RedIndex = value.Value;
                }
            }
        }

        /// <summary>
        /// Same mapping as RedValue, applied to the green channel's Active flag and index.
        /// </summary>
        public Nullable<ushort> GreenValue {
            get {
                return GreenActive ? null : (Nullable<ushort>)GreenIndex;
            }
            set {
                GreenActive = !(value.HasValue);
                if (value.HasValue) {
                    GreenIndex = value.Value;
                }
            }
        }

        /// <summary>
        /// Same mapping as RedValue, applied to the blue channel's Active flag and index.
        /// </summary>
        public Nullable<ushort> BlueValue {
            get {
                return BlueActive ? null : (Nullable<ushort>)BlueIndex;
            }
            set {
                BlueActive = !(value.HasValue);
                if (value.HasValue) {
                    BlueIndex = value.Value;
                }
            }
        }

        public List<RampSelectorValue> IndexList {
            get {
                return _IndexList;
            }
            set {
                // Every rebuild creates a new list, which is a different reference, so it always
                // passes this check. The three value events are raised as well, so bindings on
                // them re-read once the items are replaced.
                if (value != this._IndexList) {
                    this._IndexList = value;
                    OnPropertyChanged("IndexList");
                    OnPropertyChanged("RedValue");
                    OnPropertyChanged("GreenValue");
                    OnPropertyChanged("BlueValue");
                }
            }
        }


        #endregion

        /// <summary>
        /// Raises nothing when no handler is attached.
        /// </summary>
        protected void OnPropertyChanged(string propertyName) {
            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
