using System.IO;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MeldaVik.Interfaces;
using MeldaVik.Model;
using OBMENO_LanguageManager;
using OBMENO_Utilities;
using OBMENO_Utilities.Model;

namespace MeldaVik.ViewModel;

/// <summary>
/// Panel that defines a layout (<see cref="PrintDef"/>): the paper frame follows the cursor until the insertion
/// point (its lower left corner) is picked in the drawing, then the layout is added and becomes the active one.
/// </summary>
public partial class LayoutExportVM : ObservableObject
{
    private readonly IVdContainer _vdContainer;

    [ObservableProperty, NotifyCanExecuteChangedFor(nameof(AddLayoutCommand))]
    private string _layoutName = string.Empty;

    [ObservableProperty]
    private EPaperFormat _paperFormat = EPaperFormat.A4;

    [ObservableProperty]
    private bool _landscape = true;

    /// <summary>
    /// Drawing units per millimetre of paper, as the frame is drawn (<see cref="PrintDef.Scale"/>).
    /// </summary>
    [ObservableProperty]
    private double _scale = 1.0;

    [ObservableProperty]
    private bool _titleBlock;

    /// <summary>
    /// Millimetres between the sheet's edge and the frame.
    /// </summary>
    [ObservableProperty]
    private int _frameOffset = 10;

    public LayoutExportVM(IVdContainer vdContainer)
    {
        _vdContainer = vdContainer;
        ObmenoLanguage = App.Current.LanguageManager;
    }

    public ObmenoLanguageManager ObmenoLanguage { get; }

    /// <summary>
    /// The title block is inserted from the template file; without it there is none to offer.
    /// </summary>
    public bool TitleBlockAvailable => File.Exists(Paths.TitleBlockFilePath);

    private bool CanAddLayout() => !string.IsNullOrWhiteSpace(LayoutName);

    /// <summary>
    /// A name that a layout or the model already has is refused; a cancelled pick adds nothing.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanAddLayout))]
    private void AddLayout()
    {
        if (_vdContainer.LayoutExists(LayoutName))
        {
            ObmenoWindowManager.ShowObmenoMessageBox(ObmenoLanguage.GetText(2503), ObmenoLanguage.GetText(2504),
                EObmenoMessageBoxButton.OK, EObmenoMessageBoxImage.Information);
            return;
        }
        var printDef = new PrintDef
        {
            PaperFormat = PaperFormat,
            Landscape = Landscape,
            Scale = Scale,
            TitleBlock = TitleBlock,
            TitleBlockFilePath = Paths.TitleBlockFilePath,
            FrameOffset = FrameOffset
        };
        _vdContainer.RegisterOnPrintArea(printDef);
        bool picked = _vdContainer.GetUserPoint(out printDef.InsertionPoint, ObmenoLanguage.GetText(2502));
        _vdContainer.DeregisterOnPrintArea();
        if (picked)
            _vdContainer.AddLayout(LayoutName, printDef);
    }
}
