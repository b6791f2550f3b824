// Stand-in for the licence server client obmeno.LizenzServer (view part): a plain window that says that no
// licence was found, since the stand-in never finds one.
using System.Windows;
using System.Windows.Controls;
using aldenor.Language;

namespace obmeno.LizenzServer.View
{
    public class LizenzOverview_View : Window
    {
        public LizenzOverview_View(eAldenorLanguage language)
        {
            bool german = language == eAldenorLanguage.aldenorLanguage_German || language == eAldenorLanguage.aldenorLanguage_unknown;
            Title = german ? "Lizenz" : "Licence";
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;

            var close = new Button { Content = "OK", MinWidth = 80, IsDefault = true, IsCancel = true, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 16, 0, 0) };
            close.Click += (_, _) => Close();

            var panel = new StackPanel { Margin = new Thickness(24) };
            panel.Children.Add(new TextBlock { Text = german ? "Es wurde keine Lizenz gefunden." : "No licence was found." });
            panel.Children.Add(close);
            Content = panel;
        }
    }
}
