/*
 * Treats any non-negative status code as success, following the HRESULT convention.
 */
namespace Setup.UI.Utilities
{
	internal class Hresult
	{
		public static bool Succeeded(int status)
		{
			return status >= 0;
		}
	}
}
