using System.Windows;
using Setup.UI.ViewModel.MessageBoxes;

namespace Setup.UI.View.MessageBoxes
{
	/// <summary>
	/// Base of the message box windows (Ok, OkCancel, YesNoCancel, YesNo). Each button sets MessageBoxesVM.Result
	/// through its command and closes the box; closing it otherwise leaves Cancel.
	/// </summary>
	public class MessageBoxWindow : Window
	{
		protected MessageBoxWindow(MessageBoxesVM viewModel)
		{
			DataContext = viewModel;
		}

		protected void Button_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}
	}
}
