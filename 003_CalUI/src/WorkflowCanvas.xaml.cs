/*
 * Shows a set of ChildWindow objects as frames on one of two canvases, building each new list out
 * of sight before swapping it in. Setting ChildWindowSource stores the list under a lock and
 * queues a rebuild on the dispatcher. The rebuild fills the hidden buffer, swaps the buffers and
 * returns leftover frames to WorkflowVisualsManager. While a list is current, its
 * CollectionChanged events add, remove or reset frames on the visible buffer. WindowsInUse tracks
 * the single frame each window has across both buffers, and nested locks are taken in the order
 * AddRemoveLocker, CurrentListLocker, NextListLocker.
 */
using CalBinding;
using DependencyPropertyChangedEventArgs = System.Windows.DependencyPropertyChangedEventArgs;
using CalMAN_Workflow;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Timers;
using System.Windows.Threading;

namespace CalUI
{
    public partial class WorkflowCanvas : UserControl
    {

        /// <summary>
        /// Its change callback, WireInItemsSource, is what queues a rebuild. Reading the property
        /// gives the value as set, not the list the canvas is showing at that moment.
        /// </summary>
        public static readonly DependencyProperty ChildWindowSourceProperty = DependencyProperty.Register(
            "ChildWindowSource",
            typeof(IEnumerable<ChildWindow>),
            typeof(WorkflowCanvas),
            new PropertyMetadata(WireInItemsSource));

        public IEnumerable<ChildWindow> ChildWindowSource
        {
            get { return (IEnumerable<ChildWindow>)GetValue(ChildWindowSourceProperty); }
            set { SetValue(ChildWindowSourceProperty, value); }
        }

        /// <summary>
        /// Chooses the printable or the regular pool when frames are fetched from and returned to
        /// WorkflowVisualsManager. The parameterless constructor leaves it false.
        /// </summary>
        readonly bool isPrintable;

        /// <summary>
        /// BackBuffer is the hidden canvas the next list is built on; UpdateCurrentItemList swaps
        /// it with CurrentBuffer, so the two fields trade the XAML canvases back and forth.
        /// </summary>
        private Canvas BackBuffer;
        private Canvas CurrentBuffer;

        public WorkflowCanvas()
        {
            InitializeComponent();
            // Buffer1 starts as the visible buffer and Buffer2 as the hidden one.
            CurrentBuffer = Buffer1;
            BackBuffer = Buffer2;
        }

        public WorkflowCanvas(bool isPrintable)
            : this()
        {
            this.isPrintable = isPrintable;
        }

        private static void WireInItemsSource(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            WorkflowCanvas canvas = obj as WorkflowCanvas;
            if (canvas != null)
            {
                lock (canvas.NextListLocker)
                {
                    // A source that does not implement IList<ChildWindow> is copied into a list
                    // here; a null source is kept as a pending change that empties the canvas.
                    canvas.NextList = e.NewValue as IList<ChildWindow> ?? (e.NewValue == null ? null : ((IEnumerable<ChildWindow>)e.NewValue).ToList());
                    canvas.NextListPending = true;
                }
                // BeginInvoke returns at once, so the rebuild runs later on the UI thread. If the
                // property changes twice before it runs, the second list overwrites NextList and
                // only the latest one is built.
                canvas.Dispatcher.BeginInvoke(new Action(() =>
                {
                    canvas.UpdateCurrentItemList();
                }));
            }
        }

        /// <summary>
        /// Where these locks nest, AddRemoveLocker is taken first and NextListLocker last; new code
        /// that takes them in another order can deadlock against UpdateCurrentItemList.
        /// </summary>
        private readonly object NextListLocker = new object();
        private readonly object CurrentListLocker = new object();
        private readonly object AddRemoveLocker = new object();

        private IList<ChildWindow> _NextList;

        /// <summary>
        /// Set together with NextList and cleared when the rebuild takes the list. It tells a
        /// pending null list, which empties the canvas, apart from having nothing to do.
        /// </summary>
        private bool NextListPending;

        private IList<ChildWindow> NextList
        {
            get { return _NextList; }
            set { _NextList = value; }
        }

        /// <summary>
        /// The list the canvas is subscribed to, whose frames sit on CurrentBuffer.
        /// </summary>
        private IList<ChildWindow> _CurrentList;

        private IList<ChildWindow> CurrentList
        {
            get { return _CurrentList; }
            set { _CurrentList = value; }
        }

        /// <summary>
        /// Maps each shown window to its frame across both buffers. A window found here already has
        /// a frame, which is moved or removed rather than fetched again.
        /// </summary>
        public Dictionary<ChildWindow, ChildWindowFrame> WindowsInUse = new Dictionary<ChildWindow, ChildWindowFrame>();

        /// <summary>
        /// Updates the visuals on the CurrentBuffer or the BackBuffer
        /// </summary>
        private void UpdateCurrentItemList()
        {
            // The Add, Remove and Clear helpers take AddRemoveLocker again on the same thread,
            // which Monitor locks allow.
            lock (AddRemoveLocker) {
                var UpdateCurrentItemListTimer = new Stopwatch();
                UpdateCurrentItemListTimer.Start();
                lock (CurrentListLocker)
                {
                    IList<ChildWindow> newWindows;
                    lock (NextListLocker)
                    {
                        // A cleared flag means a queued rebuild already consumed the pending list,
                        // so the extra dispatcher call returns without swapping buffers.
                        if (!NextListPending)
                            return;
                        newWindows = NextList;
                        NextList = null;
                        NextListPending = false;
                    }



                    // Subscribing here means later changes to the new list are applied by
                    // UpdateCanvasItems to whichever buffer is current when they arrive.
                    if (newWindows is INotifyCollectionChanged)
                        (newWindows as INotifyCollectionChanged).CollectionChanged += UpdateCanvasItems;

                    if (BackBuffer.Children.Count > 0)
                        ClearCanvas(BackBuffer);

                    // Windows also present in the current list already have frames in
                    // WindowsInUse, so AddCanvasItems moves those frames here from CurrentBuffer.
                    // Only windows new to the canvas take a frame from the pool.
                    if (newWindows != null)
                        AddCanvasItems(newWindows as IList, BackBuffer);

                    // After the swap the freshly built canvas is shown and the old one collapsed,
                    // so the canvas is never displayed while it is half filled.
                    var tempCanvas = CurrentBuffer;
                    CurrentBuffer = BackBuffer;
                    BackBuffer = tempCanvas;

                    BackBuffer.Visibility = Visibility.Collapsed;
                    CurrentBuffer.Visibility = Visibility.Visible;
                    this.InvalidateVisual();

                    // The old list is unsubscribed only after the swap, so its changes no longer
                    // reach the buffer that now shows the new list.
                    if (CurrentList is INotifyCollectionChanged)
                        (CurrentList as INotifyCollectionChanged).CollectionChanged -= UpdateCanvasItems;
                    CurrentList = newWindows;


                    // What is left on the old buffer belongs only to windows missing from the new
                    // list, and ClearCanvas returns the tracked frames to the pool. Example: old
                    // list A,B,C and new list B,D leave A and C here, while B's frame was moved
                    // and D got a pooled one.
                    ClearCanvas(BackBuffer);

                    if (BackBuffer.Children.Count > 0)
                        BackBuffer.UpdateLayout();

                }
                UpdateCurrentItemListTimer.Stop();
            }

        }

        /// <summary>
        /// Updates the UI Canvas items when the ItemsSource list changes.
        /// </summary>
        private void UpdateCanvasItems(object obj, NotifyCollectionChangedEventArgs e)
        {
         
            // CollectionChanged may be raised on any thread. Invoke runs the change on the UI
            // thread and blocks the raising thread until it finishes.
            this.Dispatcher.Invoke(new Action(() =>
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        AddCanvasItems(e.NewItems, CurrentBuffer);
                        break;
                    case NotifyCollectionChangedAction.Remove:
                        RemoveCanvasItems(e.OldItems, CurrentBuffer);
                        break;
                    case NotifyCollectionChangedAction.Replace:
                        RemoveCanvasItems(e.OldItems, CurrentBuffer);
                        AddCanvasItems(e.NewItems, CurrentBuffer);
                        break;
                    // Move leaves the canvas as it is; a Reset rebuilds the current buffer from
                    // the list that raised it.
                    case NotifyCollectionChangedAction.Move:
                        break;
                    case NotifyCollectionChangedAction.Reset:
                        ClearCanvas(CurrentBuffer);
                        // obj is the sender, the list that raised Reset. A sender that is not an
                        // IList gives null, so AddCanvasItems adds nothing and the buffer is left
                        // empty.
                        AddCanvasItems(obj as IList, CurrentBuffer);
                        break;
                    default:
                        break;
                }
            }));
        }

        /// <summary>
        /// Removes the designated window logic from the Buffer specified.
        /// </summary>
        private void RemoveCanvasItems(IList oldWindowsE, Canvas buffer)
        {
            var RemoveCanvasItemsTimer = new Stopwatch();
            RemoveCanvasItemsTimer.Start();
            if (oldWindowsE != null)
            {
                // Cast is enumerated by ToArray before the lock, so an item that is not a
                // ChildWindow throws InvalidCastException before anything is removed.
                ChildWindow[] oldWindows = oldWindowsE.Cast<ChildWindow>().ToArray();
                lock (AddRemoveLocker) {
                    foreach (ChildWindow cw in oldWindows)
                    {
                        // Windows with no frame on this canvas are skipped, so removing an unknown
                        // or already removed window does nothing.
                        if (WindowsInUse.ContainsKey(cw))
                        {
                            ChildWindowFrame cwf = WindowsInUse[cw];
                            buffer.Children.Remove(cwf);
                            WindowsInUse.Remove(cw);
                            // This clears the frame's WindowLogic and queues it in the pool
                            // matching this canvas's isPrintable.
                            WorkflowVisualsManager.ReturnFinalVisuals(cwf, isPrintable);
                        }
                    }
                }
            }
            RemoveCanvasItemsTimer.Stop();

        }

        /// <summary>
        /// Removes all visuals from the buffer specified
        /// </summary>
        private void ClearCanvas(Canvas buffer)
        {
            Stopwatch ClearCanvasTimer = new Stopwatch();
            ClearCanvasTimer.Start();
            lock (AddRemoveLocker) {
                List<FrameworkElement> oldComponents = new List<FrameworkElement>();
                // Children are copied to a list first, because removing from buffer.Children while
                // enumerating it would make the foreach throw.
                foreach (object component in buffer.Children)
                {
                    if (component is FrameworkElement)
                    {
                        oldComponents.Add(component as FrameworkElement);
                    }
                }
                foreach (FrameworkElement component in oldComponents)
                {
                    // A child is matched to its window through its DataContext. Only children
                    // whose window is in WindowsInUse go back to the pool.
                    ChildWindow cw = component.DataContext as ChildWindow;
                    if (cw != null)
                    {
                        if (WindowsInUse.ContainsKey(cw))
                        {
                            ChildWindowFrame cwf = WindowsInUse[cw];
                            buffer.Children.Remove(cwf);
                            WindowsInUse.Remove(cw);
                            WorkflowVisualsManager.ReturnFinalVisuals(cwf, isPrintable);
                        }
                    }
                }
            }
            // Any remaining child, such as one without a tracked window, is dropped here without
            // being pooled.
            if (buffer.Children.Count > 0)
            {
                buffer.Children.Clear();
            }
            ClearCanvasTimer.Stop();

        }

        /// <summary>
        /// Adds all visuals from the buffer specified.
        /// </summary>
        private void AddCanvasItems(IList newWindows, Canvas buffer)
        { 
            // Assign ChildWindows to Visuals, bind, and add them to the selected visual buffer

            WorkflowVisualsManager.getTimer.Reset();
            WorkflowVisualsManager.bindTimer.Reset();
            Stopwatch AddCanvasItemsTimer = new Stopwatch();
            Stopwatch GetFinalVisualTimer = new Stopwatch();
            Stopwatch AddChildWindowTimer = new Stopwatch();
            Stopwatch AddToBufferTimer = new Stopwatch();
            AddCanvasItemsTimer.Start();
            if (newWindows != null)
            {
                ChildWindow[] newWindowsArray = newWindows.Cast<ChildWindow>().ToArray();

                lock (AddRemoveLocker) {
                    foreach (ChildWindow cw in newWindowsArray)
                    {
                        if (cw == null)
                        {
                            // A null entry stops the loop with an exception, and windows earlier
                            // in the array stay added.
                            throw new ArgumentNullException("window", "IList newWindows includes a null entry");
                        }


                        // A window already shown on another canvas keeps its frame, which moves
                        // to this buffer; an unsupported type or a window already shown here is
                        // skipped, so each ChildWindow has at most one frame.
                        if (IsSupportedWindowType(cw.ItemType) && WindowsInUse.ContainsKey(cw) && WindowsInUse[cw].Parent is Panel && WindowsInUse[cw].Parent != buffer)
                        {
                            ((Panel)WindowsInUse[cw].Parent).Children.Remove(WindowsInUse[cw]);
                            buffer.Children.Add(WindowsInUse[cw]);
                        }
                        else if (IsSupportedWindowType(cw.ItemType) && !WindowsInUse.ContainsKey(cw))
                        {
                            GetFinalVisualTimer.Start();
                            // The frame comes from the pool matching isPrintable, or is built new
                            // when that pool is empty, and is bound to cw before it is recorded.
                            ChildWindowFrame frame = WorkflowVisualsManager.GetFinalVisual(cw,isPrintable);
                            GetFinalVisualTimer.Stop();

                            AddChildWindowTimer.Start();
                            WindowsInUse.Add(cw, frame);
                            AddChildWindowTimer.Stop();

                            AddToBufferTimer.Start();
                            try
                            {
                                buffer.Children.Add(frame);
                            }
                            catch (ArgumentException ex)
                            {
                                // The exception is rethrown with a message naming this buffer and
                                // the frame's current parent. The parent is named by its Name when
                                // it is a FrameworkElement, otherwise by its type name, and the
                                // original exception is kept as InnerException.
                                if (frame.Parent != buffer)
                                {
                                    FrameworkElement parent = frame.Parent as FrameworkElement;
                                    string parentName = frame.Parent.GetType().ToString();
                                    if (parent != null)
                                    {
                                        parentName = parent.Name;
                                    }

                                    string msg = "frame does not belong to buffer " + buffer.Name + ", parent is " + parentName;

                                    throw new ArgumentException(msg, ex);
                                }

                                throw new ArgumentException("Could not determine cause of ArgumentException", ex);
                            }
                            AddToBufferTimer.Stop();
                        }
                    }
                }
            }

            AddCanvasItemsTimer.Stop();

        }

        /// <summary>
        /// PrintableWorkflowCanvas overrides this to leave out action buttons and sliders.
        /// AddCanvasItems neither moves nor creates a frame for an unsupported window.
        /// </summary>
        protected virtual bool IsSupportedWindowType(ChildWindowTypes widowType)
        {
            return true;
        }
        #region Z-Index Sorting Functions
        /// <summary>
        /// Brings this object to the frontmost object of the entire Canvas's children.
        /// </summary>
        public void BringToFront(ChildWindow windowLogic)
        {
            // The target gets Count - 1, and each other frame at or above that drops to Count - 2.
            // Example: with four frames the target gets 3, and any other frame at 3 or 4 becomes
            // 2, so several frames can share 2.
            int ChildZIndex = CurrentBuffer.Children.Count - 1;

            windowLogic.BaseProps.ChildZIndex = ChildZIndex;

            // The foreach casts every child to ChildWindowFrame, so it expects only frames on
            // CurrentBuffer.
            foreach (ChildWindowFrame frame in CurrentBuffer.Children)
            {
                if (!ReferenceEquals(windowLogic, frame.WindowLogic) && frame.WindowLogic.BaseProps.ChildZIndex >= ChildZIndex)
                {
                    frame.WindowLogic.BaseProps.ChildZIndex = ChildZIndex - 1;
                }
            }

        }

        /// <summary>
        /// Sends this object to the bottom of the Z-Index in the parent Canvas.
        /// </summary>
        public void SendToBack(ChildWindow cw)
        {
            // The target gets 0, and every other frame at 0 or below is raised to 1. Frames above
            // 0 keep their values, so several can share 1.
            int min = 0;
            cw.BaseProps.ChildZIndex = min;
            foreach (ChildWindowFrame frame in CurrentBuffer.Children)
            {
                if (!ReferenceEquals(cw, frame.WindowLogic) && frame.WindowLogic.BaseProps.ChildZIndex <= min)
                {
                    frame.WindowLogic.BaseProps.ChildZIndex = min + 1;
                }
                
            }
        }
        
        #endregion
    }
}
