using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using DalteDex;
using MeldaVik.Interfaces;
using MeldaVik.Model;
using MeldaVik.Utilities;
using MeldaVik.ViewModel.Messages;
using OBMENO_Files.Utilities;
using OBMENO_LanguageManager;
using OBMENO_Utilities;
using OBMENO_Utilities.Model;
using OBMENO_Utilities.ViewModel.Messages;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using VectorDraw.Professional.vdPrimaries;

namespace MeldaVik.ViewModel;

/// <summary>
/// Main controller of the main window (the "DrawingModule"): owns the CAD control and the drawing services built
/// on its document, the commands of its menu items and buttons, the info panel and the replies to the messages of the
/// dialogs it opens.
/// </summary>
public partial class MainWindowVM : ObservableRecipient,
    IRecipient<BlockChangedMessage>,
    IRecipient<ActionCompletedMessage>,
    IRecipient<LayerManagerCompletedMessage>,
    IRecipient<VolumenSettingsApplyMessage>,
    IRecipient<StringRequestedMessage>,
    IRecipient<SaveProtocolMessage>,
    IRecipient<ColorCompletedRequestMessage>,
    IRecipient<ThemeChangedMessage>,
    IRecipient<UserOrdersVisibleChangedMessage>,
    IRecipient<MenuCADChangedMessage>,
    IRecipient<BaugrubeActionCompletedMessage>
{
    /// <summary>
    /// The services are created in Loaded, on the document of the framed control; no command may run before.
    /// </summary>
    private IVdContainer _vdContainer;
    private IDGMWrapper _dgmWrapper;
    private IPALManager _palManager;
    private IVolumenAssistent _volumenAssistent;
    /// <summary>
    /// Null without a licence for the excavation pit module (<see cref="MachineSettings.CheckBaugrubeLicense"/>).
    /// </summary>
    private IBaugrubenAssistent _baugrubenAssistent;
    /// <summary>
    /// The panel of the assistant, kept while the assistant lives, so it opens again with the values entered.
    /// </summary>
    private BaugrubeVM _baugrubeVM;
    private InfoPanelActions _infoPanelActions;
    /// <summary>
    /// Set by <see cref="BlockChangedMessage"/> while the geo-referencing dialog closes, read once it has closed.
    /// </summary>
    private vdBlock _geoRefBlock;

    [ObservableProperty]
    private string _title;

    /// <summary>
    /// Upper part of the info panel: the group/object chooser, shown only for more than one selected object.
    /// </summary>
    [ObservableProperty]
    private object _selectionInfo;

    /// <summary>
    /// Lower part of the info panel: the info view model of the object, group or whole selection.
    /// </summary>
    [ObservableProperty]
    private object _objectInfo;

    [ObservableProperty]
    private bool _isPanActive;

    /// <summary>
    /// The points-and-lines panel, made in Loaded on the PAL manager.
    /// </summary>
    [ObservableProperty]
    private PALManagementVM _palManagement;

    /// <summary>
    /// The user commands' menu shows while there is at least one (the rule <see cref="SettingsVM"/> sends).
    /// </summary>
    [ObservableProperty]
    private bool _userCommandsVisible;

    public MainWindowVM()
    {
        FramedControl = new();
        ObmenoLanguage = App.Current.LanguageManager;
        _title = InitStyle.AppName;
        _userCommandsVisible = App.Current.Settings.UserCommands.Count > 0;
        IsActive = true;
    }

    public ObmenoLanguageManager ObmenoLanguage { get; }

    /// <summary>
    /// Hosted by the main window in a WindowsFormsHost.
    /// </summary>
    public vdControls.vdFramedControl FramedControl { get; }

    public ObservableCollection<string> FilesHistory => App.Current.Settings.FilesHistory;

    public ObservableCollection<UserCommand> UserCommands => App.Current.Settings.UserCommands;

    public GridLength InfoPanelWidth => new(App.Current.Settings.InfoPanelWidth);

    #region Start-up

    /// <summary>
    /// Runs once the main window is shown, so the screen info and the document exist.
    /// </summary>
    [CommunityToolkit.Mvvm.Input.RelayCommand]
    private void Loaded()
    {
        var document = FramedControl.BaseControl.ActiveDocument;
        _vdContainer = new VdContainer(document);
        _palManager = new PALManager(document);
        PalManagement = new PALManagementVM(_palManager, _vdContainer);
        // A loaded revision replaces the drawing.
        PalManagement.RevisionLoaded += (_, _) =>
        {
            RenewBaugrubenAssistent();
            ClearInfoPanel();
            UpdateTitle();
        };
        _dgmWrapper = new DGMWrapper(document, Paths.TempDirPath);
        _volumenAssistent = new VolumenAssistent(document, Paths.TempDirPath, App.Current.Settings.Volumen);
        // The licence query is made here once; the settings dialog shows its result.
        App.Current.MachineSettings.GetLicenceInfo();
        if (App.Current.MachineSettings.CheckBaugrubeLicense())
            _baugrubenAssistent = new BaugrubenAssistent(document, Paths.TempDirPath);

        SetVdVisualProperties();
        _vdContainer.ApplyOperationalSettings();
        if (App.Current.Settings.OsnapModes.Count > 0)
            _vdContainer.OsnapModes = App.Current.Settings.OsnapModes;
        _vdContainer.OsnapTracking = App.Current.Settings.OsnapTracking;
        _vdContainer.SelectionPreview = App.Current.Settings.SelectionPreview;

        _infoPanelActions = new InfoPanelActions(UpdateAll, UpdateGroup, UpdateObject);
        _vdContainer.RegisterStandardSelection(OnSelectionChanged);
        // The grip selection is the layout's: switching layouts (the CAD control's layout bar) leaves none shown.
        _vdContainer.RegisterOnLayoutChanged(ClearInfoPanel);
        _vdContainer.UndoHistory.HistoryChanged += OnHistoryChanged;
        App.Current.AutoSave.RegisterMethodToTimer(_vdContainer.AutoSave);

        // A drawing passed on the command line is opened like a recent file.
        string startPath = App.Current.StartPath;
        if (!string.IsNullOrEmpty(startPath) && IsDrawingFile(startPath))
            OpenFile(startPath);
        UpdateTitle();
    }

    private void SetVdVisualProperties()
    {
        FramedControl.SetLayoutStyle(vdControls.vdFramedControl.LayoutStyle.vdFramedControlLayoutCrossHair, false);
        // The CAD control's own menu only with a licence, as the settings dialog offers it.
        FramedControl.SetLayoutStyle(vdControls.vdFramedControl.LayoutStyle.vdFramedControlLayoutMenus,
            App.Current.MachineSettings.Licensed && App.Current.Settings.MenuCAD);
        FramedControl.SetLayoutStyle(vdControls.vdFramedControl.LayoutStyle.vdFramedControlLayoutOsnapMode, false);
        FramedControl.SetLayoutStyle(vdControls.vdFramedControl.LayoutStyle.vdFramedControlLayoutStandardBar, false);
        FramedControl.SetLayoutStyle(vdControls.vdFramedControl.LayoutStyle.vdFramedControlLayoutToolBars, false);
        FramedControl.SetStatusBarOption(vdControls.vdFramedControl.StatusBarOptions.All, false);
        _vdContainer.SetColors(App.Current.GetColorFromResources("ControlLightColor"),
            App.Current.GetColorFromResources("ForegroundColor"), App.Current.GetColorFromResources("CursorColor"), App.Current.GetColorFromResources("OsnapColor"));
        _vdContainer.ApplyVisualSettings(true);
        _vdContainer.ApplyScaleFactor(App.Current.ActualScreen.Scale);
    }

    #endregion Start-up

    #region Title and history

    private void OnHistoryChanged(object sender, EventArgs e)
    {
        UndoCommand.NotifyCanExecuteChanged();
        RedoCommand.NotifyCanExecuteChanged();
        UpdateTitle();
    }

    private void UpdateTitle()
    {
        Title = Tools.GetNewTitle(InitStyle.AppName, Path.GetFileName(_vdContainer.FilePath), _vdContainer.IsModified);
    }

    /// <summary>
    /// Opens a drawing behind a progress window; a file that cannot be opened is reported and logged.
    /// </summary>
    private void OpenFile(string filePath)
    {
        if (RunFileJob(() => _vdContainer.OpenDocument(filePath), filePath, ObmenoLanguage.GetText(14) + " " +
            ObmenoLanguage.GetText(70).ToLower(), ObmenoLanguage.GetText(70), 179))
        {
            App.Current.Settings.AddToFilesHistory(filePath);
            // The sets' figures went with the old drawing.
            _palManager.Clear();
            RenewBaugrubenAssistent();
        }
        ClearInfoPanel();
        UpdateTitle();
    }

    /// <summary>
    /// A file the program opens as its drawing (DXF, DWG, VDML, VDCL).
    /// </summary>
    private static bool IsDrawingFile(string filePath) =>
        InitStyle.DropDistributor.TryGetValue(Path.GetExtension(filePath).ToLower(), out DropSelection dropSelection)
        && dropSelection == DropSelection.Document;

    /// <summary>
    /// Runs a file job behind a progress window (closed by <see cref="CloseRequestedMessage"/>, true when the job
    /// failed); a failed job is reported with the text under <paramref name="errorKey"/> and the file name, and logged.
    /// </summary>
    private bool RunFileJob(Func<bool> job, string filePath, string progressText, string caption, int errorKey)
    {
        ObmenoWindowManager.StartNewProgressWindow(App.Current.Settings.Theme, progressText, 500);
        bool done = job();
        WeakReferenceMessenger.Default.Send(new CloseRequestedMessage(!done));
        if (!done)
        {
            string message = ObmenoLanguage.GetText(errorKey) + " " + Path.GetFileName(filePath);
            ObmenoWindowManager.ShowObmenoMessageBox(message, caption + "...", EObmenoMessageBoxButton.OK,
                EObmenoMessageBoxImage.Information);
            Logger.WriteToLogFile(message);
        }
        return done;
    }

    #endregion Title and history

    #region Info panel

    private void OnSelectionChanged(Dictionary<Type, List<IInfoObject>> infoObjects)
    {
        // The excavation pit assistant keeps the info panel until it is closed.
        if (ObjectInfo is BaugrubeVM)
            return;
        int count = infoObjects.Sum(x => x.Value.Count);
        if (count == 0)
        {
            ClearInfoPanel();
            return;
        }
        // The chooser shows "all" first, so the lower part starts with the whole selection.
        SelectionInfo = count > 1 ? new SelectionChooseVM(_vdContainer, infoObjects, _infoPanelActions) : null;
        if (count == 1)
            UpdateObject(infoObjects.Values.First(x => x.Count > 0)[0]);
        else
            UpdateAll(infoObjects);
    }

    private void UpdateAll(Dictionary<Type, List<IInfoObject>> infoObjects) => ObjectInfo = new BaseInfoVM(infoObjects, _vdContainer);

    private void UpdateGroup(List<IInfoObject> infoObjects) => ObjectInfo = new BaseInfoVM(infoObjects, _vdContainer);

    private void UpdateObject(IInfoObject infoObject)
    {
        // A point or line of a shown points-and-lines set shows its attributes in the set.
        string mediaPath = null;
        obmeno.PaL.CL_obmenoPoint palPoint = _palManager.FindObmenoPoint(infoObject.Handle, ref mediaPath);
        if (palPoint != null)
        {
            ObjectInfo = new PALPointInfoVM(palPoint, mediaPath);
            return;
        }
        obmeno.PaL.CL_obmenoLine palLine = _palManager.FindObmenoLine(infoObject.Handle, ref mediaPath);
        if (palLine != null)
        {
            ObjectInfo = new PALLineInfoVM(palLine, mediaPath);
            return;
        }
        ObjectInfo = infoObject switch
        {
            IPolylineInfo polylineInfo => new PolylineInfoVM(polylineInfo, _vdContainer),
            ILineInfo lineInfo => new LineInfoVM(lineInfo, _vdContainer),
            IEllipseInfo ellipseInfo => new EllipseInfoVM(ellipseInfo, _vdContainer),
            _ => new BaseInfoVM(infoObject, _vdContainer)
        };
    }

    private void ClearInfoPanel()
    {
        SelectionInfo = null;
        ObjectInfo = null;
    }

    #endregion Info panel

    #region Messages

    /// <summary>
    /// The geo-referencing dialog sends its finished plan block when it closes after Ok.
    /// </summary>
    public void Receive(BlockChangedMessage message) => _geoRefBlock = message.Value;

    /// <summary>
    /// Sent instead of a block when the geo-referencing dialog is cancelled.
    /// </summary>
    public void Receive(ActionCompletedMessage message)
    {
        if (!message.Value)
            _geoRefBlock = null;
    }

    /// <summary>
    /// Kept layer changes may change what the info panel shows (layers, colours by layer), so it is rebuilt.
    /// </summary>
    public void Receive(LayerManagerCompletedMessage message)
    {
        if (!message.Value)
            return;
        ClearInfoPanel();
        _vdContainer.ClearGripSelection();
        _vdContainer.Redraw(true);
    }

    /// <summary>
    /// Changed volume settings are applied to a volume calculation that exists, and its protocol is written again.
    /// </summary>
    public void Receive(VolumenSettingsApplyMessage message)
    {
        if (message.Value && _volumenAssistent.PlannedDGM != null && _volumenAssistent.ActualDGM != null)
        {
            _volumenAssistent.RecalculateVolumes();
            // The protocol preview asks for the protocol again once the settings dialog has closed.
            _volumenAssistent.CreatePDFProtocol();
        }
    }

    /// <summary>
    /// The protocol preview asks for the PDF that <see cref="IVolumenAssistent.CreatePDFProtocol"/> wrote.
    /// </summary>
    public void Receive(StringRequestedMessage message) =>
        message.Reply(Path.Combine(Paths.TempDirPath, $"{_volumenAssistent.Name}.pdf"));

    /// <summary>
    /// After Ok in the protocol preview the protocol and the REB files are copied to a folder the user chooses.
    /// </summary>
    public void Receive(SaveProtocolMessage message)
    {
        if (!message.Value)
            return;
        string dir = Explorer.OpenFolderDialog(string.Empty);
        if (string.IsNullOrEmpty(dir))
            return;
        _volumenAssistent.CopyPDFProtocol(dir);
        _volumenAssistent.CopyREB22Files(dir);
    }

    /// <summary>
    /// The colour picker's advanced colours: the system colour dialog, started with the picker's colour. Cancel
    /// replies with the unchanged brush; the alpha value is kept.
    /// </summary>
    public void Receive(ColorCompletedRequestMessage message)
    {
        Color color = message.Brush.Color;
        using var dialog = new System.Windows.Forms.ColorDialog
        {
            FullOpen = true,
            Color = System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B)
        };
        message.Reply(dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK
            ? new SolidColorBrush(Color.FromArgb(color.A, dialog.Color.R, dialog.Color.G, dialog.Color.B))
            : message.Brush);
    }

    /// <summary>
    /// The settings dialog switched the theme and gave the CAD control the new theme's colours: the drawing is shown
    /// in them.
    /// </summary>
    public void Receive(ThemeChangedMessage message) => _vdContainer.Redraw(true);

    /// <summary>
    /// Says whether there is at least one user command, so whether their menu shows.
    /// </summary>
    public void Receive(UserOrdersVisibleChangedMessage message) => UserCommandsVisible = message.Value;

    /// <summary>
    /// Shows or hides the CAD control's own menu; the settings dialog lets it on only with a licence.
    /// </summary>
    public void Receive(MenuCADChangedMessage message) =>
        FramedControl.SetLayoutStyle(vdControls.vdFramedControl.LayoutStyle.vdFramedControlLayoutMenus, message.Value);

    /// <summary>
    /// The excavation pit assistant closes. After its Messurkunde was saved (true) the next pit gets an assistant of
    /// its own, with a new name and layers.
    /// </summary>
    public void Receive(BaugrubeActionCompletedMessage message)
    {
        if (ObjectInfo is BaugrubeVM)
            ObjectInfo = null;
        if (message.Value)
            RenewBaugrubenAssistent();
    }

    /// <summary>
    /// A finished pit or another drawing gets a new assistant and panel; reached only when the licence check in
    /// Loaded made the first assistant.
    /// </summary>
    private void RenewBaugrubenAssistent()
    {
        _baugrubeVM = null;
        if (_baugrubenAssistent != null)
            _baugrubenAssistent = new BaugrubenAssistent(_vdContainer.Document, Paths.TempDirPath);
    }

    #endregion Messages
}
