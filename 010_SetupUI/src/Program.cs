using WixToolset.BootstrapperApplicationApi;

namespace Setup.UI
{
	/// <summary>
	/// Entry point: the Burn engine starts this program and serves it until the application quits.
	/// </summary>
	internal static class Program
	{
		private static int Main()
		{
			ManagedBootstrapperApplication.Run(new BootstrapperApp());
			return 0;
		}
	}
}
