/*
 * Edits the user fields held by an IUserFieldSource given as the window's DataContext. Fields are
 * added and removed directly in that source's UserFields list, so OK only closes the window.
 * Multi-value fields open a nested modal editor for their options. ShowDialog is exposed with a
 * Windows Forms result so callers of the IUserFieldEditor interface get a DialogResult.
 */
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Cal.CalIO;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for UserFieldEditor.xaml
    /// </summary>
    public partial class UserFieldEditor : Window, IUserFieldEditor
    {
        public UserFieldEditor()
        {
            InitializeComponent();
            // The main window becomes the owner, so this dialog stays on top of it.
            Owner = System.Windows.Application.Current.MainWindow;
            // New fields default to the string type until the user picks another.
            NewFieldType.SelectedValue = DataFieldTypes.String;
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            IUserFields toDelete = (sender as System.Windows.Controls.Button).DataContext as IUserFields;
            // A workflow and a report's sources manager both hold the fields, so either is taken.
            IUserFieldSource fieldSource = DataContext;
            // A button row that is not a user field, or a DataContext that is not a field source,
            // makes this a no-op.
            if (toDelete != null && fieldSource != null)
            {
                fieldSource.UserFieldSource.UserFields.Remove(toDelete);
            }
        }

        private void Add_Click(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(NewUserFieldKey.Text))
            {
                IUserFieldSource fieldSource = DataContext;
                if (fieldSource != null)
                {
                    // A key that already names a field is skipped and stays in the box. Only a
                    // successful add clears the text.
                    if (!fieldSource.UserFieldSource.PropertyNames.Contains(NewUserFieldKey.Text))
                    {
                        // Create and add to workflow..
                        IUserFields newField;
                        DataFieldTypes newFieldType = (DataFieldTypes)NewFieldType.SelectedValue;
                        // Any type value without its own case, including String, creates a string
                        // field.
                        switch (newFieldType)
                        {
                            case DataFieldTypes.Numeric: newField = new NumericUserField(NewUserFieldKey.Text); break;
                            case DataFieldTypes.Bool: newField = new BoolUserField(NewUserFieldKey.Text); break;
                            case DataFieldTypes.MultiValue: newField = new MultiValueUserField(NewUserFieldKey.Text); break;
                            default: newField = new StringUserField(NewUserFieldKey.Text); break;
                        }
                        fieldSource.UserFieldSource.UserFields.Add(newField);
                        NewUserFieldKey.Text = "";
                    }
                }
            }
        }

        private void EditValueOptions(object sender, RoutedEventArgs e)
        {
            var senderFrameworkElement = sender as FrameworkElement;
            if (senderFrameworkElement != null)
            {
                IUserFields userField = senderFrameworkElement.DataContext as IUserFields;
                if ( userField != null)
                {
                    // Only multi-value fields have option lists, so other field types open
                    // nothing.
                    if (userField.ValueType == DataFieldTypes.MultiValue)
                    {
                        MultiValueUserFieldEditor editor = new MultiValueUserFieldEditor();
                        editor.DataContext = userField;
                        // The nested editor is owned by this dialog and shown modally, so this
                        // window waits until the options editor closes.
                        editor.Owner = this;
                        editor.ShowDialog();
                    }
                }
            }
        }

        public IUserFieldSource DataContext
        {
            get
            {
                // Any DataContext that is not an IUserFieldSource reads back as null, which makes
                // the Add and Delete handlers do nothing.
                return base.DataContext as IUserFieldSource;
            }
            set
            {
                base.DataContext = value;
            }
        }

        public DialogResult ShowDialog()
        {
            var result = base.ShowDialog();
            // WPF's bool? result is converted to the Windows Forms DialogResult through Util.
            return Util.Convert_WPF_ShowDiaglog(result);
        }
    }
}
