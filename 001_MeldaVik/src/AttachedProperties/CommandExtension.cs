using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace MeldaVik.AttachedProperties
{
    /// <summary>
    /// Lets a view start its view model's Loaded, ContentRendered and Closed commands and a list's
    /// SelectionChanged command (with the selected items), and lets an Ok or Cancel button close its window
    /// (the dialog view models have no way to close their window).
    /// </summary>
    public class CommandExtension
    {
        public static readonly DependencyProperty LoadedCommandProperty =
            DependencyProperty.RegisterAttached("LoadedCommand", typeof(ICommand), typeof(CommandExtension), new PropertyMetadata(CommandPropertyChanged));

        public static readonly DependencyProperty ContentRenderedCommandProperty =
            DependencyProperty.RegisterAttached("ContentRenderedCommand", typeof(ICommand), typeof(CommandExtension), new PropertyMetadata(CommandPropertyChanged));

        public static readonly DependencyProperty ClosedCommandProperty =
            DependencyProperty.RegisterAttached("ClosedCommand", typeof(ICommand), typeof(CommandExtension), new PropertyMetadata(CommandPropertyChanged));

        public static readonly DependencyProperty SelectionChangedCommandProperty =
            DependencyProperty.RegisterAttached("SelectionChangedCommand", typeof(ICommand), typeof(CommandExtension), new PropertyMetadata(CommandPropertyChanged));

        public static readonly DependencyProperty CloseOnClickProperty =
            DependencyProperty.RegisterAttached("CloseOnClick", typeof(bool), typeof(CommandExtension), new PropertyMetadata(false, CloseOnClickPropertyChanged));

        public static ICommand GetLoadedCommand(DependencyObject obj) => (ICommand)obj.GetValue(LoadedCommandProperty);
        public static void SetLoadedCommand(DependencyObject obj, ICommand value) => obj.SetValue(LoadedCommandProperty, value);
        public static ICommand GetContentRenderedCommand(DependencyObject obj) => (ICommand)obj.GetValue(ContentRenderedCommandProperty);
        public static void SetContentRenderedCommand(DependencyObject obj, ICommand value) => obj.SetValue(ContentRenderedCommandProperty, value);
        public static ICommand GetClosedCommand(DependencyObject obj) => (ICommand)obj.GetValue(ClosedCommandProperty);
        public static void SetClosedCommand(DependencyObject obj, ICommand value) => obj.SetValue(ClosedCommandProperty, value);
        public static ICommand GetSelectionChangedCommand(DependencyObject obj) => (ICommand)obj.GetValue(SelectionChangedCommandProperty);
        public static void SetSelectionChangedCommand(DependencyObject obj, ICommand value) => obj.SetValue(SelectionChangedCommandProperty, value);
        public static bool GetCloseOnClick(DependencyObject obj) => (bool)obj.GetValue(CloseOnClickProperty);
        public static void SetCloseOnClick(DependencyObject obj, bool value) => obj.SetValue(CloseOnClickProperty, value);

        /// <summary>
        /// The handler is attached once, when the first command is set; it reads the command when the event comes.
        /// </summary>
        private static void CommandPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue != null)
                return;
            if (e.Property == LoadedCommandProperty && d is FrameworkElement element)
                element.Loaded += (_, _) => Execute(GetLoadedCommand(element));
            else if (e.Property == ContentRenderedCommandProperty && d is Window window)
                window.ContentRendered += (_, _) => Execute(GetContentRenderedCommand(window));
            else if (e.Property == ClosedCommandProperty && d is Window closedWindow)
                closedWindow.Closed += (_, _) => Execute(GetClosedCommand(closedWindow));
            else if (e.Property == SelectionChangedCommandProperty && d is ListBox listBox)
                listBox.SelectionChanged += (_, _) => Execute(GetSelectionChangedCommand(listBox), listBox.SelectedItems);
        }

        private static void Execute(ICommand command, object parameter = null)
        {
            if (command != null && command.CanExecute(parameter))
                command.Execute(parameter);
        }

        /// <summary>
        /// Click comes before the button's command, so the window is closed afterwards through the dispatcher:
        /// the command (e.g. Ok) has run before Closed and before ShowDialog returns. Cancel buttons use it too, since
        /// IsCancel closes only windows opened with ShowDialog.
        /// </summary>
        private static void CloseOnClickPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ButtonBase button && (bool)e.NewValue)
                button.Click += (_, _) =>
                {
                    Window window = Window.GetWindow(button);
                    // A window that is closed already (e.g. after a second click) has no presentation source.
                    button.Dispatcher.BeginInvoke(() => { if (window != null && PresentationSource.FromVisual(window) != null) window.Close(); });
                };
        }
    }
}
