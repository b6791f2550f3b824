using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using DalteDex;
using DalteDex.Utilities;
using MeldaVik.Interfaces;
using MeldaVik.Model;
using MeldaVik.Utilities;
using MeldaVik.View;
using MeldaVik.ViewModel.Messages;
using obmeno.PaL;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VectorDraw.Geometry;
using VectorDraw.Actions;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdPrimaries;

namespace MeldaVik.ViewModel;

/// <summary>
/// The commands of the main window's menu items and buttons. Menu commands other than the File menu's take the menu
/// item as parameter and register themselves with the <see cref="Utilities.CommandManager"/>, so the last one can be
/// repeated.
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
    /// A number typed on the CAD command line after the prompt.
    /// </summary>
    private bool GetUserDouble(string prompt, out double value)
    {
        _vdContainer.Document.Prompt(prompt);
        bool typed = _vdContainer.Document.ActionUtility.getUserDouble(out value) == StatusCode.Success;
        _vdContainer.Document.Prompt(null);
        return typed;
    }

    /// <summary>
    /// A text typed on the CAD command line after the prompt.
    /// </summary>
    private string GetUserString(string prompt)
    {
        _vdContainer.Document.Prompt(prompt);
        string text = _vdContainer.Document.ActionUtility.getUserString();
        _vdContainer.Document.Prompt(null);
        return text;
    }

    /// <summary>
    /// The user picks a figure of a terrain model; its name is the first XProperty of the DGM entities.
    /// </summary>
    private string PickDgmName(string prompt)
    {
        if (!_vdContainer.SelectFigure(out vdFigure figure, prompt))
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
        string name = PickDgmName(ObmenoLanguage.GetText(2060));
        if (name == null)
            return false;
        _dgmWrapper = new DGMWrapper(_vdContainer.Document, Paths.TempDirPath);
        return _dgmWrapper.LoadFromDrawing(name);
    }

    /// <summary>
    /// Plan formats of the file dialogs, with DWG where the converter is installed.
    /// </summary>
    private static string PlanFilter(string filter, string filterDwg) =>
        App.Current.MachineSettings.DwgFormat ? filterDwg : filter;

    /// <summary>
    /// A model read from a file takes the given name, or a date name when the drawing holds a model of that name.
    /// </summary>
    private DgmInfo LoadedDgmInfo(string name) => new()
    {
        Name = _dgmWrapper.CheckIfDgmExists(name) ? string.Empty : name,
        MeshColor = _vdContainer.ActivePenColor
    };

    #endregion Helpers

    #region File

    /// <summary>
    /// MenuItemHistory: one entry per recent file.
    /// </summary>
    [RelayCommand]
    private void OpenRecent(string filePath) => OpenFile(filePath);

    [RelayCommand]
    private void NewFile()
    {
        _vdContainer.NewDocument();
        // The sets' figures went with the old drawing.
        _palManager.Clear();
        RenewBaugrubenAssistent();
        ClearInfoPanel();
        UpdateTitle();
    }

    [RelayCommand]
    private void Open()
    {
        string filePath = Explorer.OpenFileDialog(ObmenoLanguage.GetText(70) + "...",
            PlanFilter(Filters.OpenFile, Filters.OpenFileDWG));
        if (filePath != string.Empty)
            OpenFile(filePath);
    }

    /// <summary>
    /// Save under a name and format the user chooses; a drawing format goes to the recent files.
    /// </summary>
    [RelayCommand]
    private void Save()
    {
        var fileInfo = Explorer.SaveFileDialog(ObmenoLanguage.GetText(1060) + "...", Path.GetFileName(_vdContainer.FilePath),
            PlanFilter(Filters.SaveFile, Filters.SaveFileDWG));
        if (fileInfo.Path == string.Empty)
            return;
        if (RunFileJob(() => _vdContainer.SaveDocument(fileInfo), fileInfo.Path, ObmenoLanguage.GetText(14) + " " +
            ObmenoLanguage.GetText(1060).ToLower(), ObmenoLanguage.GetText(1060), 2054) && IsDrawingFile(fileInfo.Path))
            App.Current.Settings.AddToFilesHistory(fileInfo.Path);
        UpdateTitle();
    }

    /// <summary>
    /// The plan's objects are copied into this drawing as one undo step.
    /// </summary>
    [RelayCommand]
    private void ImportPlan()
    {
        WeakReferenceMessenger.Default.Send(new HelpActionChangedMessage(HelpAction.ImportPlan));
        string title = ObmenoLanguage.GetText(2002);
        string filePath = Explorer.OpenFileDialog(title + "...", PlanFilter(Filters.OpenFile, Filters.OpenFileDWG));
        if (filePath != string.Empty)
            RunFileJob(() => _vdContainer.ImportPlan(filePath), filePath, title, title, 2055);
    }

    /// <summary>
    /// The image is placed by its insertion point and size, picked in the drawing; no progress window covers them.
    /// </summary>
    [RelayCommand]
    private void ImportImage()
    {
        WeakReferenceMessenger.Default.Send(new HelpActionChangedMessage(HelpAction.ImportImage));
        string filePath = Explorer.OpenFileDialog(ObmenoLanguage.GetText(2003) + "...", Filters.ImportImage);
        if (filePath != string.Empty)
            _vdContainer.ImportImage(filePath, ObmenoLanguage.GetText(2104), ObmenoLanguage.GetText(2105));
    }

    /// <summary>
    /// The model is drawn under the file's name; each further polyface layer of a DXF file becomes a model of its own
    /// named after the file and the layer.
    /// </summary>
    [RelayCommand]
    private void ImportDgm()
    {
        WeakReferenceMessenger.Default.Send(new HelpActionChangedMessage(HelpAction.ImportDGM));
        string filePath = Explorer.OpenFileDialog(ObmenoLanguage.GetText(2004) + "...", Filters.ImportDGM);
        if (filePath == string.Empty)
            return;
        string name = Path.GetFileNameWithoutExtension(filePath);
        _dgmWrapper = new DGMWrapper(_vdContainer.Document, Paths.TempDirPath);
        string title = ObmenoLanguage.GetText(2004);
        if (!RunFileJob(() => _dgmWrapper.LoadFromFile(filePath), filePath, title, title, 2055))
            return;
        _dgmWrapper.CreateLoadedDgm(LoadedDgmInfo(name));
        foreach (string polyface in _dgmWrapper.FoundPolyfaces.Skip(1).ToList())
        {
            _dgmWrapper = new DGMWrapper(_vdContainer.Document, Paths.TempDirPath);
            if (_dgmWrapper.LoadPolyfaceFromDxfFile(filePath, polyface))
                _dgmWrapper.CreateLoadedDgm(LoadedDgmInfo(name + "_" + polyface));
        }
    }

    /// <summary>
    /// All, the visible or the selected objects go to a new file.
    /// </summary>
    [RelayCommand]
    private void ExportPlan(EExpSelection expSelection)
    {
        WeakReferenceMessenger.Default.Send(new HelpActionChangedMessage(HelpAction.ExportPlan));
        string title = ObmenoLanguage.GetText(2005);
        var fileInfo = Explorer.SaveFileDialog(title + "...", Path.GetFileName(_vdContainer.FilePath),
            PlanFilter(Filters.SaveFile, Filters.SaveFileDWG));
        if (fileInfo.Path != string.Empty)
            RunFileJob(() => _vdContainer.ExportPlan(fileInfo, expSelection), fileInfo.Path, title, title, 2056);
    }

    /// <summary>
    /// The model picked in the drawing is written in the chosen format (DG1, DXF, LandXML, REB).
    /// </summary>
    [RelayCommand]
    private void ExportDgm()
    {
        WeakReferenceMessenger.Default.Send(new HelpActionChangedMessage(HelpAction.ExportDGM));
        string name = PickDgmName(ObmenoLanguage.GetText(2060));
        if (name == null)
            return;
        _dgmWrapper = new DGMWrapper(_vdContainer.Document, Paths.TempDirPath);
        if (!_dgmWrapper.LoadFromDrawing(name))
            return;
        string title = ObmenoLanguage.GetText(2006);
        var fileInfo = Explorer.SaveFileDialog(title + "...", name, Filters.ExportDGM);
        if (fileInfo.Path != string.Empty)
            RunFileJob(() => _dgmWrapper.ExportToFile(fileInfo.Path, fileInfo.Version), fileInfo.Path, title, title, 2056);
    }

    /// <summary>
    /// The layout panel in the info panel; its Add asks for the insertion point and makes the new layout the active
    /// one (the CAD control's layout bar leads back to the model).
    /// </summary>
    [RelayCommand]
    private void CreateLayout()
    {
        WeakReferenceMessenger.Default.Send(new HelpActionChangedMessage(HelpAction.ExportPDF));
        ClearInfoPanel();
        ObjectInfo = new LayoutExportVM(_vdContainer);
    }

    /// <summary>
    /// The active layout's panel in the info panel; its button asks for the PDF file.
    /// </summary>
    [RelayCommand]
    private void PrintLayout()
    {
        WeakReferenceMessenger.Default.Send(new HelpActionChangedMessage(HelpAction.ExportPDF));
        ClearInfoPanel();
        ObjectInfo = new LayoutPrintVM(_vdContainer);
    }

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
            _vdContainer.InsertPoint(symbol, ObmenoLanguage.GetText(2063));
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
        if (!_vdContainer.SelectFigure(out offsetDef.Figure, offsetDef.Specification,
            ObmenoLanguage.GetText(2064), ObmenoLanguage.GetText(2065)))
            return;
        if (!GetUserDouble(ObmenoLanguage.GetText(2066), out offsetDef.HorizontalOffset))
            return;
        if (!_vdContainer.GetUserPoint(out offsetDef.SidePoint, ObmenoLanguage.GetText(2067)))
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
        var textDef = new TextDef { Text = GetUserString(ObmenoLanguage.GetText(2068)) };
        if (string.IsNullOrEmpty(textDef.Text) || !_vdContainer.GetUserPoint(out textDef.Position,
            ObmenoLanguage.GetText(2069)))
            return;
        _vdContainer.RegisterOnTextDraw(textDef);
        bool picked = _vdContainer.GetUserPoint(out textDef.EndPoint, ObmenoLanguage.GetText(2070));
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
        string plannedName = PickDgmName(ObmenoLanguage.GetText(2061));
        if (plannedName == null)
            return;
        string actualName = PickDgmName(ObmenoLanguage.GetText(2062));
        if (actualName == null)
            return;
        _volumenAssistent.CalculateVolumes(plannedName, actualName);
        _volumenAssistent.GridZoom();
        if (_volumenAssistent.CreatePDFProtocol())
            new ProtocolPreview().ShowDialog();
    }

    /// <summary>
    /// Excavation pit assistant. Without a licence for it no assistant was made in Loaded: the licence overview says
    /// so and nothing else happens. With one the assistant opens in the info panel.
    /// </summary>
    [RelayCommand]
    private void Excavation(object parameter)
    {
        Register(ExcavationCommand, parameter, HelpAction.OBMENO_Excavation);
        if (_baugrubenAssistent == null)
        {
            new obmeno.LizenzServer.View.LizenzOverview_View(Tools.GetAldenorLanguage(App.Current.Settings.Language))
            {
                Owner = App.Current.MainWindow,
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner
            }.ShowDialog();
            return;
        }
        ClearInfoPanel();
        ObjectInfo = _baugrubeVM ??= new BaugrubeVM(_baugrubenAssistent, _vdContainer);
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
        if (!_vdContainer.SelectEntities(out dgmInfo.Selection, dgmInfo.DgmInputObjects, "USER",
            ObmenoLanguage.GetText(2071), ObmenoLanguage.GetText(2072)))
            return;
        if (_vdContainer.SelectFigure(out vdFigure borderEdge, dgmInfo.BorderEdgeSpec,
            ObmenoLanguage.GetText(2073), ObmenoLanguage.GetText(2074)))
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
            _dgmWrapper.ChangeTriangles(true, true, false,
                ObmenoLanguage.GetText(2075), ObmenoLanguage.GetText(2076), ObmenoLanguage.GetText(2077));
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
            _dgmWrapper.RemoveTriangles(true, true, true, EDeleteTriangles.ByPointOrLine,
                ObmenoLanguage.GetText(2078), ObmenoLanguage.GetText(2079), ObmenoLanguage.GetText(2080));
    }

    /// <summary>
    /// ContourLinesIcon: the interval is typed on the command line; the lines take the active colour.
    /// </summary>
    [RelayCommand]
    private void ContourLines(object parameter)
    {
        Register(ContourLinesCommand, parameter, HelpAction.DGMContourLines);
        if (LoadPickedDgm() && GetUserDouble(ObmenoLanguage.GetText(2081), out double interval) && interval > 0)
            _dgmWrapper.CreateContourLines(_vdContainer.ActivePenColor, interval);
    }

    /// <summary>
    /// OffsetDgmIcon: the vertical offset is typed on the command line.
    /// </summary>
    [RelayCommand]
    private void OffsetDgm(object parameter)
    {
        Register(OffsetDgmCommand, parameter, HelpAction.DGMOffset);
        if (LoadPickedDgm() && GetUserDouble(ObmenoLanguage.GetText(2082), out double verticalOffset))
            _dgmWrapper.Offset(verticalOffset);
    }

    /// <summary>
    /// UCS_Icon: name (command line), origin and a point on the new X axis.
    /// </summary>
    [RelayCommand]
    private void AddUcs(object parameter)
    {
        Register(AddUcsCommand, parameter, null);
        string name = GetUserString(ObmenoLanguage.GetText(2083));
        if (string.IsNullOrEmpty(name)
            || !_vdContainer.GetUserPoint(out gPoint origin, ObmenoLanguage.GetText(2084))
            || !_vdContainer.GetUserPoint(out gPoint second, ObmenoLanguage.GetText(2085)))
            return;
        _vdContainer.AddNewUCS(name, origin, second);
    }

    [RelayCommand]
    private void Crop(object parameter)
    {
        Register(CropCommand, parameter, HelpAction.ViewCrop);
        gPoints points = _vdContainer.GetUserWindowPoints(ObmenoLanguage.GetText(2086));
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
        gPoints points = _vdContainer.GetUserWindowPoints(ObmenoLanguage.GetText(2086));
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
        if (_vdContainer.SelectFigure(out vdFigure figure, ObmenoLanguage.GetText(2087)))
            _vdContainer.SelectSimilar(new SimilarDef { Figure = figure });
    }

    /// <summary>
    /// CopyPropertiesIcon: the reference figure, then the figures that take over its layer, colour and stroke.
    /// </summary>
    [RelayCommand]
    private void CopyProperties(object parameter)
    {
        Register(CopyPropertiesCommand, parameter, HelpAction.ViewCopyProperties);
        if (!_vdContainer.SelectFigure(out vdFigure refFigure, ObmenoLanguage.GetText(2088)))
            return;
        var refSelection = new vdSelection();
        refSelection.AddItem(refFigure, true, vdSelection.AddItemCheck.Nochecking);
        IInfoObject refObject = Tools.MergeLists(_vdContainer.CreateInfoObjectsDictionary(refSelection).Values.ToList()).FirstOrDefault();
        if (refObject == null || !_vdContainer.SelectEntities(out vdSelection selection, "USER",
            ObmenoLanguage.GetText(2089)))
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
        if (_vdContainer.SelectFigure(out vdFigure figure, ObmenoLanguage.GetText(2090)))
            _vdContainer.Trim(null, figure);
    }

    [RelayCommand]
    private void Extend(object parameter)
    {
        Register(ExtendCommand, parameter, HelpAction.Tools);
        if (_vdContainer.SelectFigure(out vdFigure figure, ObmenoLanguage.GetText(2091)))
            _vdContainer.Extend(null, figure);
    }

    [RelayCommand]
    private void Break(object parameter)
    {
        Register(BreakCommand, parameter, HelpAction.Tools);
        if (_vdContainer.SelectFigure(out vdFigure figure, ObmenoLanguage.GetText(2087))
            && _vdContainer.GetUserPoint(out gPoint first, ObmenoLanguage.GetText(2092))
            && _vdContainer.GetUserPoint(out gPoint second, ObmenoLanguage.GetText(2093)))
            _vdContainer.Break(figure, first, second);
    }

    [RelayCommand]
    private void AppendVertex(object parameter)
    {
        Register(AppendVertexCommand, parameter, HelpAction.Tools);
        _vdContainer.AppendVertex(null, null, null,
            ObmenoLanguage.GetText(2094), ObmenoLanguage.GetText(2096), ObmenoLanguage.GetText(2097), ObmenoLanguage.GetText(2095));
    }

    [RelayCommand]
    private void ConnectPolylines(object parameter)
    {
        Register(ConnectPolylinesCommand, parameter, HelpAction.Tools);
        _vdContainer.ConnectPolylines(null, null, null, null,
            ObmenoLanguage.GetText(2098), ObmenoLanguage.GetText(2099), ObmenoLanguage.GetText(2100), ObmenoLanguage.GetText(2095));
    }

    /// <summary>
    /// AddPointIcon and RemovePointIcon follow AppendVertex and Connect as in <see cref="ITools"/>: they insert or
    /// remove a polyline vertex.
    /// </summary>
    [RelayCommand]
    private void InsertVertex(object parameter)
    {
        Register(InsertVertexCommand, parameter, HelpAction.Tools);
        _vdContainer.InsertVertex(null, ObmenoLanguage.GetText(2101), ObmenoLanguage.GetText(2102),
            ObmenoLanguage.GetText(2097), ObmenoLanguage.GetText(2095));
    }

    [RelayCommand]
    private void RemoveVertex(object parameter)
    {
        Register(RemoveVertexCommand, parameter, HelpAction.Tools);
        _vdContainer.RemoveVertex(null, ObmenoLanguage.GetText(2101), ObmenoLanguage.GetText(2103),
            ObmenoLanguage.GetText(2095));
    }

    [RelayCommand]
    private void Delete(object parameter)
    {
        Register(DeleteCommand, parameter, HelpAction.Tools);
        _vdContainer.DeleteSelection(null);
    }

    #endregion Tools

    #region User commands

    /// <summary>
    /// MenuItemUserCommands: the user command's CAD command runs on the drawing as if typed on the CAD command line.
    /// </summary>
    [RelayCommand]
    private void RunUserCommand(UserCommand userCommand) => FramedControl.CommandLine.ExecuteCommand(userCommand.Order);

    #endregion User commands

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
