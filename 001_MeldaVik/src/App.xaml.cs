/*
 * Handles application startup, shutdown and crash logging, and holds app-wide state that other
 * code reads through the typed App.Current. Startup takes an optional start path from the command
 * line, loads or creates settings, and then uses them to set culture, theme, language and
 * autosave. It also starts a background cleanup of the temp directories, loads point symbols and
 * registers view models for dependency injection. On exit the autosave timer is stopped and the
 * settings are written back. Both unhandled-exception handlers send a close request with true and
 * log the full exception chain.
 */
using System;
using System.Windows;
using MeldaVik.Model;
using Settings = MeldaVik.Model.Settings;
using System.Globalization;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Threading;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Extensions.DependencyInjection;
using MeldaVik.Utilities;
using MeldaVik.View;
using MeldaVik.ViewModel;
using OBMENO_Files.Utilities;
using OBMENO_LanguageManager;
using obmeno.PaL;
using OBMENO_Styles.Themes;
using OBMENO_Utilities.ViewModel.Messages;

namespace MeldaVik;

public partial class App : Application
{
    #region Properties

        /// <summary>
        /// Hides Application.Current with a typed cast, so callers reach the internal members
        /// without casting.
        /// </summary>
        public new static App Current => (App)Application.Current;
        internal Settings Settings { get; private set; }
        internal ObmenoLanguageManager LanguageManager { get; set; }
        internal CL_obmenoPointSymbolCollection PointSymbolCollection { get; set; }
        internal MachineSettings MachineSettings { get; private set; }
        internal ScreenInfo ActualScreen { get; private set; }
        internal AutoSave AutoSave { get; private set; }
        /// <summary>
        /// Holds the first command-line argument, or stays null when the app is started without
        /// arguments.
        /// </summary>
        internal string StartPath { get; private set; }
    #endregion


    private void Application_Startup(object sender, StartupEventArgs e)
    {
        //Initialize stuff
        if (e.Args.Length != 0 ) StartPath=e.Args [ 0 ];
        // Turns on WPF's pointer-based stylus input; it is set here, before any window exists.
        AppContext.SetSwitch ( "Switch.System.Windows.Input.Stylus.EnablePointerSupport", true );
        AppDomain.CurrentDomain.UnhandledException+=CurrentDomainOnUnhandledException;
        // Must be created before LoadOrInitSettings, which writes its IsFirstRun flag.
        MachineSettings = new();
        // Every later step reads Settings, so this call has to come first.
        LoadOrInitSettings ();
        InitCultureInfo();
        // Runs on a thread-pool thread so startup does not wait for it. TempPALDirPath is skipped
        // in the first pass and cleaned by the second pass with the same age limit. With
        // AutoSaveFilesAge 7, an entry 8 days old is deleted (8 > 7), while one 7 days and 23
        // hours old is kept, because Days is 7.
        Task.Run(()=>
        {
            RemoveOldTempFiles(Paths.TempDirPath, Settings.AutoSaveFilesAge, new []{Paths.TempPALDirPath});
            RemoveOldTempFiles(Paths.TempPALDirPath, Settings.AutoSaveFilesAge);
        } );
        // With Undefined, no theme dictionary is merged.
        if ( Settings.Theme!= EThemes.Undefined) ChangeTheme(Settings.Theme);
        SetMenuAlignment();
        InitLanguageManager();
        // Makes the legacy code-page encodings available to Encoding.GetEncoding, which .NET does
        // not include by default.
        System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
        InitPointSymbolCollection();
        ActualScreen = new ();
        AutoSave=new ( Settings.AutoSaveInterval );
        // Init Dependency Injection
        Ioc.Default.ConfigureServices(
            new ServiceCollection()
                .AddSingleton<HelpVM>()
                .AddTransient < OBMENO_Utilities.ViewModel.ProgressWindowVM >()
                .AddTransient < GeoReferencingVM >()
                .AddTransient < ReleaseNotesVM >()
                .AddTransient < ProtocolPreviewVM >()
                .AddTransient < StartScreenVM >()
                .BuildServiceProvider() );
    }

    private void InitPointSymbolCollection()
    {
        // Standard symbols come from the application base directory first. The user table is
        // loaded on top only when its file exists.
        PointSymbolCollection = new ();
        PointSymbolCollection.DefineStandard( AppDomain.CurrentDomain.BaseDirectory );
        if (File.Exists ( Paths.UserSymbolFilePath )) PointSymbolCollection.LoadUserSymbolTableFromFile ( Paths.UserSymbolFilePath,Paths.UserSymbolDirPath );
    }

    private void Application_Exit(object sender, ExitEventArgs e)
    {
        // Stops the autosave timer before the settings are written.
        AutoSave.DeregisterMethodFromTimer();
        SaveSettings();
    }

    /// <summary>
    /// Setting Handled keeps the process running after the close request and log entry.
    /// </summary>
    private void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
    {
        WeakReferenceMessenger.Default.Send(new CloseRequestedMessage ( true));
        Logger.WriteToLogFile(GetExceptionDetails ( e.Exception));
        e.Handled=true;
    }

    /// <summary>
    /// Catches exceptions outside the dispatcher. These cannot be marked handled, so the handler
    /// only notifies and logs.
    /// </summary>
    private void CurrentDomainOnUnhandledException ( object sender, UnhandledExceptionEventArgs e )
    {
        // app should restart after this exception
        WeakReferenceMessenger.Default.Send(new CloseRequestedMessage ( true));
        Logger.WriteToLogFile(GetExceptionDetails ( ( Exception)e.ExceptionObject));
    }

    /// <summary>
    /// Walks the InnerException chain and adds each inner message, target site and stack trace on
    /// its own line. For an outer A wrapping B wrapping C, the message part reads "A\nB\nC".
    /// </summary>
    private string GetExceptionDetails(Exception e)
    {
        Exception innerException = e.InnerException;
        string strInnerExceptionMessage = string.Empty;
        string strInnerExceptionTargetSite = string.Empty;
        string strInnerExceptionStackTrace = string.Empty;
        for (;innerException != null; innerException = innerException.InnerException)
        {
            strInnerExceptionMessage = strInnerExceptionMessage + "\n" + innerException.Message;
            strInnerExceptionTargetSite = strInnerExceptionTargetSite + "\n" + innerException.TargetSite?.ToString();
            strInnerExceptionStackTrace = strInnerExceptionStackTrace + "\n" + innerException.StackTrace;
        }
        return "Exception caught: " + e.Message + strInnerExceptionMessage + "\nTarget Sites:\n" + (e.TargetSite?.ToString() ) + "\n--------\n" + strInnerExceptionTargetSite + "\nException-Stacktrace:\n" + e.StackTrace + "\n--------\n" + strInnerExceptionStackTrace;
    }

    internal void ChangeTheme(EThemes theme)
    {
        // Adds the theme on top of the existing merged dictionaries. Later dictionaries win key
        // lookups, so repeated calls stack themes.
        Resources.MergedDictionaries.Add ( new ResourceDictionary{ Source = Infos.GetThemeDictionaryUri ( theme ) } );
    }
    /// <summary>
    /// Any failure while deserializing or validating is logged, and the method falls through to
    /// default settings, which always count as a first run.
    /// </summary>
    private void LoadOrInitSettings()
    {
        if ( File.Exists ( Paths.SettingsFilePath ) )
        {
            try
            {
                Settings = Xml.Deserialize<Settings> ( Paths.SettingsFilePath );
                // Any difference between the stored version string and the running assembly
                // version counts as a first run, whether newer or older.
                MachineSettings.IsFirstRun = Settings.Version!=Assembly.GetExecutingAssembly().GetName().Version?.ToString();
                Settings.Validate();
                return;
            }
            catch(Exception e)
            {
                Logger.WriteToLogFile(e.Message);
            }
        }
        Settings = new ( InitStyle.LanguageCode, InitStyle.ETheme, InitStyle.InfoPanelWidth );
        MachineSettings.IsFirstRun =  true;
    }
    /// <summary>
    /// A failed write is only logged; shutdown goes on.
    /// </summary>
    internal void SaveSettings()
    {
        try
        {
            Xml.Serialize ( Paths.SettingsFilePath, Settings );
        }
        catch(Exception e)
        {
            Logger.WriteToLogFile(e.Message);
        }
    }

    /// <summary>
    /// Converts a WPF resource to a System.Drawing.Color. A SolidColorBrush gives its Color; any
    /// other resource is cast straight to a WPF Color.
    /// </summary>
    internal System.Drawing.Color GetColorFromResources(string colorName)
    {
        object obj =FindResource(colorName );
        if(obj.GetType()==typeof(System.Windows.Media.SolidColorBrush) )
        {
            System.Windows.Media.SolidColorBrush sc = (System.Windows.Media.SolidColorBrush)obj;
            return System.Drawing.Color.FromArgb(
                (int)sc.Color.A,
                (int)sc.Color.R,
                (int)sc.Color.G,
                (int)sc.Color.B);
        }
        else
        {
            System.Windows.Media.Color color=(System.Windows.Media.Color)obj;
            return System.Drawing.Color.FromArgb((int)color.A,(int)color.R,(int)color.G, (int)color.B);
        }
    }

    private void SetMenuAlignment()
    {
        // Reads a private static field through reflection. When menus drop right-aligned, the
        // field is forced to false, and this is re-applied on every system parameter change. If
        // the field is not found, nothing changes.
        System.Reflection.FieldInfo menuDropAlignmentField = typeof(SystemParameters).GetField("_menuDropAlignment", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        Action setAlignmentValue = () => { if ( SystemParameters.MenuDropAlignment && menuDropAlignmentField!=null ) menuDropAlignmentField.SetValue ( null, false ) ;};
        setAlignmentValue.Invoke();
        SystemParameters.StaticPropertyChanged+=( sender,  e  ) => { setAlignmentValue.Invoke(); };
    }

    private void InitLanguageManager()
    {
        // The manager is bound to this app, set to the saved language, and shared with the window
        // manager.
        LanguageManager = ObmenoLanguageManager.Initialize( this );
        ObmenoLanguageManager.CurrentLanguage =  Settings.Language ;
        OBMENO_Utilities.ObmenoWindowManager.LanguageManager=LanguageManager;
    }
    
    private void InitCultureInfo()
    {
        // Formatting and parsing use the invariant culture on all threads, while only the UI
        // culture follows the chosen language.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentUICulture = CultureInfo.GetCultureInfo ( Tools.GetWindowsLanguage(Settings.Language));
    }

    /// <summary>
    /// Deletes subdirectories (recursively) and files whose creation time is more than age whole
    /// days ago. Exceptions are full paths and apply only to the directory pass. A missing dir is
    /// created instead.
    /// </summary>
    private void RemoveOldTempFiles ( string dir, int age, string[] exceptions=null )
    {
        if(Directory.Exists(dir))
        {
            foreach ( string directory in Directory.GetDirectories ( dir ) )
            {
                if ( exceptions!=null && exceptions.Contains(directory) )continue;
                DateTime creationTime = File.GetCreationTime(directory);
                if(DateTime.Now.Subtract(creationTime).Days>age) Directory.Delete(directory, true);
            }
            foreach ( string file in  Directory.GetFiles (dir))
            {
                DateTime creationTime = File.GetCreationTime(file);
                if(DateTime.Now.Subtract(creationTime).Days>age) File.Delete(file );
            }
        }
        else Directory.CreateDirectory(dir);
    }
}
