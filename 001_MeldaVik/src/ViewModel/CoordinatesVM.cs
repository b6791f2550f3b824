using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MeldaVik.Interfaces;
using MeldaVik.Model;
using System.Collections.Generic;
using System.Linq;

namespace MeldaVik.ViewModel;

/// <summary>
/// Coordinates part of the info panel: shows X, Y and Z of the actual coordinates of one object or of a group and
/// writes a changed value back to every object. The owning info view model listens to the two events.
/// </summary>
public partial class CoordinatesVM : ObservableObject
{
    private readonly List<IInfoObject> _infoObjects;
    private readonly IVdContainer _vdContainer;

    public CoordinatesVM(IInfoObject infoObject, IVdContainer vdContainer)
        : this(new List<IInfoObject> { infoObject }, vdContainer)
    {
    }

    public CoordinatesVM(List<IInfoObject> infoObjects, IVdContainer vdContainer)
    {
        _infoObjects = infoObjects;
        _vdContainer = vdContainer;
    }

    public event EventHandler CoordinatesChanged;

    public event EventHandler VertexChanged;

    /// <summary>
    /// Vertex stepping is offered only for a single line or polyline.
    /// </summary>
    public bool MultiVertex => _infoObjects.Count == 1 && _infoObjects[0].MultiVertex && _infoObjects[0] is IMultiVertex;

    /// <summary>
    /// Null when the objects of a group differ on this axis, as the info panel shows mixed values.
    /// </summary>
    public double? X
    {
        get => GetCommonValue(EAxis.X);
        set => ChangeCoordinates(EAxis.X, value);
    }

    public double? Y
    {
        get => GetCommonValue(EAxis.Y);
        set => ChangeCoordinates(EAxis.Y, value);
    }

    public double? Z
    {
        get => GetCommonValue(EAxis.Z);
        set => ChangeCoordinates(EAxis.Z, value);
    }

    [RelayCommand(CanExecute = nameof(MultiVertex))]
    private void NextVertex()
    {
        ((IMultiVertex)_infoObjects[0]).NextVertex();
        OnVertexChanged();
    }

    [RelayCommand(CanExecute = nameof(MultiVertex))]
    private void PreviousVertex()
    {
        ((IMultiVertex)_infoObjects[0]).PreviousVertex();
        OnVertexChanged();
    }

    private double? GetCommonValue(EAxis axis)
    {
        var values = _infoObjects.Select(x => GetValue(x.ActualCoordinates, axis)).Distinct().ToList();
        return values.Count == 1 ? values[0] : null;
    }

    private static double GetValue(VectorDraw.Geometry.gPoint point, EAxis axis) => axis switch
    {
        EAxis.X => point.x,
        EAxis.Y => point.y,
        _ => point.z
    };

    private void ChangeCoordinates(EAxis axis, double? value)
    {
        if (value == null)
            return;
        // One undo step for the whole group, as the other info panel changes do.
        _vdContainer.UndoHistory.Undo("BEGIN");
        foreach (var infoObject in _infoObjects)
        {
            infoObject.ChangeActualCoordinates(axis, (double)value);
            infoObject.UpdateFigure();
        }
        _vdContainer.UndoHistory.Undo("END");
        OnPropertyChanged(axis.ToString());
        CoordinatesChanged?.Invoke(this, EventArgs.Empty);
    }

    private void OnVertexChanged()
    {
        // The actual coordinates follow the current vertex, so all three axes are read again.
        OnPropertyChanged(nameof(X));
        OnPropertyChanged(nameof(Y));
        OnPropertyChanged(nameof(Z));
        VertexChanged?.Invoke(this, EventArgs.Empty);
    }
}
