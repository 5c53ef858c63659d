using System.Collections.Generic;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Input;
namespace CalUI
{
    /// <summary>
    /// Notifies registered elements about mouse clicks outside of them.
    /// </summary>
    public static class WindowClickTracker
    {

        /// <summary>
        /// Sets the window to watch for "out-of-window" clicks. 
        /// </summary>
        /// <param name="window">Window to watch.</param>
        public static void SetWindowToWatch(Window window)
        {

            //clear-out any previous tracked window to avoid double notification.
            if (WindowToWatch != null)
            {
                WindowToWatch.PreviewMouseDown -=
                    new MouseButtonEventHandler(CatchMouseDown);
            }

            //Tracking the window received
            WindowToWatch = window;

            //Setting the window to track. 
            WindowToWatch.PreviewMouseDown +=
                    new MouseButtonEventHandler(CatchMouseDown);
        }

        /// <summary>
        /// Handles the catching mouse down event.
        /// </summary>
        /// <param name="sender">The sender .</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/>     instance containing the event data.</param>
        private static void CatchMouseDown(object sender, MouseButtonEventArgs e)
        {
            lock (syncLock)
            {
                UIElement elementClicked = e.OriginalSource as UIElement;
                DependencyObject candidate = elementClicked;

                if (elementClicked != null)
                {
                    // A click inside the window uses the clicked element itself. For content
                    // hosted outside the window's visual tree, such as popups, the top of the
                    // visual chain is found and its logical parent is used so that owning elements
                    // still count as ancestors.
                    if (!WindowToWatch.IsAncestorOf(elementClicked))
                    {
                        // find logical parents if there's any. In some cases, 
                        // the element clicked receive a black win32 window as a parent or
                        // various others non WPF windows.
                        List<DependencyObject> parentsLst = new List<DependencyObject>();
                        DependencyObject visualParent = VisualTreeHelper.GetParent(elementClicked);
                        while (visualParent != null)
                        {
                            parentsLst.Add(visualParent);
                            visualParent = VisualTreeHelper.GetParent(visualParent);
                        }

                        DependencyObject oldestParent = null;
                        if (parentsLst.Count > 0)
                        {
                            oldestParent = LogicalTreeHelper.GetParent(parentsLst[parentsLst.Count - 1]);
                        }
                        //These will be the same except when providing completions to the editor.
                        //The parent UI element is not in the logical tree.
                        if (oldestParent != null)
                        {
                            candidate = oldestParent;
                        }
                    }

                    //Now fire the event but pass in the candidate which can be either:
                    //1) the elementClicked for "normal" situations or 2) its oldest logical parent
                    foreach (KeyValuePair<UIElement,MouseButtonEventHandler> pair in new Dictionary<UIElement,MouseButtonEventHandler>(NotificationList))
                    {
                        // An element is notified only when the click falls outside it; a click on
                        // the element itself or its descendants is skipped.
                        if (!pair.Key.IsAncestorOf(candidate)) 
                        {
                            pair.Value(sender, e);
                        }
                    }
                }
            }
            // The event is always left unhandled, so tracking never consumes the click for the
            // real target.
            e.Handled = false;
        }

        /// <summary>
        /// Registers for out of element click.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="eventHandler">The event handler.</param>
        public static void RegisterForOutOfElementClick(UIElement element, MouseButtonEventHandler eventHandler)
        {
            lock (syncLock)
            {
                // Each element keeps exactly one handler; registering again replaces the previous
                // one.
                if (NotificationList.ContainsKey(element))
                {
                    NotificationList[element] = eventHandler;
                }
                else
                {
                    NotificationList.Add(element, eventHandler);
                }
            }
        }

        /// <summary>
        /// Deregisters for out of element click.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="eventHandler">The event handler.</param>
        public static void DeregisterForOutOfElementClick(UIElement element, MouseButtonEventHandler eventHandler)
        {
            lock (syncLock)
            {
                // Removal goes by element only; the handler argument is not compared.
                if (NotificationList.ContainsKey(element))
                {
                    NotificationList.Remove(element);
                }
            }
        }

        #region Fields

        private static object syncLock = new object();
        private static Window WindowToWatch;
        private static Dictionary<UIElement, MouseButtonEventHandler> NotificationList = new Dictionary<UIElement, MouseButtonEventHandler>();

        #endregion
    }
}
