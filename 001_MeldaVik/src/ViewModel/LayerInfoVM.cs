/*
 * Wraps one layer of the drawing container for editing. Visibility, freeze, lock and color read
 * and write the layer object directly. Name, line type and line weight live in generated
 * properties whose change hooks copy the value to the layer. The container supplies the active
 * layer name, the existing names for the uniqueness check, line type and weight lookups, and the
 * method that adds duplicates.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using MeldaVik.Interfaces;
using MeldaVik.Model;
using MeldaVik.Utilities;
using System.Windows.Media;

namespace MeldaVik.ViewModel;

public partial class LayerInfoVM : ObservableObject
{
    private readonly IVdContainer _vdContainer;
    private readonly ILayerInfo _layerInfo;

    [ObservableProperty] private bool _active;
    [ObservableProperty] private string _name;
    [ObservableProperty] private bool _editable;
    [ObservableProperty] private LineType _lineType;
    [ObservableProperty] private LineWeight _lineWeight;

    public LayerInfoVM(ILayerInfo layerInfo, LineType lineType, LineWeight lineWeight, IVdContainer vdContainer)
    {
        _layerInfo = layerInfo;
        _vdContainer = vdContainer;
        // Set once here by comparing with the container's active layer name.
        _active = _vdContainer.GetActiveLayerName() == _layerInfo.Name;

        _name = layerInfo.Name;
        _lineType = lineType;
        _lineWeight = lineWeight;

        _editable = false;
    }

    public bool On
    {
        get => _layerInfo.On;
        set
        {
            _layerInfo.On = value;
            OnPropertyChanged(nameof(On));
        }
    }

    public bool Frozen
    {
        get => _layerInfo.Frozen;
        set
        {
            _layerInfo.Frozen = value;
            OnPropertyChanged(nameof(Frozen));
        }
    }

    public bool Lock
    {
        get => _layerInfo.Lock;
        set
        {
            _layerInfo.Lock = value;
            OnPropertyChanged(nameof(Lock));
        }
    }

    public SolidColorBrush Color
    {
        get => _layerInfo.Color;
        set
        {
            _layerInfo.Color = value;
            OnPropertyChanged(nameof(Color));
        }
    }

    /// <summary>
    /// Tries names from Tools.FindAndIncrementNumber, each built from the previous try, until the
    /// container accepts one, and returns that name. The copy gets this layer's flags, color, line
    /// type and weight. The loop has no limit and ends only when AddNewLayer returns true.
    /// </summary>
    public string Duplicate()
    {
        var newName = _layerInfo.Name;
        while (true)
        {
            var tryName = Tools.FindAndIncrementNumber(newName);
            if (_vdContainer.AddNewLayer(tryName, _layerInfo.On, _layerInfo.Frozen, _layerInfo.Lock, Tools.ConvertToSystemDrawingColor(Color), _layerInfo.LineType, _layerInfo.LineWeight))
            {
                return tryName;
            }
            newName = tryName;
        }
    }

    /// <summary>
    /// Runs after the new name is stored. A name already used by a layer is rejected: SetProperty
    /// puts back the layer's current name and raises PropertyChanged, so the edit field reverts.
    /// </summary>
    partial void OnNameChanged(string value)
    {
        if (_vdContainer.GetAllLayers().ContainsKey(value))
        {
            SetProperty(ref _name, _layerInfo.Name, nameof(Name));
        }
        else
        {
            _layerInfo.Name = value;
        }
    }

    partial void OnLineTypeChanged(LineType value)
    {
        // Looked up by name, so the layer gets the container's own line type object.
        _layerInfo.LineType = _vdContainer.GetLineType(value.Name);
    }

    partial void OnLineWeightChanged(LineWeight value)
    {
        _layerInfo.LineWeight = _vdContainer.GetLineWeight(value.OriginalValue);
    }
}
