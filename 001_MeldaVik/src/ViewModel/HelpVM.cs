/*
 * Drives the help view by choosing the address it shows: the online help when Tools.UriAvailable
 * reports it reachable, and otherwise a local PDF beside the executable. Loaded turns on messenger
 * registration and sets the start page. Closed turns registration off, so a
 * HelpActionChangedMessage reaches Receive only while the view is open. Receive looks up the
 * message's HelpAction in the page table and appends that fragment to the online help address. The
 * view follows the result through the generated WebSource property.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using MeldaVik.Model;
using MeldaVik.Utilities;
using MeldaVik.ViewModel.Messages;
using OBMENO_LanguageManager;
using System.IO;
using System.Windows;

namespace MeldaVik.ViewModel;

public partial class HelpVM : ObservableRecipient, IRecipient<HelpActionChangedMessage>
{
    /// <summary>
    /// Path.Combine with a single argument returns it unchanged, so this is plain concatenation of
    /// the scheme prefix, the application base directory and the file name; no separator is
    /// inserted, so the base directory string must already end with one.
    /// </summary>
    private readonly Uri _offlineUri = new(Path.Combine("file:///" + AppDomain.CurrentDomain.BaseDirectory + "Kurzanleitung.pdf"));
    /// <summary>
    /// Online help start page; the fragments from _pages are appended to its AbsoluteUri.
    /// </summary>
    private readonly Uri _helpUri = new("https://www.help-portal.example/downloads/help/Pilot/3DPlanmanager/3-0-0/Default.htm");
    /// <summary>
    /// Maps context help actions to the fragment of their page in the online help. Each value
    /// starts with '#', so appending it to the start page gives an address of the form
    /// .../Default.htm#Pages/... . Only actions listed here can be shown online by Receive.
    /// </summary>
    private readonly Dictionary<HelpAction, string> _pages = new()
    {
        // Navigationsleiste
        { HelpAction.OsnapMode, "#Pages/AUFG_Navigationsleiste_Punktfang%20verwenden.htm?TocPath=Funktionen%2520im%2520Kontext%2520der%2520Navigationsleiste%257C_____5" },
        { HelpAction.LayerManager, "#Pages/AUFG_Mit%20dem%20Layermanager%20arbeiten.htm?TocPath=Funktionen%2520im%2520Kontext%2520der%2520Navigationsleiste%257C_____2" },

        // Funktionsgruppe Zeichnen
        { HelpAction.DrawPoint, "#Pages/AUFG_Zeichnen_Einen%20neuen%20Punkt%20erstellen.htm?TocPath=Funktionen%2520im%2520Kontext%2520der%2520Funktionsgrupppe%2520Zeichnen%257C_____1" },
        { HelpAction.DrawPolyline, "#Pages/AUFG_Zeichnen_Einen%20Linienzug%20erstellen.htm?TocPath=Funktionen%2520im%2520Kontext%2520der%2520Funktionsgrupppe%2520Zeichnen%257C_____2" },
        { HelpAction.DrawOffset, "#Pages/AUFG_Zeichnen_Eine%20Parallele%20erstellen.htm?TocPath=Funktionen%2520im%2520Kontext%2520der%2520Funktionsgrupppe%2520Zeichnen%257C_____3" },
        { HelpAction.DrawArc, "#Pages/AUFG_Zeichnen_Einen%20Bogen%20erstellen.htm?TocPath=Funktionen%2520im%2520Kontext%2520der%2520Funktionsgrupppe%2520Zeichnen%257C_____4" },
        { HelpAction.DrawText, "#Pages/AUFG_Zeichnen_Einen%20Text%20einfügen.htm?TocPath=Funktionen%2520im%2520Kontext%2520der%2520Funktionsgrupppe%2520Zeichnen%257C_____5" },

        // Funktionsgruppe Rechnen
        { HelpAction.Distance, "#Pages/AUFG_Rechnen_Abstand%20berechnen.htm?TocPath=Funktionen%2520im%2520Kontext%2520der%2520Funktionsgrupppe%2520Rechnen%257C_____1" },
        { HelpAction.Area, "#Pages/AUFG_Rechnen_Länge%20Linienzug%20Fläche%20berechnen.htm?TocPath=Funktionen%2520im%2520Kontext%2520der%2520Funktionsgrupppe%2520Rechnen%257C_____2" },
        { HelpAction.OBMENO_Volume, "#Pages/AUFG_Rechnen_Volumen%20berechnen.htm?TocPath=Funktionen%2520im%2520Kontext%2520der%2520Funktionsgrupppe%2520Rechnen%257C_____3" },
        { HelpAction.Georeferencing, "#Pages/AUFG_Rechnen_Georeferenzieren.htm?TocPath=Funktionen%2520im%2520Kontext%2520der%2520Funktionsgrupppe%2520Rechnen%257C_____4" },

        // Funktionsgruppe DGM
        { HelpAction.DGMBuild, "#Pages/AUFG_DGM%20vermaschen.htm?TocPath=Funktionen%2520im%2520Kontext%2520der%2520Funktionsgrupppe%2520DGM%257C_____1" },
        { HelpAction.DGMChangeTriangles, "#Pages/AUFG_DGM%20Dreiecke%20tauschen.htm?TocPath=Funktionen%2520im%2520Kontext%2520der%2520Funktionsgrupppe%2520DGM%257C_____2" },
        { HelpAction.DGMRemoveTriangles, "#Pages/AUFG_DGM%20Dreiecke%20löschen.htm?TocPath=Funktionen%2520im%2520Kontext%2520der%2520Funktionsgrupppe%2520DGM%257C_____3" },
        { HelpAction.DGMContourLines, "#Pages/AUFG_DGM%20Höhenlinien%20darstellen.htm?TocPath=Funktionen%2520im%2520Kontext%2520der%2520Funktionsgrupppe%2520DGM%257C_____4" },
        { HelpAction.DGMOffset, "#Pages/AUFG_DGM%20Höhenversatz.htm?TocPath=Funktionen%2520im%2520Kontext%2520der%2520Funktionsgrupppe%2520DGM%257C_____5" },

        // Funktionsgruppe Import
        { HelpAction.ImportDGM, "#Pages/AUFG_Import_DGM%20importieren.htm?TocPath=Funktionen%2520im%2520Kontext%2520der%2520Funktionsgrupppe%2520Import%257C_____1" },
        { HelpAction.ImportPlan, "#Pages/AUFG_Import_Plan%20importieren.htm?TocPath=Funktionen%2520im%2520Kontext%2520der%2520Funktionsgrupppe%2520Import%257C_____2" },
        { HelpAction.ImportPoints, "#Pages/AUFG_Import_Punkte%20importieren.htm?TocPath=Funktionen%2520im%2520Kontext%2520der%2520Funktionsgrupppe%2520Import%257C_____3" },
        { HelpAction.ImportImage, "#Pages/AUFG_Import_Bild%20importieren.htm?TocPath=Funktionen%2520im%2520Kontext%2520der%2520Funktionsgrupppe%2520Import%257C_____4" },
        { HelpAction.ImportPAL, "#Pages/AUFG_Import_Bild%20importieren.htm?TocPath=Funktionen%2520im%2520Kontext%2520der%2520Funktionsgrupppe%2520Import%257C_____4" },

        // Funktionsgruppe Export
        { HelpAction.ExportPlan, "#Pages/AUFG_Export_Plan%20exportieren.htm?TocPath=Funktionen%2520im%2520Kontext%2520der%2520Funktionsgrupppe%2520Export%257C_____2" },
        { HelpAction.ExportPoints, "#Pages/AUFG_Export_Punkte%20exportieren.htm?TocPath=Funktionen%2520im%2520Kontext%2520der%2520Funktionsgrupppe%2520Export%257C_____3" },
        { HelpAction.ExportDGM, "#Pages/AUFG_Export_DGM%20exportieren.htm?TocPath=Funktionen%2520im%2520Kontext%2520der%2520Funktionsgrupppe%2520Export%257C_____4" },
        { HelpAction.ExportPAL, "#Pages/AUFG_Export_PAL%20exportieren.htm?TocPath=Funktionen%2520im%2520Kontext%2520der%2520Funktionsgrupppe%2520Export%257C_____5" },
        { HelpAction.ExportPDF, "#Pages/AUFG_Export_Aufmassblatt%20exportieren.htm?TocPath=Funktionen%2520im%2520Kontext%2520der%2520Funktionsgrupppe%2520Export%257C_____6" },

        // Funktionsgruppe Ansicht
        { HelpAction.View3DControl, "#Pages/AUFG_Ansicht_3D-Steuerung%20verwenden.htm?TocPath=Funktionen%2520im%2520Kontext%2520der%2520Funktionsgrupppe%2520Ansicht%257C_____1" },
        { HelpAction.ViewCrop, "#Pages/AUFG_Ansicht%20Zuschneiden.htm?TocPath=Funktionen%2520im%2520Kontext%2520der%2520Funktionsgrupppe%2520Ansicht%257C_____2" },
        { HelpAction.ViewCropAnalyse, "#Pages/AUFG_Ansicht_Ausreisser.htm?TocPath=Funktionen%2520im%2520Kontext%2520der%2520Funktionsgrupppe%2520Ansicht%257C_____3" },
        { HelpAction.ViewSelectSimilar, "#Pages/AUFG_Ansicht_Ähnliche%20wählen.htm?TocPath=Funktionen%2520im%2520Kontext%2520der%2520Funktionsgrupppe%2520Ansicht%257C_____4" },
        { HelpAction.ViewCopyProperties, "#Pages/AUFG_Ansicht_Eigenschaften%20kopieren.htm?TocPath=Funktionen%2520im%2520Kontext%2520der%2520Funktionsgrupppe%2520Ansicht%257C_____5" },
        { HelpAction.ViewRenderMode, "#Pages/AUFG_Ansicht_Fläche%20Gitter.htm?TocPath=Funktionen%2520im%2520Kontext%2520der%2520Funktionsgrupppe%2520Ansicht%257C_____6" },
        { HelpAction.ViewLineal, "#Pages/AUFG_Ansicht_Lineal.htm?TocPath=Funktionen%2520im%2520Kontext%2520der%2520Funktionsgrupppe%2520Ansicht%257C_____7" },
        { HelpAction.ViewHatch, "#Pages/AUFG_Ansicht_Schraffur.htm?TocPath=Funktionen%2520im%2520Kontext%2520der%2520Funktionsgrupppe%2520Ansicht%257C_____8" },

        // Funktionsgruppe OBMENO+
        { HelpAction.OBMENO_Excavation, "#Pages/AUFG_OBMENO_Baugrubenassistent%20verwenden.htm?TocPath=Funktionen%2520im%2520Kontext%2520der%2520Funktionsgrupppe%2520OBMENO%252B%257C_____1" },
        { HelpAction.OBMENO_PALManager, "#Pages/AUFG_OBMENO_PAL%20Manager%20verwenden.htm?TocPath=Funktionen%2520im%2520Kontext%2520der%2520Funktionsgrupppe%2520OBMENO%252B%257C_____2" },
        { HelpAction.Tools,"#Pages/AUFG_Werkezeuge_Werkzeuge%20verwenden.htm?TocPath=Funktionen%2520im%2520Kontext%2520der%2520Funktionsgrupppe%2520Werkzeuge%257C_____1" },

    };

    /// <summary>
    /// The generator creates the public WebSource property, which raises change notification only
    /// when the new Uri differs from the stored one.
    /// </summary>
    [ObservableProperty] private Uri _webSource;

    public HelpVM()
    {
        // Requires Application.Current to be the App type with its LanguageManager set; the cast
        // throws otherwise, and the ! only silences the nullable warning.
        ObmenoLanguage = ((App)Application.Current).LanguageManager!;
    }

    /// <summary>
    /// Exposes the application's shared language manager to the view.
    /// </summary>
    public ObmenoLanguageManager ObmenoLanguage { get; }

    /// <summary>
    /// Generated as LoadedCommand. Setting IsActive makes ObservableRecipient register this
    /// instance for every IRecipient message type it implements, so help action messages reach
    /// Receive from here on.
    /// </summary>
    [RelayCommand]
    private void Loaded()
    {
        IsActive = true;
        // Start page without a specific topic: the online start page if it is reachable, else the
        // offline PDF.
        WebSource = Tools.UriAvailable(_helpUri) ? _helpUri : _offlineUri;
    }

    [RelayCommand]
    private void Closed()
    {
        // Unregisters from the messenger, so a closed view no longer reacts to help action
        // messages.
        IsActive = false;
    }

    /// <summary>
    /// Runs for each HelpActionChangedMessage while active. Reachability is checked again on every
    /// message, so the view can switch between online and offline help as the connection changes.
    /// </summary>
    public void Receive(HelpActionChangedMessage message)
    {
        // Resetting to a blank page first guarantees a change notification for the final value,
        // even when it equals the current one, such as the offline PDF twice in a row, so the view
        // loads it again.
        WebSource = new Uri("about:blank");

        if (Tools.UriAvailable(_helpUri))
        {
            // An action without an entry in _pages makes the indexer throw KeyNotFoundException;
            // Path.Combine with one argument returns the concatenated string as is.
            WebSource = new Uri(Path.Combine(_helpUri.AbsoluteUri + _pages[message.Value]));
        }
        else
        {
            // Offline, the same PDF is shown for every action.
            WebSource = _offlineUri;
        }
    }
}
