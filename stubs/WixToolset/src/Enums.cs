// Stand-in for the enums of the WiX Burn engine's managed API (WixToolset.BootstrapperApplicationApi): only the
// types that the setup UI uses, with the members and numbers of the real API.
namespace WixToolset.BootstrapperApplicationApi
{
    /// <summary>The action of a run of the bundle.</summary>
    public enum LaunchAction { Unknown, Help, Layout, UnsafeUninstall, Uninstall, Cache, Install, Modify, Repair, UpdateReplace, UpdateReplaceEmbedded }

    /// <summary>How much UI the bundle shows: Full (interactive), Passive (progress only), None (quiet), Embedded.</summary>
    public enum Display { Unknown, Embedded, None, Passive, Full }

    /// <summary>Why the bundle was started again.</summary>
    public enum ResumeType { None, Invalid, Interrupted, Reboot, Suspend, Arp }

    public enum LogLevel { None, Standard, Verbose, Debug, Error }

    /// <summary>Registration of this bundle on the machine; Full means it is installed.</summary>
    public enum RegistrationType { None, InProgress, Full }

    public enum RelationType { None, Detect, Upgrade, Addon, Patch, DependentAddon, DependentPatch, Update, ChainPackage }

    /// <summary>The action planned for a package.</summary>
    public enum ActionState { None, Uninstall, Install, Modify, Mend, Repair, MinorUpgrade }

    /// <summary>Where a payload or container is taken from.</summary>
    public enum CacheResolveOperation { None, Local, Download, Container }

    public enum BOOTSTRAPPER_CACHEACQUIRECOMPLETE_ACTION { BOOTSTRAPPER_CACHEACQUIRECOMPLETE_ACTION_NONE, BOOTSTRAPPER_CACHEACQUIRECOMPLETE_ACTION_RETRY }

    public enum ErrorType { Elevate, WindowsInstaller, ExePackage, HttpServerAuthentication, HttpProxyAuthentication, Apply }

    /// <summary>Answer to an error; the numbers are the Win32 dialog results (IDOK 1, IDCANCEL 2, ... IDNO 7).</summary>
    public enum Result { Error = -1, None, Ok, Cancel, Abort, Retry, Ignore, Yes, No, Close, Help, TryAgain, Continue }
}
