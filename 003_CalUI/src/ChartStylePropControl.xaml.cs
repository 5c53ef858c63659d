/*
 * User control for a ChartStyleProperty that also exposes a bindable Title dependency property,
 * preset to a localized chart-style caption.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CalMAN_Workflow;

namespace CalUI
{
  /// <summary>
  /// Interaction logic for ChartStylePropControl.xaml
  /// </summary>
  public partial class ChartStylePropControl : UserControl, IPropertyControl
  {
    public ChartStylePropControl()
    {
      // Title is set before InitializeComponent, so a value the XAML assigns to Title during
      // InitializeComponent replaces this localized default.
      Title = Util.LOC("CHART_STYLE");
      InitializeComponent();
    }

    public Type ViewModelType
    {
      get { return typeof(ChartStyleProperty); }
    }

    public static DependencyProperty TitleProperty =
      DependencyProperty.Register("Title", typeof(string),
      typeof(ChartStylePropControl));

    public string Title
    {
      get { return (string)GetValue(TitleProperty); }
      set { SetValue(TitleProperty, value); }
    }
  }
}
