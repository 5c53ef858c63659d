/*
 * Serves as the abstract base for layouts that hold an ordered list of data history pages. The
 * writable _History backs a read-only History view, and derived classes supply SelectedHistory and
 * saving. Navigation finds neighbouring pages by index. MoveUp and MoveDown reorder by removing
 * and reinserting a page, then call OnWorkflowReordred and select the moved page.
 * ItemsToRestoreCount is summed over the pages and re-raised when any child component reports a
 * change to it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Cal.CalIO;
using System.Linq;
using System;
using System.ComponentModel;

namespace CalMAN_Workflow
{
    public abstract class LayoutReportBase : WorkflowComponent
    {
        /// <summary>
        /// Subclasses change this list; History wraps the same instance, so consumers see every
        /// change without being able to modify it.
        /// </summary>
        protected ObservableCollection<DataHistoryReportPageBase> _History;
        
        public LayoutReportBase(AppContext mainAppContext, WorkflowComponent parent)
            : base(mainAppContext, parent, null)
        {
            InitHistoryCollection();
        }

        public LayoutReportBase(AppContext mainAppContext, WorkflowComponent parent, XML_Layout saveData)
            : base(mainAppContext, parent, saveData)
        {
            InitHistoryCollection();
        }

        /// <summary>
        /// Both constructors share this so that _History and History always refer to the same
        /// collection.
        /// </summary>
        private void InitHistoryCollection()
        {
            _History = new ObservableCollection<DataHistoryReportPageBase>();
            History = new ReadOnlyObservableCollection<DataHistoryReportPageBase>(_History);
        }

        /// <summary>
        /// Unsubscribes the relay added in AddChildComponentEvents, so each subscription has a
        /// matching removal.
        /// </summary>
        protected override void RemoveChildComponentEvents(CalMAN_Workflow.WorkflowComponent component, bool disposing)
        {
            base.RemoveChildComponentEvents(component, disposing);
            component.PropertyChanged -= component_PropertyChanged;
        }

        protected override void AddChildComponentEvents(CalMAN_Workflow.WorkflowComponent component)
        {
            base.AddChildComponentEvents(component);
            component.PropertyChanged += component_PropertyChanged;
        }

        /// <summary>
        /// Adds up ItemsToRestoreCount across pages; an empty history gives 0.
        /// </summary>
        public int ItemsToRestoreCount
        {
            get { return History.Sum(h=>h.ItemsToRestoreCount); }

        }

        /// <summary>
        /// Only the ItemsToRestoreCount change is passed upward; other property names are ignored.
        /// </summary>
        void component_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ItemsToRestoreCount")
            {
                OnPropertyChanged("ItemsToRestoreCount");
            }
        }

        /// <summary>
        /// The selected page restores its windows before the base selection runs, so
        /// SelectedHistory must be set.
        /// </summary>
        public override void _Select()
        {
            SelectedHistory.RestoreWindows();
            base._Select();
        }

        protected override void InnerSelect()
        {
            SelectedHistory.RestoreWindows();

            base.InnerSelect();
        }

        public DataHistoryReportPageBase GetNextDataHistory()
        {
            return GetNextDataHistory(SelectedHistory);
        }

        /// <summary>
        /// If dh is the last page, null is returned. For example, with 3 pages, index 2 is not
        /// below 2, so the result is null.
        /// </summary>
        public DataHistoryReportPageBase GetNextDataHistory(DataHistoryReportPageBase dh)
        {
            int indx = _History.IndexOf(dh);
            if (indx < _History.Count - 1)
                return History[indx + 1];
            return null;
        }

        /// <summary>
        /// A linear search by title; the first match's index is returned, or -1 if none matches.
        /// </summary>
        public int FindHistoryByName(string name)
        {
            foreach (DataHistoryReportPageBase dhbase in History)
            {
                if (name == dhbase.TitleProp.Title)
                {
                    return _History.IndexOf(dhbase);                    
                }
            }
            return -1;
        }

        public DataHistoryReportPageBase GetPreviousDataHistory()
        {
            return GetPreviousDataHistory(SelectedHistory);
        }

        /// <summary>
        /// Returns null for the first page (index 0) or for a page not in the list (index -1).
        /// </summary>
        public DataHistoryReportPageBase GetPreviousDataHistory(DataHistoryReportPageBase dh)
        {
			int indx = _History.IndexOf(dh);
			if (indx >= 1)
				return History[indx - 1];
			return null;
        }

        /// <summary>
        /// moves the passed history report page in the local collection down if it exists
        /// </summary>
        /// <param name="historyPage"></param>
        public void MoveDown(DataHistoryReportPageBase historyPage)
        {
            // For example, with 3 pages, index 1 is removed and reinserted at 2. A page already at
            // the bottom is left unchanged, and so is OnWorkflowReordred.
            if (_History.Contains(historyPage))
            {
                int Indx = _History.IndexOf(historyPage);
                if (Indx >= _History.Count - 1)
                    return; //Don't try to move it down if we're at the bottom of the collection
                //move the item
                _History.Remove(historyPage);
                _History.Insert(Indx + 1, historyPage);
                OnWorkflowReordred();
                //make sure the moved item is selected
                historyPage._Select();
            }
        }

        /// <summary>
        /// moves the passed history report page in the local collection up if it exists
        /// </summary>
        /// <param name="historyPage"></param>
        public void MoveUp(DataHistoryReportPageBase historyPage)
        {
            // For example, index 2 is removed and reinserted at 1. Index 0 returns early, with no
            // reorder event and no selection change.
            if (_History.Contains(historyPage))
            {
                int Indx = _History.IndexOf(historyPage);
                if (Indx <= 0)
                    return;// Don't try to move it up if we're at the top of the collection
                //move the item
                _History.Remove(historyPage);
                _History.Insert(Indx - 1, historyPage);
                OnWorkflowReordred();
                //Make sure the moved item is selected
                historyPage._Select();
            }
        }

        public ReadOnlyObservableCollection<DataHistoryReportPageBase> History { get; protected set; }

        public abstract DataHistoryReportPageBase SelectedHistory { get; set; }

        public abstract XML_Layout GetSaveData(WorkflowSaveRestoreTypes saveType);
    }
}
