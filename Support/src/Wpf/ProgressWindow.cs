using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using OBMENO_Styles.Themes;
using OBMENO_Utilities.ViewModel;

namespace OBMENO_Utilities.View
{
    /// <summary>
    /// Small borderless window with the text of its view model and a running bar. It runs on its own thread,
    /// so it loads the colours of the given theme itself instead of reading the application's resources.
    /// </summary>
    internal class ProgressWindow : Window
    {
        public ProgressWindow(ProgressWindowVM progressWindowVm, EThemes theme)
        {
            DataContext = progressWindowVm;
            if (theme != EThemes.Undefined)
                Resources.MergedDictionaries.Add(new ResourceDictionary { Source = Infos.GetThemeDictionaryUri(theme) });

            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            ShowInTaskbar = false;
            ShowActivated = false;
            Topmost = true;
            Background = new SolidColorBrush(ThemeColor("BackgroundColor", Colors.White));
            BorderBrush = new SolidColorBrush(ThemeColor("OBMENO-Rot", Colors.DarkRed));
            BorderThickness = new Thickness(2);

            var text = new TextBlock { Foreground = new SolidColorBrush(ThemeColor("ForegroundColor", Colors.Black)), Margin = new Thickness(0, 0, 0, 10) };
            text.SetBinding(TextBlock.TextProperty, new Binding(nameof(ProgressWindowVM.Text)));
            var bar = new ProgressBar { IsIndeterminate = true, Height = 8, Width = 300, Foreground = BorderBrush };

            var panel = new StackPanel { Margin = new Thickness(24, 18, 24, 18) };
            panel.Children.Add(text);
            panel.Children.Add(bar);
            Content = panel;
        }

        private Color ThemeColor(string key, Color fallback)
        {
            return TryFindResource(key) is Color color ? color : fallback;
        }
    }
}
