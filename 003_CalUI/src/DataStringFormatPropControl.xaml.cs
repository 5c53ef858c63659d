using System;
using System.Windows;
using System.Windows.Controls;
using CalMAN_Workflow;

namespace CalUI
{
  /// <summary>
  /// Interaction logic for DataStringFormatPropControl.xaml
  /// </summary>
  public partial class DataStringFormatPropControl : UserControl, IPropertyControl
  {
    public DataStringFormatPropControl()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Edits the format string of a DataProviderProperty; the properties panel shows it below
    /// DataProviderPropControl, which edits the same property's source and field.
    /// </summary>
    public Type ViewModelType
    {
      get { return typeof(DataProviderProperty); }
    }
  }
}
