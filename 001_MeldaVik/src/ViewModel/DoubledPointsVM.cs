using CommunityToolkit.Mvvm.ComponentModel;

namespace MeldaVik.ViewModel;

/// <summary>
/// View model of the doubled points dialog. Nothing opens the dialog and it binds nothing of it yet.
/// </summary>
public partial class DoubledPointsVM : ObservableObject
{
}
