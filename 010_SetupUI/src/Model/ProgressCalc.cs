/*
 * Combines cache and execute percentages into one overall progress value. Each field sits behind
 * its own lock, so engine callbacks can update them independently.
 */
namespace Setup.UI.Model
{
	internal class ProgressCalc
	{
		private readonly object _cacheLock = new();
		private readonly object _execLock = new();
		private readonly object _phasesLock = new();
		private int _cacheProgress;
		private int _executeProgress;
		private int _progressPhases;
		public int CacheProgress
		{
			get { lock (_cacheLock) return _cacheProgress; }
			set { lock (_cacheLock) _cacheProgress = value; }
		}

		public int ExecuteProgress
		{
			get { lock (_execLock) return _executeProgress; }
			set { lock (_execLock) _executeProgress = value; }
		}

		public int ProgressPhases
		{
			get { lock (_phasesLock) return _progressPhases; }
			set { lock (_phasesLock) _progressPhases = value; }
		}

		/// <summary>
		/// Averages over the phases with integer division: cache 100, execute 50 and phases 2 give
		/// 75. ProgressPhases must be set to a non-zero value before this is called.
		/// </summary>
		public int GetActual()
		{
			return (CacheProgress + ExecuteProgress) / ProgressPhases;
		}
	}
}
