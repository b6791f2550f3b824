/*
 * Ok message box; the base sets DataContext before InitializeComponent runs.
 */
using Setup.UI.ViewModel.MessageBoxes;

namespace Setup.UI.View.MessageBoxes
{
	public partial class Ok : MessageBoxWindow
	{
		public Ok(MessageBoxesVM viewModel) : base(viewModel)
		{
			InitializeComponent();
		}
	}
}
