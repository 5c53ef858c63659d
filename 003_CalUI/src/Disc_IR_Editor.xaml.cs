using System.Windows;
using System.Windows.Controls;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// Edits the disc players' IR commands and learns them from the IR device. As a child window its
    /// DataContext is the window's IDisc_IR_EditorDataContext; in the app window TheAppContext gives it a
    /// view model of its own.
    /// </summary>
    public partial class Disc_IR_Editor : UserControl
    {
        public Disc_IR_Editor()
        {
            InitializeComponent();
        }

        public ChildWindowBaseVM TheAppContext
        {
            get
            {
                if (DiscVM == null)
                    return null;
                return DiscVM.TheAppContext;
            }
            // Only builds a new view model when none exists yet; later sets are ignored.
            set
            {
                if (DiscVM == null)
                    DataContext = new SimpleDiscEditorContext(new Disc_IR_EditorVM(value));
            }
        }

        private Disc_IR_EditorVM DiscVM
        {
            get
            {
                IDisc_IR_EditorDataContext context = DataContext as IDisc_IR_EditorDataContext;
                return context == null ? null : context.DiscEditorVM;
            }
        }

        private void AddPlayer_Click(object sender, RoutedEventArgs e)
        {
            if (DiscVM != null)
                DiscVM.AddNewPlayer();
        }

        private void CopyPlayer_Click(object sender, RoutedEventArgs e)
        {
            if (DiscVM != null)
                DiscVM.CopyCurrentPlayer();
        }

        private void RemovePlayer_Click(object sender, RoutedEventArgs e)
        {
            if (DiscVM != null)
                DiscVM.RemoveCurrentPlayer();
        }

        private void Connect_Click(object sender, RoutedEventArgs e)
        {
            if (DiscVM != null)
                DiscVM.ConnectUIRT();
        }

        private void Learn_Click(object sender, RoutedEventArgs e)
        {
            if (DiscVM != null)
                DiscVM.StartLearn();
        }

        private void CancelLearn_Click(object sender, RoutedEventArgs e)
        {
            if (DiscVM != null)
                DiscVM.CancelLearn();
        }

        private class SimpleDiscEditorContext : IDisc_IR_EditorDataContext
        {
            public Disc_IR_EditorVM DiscEditorVM { get; private set; }

            public SimpleDiscEditorContext(Disc_IR_EditorVM vm)
            {
                DiscEditorVM = vm;
            }
        }
    }
}
