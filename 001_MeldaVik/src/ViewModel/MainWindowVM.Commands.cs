using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using MeldaVik.Interfaces;
using MeldaVik.Model;
using MeldaVik.Utilities;
using MeldaVik.View;
using MeldaVik.ViewModel.Messages;
using obmeno.PaL;
using System.Collections.Generic;
using System.Linq;
using VectorDraw.Geometry;
using VectorDraw.Actions;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdPrimaries;

namespace MeldaVik.ViewModel;

/// <summary>
/// One command per menu item and button of the main window. Menu commands take the menu item as parameter and
/// register themselves with the <see cref="Utilities.CommandManager"/>, so the last one can be repeated.
/// </summary>
public partial class MainWindowVM
{
    #region Helpers

    /// <summary>
    /// Stores the command for repetition and tells an open help window which page belongs to it.
    /// </summary>
    private void Register(IRelayCommand<object> command, object parameter, HelpAction? helpAction)
    {
        Utilities.CommandManager.Instance.Register(command, parameter, SwitchToSelection);
        if (helpAction.HasValue)
            WeakReferenceMessenger.Default.Send(new HelpActionChangedMessage(helpAction.Value));
    }

    /// <summary>
    /// Before a repeated command starts, a still running CAD action is cancelled, so the drawing is back in
    /// selection.
    /// </summary>
    private void SwitchToSelection()
    {
        if (_vdContainer.IsActionActive)
            _vdContainer.Cancel(false);
    }

    /// <summary>
    /// A number typed on the CAD command line.
    /// </summary>
    private bool GetUserDouble(out double value) =>
        _vdContainer.Document.ActionUtility.getUserDouble(out value) == StatusCode.Success;

    /// <summary>
    /// The user picks a figure of a terrain model; its name is the first XProperty of the DGM entities.
    /// </summary>
    private string PickDgmName()
    {
        if (!_vdContainer.SelectFigure(out vdFigure figure, string.Empty))
            return null;
        string name = figure.XProperties != null && figure.XProperties.Count > 0 ? figure.XProperties[0].PropValue as string : null;
        return _dgmWrapper.FindDGMsInDrawing().Any(x => x.Name == name) ? name : null;
    }

    /// <summary>
    /// Loads the picked terrain model from the drawing into a new wrapper, also the one just built: only the load
    /// marks its drawn mesh as the one a redraw replaces.
    /// </summary>
    private bool LoadPickedDgm()
    {
        string name = PickDgmName();
        if (name == null)
            return false;
        _dgmWrapper = new DGMWrapper(_vdContainer.Document, Paths.TempDirPath);
        return _dgmWrapper.LoadFromDrawing(name);
    }

    #endregion Helpers

    #region File

    /// <summary>
    /// MenuItemHistory: one entry per recent file.
    /// </summary>
    [RelayCommand]
    private void OpenRecent(string filePath) => OpenFile(filePath);

    #endregion File

    #region Draw

    /// <summary>
    /// PointIcon (no parameter: the default symbol), CrossPointIcon … SquarePointIcon and UserPointIcon (the
    /// symbol's button key, the first colour or the first user symbol). No symbol under the key, no point.
    /// </summary>
    [RelayCommand]
    private void InsertPoint(object parameter)
    {
        Register(InsertPointCommand, parameter, HelpAction.DrawPoint);
        CL_obmenoPointSymbol symbol = App.Current.PointSymbolCollection.GetSymbolByButton(parameter as string ?? InitStyle.DefaultPointSymbolKey);
        if (symbol != null)
            _vdContainer.InsertPoint(symbol, string.Empty);
    }

    [RelayCommand]
    private void DrawPolyline(object parameter)
    {
        Register(DrawPolylineCommand, parameter, HelpAction.DrawPolyline);
        _vdContainer.DrawPolyline();
    }

    /// <summary>
    /// OffsetIcon: figure, distance (command line) and side.
    /// </summary>
    [RelayCommand]
    private void DrawOffset(object parameter)
    {
        Register(DrawOffsetCommand, parameter, HelpAction.DrawOffset);
        var offsetDef = new OffsetDef();
        if (!_vdContainer.SelectFigure(out offsetDef.Figure, offsetDef.Specification, string.Empty, string.Empty))
            return;
        if (!GetUserDouble(out offsetDef.HorizontalOffset))
            return;
        if (!_vdContainer.GetUserPoint(out offsetDef.SidePoint, string.Empty))
            return;
        _vdContainer.DrawOffset(offsetDef);
    }

    /// <summary>
    /// ArcIcon: three picks; with help mode on, the help tip in the info panel follows the picks.
    /// </summary>
    [RelayCommand]
    private void DrawArc(object parameter)
    {
        Register(DrawArcCommand, parameter, HelpAction.DrawArc);
        Action<string> helpAction = null;
        if (App.Current.Settings.HelpModeEnabled)
        {
            var helpTipsVm = new HelpTipsVM(HelpAction.DrawArc);
            ObjectInfo = helpTipsVm;
            helpAction = helpTipsVm.ChangeTip;
        }
        _vdContainer.DrawArc(null, ObmenoLanguage.GetText(185), ObmenoLanguage.GetText(189), ObmenoLanguage.GetText(187), helpAction);
        if (helpAction != null)
            ObjectInfo = null;
    }

    /// <summary>
    /// TextIcon: the text (command line), its position and a second point for the direction, with preview.
    /// </summary>
    [RelayCommand]
    private void DrawText(object parameter)
    {
        Register(DrawTextCommand, parameter, HelpAction.DrawText);
        var textDef = new TextDef { Text = _vdContainer.Document.ActionUtility.getUserString() };
        if (string.IsNullOrEmpty(textDef.Text) || !_vdContainer.GetUserPoint(out textDef.Position, string.Empty))
            return;
        _vdContainer.RegisterOnTextDraw(textDef);
        bool picked = _vdContainer.GetUserPoint(out textDef.EndPoint, string.Empty);
        _vdContainer.DeregisterOnTextDraw();
        if (picked)
        {
            textDef.Rotation = textDef.Position.GetAngle(textDef.EndPoint);
            _vdContainer.DrawText(textDef);
        }
        else if (textDef.TextFigure != null)
            // The preview already added the text; a cancelled direction removes it again.
            _vdContainer.DeleteFigure(textDef.TextFigure);
    }

    #endregion Draw

    #region Calculate

    /// <summary>
    /// MeasureIcon: the distance window, then the two picks.
    /// </summary>
    [RelayCommand]
    private void Measure(object parameter)
    {
        Register(MeasureCommand, parameter, HelpAction.Distance);
        var distanceVm = new DistanceVM(_vdContainer);
        new Distance(distanceVm).Show();
        distanceVm.Measure();
    }

    /// <summary>
    /// AreaIcon: the area window, then the selection.
    /// </summary>
    [RelayCommand]
    private void CalculateArea(object parameter)
    {
        Register(CalculateAreaCommand, parameter, HelpAction.Area);
        var areaVm = new AreaVM(_vdContainer);
        new Area(areaVm).Show();
        areaVm.Calculate();
    }

    /// <summary>
    /// VolumeIcon: the planned and the actual terrain model are picked in the drawing, the volumes calculated and
    /// the PDF protocol shown; the preview's Ok saves it (<see cref="SaveProtocolMessage"/>).
    /// </summary>
    [RelayCommand]
    private void Volume(object parameter)
    {
        Register(VolumeCommand, parameter, HelpAction.OBMENO_Volume);
        string plannedName = PickDgmName();
        if (plannedName == null)
            return;
        string actualName = PickDgmName();
        if (actualName == null)
            return;
        _volumenAssistent.CalculateVolumes(plannedName, actualName);
        _volumenAssistent.GridZoom();
        if (_volumenAssistent.CreatePDFProtocol())
            new ProtocolPreview().ShowDialog();
    }

    /// <summary>
    /// GeoRefIcon: the geo-referencing dialog marks reference points in a plan and returns it as block; then the
    /// block is placed here, each of its reference points is assigned its point in this drawing (a cancelled pick
    /// skips the point), and the block is moved by a Helmert transformation over the assigned pairs.
    /// </summary>
    [RelayCommand]
    private void GeoReference(object parameter)
    {
        Register(GeoReferenceCommand, parameter, HelpAction.Georeferencing);
        _geoRefBlock = null;
        new GeoReferencing().ShowDialog();
        if (_geoRefBlock != null)
            CalculateGeoRef(_geoRefBlock);
        _geoRefBlock = null;
    }

    private void CalculateGeoRef(vdBlock block)
    {
        _vdContainer.RemoveBlock(block.Name);
        _vdContainer.CloneAndAddBlock(block);
        vdInsert insert = _vdContainer.InsertBlock(block.Name, 1.0);
        if (insert == null)
            return;
        List<RefPoint> refPoints = _vdContainer.GetRefPointsFromLayerWithinBlock(insert, InitStyle.RefPointsLayer);

        _vdContainer.AddReferenceSymbol(InitStyle.RefPointsLayer);
        double textHeight = _vdContainer.GetMaxDimension() / 50.0;
        var targetPoints = new List<RefPoint>();
        foreach (RefPoint refPoint in refPoints)
        {
            var targetPoint = new RefPoint(refPoint.Name);
            if (_vdContainer.GetUserPoint(out targetPoint.InsertionPoint, refPoint.Name))
                targetPoint.Handle = _vdContainer.InsertReferencePoint(targetPoint.Name, targetPoint.InsertionPoint, InitStyle.RefPointsLayer, textHeight);
            targetPoints.Add(targetPoint);
        }

        // The fit needs two assigned pairs, as the dialog's Ok (origin plus two points); with fewer the plan is taken
        // out again.
        if (targetPoints.Count(x => x.Handle != null) > 1)
        {
            var identicalPoints = Tools.GetIdenticalPoints(refPoints, targetPoints);
            var helmert = new Helmert2D(identicalPoints.Item1, identicalPoints.Item2);
            double[] newInsertionPoint = helmert.Calculate(insert.InsertionPoint.x, insert.InsertionPoint.y);
            _vdContainer.TransformBlock(insert, helmert.Scale, helmert.Rotation, helmert.X0, helmert.Y0, newInsertionPoint[0], newInsertionPoint[1]);
            foreach (var deviation in Tools.GetDeviations(targetPoints, helmert.DevX, helmert.DevY))
                _vdContainer.Prompt($"{deviation.Name}: {deviation.X:0.000} {deviation.Y:0.000}");
            _vdContainer.ExplodeBlock(insert);
        }
        else
            _vdContainer.DeleteFigure(insert);

        // The assigned points were only markers for the calculation.
        foreach (RefPoint targetPoint in targetPoints.Where(x => x.Handle != null))
            _vdContainer.DeleteFigure(targetPoint.Handle);
    }

    #endregion Calculate

    #region DGM

    /// <summary>
    /// MeshIcon: the input objects and, optionally, the border edge are selected; the new model gets a date name.
    /// </summary>
    [RelayCommand]
    private void BuildDgm(object parameter)
    {
        Register(BuildDgmCommand, parameter, HelpAction.DGMBuild);
        var dgmInfo = new DgmInfo { Name = string.Empty, MeshColor = _vdContainer.ActivePenColor };
        if (!_vdContainer.SelectEntities(out dgmInfo.Selection, dgmInfo.DgmInputObjects, "USER", string.Empty, string.Empty))
            return;
        if (_vdContainer.SelectFigure(out vdFigure borderEdge, dgmInfo.BorderEdgeSpec, string.Empty, string.Empty))
            dgmInfo.BorderEdge = borderEdge;
        _dgmWrapper = new DGMWrapper(_vdContainer.Document, Paths.TempDirPath);
        _dgmWrapper.CreateAndSaveDGM(dgmInfo, Paths.TempDirPath);
    }

    /// <summary>
    /// TriangleIcon: pairs of neighbouring triangles are picked and swapped at once; the model is redrawn after a swap.
    /// </summary>
    [RelayCommand]
    private void ChangeTriangles(object parameter)
    {
        Register(ChangeTrianglesCommand, parameter, HelpAction.DGMChangeTriangles);
        if (LoadPickedDgm())
            _dgmWrapper.ChangeTriangles(true, true, false, string.Empty, string.Empty, string.Empty);
    }

    /// <summary>
    /// DeleteTriangleIcon: triangles picked by a point or crossed by a line ("L") are deleted at once and the drawn
    /// mesh is replaced.
    /// </summary>
    [RelayCommand]
    private void RemoveTriangles(object parameter)
    {
        Register(RemoveTrianglesCommand, parameter, HelpAction.DGMRemoveTriangles);
        if (LoadPickedDgm())
            _dgmWrapper.RemoveTriangles(true, true, true, EDeleteTriangles.ByPointOrLine, string.Empty, string.Empty, string.Empty);
    }

    /// <summary>
    /// ContourLinesIcon: the interval is typed on the command line; the lines take the active colour.
    /// </summary>
    [RelayCommand]
    private void ContourLines(object parameter)
    {
        Register(ContourLinesCommand, parameter, HelpAction.DGMContourLines);
        if (LoadPickedDgm() && GetUserDouble(out double interval) && interval > 0)
            _dgmWrapper.CreateContourLines(_vdContainer.ActivePenColor, interval);
    }

    /// <summary>
    /// OffsetDgmIcon: the vertical offset is typed on the command line.
    /// </summary>
    [RelayCommand]
    private void OffsetDgm(object parameter)
    {
        Register(OffsetDgmCommand, parameter, HelpAction.DGMOffset);
        if (LoadPickedDgm() && GetUserDouble(out double verticalOffset))
            _dgmWrapper.Offset(verticalOffset);
    }

    /// <summary>
    /// UCS_Icon: name (command line), origin and a point on the new X axis.
    /// </summary>
    [RelayCommand]
    private void AddUcs(object parameter)
    {
        Register(AddUcsCommand, parameter, null);
        string name = _vdContainer.Document.ActionUtility.getUserString();
        if (string.IsNullOrEmpty(name)
            || !_vdContainer.GetUserPoint(out gPoint origin, string.Empty)
            || !_vdContainer.GetUserPoint(out gPoint second, string.Empty))
            return;
        _vdContainer.AddNewUCS(name, origin, second);
    }

    [RelayCommand]
    private void Crop(object parameter)
    {
        Register(CropCommand, parameter, HelpAction.ViewCrop);
        gPoints points = _vdContainer.GetUserWindowPoints(string.Empty);
        if (points != null && points.Count > 0)
            _vdContainer.Crop(points);
    }

    /// <summary>
    /// OutlierIcon: the separate groups of objects are framed, then the part to keep is cropped.
    /// </summary>
    [RelayCommand]
    private void Outlier(object parameter)
    {
        Register(OutlierCommand, parameter, HelpAction.ViewCropAnalyse);
        _vdContainer.RegisterOnBoxes(_vdContainer.AnalyseDrawing());
        _vdContainer.ExtendedZoom();
        gPoints points = _vdContainer.GetUserWindowPoints(string.Empty);
        _vdContainer.DeregisterOnBoxes();
        if (points != null && points.Count > 0)
            _vdContainer.Crop(points);
    }

    #endregion DGM

    #region Tools

    [RelayCommand]
    private void SelectSimilar(object parameter)
    {
        Register(SelectSimilarCommand, parameter, HelpAction.ViewSelectSimilar);
        if (_vdContainer.SelectFigure(out vdFigure figure, string.Empty))
            _vdContainer.SelectSimilar(new SimilarDef { Figure = figure });
    }

    /// <summary>
    /// CopyPropertiesIcon: the reference figure, then the figures that take over its layer, colour and stroke.
    /// </summary>
    [RelayCommand]
    private void CopyProperties(object parameter)
    {
        Register(CopyPropertiesCommand, parameter, HelpAction.ViewCopyProperties);
        if (!_vdContainer.SelectFigure(out vdFigure refFigure, string.Empty))
            return;
        var refSelection = new vdSelection();
        refSelection.AddItem(refFigure, true, vdSelection.AddItemCheck.Nochecking);
        IInfoObject refObject = Tools.MergeLists(_vdContainer.CreateInfoObjectsDictionary(refSelection).Values.ToList()).FirstOrDefault();
        if (refObject == null || !_vdContainer.SelectEntities(out vdSelection selection, "USER", string.Empty))
            return;
        var objects = Tools.MergeLists(_vdContainer.CreateInfoObjectsDictionary(selection).Values.ToList());
        _vdContainer.CopyProperties(refObject, objects, true, true, true);
    }

    /// <summary>
    /// Move, rotate, scale, copy, explode and draw order work on the grip selection; the points are picked.
    /// </summary>
    [RelayCommand]
    private void Move(object parameter)
    {
        Register(MoveCommand, parameter, HelpAction.Tools);
        _vdContainer.Move(null, null, null);
    }

    [RelayCommand]
    private void Rotate(object parameter)
    {
        Register(RotateCommand, parameter, HelpAction.Tools);
        _vdContainer.Rotate(null, null, null);
    }

    [RelayCommand]
    private void Scale(object parameter)
    {
        Register(ScaleCommand, parameter, HelpAction.Tools);
        _vdContainer.Scale(null, null, null);
    }

    [RelayCommand]
    private void Copy(object parameter)
    {
        Register(CopyCommand, parameter, HelpAction.Tools);
        _vdContainer.Copy(null, null, null);
    }

    [RelayCommand]
    private void Explode(object parameter)
    {
        Register(ExplodeCommand, parameter, HelpAction.Tools);
        _vdContainer.Explode(null);
    }

    [RelayCommand]
    private void SendToFront(object parameter)
    {
        Register(SendToFrontCommand, parameter, HelpAction.Tools);
        _vdContainer.ChangeOrder(null, false);
    }

    [RelayCommand]
    private void SendToBack(object parameter)
    {
        Register(SendToBackCommand, parameter, HelpAction.Tools);
        _vdContainer.ChangeOrder(null, true);
    }

    /// <summary>
    /// Trim and extend: the grip selection gives the edges, the picked figure is cut or extended.
    /// </summary>
    [RelayCommand]
    private void Trim(object parameter)
    {
        Register(TrimCommand, parameter, HelpAction.Tools);
        if (_vdContainer.SelectFigure(out vdFigure figure, string.Empty))
            _vdContainer.Trim(null, figure);
    }

    [RelayCommand]
    private void Extend(object parameter)
    {
        Register(ExtendCommand, parameter, HelpAction.Tools);
        if (_vdContainer.SelectFigure(out vdFigure figure, string.Empty))
            _vdContainer.Extend(null, figure);
    }

    [RelayCommand]
    private void Break(object parameter)
    {
        Register(BreakCommand, parameter, HelpAction.Tools);
        if (_vdContainer.SelectFigure(out vdFigure figure, string.Empty)
            && _vdContainer.GetUserPoint(out gPoint first, string.Empty)
            && _vdContainer.GetUserPoint(out gPoint second, string.Empty))
            _vdContainer.Break(figure, first, second);
    }

    [RelayCommand]
    private void AppendVertex(object parameter)
    {
        Register(AppendVertexCommand, parameter, HelpAction.Tools);
        _vdContainer.AppendVertex(null, null, null, string.Empty, string.Empty, string.Empty, string.Empty);
    }

    [RelayCommand]
    private void ConnectPolylines(object parameter)
    {
        Register(ConnectPolylinesCommand, parameter, HelpAction.Tools);
        _vdContainer.ConnectPolylines(null, null, null, null, string.Empty, string.Empty, string.Empty, string.Empty);
    }

    /// <summary>
    /// AddPointIcon and RemovePointIcon follow AppendVertex and Connect as in <see cref="ITools"/>: they insert or
    /// remove a polyline vertex.
    /// </summary>
    [RelayCommand]
    private void InsertVertex(object parameter)
    {
        Register(InsertVertexCommand, parameter, HelpAction.Tools);
        _vdContainer.InsertVertex(null, string.Empty, string.Empty, string.Empty, string.Empty);
    }

    [RelayCommand]
    private void RemoveVertex(object parameter)
    {
        Register(RemoveVertexCommand, parameter, HelpAction.Tools);
        _vdContainer.RemoveVertex(null, string.Empty, string.Empty, string.Empty);
    }

    [RelayCommand]
    private void Delete(object parameter)
    {
        Register(DeleteCommand, parameter, HelpAction.Tools);
        _vdContainer.DeleteSelection(null);
    }

    #endregion Tools

    #region Buttons

    [RelayCommand]
    private void ShowHelp() => new Help().Show();

    [RelayCommand]
    private void ShowSettings() => new View.Settings(new SettingsVM(_vdContainer)).ShowDialog();

    private bool CanUndo() => _vdContainer != null && _vdContainer.UndoHistory.CanUndo;

    /// <summary>
    /// BtnPrevious: one step back in the drawing's history.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanUndo))]
    private void Undo() => _vdContainer.UndoHistory.Undo(string.Empty);

    private bool CanRedo() => _vdContainer != null && _vdContainer.UndoHistory.CanRedo;

    /// <summary>
    /// BtnNext: one step forward in the drawing's history.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanRedo))]
    private void Redo() => _vdContainer.UndoHistory.Redo();

    [RelayCommand]
    private void ShowLayerManager()
    {
        WeakReferenceMessenger.Default.Send(new HelpActionChangedMessage(HelpAction.LayerManager));
        new LayerManager(new LayerManagerVM(_vdContainer, App.Current.Settings.TouchModeEnabled)).ShowDialog();
    }

    [RelayCommand]
    private void ShowOsnapMode()
    {
        WeakReferenceMessenger.Default.Send(new HelpActionChangedMessage(HelpAction.OsnapMode));
        new View.OsnapMode(new OsnapModeVM(_vdContainer)).ShowDialog();
    }

    /// <summary>
    /// BtnSelectionMode: on, a new pick adds to the grip selection instead of replacing it.
    /// </summary>
    [RelayCommand]
    private void SelectionMode(bool? isChecked) => _vdContainer.MultiSelection = isChecked == true;

    [RelayCommand]
    private void TopView() => _vdContainer.View3D("VTOP");

    /// <summary>
    /// BtnOrbit: shows the view cube for turning the view in 3D.
    /// </summary>
    [RelayCommand]
    private void Orbit(bool? isChecked)
    {
        WeakReferenceMessenger.Default.Send(new HelpActionChangedMessage(HelpAction.View3DControl));
        _vdContainer.CubeVisible = isChecked == true;
    }

    [RelayCommand]
    private void ExtendedZoom() => _vdContainer.ExtendedZoom();

    /// <summary>
    /// BtnPan: pans until the user ends it, then the toggle goes off again.
    /// </summary>
    [RelayCommand]
    private void Pan()
    {
        if (IsPanActive)
            _vdContainer.GetUserPan();
        IsPanActive = false;
    }

    [RelayCommand]
    private void ZoomPlus() => _vdContainer.ZoomPlus();

    [RelayCommand]
    private void ZoomMinus() => _vdContainer.ZoomMinus();

    #endregion Buttons
}
