/*
 * Identifies which setup page is shown, with None meaning no page.
 */
namespace Setup.UI.Model
{
	public enum ViewType
	{
		None,
		Language,
		License,
		Detected,
		Progress,
		Finish
	}
}
