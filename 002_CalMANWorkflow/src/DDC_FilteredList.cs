/*
 * Splits the display controls published by a DisplayControlWrapper into a shown list and a hidden
 * list, driven by a list of visible keys. A binding on the wrapper's DisplayControls dictionary
 * feeds AvailableDisplayControls, and each change of it runs UpdateAvailableList. The
 * filter-editing methods (FilterSingle, RemoveSingleFilter, FilterAllBut, LoadSettings,
 * DisplayControls_Filter) rewrite VisibleControlKeys and then call that same method. An empty key
 * list means no filter: every available control is shown and nothing is hidden. The two backing
 * collections are created through the UI sync object and exposed read-only. SaveSettings and
 * LoadSettings persist the key list as nested child-window properties.
 */
using System;
using Cal.CalIO;
using CalBinding;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Specialized;


namespace CalMAN_Workflow
{
    public class DDC_FilteredList : SimpleDependencyObject
    {

        /// <summary>
        /// Backing store for FilteredDisplayControls; it is only mutated through UpdateCollection.
        /// </summary>
        private readonly ObservableRangeCollection<KeyValuePair<string,DynamicControl>> _FilteredDisplayControls;
        /// <summary>
        /// Display Controls that are filtered to be shown in app
        /// </summary>
        public ReadOnlyObservableCollection<KeyValuePair<string,DynamicControl>> FilteredDisplayControls { get; private set; }


        
        /// <summary>
        /// Holds the available controls whose keys are not in VisibleControlKeys; it stays empty
        /// while that key list is empty.
        /// </summary>
        private readonly ObservableRangeCollection<KeyValuePair<string,DynamicControl>> _HiddenDisplayControls;
        /// <summary>
        /// Display Controls that are not shown in app
        /// </summary>
        public ReadOnlyObservableCollection<KeyValuePair<string,DynamicControl>> HiddenDisplayControls { get; private set; }


        public  DisplayControlWrapper DisplayGridVM { get; private set; }
        /// <summary>
        /// Keys chosen to be shown, in the order they fill FilteredDisplayControls; an empty list
        /// is treated as "show everything".
        /// </summary>
        protected readonly List<string> VisibleControlKeys = new List<string>();

        public DDC_FilteredList(DisplayControlWrapper displayGridVM)
        {
            DisplayGridVM = displayGridVM;
            
            // Locals carry the collections out of the delegate because readonly fields cannot be
            // assigned inside a lambda, only in the constructor body itself.
            ObservableRangeCollection<KeyValuePair<string,DynamicControl>> ui_FilteredDisplayControls = null;
            ObservableRangeCollection<KeyValuePair<string, DynamicControl>> ui_HiddenDisplayControls = null;
            ReadOnlyObservableCollection<KeyValuePair<string,DynamicControl>> uiRO_FilteredDisplayControls = null;
            ReadOnlyObservableCollection<KeyValuePair<string,DynamicControl>> uiRO_HiddenDisplayControls = null;
            // The assignments after this call rely on the delegate having run by the time
            // DoSendSync_ returns.
            CalUISync.Instance.DoSendSync_(delegate
            {
                ui_FilteredDisplayControls = new ObservableRangeCollection<KeyValuePair<string, DynamicControl>>();
                ui_HiddenDisplayControls = new ObservableRangeCollection<KeyValuePair<string, DynamicControl>>();
                uiRO_FilteredDisplayControls = new ReadOnlyObservableCollection<KeyValuePair<string, DynamicControl>>(ui_FilteredDisplayControls);
                uiRO_HiddenDisplayControls = new ReadOnlyObservableCollection<KeyValuePair<string, DynamicControl>>(ui_HiddenDisplayControls);
            });
            _FilteredDisplayControls = ui_FilteredDisplayControls;
            _HiddenDisplayControls = ui_HiddenDisplayControls;
            FilteredDisplayControls = uiRO_FilteredDisplayControls;
            HiddenDisplayControls = uiRO_HiddenDisplayControls;

            // Whenever the wrapper reports a new DisplayControls dictionary, it arrives in
            // AvailableDisplayControls and its change callback rebuilds both lists.
            SetBinding(AvailableDisplayControlsProperty, new Binding("DisplayControls") {Source = displayGridVM});
        }
        /// <summary>
        /// Mirror of DisplayGridVM.DisplayControls, kept current by the binding set in the
        /// constructor.
        /// </summary>
        protected Dictionary<string, DynamicControl> AvailableDisplayControls
        {
            get {return (Dictionary<string, DynamicControl>) GetValue(AvailableDisplayControlsProperty);}
            set {SetValue(AvailableDisplayControlsProperty, value);}
        }
        /// <summary>
        /// identifies the <see cref="AvailableDisplayControls"/> dependency property
        /// </summary>
        private static readonly SimpleDependencyProperty AvailableDisplayControlsProperty =
            SimpleDependencyProperty.Register("AvailableDisplayControls", typeof (Dictionary<string,DynamicControl>), typeof (DDC_FilteredList),
                                              new PropertyChangedCallback(UpdateAvailableList));

       

        /// <summary>
        /// revalues all controls available to the program
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        private static void UpdateAvailableList(SimpleDependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // The change callback is static, so it recovers the instance from obj and ignores
            // owners of any other type.
            DDC_FilteredList ownerAc = obj as DDC_FilteredList;
            if (ownerAc != null)
            {
                ownerAc.UpdateAvailableList();

            }
        }

        /// <summary>
        /// Example with available {A,B,C} and visible [C,X]: filtered gets C, since X has no
        /// control and is skipped, and hidden gets A and B. With an empty visible list, filtered
        /// gets A, B and C in dictionary key order, and hidden is emptied.
        /// </summary>
        private void UpdateAvailableList()
        {
            if (VisibleControlKeys.Count ==0)
            {
                UpdateCollection(_FilteredDisplayControls, AvailableDisplayControls.Keys.ToList(),AvailableDisplayControls);
                UpdateCollection(_HiddenDisplayControls, new List<string>(),AvailableDisplayControls);
            }
            else
            {
            UpdateCollection(_FilteredDisplayControls,VisibleControlKeys,AvailableDisplayControls);
            // Hidden keys start as every available key, and each visible key that exists in the
            // dictionary is then stripped out.
            List<string> allKeys = AvailableDisplayControls.Keys.ToList();
            foreach (string filterKeyName in VisibleControlKeys)
            {
                if (AvailableDisplayControls.ContainsKey(filterKeyName))
                {
                    allKeys.Remove(filterKeyName);
                }
            }
            UpdateCollection(_HiddenDisplayControls, allKeys,AvailableDisplayControls);
        }
        }

        /// <summary>
        /// Empties the collection, then appends, in keysForList order, each key that exists in
        /// controls. The Any check means a key repeated in keysForList is added only once. Removes
        /// and adds are done item by item, so each raises its own CollectionChanged notification.
        /// </summary>
        private void UpdateCollection(ObservableCollection<KeyValuePair<string,DynamicControl>> collection, List<string> keysForList, Dictionary<string, DynamicControl> controls)
        {
            // The current items are snapshotted first because removing from an
            // ObservableCollection while enumerating it throws InvalidOperationException.
            List<KeyValuePair<string,DynamicControl>> ItemsToRemove = new List<KeyValuePair<string,DynamicControl>>();
            //loop through all, queuing each for removal
            foreach (var VARIABLE in collection)
            {
                ItemsToRemove.Add(VARIABLE);
            }
            //remove the queued items
            ItemsToRemove.ForEach(pair => collection.Remove(pair));
            foreach (var VARIABLE in ItemsToRemove)
            {
                collection.Remove(VARIABLE);
            }

            List<KeyValuePair<string, DynamicControl>> itemsToAdd = new List<KeyValuePair<string, DynamicControl>>();
            //Add new keys
            foreach (var VARIABLE in keysForList)
            {
                if (controls.ContainsKey(VARIABLE) && collection.Any(pair => pair.Key==VARIABLE) == false)
                {
                    // The ContainsKey test above guarantees that First finds the matching pair.
                    itemsToAdd.Add(controls.First(pair => pair.Key == VARIABLE));
                }
            }
            CalUISync.Instance.DoPostAsync_(delegate
                                    {

                                    }
            );
            // Adds happen only after every lookup has finished, so the Any checks above saw the
            // emptied collection.
            itemsToAdd.ForEach(pair => collection.Add(pair));
        }

        /// <summary>
        /// Shows an information message unless a restore is in progress, then rebuilds both lists.
        /// </summary>
        private void VisibleControlKeys_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if(!inResotre)
            {
                UI_IUserInteraction.ShowUserMessage("DDC List Updated", "", System.Windows.Forms.MessageBoxIcon.Information);
            }
            UpdateAvailableList();
        }

        /// <summary>
        /// Property names in the saved window data; SaveSettings and LoadSettings must agree on
        /// them.
        /// </summary>
        private static readonly string VISIBLECONTROLS_KEY = "VisibleControls";
        private static readonly string FILTER_KEY = "Filter";

        /// <summary>
        /// Writes one VisibleControls property with a nested Filter entry per visible key, in list
        /// order. An empty key list saves an empty nested list, which LoadSettings restores as
        /// "show everything".
        /// </summary>
        public void SaveSettings(ChildWindowSaved windowData)
        {
            ChildWindowSavedProperty filterProperty = new ChildWindowSavedProperty{Name = VISIBLECONTROLS_KEY};
            filterProperty.NestedProperties = new List<ChildWindowSavedProperty>();
            foreach (var VARIABLE in VisibleControlKeys)
            {
                ChildWindowSavedProperty variableProp = new ChildWindowSavedProperty();
                variableProp.Name = FILTER_KEY;
                variableProp.Value = VARIABLE;
                filterProperty.NestedProperties.Add(variableProp);
            }
            windowData.Properties.Add(filterProperty);
        }

        /// <summary>
        /// True only while LoadSettings runs, so that VisibleControlKeys_CollectionChanged skips
        /// its message box.
        /// </summary>
        private bool inResotre = false;//blocks pop ups from showing
        /// <summary>
        /// Replaces VisibleControlKeys with the saved Filter values. With null data, or no
        /// VisibleControls entry, the current keys are kept. In either case the flag is cleared and
        /// both lists are rebuilt.
        /// </summary>
        public void LoadSettings(ChildWindowSaved restoreData)
        {
            inResotre = true;
            if(restoreData!= null)
            {
                
                ChildWindowSavedProperty filterProperty = restoreData.Properties.FindNode(VISIBLECONTROLS_KEY);
                if(filterProperty!= null && filterProperty.NestedProperties!=null)
                {
                    List<string> vis = new List<string>();
                    foreach (var VARIABLE in filterProperty.NestedProperties)
                    {
                        vis.Add(VARIABLE.Value);
                    }
                    VisibleControlKeys.Clear();
                    VisibleControlKeys.AddRange(vis);
                }

            }
            inResotre = false;
            UpdateAvailableList();
        }


            
        /// <summary>
        /// Ensures the item's key is visible, rebuilds, and returns true for every item. If the key
        /// list was empty, adding the key switches the view from "show everything" to showing that
        /// key alone.
        /// </summary>
        public bool DisplayControls_Filter(KeyValuePair<string,BaseInteractiveDisplayControl> itemToFilter)
        {
            //show everything that hasn't been specified to be hidden
            if (!VisibleControlKeys.Contains(itemToFilter.Key))
            {
                VisibleControlKeys.Add(itemToFilter.Key);
            }
            
            this.UpdateAvailableList();

            return true;
        }

        /// <summary>
        /// Hides one control. With no filter active, the list is first expanded to every key in
        /// DisplayGridVM.DisplayControls. Example: available {A,B,C}, empty list, FilterSingle("B")
        /// gives [A,C]. Hiding the last remaining key empties the list, which shows everything
        /// again.
        /// </summary>
        public void FilterSingle(string keyName)
        {
            if (!string.IsNullOrEmpty(keyName))
            {

                // Works on a copy so that VisibleControlKeys is replaced in one Clear/AddRange
                // step below.
                List<string> intermediateFilter = VisibleControlKeys.ToList();
                if (intermediateFilter.Count == 0)
                {
                    //get all keys
                    foreach(var VARIABLE in DisplayGridVM.DisplayControls)
                    {
                        intermediateFilter.Add(VARIABLE.Key);
                    }
                }
                if (intermediateFilter.Contains(keyName))
                {
                    intermediateFilter.Remove(keyName);
                }
                VisibleControlKeys.Clear();
                VisibleControlKeys.AddRange(intermediateFilter);
                UpdateAvailableList();
            }
        }
        /// <summary>
        /// Shows one more control by appending its key when absent. While the list is empty, which
        /// shows everything, this narrows the view to that key alone.
        /// </summary>
        public void RemoveSingleFilter(string keyName)
        {

            if (!string.IsNullOrWhiteSpace(keyName) && VisibleControlKeys != null && !VisibleControlKeys.Contains(keyName))
            {
                VisibleControlKeys.Add(keyName);
                UpdateAvailableList();
            }
        }

        /// <summary>
        /// Makes key the only visible one. The key is not checked against the available controls,
        /// so an unknown key leaves the filtered list empty and every control hidden.
        /// </summary>
        public void FilterAllBut(string key)
        {
            if(!string.IsNullOrEmpty(key))
            {
                VisibleControlKeys.Clear();
                VisibleControlKeys.Add((key));
                UpdateAvailableList();
            }
        }
    }
}
