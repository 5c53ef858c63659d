/*
 * Shows a text window's RTF content in a rich text box and writes every edit back to the bound
 * TextWindow as RTF bytes. A DataContext change clears the box and loads the new bytes.
 * TextChanged saves the whole document again. The inLoad flag, set only while loading, keeps that
 * save from running for changes the load itself makes. Ctrl+E and double-clicking toggle the
 * requested edit mode.
 */
using CalMAN_Workflow;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for TextWindowControl.xaml
    /// </summary>
    public partial class TextWindowControl : UserControl
    {
        private bool inLoad = false;
        private object loadSaveLocker = new object();

        public TextWindowControl()
        {
            InitializeComponent();
        }

        private void UserControl_KeyDown_1(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Any Ctrl combination without Alt counts, so Ctrl+Shift+E also toggles the edit
            // request.
            if ((Keyboard.Modifiers & ModifierKeys.Control) > 0 && (Keyboard.Modifiers & ModifierKeys.Alt) == 0 && e.Key == Key.E)
            {
                TextWindow data = DataContext as TextWindow;
                if (data != null)
                {
                    data.EditModeProp.IsRequested = !data.EditModeProp.IsRequested;
                    e.Handled = true;
                }
            }
        }

        private void RichTextBox_DataContextChanged_1(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The lock is re-entrant on one thread, so the inLoad flag, not the lock, decides
            // whether a TextChanged raised during the load is saved.
            lock (loadSaveLocker)
            {
                inLoad = true;
                displayRTB.SelectAll();
                // The box is emptied first so that a null or empty RTF array leaves it blank, not
                // showing the previous window's text.
                displayRTB.Selection.Text = "";
                TextWindow data = DataContext as TextWindow;
                if (data != null)
                {
                    if (data.RTF_File != null && data.RTF_File.Length > 0)
                    {
                        using (MemoryStream ms = new MemoryStream(data.RTF_File))
                        {
                            displayRTB.Selection.Load(ms, System.Windows.DataFormats.Rtf);
                        }
                    }
                }
                inLoad = false;
            }
        }

        private void RichTextBox_TextChanged_1(object sender, TextChangedEventArgs e)
        {
            if (!inLoad)
            {
                lock (loadSaveLocker)
                    if (!inLoad)
                    {
                        TextWindow data = DataContext as TextWindow;
                        if (data != null)
                        {
                            using (MemoryStream ms = new MemoryStream())
                            {
                                // The whole document from start to end is saved, so the array
                                // always holds the full content rather than just the change.
                                System.Windows.Documents.TextRange range = new System.Windows.Documents.TextRange(displayRTB.Document.ContentStart, displayRTB.Document.ContentEnd);
                                range.Save(ms, System.Windows.DataFormats.Rtf);
                                data.RTF_File = ms.ToArray();
                            }
                        }
                    }
            }
        }

        protected void DoubleClicked(object sender, MouseButtonEventArgs e)
        {
            TextWindow child = DataContext as TextWindow;
            if (child != null)
            {
                // Double-click toggles edit mode only in design mode, while Ctrl+E works in any
                // mode.
                if (child.IsInDesignMode)
                {
                    child.EditModeProp.IsRequested = !child.EditModeProp.IsRequested;
                }
            }
        }
    }
}
