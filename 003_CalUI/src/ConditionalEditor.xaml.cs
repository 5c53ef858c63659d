/*
 * Window whose constructor only loads its XAML-defined layout and adds no behaviour.
 */
using System.Windows;
using System.Windows.Controls;
using CalMAN_Workflow;


namespace CalUI
{
    /// <summary>
    /// Interaction logic for ConditionalEditor.xaml
    /// </summary>
    public partial class ConditionalEditor : Window
    {
        public ConditionalEditor()
        {
            InitializeComponent();
        }
    }
}
