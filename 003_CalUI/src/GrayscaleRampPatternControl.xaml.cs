/*
 * Minimal pattern control for the grayscale ramp whose title is a localized string looked up
 * through Util.LOC. CurrentPattern is a plain stored field with no change callback or
 * notification. PropertyChanged exists to satisfy the interface, but no member here raises it.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.CodeDom.Compiler;
using System.Windows.Markup;
using Cal.CalIO;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for GrayscaleRampPatternControl.xaml
    /// </summary>
    public partial class GrayscaleRampPatternControl : UserControl, IPatternControl, INotifyPropertyChanged
    {

        public GrayscaleRampPatternControl()
        {
            this.InitializeComponent();
        }

        public string PatternTitle
        {
            // There is no backing field: the lookup runs on every read, and no setter exists to
            // raise PropertyChanged.
            get { return Util.LOC("Ramps_Pattern_Title"); }
        }

        #region "INotifyPropertyChanged Members"

        // Create the OnPropertyChanged method to raise the event
        protected void OnPropertyChanged(string propertyName)
        {
            var changedDelegate = PropertyChanged;
            if (changedDelegate != null)
            {
                changedDelegate(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private ISourcePattern _CurrentPattern;
        public ISourcePattern CurrentPattern
        {
            // Unlike the brightness and contrast control's dependency property, setting this runs
            // no code and notifies no binding.
            get { return _CurrentPattern; }
            set { _CurrentPattern = value; }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

       
    }
}
