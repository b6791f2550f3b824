using MeldaVik.ViewModel;
using System.Windows;

namespace MeldaVik.View
{
  /// <summary>
  /// Interaktionslogik für Area.xaml
  /// </summary>
  public partial class Area : Window
  {
    /// <summary>
    /// Initialisiert eine neue Instanz der <see cref="Area"/>-Klasse.
    /// </summary>
    /// <param name="AreaVm">Das ViewModel, das mit der <see cref="Area"/>-View verbunden werden soll.</param>
    public Area(AreaVM AreaVm)
    {
      DataContext = AreaVm;
      // Refresh the screen bounds first, so the position below uses the screen the main window is
      // on now.
      App.Current.ActualScreen.Update();
      Left = App.Current.ActualScreen.Left + 58;
      Top = App.Current.ActualScreen.Top + 90;
      // An owned window stays above the main window and closes with it.
      Owner = App.Current.MainWindow;
      InitializeComponent();
    }
  }
}
