/*
 * Lets the user pick a new image for a button description: the clicked element's data context,
 * when it is a ButtonVisualsDescription, is asked to prompt for the image.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalUI
{
	/// <summary>
	/// Interaction logic for ButtonDescriptionControl.xaml
	/// </summary>
	public partial class ButtonDescriptionControl : UserControl
	{
		public ButtonDescriptionControl()
		{
			this.InitializeComponent();
		}

		private void FindImage_Click(object sender, RoutedEventArgs e)
		{
			FrameworkElement element = sender as FrameworkElement;

			if (element != null)
			{
				CalMAN_Workflow.ButtonVisualsDescription description = element.DataContext as CalMAN_Workflow.ButtonVisualsDescription;

				if (description != null)
				{
					description.PromptNewImage();
				}
			}
		}
	}
}
