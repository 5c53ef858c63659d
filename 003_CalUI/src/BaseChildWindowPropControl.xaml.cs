/*
 * Code-behind for a user control that edits a BaseChildWindowProperties object. Its only logic is
 * reporting that view-model type through IPropertyControl.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CalMAN_Workflow;

namespace CalUI
{
  /// <summary>
  /// Interaction logic for BaseChildWindowPropControl.xaml
  /// </summary>
  public partial class BaseChildWindowPropControl : UserControl, IPropertyControl
  {
    public BaseChildWindowPropControl()
    {
      InitializeComponent();
    }
    public Type ViewModelType
    {
      get { return typeof(BaseChildWindowProperties); }
    }
  }
}
