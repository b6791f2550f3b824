/*
 * Fixed absolute locations for the main data folder, temp folder, settings file, user symbols,
 * title block template and construction site folder.
 */
using System.IO;

namespace MeldaVik.Model
{
    internal static class Paths
    {
        internal static string MainDirPath = "C:\\obmeno-pilot-data\\3D-Planmanager";
        /// <summary>
        /// Derived paths are computed once, in declaration order, when the class is first used.
        /// Later changes to MainDirPath or TempDirPath do not update them.
        /// </summary>
        internal static string TempDirPath = Path.Combine(MainDirPath, "Temp");
        internal static string SettingsFilePath = Path.Combine(MainDirPath, "Settings.xml");
        internal static string UserSymbolDirPath = "C:\\obmeno-pilot-data\\UserSymbols";
        internal static string UserSymbolFilePath = Path.Combine(UserSymbolDirPath, "UserPointSymbolTable.upst");
        internal static string TitleBlockFilePath = Path.Combine(MainDirPath, "Plankopfvorlagen", "Sample.vdcl");
        internal static string ConstructionSiteDirPath = "C:\\obmeno-pilot-data\\current\\Baustelle";
        internal static string TempPALDirPath = Path.Combine(TempDirPath, @"PALManager");
    }
}
