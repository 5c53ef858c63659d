using System.Windows;
using System.Windows.Controls;
using System.Windows.Xps.Packaging;

namespace CalUI
{
  /// <summary>
  /// Interaction logic for CalPrintPreviewWindow.xaml
  /// </summary>
  public partial class CalPrintPreviewWindow
  {
    public CalPrintPreviewWindow()
    {
      this.InitializeComponent();
    }
  }
}
