/*
 * Turns bootstrapper engine events into the Title, Message and Progress shown on the progress
 * page. Handlers subscribed in the constructor store percentages in a ProgressCalc and push
 * property changes through Schedule. Most handlers also copy AppState.Current.Cancelled into
 * e.Cancel, so a user cancel asks the engine to stop. ApplyBegin supplies the phase count that the
 * overall percentage is divided by, and Title is chosen from the planned action when the view
 * raises LoadedCommand.
 */
using OBMENO_LanguageManager;
using Setup.UI.Model;
using System;
using System.Collections.Generic;
using WixToolset.BootstrapperApplicationApi;

namespace Setup.UI.ViewModel
{
	public class ProgressVM : ViewModelBase
	{
		private readonly BootstrapperApp _bootstrapper;
		private string? _title;
		private string? _message;
		private int _progress;
		private readonly ProgressCalc _progressCalc = new();
		/// <summary>
		/// Maps each package that has an execute action to its position in the plan, and is rebuilt
		/// for every plan.
		/// </summary>
		private readonly Dictionary<string, int> _executingPackageOrderIndex = new();
		public ProgressVM(BootstrapperApp bootstrapper)
		{
			_bootstrapper = bootstrapper;
			ObmenoLanguage = _bootstrapper.ObmenoLanguage;
			LoadedCommand = new DelegateCommand(Loaded);
			// Subscription happens here, so events are observed only if this view model exists
			// before planning and apply start.
			RegisterToBootstrapperApp();
		}

		public ObmenoLanguageManager ObmenoLanguage { get; }

		public string Title
		{
			get => _title!;
			set
			{
				_title = value;
				OnPropertyChanged(nameof(Title));
			}
		}

		public string Message
		{
			get => _message!;
			set
			{
				_message = value;
				OnPropertyChanged(nameof(Message));
			}
		}

		public int Progress
		{
			get => _progress;
			set
			{
				_progress = value;
				OnPropertyChanged(nameof(Progress));
			}
		}

		public DelegateCommand LoadedCommand { get; set; }

		private void Loaded(object param)
		{
			Title = InitTitle()!;
		}

		private void RegisterToBootstrapperApp()
		{
			_bootstrapper.ExecutePackageBegin += OnExecutePackageBegin;
			_bootstrapper.ExecutePackageComplete += OnExecutePackageComplete;
			_bootstrapper.ExecuteProgress += OnExecuteProgress;
			_bootstrapper.PauseAutomaticUpdatesBegin += OnPauseAutomaticUpdatesBegin;
			_bootstrapper.SystemRestorePointBegin += OnSystemRestorePointBegin;
			_bootstrapper.PlanBegin += OnPlanBegin;
			_bootstrapper.PlannedPackage += OnPlannedPackage;
			_bootstrapper.ApplyBegin += OnApplyBegin;
			_bootstrapper.Progress += OnProgress;
			_bootstrapper.CacheAcquireProgress += OnCacheAcquireProgress;
			_bootstrapper.CacheContainerOrPayloadVerifyProgress += OnCacheContainerOrPayloadVerifyProgress;
			_bootstrapper.CachePayloadExtractProgress += OnCachePayloadExtractProgress;
			_bootstrapper.CacheVerifyProgress += OnCacheVerifyProgress;
			_bootstrapper.CacheComplete += OnCacheComplete;
		}

		private void OnExecutePackageBegin(object sender, ExecutePackageBeginEventArgs e)
		{
			var packageName = _bootstrapper.GetPackageName(e.PackageId);
			// When no package name is found, a generic localized text is shown instead.
			_bootstrapper.Schedule(() => Message = packageName ?? ObmenoLanguage.GetText(729));
			e.Cancel = AppState.Current.Cancelled;
		}

		private void OnExecutePackageComplete(object sender, ExecutePackageCompleteEventArgs e)
		{
			_bootstrapper.Schedule(() => Message = string.Empty);
		}

		private void OnExecuteProgress(object sender, ExecuteProgressEventArgs e)
		{
			_progressCalc.ExecuteProgress = e.OverallPercentage;

			// Property updates are handed to Schedule instead of being set inside the callback.
			_bootstrapper.Schedule(() => Progress = _progressCalc.GetActual());

			// When setup runs embedded, the parent process also receives this package's percentage
			// and the overall percentage.
			if (_bootstrapper.Command.Display == Display.Embedded)
			{
				_bootstrapper.Engine.SendEmbeddedProgress(e.ProgressPercentage, Progress);
			}

			e.Cancel = AppState.Current.Cancelled;
		}

		private void OnPauseAutomaticUpdatesBegin(object sender, PauseAutomaticUpdatesBeginEventArgs e)
		{
			_bootstrapper.Schedule(() => Message = ObmenoLanguage.GetText(735));
		}

		private void OnSystemRestorePointBegin(object sender, SystemRestorePointBeginEventArgs e)
		{
			_bootstrapper.Schedule(() => Message = ObmenoLanguage.GetText(730));
		}

		private void OnPlanBegin(object sender, PlanBeginEventArgs e)
		{
			// A new plan restarts the order count at zero, which also keeps Add from meeting
			// package ids left over from an earlier plan.
			_executingPackageOrderIndex.Clear();
		}

		private void OnPlannedPackage(object sender, PlannedPackageEventArgs e)
		{
			// Packages with no execute action are skipped: planning A, B (None) and C gives A=0
			// and C=1. A repeated id within one plan makes Add throw.
			if (e.Execute != ActionState.None)
			{
				_executingPackageOrderIndex.Add(e.PackageId, _executingPackageOrderIndex.Count);
			}
		}

		private void OnApplyBegin(object sender, ApplyBeginEventArgs e)
		{
			// This must arrive before any progress callback, or GetActual divides by zero.
			_progressCalc.ProgressPhases = e.PhaseCount;
		}

		private void OnProgress(object sender, ProgressEventArgs e)
		{
			// Only relays the cancel flag; the overall percentage is built from the cache and
			// execute events instead.
			e.Cancel = AppState.Current.Cancelled;
		}

		private void OnCacheAcquireProgress(object sender, CacheAcquireProgressEventArgs e)
		{
			// All four cache callbacks write the same field, so the cache share reflects whichever
			// one reported last.
			_progressCalc.CacheProgress = e.OverallPercentage;

			_bootstrapper.Schedule(() => Progress = _progressCalc.GetActual());

			e.Cancel = AppState.Current.Cancelled;
		}

		private void OnCacheContainerOrPayloadVerifyProgress(object sender, CacheContainerOrPayloadVerifyProgressEventArgs e)
		{
			_progressCalc.CacheProgress = e.OverallPercentage;

			_bootstrapper.Schedule(() => Progress = _progressCalc.GetActual());

			e.Cancel = AppState.Current.Cancelled;
		}

		private void OnCachePayloadExtractProgress(object sender, CachePayloadExtractProgressEventArgs e)
		{
			_progressCalc.CacheProgress = e.OverallPercentage;

			_bootstrapper.Schedule(() => Progress = _progressCalc.GetActual());

			e.Cancel = AppState.Current.Cancelled;
		}

		private void OnCacheVerifyProgress(object sender, CacheVerifyProgressEventArgs e)
		{
			_progressCalc.CacheProgress = e.OverallPercentage;

			_bootstrapper.Schedule(() => Progress = _progressCalc.GetActual());

			e.Cancel = AppState.Current.Cancelled;
		}

		private void OnCacheComplete(object sender, CacheCompleteEventArgs e)
		{
			// Forces the cache share to full, so the cache phase counts as complete even if its
			// last reported percentage was lower.
			_progressCalc.CacheProgress = 100;

			_bootstrapper.Schedule(() => Progress = _progressCalc.GetActual());
		}

		private string InitTitle()
		{
			// Install, Repair and Uninstall each get their own title; any other planned action
			// uses a generic one.
			if (_bootstrapper.PlannedAction == LaunchAction.Install)
			{
				return ObmenoLanguage.GetText(719);
			}

			if (_bootstrapper.PlannedAction == LaunchAction.Repair)
			{
				return ObmenoLanguage.GetText(721);
			}

			if (_bootstrapper.PlannedAction == LaunchAction.Uninstall)
			{
				return ObmenoLanguage.GetText(720);
			}

			return ObmenoLanguage.GetText(722);
		}
	}
}
