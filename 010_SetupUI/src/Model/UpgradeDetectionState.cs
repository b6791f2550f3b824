/*
 * Upgrade comparison result: no related version, an older one, or a newer one.
 */
namespace Setup.UI.Model
{
	public enum UpgradeDetectionState
	{
		None,
		Older,
		Newer
	}
}
