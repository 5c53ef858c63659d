using System;
using System.Windows;
using System.Windows.Controls;
using CalMAN_Workflow;

namespace CalUI
{
  /// <summary>
  /// Interaction logic for ButtonPropControl.xaml
  /// </summary>
  public partial class ButtonPropControl : UserControl, IPropertyControl
  {
    public ButtonPropControl()
    {
      InitializeComponent();
    }
    /// <summary>
    /// Does nothing unless the DataContext is a ButtonProperty. Otherwise it asks that property to
    /// prompt for a new logic action.
    /// </summary>
    private void DefineAction_Click(object sender, RoutedEventArgs e)
    {
      ButtonProperty buttonProperty = this.DataContext as ButtonProperty;
      if (buttonProperty != null)
      {
        buttonProperty.PromptNewLogicAction();
      }
    }
    /// <summary>
    /// Asks the ButtonProperty for the action run before the button's own action.
    /// </summary>
    private void EditPreAction_Click(object sender, RoutedEventArgs e)
    {
      ButtonProperty buttonProperty = this.DataContext as ButtonProperty;
      if (buttonProperty != null)
      {
        buttonProperty.PromptEditPreAction();
      }
    }
    /// <summary>
    /// Asks the ButtonProperty for the action run after the button's own action.
    /// </summary>
    private void EditPostAction_Click(object sender, RoutedEventArgs e)
    {
      ButtonProperty buttonProperty = this.DataContext as ButtonProperty;
      if (buttonProperty != null)
      {
        buttonProperty.PromptEditPostAction();
      }
    }
    /// <summary>
    /// Ties this panel to ButtonProperty.
    /// </summary>
    public Type ViewModelType
    {
      get { return typeof(ButtonProperty); }
    }
  }
}
