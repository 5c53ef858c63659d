/*
 * Code-behind for a user control that edits a CheckBoxProperty. Its only logic is reporting that
 * view-model type through IPropertyControl.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CalMAN_Workflow;

namespace CalUI
{
  /// <summary>
  /// Interaction logic for CheckBoxPropControl.xaml
  /// </summary>
  public partial class CheckBoxPropControl : UserControl, IPropertyControl
  {
    public CheckBoxPropControl()
    {
      InitializeComponent();
    }
    public Type ViewModelType
    {
      get { return typeof(CheckBoxProperty); }
    }
  }
}
