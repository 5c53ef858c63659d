/*
 * User control for a DataProviderProperty. Besides reporting that type, it routes a button click
 * to the bound property's user-field prompt.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CalMAN_Workflow;

namespace CalUI
{
  /// <summary>
  /// Interaction logic for DataProviderPropControl.xaml
  /// </summary>
  public partial class DataProviderPropControl : UserControl, IPropertyControl
  {
    public DataProviderPropControl()
    {
      InitializeComponent();
    }
    /// <summary>
    /// Does nothing when the DataContext is not a DataProviderProperty, for example while it is
    /// still null.
    /// </summary>
    private void UserField_Click(object sender, RoutedEventArgs e)
    {
      DataProviderProperty dataProperty = this.DataContext as DataProviderProperty;
      if (dataProperty != null)
      {
        dataProperty.PromptUserFields();
      }
    }
    public Type ViewModelType
    {
      get { return typeof(DataProviderProperty); }
    }
  }
}
