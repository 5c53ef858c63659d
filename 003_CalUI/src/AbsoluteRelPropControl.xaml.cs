/*
 * Code-behind for a user control that edits an AbsoluteRelProperty. Its only logic is reporting
 * that view-model type through IPropertyControl.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CalMAN_Workflow;

namespace CalUI
{
  /// <summary>
  /// Interaction logic for AbsoluteRelPropControl.xaml
  /// </summary>
  public partial class AbsoluteRelPropControl : UserControl, IPropertyControl
  {
    public AbsoluteRelPropControl()
    {
      InitializeComponent();
    }
    public Type ViewModelType
    {
      get { return typeof(AbsoluteRelProperty); }
    }
  }
}
