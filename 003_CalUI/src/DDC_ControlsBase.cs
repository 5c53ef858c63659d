/*
 * Base user control for display controls that registers a shared context menu under the resource
 * key DDC_Menu. The menu has entries to hide one control, hide all but one, and show a hidden
 * control again. Menu actions read a string key from the clicked item's DataContext, expected to
 * be a KeyValuePair<String, DynamicControl>. They pass that key to the ControlsList of a
 * DisplayDatagridWindow DataContext, and do nothing with any other DataContext. It also exposes an
 * AllowListEdit dependency property that defaults to true.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using CalAppPlatform;
using CalMAN_Workflow;
using Cal.CalIO;

namespace CalUI
{
    public class DDC_ControlsBase : UserControl, INotifyPropertyChanged
    {
        #region added properties
        public static readonly DependencyProperty AllowListEditProperty = 
            DependencyProperty.Register("AllowListEdit", typeof(Boolean), typeof(DDC_ControlsBase), new PropertyMetadata(true, UpdateAllowList));
        #endregion

        #region added properties
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region contructors
        /// <summary>
        /// Default Constructor: adds the context menu used by the display controls.
        /// </summary>
        public DDC_ControlsBase()
        {
            // Added in the base constructor, so the resource exists on every instance before a
            // derived control's InitializeComponent runs.
            this.Resources.Add("DDC_Menu", BuildContextMenu());
        }
        #endregion

        #region public methods
        public Boolean AllowListEdit
        {
            get 
            { 
                return (Boolean)this.GetValue(AllowListEditProperty); 
            }
            set 
            { 
                this.SetValue(AllowListEditProperty, value); 
            }
        }
        
        #endregion

        private static void UpdateAllowList(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            Boolean value = (Boolean)e.OldValue;
        }

        private ContextMenu BuildContextMenu()
        {
            var theMenu = new ContextMenu();
           
            // A ContextMenu sits outside its owner's visual tree and does not inherit its
            // DataContext, so it is bound to the DataContext of the element it opens on.
            theMenu.SetBinding(ContextMenu.DataContextProperty, new Binding
            {
                Path = new PropertyPath("PlacementTarget.DataContext"),
                RelativeSource = RelativeSource.Self,
            });

            var menuItemDelete = new MenuItem
            {
                Header = Util.LOC("DELETE_CONTROL"),
            };
            menuItemDelete.Click += DeleteControl_Click;
            theMenu.Items.Add(menuItemDelete);

            menuItemDelete = new MenuItem
            {
                Header = Util.LOC("DELETE_ALL_BUT"),
            };
            menuItemDelete.Click += DeleteAllButThis_Click;
            theMenu.Items.Add(menuItemDelete);

            var menuItemAdd = new MenuItem
            {
                Header = Util.LOC("ADD_CONTROL"),
            };
            // The add submenu lists the hidden controls of this control's DataContext. The binding
            // uses this control as Source rather than the menu, so it follows the control's
            // DataContext.
            menuItemAdd.SetBinding(MenuItem.ItemsSourceProperty, new Binding
            {
                Source = this,
                Path = new PropertyPath("DataContext.ControlsList.HiddenDisplayControls"),
            });
            menuItemAdd.ItemTemplate = GetDataTemplate();
            theMenu.Items.Add(menuItemAdd);

            return theMenu;
        }

        /// <summary>
        /// Each hidden entry becomes a MenuItem headed by Value.DisplayName, so the list items are
        /// expected to be key/value pairs. A click raises AddBackFilteredItem with that entry as
        /// the sender's DataContext.
        /// </summary>
        public DataTemplate GetDataTemplate()
        {
            var template = new FrameworkElementFactory(typeof(MenuItem));
            template.SetBinding(MenuItem.HeaderProperty, new Binding("Value.DisplayName"));
            template.AddHandler(MenuItem.ClickEvent, new RoutedEventHandler(AddBackFilteredItem));
            return new DataTemplate { VisualTree = template };
        }

        private void AddBackFilteredItem(object sender, RoutedEventArgs e)
        {
            // The key comes from the clicked submenu entry, and RemoveSingleFilter shows that
            // control again.
            var key = GetMenuItemKey(sender as FrameworkElement);
            var displayDatagrid = this.DataContext as DisplayDatagridWindow;
            if (displayDatagrid != null && displayDatagrid.ControlsList != null)
            {
                displayDatagrid.ControlsList.RemoveSingleFilter(key);
            }
        }

        private void DeleteControl_Click(object sender, RoutedEventArgs e)
        {
            var key = GetMenuItemKey(sender as FrameworkElement);
            var displayDatagrid = this.DataContext as DisplayDatagridWindow;
            if (displayDatagrid != null && displayDatagrid.ControlsList != null)
            {
                displayDatagrid.ControlsList.FilterSingle(key);
            }
        }

        private void DeleteAllButThis_Click(object sender, RoutedEventArgs e)
        {
            var key = GetMenuItemKey(sender as FrameworkElement);
            var displayDatagrid = this.DataContext as DisplayDatagridWindow;
            if (displayDatagrid != null && displayDatagrid.ControlsList != null)
            {
                displayDatagrid.ControlsList.FilterAllBut(key);
            }
        }

        /// <summary>
        /// Returns the pair's Key. A null DataContext, or one that is not a KeyValuePair&lt;String,
        /// DynamicControl&gt; so that the unboxing cast throws, yields an empty string, and that
        /// empty key is still passed on to ControlsList.
        /// </summary>
        private string GetMenuItemKey(FrameworkElement sender)
        {
            var key = "";
            if (sender.DataContext != null)
            {
                try
                {
                    key = ((KeyValuePair<String, DynamicControl>)sender.DataContext).Key;
                }
                catch
                {
                    key = "";
                }
            }
            return key;
        }

        #region event members
        private void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
