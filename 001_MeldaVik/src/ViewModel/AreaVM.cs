using CommunityToolkit.Mvvm.ComponentModel;
using MeldaVik.Interfaces;
using OBMENO_LanguageManager;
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
        ObmenoLanguage = App.Current.LanguageManager;
    }

    public ObmenoLanguageManager ObmenoLanguage { get; }

    /// <summary>
    /// Lets the user select figures and sums their lengths and areas; a cancelled selection keeps the last values.
    /// </summary>
    public bool Calculate()
    {
        if (!_vdContainer.SelectEntities(out vdSelection selection, "USER", ObmenoLanguage.GetText(2108)))
            return false;
        Length = _vdContainer.CalculateFiguresLength(selection);
        Area = _vdContainer.CalculateFiguresArea(selection);
        return true;
    }
}
