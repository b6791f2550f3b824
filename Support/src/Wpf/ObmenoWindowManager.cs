using System;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using OBMENO_LanguageManager;
using OBMENO_Styles.Themes;
using OBMENO_Utilities.Model;
using OBMENO_Utilities.View;
using OBMENO_Utilities.ViewModel;

namespace OBMENO_Utilities
{
    /// <summary>
    /// Opens the OBMENO message box and the progress window.
    /// </summary>
    public static class ObmenoWindowManager
    {
        /// <summary>
        /// Gives the button captions of the message box; set once by the application.
        /// </summary>
        public static ObmenoLanguageManager LanguageManager { get; set; }

        /// <summary>
        /// Shows a modal message box and returns the pressed button (OK, Yes or No), or Cancel when it was
        /// closed without one.
        /// </summary>
        public static MessageBoxResult ShowObmenoMessageBox(string text, string title,
            EObmenoMessageBoxButton button = EObmenoMessageBoxButton.OK,
            EObmenoMessageBoxImage image = EObmenoMessageBoxImage.Information)
        {
            var window = new ObmenoMessageBoxWindow(text, title, button, image, LanguageManager);
            window.ShowDialog();
            return window.Result;
        }

        /// <summary>
        /// Starts a progress window with the text for a job that runs on the calling (UI) thread. The window
        /// has its own thread, so it stays alive while the caller's thread is busy. It appears only when the
        /// job still runs after delay milliseconds, so short jobs do not flash a window, and it closes on the
        /// next CloseRequestedMessage.
        /// </summary>
        public static void StartNewProgressWindow(EThemes theme, string text, int delay)
        {
            var progressWindowVm = new ProgressWindowVM { Text = text };

            var thread = new Thread(() => RunProgressWindow(progressWindowVm, theme, delay));
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }

        private static void RunProgressWindow(ProgressWindowVM progressWindowVm, EThemes theme, int delay)
        {
            Dispatcher dispatcher = Dispatcher.CurrentDispatcher;
            var window = new ProgressWindow(progressWindowVm, theme);
            var timer = new DispatcherTimer(DispatcherPriority.Normal, dispatcher) { Interval = TimeSpan.FromMilliseconds(delay) };
            timer.Tick += (_, _) =>
            {
                timer.Stop();
                window.Show();
            };

            // The handler runs on the sender's thread (or at once, if the request came first); the window
            // is closed and the thread ended on the window's own dispatcher.
            progressWindowVm.CloseRequested += (_, _) => dispatcher.BeginInvoke(() =>
            {
                timer.Stop();
                window.Close();
                dispatcher.InvokeShutdown();
            });

            timer.Start();
            Dispatcher.Run();
        }
    }
}
