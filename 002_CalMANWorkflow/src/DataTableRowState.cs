/*
 * Holds one grid row's key, display name, position and hidden flag. It raises PropertyChanged only
 * when the position or the hidden flag actually changes. DataGridProperty subscribes to that event
 * to reapply row order and the filter.
 */
using System.ComponentModel;
namespace CalMAN_Workflow
{
    public class DataTableRowState : INotifyPropertyChanged
    {
        public string RowKey { get; private set; }
        public string RowName { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The constructor assigns through the setters, but no handler can be attached before
        /// construction completes, so no events are raised.
        /// </summary>
        public DataTableRowState(string RowKey, string RowName, int RowIndex, bool Filtered)
        {
            this.RowKey = RowKey;
            this.RowName = RowName;
            this.RowIndex = RowIndex;
            this.Filtered = Filtered;
        }

        private bool _Filtered = false;
        public bool Filtered
        {
            get { return _Filtered; }
            set
            {
                if (_Filtered != value)
                {
                    _Filtered = value;
                    OnPropertyChanged("Filtered");
                }
            }
        }


        private int _RowIndex = 0;
        public int RowIndex
        {
            get { return _RowIndex; }
            set
            {
                if (_RowIndex != value)
                {
                    _RowIndex = value;
                    OnPropertyChanged("RowIndex");
                }
            }
        }

        /// <summary>
        /// The handler is copied into a local first, so that a handler detached after the null
        /// check is not then invoked as null.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
