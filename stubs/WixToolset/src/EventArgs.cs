// Stand-in for the event arguments of the WiX Burn engine's managed API (WixToolset.BootstrapperApplicationApi):
// only the events that the setup UI handles, with the properties it reads or sets. The simulated engine
// (StandInEngine) creates them and reads back what the handlers set (Cancel, Action, Result).
using System;

namespace WixToolset.BootstrapperApplicationApi
{
    public class CreateEventArgs : EventArgs
    {
        public CreateEventArgs(IEngine engine, IBootstrapperCommand command) { Engine = engine; Command = command; }
        public IEngine Engine { get; }
        public IBootstrapperCommand Command { get; }
    }

    /// <summary>Arguments of a callback whose handler may ask the engine to stop.</summary>
    public abstract class CancellableHResultEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }

    /// <summary>Stand-in base of the cache progress callbacks (acquire, verify, extract).</summary>
    public abstract class CacheProgressEventArgsBase : CancellableHResultEventArgs
    {
        protected CacheProgressEventArgsBase(int overallPercentage) { OverallPercentage = overallPercentage; }
        public int OverallPercentage { get; }
    }

    public class DetectBeginEventArgs : EventArgs
    {
        public DetectBeginEventArgs(RegistrationType registrationType) { RegistrationType = registrationType; }
        public RegistrationType RegistrationType { get; }
    }

    public class DetectRelatedBundleEventArgs : EventArgs
    {
        public DetectRelatedBundleEventArgs(string productCode, RelationType relationType, bool perMachine, string version) { ProductCode = productCode; RelationType = relationType; PerMachine = perMachine; Version = version; }
        public string ProductCode { get; }
        public RelationType RelationType { get; }
        public bool PerMachine { get; }
        public string Version { get; }
    }

    public class DetectCompleteEventArgs : EventArgs
    {
        public DetectCompleteEventArgs(int status) { Status = status; }
        public int Status { get; }
    }

    public class PlanBeginEventArgs : EventArgs { }

    /// <summary>
    /// Empty in this stub, whereas the real arguments name the package and its current and planned
    /// states.
    /// </summary>
    public class PlanPackageBeginEventArgs : EventArgs { }

    public class PlannedPackageEventArgs : EventArgs
    {
        public PlannedPackageEventArgs(string packageId, ActionState execute) { PackageId = packageId; Execute = execute; }
        public string PackageId { get; }
        public ActionState Execute { get; }
    }

    public class PlanCompleteEventArgs : EventArgs
    {
        public PlanCompleteEventArgs(int status) { Status = status; }
        public int Status { get; }
    }

    public class ApplyBeginEventArgs : EventArgs
    {
        public ApplyBeginEventArgs(int phaseCount) { PhaseCount = phaseCount; }
        public int PhaseCount { get; }
    }

    public class ApplyCompleteEventArgs : EventArgs
    {
        public ApplyCompleteEventArgs(int status) { Status = status; }
        public int Status { get; }
    }

    public class PauseAutomaticUpdatesBeginEventArgs : EventArgs { }

    public class SystemRestorePointBeginEventArgs : EventArgs { }

    public class CacheAcquireBeginEventArgs : EventArgs { }

    public class CacheAcquireResolvingEventArgs : EventArgs
    {
        /// <summary>
        /// The simulated engine never reads Action back after the handlers run, unlike Burn, which
        /// takes the item from the operation the handler leaves here.
        /// </summary>
        public CacheAcquireResolvingEventArgs(string packageOrContainerId, CacheResolveOperation action) { PackageOrContainerId = packageOrContainerId; Action = action; }
        public string PackageOrContainerId { get; }
        /// <summary>Where the engine means to take the item from.</summary>
        public CacheResolveOperation Action { get; set; }
    }

    public class CacheAcquireProgressEventArgs : CacheProgressEventArgsBase
    {
        public CacheAcquireProgressEventArgs(int overallPercentage) : base(overallPercentage) { }
    }

    public class CacheAcquireCompleteEventArgs : EventArgs
    {
        public CacheAcquireCompleteEventArgs(string packageOrContainerId, int status) { PackageOrContainerId = packageOrContainerId; Status = status; }
        public string PackageOrContainerId { get; }
        public int Status { get; }
        /// <summary>RETRY makes the engine acquire the item again.</summary>
        public BOOTSTRAPPER_CACHEACQUIRECOMPLETE_ACTION Action { get; set; }
    }

    public class CacheVerifyProgressEventArgs : CacheProgressEventArgsBase
    {
        public CacheVerifyProgressEventArgs(int overallPercentage) : base(overallPercentage) { }
    }

    public class CacheContainerOrPayloadVerifyProgressEventArgs : CacheProgressEventArgsBase
    {
        public CacheContainerOrPayloadVerifyProgressEventArgs(int overallPercentage) : base(overallPercentage) { }
    }

    public class CachePayloadExtractProgressEventArgs : CacheProgressEventArgsBase
    {
        public CachePayloadExtractProgressEventArgs(int overallPercentage) : base(overallPercentage) { }
    }

    /// <summary>
    /// Empty here, while Burn's arguments carry the status of the cache phase.
    /// </summary>
    public class CacheCompleteEventArgs : EventArgs { }

    public class ExecutePackageBeginEventArgs : CancellableHResultEventArgs
    {
        public ExecutePackageBeginEventArgs(string packageId, bool shouldExecute) { PackageId = packageId; ShouldExecute = shouldExecute; }
        public string PackageId { get; }
        public bool ShouldExecute { get; }
    }

    /// <summary>
    /// Empty here, whereas the real arguments carry the package id, its status and the restart
    /// state.
    /// </summary>
    public class ExecutePackageCompleteEventArgs : EventArgs { }

    public class ExecuteProgressEventArgs : CancellableHResultEventArgs
    {
        public ExecuteProgressEventArgs(int progressPercentage, int overallPercentage) { ProgressPercentage = progressPercentage; OverallPercentage = overallPercentage; }
        public int ProgressPercentage { get; }
        public int OverallPercentage { get; }
    }

    /// <summary>
    /// Empty in this stub, while Burn's progress callback reports the progress and overall
    /// percentages.
    /// </summary>
    public class ProgressEventArgs : CancellableHResultEventArgs { }

    public class ErrorEventArgs : EventArgs
    {
        public ErrorEventArgs(ErrorType errorType, int errorCode, string errorMessage, int uiHint) { ErrorType = errorType; ErrorCode = errorCode; ErrorMessage = errorMessage; UIHint = uiHint; }
        public ErrorType ErrorType { get; }
        public int ErrorCode { get; }
        public string ErrorMessage { get; }
        /// <summary>Win32 message box flags; the low four bits are the buttons (MB_OK 0, MB_OKCANCEL 1, ... MB_YESNO 4).</summary>
        public int UIHint { get; }
        /// <summary>The answer; None leaves the engine's default.</summary>
        public Result Result { get; set; }
    }
}
