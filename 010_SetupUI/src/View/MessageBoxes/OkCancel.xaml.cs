/*
 * OkCancel message box; base binds the view model before InitializeComponent runs.
 */
using Setup.UI.ViewModel.MessageBoxes;

namespace Setup.UI.View.MessageBoxes
{
	public partial class OkCancel : MessageBoxWindow
	{
		public OkCancel(MessageBoxesVM viewModel) : base(viewModel)
		{
			InitializeComponent();
		}
	}
}
