/*
 * Code-behind for the editor of a Gamut_3D_OutlineProperty, reporting that type through
 * IPropertyControl. Its one handler asks the bound DataContext to prompt the user for its user
 * fields, but only when that DataContext is a DataProviderProperty. With any other DataContext,
 * the click does nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CalMAN_Workflow;
using System.Windows.Media.Effects;

namespace CalUI {
    /// <summary>
    /// Simple Interaction logic for PropertyControl.xaml
    /// </summary>
    public partial class Gamut_3D_OutlinePropControl : UserControl, IPropertyControl
    {
        public Gamut_3D_OutlinePropControl() {
            InitializeComponent();
        }

        private void UserField_Click(object sender, RoutedEventArgs e) {
            DataProviderProperty itsProp = DataContext as DataProviderProperty;
            if (null != itsProp)
            {
                itsProp.PromptUserFields();
            }
        }

        #region IPropertyControl Members

        public Type ViewModelType
        {
            get { return typeof(Gamut_3D_OutlineProperty); }
        }

        #endregion
    }
}
