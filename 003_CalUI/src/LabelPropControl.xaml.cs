/*
 * Code-behind for the label property editor. It loads its XAML in the constructor, and its only
 * logic reports LabelProperty as the view model type through IPropertyControl.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CalMAN_Workflow;
using System.Windows.Media.Effects;

namespace CalUI
{
    /// <summary>
    /// Simple Interaction logic for PropertyControl.xaml
    /// </summary>
    public partial class LabelPropControl : UserControl, IPropertyControl
    {
        public LabelPropControl()
        {
            InitializeComponent();
        }
        #region IPropertyControl Members

        public Type ViewModelType
        {
            get { return typeof(LabelProperty); }
        }

        #endregion
    }
}
