/*
 * Code-behind for a user control that edits a CheckBoxPropertyContainer. Its only logic is
 * reporting that view-model type through IPropertyControl's ViewModelType.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CalMAN_Workflow;

namespace CalUI
{
  /// <summary>
  /// Interaction logic for CheckBoxPropControlContainer.xaml
  /// </summary>
  public partial class CheckBoxPropControlContainer : UserControl, IPropertyControl
  {
    public CheckBoxPropControlContainer()
    {
      InitializeComponent();
    }
    public Type ViewModelType
    {
      get { return typeof(CheckBoxPropertyContainer); }
    }
  }
}
