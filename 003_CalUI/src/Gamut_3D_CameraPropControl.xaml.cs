/*
 * Code-behind for a property editor. Its only logic loads its XAML and reports
 * Gamut_3D_CameraProperty as the view model type it serves, through IPropertyControl.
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
    public partial class Gamut_3D_CameraPropControl : UserControl, IPropertyControl
    {
        public Gamut_3D_CameraPropControl() {
            InitializeComponent();
        }

        #region IPropertyControl Members

        public Type ViewModelType
        {
            get { return typeof(Gamut_3D_CameraProperty); }
        }

        #endregion
    }
}
