/*
 * Button sets for the custom message boxes, with values matching WPF MessageBoxButton numbers.
 */
namespace Setup.UI.Model
{
	public enum EObmenoMessageBoxButton
	{
		Ok = 0,
		OkCancel = 1,
		YesNoCancel = 3,
		YesNo = 4
	}
}
