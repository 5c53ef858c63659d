/*
 * Builds an ordered list of help topics on the bound LayoutHelpSelectorProperty. Add appends the
 * topic chosen in TopicSelectorCB, MoveUp and MoveDown shift the SelectedTopicsLB selection by one
 * place, and Remove deletes it. Each handler acts only when the DataContext is that view model.
 * Positions come from SelectedTopicsLB, so that list box must show SelectedHelpTopics in the same
 * order for its indexes to match.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for LayoutHelpSelectorPropControl.xaml
    /// </summary>
    public partial class LayoutHelpSelectorPropControl : UserControl, IPropertyControl
    {
        public LayoutHelpSelectorPropControl()
        {
            this.InitializeComponent();
        }

        public Type ViewModelType { get { return typeof(LayoutHelpSelectorProperty); } }

        
        private void AddClick(object sender, RoutedEventArgs e)
        {
            
            var layoutVM = this.DataContext as LayoutHelpSelectorProperty;
            if (layoutVM != null)
            {
                HelpTopic topic = this.TopicSelectorCB.SelectedItem as HelpTopic;
                // The Contains check keeps duplicates out, so adding a topic that is already
                // listed does nothing.
                if (layoutVM.SelectedHelpTopics.Contains(topic) == false)
                {
                    layoutVM.SelectedHelpTopics.Add(topic);
                }
            }
        }

        private void MoveUp(object sender, RoutedEventArgs e)
        {
            var layoutVM = this.DataContext as LayoutHelpSelectorProperty;
            if (layoutVM != null)
            {
                int originalIndex = this.SelectedTopicsLB.SelectedIndex;
                // Index 0 has no slot above it, and -1 means nothing is selected, so both are
                // skipped.
                if (originalIndex > 0)
                {
                    int newIndex = originalIndex - 1;
                    HelpTopic topic = layoutVM.SelectedHelpTopics[originalIndex];
                    // Removing and then inserting one slot earlier swaps neighbours; moving index
                    // 2 in [A,B,C] removes C and inserts it at 1, giving [A,C,B].
                    layoutVM.SelectedHelpTopics.RemoveAt(originalIndex);
                    layoutVM.SelectedHelpTopics.Insert(newIndex, topic);
                    // Reselecting the moved topic lets repeated clicks keep moving the same item.
                    this.SelectedTopicsLB.SelectedIndex = newIndex;
                }
                
            }
        }

        private void MoveDown(object sender, RoutedEventArgs e)
        {
            var layoutVM = this.DataContext as LayoutHelpSelectorProperty;
            if (layoutVM != null)
            {
                int originalIndex = this.SelectedTopicsLB.SelectedIndex;
                // Skips no selection (-1) and the last item, which has no slot below it; with 3
                // topics only indexes 0 and 1 can move down.
                if (originalIndex >= 0 && originalIndex != (layoutVM.SelectedHelpTopics.Count - 1))
                {
                    int newIndex = originalIndex + 1;
                    HelpTopic topic = layoutVM.SelectedHelpTopics[originalIndex];
                    layoutVM.SelectedHelpTopics.RemoveAt(originalIndex);
                    layoutVM.SelectedHelpTopics.Insert(newIndex, topic);
                    this.SelectedTopicsLB.SelectedIndex = newIndex;
                }
            }
        }

        private void Remove(object sender, RoutedEventArgs e)
        {
            var layoutVM = this.DataContext as LayoutHelpSelectorProperty;
            if (layoutVM != null)
            {
                int originalIndex = this.SelectedTopicsLB.SelectedIndex;
                // The bounds check turns a -1 or out-of-range selection into a no-op.
                if (originalIndex >= 0 && originalIndex < layoutVM.SelectedHelpTopics.Count)
                {
                    layoutVM.SelectedHelpTopics.RemoveAt(originalIndex);
                }
            }
        }
    }
}
