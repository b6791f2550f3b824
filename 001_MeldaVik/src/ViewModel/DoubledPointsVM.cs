using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MeldaVik.Interfaces;
using MeldaVik.Model;
using OBMENO_LanguageManager;
using System.Collections.Generic;

namespace MeldaVik.ViewModel;

/// <summary>
/// View model of the doubled points dialog: the conflicts of one set (<see cref="IPALManager.FindConflicts"/>) found
/// with the distance and time tolerances, searched at once with the defaults; for each pair the user may skip it or
/// choose which point goes. Ok removes them (<see cref="IPALManager.RemoveConflicts"/>).
/// </summary>
public partial class DoubledPointsVM : ObservableObject
{
    private readonly IPALManager _palManager;

    public DoubledPointsVM() { }

    public DoubledPointsVM(IPALManager palManager, string palName)
    {
        ObmenoLanguage = App.Current.LanguageManager;
        _palManager = palManager;
        PALName = palName;
        _centimeters = InitStyle.DefaultPALCleaning.Item1;
        _minutes = InitStyle.DefaultPALCleaning.Item2;
        Search();
    }

    public ObmenoLanguageManager ObmenoLanguage { get; }

    public string PALName { get; }

    [ObservableProperty]
    private int _centimeters;

    [ObservableProperty]
    private int _minutes;

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(OkCommand))]
    private List<ConflictPair> _conflicts;

    /// <summary>
    /// Null until Ok; then the number of removed points.
    /// </summary>
    public int? RemovedCount { get; private set; }

    [RelayCommand]
    private void Search()
    {
        Conflicts = _palManager.FindConflicts(PALName, Centimeters, Minutes);
    }

    private bool CanOk()
    {
        return Conflicts.Count > 0;
    }

    [RelayCommand(CanExecute = nameof(CanOk))]
    private void Ok()
    {
        RemovedCount = _palManager.RemoveConflicts(PALName, Conflicts);
    }
}
