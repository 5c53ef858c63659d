/*
 * Shows the bound Layout's history entries as a row of clickable tabs inside a horizontal
 * scroller, with context-menu commands to add, rename, delete, export and clear them. Assigning
 * CurrentLayout subscribes to the layout's PropertyChanged and to its History collection. Any
 * collection change rebuilds every tab through ResetTabs, while a SelectedHistory change only
 * reruns SetStyle to redraw borders and corners. Scroll and resize events update ScrollersVis, the
 * two scroller-enabled flags and TextWidth, which raise PropertyChanged for the XAML bindings.
 * Help and properties clicks are passed on to listeners through HelpMenuRequest and
 * PropertiesMenuRequest.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.ComponentModel;
using System.Collections.Specialized;

using CalMAN_Workflow;


namespace CalUI
{
    /// <summary>
    /// Interaction logic for WorkflowTabs.xaml
    /// </summary>
    public partial class WorkflowTabs : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Text width used while the tab row fits inside the control; UserControl_SizeChanged drops
        /// it to 50 when the row is wider.
        /// </summary>
        private const double TextDefault = 125;

        #region Dependency Property

        /// <summary>
        /// The change callback moves both subscriptions from the old layout to the new one, so a
        /// replaced layout no longer rebuilds or restyles these tabs. History must implement
        /// INotifyCollectionChanged, or the casts throw. Tabs are rebuilt only for a non-null new
        /// layout; setting null detaches the handlers but leaves the current tabs on screen.
        /// </summary>
        public static DependencyProperty CurrentLayoutProperty = DependencyProperty.Register("CurrentLayout", typeof(Layout), typeof(WorkflowTabs), new PropertyMetadata(UpdateCurrentLayout));

        private static void UpdateCurrentLayout(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            WorkflowTabs workflowTabs = obj as WorkflowTabs;
            if (workflowTabs != null)
            {

                Layout oldLayout = e.OldValue as Layout;
                if (oldLayout != null)
                {
                    oldLayout.PropertyChanged -= workflowTabs.oldLayout_PropertyChanged;
                    ((INotifyCollectionChanged)oldLayout.History).CollectionChanged -= workflowTabs.WorkflowTabs_CollectionChanged;
                }

                Layout newLayout = e.NewValue as Layout;
                if (newLayout != null)
                {
                    // The same handler serves every layout despite its name; it is attached before
                    // ResetTabs, so the tabs built next already respond to later selection
                    // changes.
                    newLayout.PropertyChanged += workflowTabs.oldLayout_PropertyChanged;
                    ((INotifyCollectionChanged)newLayout.History).CollectionChanged += workflowTabs.WorkflowTabs_CollectionChanged;
                    workflowTabs.ResetTabs();
                }
            }
        }

        /// <summary>
        /// Set through SetValue, whether from code or a binding, so UpdateCurrentLayout runs on
        /// every change of value.
        /// </summary>
        public Layout CurrentLayout
        {
            get { return (Layout)GetValue(CurrentLayoutProperty); }
            set { this.SetValue(CurrentLayoutProperty, value); }
        }

        #endregion

        #region Events and Properties

        public event EventHandler HelpMenuRequest;

        public event EventHandler PropertiesMenuRequest;

        public event PropertyChangedEventHandler PropertyChanged;

        private Visibility _ScrollersVis = Visibility.Collapsed;
        /// <summary>
        /// Each of these setters raises PropertyChanged only when the value really changes, so
        /// ScrollChanged can assign them on every scroll event without flooding the bindings.
        /// </summary>
        public Visibility ScrollersVis
        {
            get { return _ScrollersVis; }
            set
            {
                if (_ScrollersVis != value)
                {
                    _ScrollersVis = value;
                    this.OnPropertyChanged("ScrollersVis");
                }
            }
        }

        private bool _LeftScrollerEnabled = false;
        public bool LeftScrollerEnabled
        {
            get { return _LeftScrollerEnabled; }
            set
            {
                if (_LeftScrollerEnabled != value)
                {
                    _LeftScrollerEnabled = value;
                    this.OnPropertyChanged("LeftScrollerEnabled");
                }
            }
        }

        private bool _RightScrollerEnabled = false;
        public bool RightScrollerEnabled
        {
            get { return _RightScrollerEnabled; }
            set
            {
                if (_RightScrollerEnabled != value)
                {
                    _RightScrollerEnabled = value;
                    this.OnPropertyChanged("RightScrollerEnabled");
                }
            }
        }

        /// <summary>
        /// Starts at 500 and stays there until the first SizeChanged sets it to 125 or 50.
        /// </summary>
        private double _TextWidth = 500;
        public double TextWidth
        {
            get { return _TextWidth; }
            set
            {
                if (_TextWidth != value)
                {
                    _TextWidth = value;
                    this.OnPropertyChanged("TextWidth");
                }
            }
        }

        #endregion

        #region Constructor

        public WorkflowTabs()
        {
            InitializeComponent();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Every kind of change, even a single add or move, discards and rebuilds all tabs.
        /// </summary>
        void WorkflowTabs_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            ResetTabs();
        }

        void oldLayout_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a selection change matters here; it alters borders but not the set of tabs, so
            // restyling without a rebuild is enough.
            if (e.PropertyName == "SelectedHistory")
            {   
                SetStyle();
            }
        }

        /// <summary>
        /// Wired to MouseDown in ResetTabs, so any mouse button selects the tab's entry; a
        /// DataContext that is not a WorkflowComponent is ignored.
        /// </summary>
        private void History_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if ((sender as FrameworkElement).DataContext is WorkflowComponent)
            {
                ((WorkflowComponent)((sender as FrameworkElement).DataContext))._Select();
            }
        }

        private void NewHistory_Click(object sender, RoutedEventArgs e)
        {
            // The new entry is selected only if the layout created one and returned it; with no
            // layout the click does nothing.
            if (CurrentLayout != null)
            {
                DataHistory dataHistory = CurrentLayout.AddNewDataHistory();
                if (dataHistory != null)
                {
                    CurrentLayout.SelectedHistory = dataHistory;
                }
            }
        }

        private void HistoryDelete_Click(object sender, RoutedEventArgs e)
        {
            DataHistory history = (sender as MenuItem).DataContext as DataHistory;
            if (CurrentLayout != null)
            {
                CurrentLayout.RemoveHistory(history);
            }
        }

        private void RenameTab_Click(object sender, RoutedEventArgs e)
        {
            DataHistory history = (sender as MenuItem).DataContext as DataHistory;
            // The prompt opens pre-filled with the current title, all of it selected, and the
            // title changes only when the dialog ends with DialogResult true; cancel or close
            // keeps the old name.
            PromptDialog od = new PromptDialog(Util.LOC("RENAME_TAB"), Util.LOC("RENAME_TAB_PROMPT"));
            od.TextBox1.Text = history.TitleProp.Title;
            od.TextBox1.SelectAll();
            od.ShowDialog();
            if (od.DialogResult == true)
            {
                if (od.DialogResult.Value)
                {
                    history.TitleProp.Title = od.TextBox1.Text;
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Each old tab's DataContext is cleared before removal, dropping its reference to the
        /// history entry. New tabs follow the order of CurrentLayout.History; each text binding
        /// uses the entry as Source, and the border's DataContext carries the entry for the click
        /// handler and SetStyle. Every History item must be a DataHistoryReportPageBase, or the
        /// foreach cast throws. Both callers run only while a non-null layout is attached.
        /// </summary>
        private void ResetTabs()
        {
            foreach (UIElement ui in TabStackPanel.Children)
            {
                if (ui is FrameworkElement)
                {
                    (ui as FrameworkElement).DataContext = null;
                }
            }
            TabStackPanel.Children.Clear();

            foreach (DataHistoryReportPageBase d in CurrentLayout.History)
            {
                Border border = new Border();
                TextBlock textBlock = new TextBlock();
                textBlock.SetBinding(TextBlock.TextProperty, new Binding("TitleProp.Title") { Source = d });
                textBlock.Style = (Style)Resources["TabText"];
                border.Child = textBlock;

                border.Style = (Style)Resources["HistoryTabBorder"];
                border.DataContext = d;
                border.MouseDown += new MouseButtonEventHandler(History_MouseLeftButtonDown);
                border.Cursor = Cursors.Hand;

                TabStackPanel.Children.Add(border);
            }
            // Styling runs after all tabs exist because each tab's border depends on its
            // right-hand neighbour.
            SetStyle();
        }

        /// <summary>
        /// Border lines follow the selection. The first tab gets the top-left rounded corner and a
        /// right divider; it loses the divider when the second tab is selected and gets both top
        /// corners rounded when it is selected itself. Every later tab with a right neighbour gets
        /// no line before a selected neighbour, lines on both sides when selected, and a right
        /// divider otherwise. Example with tabs A, B, C and B selected: A gets 0, B gets 1,0,1,0,
        /// and C, the last tab, is not changed here.
        /// </summary>
        private void SetStyle()
        {
            if (TabStackPanel.Children.Count > 0)
            {
                Border firstBorder = TabStackPanel.Children[0] as Border;
                if (firstBorder != null)
                {
                    DataHistoryReportPageBase history = firstBorder.DataContext as DataHistoryReportPageBase;
                    firstBorder.CornerRadius = (CornerRadius)Application.Current.Resources["StandardRoundedTopLeft"];
                    firstBorder.BorderThickness = new Thickness(0, 0, 1, 0);
                    if (TabStackPanel.Children.Count > 1)
                    {
                        Border secondBorder = TabStackPanel.Children[1] as Border;
                        if (secondBorder != null)
                        {
                            DataHistoryReportPageBase history2 = secondBorder.DataContext as DataHistoryReportPageBase;
                            if (history2 != null)
                            {
                                if (history2 == CurrentLayout.SelectedHistory)
                                {
                                    firstBorder.BorderThickness = new Thickness(0);
                                }
                                else if (history == CurrentLayout.SelectedHistory)
                                {
                                    firstBorder.CornerRadius = (CornerRadius)Application.Current.Resources["StandardRoundedTop"];
                                }
                            }
                        }
                    }
                }
            }

            // Starts at 1 because the first tab was handled above; the last tab has no right
            // neighbour and is left as it is.
            for (int i = 1; i < TabStackPanel.Children.Count; i++)
            {
                Border border = TabStackPanel.Children[i] as Border;
                if (border != null)
                {
                    Border current = border;
                    DataHistoryReportPageBase history = current.DataContext as DataHistoryReportPageBase;
                    if (TabStackPanel.Children.Count > i + 1)
                    {
                        Border nextBorder = TabStackPanel.Children[i + 1] as Border;
                        if (nextBorder != null)
                        {
                            DataHistoryReportPageBase nextHistory = nextBorder.DataContext as DataHistoryReportPageBase;
                            if (nextHistory != null)
                            {
                                if (nextHistory == CurrentLayout.SelectedHistory)
                                {
                                    current.BorderThickness = new Thickness(0);
                                }
                                else if (history == CurrentLayout.SelectedHistory)
                                {
                                    current.BorderThickness = new Thickness(1, 0, 1, 0);
                                }
                                else
                                {
                                    current.BorderThickness = new Thickness(0, 0, 1, 0);
                                }
                            }
                        }
                    }
                }
            }
        }

        private void HelpMenuClick(object sender, RoutedEventArgs e)
        {
            // The delegate is copied first, so a listener removed between the null check and the
            // call cannot cause a null invocation.
            EventHandler helpMenuRequest = HelpMenuRequest;
            if (helpMenuRequest != null)
            {
                helpMenuRequest(this, new EventArgs());
            }
        }

        private void PropertiesMenuClick(object sender, RoutedEventArgs e)
        {
            EventHandler PropertiesMenuRequest2 = PropertiesMenuRequest;
            if (PropertiesMenuRequest2 != null)
            {
                PropertiesMenuRequest2(this, new EventArgs());
            }
        }

        /// <summary>
        /// Runs only when the control itself resizes, so adding tabs without a resize leaves
        /// TextWidth unchanged. When the tab row's ActualWidth exceeds the control's, TextWidth
        /// becomes 50.
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (TabStackPanel.ActualWidth > this.ActualWidth)
            {
                TextWidth = 50;
            }
            else
            {
                TextWidth = TextDefault;
            }
        }
  
        /// <summary>
        /// Finds the first tab whose left edge lies left of the viewport while the next tab's left
        /// edge is visible, that is, the tab cut off on the left, and scrolls so its left edge
        /// meets the viewport's. Example: offset 300 and that tab at X = -40 give a new offset of
        /// 260. If only the last tab is cut off on the left, or no tab is, nothing scrolls.
        /// </summary>
        private void ScrollLeft_Click(object sender, MouseButtonEventArgs e)
        {
            double viewportWidth = TabsPanelScroller.ViewportWidth;  // The width of the visible content
            double totalWidth = TabsPanelScroller.ExtentWidth;  // The total width of all of the content
            double offset = TabsPanelScroller.HorizontalOffset; // The distance we’ve scrolled from the left

            for (int i = 0; i < TabStackPanel.Children.Count; i++)
            {
                Border b = TabStackPanel.Children[i] as Border;
                if (b != null) //this is a border
                {
                    GeneralTransform gt = b.TransformToAncestor(TabsPanelScroller);
                    Point p = gt.Transform(new Point(0, 0));
                    if (p.X < 0 && (i + 1 < TabStackPanel.Children.Count))
                    {
                        Border nextBorder = TabStackPanel.Children[i + 1] as Border;
                        GeneralTransform nextGt = nextBorder.TransformToAncestor(TabsPanelScroller);
                        Point nextp = nextGt.Transform(new Point(0, 0));

                        if (nextp.X >= 0)
                        {
                            double newOffset = TabsPanelScroller.HorizontalOffset + p.X;
                            TabsPanelScroller.ScrollToHorizontalOffset(newOffset);
                            return; //done
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Takes the first tab whose right edge passes the viewport's right edge and scrolls by the
        /// overhang, so that tab ends exactly at the right edge. Example: viewport 400 and a tab at
        /// X = 350 with width 100 overhang by 50, so the offset grows by 50.
        /// </summary>
        private void ScrollRight_Click(object sender, MouseButtonEventArgs e)
        {
            double viewportWidth = TabsPanelScroller.ViewportWidth;  // The width of the visible content
            double totalWidth = TabsPanelScroller.ExtentWidth;  // The total width of all of the content
            double offset = TabsPanelScroller.HorizontalOffset; // The distance we’ve scrolled from the left

            foreach (UIElement ui in TabStackPanel.Children)  // scroll until you find a border whose right side is visible, then arrange to scroll it to the left side.
            {
                Border b = ui as Border;
                if (b != null)
                {
                    GeneralTransform gt = b.TransformToAncestor(TabsPanelScroller);
                    Point p = gt.Transform(new Point(0, 0));
                    if (p.X + b.ActualWidth > viewportWidth)
                    {
                        double scrollLeftAmt = (p.X + b.ActualWidth) - viewportWidth;
                        TabsPanelScroller.ScrollToHorizontalOffset(TabsPanelScroller.HorizontalOffset + scrollLeftAmt);
                        break;
                    }
                }
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler tempNotify = PropertyChanged;
            if (tempNotify != null)
            {
                tempNotify(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Arrows appear as soon as the content is wider than the viewport, but hide only once the
        /// content is narrower than the viewport plus both arrows' widths, less 2. Example: with
        /// arrows 20 wide and viewport 500 the limit is 538, so an extent of 530 hides them and 540
        /// keeps them.
        /// </summary>
        private void TabsPanelScroller_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (ScrollersVis == Visibility.Collapsed) //will hide arrows if no space to scroll (we're at the max scroll)
            {
                if (e.ExtentWidth > e.ViewportWidth)
                {
                    ScrollersVis = Visibility.Visible; //There is more space than what we can see.
                }
            }
            else  // Hiding arrows if I see the last tab
            {
                double scrollerSpaceTaken = LeftScroller.ActualWidth + RightScroller.ActualWidth - 2;
                if (e.ExtentWidth < e.ViewportWidth + scrollerSpaceTaken) //If I can see everything
                {
                    ScrollersVis = Visibility.Collapsed;
                }
            }

            // Left is enabled at any offset other than 0, and right until offset plus viewport
            // equals the extent exactly; for example, offset 100, viewport 400 and extent 500
            // disable right.
            LeftScrollerEnabled = e.HorizontalOffset != 0;  //Leftmost tab
            RightScrollerEnabled = e.HorizontalOffset + e.ViewportWidth != e.ExtentWidth;  //Rightmost tab

        }

        private void Export_Data_Click(object sender, RoutedEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;
            if (element != null)
            {
                DataHistory dataHistory = element.DataContext as DataHistory;
                if (dataHistory != null)
                {
                    // The control's own DataContext is passed as the application context; if it is
                    // some other type, null is passed instead.
                    DataExportTool exportTool = new DataExportTool(dataHistory, this.DataContext as CalMAN_Workflow.AppContext);
                    exportTool.ShowDialog();
                }
            }
        }

        private void Clear_Data_Click(object sender, RoutedEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;

            if (element != null)
            {
                DataHistory dataHistory = element.DataContext as DataHistory;
                if (dataHistory != null)
                {
                    // Data is cleared only after the user confirms with OK, and it goes through
                    // the WorkflowComponent cast, which throws if the entry is not one.
                    System.Windows.Forms.DialogResult result = Cal.CalIO.UI_IUserInteraction.GetUserResponse(Util.LOC("CONFIRM_TAB_CLEAR"),
                            "",
                            System.Windows.Forms.MessageBoxButtons.OKCancel,
                            System.Windows.Forms.MessageBoxIcon.Asterisk);
                    if (result == System.Windows.Forms.DialogResult.OK)
                    {
                        ((WorkflowComponent)dataHistory).ClearData();
                    }
                }
            }
        }

        #endregion
    }
}
