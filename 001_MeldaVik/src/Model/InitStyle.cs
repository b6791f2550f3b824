/*
 * Holds application-wide defaults: the assembly name, language, panel width, theme, default point
 * symbol, layer and block names, and a table that routes dropped files by their extension.
 */
using System;
using System.Collections.Generic;
using MeldaVik.Properties;
using OBMENO_LanguageManager;

#nullable enable
namespace MeldaVik.Model
{
    internal static class InitStyle
    {
        /// <summary>
        /// Read once, when the class is first initialized, from the running assembly.
        /// </summary>
        internal static string AppName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
        internal static Language LanguageCode = Language.DE;
        internal static double InfoPanelWidth = 400.0;
        internal static OBMENO_Styles.Themes.EThemes ETheme = OBMENO_Styles.Themes.EThemes.OBMENO_Colorful;

        internal static string DefaultPointSymbolKey = "button_pkt_Cross01";
        internal static Tuple<int, int> DefaultPALCleaning = new(5, 2);
        internal static string RefPointsLayer = "OBMENO-ReferencePoints";
        internal static string TempGeoRefBlock = "GeoRefBlock";

        /// <summary>
        /// The default Dictionary comparer is ordinal and case-sensitive, so a dropped ".DXF" finds
        /// no entry unless the caller lowercases the extension first. The other fields are plain
        /// mutable statics.
        /// </summary>
        internal static readonly System.Collections.Generic.IReadOnlyDictionary<string, DropSelection> DropDistributor =
            new Dictionary<string, DropSelection>
            {
                // VectorDraw-Files and saved Systems.
                { ".dxf" , DropSelection.Document },
                { ".dwg" , DropSelection.Document },
                { ".vdml", DropSelection.Document },
                { ".vdcl", DropSelection.Document },
                // Files for DGM-Loading.
                { ".dg1" , DropSelection.DGM },
                { ".dg4x", DropSelection.DGM },
                { ".reb" , DropSelection.DGM },
                // Points-Files.
                { ".koo", DropSelection.Points },
                { ".csv", DropSelection.Points },
                { ".txt", DropSelection.Points }
            };
    }
}
