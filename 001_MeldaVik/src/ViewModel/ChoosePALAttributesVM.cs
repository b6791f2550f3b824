/*
 * Builds the two attribute pickers, one for point attributes and one for line attributes, and
 * writes the user's picks back to the PAL manager settings. Each picker gets two lists of
 * translated display texts. One list holds the attributes that are not yet saved, and the other
 * holds the saved ones in their saved order. Ok turns the chosen texts back into enum values
 * through a text-to-attribute dictionary for the current language, then replaces both saved lists.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MeldaVik.Model;
using MeldaVik.Utilities;
using System.Collections.ObjectModel;
using System.Linq;

namespace MeldaVik.ViewModel;
public partial class ChoosePALAttributesVM : ObservableObject
{
    /// <summary>
    /// ObmenoLanguage must be set before the Init methods run, since they translate through it.
    /// </summary>
    public ChoosePALAttributesVM()
    {
        ObmenoLanguage = App.Current.LanguageManager;
        PointAttributesVM = new ChooseAttributesVM(InitAllPointAttributes(), InitChoosedPointAttributes());
        LineAttributesVM = new ChooseAttributesVM(InitAllLineAttributes(), InitChoosedLineAttributes());
    }

    public OBMENO_LanguageManager.ObmenoLanguageManager ObmenoLanguage { get; }

    public ChooseAttributesVM PointAttributesVM { get; }

    public ChooseAttributesVM LineAttributesVM { get; }

    private ObservableCollection<string> InitAllPointAttributes()
    {
        ObservableCollection<string> result = [];
        // An attribute that is already in the saved point list is left out here, so it is not
        // offered a second time in the available list.
        foreach (PALManagerEnums.Attributes atr in PALManagerEnums.PointAttributes)
        {
            if (!App.Current.Settings.PALManager.PointAttributes.Contains(atr))
            {
                result.Add(ObmenoLanguage.GetText(Tools.GetTranslationId(atr)));
            }
        }
        return result;
    }

    private ObservableCollection<string> InitChoosedPointAttributes()
    {
        ObservableCollection<string> result = [];
        // This follows the saved order, so the chosen list opens in the order the user last
        // confirmed.
        foreach (PALManagerEnums.Attributes atr in App.Current.Settings.PALManager.PointAttributes)
        {
            result.Add(ObmenoLanguage.GetText(Tools.GetTranslationId(atr)));
        }
        return result;
    }

    private ObservableCollection<string> InitAllLineAttributes()
    {
        ObservableCollection<string> result = [];
        // This mirrors the point version, using the line attribute set and the saved line list.
        foreach (PALManagerEnums.Attributes atr in PALManagerEnums.LineAttributes)
        {
            if (!App.Current.Settings.PALManager.LineAttributes.Contains(atr))
            {
                result.Add(ObmenoLanguage.GetText(Tools.GetTranslationId(atr)));
            }
        }
        return result;
    }

    private ObservableCollection<string> InitChoosedLineAttributes()
    {
        ObservableCollection<string> result = [];
        foreach (PALManagerEnums.Attributes atr in App.Current.Settings.PALManager.LineAttributes)
        {
            result.Add(ObmenoLanguage.GetText(Tools.GetTranslationId(atr)));
        }
        return result;
    }

#pragma warning disable CS8825
    [RelayCommand]
#pragma warning restore CS8825
    private void Ok()
    {
        System.Collections.Generic.Dictionary<string, PALManagerEnums.Attributes> dict = Tools.GetTranslationDictionary(ObmenoLanguage, PALManagerEnums.PointAttributes);
        // Each chosen text is looked up in a dictionary built with the same language that produced
        // the texts. A text with no key makes the indexer throw. The new list replaces the saved
        // one and keeps the order shown in the chosen list.
        App.Current.Settings.PALManager.PointAttributes = [.. PointAttributesVM.ChoosedAttributes.Select(x => dict[x])];

        // A separate dictionary is built from the line attribute set, so only line attribute texts
        // resolve here.
        dict = Tools.GetTranslationDictionary(ObmenoLanguage, PALManagerEnums.LineAttributes);
        App.Current.Settings.PALManager.LineAttributes = [.. LineAttributesVM.ChoosedAttributes.Select(x => dict[x])];
    }
}
