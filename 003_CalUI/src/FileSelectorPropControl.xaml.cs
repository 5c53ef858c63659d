/*
 * User control for a FileSelectorProperty. Its Path button hands file choice to the bound
 * property, which runs the prompt itself.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CalMAN_Workflow;

namespace CalUI
{
  /// <summary>
  /// Interaction logic for FileSelectorPropControl.xaml
  /// </summary>
  public partial class FileSelectorPropControl : UserControl, IPropertyControl
  {
    public FileSelectorPropControl()
    {
      InitializeComponent();
    }

    /// <summary>
    /// If the DataContext is not a FileSelectorProperty, the click is ignored and nothing is
    /// prompted.
    /// </summary>
    private void Path_Click(object sender, RoutedEventArgs e)
    {
      FileSelectorProperty fileSelector = this.DataContext as FileSelectorProperty;
      if (fileSelector != null)
      {
        fileSelector.PromptNewFile();
      }
    }

    public Type ViewModelType
    {
      get { return typeof(FileSelectorProperty); }
    }
  }
}
