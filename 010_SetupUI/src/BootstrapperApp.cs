using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using OBMENO_LanguageManager;
using Setup.UI.Utilities;
using Setup.UI.View;
using Setup.UI.ViewModel;
using WixToolset.BootstrapperApplicationApi;

namespace Setup.UI
{
	/// <summary>
	/// The installer UI as the Burn engine starts it. It keeps the engine, the command line and the bundle's
	/// manifest, passes the engine's events (inherited) to the view models, shows the main window on its own
	/// dispatcher and gives the engine the result when the dispatcher ends.
	/// </summary>
	public class BootstrapperApp : BootstrapperApplication
	{
		public IEngine Engine { get; private set; }
		public IBootstrapperCommand Command { get; private set; }
		public BootstrapperApplicationData Manifest { get; private set; }
		public Dispatcher Dispatcher { get; private set; }
		public ObmenoLanguageManager ObmenoLanguage { get; private set; }

		/// <summary>
		/// The action of the last Plan.
		/// </summary>
		public LaunchAction PlannedAction { get; private set; }

		/// <summary>
		/// Status of the apply, handed to the engine as exit code.
		/// </summary>
		public int Result { get; set; }

		protected override void OnCreate(CreateEventArgs args)
		{
			base.OnCreate(args);
			Engine = args.Engine;
			Command = args.Command;
			Manifest = new BootstrapperApplicationData();
		}

		/// <summary>
		/// Runs on the UI thread. The texts start in the Windows language until the user chooses one. Quiet and
		/// embedded runs show no window. Detection starts when the view models listen to the engine.
		/// </summary>
		protected override void Run()
		{
			Dispatcher = Dispatcher.CurrentDispatcher;
			ObmenoLanguageManager.CurrentLanguage = Tools.GetCurrentLanguage(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
			ObmenoLanguage = ObmenoLanguageManager.Initialize(Application.Current);
			ObmenoMessageManager.ObmenoLanguage = ObmenoLanguage;

			var viewModel = new MainWindowVM(this);
			if (Command.Display == Display.Full || Command.Display == Display.Passive)
			{
				var window = new MainWindow(viewModel);
				viewModel.WindowHandle = new WindowInteropHelper(window).EnsureHandle();
				window.Show();
			}

			Engine.Detect();
			Dispatcher.Run();
			Engine.Quit(Result);
		}

		public void Plan(LaunchAction action)
		{
			PlannedAction = action;
			Engine.Plan(action);
		}

		/// <summary>
		/// Runs the action on the UI thread and returns when it has run, so the caller can read what it set.
		/// </summary>
		public void Schedule(Action action)
		{
			Dispatcher.Invoke(action);
		}

		public void StartProcess(string fileName, string arguments)
		{
			Process.Start(new ProcessStartInfo(fileName, arguments ?? string.Empty) { UseShellExecute = true });
		}

		/// <summary>
		/// Display name of a package of the bundle; null for a package without one or an unknown id.
		/// </summary>
		public string GetPackageName(string packageId)
		{
			return Manifest.Bundle.Packages.TryGetValue(packageId, out PackageInfo package) ? package.DisplayName : null;
		}
	}
}
