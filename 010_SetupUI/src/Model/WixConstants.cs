/*
 * Bundle variable names used with the WiX engine, including built-in WixBundle variables and
 * bundle-defined ones such as InstallFolder, plus an error code for a user cancel.
 */
namespace Setup.UI.Model
{
	internal static class WixConstants
	{
		internal const string BundleNameVariable = "WixBundleName";

		internal const string BundleVersionVariable = "WixBundleVersion";
		
		internal const string BundleInstallDemoData = "InstallDemoData";

		internal const string BundleInstallDirectoryVariable =
			"InstallFolder";

		internal const string BundleLayoutDirectoryVariable =
			"WixBundleLayoutDirectory";

		internal const string BundleLogName = "WixBundleLog";

		internal const string BundleLaunchTarget = "LaunchTarget";
	}

	public enum Error
	{
		UserCancelled = 1223
	}
}
