/*
 * Process-wide singleton holding setup state that several threads share: detection results, the
 * planned and pre-apply installation states, and the user's cancel flag. Each property has its own
 * lock object, so reading or writing one field never waits on another.
 */
using System;

namespace Setup.UI.Model
{
	public sealed class AppState
	{
		/// <summary>
		/// Lazy creates the single instance on the first access to Current, and by default it does
		/// so in a thread-safe way.
		/// </summary>
		private static readonly Lazy<AppState> Lazy =
			new(() => new AppState());

		public static AppState Current => Lazy.Value;

		private AppState() { }

		private DetectionState _detection;
		private readonly object _detectionLock = new();

		public DetectionState Detection
		{
			get { lock (_detectionLock) { return _detection; } }
			set { lock (_detectionLock) { _detection = value; } }
		}

		private UpgradeDetectionState _upgradeDetection;
		private readonly object _upgradeLock = new();

		public UpgradeDetectionState UpgradeDetection
		{
			get { lock (_upgradeLock) { return _upgradeDetection; } }
			set { lock (_upgradeLock) { _upgradeDetection = value; } }
		}

		private InstallationState _installation;
		private readonly object _installationLock = new();

		public InstallationState Installation
		{
			get { lock (_installationLock) { return _installation; } }
			set { lock (_installationLock) { _installation = value; } }
		}

		private InstallationState _preApply;
		private readonly object _preApplyLock = new();

		public InstallationState PreApply
		{
			get { lock (_preApplyLock) { return _preApply; } }
			set { lock (_preApplyLock) { _preApply = value; } }
		}

		/// <summary>
		/// Progress callbacks copy this into e.Cancel, so setting it to true asks the engine to
		/// stop its current operation.
		/// </summary>
		private bool _cancelled;
		private readonly object _cancelledLock = new();

		public bool Cancelled
		{
			get { lock (_cancelledLock) { return _cancelled; } }
			set { lock (_cancelledLock) { _cancelled = value; } }
		}
	}
}
