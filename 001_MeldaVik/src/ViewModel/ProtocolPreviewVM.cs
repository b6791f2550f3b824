using System;
using System.IO;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using MeldaVik.ViewModel.Messages;
using OBMENO_LanguageManager;

namespace MeldaVik.ViewModel
{
  /// <summary>
  /// Class ProtocolPreviewVM.
  /// Implements the <see cref="ObservableObject" />
  /// </summary>
  /// <seealso cref="ObservableObject" />
  public partial class ProtocolPreviewVM : ObservableObject
  {
    /// <summary>
    /// The confirmed
    /// </summary>
    private bool _confirmed;

    #region Observable

    /// <summary>
    /// The web source
    /// </summary>
    [ObservableProperty]
    private Uri _webSource;

    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="ProtocolPreviewVM"/> class.
    /// </summary>
    public ProtocolPreviewVM()
    {
      ObmenoLanguage = App.Current.LanguageManager;
    }

    /// <summary>
    /// Gets the OBMENO language.
    /// </summary>
    /// <value>The OBMENO language.</value>
    public ObmenoLanguageManager ObmenoLanguage { get; }

    /// <summary>
    /// Called when [loaded].
    /// </summary>
    [RelayCommand]
    private void Loaded()
    {
      StringRequestedMessage message = WeakReferenceMessenger.Default.Send<StringRequestedMessage>();
      // The path returned by the reply to the string request is turned into a file URI so the web
      // view can load the local protocol file.
      WebSource = new Uri(Path.Combine(@"file:///" + (string)message));
    }

    /// <summary>
    /// Called when [closed].
    /// </summary>
    [RelayCommand]
    private void Closed()
    {
      // Closing always sends the save message, carrying whether Ok was pressed first; _confirmed
      // is never reset, so it stays true for the life of this instance.
      WeakReferenceMessenger.Default.Send(new SaveProtocolMessage(_confirmed));
    }

    /// <summary>
    /// Opens the settings of the volume calculation, which are the volume assistant's (the main window hands
    /// App.Current.Settings.Volumen to it). Their Ok makes the main window recalculate the volumes; then the
    /// protocol is asked for again.
    /// </summary>
    [RelayCommand]
    private void VolumenSettings()
    {
      new View.VolumenSettings(new VolumenSettingsVM(App.Current.Settings.Volumen)).ShowDialog();
      Loaded();
    }

    /// <summary>
    /// Oks this instance.
    /// </summary>
    [RelayCommand]
    private void Ok()
    {
      _confirmed = true;
    }
  }
}
