using CommunityToolkit.Mvvm.ComponentModel;
using MeldaVik.Model;
using MeldaVik.Utilities;
using obmeno.PaL;
using OBMENO_LanguageManager;
using System.Collections.Generic;
using System.IO;

namespace MeldaVik.ViewModel;

/// <summary>
/// Info panel of a picked point of a points-and-lines set (<see cref="Interfaces.IPALManager.FindObmenoPoint"/>):
/// its attributes, read only, under their translated names. An attachment is shown with the media folder of its set.
/// </summary>
public partial class PALPointInfoVM : ObservableObject
{
    public PALPointInfoVM(CL_obmenoPoint point, string mediaPath)
    {
        ObmenoLanguage = App.Current.LanguageManager;
        Title = ObmenoLanguage.GetText(258);
        Attributes = GetAttributeRows(ObmenoLanguage, Tools.GetAttributes(point), PALManagerEnums.PointAttributes, mediaPath);
    }

    public ObmenoLanguageManager ObmenoLanguage { get; }

    public string Title { get; }

    public List<KeyValuePair<string, string>> Attributes { get; }

    /// <summary>
    /// One row per attribute: its text and its value as the text export writes it.
    /// </summary>
    internal static List<KeyValuePair<string, string>> GetAttributeRows(ObmenoLanguageManager language, PALAttributes attributes,
        List<PALManagerEnums.Attributes> shownAttributes, string mediaPath)
    {
        var rows = new List<KeyValuePair<string, string>>();
        foreach (PALManagerEnums.Attributes attribute in shownAttributes)
        {
            string value = Tools.BuildAttributesString(attributes, [attribute], string.Empty);
            if (attribute == PALManagerEnums.Attributes.Attachment && !string.IsNullOrEmpty(value))
                value = Path.Combine(mediaPath, value);
            rows.Add(new(language.GetText(Tools.GetTranslationId(attribute)), value));
        }
        return rows;
    }
}
