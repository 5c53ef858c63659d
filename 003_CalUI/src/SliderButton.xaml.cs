using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Media;
using Cal.CalIO;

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

        /// <summary>
        /// Paints the patch in the colour its measured point was shown with; the point's colour is
        /// a drawing colour, which a XAML brush can't take.
        /// </summary>
        private void SliderButton_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
            MeasureDataPoint point = DataContext as MeasureDataPoint;
            PatchRectangle.Fill = (point != null) ? new SolidColorBrush(Util.GetWPF_Color(point.PC_Color)) : null;
        }

        protected void OnPropertyChanged(string propertyName) {
            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
