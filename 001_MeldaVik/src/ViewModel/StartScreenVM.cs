using CommunityToolkit.Mvvm.ComponentModel;

namespace MeldaVik.ViewModel;

/// <summary>
/// View model of the start screen, resolved through the Ioc container. The start screen binds nothing of it yet.
/// </summary>
public partial class StartScreenVM : ObservableObject
{
}
