using CommunityToolkit.Mvvm.ComponentModel;
using MeldaVik.Model;
using MeldaVik.Utilities;
using obmeno.PaL;
using OBMENO_LanguageManager;
using System.Collections.Generic;

namespace MeldaVik.ViewModel;

/// <summary>
/// Info panel of a picked line of a points-and-lines set (<see cref="Interfaces.IPALManager.FindObmenoLine"/>), as
/// <see cref="PALPointInfoVM"/> for a point.
/// </summary>
public partial class PALLineInfoVM : ObservableObject
{
    public PALLineInfoVM(CL_obmenoLine line, string mediaPath)
    {
        ObmenoLanguage = App.Current.LanguageManager;
        Title = ObmenoLanguage.GetText(223);
        Attributes = PALPointInfoVM.GetAttributeRows(ObmenoLanguage, Tools.GetAttributes(line), PALManagerEnums.LineAttributes, mediaPath);
    }

    public ObmenoLanguageManager ObmenoLanguage { get; }

    public string Title { get; }

    public List<KeyValuePair<string, string>> Attributes { get; }
}
