/*
 * View model for a dialog that picks whether points, lines or both are exported. OK awaits the
 * injected export callback with the two check states, then broadcasts an ActionCompletedMessage
 * with true, while Cancel broadcasts false without exporting.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using MeldaVik.Model;
using MeldaVik.View;
using MeldaVik.ViewModel.Messages;
using System;
using System.Threading.Tasks;

namespace MeldaVik.ViewModel;
public partial class ExportPALVM : ObservableObject
{
    private readonly Func<bool, bool, Task> _onPALExport;

    public ExportPALVM() { }

    public ExportPALVM(Func<bool, bool, Task> onPALExport)
    {
        _onPALExport = onPALExport;
        ObmenoLanguage = App.Current.LanguageManager;
    }

    public OBMENO_LanguageManager.ObmenoLanguageManager ObmenoLanguage { get; }

    /// <summary>
    /// Each checkbox re-raises CanExecuteChanged on OkCommand, so OK is enabled only while CanOk
    /// holds, meaning at least one box is checked.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(OkCommand))]
    private bool _pointsChecked = true;

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(OkCommand))]
    private bool _linesChecked;

    [ObservableProperty]
    private bool _attributesVisible = true;

    [RelayCommand]
    private void ChooseAttributes()
    {
        // Opens a modal dialog over the point attributes and the PAL manager export attributes
        // held in app settings.
        ObjectAttributes objectAttributes 
            = new(new ObjectAttributesVM(PALManagerEnums.PointAttributes, App.Current.Settings.PALManager.ExportAttributes));
        objectAttributes.ShowDialog();
    }

    [RelayCommand]
    private void Cancel() 
    {
        WeakReferenceMessenger.Default.Send(new ActionCompletedMessage(false));
    }

    private bool CanOk() 
    {
        return PointsChecked || LinesChecked;
    }

    [RelayCommand(CanExecute = nameof(CanOk))]
    private async Task Ok()
    {
        // The completion message is sent only after the export task finishes, so an exception here
        // skips it.
        await _onPALExport(PointsChecked, LinesChecked);
        WeakReferenceMessenger.Default.Send(new ActionCompletedMessage(true));
    }
}
