/*
 * View model for the setup window that ties WPF commands to the WiX bootstrapper engine and keeps
 * the install state in the shared AppState.Current object. The main constructor reads the bundle
 * name and version, builds commands whose CanExecute guards read that shared state, and subscribes
 * to the engine's detect, plan, cache, execute, error and apply events. Detection events fill in
 * Detection and UpgradeDetection, and OnDetectComplete picks the first view and may start a plan
 * on its own. User commands switch to the Progress view and call Plan. OnPlanComplete starts
 * Apply, and OnApplyComplete records the result, shows the Finish view and closes when the display
 * mode calls for it. The parameterless constructor leaves _bootstrapper, the commands and
 * ProgressVm null, so only Name and Version are usable with it.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using WixToolset.BootstrapperApplicationApi;
using Setup.UI.Utilities;
using Setup.UI.Model;
using OBMENO_LanguageManager;

namespace Setup.UI.ViewModel
{
    public class MainWindowVM : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Set only by the second constructor; every command and event handler below dereferences
        /// it, so they all need that constructor.
        /// </summary>
        private readonly BootstrapperApp _bootstrapper;
        private DateTime _cachePackageStart;
        /// <summary>
        /// Start time of the package being executed, or DateTime.MinValue when the current package
        /// is skipped or has completed; MinValue works as the "nothing running" marker.
        /// </summary>
        private DateTime _executePackageStart;
        /// <summary>
        /// Maps a package or container id to the number of download retries already granted. It is
        /// cleared at each ApplyBegin so counts do not carry over between applies, and only ids
        /// resolved by download get an entry.
        /// </summary>
        private readonly Dictionary<string, int> _downloadRetries = new Dictionary<string, int>();
        private ViewType _actualView;
        private FlowDocument _licenseTerms;
        /// <summary>
        /// Bound to the demo data option; Install writes it to the engine before planning.
        /// </summary>
        private bool _demoData;

        #endregion

        #region Events

        public event EventHandler CloseRequested;

        #endregion

        /// <summary>
        /// Only fixed display strings are set; no engine, commands or event subscriptions exist on
        /// this path.
        /// </summary>
        public MainWindowVM()
        {
            Name = "3D-Planmanager Installer";
            Version = "Version 1.0.0.0";
        }

        public MainWindowVM(BootstrapperApp bootstrapper)
        {
            _bootstrapper = bootstrapper;
            // ObmenoLanguage must be set before Version, which reads text through it.
            ObmenoLanguage = _bootstrapper.ObmenoLanguage;

            // WixBundleName is a built-in WiX variable, read once here; StateMessage reads it
            // again from the engine on each get.
            Name = _bootstrapper.Engine.GetVariableString("WixBundleName");
            Version = $"{ObmenoLanguage.GetText(348)} {_bootstrapper.Engine.GetVariableVersion("WixBundleVersion")}";

            SetLanguageCommand = new DelegateCommand(SetLanguage);
            // Install, Repair, Uninstall, Cancel and Launch are guarded by the Can* methods below,
            // which read AppState.Current each time they are evaluated.
            InstallCommand = new DelegateCommand(Install, CanInstall);
            RepairCommand = new DelegateCommand(Repair, CanRepair);
            UninstallCommand = new DelegateCommand(Uninstall, CanUninstall);
            CancelCommand = new DelegateCommand(Cancel, CanCancel);
            CloseCommand = new DelegateCommand(Close);
            ClosingCommand = new DelegateCommand(Closing);
            ClosedCommand = new DelegateCommand(Closed);
            LaunchCommand = new DelegateCommand(Launch, CanLaunch);

            // Subscribes after all commands exist, because the handlers use CancelCommand and
            // other members of this instance.
            RegisterToBootstrapperApp();

            // The progress view model gets the same bootstrapper instance, so it sees the same
            // engine events.
            ProgressVm = new ProgressVM(bootstrapper);
        }

        #region Properties

        /// <summary>
        /// Passed to Engine.Apply in OnPlanComplete; the view has to set it before a plan
        /// completes, otherwise IntPtr.Zero is passed.
        /// </summary>
        public IntPtr WindowHandle { get; set; }
        public string Name { get; }
        public string Version { get; }
        public ObmenoLanguageManager ObmenoLanguage { get; }

        /// <summary>
        /// Set both from UI commands and, through _bootstrapper.Schedule, from engine event
        /// handlers.
        /// </summary>
        public ViewType ActualView
        {
            get => _actualView;
            set
            {
                _actualView = value;
                OnPropertyChanged("ActualView");
            }
        }

        public FlowDocument LicenseTerms
        {
            get => _licenseTerms;
            set
            {
                _licenseTerms = value;
                OnPropertyChanged("LicenseTerms");
            }
        }

        public bool DemoData
        {
            get => _demoData;
            set
            {
                _demoData = value;
                OnPropertyChanged("DemoData");
            }
        }

        /// <summary>
        /// True only after a finished apply that ended in Applied state; CanLaunch builds on it.
        /// </summary>
        public bool Applied => AppState.Current.Installation == InstallationState.Applied;

        public ProgressVM ProgressVm { get; }

        /// <summary>
        /// Picks a localized title first by Installation state, then by the planned action. In
        /// Detecting or Waiting, an installed product wins over a newer bundle: with both true,
        /// text 731 is returned. Example: Failed with Install planned gives 707, but Failed after a
        /// cancel gives 734 whatever the action.
        /// </summary>
        public string StateTitle
        {
            get
            {
                switch (AppState.Current.Installation)
                {
                    case InstallationState.Detecting:
                    case InstallationState.Waiting:
                        if (AppState.Current.Detection == DetectionState.Present)
                        {
                            return ObmenoLanguage.GetText(731);
                        }
                        else if (AppState.Current.UpgradeDetection == UpgradeDetectionState.Newer)
                        {
                            return string.Format(ObmenoLanguage.GetText(725), Name);
                        }
                        // Neither present nor newer: falls through to the generic text 723 at the
                        // end.
                        break;
                    case InstallationState.Applying:
                        switch (_bootstrapper.PlannedAction)
                        {
                            case LaunchAction.Install:
                                return ObmenoLanguage.GetText(719);
                            case LaunchAction.Repair:
                                return ObmenoLanguage.GetText(721);
                            case LaunchAction.Uninstall:
                                return ObmenoLanguage.GetText(720);
                            default:
                                return ObmenoLanguage.GetText(722);
                        }
                    case InstallationState.Applied:
                        switch (_bootstrapper.PlannedAction)
                        {
                            case LaunchAction.Install:
                                return ObmenoLanguage.GetText(706);
                            case LaunchAction.Repair:
                                return ObmenoLanguage.GetText(710);
                            case LaunchAction.Uninstall:
                                return ObmenoLanguage.GetText(708);
                            default:
                                return ObmenoLanguage.GetText(722);
                        }
                    case InstallationState.Failed:
                        // A cancel is checked before the planned action, so a cancelled run never
                        // shows the action-specific failure text.
                        if (AppState.Current.Cancelled)
                        {
                            return ObmenoLanguage.GetText(734);
                        }
                        else
                        {
                            switch (_bootstrapper.PlannedAction)
                            {
                                case LaunchAction.Install:
                                    return ObmenoLanguage.GetText(707);
                                case LaunchAction.Repair:
                                    return ObmenoLanguage.GetText(711);
                                case LaunchAction.Uninstall:
                                    return ObmenoLanguage.GetText(709);
                                default:
                                    return ObmenoLanguage.GetText(722);
                            }
                        }
                }

                // Reached for any state not handled above and for the break in the
                // Detecting/Waiting case.
                return ObmenoLanguage.GetText(723);
            }
        }

        /// <summary>
        /// Only Applied and Failed have detailed messages, each with the bundle name put into the
        /// localized format string. Unlike StateTitle, a cancelled Failed run still gets the
        /// action-specific failure message. Any other state returns text 723.
        /// </summary>
        public string StateMessage
        {
            get
            {
                switch (AppState.Current.Installation)
                {
                    case InstallationState.Applied:
                        switch (_bootstrapper.PlannedAction)
                        {
                            case LaunchAction.Install:
                                return string.Format(ObmenoLanguage.GetText(712), _bootstrapper.Engine.GetVariableString("WixBundleName"));
                            case LaunchAction.Repair:
                                return string.Format(ObmenoLanguage.GetText(714), _bootstrapper.Engine.GetVariableString("WixBundleName"));
                            case LaunchAction.Uninstall:
                                return string.Format(ObmenoLanguage.GetText(713), _bootstrapper.Engine.GetVariableString("WixBundleName"));
                            default:
                                return ObmenoLanguage.GetText(722);
                        }
                    case InstallationState.Failed:
                        switch (_bootstrapper.PlannedAction)
                        {
                            case LaunchAction.Install:
                                return string.Format(ObmenoLanguage.GetText(715), _bootstrapper.Engine.GetVariableString("WixBundleName"));
                            case LaunchAction.Repair:
                                return string.Format(ObmenoLanguage.GetText(717), _bootstrapper.Engine.GetVariableString("WixBundleName"));
                            case LaunchAction.Uninstall:
                                return string.Format(ObmenoLanguage.GetText(716), _bootstrapper.Engine.GetVariableString("WixBundleName"));
                            default:
                                return ObmenoLanguage.GetText(722);
                        }
                    default:
                        return ObmenoLanguage.GetText(723);
                }
            }
        }

        #endregion

        #region Commands

        public DelegateCommand SetLanguageCommand { get; set; }
        public DelegateCommand InstallCommand { get; set; }
        public DelegateCommand RepairCommand { get; set; }
        public DelegateCommand UninstallCommand { get; set; }
        public DelegateCommand CancelCommand { get; set; }
        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand ClosingCommand { get; set; }
        public DelegateCommand ClosedCommand { get; set; }
        public DelegateCommand LaunchCommand { get; set; }

        #endregion

        #region Handle Commands

        /// <summary>
        /// The parameter has to be a boxed Language value; anything else makes the cast throw. The
        /// language is set globally through the static CurrentLanguage, and the UI culture follows
        /// the Windows culture name from Tools.GetWindowsLanguage.
        /// </summary>
        private void SetLanguage(object param)
        {
            Language actualLanguage = (Language)param;
            ObmenoLanguageManager.CurrentLanguage = actualLanguage;
            CultureInfo.CurrentUICulture = CultureInfo.GetCultureInfo(Tools.GetWindowsLanguage(actualLanguage));

            // Selecting a language always moves to the License view, even when detection chose
            // another view before.
            ActualView = ViewType.License;

            // A fresh document is built and assigned as a whole, so the setter raises a change
            // notification and bindings pick up the new text.
            FlowDocument terms = new FlowDocument();
            // The range spans the whole empty document; Load replaces it with the parsed RTF
            // license for the chosen language.
            TextRange tr = new TextRange(terms.ContentStart, terms.ContentEnd);
            tr.Load(GetLicence(actualLanguage), DataFormats.Rtf);
            LicenseTerms = terms;
        }

        /// <summary>
        /// Install needs all three: nothing installed, no newer bundle found, and detection
        /// finished. Example: Absent with an Older related bundle and Waiting gives true; a Newer
        /// related bundle blocks it.
        /// </summary>
        private bool CanInstall(object param)
        {
            return AppState.Current.Detection == DetectionState.Absent &&
                   AppState.Current.UpgradeDetection != UpgradeDetectionState.Newer &&
                   AppState.Current.Installation == InstallationState.Waiting;
        }

        private void Install(object param)
        {
            // Written as "True" or "False" through the invariant culture before Plan, so the plan
            // sees the current checkbox value; the last argument marks the value as not formatted.
            _bootstrapper.Engine.SetVariableString("InstallDemoData", DemoData.ToString(CultureInfo.InvariantCulture), false);
            // The view switches to Progress at once; the actual apply starts later in
            // OnPlanComplete.
            ActualView = ViewType.Progress;
            _bootstrapper.Plan(LaunchAction.Install);
        }

        /// <summary>
        /// Repair and Uninstall share this guard: the product must be present and detection
        /// finished.
        /// </summary>
        private bool CanRepair(object param)
        {
            return AppState.Current.Detection == DetectionState.Present &&
                   AppState.Current.Installation == InstallationState.Waiting;
        }

        private void Repair(object param)
        {
            ActualView = ViewType.Progress;
            _bootstrapper.Plan(LaunchAction.Repair);
        }

        private bool CanUninstall(object param)
        {
            return AppState.Current.Detection == DetectionState.Present &&
                   AppState.Current.Installation == InstallationState.Waiting;
        }

        private void Uninstall(object param)
        {
            ActualView = ViewType.Progress;
            _bootstrapper.Plan(LaunchAction.Uninstall);
        }

        /// <summary>
        /// Once a cancel is confirmed the command stays disabled; nothing here sets Cancelled back
        /// to false.
        /// </summary>
        private bool CanCancel(object param)
        {
            return !AppState.Current.Cancelled;
        }

        private void Cancel(object param)
        {
            // In full UI the user has to confirm, and answering No writes false back. Passive or
            // silent runs cancel at once.
            if (Display.Full == _bootstrapper.Command.Display)
            {
                AppState.Current.Cancelled = (MessageBoxResult.Yes == ObmenoMessageManager.ShowObmenoMessageBox(ObmenoLanguage.GetText(724),
                    ObmenoLanguage.GetText(494),
                    EObmenoMessageBoxButton.YesNo,
                    EObmenoMessageBoxImage.Warning));
            }
            else
            {
                AppState.Current.Cancelled = true;
            }

            // Refreshes the Cancel button so it disables right after a confirmed cancel.
            CancelCommand.RaiseCanExecuteChanged();
        }

        private void Close(object param)
        {
            CloseRequested?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The parameter is the window's CancelEventArgs. Closing during Applying goes through the
        /// same cancel prompt; if the user declines, the close is vetoed and the window stays open.
        /// In every other state the close proceeds.
        /// </summary>
        private void Closing(object param)
        {
            CancelEventArgs args = (CancelEventArgs)param;

            if (AppState.Current.Installation == InstallationState.Applying)
            {
                Cancel(null);

                if (!AppState.Current.Cancelled)
                {
                    args.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Ends the bootstrapper's dispatcher loop once the window is gone.
        /// </summary>
        private void Closed(object param)
        {
            _bootstrapper.Dispatcher.InvokeShutdown();
        }

        /// <summary>
        /// Launch is offered after a finished Install, Repair or other non-uninstall action, never
        /// after an uninstall.
        /// </summary>
        private bool CanLaunch(object param)
        {
            return (Applied && LaunchAction.Uninstall != _bootstrapper.PlannedAction);
        }

        private void Launch(object param)
        {
            // FormatString expands variable references inside the LaunchTarget value before the
            // process is started; the window is then asked to close.
            _bootstrapper.StartProcess(_bootstrapper.Engine.FormatString(_bootstrapper.Engine.GetVariableString("LaunchTarget")), null);
            CloseRequested?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region BootstrapperApp Functions

        private void RegisterToBootstrapperApp()
        {
            _bootstrapper.DetectBegin += OnDetectBegin;
            _bootstrapper.DetectRelatedBundle += OnDetectedRelatedBundle;
            _bootstrapper.DetectComplete += OnDetectComplete;
            _bootstrapper.PlanPackageBegin += OnPlanPackageBegin;
            _bootstrapper.PlanComplete += OnPlanComplete;
            _bootstrapper.ApplyBegin += OnApplyBegin;
            _bootstrapper.CacheAcquireBegin += OnCacheAcquireBegin;
            _bootstrapper.CacheAcquireResolving += OnCacheAcquireResolving;
            _bootstrapper.CacheAcquireComplete += OnCacheAcquireComplete;
            _bootstrapper.ExecutePackageBegin += OnExecutePackageBegin;
            _bootstrapper.ExecutePackageComplete += OnExecutePackageComplete;
            _bootstrapper.Error += OnExecuteError;
            _bootstrapper.ApplyComplete += OnApplyComplete;
        }

        /// <summary>
        /// Returns a new MemoryStream over the embedded RTF license for the language; Cz uses the
        /// CS resource, and any language not listed falls back to English. The caller receives the
        /// stream.
        /// </summary>
        private MemoryStream GetLicence(Language language)
        {
            MemoryStream stream;

            switch (language)
            {
                case Language.En:
                    stream = new MemoryStream(Properties.Resources.OBMENO_3DPM_Lizenzvereinbarung_20250804_EN);
                    break;
                case Language.Pl:
                    stream = new MemoryStream(Properties.Resources.OBMENO_3DPM_Lizenzvereinbarung_20250804_PL);
                    break;
                case Language.Fr:
                    stream = new MemoryStream(Properties.Resources.OBMENO_3DPM_Lizenzvereinbarung_20250804_FR);
                    break;
                case Language.Cz:
                    stream = new MemoryStream(Properties.Resources.OBMENO_3DPM_Lizenzvereinbarung_20250804_CS);
                    break;
                case Language.It:
                    stream = new MemoryStream(Properties.Resources.OBMENO_3DPM_Lizenzvereinbarung_20250804_IT);
                    break;
                case Language.De:
                    stream = new MemoryStream(Properties.Resources.OBMENO_3DPM_Lizenzvereinbarung_20250804_DE);
                    break;
                default:
                    stream = new MemoryStream(Properties.Resources.OBMENO_3DPM_Lizenzvereinbarung_20250804_EN);
                    break;
            }

            return stream;
        }

        /// <summary>
        /// A full registration means the product is installed; every other registration type counts
        /// as absent.
        /// </summary>
        private void OnDetectBegin(object sender, DetectBeginEventArgs e)
        {
            AppState.Current.Detection = RegistrationType.Full == e.RegistrationType ? DetectionState.Present : DetectionState.Absent;
        }

        /// <summary>
        /// For an upgrade relation, CompareVersions above zero means this bundle is newer than the
        /// related one. Example: this 2.0 against related 1.5 gives Older; related 2.0 or 2.1 gives
        /// Newer, since a result of zero also counts as newer. Older is set only from None, so once
        /// Newer is set a later older bundle cannot replace it.
        /// </summary>
        private void OnDetectedRelatedBundle(object sender, DetectRelatedBundleEventArgs e)
        {
            if (RelationType.Upgrade == e.RelationType)
            {
                if (0 < _bootstrapper.Engine.CompareVersions(_bootstrapper.Engine.GetVariableVersion("WixBundleVersion"), e.Version))
                {
                    if (UpgradeDetectionState.None == AppState.Current.UpgradeDetection)
                    {
                        AppState.Current.UpgradeDetection = UpgradeDetectionState.Older;
                    }
                }
                else
                {
                    AppState.Current.UpgradeDetection = UpgradeDetectionState.Newer;
                }
            }

            // Each related bundle is added to the manifest model once, keyed by its product code;
            // a duplicate code is skipped.
            if (!_bootstrapper.Manifest.Bundle.Packages.ContainsKey(e.ProductCode))
            {
                _bootstrapper.Manifest.Bundle.AddRelatedBundleAsPackage(e.ProductCode, e.RelationType, e.PerMachine, e.Version);
            }
        }

        /// <summary>
        /// Detection is finished, so the state moves to Waiting before any automatic plan.
        /// </summary>
        private void OnDetectComplete(object sender, DetectCompleteEventArgs e)
        {
            AppState.Current.Installation = InstallationState.Waiting;

            // An uninstall command not resumed from Add/Remove Programs plans at once, even when
            // detection failed.
            if (_bootstrapper.Command.Action == LaunchAction.Uninstall && _bootstrapper.Command.Resume != ResumeType.Arp)
            {
                _bootstrapper.Engine.Log(LogLevel.Verbose, "Invoking automatic plan for uninstall");
                _bootstrapper.Plan(LaunchAction.Uninstall);
            }
            else if (Hresult.Succeeded(e.Status))
            {
                // Layout always plans without waiting for the user; other actions do so only
                // outside full UI. In full UI a successful detect waits for a command.
                if (_bootstrapper.Command.Action == LaunchAction.Layout)
                {
                    _bootstrapper.Plan(_bootstrapper.Command.Action);
                }
                else if (_bootstrapper.Command.Display != Display.Full)
                {
                    _bootstrapper.Engine.Log(LogLevel.Verbose, "Invoking automatic plan for non-interactive mode.");
                    _bootstrapper.Plan(_bootstrapper.Command.Action);
                }
            }
            else
            {
                // The view is still chosen below by the detection results even after a failed
                // detect.
                AppState.Current.Installation = InstallationState.Failed;
            }

            // Runs on the UI thread. Detected is shown when the product is present or a newer bundle
            // exists, otherwise License.
            _bootstrapper.Schedule(() => ActualView = DetectionState.Present == AppState.Current.Detection ||
                                                      UpgradeDetectionState.Newer == AppState.Current.UpgradeDetection ? ViewType.Detected : ViewType.License);
        }

        private void OnPlanPackageBegin(object sender, PlanPackageBeginEventArgs e)
        {
        }

        /// <summary>
        /// PreApply records the state before Applying, so OnExecuteError can restore it and
        /// OnApplyComplete can tell whether the apply changed anything. Applying is set before
        /// Apply so the Can* guards disable and Closing asks before closing.
        /// </summary>
        private void OnPlanComplete(object sender, PlanCompleteEventArgs e)
        {
            if (Hresult.Succeeded(e.Status))
            {
                AppState.Current.PreApply = AppState.Current.Installation;
                AppState.Current.Installation = InstallationState.Applying;
                _bootstrapper.Engine.Apply(this.WindowHandle);
            }
            else
            {
                // A failed plan never calls Apply, so no ApplyComplete follows and the view is not
                // switched here.
                AppState.Current.Installation = InstallationState.Failed;
            }
        }

        private void OnApplyBegin(object sender, ApplyBeginEventArgs e)
        {
            // Retry counts start fresh for each apply.
            _downloadRetries.Clear();
        }

        private void OnCacheAcquireBegin(object sender, CacheAcquireBeginEventArgs e)
        {
            _cachePackageStart = DateTime.Now;
        }

        /// <summary>
        /// Only download resolves create a counter starting at 0; a later resolve of the same id
        /// keeps the existing count, so retries add up across resolves.
        /// </summary>
        private void OnCacheAcquireResolving(object sender, CacheAcquireResolvingEventArgs e)
        {
            if (e.Action == CacheResolveOperation.Download)
            {
                if (!_downloadRetries.ContainsKey(e.PackageOrContainerId))
                {
                    _downloadRetries.Add(e.PackageOrContainerId, 0);
                }
            }
        }

        private void OnCacheAcquireComplete(object sender, CacheAcquireCompleteEventArgs e)
        {
            // Only downloaded items have a counter (added in OnCacheAcquireResolving), so failures
            // from a local source are never retried. retries counts retries already granted. Failures
            // at retries 0, 1 and 2 each get a retry, which gives at most four attempts. The counter
            // also rises for the three listed codes, even though those are not retried.
            if (e.Status < 0 && _downloadRetries.TryGetValue(e.PackageOrContainerId, out int retries) && retries < 3)
            {
                // The counter rises before the status check, so the listed statuses use up an
                // attempt as well.
                _downloadRetries[e.PackageOrContainerId] = retries + 1;
                switch (e.Status)
                {
                    // For these three statuses the action is left unchanged and the engine goes on
                    // with its default handling.
                    case unchecked((int)0x80070002):
                    case unchecked((int)0x80070642):
                    case unchecked((int)0x80072ee7):
                        break;
                    default:
                        e.Action = BOOTSTRAPPER_CACHEACQUIRECOMPLETE_ACTION.BOOTSTRAPPER_CACHEACQUIRECOMPLETE_ACTION_RETRY;
                        break;
                }
            }
        }

        private void OnExecutePackageBegin(object sender, ExecutePackageBeginEventArgs e)
        {
            // A skipped package stores MinValue, so OnExecutePackageComplete has no start time to
            // clear.
            _executePackageStart = (e.ShouldExecute ? DateTime.Now : DateTime.MinValue);
        }

        private void OnExecutePackageComplete(object sender, ExecutePackageCompleteEventArgs e)
        {
            // Resets the marker after a package that actually ran.
            if (DateTime.MinValue < _executePackageStart)
            {
                _executePackageStart = DateTime.MinValue;
            }
        }

        /// <summary>
        /// The lock keeps concurrent error callbacks from overlapping. After a cancel every error
        /// answers Cancel. Otherwise, error 1223 during Applying restores the pre-apply state,
        /// which makes OnApplyComplete skip the Finish view. In full UI, authentication errors
        /// retry and others are shown in a message box; in passive or silent mode e.Result is left
        /// unchanged.
        /// </summary>
        private void OnExecuteError(object sender, WixToolset.BootstrapperApplicationApi.ErrorEventArgs e)
        {
            lock (this)
            {
                if (!AppState.Current.Cancelled)
                {
                    if (AppState.Current.Installation == InstallationState.Applying && e.ErrorCode == 1223)
                    {
                        AppState.Current.Installation = AppState.Current.PreApply;
                    }
                    else if (_bootstrapper.Command.Display == Display.Full)
                    {
                        if (e.ErrorType == ErrorType.HttpServerAuthentication || e.ErrorType == ErrorType.HttpProxyAuthentication)
                        {
                            e.Result = Result.TryAgain;
                        }
                        else
                        {
                            EObmenoMessageBoxButton messageBoxButton = EObmenoMessageBoxButton.Ok;
                            // The low four bits of the hint choose the buttons: 0 Ok, 1 OkCancel,
                            // 3 YesNoCancel, 4 YesNo; any other value, e.g. 2, keeps Ok.
                            switch (e.UIHint & 0xF)
                            {
                                case 0:
                                    messageBoxButton = EObmenoMessageBoxButton.Ok;
                                    break;

                                case 1:
                                    messageBoxButton = EObmenoMessageBoxButton.OkCancel;
                                    break;

                                case 3:
                                    messageBoxButton = EObmenoMessageBoxButton.YesNoCancel;
                                    break;

                                case 4:
                                    messageBoxButton = EObmenoMessageBoxButton.YesNo;
                                    break;
                            }

                            MessageBoxResult result = MessageBoxResult.None;
                            // The box is shown through Schedule with the bundle name and version
                            // as caption; the closure writes the chosen button into result.
                            _bootstrapper.Schedule(() => result = ObmenoMessageManager.ShowObmenoMessageBox(e.ErrorMessage, $"{Name} {Version}", messageBoxButton, EObmenoMessageBoxImage.Error));
                            // e.Result is set only when the hint bits equal the numeric value of
                            // the chosen button enum, and the MessageBoxResult is cast to Result
                            // by number. Otherwise the engine's default result is kept.
                            if ((e.UIHint & 0xF) == (int)messageBoxButton)
                            {
                                e.Result = (Result)result;
                            }
                        }
                    }
                }
                else
                {
                    e.Result = Result.Cancel;
                }
            }
        }

        private void OnApplyComplete(object sender, ApplyCompleteEventArgs e)
        {
            // Stored on the bootstrapper so the bundle's exit code reflects the apply status.
            _bootstrapper.Result = e.Status;

            // Equal states mean an error handler restored the pre-apply state, so the view stays
            // as it is and no Finish screen is shown.
            if (AppState.Current.Installation != AppState.Current.PreApply)
            {
                AppState.Current.Installation = Hresult.Succeeded(e.Status) ? InstallationState.Applied : InstallationState.Failed;
                _bootstrapper.Schedule(() => ActualView = ViewType.Finish);
            }

            // Passive runs close the window through the UI; any display mode other than Full or
            // Passive shuts the dispatcher down directly.
            if (_bootstrapper.Command.Display != Display.Full)
            {
                if (_bootstrapper.Command.Display == Display.Passive)
                {
                    _bootstrapper.Engine.Log(LogLevel.Verbose, "Automatically closing the window for non-interactive install");
                    _bootstrapper.Schedule(() => CloseRequested(this, EventArgs.Empty));
                }
                else
                {
                    _bootstrapper.Dispatcher.InvokeShutdown();
                }
            }
            else
            {
                // In full UI the window stays on the Finish view unless a replacing update
                // succeeded or the user cancelled.
                if (Hresult.Succeeded(e.Status) && LaunchAction.UpdateReplace == _bootstrapper.PlannedAction)
                {
                    _bootstrapper.Engine.Log(LogLevel.Verbose, "Automatically closing the window since update successful.");
                    _bootstrapper.Schedule(() => CloseRequested(this, EventArgs.Empty));
                }
                else if (AppState.Current.Cancelled)
                {
                    _bootstrapper.Schedule(() => CloseRequested(this, EventArgs.Empty));
                }
            }
        }

        #endregion
    }
}
