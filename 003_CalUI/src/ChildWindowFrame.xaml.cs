/*
 * Frames a child window placed on a Canvas: dragging the title bar moves it, the edge rectangles
 * resize it, and the title buttons and context menu hand their work to the ChildWindow object held
 * in WindowLogic. Position and size changes are written to WindowLogic.BaseProps (Left, Top,
 * ChildWidth, ChildHeight) rather than to the control. Maximize is the exception: it sets Width
 * and Height on the control directly. A drag starts in a mouse-down handler that records the start
 * point, sets IsMoving and captures the mouse. It is tracked in the move handler and ended in the
 * mouse-up handler. Resizing follows the same begin, track and end order, using isResizing and the
 * shared _X and _Y fields.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using CalMAN_Workflow;
using System.Windows.Media.Imaging;
using System.ComponentModel;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for ChildWindow.xaml
    /// </summary>
    public partial class ChildWindowFrame : UserControl, INotifyPropertyChanged
    {
        const double CURSOR_OFFSET_SMALL = 3.00;    // Cursor offset for resizing Top, Left and Bottom edges or corners
        const double CURSOR_OFFSET_LARGE = 5.00;    // Cursor offset for resizing Right edges or corners


        #region INotifyPropertyChanged implementation
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Constructor
        //Constructor
        public ChildWindowFrame()
        {
            // The provider is added to Resources before InitializeComponent, so it already exists
            // when the markup loads. IsPrintable later swaps its Document.
            this.Resources["BrandInfo"] = new System.Windows.Data.XmlDataProvider()
            {Document = CalMAN_Workflow.AppContext.BrandInfo};

            InitializeComponent();
        }
        #endregion

        #region Fields
        /// <summary>
        /// Start point of a drag, in this control's coordinates. The move handler subtracts it from
        /// the mouse position on the canvas, which keeps the grabbed point under the cursor.
        /// </summary>
        private Point mouseLeftDownPoint;
        private double mouseLeftDownWidth;
        private double mouseLeftDownHeight;
        private bool IsMoving = false;
        private bool isResizing;
        /// <summary>
        /// Base offsets for a drag, read from the RenderTransform on mouse down. With no transform
        /// they are 0, so the new Left and Top depend only on the cursor.
        /// </summary>
        private double CurrentLeft = 0.0;
        private double CurrentTop = 0.0;
        #endregion
        #region WindowButton Properties

        /// <summary>Card width before maximize</summary>
        double restoreWidth = 0.0;

        /// <summary>Card height before maximize</summary>
        double restoreHeight = 0.0;

        /// <summary>Card Left before maximize</summary>
        double restoreLeft = 0.0;

        /// <summary>Card Top before maximize</summary>
        double restoreTop = 0.0;

        /// <summary>
        /// Changed only by MaximizeBtn_Click. While it is not Normal, Resize returns at once, so a
        /// maximized window cannot be resized.
        /// </summary>
        private CalMAN_Workflow.WindowState childWindowState = CalMAN_Workflow.WindowState.Normal;
        #endregion


        private ChildWindow _WindowLogic;
        /// <summary>
        /// Setting this also makes the ChildWindow the DataContext, so the frame's bindings resolve
        /// against it. Setting the same instance again does nothing.
        /// </summary>
        public ChildWindow WindowLogic 
        {
            get
            {
                return _WindowLogic;
            }
            set
            {
                if (value != _WindowLogic)
                {
                    _WindowLogic = value;
                    DataContext = value;
                    OnPropertyChanged("WindowLogic");
                }
            }
        }


        private bool _IsPrintable;
        public bool IsPrintable
        {
            get
            {
                return _IsPrintable;
            }
            set
            {
                if (value != _IsPrintable)
                {
                    _IsPrintable = value;

                    // Both branches swap the document behind the shared BrandInfo provider, so
                    // every binding on it switches between print and brand data together.
                    System.Windows.Data.XmlDataProvider provider =
                        (System.Windows.Data.XmlDataProvider)Resources["BrandInfo"];
                    if (_IsPrintable)
                        provider.Document = CalMAN_Workflow.AppContext.PrintInfo;
                    else provider.Document = CalMAN_Workflow.AppContext.BrandInfo;

                    // Print mode is passed to the hosted content only if it implements
                    // IPrintable_UI. Content that does not is left alone.
                    IPrintable_UI pu = FrameContent.Content as IPrintable_UI;
                    if (pu != null)
                        pu.PrintMode = _IsPrintable;

                    OnPropertyChanged("IsPrintable");
                }
            }
        }

        #region Right Click Menu bindings 
        private void MasterMouseClick(object sender, MouseButtonEventArgs e)
        {
            // The click selects the window and then goes on to the element under it (title bar,
            // resize edge, close button, the content's own controls).
            if (WindowLogic != null)
            {
                WindowLogic.SelectThisWindow();
            }
        }

        private void Frame_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The click has reached the frame after its children had it; it stops here so the
            // canvas under the frame does not clear the selection or close the side panels.
            e.Handled = true;
        }

        private void CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            if (WindowLogic != null)
                WindowLogic.CloseWindow();
        }

        protected void BringToFrontkMnu_Click(object sender, RoutedEventArgs e)
        {
            if (WindowLogic != null)
                WindowLogic.BringToFront();
        }

        private void MoveMnu_Click(object sender, RoutedEventArgs e)
        {
            WindowLogic.SelectThisWindow();

            // The window follows the mouse from where it is now, as a title-bar drag does; the
            // title bar holds the capture, so its move and release handlers get the events.
            mouseLeftDownPoint = Mouse.GetPosition(this);
            IsMoving = true;
            TitleBar.CaptureMouse();
            Mouse.SetCursor(Cursors.SizeAll);

            return;
        }

        private void MaximizeBtn_Click(object sender, RoutedEventArgs e)
        {
            if (WindowLogic != null)
            {
                //Only child windows whose parent is the canvas object can be maximized.  Just grab
                //the convas object and use its values.
                Canvas parent = VisualTreeHelper.GetParent(this) as Canvas;

                // A window is neither maximized nor restored when it is locked or its parent is
                // not a Canvas, and its state stays unchanged.
                if (parent == null || WindowLogic.BaseProps.IsLocked)
                    return;

                if (childWindowState == CalMAN_Workflow.WindowState.Normal)
                {
                    // The current size and canvas position are saved so the next click can restore
                    // them.
                    restoreWidth = this.Width;
                    restoreHeight = this.Height;
                    restoreLeft = (double)this.GetValue(Canvas.LeftProperty);
                    restoreTop = (double)this.GetValue(Canvas.TopProperty);

                    // The window fills the parent canvas at its current size and moves to its
                    // top-left corner.
                    this.Width = parent.ActualWidth;
                    this.Height = parent.ActualHeight;
                    WindowLogic.BaseProps.Left = 0.0;
                    WindowLogic.BaseProps.Top = 0.0;

                    childWindowState = CalMAN_Workflow.WindowState.Maximized;
                }
                else if (CalMAN_Workflow.WindowState.Maximized == childWindowState)
                {

                    WindowLogic.BaseProps.Left = restoreLeft;
                    WindowLogic.BaseProps.Top = restoreTop;
                    this.Width = restoreWidth;
                    this.Height = restoreHeight;

                    childWindowState = CalMAN_Workflow.WindowState.Normal;

                }
            }

        }

        private void CopyToClipboardCntxMnu_Click(object sender, RoutedEventArgs e)
        {
            CopyWindowToClipboard();
        }

        private void CopyWindowToClipboard()
        {
            RenderTargetBitmap img = GetWindowBitmap();

            if (img != null)
                Clipboard.SetImage(img);
        }

        /// <summary>
        /// Renders LayoutRoot at 96 DPI, with the size rounded to whole pixels. Any exception is
        /// swallowed. The result is null only when the bitmap cannot be constructed, as with a zero
        /// width or height; if rendering fails after that, the unrendered bitmap is still returned.
        /// </summary>
        protected RenderTargetBitmap GetWindowBitmap()
        {
            RenderTargetBitmap rtb = null;

            try
            {
                rtb = new RenderTargetBitmap((int)Math.Round(LayoutRoot.ActualWidth),
                                         (int)Math.Round(LayoutRoot.ActualHeight),
                                         96d, 96d, PixelFormats.Pbgra32);
                rtb.Render(LayoutRoot);
            }
            catch (Exception) { }

            return rtb;
        }

        private void HelpMnu_Click(object sender, RoutedEventArgs e)
        {
            if (WindowLogic != null)
                WindowLogic.GetWindowHelp();
            
        }

        private void PropertiesMnu_Click(object sender, RoutedEventArgs e)
        {
            if (WindowLogic != null)
                WindowLogic.GetWindowProperties();
        }
        #endregion

        #region Move Child Window
        //Move the Window
        //Has to be able to identify the window is the child window when moving it.


        private void ChildWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the event handled keeps the title-bar press from bubbling up to the frame
            // and the canvas.
            e.Handled = true;

            //Mouse down location
            mouseLeftDownPoint = e.GetPosition(this);

            //Grab the location of the child window
            CurrentTop = this.RenderTransform.Value.OffsetY;
            CurrentLeft = this.RenderTransform.Value.OffsetX;

            //Store the size of the current window for maximization purposes
            mouseLeftDownWidth = this.ActualWidth;
            mouseLeftDownHeight = this.ActualHeight;

            IsMoving = true;
            TitleBar.CaptureMouse();
            Mouse.SetCursor(Cursors.SizeAll);
        }

        private void ChildWindow_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            TitleBar.ReleaseMouseCapture();
            IsMoving = false;

            Mouse.SetCursor(Cursors.Arrow);

            return;
        }

        private void ChildWindow_MouseMove(object sender, MouseEventArgs e)
        {
            if (WindowLogic != null)
            {
                if (WindowLogic.BaseProps.IsLocked)
                    return;

                if (IsMoving == true)
                {
                    object parent = VisualTreeHelper.GetParent(this);

                    // The exact type is compared, so a parent derived from Canvas also stops the
                    // move.
                    if (parent.GetType() != typeof(Canvas))
                        return;

                    Canvas c = (Canvas)parent;

                    Point mouseMovePoint = e.GetPosition(c);
                    Point mouseLeftDownPoint = this.mouseLeftDownPoint;

                    // Example: the title bar is grabbed at (40,10) inside the frame and the mouse
                    // is at (300,200) on the canvas, with zero offsets. Left becomes 260 and Top
                    // becomes 190.
                    double diffX = (mouseMovePoint.X - mouseLeftDownPoint.X);
                    double diffY = (mouseMovePoint.Y - mouseLeftDownPoint.Y);
                    double newLeft = CurrentLeft + diffX;
                    double newTop = CurrentTop + diffY;
                    WindowLogic.BaseProps.Left = newLeft;
                    WindowLogic.BaseProps.Top = newTop;
                }
            }
        }
        #endregion

        #region Window Functions
        private void SendToBackMnu_Click(object sender, RoutedEventArgs e)
        {
            if (WindowLogic != null)
                WindowLogic.SendToBack();
        }
        #endregion

        #region Resizing logic
        /// <summary>
        /// Capturing the mouse on the edge rectangle sends every later move to Resize until
        /// Resize_End releases it. The sender must be a Rectangle.
        /// </summary>
        private void Resize_Begin(object sender, MouseButtonEventArgs e)
        {
            isResizing = true;
            Rectangle r = (Rectangle)sender;
            r.CaptureMouse();
            e.Handled = true;
        }

        private void Resize_End(object sender, MouseButtonEventArgs e)
        {
            isResizing = false;
            Rectangle r = (Rectangle)sender;
            r.ReleaseMouseCapture();
            e.Handled = true;
        }

        /// <summary>
        /// Cursor position relative to this control. Resize sets it, and the Resize_* helpers then
        /// adjust it by their cursor offsets before using it.
        /// </summary>
        double _X, _Y;
        /// <summary>This method handles resizing of windows in all directions</summary>
        private void Resize(object sender, MouseEventArgs e)
        {
            if ((!isResizing))
                return;

            if (childWindowState != CalMAN_Workflow.WindowState.Normal)
                return;

            //Get the mouse position
            _X = e.GetPosition(this).X;
            _Y = e.GetPosition(this).Y;

            #region Offset for thick rectangle, needs to be done for X and Y if necc.
            Rectangle r = (Rectangle)sender;
            switch (r.Name)
            {
                case "Rectangle_TopLeft":
                case "Rectangle_TopMiddle":
                case "Rectangle_TopRight":
                    // For top edges, the vertical distance is measured from the title bar's top
                    // margin rather than from the control's top.
                    _Y = _Y - TitleBar.Margin.Top;
                    break;
            }
            #endregion

            switch (((Rectangle)sender).Name)
            {
                #region Corners
                case "Rectangle_TopLeft":
                    Resize_Width_Left();
                    Resize_Height_Top();
                    break;
                case "Rectangle_TopMiddle":
                    Resize_Height_Top();
                    break;
                case "Rectangle_TopRight":
                    Resize_Width_Right();
                    Resize_Height_Top();
                    break;
                case "Rectangle_MiddleLeft":
                    Resize_Width_Left();
                    break;
                case "Rectangle_MiddleRight":
                    Resize_Width_Right();
                    break;
                case "Rectangle_BottomLeft":
                    Resize_Width_Left();
                    Resize_Height_Bottom();
                    break;
                case "Rectangle_BottomMiddle":
                    Resize_Height_Bottom();
                    break;
                case "ResizeThumb":
                case "Rectangle_BottomRight":
                    Resize_Width_Right();
                    Resize_Height_Bottom();
                    break;
                // Any rectangle whose name is not listed here shows an error box instead of
                // resizing.
                default:
                    MessageBox.Show("Error in Resize");
                    break;
                #endregion
            }
        }

        private void Resize_Width_Left()
        {
            _X = _X - CURSOR_OFFSET_SMALL;

            // The left edge moves by _X while the right edge stays put. Example: ChildWidth 400
            // and Left 100, with the cursor at X=13, give _X=10, so the width becomes 390 and Left
            // becomes 110. A result outside Min/MaxWidth changes nothing; it is not clamped.
            if ((WindowLogic != null) &&
                (WindowLogic.BaseProps.ChildWidth - _X) >= this.MinWidth &&
                (WindowLogic.BaseProps.ChildWidth - _X) <= this.MaxWidth)
            {
                WindowLogic.BaseProps.ChildWidth = WindowLogic.BaseProps.ChildWidth - _X;
                WindowLogic.BaseProps.Left = WindowLogic.BaseProps.Left + _X;
            }
        }

        /// <summary>
        /// For right and bottom edges the cursor position is the new size itself, held between
        /// the Min and Max sizes.
        /// </summary>
        private void Resize_Width_Right()
        {
            _X = _X + CURSOR_OFFSET_LARGE;

            if (WindowLogic != null)
            {
                // Example: a cursor at X=295 gives a width of 300. Values at or past a limit snap
                // to MinWidth or MaxWidth.
                if (_X <= this.MinWidth)
                    WindowLogic.BaseProps.ChildWidth = this.MinWidth;
                else if (_X >= this.MaxWidth)
                    WindowLogic.BaseProps.ChildWidth = this.MaxWidth;
                else
                    WindowLogic.BaseProps.ChildWidth = _X;
            }
        }

        private void Resize_Height_Top()
        {
            _Y = _Y - CURSOR_OFFSET_SMALL;

            // Same as the left edge, but vertical: the height shrinks by _Y and Top moves down by
            // the same amount, only while the new height stays within Min/MaxHeight.
            if ((WindowLogic != null) &&
                    (WindowLogic.BaseProps.ChildHeight - _Y) >= this.MinHeight &&
                    (WindowLogic.BaseProps.ChildHeight - _Y) <= this.MaxHeight)
            {
                WindowLogic.BaseProps.ChildHeight = WindowLogic.BaseProps.ChildHeight - _Y;
                WindowLogic.BaseProps.Top = WindowLogic.BaseProps.Top + _Y;
            }
        }

        private void Resize_Height_Bottom()
        {
            // The bottom edge uses the small offset too, unlike the right edge.
            _Y = _Y + CURSOR_OFFSET_SMALL;

            if (WindowLogic != null)
            {
                if (_Y <= this.MinHeight)
                    WindowLogic.BaseProps.ChildHeight = this.MinHeight;
                else if (_Y >= this.MaxHeight)
                    WindowLogic.BaseProps.ChildHeight = this.MaxHeight;
                else
                    WindowLogic.BaseProps.ChildHeight = _Y;
            }
        }
        #endregion
        #region Util Functions

        /// <summary>
        /// The null check covers the case where nothing has subscribed yet.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if(PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }


        #endregion
    }
}
