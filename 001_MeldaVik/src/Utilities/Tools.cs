using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Text.RegularExpressions;
using VectorDraw.Professional.vdObjects;
using Color = System.Windows.Media.Color;
using Language = OBMENO_LanguageManager.Language;
using OBMENO_LanguageManager;
using MeldaVik.Model;
using OBMENO_Files.Model;
using obmeno.PaL;

namespace MeldaVik.Utilities;

/// <summary>
/// Stateless helpers shared by the plan views, the print and save dialogs, the point and line
/// export and the reference-point registration.
/// </summary>
public static class Tools
{
    #region Color

    /// <summary>
    ///     Converts a given colorBrush to a color for System.Drawing
    /// </summary>
    /// <param name="colorBrush"></param>
    /// <returns></returns>
    public static System.Drawing.Color ConvertToSystemDrawingColor(System.Windows.Media.SolidColorBrush colorBrush)
    {
        // Copies all four channels unchanged, so a brush's transparency carries over to the
        // System.Drawing side.
        return System.Drawing.Color.FromArgb(
            colorBrush.Color.A,
            colorBrush.Color.R,
            colorBrush.Color.G,
            colorBrush.Color.B);
    }
    
    /// <summary>
    ///     Adds transparency on color
    /// </summary>
    /// <param name="color"></param>
    /// <param name="alphaBlending"></param>
    /// <returns></returns>
    public static System.Drawing.Color AddTransparency(this System.Drawing.Color color, byte alphaBlending)
    {
        // Keeps R, G and B and replaces only the alpha; 0 gives a fully transparent colour and 255
        // an opaque one.
        return System.Drawing.Color.FromArgb(alphaBlending, color.R, color.G, color.B);
    }
    
    /// <summary>
    ///     Converts System.Drawing.Color to WPF SolidColorBrush.
    /// </summary>
    /// <param name="color">System.Drawing.Color to convert.</param>
    /// <returns>WPF SolidColorBrush.</returns>
    public static System.Windows.Media.SolidColorBrush ConvertToSolidColorBrush(System.Drawing.Color color)
    {
        // Alpha is taken from the source colour, so a transparent System.Drawing colour stays
        // transparent in WPF.
        Color wpfColor = Color.FromArgb(color.A, color.R, color.G, color.B);
        return new System.Windows.Media.SolidColorBrush(wpfColor);
    }
    
    /// <summary>
    ///     Converts System.Drawing.Color to WPF SolidColorBrush, adjusting the alpha value.
    /// </summary>
    /// <param name="color">System.Drawing.Color to convert.</param>
    /// <param name="alphaBlending">The alpha value to set for the WPF SolidColorBrush.</param>
    /// <returns>WPF SolidColorBrush with adjusted alpha.</returns>
    public static System.Windows.Media.SolidColorBrush ConvertToSolidColorBrush(System.Drawing.Color color, byte alphaBlending)
    {
        // The alpha of the source colour is ignored and replaced by alphaBlending.
        Color wpfColor = Color.FromArgb(alphaBlending, color.R, color.G, color.B);
        return new System.Windows.Media.SolidColorBrush(wpfColor);
    }
    

    #endregion    

    #region Names
    
    /// <summary>
    ///     Gets the title of the right drawn object. Probably overkill way to do it
    /// </summary>
    /// <param name="type"></param>
    /// <param name="languageManager"></param>
    /// <returns></returns>
    public static string GetObjectTitle(Type? type, ObmenoLanguageManager languageManager)
    {
        // Exact type comparison: a subclass of one of these Info types, or a null type, falls
        // through to the generic title 261.
        if (type == typeof(PointInfo))
            return languageManager.GetText(258);
        if (type == typeof(BlockInfo))
            return languageManager.GetText(333);
        if (type == typeof(PolylineInfo))
            return languageManager.GetText(31);
        if (type == typeof(LineInfo))
            return languageManager.GetText(223);
        if (type == typeof(ArcInfo))
            return languageManager.GetText(33);
        if (type == typeof(CircleInfo))
            return languageManager.GetText(259);
        if (type == typeof(EllipseInfo))
            return languageManager.GetText(334);
        if (type == typeof(TextInfo))
            return languageManager.GetText(260);
        return languageManager.GetText(261);
    }

    /// <summary>
    ///     Gets the title of the right draw object group. Yes, this also is probably overkill way to do it
    /// </summary>
    /// <param name="type"></param>
    /// <param name="languageManager"></param>
    /// <returns></returns>
    public static string GetGroupTitle(Type? type, ObmenoLanguageManager languageManager)
    {
        // Same type order as GetObjectTitle, but each branch returns the plural group heading;
        // unknown or null types fall back to 257.
        if (type == typeof(PointInfo))
            return languageManager.GetText(249);
        if (type == typeof(BlockInfo))
            return languageManager.GetText(250);
        if (type == typeof(PolylineInfo))
            return languageManager.GetText(251);
        if (type == typeof(LineInfo))
            return languageManager.GetText(252);
        if (type == typeof(ArcInfo))
            return languageManager.GetText(253);
        if (type == typeof(CircleInfo))
            return languageManager.GetText(254);
        if (type == typeof(EllipseInfo))
            return languageManager.GetText(255);
        if (type == typeof(TextInfo))
            return languageManager.GetText(256);
        return languageManager.GetText(257);
    }

    #endregion
    #region Lists

    /// <summary>
    ///     Merges a list of lists into one list
    /// </summary>
    /// <param name="lists"></param>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public static List<T?> MergeLists<T>(List<List<T?>> lists) where T : class
    {
        // Nested lists are appended in order and null entries are kept. A null inner list makes
        // AddRange throw.
        var result = new List<T?>();
        foreach (var list in lists)
            result.AddRange(list);
        return result;
    }

    #endregion
    #region Text manipulation

    /// <summary>
    ///     Gets the last number of given string and increases it by one and merges it together again
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static string FindAndIncrementNumber(string name)
    {
        // Only digits at the very end of the name are matched, so "Line12a" gets a 1 appended and
        // gives "Line12a1".
        Regex regex = new Regex(@"\d+$");
        if (regex.IsMatch(name))
        {
            // Convert.ToInt32 throws OverflowException when the trailing digits exceed
            // int.MaxValue.
            int number = Convert.ToInt32(regex.Match(name).Value);
            // The digits to cut are counted from the parsed number, not from the match. Leading
            // zeros are therefore kept and the result shifts: "P007" parses to 7, cuts one
            // character and gives "P008", while "P09" gives "P010".
            var oldNumber = number.ToString().Length;
            return name.Substring(0, name.Length - oldNumber) + ++number;
        }

        // A name without trailing digits gets a 1 appended, so "Wall" becomes "Wall1".
        int i = 1;
        return name + i;
    }

    #endregion
    #region  Print and Saving

    /// <summary>
    ///     Gets the width and height in Milimeters and Inches depending on the paper format
    /// </summary>
    /// <param name="paperFormat"></param>
    /// <param name="inches"></param>
    /// <returns></returns>
    public static Tuple<int, int> GetPaperSize(EPaperFormat paperFormat, bool inches)
    {
        // Returns width and height in portrait order. The inch values are in hundredths of an
        // inch, e.g. A4 gives 210 x 297 mm or 827 x 1169.
        switch (paperFormat)
        {
            case EPaperFormat.A0:
                return new Tuple<int, int>(inches ? 3311 : 841, inches ? 4681 : 1189);
            case EPaperFormat.A1:
                return new Tuple<int, int>(inches ? 2339 : 594, inches ? 3311 : 841);
            case EPaperFormat.A2:
                return new Tuple<int, int>(inches ? 1654 : 420, inches ? 2339 : 594);
            case EPaperFormat.A3:
                return new Tuple<int, int>(inches ? 1169 : 297, inches ? 1654 : 420);
            case EPaperFormat.A4:
                return new Tuple<int, int>(inches ? 827 : 210, inches ? 1169 : 297);
            default:
                // Any paper format other than A0 to A4 throws instead of returning a default size.
                throw new ArgumentOutOfRangeException(nameof(paperFormat), paperFormat, null);
        }
    }

    /// <summary>
    ///     Gets the papersize by size in hundredths of an inch
    /// </summary>
    /// <param name="width"></param>
    /// <param name="height"></param>
    /// <returns></returns>
    public static EPaperFormat? GetPaperFormat(int width, int height)
    {
        // Takes sizes in hundredths of an inch and accepts both portrait and landscape. These
        // pairs must stay equal to the inch values in GetPaperSize so that a round trip works.
        switch (width)
        {
            case 3311 when height == 4681:
            case 4681 when height == 3311:
                return EPaperFormat.A0;
            case 2339 when height == 3311:
            case 3311 when height == 2339:
                return EPaperFormat.A1;
            case 1654 when height == 2339:
            case 2339 when height == 1654:
                return EPaperFormat.A2;
            case 1169 when height == 1654:
            case 1654 when height == 1169:
                return EPaperFormat.A3;
            case 827 when height == 1169:
            case 1169 when height == 827:
                return EPaperFormat.A4;
            default:
                // Any size that does not match exactly returns null, so callers must handle custom
                // paper sizes.
                return null;
        }
    }

    /// <summary>
    ///     Gets the the new title of the mainwindow depending on the file name and its modified state
    /// </summary>
    /// <param name="appName"></param>
    /// <param name="fileName"></param>
    /// <param name="modified"></param>
    /// <returns></returns>
    public static string GetNewTitle(string appName, string fileName, bool modified)
    {
        // Null and empty file names are treated alike; an unsaved but modified document shows ".*"
        // in place of the name.
        if(string.IsNullOrEmpty(fileName))
            return modified ? appName + "[.*]" : appName;
        
        // The asterisk inside the brackets marks unsaved changes, e.g. App[plan.vdml*].
        return modified ? appName + "[" + fileName + "*]" : appName + "[" + fileName + "]";
    }
    
    /// <summary>
    ///     Finds the index of the filters for the file dialog
    /// </summary>
    /// <param name="filters"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static int FindFilterIndex(string? filters, string name)
    {
        // A dialog filter string alternates description|pattern, so only the even entries, the
        // descriptions, are compared against name.
        var filterList = filters?.Split('|').Where((_, i) => i % 2 == 0).ToList();
        
        // A null filter string returns -1, the same as "not found", so callers do not need to tell
        // the two apart.
        if(filterList == null || filterList.Count == 0)
            return -1;
        
        // The returned index is zero-based and counts filter pairs; name must equal the whole
        // description exactly, including case.
        return filterList.FindIndex(x => x == name);
    }

    #endregion

    #region WindowLanguage and Language
    
    /// <summary>
    ///     Returns the language name for the given language
    /// </summary>
    /// <param name="language"></param>
    /// <returns></returns>
    public static string GetWindowsLanguage(Language language)
    {
        // Czech maps to "CS", not "CZ". Any other language falls back to English.
        switch (language)
        {
            case Language.DE:
                return "DE";
            case Language.EN:
                return "EN";
            case Language.FR:
                return "FR";
            case Language.PL:
                return "PL";
            case Language.CZ:
                return "CS";
            default:
                return "EN";
        }
    }
    
    /// <summary>
    ///     Returns the language as AldenorGEO_XLS.Basic_functions.eAldenorLanguage for the given language
    /// </summary>
    /// <param name="language"></param>
    /// <returns></returns>
    public static aldenor.Language.eAldenorLanguage GetAldenorLanguage(Language language)
    {
        // Languages without a case here map to aldenorLanguage_unknown rather than throwing.
        switch (language)
        {
            case Language.DE:
                return aldenor.Language.eAldenorLanguage.aldenorLanguage_German;
            case Language.EN:
                return aldenor.Language.eAldenorLanguage.aldenorLanguage_English;
            case Language.FR:
                return aldenor.Language.eAldenorLanguage.aldenorLanguage_French;
            case Language.PL:
                return aldenor.Language.eAldenorLanguage.aldenorLanguage_Polish;
            case Language.CZ:
                return aldenor.Language.eAldenorLanguage.aldenorLanguage_Czech;
            default:
                return aldenor.Language.eAldenorLanguage.aldenorLanguage_unknown;
        }
    }
    
    public static string GetStringLanguage(aldenor.Language.eAldenorLanguage language)
    {
        switch (language)
        {
            // aldenorLanguage_unknown is grouped with German, so an unmapped language from
            // GetAldenorLanguage ends up as "de-DE".
            case aldenor.Language.eAldenorLanguage.aldenorLanguage_unknown:
            case aldenor.Language.eAldenorLanguage.aldenorLanguage_German:
                return "de-DE";
            case aldenor.Language.eAldenorLanguage.aldenorLanguage_English:
                return "en-GB";
            case aldenor.Language.eAldenorLanguage.aldenorLanguage_Italian:
                return "it-IT";
            case aldenor.Language.eAldenorLanguage.aldenorLanguage_French:
                return "fr-FR";
            case aldenor.Language.eAldenorLanguage.aldenorLanguage_Spanish:
                return "es-ES";
            case aldenor.Language.eAldenorLanguage.aldenorLanguage_Polish:
                return "pl-PL";
            case aldenor.Language.eAldenorLanguage.aldenorLanguage_Czech:
                return "cs-CZ";
            case aldenor.Language.eAldenorLanguage.aldenorLanguage_Russian:
                return "ru-RU";
            default:
                return "de-DE";
        }
    }

    #endregion
    #region Attributes

    /// <summary>
    ///     Returns the translationId for the given attribute
    /// </summary>
    /// <param name="attribute"></param>
    /// <returns></returns>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public static int GetTranslationId(PALManagerEnums.Attributes attribute)
    {
        // The same ids are passed to languageManager.GetText; Layername shares 140 with
        // MengenAttributes.Layer, and Number shares 440.
        switch (attribute)
        {
            case PALManagerEnums.Attributes.Number:
                return 440;
            case PALManagerEnums.Attributes.X:
                return 340;
            case PALManagerEnums.Attributes.Y:
                return 341;
            case PALManagerEnums.Attributes.Z:
                return 342;
            case PALManagerEnums.Attributes.Code:
                return 441;
            case PALManagerEnums.Attributes.Description:
                return 442;
            case PALManagerEnums.Attributes.Layername:
                return 140;
            case PALManagerEnums.Attributes.Precision:
                return 443;
            case PALManagerEnums.Attributes.WGS84:
                return 446;
            case PALManagerEnums.Attributes.CreatedAt:
                return 415;
            case PALManagerEnums.Attributes.LastChangedAt:
                return 416;
            case PALManagerEnums.Attributes.Attachment:
                return 444;
            case PALManagerEnums.Attributes.Closed:
                return 445;
            case PALManagerEnums.Attributes.IsArea:
                return 66;
            default:
                // Attributes missing from this switch throw, which also breaks
                // GetTranslationDictionary for any list that contains them.
                throw new ArgumentOutOfRangeException(nameof(attribute), attribute, null);
        }
    }
    
    /// <summary>
    ///     Returns the translationId for the given attribute
    /// </summary>
    /// <param name="attribute"></param>
    /// <returns></returns>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public static int GetTranslationId(MengenAttributes attribute)
    {
        // Every value of MengenAttributes needs a case here, because GetTranslationDictionary
        // iterates all of them and would otherwise throw.
        switch (attribute)
        {
            case MengenAttributes.Number:
                return 440;
            case MengenAttributes.Object:
                return 142;
            case MengenAttributes.Layer:
                return 140;
            case MengenAttributes.Quantity:
                return 764;
            case MengenAttributes.Length:
                return 139;
            case MengenAttributes.Area:
                return 267;
            case MengenAttributes.Color:
                return 131;
            case MengenAttributes.LineType:
                return 246;
            default:
                throw new ArgumentOutOfRangeException(nameof(attribute), attribute, null);
        }
    }

    /// <summary>
    ///     Returns a translationDictionary with the attribute names as key and the attribute as value
    /// </summary>
    /// <param name="languageManager"></param>
    /// <param name="allAttributes"></param>
    /// <returns></returns>
    public static Dictionary<string, PALManagerEnums.Attributes> GetTranslationDictionary(ObmenoLanguageManager languageManager, List<PALManagerEnums.Attributes> allAttributes)
    {
        // The translated text is the key. Two attributes with the same text in the current
        // language make Add throw ArgumentException, and so does a duplicate attribute in the
        // list.
        var translationDictionary = new Dictionary<string, PALManagerEnums.Attributes>();
        foreach (var attribute in allAttributes)
            translationDictionary.Add(languageManager.GetText(GetTranslationId(attribute)), attribute);
        return translationDictionary;
    }

    /// <summary>
    ///     Returns a translationDictionary with the attribute names as key and the attribute as value
    /// </summary>
    /// <param name="languageManager"></param>
    /// <returns></returns>
    public static Dictionary<string, MengenAttributes> GetTranslationDictionary(ObmenoLanguageManager languageManager)
    {
        // Built from every MengenAttributes value, so a new enum member without a translation id
        // throws here.
        var translationDictionary = new Dictionary<string, MengenAttributes>();
        foreach (var attribute in Enum.GetValues(typeof(MengenAttributes)))
            translationDictionary.Add(
                languageManager.GetText(GetTranslationId((MengenAttributes)attribute)),
                (MengenAttributes)attribute);
        return translationDictionary;
    }
    
    /// <summary>
    ///     Fills and returns the Attributes of a point
    /// </summary>
    /// <param name="point"></param>
    /// <returns></returns>
    public static PALAttributes GetAttributes(CL_obmenoPoint point)
    {
        // The base fields are filled first; the point-specific fields below do not overlap them.
        PALAttributes attributes = new PALAttributes();
        GetBaseAttributes(attributes, point.Attributes);
        // A point number that is not a whole number becomes 0 instead of failing the export.
        attributes.Number = ParsePALNumber(point.Attributes.PointNo);
        // Coordinates are rounded to millimetres (3 decimals) and formatted with the current
        // culture, so the decimal separator follows the user's settings.
        attributes.X = Math.Round(point.obmenoPoint.X, 3).ToString();
        attributes.Y = Math.Round(point.obmenoPoint.Y, 3).ToString();
        attributes.Z = Math.Round(point.obmenoPoint.Z, 3).ToString();
        attributes.Scale = point.Attributes.Scale.ToString();
        attributes.Precision = point.Attributes.Precision;
        attributes.DeviceInfo = point.Attributes.DeviceInfo;
        // Longitude and latitude keep 8 decimals and height 3, joined by single spaces as "L B H".
        attributes.WGS84 = Math.Round(point.Attributes.WGS84.L, 8) + " " + Math.Round(point.Attributes.WGS84.B, 8) + " " + Math.Round(point.Attributes.WGS84.H, 3);
        return attributes;
    }

    /// <summary>
    ///     Fills and returns the Attributes of a line
    /// </summary>
    /// <param name="line"></param>
    /// <returns></returns>
    public static PALAttributes GetAttributes(CL_obmenoLine line)
    {
        PALAttributes attributes = new PALAttributes();
        GetBaseAttributes(attributes, line.Attributes);
        attributes.Closed = line.Attributes.Closed.ToString();
        attributes.IsArea = line.Attributes.IsArea.ToString();
        attributes.Width = line.Attributes.Width.ToString();
        return attributes;
    }

    /// <summary>
    ///     Fills the Attributes of a point or of a line from the BaseAttributes that both have in common
    /// </summary>
    /// <param name="attributes"></param>
    /// <param name="baseAttributes"></param>
    private static void GetBaseAttributes(PALAttributes attributes, CL_PaL_BaseAttributes baseAttributes)
    {
        attributes.Code = baseAttributes.Code;
        attributes.Description = baseAttributes.Description;
        attributes.Layername = baseAttributes.Layername;
        attributes.Attachment = baseAttributes.Attachment;
        attributes.Symbol = baseAttributes.Symbol;
        // Dates and ids are converted with the current culture's default ToString format.
        attributes.obmenoXDataID = baseAttributes.obmenoXDataID.ToString();
        attributes.CreatedAt = baseAttributes.CreatedAt.ToString();
        attributes.LastChangedAt = baseAttributes.LastChangedAt.ToString();
        attributes.Handle = baseAttributes.VdrawHandle;
    }

    /// <summary>
    ///     Builds and returns the finished string for Pal and Layerexport for the given attributes
    /// </summary>
    /// <param name="attributes"></param>
    /// <param name="exportAttributes"></param>
    /// <param name="delimiter"></param>
    /// <returns></returns>
    public static string BuildAttributesString(PALAttributes attributes, List<PALManagerEnums.Attributes> exportAttributes, string delimiter)
    {
        // The properties are looked up by the enum member's name. An attribute with no property of
        // the same name, or a null value, leaves an empty field, but its delimiter is still
        // written. The string therefore ends with a trailing delimiter.
        var attributesString = string.Empty;
        foreach (var attribute in exportAttributes)
        {
            PropertyInfo? propertyInfo = attributes.GetType().GetProperty(attribute.ToString());
            attributesString += propertyInfo?.GetValue(attributes)?.ToString();
            attributesString += delimiter;
        }
        return attributesString;
    }
    
    /// <summary>
    ///     Builds and returns the finished string for Pal and Layerexport for the given attributes of a line and point
    /// </summary>
    /// <param name="id"></param>
    /// <param name="lineAttributes"></param>
    /// <param name="pointAttributes"></param>
    /// <param name="exportAttributes"></param>
    /// <param name="delimiter"></param>
    /// <returns></returns>
    public static string BuildAttributesString(string id, PALAttributes lineAttributes, PALAttributes pointAttributes, List<PALManagerEnums.Attributes> exportAttributes, string delimiter)
    {
        // Line export row: Number is replaced by the given id; coordinates and precision come from
        // the point; everything else comes from the line. Each field is followed by the delimiter,
        // including the last one.
        var attributesString = string.Empty;
        foreach (var attribute in exportAttributes)
        {
            switch (attribute)
            {
                case PALManagerEnums.Attributes.Number:
                    attributesString += id;
                    break;
                case PALManagerEnums.Attributes.X:
                case PALManagerEnums.Attributes.Y:
                case PALManagerEnums.Attributes.Z:
                case PALManagerEnums.Attributes.Precision:
                    PropertyInfo? pointPropertyInfo = pointAttributes.GetType().GetProperty(attribute.ToString());
                    attributesString += pointPropertyInfo?.GetValue(pointAttributes)?.ToString();
                    break;
                default:
                    PropertyInfo? linePropertyInfo = lineAttributes.GetType().GetProperty(attribute.ToString());
                    attributesString += linePropertyInfo?.GetValue(lineAttributes)?.ToString();
                    break;
            }
            attributesString += delimiter;
        }
        return attributesString;
    }
    
    /// <summary>
    ///     Gets a list of pal point and lineexport infos from the given list of points and lines
    /// </summary>
    /// <param name="pointsAndLines"></param>
    /// <param name="points"></param>
    /// <param name="lines"></param>
    /// <returns></returns>
    public static List<PALPrintInfo> GetPALPrintInfos(List<PointsAndLines> pointsAndLines, bool points, bool lines)
    {
        List<PALPrintInfo> result = new List<PALPrintInfo>();
        // Inactive entries are skipped entirely.
        foreach (PointsAndLines pointAndLine in pointsAndLines.Where(x => x.Info.Active))
        {
            var tmp = new PALPrintInfo(pointAndLine.Info.Name);
            // A flag that is not requested stays at its default. The info is kept only if at least
            // one requested kind actually has entries.
            if (points)
                tmp.Points = pointAndLine.ObmenoPointsAndLines.Points.PointEntries.Count > 0;
            if (lines)
                tmp.Lines = pointAndLine.ObmenoPointsAndLines.Lines.LineEntries.Count > 0;
            if (tmp.Points || tmp.Lines)
                result.Add(tmp);
        }
        return result;
    }
    
    #endregion
    /// <summary>
    ///     A helpermethod for parsing without an exception
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    private static int ParsePALNumber(string input)
    {
        // Blanks, non-numeric text and out-of-range values all map to 0. A null input gives 0 as
        // well, because Convert.ToInt32 returns 0 for null.
        try
        {
            return Convert.ToInt32(input);
        }
        catch
        {
            return 0;
        }
    }
    
    #region Registration
    /// <summary>
    ///     Get two arrays with points only from the chosen matches, so either two arrays with ten times a point or five times a point etc.
    /// </summary>
    /// <param name="refPoints"></param>
    /// <param name="targetPoints"></param>
    /// <returns></returns>
    public static Tuple<double[,], double[,]> GetIdenticalPoints(List<RefPoint> refPoints, List<RefPoint> targetPoints)
    {
        // Only target points with a Handle count as matches. refPoints is indexed by the same
        // position as targetPoints, so both lists must be aligned and refPoints must be at least
        // as long.
        var matchCount = targetPoints.Count(x => x.Handle != null);
        var x1 = new double[matchCount, 2];
        var x2 = new double[matchCount, 2];
        // l is the next row in the output arrays, and k is the position in the input lists.
        var l = 0;
        var k = 0;
        foreach (var point in targetPoints)
        {
            if (point.Handle != null)
            {
                x1[l, 0] = refPoints[k].InsertionPoint.x;
                x1[l, 1] = refPoints[k].InsertionPoint.y;
                x2[l, 0] = point.InsertionPoint.x;
                // The arrays are newly allocated with zeros, so += gives the same result as
                // assignment here.
                x2[l, 1] += point.InsertionPoint.y;
                l++;
            }
            k++;
        }

        // Row n of x1 and row n of x2 form one matched pair: the reference point and its target
        // point as [x, y].
        return new Tuple<double[,], double[,]>(x1, x2);
    }
    
    /// <summary>
    ///     through the difference of the real calculated positions of the identical points in both plans, the deviation between both points will be
    ///     calculated and returned
    /// </summary>
    /// <param name="targetPoints"></param>
    /// <param name="devX"></param>
    /// <param name="devY"></param>
    /// <returns></returns>
    public static List<LoadedPoint> GetDeviations(List<RefPoint> targetPoints, double[] devX, double[] devY)
    {
        var res = new List<LoadedPoint>();
        // devX and devY are indexed in the same order that GetIdenticalPoints produced, so the
        // Handle filter here must be the same.
        var l = 0;
        foreach (var point in targetPoints)
        {
            if (point.Handle != null)
            {
                // The Y deviation is passed first and X second, matching the argument order
                // LoadedPoint expects. Height is always 0.
                res.Add(new LoadedPoint(point.Name, devY[l], devX[l], 0));
                l++;
            }
        }

        return res;
    }
    
    #endregion

    #region Mengenerfassung

    /// <summary>
    ///     Generates the text that will be placed in the layers in a mengenerfassung based upon the printed attributes
    /// </summary>
    /// <param name="attributes"></param>
    /// <param name="number"></param>
    /// <param name="name"></param>
    /// <param name="layer"></param>
    /// <param name="quantity"></param>
    /// <param name="length"></param>
    /// <param name="area"></param>
    /// <returns></returns>
    public static string GenerateDescription(List<MengenAttributes> attributes, int number, string name, string layer, int quantity, double? length, double? area)
    {
        // Lines are written in the order of the attributes list, each ending with a newline.
        var description = string.Empty;
        foreach (var attribute in attributes)
        {
            switch (attribute)
            {
                case MengenAttributes.Number:
                    description += number + Environment.NewLine;
                    break;
                case MengenAttributes.Object:
                    description += name + Environment.NewLine;
                    break;
                case MengenAttributes.Layer:
                    description += layer + Environment.NewLine;
                    break;
                case MengenAttributes.Quantity:
                    description += quantity + Environment.NewLine;
                    break;
                // When the length or area is null, the case falls through to default, and nothing
                // is written for that line.
                case MengenAttributes.Length when length.HasValue:
                    description += Math.Round(length.Value, 3) + "m" + Environment.NewLine;
                    break;
                case MengenAttributes.Area when area.HasValue:
                    description += Math.Round(area.Value, 3) + "m²" + Environment.NewLine;
                    break;
                default:
                    description += string.Empty;
                    break;
            }
        }
        return description;
    }
    
    #endregion

    /// <summary>
    ///     This method takes a color-brush and integrates the color into a color-string
    /// </summary>
    /// <param name="color"></param>
    /// <returns></returns>
    public static string GenerateColorName(System.Windows.Media.SolidColorBrush color)
    {
        // All four channels are joined in ARGB order, e.g. opaque red gives "255-255-0-0".
        return color.Color.A + "-" + color.Color.R + "-" + color.Color.G + "-" + color.Color.B;
    }
    
    /// <summary>
    ///     Checks if the uri is available by sending it a ping
    /// </summary>
    /// <param name="uri"></param>
    /// <returns></returns>
    public static bool UriAvailable(Uri uri)
    {
        // Only the host is pinged, so the scheme, port and path are ignored. Hosts that block ICMP
        // are reported as unavailable.
        Ping ping = new Ping();
        try
        {
            PingReply reply = ping.Send(uri.Host);
            return reply.Status == IPStatus.Success;
        }
        catch
        {
            // Name resolution and other ping failures count as unreachable instead of propagating.
            return false;
        }
    }

    /// <summary>
    ///     Universal function for calculation of the centroid only for values between x = 0 and X_max and y = y_min and y_max described by a
    ///     continuous, unaventured polygon
    /// </summary>
    /// <param name="points"></param>
    /// <param name="r"></param>
    /// <param name="s"></param>
    /// <returns></returns>
    public static double UniversalFunc(List<aldenor.GEO.Point3D> points, double r, double s)
    {
        // Three-point Gauss–Legendre weights and nodes on [0,1]: 5/18, 8/18, 5/18 at 0.5 ∓ √0.15.
        var weights = new[] { 0.2777777778, 0.4444444444, 0.2777777778 };
        var knots = new[] { 0.1127, 0.5, 0.8873 };
        var xVal = new double[3];
        var result = 0d;
        // Rounds the caller's point objects in place, so the polygon passed in is changed to
        // millimetre precision.
        foreach (var punkt in points)
        {
            punkt.X = Math.Round(punkt.X, 3);
            punkt.Y = Math.Round(punkt.Y, 3);
        }

        // Appends the first point to the caller's list to close the polygon. The list passed in
        // therefore grows by one on every call.
        points.Add(points[0]); // Close the polygon
        // Edges with equal Y contribute nothing and are skipped, which also avoids a division by
        // zero in the slope.
        for (var i = 0; i < points.Count - 1; i++) // Central cycle for each side of the polygon
            if (points[i].Y != points[i + 1].Y)
            {
                // Calculate x_lat, coordinate of the lateral points
                var m = (points[i + 1].X - points[i].X) / (points[i + 1].Y - points[i].Y);
                var n = points[i].X - m * points[i].Y;
                xVal[0] = points[i].Y + knots[0] * (points[i + 1].Y - points[i].Y);
                xVal[1] = points[i].Y + knots[1] * (points[i + 1].Y - points[i].Y);
                xVal[2] = points[i].Y + knots[2] * (points[i + 1].Y - points[i].Y);
                var pkt = 0d;
                for (var j = 0; j < 3; j++)
                {
                    var yp = n + m * xVal[j];
                    // Integrates x^(r+1)·y^s along the edge. Calling with (0,0) gives the area,
                    // (1,0) the first moment in x, and (0,1) the first moment in y.
                    pkt += weights[j] * (Math.Pow(yp, r + 1) * Math.Pow(xVal[j], s));
                }

                result += pkt * (points[i + 1].Y - points[i].Y);
            }

        // The result is rounded to 3 decimals. Since the edge sum runs over dy, the sign depends
        // on the orientation of the polygon.
        return Math.Round(1 / (r + 1) * result, 3);
    }

    /// <summary>
    ///     Calculates the centroid of a polyLine3D
    /// </summary>
    /// <param name="poly3D"></param>
    /// <returns></returns>
    public static aldenor.GEO.Point3D CalculateCentroid(aldenor.GEO.PolyLine3D poly3D)
    {
        // Works on a copy, so the caller's polyline is neither reversed nor rounded.
        aldenor.GEO.PolyLine3D punkteVz = new aldenor.GEO.PolyLine3D(poly3D);
        // Reverses a negatively oriented copy so that the area and the moments get a consistent
        // sign before dividing.
        if (punkteVz.Area < 0)
            punkteVz.Invers();
        var points = new List<aldenor.GEO.Point3D>(punkteVz);
        // Each UniversalFunc call appends a closing point to points, so later calls see the
        // closing vertex repeated. The extra edge has zero length and adds nothing.
        var flaecheninhalt = UniversalFunc(points, 0, 0);
        var yKoord = UniversalFunc(points, 0, 1);
        var xKoord = UniversalFunc(points, 1, 0);
        // A degenerate polygon with zero area divides by zero, which gives NaN or infinity instead
        // of throwing.
        xKoord /= flaecheninhalt;
        yKoord /= flaecheninhalt;
        return new aldenor.GEO.Point3D(xKoord, yKoord, 0);
    }
}
