/*
 * Edits the list of allowed values of a multi-value user field, which is supplied as the window's
 * DataContext. Add and Delete change that field's ValueOptions list directly, so OK only has to
 * close the window.
 */
using System.Windows;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for MultiValueUserFieldEditor.xaml
    /// </summary>
    public partial class MultiValueUserFieldEditor : Window
    {
        public MultiValueUserFieldEditor()
        {
            InitializeComponent();
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            MultiValueUserField field = DataContext as MultiValueUserField;
            // Each delete button sits in a list row whose DataContext is the option string it
            // removes.
            string toDelete = (sender as System.Windows.Controls.Button).DataContext as string;
            field.ValueOptions.Remove(toDelete);
        }

        private void Add_Click(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(NewUserFieldKey.Text))
            {
                MultiValueUserField field = DataContext as MultiValueUserField;
                if (field != null)
                {
                    // Blank text and values already in the list are ignored, and on a duplicate
                    // the typed text is left in place.
                    if (!field.ValueOptions.Contains(NewUserFieldKey.Text))
                    {
                        field.ValueOptions.Add(NewUserFieldKey.Text);
                        NewUserFieldKey.Text = "";
                    }
                }
            }
        }
    }
}
