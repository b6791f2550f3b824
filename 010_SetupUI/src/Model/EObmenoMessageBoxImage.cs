/*
 * Icon kinds that a custom message box can show beside its text.
 */
namespace Setup.UI.Model
{
	public enum EObmenoMessageBoxImage
	{
		Information,
		Question,
		Warning,
		Error
	}
}
