using CommunityToolkit.Mvvm.ComponentModel;
using MeldaVik.Interfaces;
using MeldaVik.Model;
using OBMENO_LanguageManager;

namespace MeldaVik.ViewModel;

/// <summary>
/// Distance between two picked points. While the second point is picked, the container reports the distances to
/// the cursor live through the <see cref="DistanceDef"/> callback.
/// </summary>
public partial class DistanceVM : ObservableObject
{
    private readonly IVdContainer _vdContainer;
    private readonly DistanceDef _distanceDef;

    [ObservableProperty]
    private double _distance2D;

    [ObservableProperty]
    private double _distance3D;

    [ObservableProperty]
    private double _dx;

    [ObservableProperty]
    private double _dy;

    [ObservableProperty]
    private double _dz;

    public DistanceVM(IVdContainer vdContainer)
    {
        _vdContainer = vdContainer;
        _distanceDef = new DistanceDef(UpdateDistances);
        ObmenoLanguage = App.Current.LanguageManager;
    }

    public ObmenoLanguageManager ObmenoLanguage { get; }

    /// <summary>
    /// Picks the start and the end point; the live preview runs only between the two picks.
    /// </summary>
    public bool Measure()
    {
        _distanceDef.StartPoint = null;
        if (!_vdContainer.GetUserPoint(out _distanceDef.StartPoint, ObmenoLanguage.GetText(2106)))
            return false;
        _vdContainer.RegisterOnDistance(_distanceDef);
        bool picked = _vdContainer.GetUserPoint(out _distanceDef.EndPoint, ObmenoLanguage.GetText(2107));
        _vdContainer.DeregisterOnDistance();
        if (!picked)
            return false;
        var start = _distanceDef.StartPoint;
        var end = _distanceDef.EndPoint;
        // Unlike the live preview, the end point keeps its own height, so the 3D distance and dz are real.
        UpdateDistances(start.Distance2D(end), start.Distance3D(end), end.x - start.x, end.y - start.y, end.z - start.z, 0, 0);
        return true;
    }

    private void UpdateDistances(double distance2D, double distance3D, double dx, double dy, double dz, double mouseX, double mouseY)
    {
        Distance2D = distance2D;
        Distance3D = distance3D;
        Dx = dx;
        Dy = dy;
        Dz = dz;
    }
}
