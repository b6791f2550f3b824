/*
 * YesNoCancel message box; base binds the view model before InitializeComponent runs.
 */
using Setup.UI.ViewModel.MessageBoxes;

namespace Setup.UI.View.MessageBoxes
{
	public partial class YesNoCancel : MessageBoxWindow
	{
		public YesNoCancel(MessageBoxesVM viewModel) : base(viewModel)
		{
			InitializeComponent();
		}
	}
}
