/*
 * User control for a DataSourceProperty. Each of its three browse buttons calls a different prompt
 * on the bound property: a single source, several sources, or a layout. Each handler silently
 * ignores a DataContext that is null or of another type.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CalMAN_Workflow;

namespace CalUI
{
  /// <summary>
  /// Interaction logic for DataSourcePropControl.xaml
  /// </summary>
  public partial class DataSourcePropControl : UserControl, IPropertyControl
  {
    public DataSourcePropControl()
    {
      InitializeComponent();
    }

    private void DataSourceBrowse_Button_Click(object sender, RoutedEventArgs e)
    {
      DataSourceProperty ctx = this.DataContext as DataSourceProperty;
      if (ctx != null)
      {
        ctx.PromptNewContext();
      }
    }

    public Type ViewModelType
    {
      get { return typeof(DataSourceProperty); }
    }

    /// <summary>
    /// Uses the same guard as the single-source handler, but asks the bound property to prompt for
    /// several sources at once.
    /// </summary>
    private void MultiDataSourceBrowse_Button_Click(object sender, RoutedEventArgs e)
    {
      DataSourceProperty ctx = this.DataContext as DataSourceProperty;
      if (ctx != null)
      {
        ctx.PromptMultiNewContext();
      }
    }
    /// <summary>
    /// Asks the bound property to prompt for a layout data source instead of a plain source.
    /// </summary>
    private void LayoutDataSourceBrowse_Button_Click(object sender, RoutedEventArgs e)
    {
      DataSourceProperty ctx = this.DataContext as DataSourceProperty;
      if (ctx != null)
      {
        ctx.PromptNewLayout();
      }
    }
  }
}
