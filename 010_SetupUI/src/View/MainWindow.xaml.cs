using System;
using System.ComponentModel;
using System.Windows;
using Setup.UI.ViewModel;

namespace Setup.UI.View
{
	/// <summary>
	/// Main window of the installer: shows the page of MainWindowVM.ActualView and hands the window's events to the
	/// view model's commands.
	/// </summary>
	public partial class MainWindow : Window
	{
		private readonly MainWindowVM _viewModel;

		public MainWindow(MainWindowVM viewModel)
		{
			InitializeComponent();
			DataContext = _viewModel = viewModel;
			_viewModel.CloseRequested += (sender, e) => Close();
		}

		private void Window_Closing(object sender, CancelEventArgs e)
		{
			_viewModel.ClosingCommand.Execute(e);
		}

		private void Window_Closed(object sender, EventArgs e)
		{
			_viewModel.ClosedCommand.Execute(null);
		}

		private void ProgressPage_Loaded(object sender, RoutedEventArgs e)
		{
			_viewModel.ProgressVm.LoadedCommand.Execute(null);
		}
	}
}
