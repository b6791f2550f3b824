/*
 * Setup lifecycle stages, running from initialization through apply to a final outcome.
 */
namespace Setup.UI.Model
{
	public enum InstallationState
	{
		Initializing,
		Detecting,
		Waiting,
		Planning,
		Applying,
		Applied,
		Cancelled,
		Failed
	}
}
