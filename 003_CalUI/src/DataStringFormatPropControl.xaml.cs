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
    /// Reports the same view model type as DataProviderPropControl, so both panels edit a
    /// DataProviderProperty.
    /// </summary>
    public Type ViewModelType
    {
      get { return typeof(DataProviderProperty); }
    }
  }
}
