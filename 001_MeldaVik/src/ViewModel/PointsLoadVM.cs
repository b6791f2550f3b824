using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using MeldaVik.ViewModel.Messages;
using OBMENO_LanguageManager;
using System.IO;

namespace MeldaVik.ViewModel;

/// <summary>
/// Panel for a chosen point file: a KOO file is inserted into the drawing and needs to know whether its numbers use a
/// decimal comma; any other file becomes a new points-and-lines set and needs the set's name.
/// </summary>
public partial class PointsLoadVM : ObservableObject
{
    private readonly Action<string, string, bool> _onPointsLoad;

    public PointsLoadVM() { }

    /// <summary>
    /// onPointsLoad gets the file path, the set name and the decimal comma flag.
    /// </summary>
    public PointsLoadVM(string filePath, Action<string, string, bool> onPointsLoad)
    {
        _onPointsLoad = onPointsLoad;
        ObmenoLanguage = App.Current.LanguageManager;
        FilePath = filePath;
        IsKoo = IsKooFile(filePath);
        _newPALName = Path.GetFileNameWithoutExtension(filePath);
    }

    public ObmenoLanguageManager ObmenoLanguage { get; }

    public string FilePath { get; }

    public bool IsKoo { get; }

    public bool IsNotKoo => !IsKoo;

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(OkCommand))]
    private string _newPALName;

    [ObservableProperty]
    private bool _decimalComma;

    public static bool IsKooFile(string filePath) => Path.GetExtension(filePath).Equals(".koo", StringComparison.OrdinalIgnoreCase);

    [RelayCommand]
    private void Cancel()
    {
        WeakReferenceMessenger.Default.Send(new ActionCompletedMessage(false));
    }

    private bool CanOk()
    {
        return IsKoo || !string.IsNullOrEmpty(NewPALName);
    }

    [RelayCommand(CanExecute = nameof(CanOk))]
    private void Ok()
    {
        _onPointsLoad(FilePath, NewPALName, DecimalComma);
        WeakReferenceMessenger.Default.Send(new ActionCompletedMessage(true));
    }
}
