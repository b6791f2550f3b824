using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using DalteDex;
using DalteDex.Utilities;
using MeldaVik.Interfaces;
using MeldaVik.Model;
using MeldaVik.View;
using MeldaVik.ViewModel.Messages;
using obmeno.PaL;
using obmeno.PaL.VDTools;
using obmeno.Util;
using OBMENO_Files.Model;
using OBMENO_Files.Utilities;
using OBMENO_LanguageManager;
using OBMENO_Utilities;
using OBMENO_Utilities.Model;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace MeldaVik.ViewModel;

/// <summary>
/// The points-and-lines panel: the loaded sets with their visibility, the active set and the actions of the
/// <see cref="IPALManager"/>. An action that needs more input shows its view model in the lower part of the panel
/// (<see cref="ActionPanel"/>) until it reports completion.
/// </summary>
public partial class PALManagementVM : ObservableRecipient,
    IRecipient<ActionCompletedMessage>,
    IRecipient<DrawPALAttributesCompletedMessage>
{
    private readonly IPALManager _palManager;
    private readonly IVdContainer _vdContainer;
    /// <summary>
    /// Kept for the lifetime of the panel: it receives <see cref="DrawPALAttributesMessage"/> only while referenced.
    /// </summary>
    private readonly DrawPALAttributesVM _drawPALAttributesVm;

    [ObservableProperty]
    private bool _visible;

    /// <summary>
    /// <see cref="ExportPALVM"/>, <see cref="PointsLoadVM"/> or <see cref="DrawPALAttributesVM"/>; null when no
    /// action waits for input.
    /// </summary>
    [ObservableProperty]
    private object _actionPanel;

    [ObservableProperty]
    private ObservableCollection<PALInfo> _loadedPALs = [];

    /// <summary>
    /// The name of the only shown set, null when none or several are shown (<see cref="IPALManager.ActivePAL"/>).
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(ExportPALCommand), nameof(FindConflictsCommand), nameof(DrawAttributesCommand))]
    private string _activePAL;

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(MergeCommand), nameof(ExportPointsCommand), nameof(ExportPDFCommand))]
    private int _activeFiles;

    public PALManagementVM()
    {
    }

    public PALManagementVM(IPALManager palManager, IVdContainer vdContainer)
    {
        ObmenoLanguage = App.Current.LanguageManager;
        _palManager = palManager;
        _vdContainer = vdContainer;
        _drawPALAttributesVm = new DrawPALAttributesVM(palManager, vdContainer);
        _palManager.Cleared += (_, _) => Refresh();
        IsActive = true;
    }

    public ObmenoLanguageManager ObmenoLanguage { get; }

    /// <summary>
    /// A loaded revision replaces the whole drawing, so what the main window shows of the old one is stale.
    /// </summary>
    public event EventHandler RevisionLoaded;

    #region Panel

    [RelayCommand]
    private void Show()
    {
        SendHelpAction(HelpAction.OBMENO_PALManager);
        Refresh();
        Visible = true;
    }

    [RelayCommand]
    private void Close() => Visible = false;

    /// <summary>
    /// The sets are read again from the manager after each change, since their state is not observable.
    /// </summary>
    private void Refresh()
    {
        LoadedPALs = new(_palManager.PointsAndLines.Values.Select(x => new PALInfo(x.Info, x.ObmenoPointsAndLines.FullFileName)));
        ActivePAL = _palManager.ActivePAL;
        ActiveFiles = _palManager.ActiveFiles;
    }

    [RelayCommand]
    private void ChangeVisibility(string palName)
    {
        _palManager.SetVisibility(palName, !_palManager.PointsAndLines[palName].Info.Active);
        _vdContainer.Redraw(true);
        Refresh();
    }

    [RelayCommand]
    private void Clear()
    {
        SendHelpAction(HelpAction.OBMENO_PALManager);
        _palManager.Clear();
    }

    #endregion Panel

    #region Import

    /// <summary>
    /// A set file is read back as the set it was saved from; it is known by the path it is read from now.
    /// </summary>
    [RelayCommand]
    private void ImportPAL()
    {
        SendHelpAction(HelpAction.ImportPAL);
        string filePath = Explorer.OpenFileDialog(ObmenoLanguage.GetText(2301) + "...", Filters.ImportPAL);
        if (string.IsNullOrEmpty(filePath))
            return;
        CL_obmenoPointsAndLines pointsAndLines;
        try
        {
            pointsAndLines = Xml.Deserialize<CL_obmenoPointsAndLines>(filePath);
        }
        catch (InvalidOperationException)
        {
            // Any other XML file than a set.
            ShowMessage(ObmenoLanguage.GetText(179) + " " + Path.GetFileName(filePath));
            return;
        }
        pointsAndLines.FullFileName = filePath;

        var addNewPalVm = new AddNewPALVM(Path.GetFileName(Path.GetDirectoryName(filePath)));
        new AddNewPAL(addNewPalVm).ShowDialog();
        if (addNewPalVm.NewNameChoosed)
            AddPAL(pointsAndLines, addNewPalVm.NewPALName);
    }

    [RelayCommand]
    private void ImportPoints()
    {
        SendHelpAction(HelpAction.ImportPoints);
        string filePath = Explorer.OpenFileDialog(ObmenoLanguage.GetText(2302) + "...", Filters.ImportPoints);
        if (string.IsNullOrEmpty(filePath))
            return;
        ActionPanel = new PointsLoadVM(filePath, LoadPoints);
        Visible = true;
    }

    /// <summary>
    /// A KOO file is inserted into the drawing with the symbols of its point codes; the other files are read as a
    /// new set (points, and lines from rows whose number starts with "Linie").
    /// </summary>
    private void LoadPoints(string filePath, string palName, bool decimalComma)
    {
        if (PointsLoadVM.IsKooFile(filePath))
        {
            _vdContainer.UndoHistory.Undo("BEGIN");
            obmenoResult result = CL_obmenoVDRAW.LoadKooFileIntoDrawing(_vdContainer.Document, filePath, decimalComma, App.Current.PointSymbolCollection);
            _vdContainer.UndoHistory.Undo("END");
            _vdContainer.Redraw(true);
            if (result != obmenoResult.Success)
                ShowMessage(string.Format(ObmenoLanguage.GetText(2319), result));
            return;
        }
        var pointsAndLines = new CL_obmenoPointsAndLines(filePath);
        // The reader shows its own message when the file cannot be read.
        if (pointsAndLines.ReadCsv_Auto(filePath, eDateMode.New))
            AddPAL(pointsAndLines, palName);
    }

    /// <summary>
    /// With automatic cleaning on, the doubled points of the new set are offered for removal at once.
    /// </summary>
    private void AddPAL(CL_obmenoPointsAndLines pointsAndLines, string palName)
    {
        if (!_palManager.AddPAL(pointsAndLines, palName))
        {
            ShowMessage(ObmenoLanguage.GetText(2315));
            return;
        }
        _vdContainer.Redraw(true);
        Refresh();
        Visible = true;
        if (App.Current.Settings.PALManager.AutomaticCleaning)
            CleanPAL(palName, false);
    }

    #endregion Import

    #region Export

    /// <summary>
    /// The set is written as PointsAndLines.xml (and .csv) into the chosen folder.
    /// </summary>
    [RelayCommand(CanExecute = nameof(IsOnePALActive))]
    private void ExportPAL()
    {
        SendHelpAction(HelpAction.ExportPAL);
        string dirPath = Explorer.OpenFolderDialog(string.Empty);
        if (!string.IsNullOrEmpty(dirPath))
            _palManager.SavePAL(ActivePAL, dirPath);
    }

    [RelayCommand(CanExecute = nameof(IsAnyPALActive))]
    private void ExportPoints()
    {
        SendHelpAction(HelpAction.ExportPoints);
        ActionPanel = new ExportPALVM(ExportPointsAsText);
        Visible = true;
    }

    /// <summary>
    /// The attributes are not asked for: the PDF tables have their own columns.
    /// </summary>
    [RelayCommand(CanExecute = nameof(IsAnyPALActive))]
    private void ExportPDF()
    {
        SendHelpAction(HelpAction.ExportPDF);
        ActionPanel = new ExportPALVM(ExportPointsAsPDF) { AttributesVisible = false };
        Visible = true;
    }

    private async Task ExportPointsAsText(bool points, bool lines)
    {
        var fileInfo = Explorer.SaveFileDialog(ObmenoLanguage.GetText(2304) + "...", string.Empty, Filters.ExportText);
        if (!string.IsNullOrEmpty(fileInfo.Path))
            await _palManager.SaveActiveObjectsAsText(fileInfo.Path, points, lines, App.Current.Settings.PALManager.ExportAttributes);
    }

    private Task ExportPointsAsPDF(bool points, bool lines)
    {
        var fileInfo = Explorer.SaveFileDialog(ObmenoLanguage.GetText(2305) + "...", string.Empty, Filters.ExportPDF);
        if (!string.IsNullOrEmpty(fileInfo.Path))
            _palManager.SaveActiveObjectsAsPDF(fileInfo.Path, points, lines);
        return Task.CompletedTask;
    }

    #endregion Export

    #region Revisions

    [RelayCommand]
    private void SaveRevision()
    {
        SendHelpAction(HelpAction.OBMENO_PALManager);
        var fileInfo = Explorer.SaveFileDialog(ObmenoLanguage.GetText(2306) + "...", string.Empty, Filters.IERevision);
        if (!string.IsNullOrEmpty(fileInfo.Path))
            _palManager.SaveRevision(fileInfo.Path);
    }

    [RelayCommand]
    private void LoadRevision()
    {
        SendHelpAction(HelpAction.OBMENO_PALManager);
        string filePath = Explorer.OpenFileDialog(ObmenoLanguage.GetText(2307) + "...", Filters.IERevision);
        if (string.IsNullOrEmpty(filePath))
            return;
        _palManager.LoadRevision(filePath);
        _vdContainer.Redraw(true);
        Refresh();
        Visible = true;
        RevisionLoaded?.Invoke(this, EventArgs.Empty);
    }

    #endregion Revisions

    #region Merge and clean

    /// <summary>
    /// The shown sets become one new set, written to the chosen file. The merge drops the shown sets before it adds
    /// the new one, so only a hidden set can already hold the new name.
    /// </summary>
    [RelayCommand(CanExecute = nameof(AreSeveralPALsActive))]
    private void Merge()
    {
        SendHelpAction(HelpAction.OBMENO_PALManager);
        var addNewPalVm = new AddNewPALVM(string.Empty);
        new AddNewPAL(addNewPalVm).ShowDialog();
        if (!addNewPalVm.NewNameChoosed)
            return;
        string palName = addNewPalVm.NewPALName;
        if (_palManager.PointsAndLines.TryGetValue(palName, out PointsAndLines existing) && !existing.Info.Active)
        {
            ShowMessage(string.Format(ObmenoLanguage.GetText(2316), palName));
            return;
        }
        var fileInfo = Explorer.SaveFileDialog(ObmenoLanguage.GetText(2308) + "...", "PointsAndLines.xml", Filters.ImportPAL);
        if (string.IsNullOrEmpty(fileInfo.Path))
            return;
        bool removeIdenticalObjects = App.Current.Settings.PALManager.RemoveIdenticalObjects;
        int removed = _palManager.MergeActivePALs(palName, fileInfo.Path, removeIdenticalObjects);
        _vdContainer.Redraw(true);
        Refresh();
        if (removeIdenticalObjects)
            ShowMessage(string.Format(ObmenoLanguage.GetText(2317), removed));
    }

    [RelayCommand(CanExecute = nameof(IsOnePALActive))]
    private void FindConflicts()
    {
        SendHelpAction(HelpAction.OBMENO_PALManager);
        CleanPAL(ActivePAL, true);
    }

    /// <summary>
    /// The dialog opens only when the default tolerances find doubled points; tellNone says so otherwise.
    /// </summary>
    private void CleanPAL(string palName, bool tellNone)
    {
        var doubledPointsVm = new DoubledPointsVM(_palManager, palName);
        if (doubledPointsVm.Conflicts.Count == 0)
        {
            if (tellNone)
                ShowMessage(ObmenoLanguage.GetText(2327));
            return;
        }
        new DoubledPoints(doubledPointsVm).ShowDialog();
        if (doubledPointsVm.RemovedCount == null)
            return;
        _vdContainer.Redraw(true);
        Refresh();
        ShowMessage(string.Format(ObmenoLanguage.GetText(2328), doubledPointsVm.RemovedCount));
    }

    #endregion Merge and clean

    #region Attributes

    /// <summary>
    /// Labels picked points and lines of the shown set until the labelling panel is cancelled.
    /// </summary>
    [RelayCommand(CanExecute = nameof(IsOnePALActive))]
    private void DrawAttributes()
    {
        SendHelpAction(HelpAction.OBMENO_PALManager);
        ActionPanel = _drawPALAttributesVm;
        Visible = true;
        Messenger.Send(new DrawPALAttributesMessage(ActivePAL));
    }

    /// <summary>
    /// Which attributes a label shows.
    /// </summary>
    [RelayCommand]
    private void ChooseAttributes() => new ChoosePALAttributes(new ChoosePALAttributesVM()).ShowDialog();

    #endregion Attributes

    #region Messages

    /// <summary>
    /// Sent by the export and the points panel when they are done or cancelled; the geo-referencing dialog sends it
    /// too when cancelled, which also closes them.
    /// </summary>
    public void Receive(ActionCompletedMessage message)
    {
        if (ActionPanel is ExportPALVM or PointsLoadVM)
            ActionPanel = null;
    }

    public void Receive(DrawPALAttributesCompletedMessage message)
    {
        if (ActionPanel == _drawPALAttributesVm)
            ActionPanel = null;
    }

    #endregion Messages

    private bool IsOnePALActive() => ActivePAL != null;

    private bool IsAnyPALActive() => ActiveFiles > 0;

    private bool AreSeveralPALsActive() => ActiveFiles > 1;

    private void SendHelpAction(HelpAction helpAction) => Messenger.Send(new HelpActionChangedMessage(helpAction));

    private void ShowMessage(string text) =>
        ObmenoWindowManager.ShowObmenoMessageBox(text, ObmenoLanguage.GetText(2300), EObmenoMessageBoxButton.OK, EObmenoMessageBoxImage.Information);
}
