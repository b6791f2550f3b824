using CommunityToolkit.Mvvm.ComponentModel;

namespace MeldaVik.ViewModel;

/// <summary>
/// View model of the object list window. Nothing opens the window and it binds nothing of it yet.
/// </summary>
public partial class ObjectListVM : ObservableObject
{
}
