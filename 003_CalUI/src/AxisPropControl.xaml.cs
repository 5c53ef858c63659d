/*
 * Code-behind for a user control that edits an AxisProperty. It reports that type through
 * IPropertyControl's ViewModelType and otherwise only loads its XAML.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CalMAN_Workflow;

namespace CalUI
{
  /// <summary>
  /// Interaction logic for AxisPropControl.xaml
  /// </summary>
  public partial class AxisPropControl : UserControl, IPropertyControl
  {
    public AxisPropControl()
    {
      InitializeComponent();
    }
    public Type ViewModelType
    {
      get { return typeof(AxisProperty); }
    }
  }
}
