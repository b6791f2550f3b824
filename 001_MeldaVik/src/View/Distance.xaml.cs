/*
 * Window that takes a DistanceVM as its data context and is owned by the main window.
 */
using System.Windows;
using MeldaVik.ViewModel;

namespace MeldaVik.View;

/// <summary>
/// Interaction logic for Distance.xaml
/// </summary>
public partial class Distance
{
    public Distance(DistanceVM distanceVm)
    {
        DataContext = distanceVm;
        Owner = App.Current.MainWindow;
        InitializeComponent();
    }
}
