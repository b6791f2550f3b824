using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using DalteDex;
using MeldaVik.Interfaces;
using MeldaVik.Model;
using MeldaVik.Utilities;
using MeldaVik.ViewModel.Messages;
using OBMENO_LanguageManager;
using OBMENO_Utilities;
using OBMENO_Utilities.Model;
using System.Globalization;
using System.Linq;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdPrimaries;

namespace MeldaVik.ViewModel;

/// <summary>
/// The excavation pit assistant in the info panel (view Baugrube with the pages BaugrubenSelect and BaugrubenForm).
/// It drives <see cref="IBaugrubenAssistent"/> in the order of its members: the form is chosen or drawn and set to
/// the base height, the model (workspace and slope head) is drawn from the input values; then the pit is built
/// against a picked terrain model, or without one against an estimated flat terrain (upper model, humus, slope,
/// lower and form model); then the volumes and the Messurkunde PDF, which is copied with the REB files to a folder.
/// Created by the main window only behind the licence check (<see cref="MachineSettings.CheckBaugrubeLicense"/>).
/// </summary>
public partial class BaugrubeVM : ObservableObject
{
    private readonly IBaugrubenAssistent _assistent;
    private readonly IVdContainer _vdContainer;
    /// <summary>
    /// Only while a form is drawn: the preview reads its angle on every mouse move.
    /// </summary>
    private FormDef _formDef;
    private bool _volumesCalculated;

    [ObservableProperty]
    private double _depth;

    [ObservableProperty]
    private double _baseHeight;

    [ObservableProperty]
    private double _workspace;

    [ObservableProperty]
    private double _angle;

    /// <summary>
    /// Index of the angle type box, in the order of <see cref="EAngle"/>.
    /// </summary>
    [ObservableProperty]
    private int _angleType;

    [ObservableProperty]
    private double _humusDepth;

    /// <summary>
    /// BaugrubenForm: direction of the next side in degrees, the first side from north clockwise, each further one
    /// against the side before (see <see cref="FormDef.SetAngle"/>); empty leaves it free. Kept as text and taken
    /// while typing, since the form is being drawn meanwhile.
    /// </summary>
    [ObservableProperty]
    private string _formAngle = string.Empty;

    /// <summary>
    /// BaugrubenForm: length of the next side; empty takes the clicked point.
    /// </summary>
    [ObservableProperty]
    private string _formLength = string.Empty;

    [ObservableProperty]
    private string _baustelle = string.Empty;

    [ObservableProperty]
    private string _gewerk = string.Empty;

    public BaugrubeVM(IBaugrubenAssistent assistent, IVdContainer vdContainer)
    {
        _assistent = assistent;
        _vdContainer = vdContainer;
        ObmenoLanguage = App.Current.LanguageManager;
        // The layer names carry the pit name, so it is set before anything is drawn.
        if (string.IsNullOrEmpty(_assistent.ActualBaugrube.Name))
            _assistent.ActualBaugrube.SetDefaultLayers();
        BaugrubeInfo info = _assistent.ActualBaugrube.Info;
        _depth = info.Depth;
        _baseHeight = info.BaseHeight;
        _workspace = info.Workspace;
        _angle = info.SlopeAngle?.Value ?? 0;
        _angleType = (int)(info.SlopeAngle?.Type ?? EAngle.Grad);
        _humusDepth = info.HumusDepth;
    }

    public ObmenoLanguageManager ObmenoLanguage { get; }

    public BaugrubeVolumes Volumes => _assistent.ActualBaugrube.Volumes;

    private SlopeAngle GetSlopeAngle() => new(Angle, (EAngle)AngleType);

    private static double? ParseValue(string text) =>
        double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double value) ? value : null;

    partial void OnFormAngleChanged(string value) => ApplyFormAngle();

    private void ApplyFormAngle()
    {
        if (_formDef == null)
            return;
        double? angle = ParseValue(FormAngle);
        _formDef.ApplyAngle = angle.HasValue;
        if (angle.HasValue)
            _formDef.SetAngle(angle.Value);
    }

    private void ShowMessage(int key) =>
        ObmenoWindowManager.ShowObmenoMessageBox(ObmenoLanguage.GetText(key), ObmenoLanguage.GetText(2600), EObmenoMessageBoxButton.OK,
            EObmenoMessageBoxImage.Information);

    private void UpdateCommands()
    {
        SelectFormCommand.NotifyCanExecuteChanged();
        DrawFormCommand.NotifyCanExecuteChanged();
        DrawModelCommand.NotifyCanExecuteChanged();
        DrawEstimatedBaugrubeCommand.NotifyCanExecuteChanged();
        DrawBaugrubeCommand.NotifyCanExecuteChanged();
        CalculateVolumesCommand.NotifyCanExecuteChanged();
        CreateProtocolCommand.NotifyCanExecuteChanged();
        DeleteCommand.NotifyCanExecuteChanged();
    }

    #region Form

    private bool CanDefineForm() => !_assistent.FormDefined;

    /// <summary>
    /// BaugrubenSelect: a closed polyline or a circle of the drawing becomes the form.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanDefineForm))]
    private void SelectForm()
    {
        if (_vdContainer.SelectFigure(out vdFigure figure, new TypeSpecification(typeof(vdPolyline), typeof(vdCircle)),
                ObmenoLanguage.GetText(2607), ObmenoLanguage.GetText(2608)))
            SetForm(figure);
    }

    /// <summary>
    /// BaugrubenForm: the corners are clicked until the user cancels; an entered angle or length fixes the next side.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanDefineForm))]
    private void DrawForm()
    {
        if (!_vdContainer.GetUserPoint(out gPoint startPoint, ObmenoLanguage.GetText(2612)))
            return;
        _formDef = new FormDef { RefPoint = startPoint, RelativeAngle = true };
        _vdContainer.RegisterOnFormDraw(_formDef, _assistent.ActualBaugrube.Layers.Model);
        ApplyFormAngle();
        while (_vdContainer.GetUserPoint(out gPoint point, ObmenoLanguage.GetText(2613)))
        {
            gPoint lastPoint = _formDef.Polyline.VertexList[^1].VertexPoint;
            double? length = ParseValue(FormLength);
            if (length.HasValue)
                point = _vdContainer.FindPointOnLine(lastPoint, length.Value,
                    _formDef.ApplyAngle ? _formDef.Angle : Math.Atan2(point.y - lastPoint.y, point.x - lastPoint.x));
            else if (_formDef.ApplyAngle)
                point = _vdContainer.FindPointOnLine(lastPoint, point, _formDef.Angle);
            VdTools.AppendPointToPolyline(_formDef.Polyline, true, point);
            // A relative angle refers to the side just drawn.
            ApplyFormAngle();
        }
        _vdContainer.DeregisterOnFormDraw();
        vdPolyline polyline = _formDef.Polyline;
        _formDef = null;
        if (!SetForm(polyline))
            _vdContainer.DeleteFigure(polyline);
    }

    /// <summary>
    /// The form is set to the base height and the model drawn from the values entered so far.
    /// </summary>
    private bool SetForm(vdFigure figure)
    {
        if (!_assistent.SetInitForm(figure))
        {
            ShowMessage(2609);
            return false;
        }
        _assistent.DrawGrubenForm(BaseHeight);
        _assistent.DrawModel(Workspace, GetSlopeAngle(), Depth);
        UpdateCommands();
        return true;
    }

    #endregion Form

    #region Model and pit

    private bool CanDrawModel() => _assistent.FormDefined;

    /// <summary>
    /// Draws the model again from the current values; a pit built before is deleted with it.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanDrawModel))]
    private void DrawModel()
    {
        if (_assistent.BaugrubeCompleted)
            _assistent.RedrawModel(Workspace, GetSlopeAngle(), Depth, BaseHeight);
        else
        {
            _assistent.UpdateGrubenForm(BaseHeight);
            _assistent.DrawModel(Workspace, GetSlopeAngle(), Depth);
        }
        _volumesCalculated = false;
        UpdateCommands();
    }

    /// <summary>
    /// The model must be complete (workspace, slope angle and depth entered) before a pit is built on it.
    /// </summary>
    private bool PrepareModel()
    {
        DrawModel();
        if (_assistent.ModelCompleted)
            return true;
        ShowMessage(2632);
        return false;
    }

    /// <summary>
    /// Without a terrain model: the pit against a flat terrain at the top of the slope head.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanDrawModel))]
    private void DrawEstimatedBaugrube()
    {
        if (!PrepareModel())
            return;
        _assistent.DrawEstimatedBaugrube(Depth, GetSlopeAngle(), HumusDepth);
        Depth = _assistent.ActualBaugrube.Info.Depth;
        UpdateCommands();
    }

    /// <summary>
    /// With a terrain model picked in the drawing: it must cover the whole workspace above the floor, and the humus
    /// must fit between terrain and floor.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanDrawModel))]
    private void DrawBaugrube()
    {
        IDGMWrapper dgmWrapper = PickDgm();
        if (dgmWrapper == null || !PrepareModel())
            return;
        bool? covered = _assistent.IsBaugrubeCovered(dgmWrapper);
        if (covered != true)
        {
            ShowMessage(covered == null ? 2618 : 2619);
            return;
        }
        if (!_assistent.CheckHumusDepth(dgmWrapper, HumusDepth))
        {
            ShowMessage(2620);
            return;
        }
        _assistent.DrawBaugrube(dgmWrapper, GetSlopeAngle(), HumusDepth);
        Depth = _assistent.ActualBaugrube.Info.Depth;
        UpdateCommands();
    }

    /// <summary>
    /// The terrain model is the one whose figure the user picks (its name is the first XProperty of its entities).
    /// </summary>
    private IDGMWrapper PickDgm()
    {
        if (!_vdContainer.SelectFigure(out vdFigure figure, ObmenoLanguage.GetText(2616)))
            return null;
        var dgmWrapper = new DGMWrapper(_vdContainer.Document, Paths.TempDirPath);
        string name = figure.XProperties != null && figure.XProperties.Count > 0 ? figure.XProperties[0].PropValue as string : null;
        if (name != null && dgmWrapper.CheckIfDgmExists(name) && dgmWrapper.LoadFromDrawing(name))
            return dgmWrapper;
        ShowMessage(2633);
        return null;
    }

    /// <summary>
    /// Deletes the pit, the model and the form, so a new form can be chosen.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanDrawModel))]
    private void Delete()
    {
        _assistent.DeleteBaugrube();
        _assistent.DeleteModel();
        _assistent.DeleteInitForm();
        _vdContainer.Redraw(true);
        _volumesCalculated = false;
        UpdateCommands();
    }

    #endregion Model and pit

    #region Results

    private bool CanCalculateVolumes() => _assistent.BaugrubeCompleted;

    [RelayCommand(CanExecute = nameof(CanCalculateVolumes))]
    private void CalculateVolumes()
    {
        _volumesCalculated = _assistent.CalculateVolumes();
        OnPropertyChanged(nameof(Volumes));
        UpdateCommands();
    }

    private bool CanCreateProtocol() => _volumesCalculated && _assistent.BaugrubeCompleted;

    /// <summary>
    /// Writes the Messurkunde (PDF and DXF) and copies it with the models and the REB files to a folder the user
    /// chooses; then the assistant is done with this pit.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanCreateProtocol))]
    private void CreateProtocol()
    {
        if (!_assistent.CreatePDFProtocol(Baustelle, Gewerk))
        {
            ShowMessage(2630);
            return;
        }
        string dir = Explorer.OpenFolderDialog(string.Empty);
        if (string.IsNullOrEmpty(dir))
            return;
        if (!_assistent.CopyPDFProtocol(dir) || !_assistent.CopyREB22Files(dir))
        {
            ShowMessage(2631);
            return;
        }
        WeakReferenceMessenger.Default.Send(new BaugrubeActionCompletedMessage(true));
    }

    /// <summary>
    /// Leaves the pit as it is; the assistant opens on it again.
    /// </summary>
    [RelayCommand]
    private void Close() => WeakReferenceMessenger.Default.Send(new BaugrubeActionCompletedMessage(false));

    #endregion Results
}
