/*
 * Serves as the base for statement editors and gives them two bubbling routed events,
 * AddCompareLogic and RemoveCompareLogic; because they bubble, a handler on any ancestor element
 * receives them when a nested editor raises them.
 */
using System.Windows.Controls;
using System.Windows;
using CalMAN_Workflow;


namespace CalUI
{
    public class StatementEditorBase : UserControl
    {
        /// <summary>
        /// The CLR event wraps AddHandler and RemoveHandler, so subscriptions from XAML or code go
        /// through the routed event system.
        /// </summary>
        public event RoutedEventHandler AddCompareLogic
        {
            add { this.AddHandler(AddCompareLogicEvent, value); }
            remove { this.RemoveHandler(AddCompareLogicEvent, value); }
        }

        public event RoutedEventHandler RemoveCompareLogic
        {
            add { this.AddHandler(RemoveCompareLogicEvent, value); }
            remove { this.RemoveHandler(RemoveCompareLogicEvent, value); }
        }

        public static readonly RoutedEvent AddCompareLogicEvent = EventManager.RegisterRoutedEvent("AddCompareLogic", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UserControl));

        public static readonly RoutedEvent RemoveCompareLogicEvent = EventManager.RegisterRoutedEvent("RemoveCompareLogic", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UserControl));
    }
}
