// Stand-in for the base class of a bootstrapper application in the WiX Burn engine's managed API
// (WixToolset.BootstrapperApplicationApi). The events are those the setup UI handles; the simulated engine
// (StandInEngine) raises them on its own thread, as Burn calls back on its engine thread.
using System;
using System.Threading;

namespace WixToolset.BootstrapperApplicationApi
{
    public abstract class BootstrapperApplication
    {
        protected IEngine engine;

        public event EventHandler<DetectBeginEventArgs> DetectBegin;
        public event EventHandler<DetectRelatedBundleEventArgs> DetectRelatedBundle;
        public event EventHandler<DetectCompleteEventArgs> DetectComplete;
        public event EventHandler<PlanBeginEventArgs> PlanBegin;
        public event EventHandler<PlanPackageBeginEventArgs> PlanPackageBegin;
        public event EventHandler<PlannedPackageEventArgs> PlannedPackage;
        public event EventHandler<PlanCompleteEventArgs> PlanComplete;
        public event EventHandler<ApplyBeginEventArgs> ApplyBegin;
        public event EventHandler<PauseAutomaticUpdatesBeginEventArgs> PauseAutomaticUpdatesBegin;
        public event EventHandler<SystemRestorePointBeginEventArgs> SystemRestorePointBegin;
        public event EventHandler<CacheAcquireBeginEventArgs> CacheAcquireBegin;
        public event EventHandler<CacheAcquireResolvingEventArgs> CacheAcquireResolving;
        public event EventHandler<CacheAcquireProgressEventArgs> CacheAcquireProgress;
        public event EventHandler<CacheAcquireCompleteEventArgs> CacheAcquireComplete;
        public event EventHandler<CacheVerifyProgressEventArgs> CacheVerifyProgress;
        public event EventHandler<CacheContainerOrPayloadVerifyProgressEventArgs> CacheContainerOrPayloadVerifyProgress;
        public event EventHandler<CachePayloadExtractProgressEventArgs> CachePayloadExtractProgress;
        public event EventHandler<CacheCompleteEventArgs> CacheComplete;
        public event EventHandler<ExecutePackageBeginEventArgs> ExecutePackageBegin;
        public event EventHandler<ExecuteProgressEventArgs> ExecuteProgress;
        public event EventHandler<ProgressEventArgs> Progress;
        public event EventHandler<ErrorEventArgs> Error;
        public event EventHandler<ExecutePackageCompleteEventArgs> ExecutePackageComplete;
        public event EventHandler<ApplyCompleteEventArgs> ApplyComplete;

        /// <summary>The application's UI; runs on its own (STA) thread and ends with engine.Quit.</summary>
        protected abstract void Run();

        /// <summary>First call of the engine: hands over the engine and the command line of the bundle.</summary>
        protected virtual void OnCreate(CreateEventArgs args)
        {
            engine = args.Engine;
        }

        internal void Create(CreateEventArgs args) => OnCreate(args);

        /// <summary>Starts Run on a new UI thread, as Burn's startup does.</summary>
        internal void Startup()
        {
            var uiThread = new Thread(Run);
            uiThread.TrySetApartmentState(ApartmentState.STA);
            uiThread.Start();
        }

        /// <summary>
        /// Unlike the real class, where these raisers are protected virtual so a subclass can
        /// override them, here they are internal and not virtual, so a subclass can only subscribe
        /// to the events.
        /// </summary>
        internal void OnDetectBegin(DetectBeginEventArgs e) => DetectBegin?.Invoke(this, e);
        internal void OnDetectRelatedBundle(DetectRelatedBundleEventArgs e) => DetectRelatedBundle?.Invoke(this, e);
        internal void OnDetectComplete(DetectCompleteEventArgs e) => DetectComplete?.Invoke(this, e);
        internal void OnPlanBegin(PlanBeginEventArgs e) => PlanBegin?.Invoke(this, e);
        internal void OnPlanPackageBegin(PlanPackageBeginEventArgs e) => PlanPackageBegin?.Invoke(this, e);
        internal void OnPlannedPackage(PlannedPackageEventArgs e) => PlannedPackage?.Invoke(this, e);
        internal void OnPlanComplete(PlanCompleteEventArgs e) => PlanComplete?.Invoke(this, e);
        internal void OnApplyBegin(ApplyBeginEventArgs e) => ApplyBegin?.Invoke(this, e);
        internal void OnPauseAutomaticUpdatesBegin(PauseAutomaticUpdatesBeginEventArgs e) => PauseAutomaticUpdatesBegin?.Invoke(this, e);
        internal void OnSystemRestorePointBegin(SystemRestorePointBeginEventArgs e) => SystemRestorePointBegin?.Invoke(this, e);
        internal void OnCacheAcquireBegin(CacheAcquireBeginEventArgs e) => CacheAcquireBegin?.Invoke(this, e);
        internal void OnCacheAcquireResolving(CacheAcquireResolvingEventArgs e) => CacheAcquireResolving?.Invoke(this, e);
        internal void OnCacheAcquireProgress(CacheAcquireProgressEventArgs e) => CacheAcquireProgress?.Invoke(this, e);
        internal void OnCacheAcquireComplete(CacheAcquireCompleteEventArgs e) => CacheAcquireComplete?.Invoke(this, e);
        internal void OnCacheVerifyProgress(CacheVerifyProgressEventArgs e) => CacheVerifyProgress?.Invoke(this, e);
        internal void OnCacheContainerOrPayloadVerifyProgress(CacheContainerOrPayloadVerifyProgressEventArgs e) => CacheContainerOrPayloadVerifyProgress?.Invoke(this, e);
        internal void OnCachePayloadExtractProgress(CachePayloadExtractProgressEventArgs e) => CachePayloadExtractProgress?.Invoke(this, e);
        internal void OnCacheComplete(CacheCompleteEventArgs e) => CacheComplete?.Invoke(this, e);
        internal void OnExecutePackageBegin(ExecutePackageBeginEventArgs e) => ExecutePackageBegin?.Invoke(this, e);
        internal void OnExecuteProgress(ExecuteProgressEventArgs e) => ExecuteProgress?.Invoke(this, e);
        internal void OnProgress(ProgressEventArgs e) => Progress?.Invoke(this, e);
        internal void OnError(ErrorEventArgs e) => Error?.Invoke(this, e);
        internal void OnExecutePackageComplete(ExecutePackageCompleteEventArgs e) => ExecutePackageComplete?.Invoke(this, e);
        internal void OnApplyComplete(ApplyCompleteEventArgs e) => ApplyComplete?.Invoke(this, e);
    }
}
