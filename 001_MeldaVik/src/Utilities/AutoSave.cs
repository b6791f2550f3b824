/*
 * Runs one registered callback every few minutes on the WPF dispatcher thread through a
 * DispatcherTimer. Registering the callback starts the timer. Changing the interval restarts it,
 * and deregistering stops it. An interval of zero or less keeps it stopped.
 */
using System;
using System.Windows.Threading;

namespace MeldaVik.Utilities
{
    public class AutoSave
    {
        private Action? _onTick;
        private readonly DispatcherTimer _timer;
        /// <summary>
        /// Whole minutes; zero, the default of the parameterless constructor, or less means the
        /// timer never starts.
        /// </summary>
        private int _minutesInterval;

        public AutoSave()
        {
            _timer = new();
        }

        public AutoSave(int minutesInterval) : this()
        {
            _minutesInterval = minutesInterval;
            if(_minutesInterval > 0)
            {
                _timer.Interval = TimeSpan.FromMinutes(_minutesInterval);
            }
        }
        public void RegisterMethodToTimer(Action onTick)
        {
            _onTick = onTick;
            _timer.Tick += TimerTick;
            if(_minutesInterval > 0)
            {
                _timer.Start();
            }
        }
        public void DeregisterMethodFromTimer()
        {
            if(_onTick != null)
            {
                _timer.Stop();
                _timer.Tick -= TimerTick;
                _onTick = null;
            }
        }
        public void ChangeInterval(int minutesInterval)
        {
            _minutesInterval = minutesInterval;
            // Stopping first makes the new period count from this call; for example, 5 then ticks
            // every five minutes.
            _timer.Stop();
            if (_minutesInterval > 0)
            {
                _timer.Interval = TimeSpan.FromMinutes(_minutesInterval);
                _timer.Start();
            }
        }
        private void TimerTick(object? sender, EventArgs e)
        {
            _onTick?.Invoke();
        }
    }
}
