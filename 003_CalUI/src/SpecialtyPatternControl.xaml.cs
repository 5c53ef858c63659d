using System;
using System.Windows;
using System.Windows.Controls;

using Cal.CalIO;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for SpecialtyPatternControl.xaml
    /// </summary>
    public partial class SpecialtyPatternControl : UserControl
    {
        bool firstBind = true;
        /// <summary>
        /// Starts true so that the first SelectionChanged after load is swallowed rather than
        /// sending a pattern to the source.
        /// </summary>
        bool fromPatternUpdateEvent = true; //since the WPF grid is binding to itself, the SelectionChanged event gets called
        // once on startup.  We want to ignore that second call because it is going to show some random test signal instead
        // of the one that was just loaded.

        private bool fromSourceUpdateEvent;

        public SpecialtyPatternControl()
        {
            InitializeComponent();
        }

        #region UI Events
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            ShowCurrentPattern();
        }
        #endregion

        /// <summary>
        /// The source flag is cleared before the pattern flag, so after a data context change it
        /// takes two selection changes before a user selection sends a pattern.
        /// </summary>
        private void PatternSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (fromSourceUpdateEvent == false)
            {
                if (fromPatternUpdateEvent == false)
                {
                    ShowCurrentPattern();
                }
                else
                {
                    fromPatternUpdateEvent = false;
                }
            }
            else
            {
                fromSourceUpdateEvent = false;
            }
        }

        private void ShowCurrentPattern()
        {
            SpecialtyPattern pattern = PatternSelector.SelectedItem as SpecialtyPattern;
            if (pattern != null)
            {
                PatternSourceSpecialtyCommand patternSourceSpecialtyCommand = new PatternSourceSpecialtyCommand(pattern.Command, pattern.Key, PatternShowTypes.Show);
                // DataContext is expected to be an AppContext; any other non-null value makes this
                // cast throw.
                IOManager.Instance.EnqueueSyncCommand(new ContextIOCommand(patternSourceSpecialtyCommand, ((CalMAN_Workflow.AppContext)DataContext).CurrentIOContext));
            }
        }

        /// <summary>
        /// The first data context assignment is ignored; later ones arm both flags so the selection
        /// changes they cause do not resend a pattern.
        /// </summary>
        private void boxWrapper_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (firstBind)
            {
                firstBind = false;
                return;
            }
            else
            {
                fromSourceUpdateEvent = true;
                fromPatternUpdateEvent = true;
            }
        }


    }
}
