using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace CalUI {
    /// <summary>
    /// Interaction logic for SliderButton.xaml
    /// </summary>
    public partial class SliderButton : UserControl, INotifyPropertyChanged {
        /// <summary>
        /// Declared for binding support; no property in this class raises it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// No default is given, so IsSelected starts false.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(SliderButton));

        public SliderButton() {
            InitializeComponent();
        }

        public bool IsSelected {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        protected void OnPropertyChanged(string propertyName) {
            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
