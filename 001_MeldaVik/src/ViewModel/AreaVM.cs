using CommunityToolkit.Mvvm.ComponentModel;
using MeldaVik.Interfaces;
using VectorDraw.Professional.vdCollections;

namespace MeldaVik.ViewModel;

/// <summary>
/// Length and area of the figures the user selects; open polylines add no area.
/// </summary>
public partial class AreaVM : ObservableObject
{
    private readonly IVdContainer _vdContainer;

    [ObservableProperty]
    private double _length;

    [ObservableProperty]
    private double _area;

    public AreaVM(IVdContainer vdContainer)
    {
        _vdContainer = vdContainer;
    }

    /// <summary>
    /// Lets the user select figures and sums their lengths and areas; a cancelled selection keeps the last values.
    /// </summary>
    public bool Calculate()
    {
        if (!_vdContainer.SelectEntities(out vdSelection selection, "USER", string.Empty))
            return false;
        Length = _vdContainer.CalculateFiguresLength(selection);
        Area = _vdContainer.CalculateFiguresArea(selection);
        return true;
    }
}
