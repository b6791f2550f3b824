/*
 * YesNo message box; base binds the view model before InitializeComponent.
 */
using Setup.UI.ViewModel.MessageBoxes;

namespace Setup.UI.View.MessageBoxes
{
	public partial class YesNo : MessageBoxWindow
	{
		public YesNo(MessageBoxesVM viewModel) : base(viewModel)
		{
			InitializeComponent();
		}
	}
}
