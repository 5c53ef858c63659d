using System;
using System.Windows;
using System.Windows.Controls;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for ImagePropControl.xaml
    /// </summary>
    public partial class ImagePropControl : UserControl, IPropertyControl
    {
        public ImagePropControl()
        {
            this.InitializeComponent();
        }

        public Type ViewModelType { get { return typeof(ImageProperty); } }

        /// <summary>
        /// Opens the workflow's image editor, where images are added to the list chosen from here.
        /// </summary>
        private void EditImages_Click(object sender, RoutedEventArgs e)
        {
            ImageProperty vm = this.DataContext as ImageProperty;
            if (vm != null)
            {
                vm.PromptNewImage();
            }
        }
    }
}
