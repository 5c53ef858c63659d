/*
 * Modal text prompt over the main window. It sets the title and message, focuses the input box,
 * and closes with DialogResult true on OK or false on Cancel.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for PromptDialog.xaml
    /// </summary>
    public partial class PromptDialog : Window 
    {
        public PromptDialog(String title, String text)
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            // Offsets the dialog 100 units right and 150 down from the owner's top-left corner, so
            // a main window must exist.
            Top = Owner.Top + 150;
            Left = Owner.Left + 100;

            Prompt.Text = text;
            base.Title = title;
            TextBox1.Focus();
        }


        /// <summary>
        /// Fixes the box at eight wrapped lines and lets Enter insert line breaks.
        /// </summary>
        public void SetMultiLineMode()
        {
            TextBox1.AcceptsReturn = true;
            TextBox1.TextWrapping = TextWrapping.Wrap;
            TextBox1.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            TextBox1.MinLines = 8;
            TextBox1.MaxLines = 8;

        }
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }
    }
}
