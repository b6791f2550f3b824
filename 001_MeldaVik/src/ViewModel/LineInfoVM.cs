/*
 * Shows a line's length, inclination and direction as label and value string pairs. They are built
 * once in the constructor and rebuilt from _lineInfo whenever the inherited CoordinatesVm raises
 * CoordinatesChanged.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using MeldaVik.Interfaces;
using MeldaVik.Utilities;
using System;

#nullable enable

namespace MeldaVik.ViewModel;

public partial class LineInfoVM : BaseInfoVM
{
    private readonly ILineInfo _lineInfo;
    private readonly IVdContainer _vdContainer;

    [ObservableProperty]
    private string _text1;

    [ObservableProperty]
    private string _text2;

    [ObservableProperty]
    private string _text3;

    [ObservableProperty]
    private string _info1;

    [ObservableProperty]
    private string _info2;

    [ObservableProperty]
    private string _info3;

    /// <summary>
    /// This form sets only the title, so the three label fields and the three value fields stay
    /// null.
    /// </summary>
    public LineInfoVM()
    {
        Title = "Linie";
    }

    public LineInfoVM(ILineInfo lineInfo, IVdContainer vdContainer)
        : base(lineInfo, vdContainer)
    {
        _lineInfo = lineInfo;
        _vdContainer = vdContainer;
        // The handler rereads the length, inclination and direction from _lineInfo, so the shown
        // values follow later coordinate edits.
        CoordinatesVm.CoordinatesChanged += OnCoordinatesChanged;

        Title = Tools.GetObjectTitle(_lineInfo.GetType(), ObmenoLanguage);
        _text1 = ObmenoLanguage.GetText(139) + ":";
        // This rounds to three places, so a length of 12.34567 shows as "12.346m".
        _info1 = Math.Round(_lineInfo.Length, 3) + "m";
        _text2 = ObmenoLanguage.GetText(265) + ":";
        _info2 = "1 -> 2 = " + Math.Round(_lineInfo.Inclination, 3) + "%";
        _text3 = ObmenoLanguage.GetText(116) + ":";
        _info3 = Math.Round(_lineInfo.Direction, 4) + "°";
    }

    private void OnCoordinatesChanged(object? sender, EventArgs e)
    {
        UpdateInfo();
    }

    private void UpdateInfo()
    {
        // These writes go through the generated properties so the view is notified, while the
        // constructor assigns the backing fields directly.
        Info1 = Math.Round(_lineInfo.Length, 3) + "m";
        Info2 = "1 -> 2 = " + Math.Round(_lineInfo.Inclination, 3) + "%";
        Info3 = Math.Round(_lineInfo.Direction, 4) + "°";
    }
}
