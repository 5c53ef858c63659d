/*
 * Adds Refresh, which synchronously runs an empty delegate at Render priority, so the element's
 * dispatcher first handles queued work at that priority or higher.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace CalUI
{
    public static class ExtensionMethods
    {
        private static Action EmptyDelegate = delegate() { };

        public static void Refresh(this UIElement uiElement)
        {
            uiElement.Dispatcher.Invoke(DispatcherPriority.Render, EmptyDelegate);
        }
    }
}
