using System.IO;
using MeldaVik.Model;
using obmeno.PaL;
using OBMENO_LanguageManager;

namespace MeldaVik
{
    /// <summary>
    /// Stands in for 001's WPF App (App.xaml.cs): holds what the services read, made as Application_Startup makes it
    /// (default settings, the language manager in the settings' language, the standard point symbols beside the exe).
    /// </summary>
    public class App
    {
        public static App Current { get; } = new();

        private App()
        {
            Settings = new Settings(InitStyle.LanguageCode, InitStyle.ETheme, InitStyle.InfoPanelWidth);
            // The manager's public factory takes a WPF Application (absent under Mono); its texts don't depend on it.
            LanguageManager = (ObmenoLanguageManager)Activator.CreateInstance(typeof(ObmenoLanguageManager), true);
            ObmenoLanguageManager.CurrentLanguage = Settings.Language;
            string exeDir = AppDomain.CurrentDomain.BaseDirectory;
            PointSymbolCollection = new CL_obmenoPointSymbolCollection();
            PointSymbolCollection.DefineStandard(exeDir);
            // The table names the drawings by Windows paths (SystemDrawings\X.vdcl); where '\' is no separator they
            // are found under that name.
            if (Path.DirectorySeparatorChar != '\\')
                foreach (string file in Directory.GetFiles(Path.Combine(exeDir, "SystemDrawings")))
                    File.Copy(file, PointSymbolCollection.FullFilename(@"SystemDrawings\" + Path.GetFileName(file)), true);
        }

        internal Settings Settings { get; set; }
        internal ObmenoLanguageManager LanguageManager { get; }
        internal CL_obmenoPointSymbolCollection PointSymbolCollection { get; }
    }
}
