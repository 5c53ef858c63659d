/*
 * Shows a nine-block gray pattern whose shading follows the command of the current source pattern.
 * Any change to the CurrentPattern dependency property goes through a static callback that
 * switches the canvas DataContext to one of two fixed BlockPattern sets. One set is dark (levels 1
 * to 32 on black), the other light (levels 215 to 254 on white). Each ContrastBlock turns its
 * single byte level into an equal-RGB gray brush and a numeric label for binding.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.CodeDom.Compiler;
using System.Windows.Markup;
using Cal.CalIO;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for BrightnessContrastPatternControl.xaml
    /// </summary>
    public partial class BrightnessContrastPatternControl : UserControl, IPatternControl, INotifyPropertyChanged
    {

        public BrightnessContrastPatternControl()
        {
            this.InitializeComponent();            
        }

       
     #region "Stat controls can handle"

        public ISourcePattern CurrentPattern
        {
            // The wrapper only forwards to the dependency property; bindings set the value without
            // calling it, so the pattern logic lives in the change callback.
            get { return (ISourcePattern)this.GetValue(CurrentPatternProperty); }
            set { this.SetValue(CurrentPatternProperty, value); }
        }

        /// <summary>
        /// The callback fires only when the stored value actually changes, whether set through the
        /// wrapper or a binding; the default value is null, so no callback runs at startup.
        /// </summary>
        public static DependencyProperty CurrentPatternProperty =
            DependencyProperty.Register("CurrentPattern", typeof(ISourcePattern), typeof(BrightnessContrastPatternControl),
            new PropertyMetadata(UpdateSelectedItemCallback));

        private static void UpdateSelectedItemCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The cast works because the property is registered with this control as owner.
            BrightnessContrastPatternControl pControl = d as BrightnessContrastPatternControl;
            pControl.UpdateSeletedItem(e);
        }

        private void UpdateSeletedItem(DependencyPropertyChangedEventArgs e)
        {
            // Only a concrete SourcePattern is acted on; null or any other ISourcePattern leaves
            // the current block set in place.
            SourcePattern newPattern = e.NewValue as SourcePattern;
            if (newPattern != null)
            {
                // The match is exact and case-sensitive; each 9SHADES_ command shows the same
                // blocks as its plain form, and an unknown command keeps the previous set.
                switch (newPattern.Command)
                {
                    case "9SHADES_CONTRAST":
                    case "CONTRAST":
                        // Contrast commands get the light set: near-white blocks on a white
                        // background with black text.
                        this.blocksCanvas.DataContext = this.ContrastBlocks;
                        this.patternVB.UpdateLayout(); //Makes sure the colors are applied with no delay
                        break;
                    case "9SHADES_BRIGHTNESS":
                    case "BRIGHTNESS":
                        // Brightness commands get the dark set: near-black blocks on a black
                        // background with white text.
                        this.blocksCanvas.DataContext = this.BrightnessBlocks;
                        this.patternVB.UpdateLayout(); //Makes sure the colors are applied with no delay
                       break;
                    default:
                        break;
                }
            }
        }

     #endregion

     #region Providing Interface


        public string PatternTitle
        {
            get
            {
                return _PatternTitle;
            }
            set
            {
                // String != compares by value, so setting the same title again raises no
                // notification.
                if (value != _PatternTitle)
                {
                    _PatternTitle = value;
                    OnPropertyChanged("PatternTitle");
                }
            }
        }
        #region "INotifyPropertyChanged Members"


        // Create the OnPropertyChanged method to raise the event
        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot cause a null invocation.
            var changedDelegate = PropertyChanged;
            if (changedDelegate != null)
            {
                changedDelegate(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        private string _PatternTitle;

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

     #endregion

     #region "Controling Static Lables"

        public BlockPattern BrightnessBlocks { get { return _BrightnessBlocks; } }

        public BlockPattern ContrastBlocks { get { return _ContrastBlocks; } }

        /// <summary>
        /// Levels are 1, then 4 to 32 in steps of 4; block 3, for example, fills with RGB(8,8,8).
        /// </summary>
        public BlockPattern _BrightnessBlocks = new BlockPattern()
        {
            BlocksBackground = new SolidColorBrush(Color.FromRgb(0, 0, 0)),
            TextForeground = new SolidColorBrush(Colors.White),
            Block1 = new ContrastBlock(1),
            Block2 = new ContrastBlock(4),
            Block3 = new ContrastBlock(8),
            Block4 = new ContrastBlock(12),
            Block5 = new ContrastBlock(16),
            Block6 = new ContrastBlock(20),
            Block7 = new ContrastBlock(24),
            Block8 = new ContrastBlock(28),
            Block9 = new ContrastBlock(32)
        };

        /// <summary>
        /// Levels run 215 to 250 in steps of 5 and end at 254, so block 9 is RGB(254,254,254) on a
        /// pure white background.
        /// </summary>
        public BlockPattern _ContrastBlocks = new BlockPattern()
        {
            BlocksBackground = new SolidColorBrush(Color.FromRgb(255, 255, 255)),
            TextForeground = new SolidColorBrush(Colors.Black),
            Block1 = new ContrastBlock(215),
            Block2 = new ContrastBlock(220),
            Block3 = new ContrastBlock(225),
            Block4 = new ContrastBlock(230),
            Block5 = new ContrastBlock(235),
            Block6 = new ContrastBlock(240),
            Block7 = new ContrastBlock(245),
            Block8 = new ContrastBlock(250),
            Block9 = new ContrastBlock(254)
        };
     #endregion
    }

 

    public class ContrastBlock
    {
        public ContrastBlock(byte level)
        {
            this.Level = level;
        }

        public byte Level { get; set; }
        /// <summary>
        /// The label is the level in decimal; level 230 shows "230".
        /// </summary>
        public string Name { get { return Level.ToString(); } }

        /// <summary>
        /// A new brush is built on every read; level 20 gives RGB(20,20,20).
        /// </summary>
        public SolidColorBrush BlockColor
        {
            get
            {
                Color blockcolor = Color.FromRgb(this.Level, this.Level, this.Level);
                return new SolidColorBrush(blockcolor);
            }
        }
    }

    /// <summary>
    /// Has no change notification, so editing a block after binding does not refresh the view; only
    /// swapping the DataContext re-reads the values.
    /// </summary>
    public class BlockPattern
    {
        public SolidColorBrush BlocksBackground { get; set; }
        public SolidColorBrush TextForeground { get; set; }
        public ContrastBlock Block1 { get; set; }
        public ContrastBlock Block2 { get; set; }
        public ContrastBlock Block3 { get; set; }
        public ContrastBlock Block4 { get; set; }
        public ContrastBlock Block5 { get; set; }
        public ContrastBlock Block6 { get; set; }
        public ContrastBlock Block7 { get; set; }
        public ContrastBlock Block8 { get; set; }
        public ContrastBlock Block9 { get; set; }

 
    }


}
