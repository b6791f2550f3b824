/*
 * Result of product detection, with Unknown as the default zero value.
 */
namespace Setup.UI.Model
{
	public enum DetectionState
	{
		Unknown,
		Absent,
		Present
	}
}
