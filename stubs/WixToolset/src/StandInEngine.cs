// Stand-in for the Burn engine (not part of the real managed API). It installs nothing: Detect, Plan and Apply are
// queued and worked off on the engine thread (the thread of ManagedBootstrapperApplication.Run), raising the
// application's events in the order Burn does, with the results set in the StandInBundle.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace WixToolset.BootstrapperApplicationApi
{
    internal class StandInEngine : IEngine
    {
        /// <summary>HRESULT_FROM_WIN32(ERROR_INSTALL_USEREXIT): the status after the application cancelled.</summary>
        private const int UserExit = unchecked((int)0x80070642);

        private readonly StandInBundle _bundle;
        private readonly BootstrapperApplication _application;
        private readonly BlockingCollection<Action> _requests = new BlockingCollection<Action>();
        private readonly List<KeyValuePair<StandInPackage, ActionState>> _plan = new List<KeyValuePair<StandInPackage, ActionState>>();
        private LaunchAction _plannedAction;

        public StandInEngine(StandInBundle bundle, BootstrapperApplication application)
        {
            _bundle = bundle;
            _application = application;
        }

        /// <summary>Works off the requests until Quit.</summary>
        public void RunLoop()
        {
            foreach (Action request in _requests.GetConsumingEnumerable())
                request();
        }

        public void Detect() => _requests.Add(DoDetect);
        public void Plan(LaunchAction action) => _requests.Add(() => DoPlan(action));
        public void Apply(IntPtr hwndParent) => _requests.Add(DoApply);

        public void Quit(int exitCode)
        {
            _bundle.ExitCode = exitCode;
            _requests.CompleteAdding();
        }

        public void Log(LogLevel level, string message)
        {
            lock (_bundle) _bundle.Log.Add($"{level}: {message}");
        }

        public string GetVariableString(string name)
        {
            lock (_bundle)
            {
                if (!_bundle.Variables.TryGetValue(name, out string value))
                    throw new KeyNotFoundException($"Variable {name} is not set.");
                return value;
            }
        }

        /// <summary>Versions are strings since WiX 4; a variable that is no version keeps its text.</summary>
        public string GetVariableVersion(string name) => GetVariableString(name);

        /// <summary>The value is kept as given; formatted values are not formatted when read.</summary>
        public void SetVariableString(string name, string value, bool formatted)
        {
            lock (_bundle) _bundle.Variables[name] = value;
        }

        /// <summary>Replaces each [Name] by the variable's value; an unknown variable gives the empty text.</summary>
        public string FormatString(string format)
        {
            lock (_bundle)
                return Regex.Replace(format, @"\[([^\[\]]+)\]", m => _bundle.Variables.TryGetValue(m.Groups[1].Value, out string value) ? value : string.Empty);
        }

        /// <summary>Compares the dotted numbers one by one (missing parts are 0, a leading 'v' is ignored); with equal
        /// numbers a version without a "-label" is the greater one, two labels compare as text.</summary>
        public int CompareVersions(string version1, string version2)
        {
            string[] a = version1.TrimStart('v', 'V').Split(new[] { '-' }, 2), b = version2.TrimStart('v', 'V').Split(new[] { '-' }, 2);
            string[] numbersA = a[0].Split('.'), numbersB = b[0].Split('.');
            for (int i = 0; i < Math.Max(numbersA.Length, numbersB.Length); i++)
            {
                long.TryParse(i < numbersA.Length ? numbersA[i] : "0", out long x);
                long.TryParse(i < numbersB.Length ? numbersB[i] : "0", out long y);
                if (x != y)
                    return x < y ? -1 : 1;
            }

            if (a.Length != b.Length)
                return a.Length < b.Length ? 1 : -1;
            return a.Length == 1 ? 0 : Math.Sign(string.CompareOrdinal(a[1], b[1]));
        }

        public int SendEmbeddedProgress(int progressPercentage, int overallPercentage)
        {
            lock (_bundle) _bundle.EmbeddedProgress.Add(new[] { progressPercentage, overallPercentage });
            return (int)Result.None;
        }

        private void DoDetect()
        {
            _application.OnDetectBegin(new DetectBeginEventArgs(_bundle.Registration));
            foreach (DetectRelatedBundleEventArgs relatedBundle in _bundle.RelatedBundles)
                _application.OnDetectRelatedBundle(relatedBundle);
            _application.OnDetectComplete(new DetectCompleteEventArgs(_bundle.DetectStatus));
        }

        /// <summary>Every package is present when the bundle is registered. Install installs what is absent, repair
        /// repairs what is present (installs the rest), uninstall removes what is present in reverse order; layout and
        /// the other actions execute nothing.</summary>
        private void DoPlan(LaunchAction action)
        {
            _plannedAction = action;
            _plan.Clear();
            _application.OnPlanBegin(new PlanBeginEventArgs());
            if (_bundle.PlanStatus >= 0)
            {
                bool present = _bundle.Registration == RegistrationType.Full;
                IEnumerable<StandInPackage> chain = action == LaunchAction.Uninstall ? Enumerable.Reverse(_bundle.Packages) : _bundle.Packages;
                foreach (StandInPackage package in chain)
                {
                    _application.OnPlanPackageBegin(new PlanPackageBeginEventArgs());
                    ActionState state = action == LaunchAction.Install ? (present ? ActionState.None : ActionState.Install)
                        : action == LaunchAction.Repair ? (present ? ActionState.Repair : ActionState.Install)
                        : action == LaunchAction.Uninstall && present ? ActionState.Uninstall : ActionState.None;
                    _plan.Add(new KeyValuePair<StandInPackage, ActionState>(package, state));
                }

                foreach (var planned in _plan)
                    _application.OnPlannedPackage(new PlannedPackageEventArgs(planned.Key.Id, planned.Value));
            }

            _application.OnPlanComplete(new PlanCompleteEventArgs(_bundle.PlanStatus));
        }

        /// <summary>Layout caches every package; install and repair cache what they execute.</summary>
        private bool IsCached(KeyValuePair<StandInPackage, ActionState> planned)
        {
            return _plannedAction == LaunchAction.Layout || (planned.Value != ActionState.None && planned.Value != ActionState.Uninstall);
        }

        private void DoApply()
        {
            List<StandInPackage> cached = _plan.Where(IsCached).Select(p => p.Key).ToList();
            List<StandInPackage> executed = _plan.Where(p => p.Value != ActionState.None).Select(p => p.Key).ToList();
            _application.OnApplyBegin(new ApplyBeginEventArgs((cached.Count > 0 ? 1 : 0) + (executed.Count > 0 ? 1 : 0)));

            // A run that changes the machine first pauses automatic updates and sets a restore point.
            if (executed.Count > 0)
            {
                _application.OnPauseAutomaticUpdatesBegin(new PauseAutomaticUpdatesBeginEventArgs());
                _application.OnSystemRestorePointBegin(new SystemRestorePointBeginEventArgs());
            }

            int status = 0;
            if (cached.Count > 0)
            {
                status = Cache(cached);
                _application.OnCacheComplete(new CacheCompleteEventArgs());
            }

            if (status >= 0 && executed.Count > 0)
                status = Execute(executed);

            _application.OnApplyComplete(new ApplyCompleteEventArgs(status));
        }

        /// <summary>Acquires (until success, or a failure the application does not retry) and verifies each package;
        /// payloads taken from the bundle are also extracted.</summary>
        private int Cache(List<StandInPackage> packages)
        {
            for (int i = 0; i < packages.Count; i++)
            {
                StandInPackage package = packages[i];
                int half = (i * 100 + 50) / packages.Count, whole = (i * 100 + 100) / packages.Count;
                _application.OnCacheAcquireBegin(new CacheAcquireBeginEventArgs());
                while (true)
                {
                    _application.OnCacheAcquireResolving(new CacheAcquireResolvingEventArgs(package.Id, package.Download ? CacheResolveOperation.Download : CacheResolveOperation.Local));
                    int? answer = RaiseError(package, true);
                    if (answer == null)
                        continue;
                    if (answer < 0)
                        return answer.Value;
                    if (Cancelled(new CacheAcquireProgressEventArgs(half), _application.OnCacheAcquireProgress))
                        return UserExit;

                    var complete = new CacheAcquireCompleteEventArgs(package.Id, package.AcquireStatuses.Count > 0 ? package.AcquireStatuses.Dequeue() : 0);
                    _application.OnCacheAcquireComplete(complete);
                    if (complete.Status >= 0)
                        break;
                    if (complete.Action != BOOTSTRAPPER_CACHEACQUIRECOMPLETE_ACTION.BOOTSTRAPPER_CACHEACQUIRECOMPLETE_ACTION_RETRY)
                        return complete.Status;
                }

                if (!package.Download && Cancelled(new CachePayloadExtractProgressEventArgs(whole), _application.OnCachePayloadExtractProgress))
                    return UserExit;
                if (Cancelled(new CacheContainerOrPayloadVerifyProgressEventArgs(whole), _application.OnCacheContainerOrPayloadVerifyProgress)
                    || Cancelled(new CacheVerifyProgressEventArgs(whole), _application.OnCacheVerifyProgress))
                    return UserExit;
            }

            return 0;
        }

        private int Execute(List<StandInPackage> packages)
        {
            for (int i = 0; i < packages.Count; i++)
            {
                StandInPackage package = packages[i];
                var begin = new ExecutePackageBeginEventArgs(package.Id, true);
                _application.OnExecutePackageBegin(begin);
                int status = begin.Cancel ? UserExit : ExecutePackage(package, i, packages.Count);
                _application.OnExecutePackageComplete(new ExecutePackageCompleteEventArgs());
                if (status < 0)
                    return status;
            }

            return 0;
        }

        /// <summary>Half way through, the package's next error (if any) is raised; a retry runs the package again.</summary>
        private int ExecutePackage(StandInPackage package, int index, int count)
        {
            while (true)
            {
                if (ReportProgress(index, count, 50))
                    return UserExit;
                int? answer = RaiseError(package, false);
                if (answer == null)
                    continue;
                if (answer < 0)
                    return answer.Value;
                return ReportProgress(index, count, 100) ? UserExit : 0;
            }
        }

        private bool ReportProgress(int index, int count, int percentage)
        {
            int overall = (index * 100 + percentage) / count;
            return Cancelled(new ExecuteProgressEventArgs(percentage, overall), _application.OnExecuteProgress)
                | Cancelled(new ProgressEventArgs(), _application.OnProgress);
        }

        /// <summary>Raises the package's next error if it belongs to this step (HTTP authentication errors to the
        /// download). Returns 0 to go on (no error, or Ignore), null to repeat the step (Retry, TryAgain), else the
        /// failing status: the user exit for Cancel and Abort, the error code as HRESULT for any other answer.</summary>
        private int? RaiseError(StandInPackage package, bool acquiring)
        {
            if (package.Errors.Count == 0)
                return 0;
            ErrorType type = package.Errors.Peek().ErrorType;
            if ((type == ErrorType.HttpServerAuthentication || type == ErrorType.HttpProxyAuthentication) != acquiring)
                return 0;

            ErrorEventArgs error = package.Errors.Dequeue();
            _application.OnError(error);
            switch (error.Result)
            {
                case Result.Retry:
                case Result.TryAgain:
                    return null;
                case Result.Ignore:
                    return 0;
                case Result.Cancel:
                case Result.Abort:
                    return UserExit;
                default:
                    return error.ErrorCode <= 0 ? error.ErrorCode : unchecked((int)(0x80070000 | (uint)(error.ErrorCode & 0xFFFF)));
            }
        }

        private static bool Cancelled<T>(T args, Action<T> raise) where T : CancellableHResultEventArgs
        {
            raise(args);
            return args.Cancel;
        }
    }
}
