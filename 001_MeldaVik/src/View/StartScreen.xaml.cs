/*
 * Start screen window whose data context is the StartScreenVM resolved from the CommunityToolkit
 * Ioc container after its XAML loads.
 */
using System.Windows;

namespace MeldaVik.View
{
    /// <summary>
    /// Interaktionslogik für StartScreen.xaml
    /// </summary>
    public partial class StartScreen : Window
    {
        public StartScreen()
        {
            InitializeComponent();
            this.DataContext = CommunityToolkit.Mvvm.DependencyInjection.Ioc.Default.GetRequiredService<ViewModel.StartScreenVM>(); ;
        }
    }
}
