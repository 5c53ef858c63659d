// Stand-in for the outside MVVM library: the view-model base that 004_SyriTix derives from.
using System.ComponentModel;

namespace CCWirelessServerToolsBase.MVVM
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
