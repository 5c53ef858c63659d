/*
 * Edits a layout's child windows. Clicking an item's element tells the bound LayoutItemsProperty
 * to select that window, and the remove action asks for Yes/No confirmation before removing it.
 * Both handlers recover the ChildWindow from the clicked element's own DataContext through
 * GetWindowFromSender.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalMAN_Workflow;
using Cal.CalIO;
using System.ServiceModel;

namespace CalUI
{
    public partial class LayoutItemsPropControl : UserControl, IPropertyControl
    {
        #region c-tor
        public LayoutItemsPropControl()
        {
            this.InitializeComponent();
        }

        #endregion
        public Type ViewModelType { get { return typeof(LayoutItemsProperty); } }
        private void SelectChildWindow(object sender, MouseButtonEventArgs e)
        {
            var layoutVM = DataContext as LayoutItemsProperty;
            if (layoutVM != null)
            {
                ChildWindow window = GetWindowFromSender(sender);
                if (window != null)
                {
                    layoutVM.SelectWindow(window);
                }
            }
        }

        /// <summary>
        /// Returns null when the sender is not a FrameworkElement or its DataContext is not a
        /// ChildWindow; in either case both handlers do nothing.
        /// </summary>
        private static ChildWindow GetWindowFromSender(object sender)
        {
            ChildWindow window = null;
            FrameworkElement frameElement = sender as FrameworkElement;
            if (frameElement != null)
            {
                window = frameElement.DataContext as ChildWindow;
            }
            return window;
        }

        private void RemoveChildWindow(object sender, RoutedEventArgs e)
        {
            var layoutVM = DataContext as LayoutItemsProperty;
            if (layoutVM != null)
            {
                ChildWindow window = GetWindowFromSender(sender);
                if (window != null)
                {
                    // Fills the localized confirmation text with the localized name of the
                    // window's ItemType, so the prompt names the kind of item being removed.
                    var message = string.Format(Localizer.LOC("CONFIRM_WINDOW_REMOVAL"), Localizer.LOC(window.ItemType.ToString()));
                    var result = UI_IUserInteraction.GetUserResponse(message, "", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Asterisk);
                    if (result == System.Windows.Forms.DialogResult.Yes)
                    {
                        // Removal happens only on Yes; any other answer leaves the layout
                        // unchanged.
                        layoutVM.RemoveWIndow(window);
                    }
                }
            }
        }
    }
}
