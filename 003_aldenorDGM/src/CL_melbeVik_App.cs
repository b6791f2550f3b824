/*
 * Holds the application-wide settings of a DGM tool: display and layer-deletion options, point and
 * symbol settings, file and data paths, and layer-name prefixes. A companion snapshot class copies
 * the display and deletion subset out of CL_melbeVik_App and back again. Both constructors derive
 * the application folder and base name from an assembly path, then call Initialize to set
 * defaults. The second constructor goes on to load the shared Defaults and deserialize the
 * environment, color scales and contours. It reads these from files named after the application in
 * the user ini folder, or from a folder kept in the registry. Registry reads move any value found
 * under an older key to the current key first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Reflection;
using aldenor.DGM.Properties;
using System.Globalization;
using System.Xml.Serialization;

namespace aldenor.DGM
{
  /// <summary>class of general DGM base settings.</summary>
  public class CL_melbeVik_App_PlotParameter
  {
    /// <summary>
    /// Each field mirrors the same-named public field of CL_melbeVik_App, so a snapshot can be
    /// taken and written back one field at a time.
    /// </summary>
    public int m_nDgmColorIndex;
    public byte m_sDgmAlphaBlending;
    public bool m_bShowNetz;
    public bool m_bShowAsPolyFace;
    public bool m_bZoomGrenzen;
    public bool m_bShowMitBrk;
    public bool m_bShowMitRnd;
    public bool m_bShowMitPunkten;
    public bool m_bShowMitFarbe;

    /// <summary>
    /// The deletion options are snapshotted along with the display options, so a restore also
    /// resets which layer items get deleted.
    /// </summary>
    public eDgmDelLayerItems m_eDelLayerItems;
    public bool m_bDelLayerNetz;
    public bool m_bDelLayerBrk;
    public bool m_bDelLayerRnd;
    public bool m_bDelLayerPkt;

    #region constructors

    /// <summary>
    /// These defaults match the ones in CL_melbeVik_App.Initialize. Keep both in step.
    /// </summary>
    public CL_melbeVik_App_PlotParameter()
    {
      m_nDgmColorIndex = 4;
      m_sDgmAlphaBlending = 255;
      m_bShowNetz = true;
      m_bShowAsPolyFace = true;
      m_bZoomGrenzen = true;
      m_bShowMitBrk = false;
      m_bShowMitRnd = false;
      m_bShowMitPunkten = false;
      m_bShowMitFarbe = false;

      m_eDelLayerItems = eDgmDelLayerItems.OnlyDgm;
      m_bDelLayerNetz = false;
      m_bDelLayerBrk = false;
      m_bDelLayerRnd = false;
      m_bDelLayerPkt = false;
    }

    /// <summary>
    /// Builds a snapshot straight from a live application object; SaveCurrentPlotParameter uses it
    /// for the first save.
    /// </summary>
    public CL_melbeVik_App_PlotParameter(CL_melbeVik_App clFromApplication)
    {
      SaveFrom(clFromApplication);
    }

    #endregion

    /// <summary>
    /// Copies values only. The field lists here, in RestoreTo and in CL_melbeVik_App must match, or
    /// a setting is silently not kept.
    /// </summary>
    public void SaveFrom(CL_melbeVik_App clFromApplication)
    {
      m_nDgmColorIndex = clFromApplication.m_nDgmColorIndex;
      m_sDgmAlphaBlending = clFromApplication.m_sDgmAlphaBlending;
      m_bShowNetz = clFromApplication.m_bShowNetz;
      m_bShowAsPolyFace = clFromApplication.m_bShowAsPolyFace;
      m_bZoomGrenzen = clFromApplication.m_bZoomGrenzen;
      m_bShowMitBrk = clFromApplication.m_bShowMitBrk;
      m_bShowMitRnd = clFromApplication.m_bShowMitRnd;
      m_bShowMitPunkten = clFromApplication.m_bShowMitPunkten;
      m_bShowMitFarbe = clFromApplication.m_bShowMitFarbe;

      m_eDelLayerItems = clFromApplication.m_eDelLayerItems;
      m_bDelLayerNetz = clFromApplication.m_bDelLayerNetz;
      m_bDelLayerBrk = clFromApplication.m_bDelLayerBrk;
      m_bDelLayerRnd = clFromApplication.m_bDelLayerRnd;
      m_bDelLayerPkt = clFromApplication.m_bDelLayerPkt;
    }

    /// <summary>
    /// Writes every snapshot field back over the application's current values, overwriting any
    /// change made since SaveFrom ran.
    /// </summary>
    public void RestoreTo(CL_melbeVik_App clToApplication)
    {
      clToApplication.m_nDgmColorIndex = m_nDgmColorIndex;
      clToApplication.m_sDgmAlphaBlending = m_sDgmAlphaBlending;
      clToApplication.m_bShowNetz = m_bShowNetz;
      clToApplication.m_bShowAsPolyFace = m_bShowAsPolyFace;
      clToApplication.m_bZoomGrenzen = m_bZoomGrenzen;
      clToApplication.m_bShowMitBrk = m_bShowMitBrk;
      clToApplication.m_bShowMitRnd = m_bShowMitRnd;
      clToApplication.m_bShowMitPunkten = m_bShowMitPunkten;
      clToApplication.m_bShowMitFarbe = m_bShowMitFarbe;

      clToApplication.m_eDelLayerItems = m_eDelLayerItems;
      clToApplication.m_bDelLayerNetz = m_bDelLayerNetz;
      clToApplication.m_bDelLayerBrk = m_bDelLayerBrk;
      clToApplication.m_bDelLayerRnd = m_bDelLayerRnd;
      clToApplication.m_bDelLayerPkt = m_bDelLayerPkt;
    }
  }

  /// <summary>class of general DGM base settings.</summary>
  public class CL_melbeVik_App
  {
    public const bool UCS_enabled = false;

    public const bool m_bVersion_NurImWCS = true;

    public bool   m_bALDENOR_DEBUG;
    public bool   m_bPLT_DEBUG;       // DEBUG Messages zur PlotTool Routine senden
    public string m_csIO_Culture;
    public CultureInfo m_IO_CultureInfo;
    /// <summary>
    /// Point snap radius; Initialize sets it to 0.005, and CopyDefaults replaces it with the value
    /// from the shared Defaults.
    /// </summary>
    public double m_dPktFangRadius;

    /// <summary>
    /// Contours and color scales start as empty objects and are replaced by deserialized ones in
    /// Load_Ini_LastUsed.
    /// </summary>
    private CL_melbeVik_Contours m_clContours;
    private CL_melbeVik_ColorScaleContainer m_clColorScales;

    public string m_csDGMMatchPS;
    public string m_csPktSymbol;
    public double m_dPktMasstab;

    public int    m_nDgmColorIndex;
    public byte   m_sDgmAlphaBlending;
    public bool m_bShowNetz;
    public bool m_bShowAsPolyFace;
    public bool m_bZoomGrenzen;
    public bool m_bShowMitBrk;
    public bool m_bShowMitRnd;
    public bool m_bShowMitPunkten;
    public bool m_bShowMitFarbe;
    public bool m_bShowDeltaAttribut;

    public eDgmDelLayerItems m_eDelLayerItems;
    public bool m_bDelLayerNetz;
    public bool m_bDelLayerBrk;
    public bool m_bDelLayerRnd;
    public bool m_bDelLayerPkt;

    /// <summary>
    /// With m_bDGM_UseEnvir set (the Initialize default), SetDefaultPath ignores file names, and
    /// DefaultDataPath comes from the active environment.
    /// </summary>
    private bool m_bDGM_NoDefaultPath;
    private bool m_bDGM_UseEnvir;
    private CL_melbeVik_Enviroment m_clEnviroment;

    /// <summary>
    /// Static, so it is shared by every CL_melbeVik_App instance. Loading defaults in one instance
    /// replaces them for all instances.
    /// </summary>
    private static CL_melbeVik_Defaults m_clDefaults = new CL_melbeVik_Defaults();  
    /// <summary>
    /// Lazily filled: the DefaultDataPath and UserIniPath getters write a fallback into these
    /// fields the first time they are read while empty.
    /// </summary>
    private string m_csDefaultPath;
    private string m_csUserIniPath;
    private string m_csAktAppPath;
    private string m_csAktAppName;
    private string m_csSglAppName;
    private string m_csRegAppName;
    private string m_csExtAppName;

    private List<string> m_liExtendedSymbolFolders = new List<string>();   //! Symbolpfad hinzugefuegt
    private List<string> m_liDefiniteSymbolFolders = new List<string>();   //! Suchpfad sortiert

    /// <summary>
    /// Static, so one help file name is shared by every instance.
    /// </summary>
    private static string m_csAppNameHelp;    //! HelpFile -> static nutzen für 64bit -

    public string m_csAktCmdName;    //! print_cmd mit CmdObject speichern

    /// <summary>
    /// Sink for SendMessage and SendDebugMessage; while it is null, both calls do nothing.
    /// </summary>
    public melbeVik_App_Msg_Delegate m_AppMsgFkt; //! MessageInEditFenster
    /// <summary>
    /// Null until SaveCurrentPlotParameter first runs; holds a single snapshot, and each save
    /// replaces it.
    /// </summary>
    private CL_melbeVik_App_PlotParameter m_clMemPlotParameter;

    /// <summary>
    /// Layer-name prefixes start from resource strings and can be changed per instance through the
    /// properties below.
    /// </summary>
    private string m_csPraefixLayerDGM = melbeVikRes.IDS_LAY_31200;
    private string m_csPraefixLayerBRK = melbeVikRes.IDS_LAY_31201;
    private string m_csPraefixLayerRND = melbeVikRes.IDS_LAY_31202;
    private string m_csPraefixLayerPKT = melbeVikRes.IDS_LAY_31203;
    private string m_csPraefixLayerMAS = melbeVikRes.IDS_LAY_31204;
    private string m_csPraefixLayerBUG = melbeVikRes.IDS_LAY_31205;    
    private string m_csPraefixLayerPKT_RHBR = melbeVikRes.IDS_LAY_31206;
    private string m_csPraefixLayerISO = melbeVikRes.IDS_LAY_31207;
    private string m_csPraefixLayerRAS = melbeVikRes.IDS_LAY_31208;

    private string m_csPraefixLayerPS = melbeVikRes.IDS_LAY_31210;
    private string m_csPraefixLayerPN = melbeVikRes.IDS_LAY_31211;
    private string m_csPraefixLayerPH = melbeVikRes.IDS_LAY_31212;
    private string m_csPraefixLayerPL = melbeVikRes.IDS_LAY_31213;
    private string m_csPraefixLayerDLINE = melbeVikRes.IDS_LAY_31214;
    private string m_csPraefixLayerHISTO = melbeVikRes.IDS_LAY_31215;
    private string m_csPraefixLayerVERTFKT = melbeVikRes.IDS_LAY_31216;
    private string m_csPraefixLayerWASSER = melbeVikRes.IDS_LAY_31217;
    private string m_csPraefixLayerWASSER_2 = melbeVikRes.IDS_LAY_31218;
    private string m_csPraefixLayerFLOAT = melbeVikRes.IDS_LAY_31219;
    private string m_csPraefixLayerPRF = melbeVikRes.IDS_LAY_31220;

    /// <summary>
    /// Name of the registry value that stores the user ini folder; read in Load_Ini_LastUsed and
    /// written in SetRegistry_IniPath.
    /// </summary>
    private string m_csRegKey_IniPath = "UserPath";

    /// <summary>
    /// Derives every application path and name from the executing assembly's location and sets
    /// defaults, but loads nothing from disk or the registry.
    /// </summary>
    public CL_melbeVik_App()
    {
      Assembly a = System.Reflection.Assembly.GetExecutingAssembly();

      // IO_Culture

      m_csIO_Culture = "en-US";
      // The CultureInfo constructor throws for an unknown culture name, so an invalid culture
      // fails here.
      m_IO_CultureInfo = new CultureInfo(m_csIO_Culture);

      m_csAktAppPath = Path.GetDirectoryName(a.Location);
      m_csAktAppName = a.Location;
      m_csSglAppName = Path.GetFileNameWithoutExtension(a.Location);
      m_csRegAppName = @"melbeVik.net";
      m_csExtAppName = Path.GetExtension(a.Location);

      m_clContours = new CL_melbeVik_Contours();
      m_clColorScales = new CL_melbeVik_ColorScaleContainer();
      m_clEnviroment = new CL_melbeVik_Enviroment();

      m_AppMsgFkt = null;

      this.Initialize();
    }

    /// <summary>
    /// Takes the application path from csAssemblyLocationName rather than the executing assembly,
    /// then loads the last-used settings. An empty csUserIniPath makes the ini folder come from the
    /// registry instead.
    /// </summary>
    public CL_melbeVik_App(string csAssemblyLocationName, string csUserIniPath, string csIO_Culture = "en-US")
    {
      Assembly a = System.Reflection.Assembly.GetExecutingAssembly();

      // IO_Culture

      m_csIO_Culture = String.IsNullOrEmpty(csIO_Culture) ? "en-US" : csIO_Culture;

      m_IO_CultureInfo = new CultureInfo(m_csIO_Culture);

      // For example, "C:\App\Tool.dll" gives the path "C:\App", the base name "Tool" and the
      // extension ".dll".
      m_csAktAppPath = Path.GetDirectoryName(csAssemblyLocationName);
      m_csAktAppName = csAssemblyLocationName;
      m_csSglAppName = Path.GetFileNameWithoutExtension(csAssemblyLocationName);
      m_csRegAppName = @"melbeVik.net";
      m_csExtAppName = Path.GetExtension(csAssemblyLocationName);

      m_clContours = new CL_melbeVik_Contours();
      m_clColorScales = new CL_melbeVik_ColorScaleContainer();
      m_clEnviroment = new CL_melbeVik_Enviroment();

      m_AppMsgFkt = null;

      this.Initialize();

      // Loading runs after Initialize, so CL_melbeVik_Defaults.Load and the deserializers see a
      // fully initialised object.
      if (String.IsNullOrEmpty(csUserIniPath))
      {
        this.Load_Ini_LastUsed();
      }
      else
      {
        this.Load_Ini_LastUsed(csUserIniPath);
      }
    }

    /// <summary>
    /// Setting a name also rebuilds m_IO_CultureInfo, so the name and the culture object always
    /// change together; an unknown name throws.
    /// </summary>
    public string IO_Culture
    {
      get { return m_csIO_Culture; }
      set
      {
        m_csIO_Culture = value;
        m_IO_CultureInfo = new CultureInfo(m_csIO_Culture);
      }
    }

    /// <summary>
    /// Setting the file name refreshes the path and base name but leaves AppNameExtention
    /// unchanged.
    /// </summary>
    public string AppFileName
    {
      get { return m_csAktAppName; }
      set
      {
        m_csAktAppName = value;
        m_csAktAppPath = Path.GetDirectoryName(m_csAktAppName);
        m_csSglAppName = Path.GetFileNameWithoutExtension(m_csAktAppName);
      }
    }

    public string AppName
    {
      get { return m_csSglAppName; }
    }

    public string AppNameExtention
    {
      get { return m_csExtAppName; }
      set { m_csExtAppName = value; }
    }

    public string AppPath
    {
      get { return m_csAktAppPath; }
    }

    /// <summary>
    /// Returns the ini folder joined with the application base name, without an extension; callers
    /// add one with Path.ChangeExtension. For example, folder "C:\Cfg" and name "Tool" give
    /// "C:\Cfg\Tool".
    /// </summary>
    public string UserIniAppFileName
    {
      get
      {
        if (String.IsNullOrEmpty(m_csUserIniPath))
        {
          m_csUserIniPath = m_csAktAppPath;
        }
        return Path.Combine(m_csUserIniPath, m_csSglAppName);
      }
    }

    /// <summary>
    /// The getter stores the application folder into the field when none is set, so that fallback
    /// persists for later reads and for SetRegistry_IniPath.
    /// </summary>
    public string UserIniPath
    {
      get
      {
        if (String.IsNullOrEmpty(m_csUserIniPath))
        {
          m_csUserIniPath = m_csAktAppPath;
        }
        return m_csUserIniPath;
      }
      set
      {
        m_csUserIniPath = value;
      }
    }

    /// <summary>
    /// When empty, the getter falls back to the per-user local application data folder and keeps
    /// that value.
    /// </summary>
    public string DefaultDataPath
    {
      get
      {
        if (String.IsNullOrEmpty(m_csDefaultPath))
        {
          m_csDefaultPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
        }
        return m_csDefaultPath;
      }
      set
      {
        m_csDefaultPath = value;
      }
    }

    /// <summary>
    /// A null value is replaced by an empty list, so the Count checks in ListOfSymbolSearchFolders
    /// never meet null.
    /// </summary>
    public List<string> ExtendedSymbolFolders
    {
      get { return m_liExtendedSymbolFolders; }
      set
      {
        if (null == value) 
        { m_liExtendedSymbolFolders = new List<string>(); }
        else
        { m_liExtendedSymbolFolders = value; }
      }
    }

    /// <summary>
    /// When this list is non-empty, it alone is the symbol search path; the extended folders and
    /// the built-in fallbacks are then ignored.
    /// </summary>
    public List<string> DefiniteSymbolFolders
    {
      get { return m_liDefiniteSymbolFolders; }
      set
      {
        if (null == value)
        { m_liDefiniteSymbolFolders = new List<string>(); }
        else
        { m_liDefiniteSymbolFolders = value; }
      }
    }

    public static string HelpFile
    {
      get { return m_csAppNameHelp; }
      set { m_csAppNameHelp = value; }
    }

    public bool UseEnviroment
    {
      get { return m_bDGM_UseEnvir; }
      set { m_bDGM_UseEnvir = value; }
    }

    public CL_melbeVik_Enviroment Enviroment
    {
      get { return m_clEnviroment; }
      set { m_clEnviroment = value; }
    }

    public CL_melbeVik_Contours Contours
    {
      get { return m_clContours; }
      set { m_clContours = value; }
    }

    public CL_melbeVik_ColorScaleContainer ColorScales
    {
      get { return m_clColorScales; }
      set { m_clColorScales = value; }
    }

    public static CL_melbeVik_Defaults Defaults
    {
      get { return m_clDefaults; }
      set { m_clDefaults = value; }
    }

    /// <summary>
    /// XmlIgnore keeps these prefix properties out of XmlSerializer output, so serialized data
    /// carries the resource defaults for them.
    /// </summary>
    [XmlIgnore]
    public string PraefixLayerDGM
    {
      get { return m_csPraefixLayerDGM; }
      set { m_csPraefixLayerDGM = value; }
    }

    [XmlIgnore]
    public string PraefixLayerBRK
    {
      get { return m_csPraefixLayerBRK; }
      set { m_csPraefixLayerBRK = value; }
    }

    [XmlIgnore]
    public string PraefixLayerRND
    {
      get { return m_csPraefixLayerRND; }
      set { m_csPraefixLayerRND = value; }
    }

    [XmlIgnore]
    public string PraefixLayerPKT
    {
      get { return m_csPraefixLayerPKT; }
      set { m_csPraefixLayerPKT = value; }
    }

    [XmlIgnore]
    public string PraefixLayerMAS
    {
      get { return m_csPraefixLayerMAS; }
      set { m_csPraefixLayerMAS = value; }
    }

    [XmlIgnore]
    public string PraefixLayerBUG
    {
      get { return m_csPraefixLayerBUG; }
      set { m_csPraefixLayerBUG = value; }
    }

    [XmlIgnore]
    public string PraefixLayerPKT_RHBR
    {
      get { return m_csPraefixLayerPKT_RHBR; }
      set { m_csPraefixLayerPKT_RHBR = value; }
    }

    [XmlIgnore]
    public string PraefixLayerISO
    {
      get { return m_csPraefixLayerISO; }
      set { m_csPraefixLayerISO = value; }
    }

    [XmlIgnore]
    public string PraefixLayerRAS
    {
      get { return m_csPraefixLayerRAS; }
      set { m_csPraefixLayerRAS = value; }
    }

    [XmlIgnore]
    public string PraefixLayerPS
    {
      get { return m_csPraefixLayerPS; }
      set { m_csPraefixLayerPS = value; }
    }

    [XmlIgnore]
    public string PraefixLayerPN
    {
      get { return m_csPraefixLayerPN; }
      set { m_csPraefixLayerPN = value; }
    }

    [XmlIgnore]
    public string PraefixLayerPH
    {
      get { return m_csPraefixLayerPH; }
      set { m_csPraefixLayerPH = value; }
    }

    [XmlIgnore]
    public string PraefixLayerPL
    {
      get { return m_csPraefixLayerPL; }
      set { m_csPraefixLayerPL = value; }
    }

    /// <summary>
    /// This property carries no XmlIgnore, so XmlSerializer includes it, unlike the neighbouring
    /// prefix properties.
    /// </summary>
    public string PraefixLayerDLINE
    {
      get { return m_csPraefixLayerDLINE; }
      set { m_csPraefixLayerDLINE = value; }
    }

    [XmlIgnore]
    public string PraefixLayerHISTO
    {
      get { return m_csPraefixLayerHISTO; }
      set { m_csPraefixLayerHISTO = value; }
    }

    [XmlIgnore]
    public string PraefixLayerVERTFKT
    {
      get { return m_csPraefixLayerVERTFKT; }
      set { m_csPraefixLayerVERTFKT = value; }
    }

    [XmlIgnore]
    public string PraefixLayerWASSER
    {
      get { return m_csPraefixLayerWASSER; }
      set { m_csPraefixLayerWASSER = value; }
    }

    [XmlIgnore]
    public string PraefixLayerWASSER_2
    {
      get { return m_csPraefixLayerWASSER_2; }
      set { m_csPraefixLayerWASSER_2 = value; }
    }

    [XmlIgnore]
    public string PraefixLayerFLOAT
    {
      get { return m_csPraefixLayerFLOAT; }
      set { m_csPraefixLayerFLOAT = value; }
    }

    [XmlIgnore]
    public string PraefixLayerPRF
    {
      get { return m_csPraefixLayerPRF; }
      set { m_csPraefixLayerPRF = value; }
    }

    /// <summary>
    /// Resets the general defaults and sets m_csAktCmdName to empty; paths, registry and loaded
    /// objects are left untouched.
    /// </summary>
    public void Initialize()
    {
      m_bALDENOR_DEBUG = false;    // message -DEBUG
      m_bPLT_DEBUG = false;    // message -DEBUG new plottool
      m_dPktFangRadius = 0.005;
      m_csDGMMatchPS = melbeVikRes.IDS_DGMLIB_INI_34250;
      m_csPktSymbol = melbeVikRes.IDS_DGMLIB_INI_34251;
      m_dPktMasstab = 1;

      m_nDgmColorIndex = 4;
      m_sDgmAlphaBlending = 255;
      m_bShowNetz = true;
      m_bShowAsPolyFace = true;
      m_bZoomGrenzen = true;
      m_bShowMitBrk = false;
      m_bShowMitRnd = false;
      m_bShowMitPunkten = false;
      m_bShowMitFarbe = false;
      m_bShowDeltaAttribut = false;

      m_eDelLayerItems = eDgmDelLayerItems.OnlyDgm;
      m_bDelLayerNetz = false;
      m_bDelLayerBrk = false;
      m_bDelLayerRnd = false;
      m_bDelLayerPkt = false;

      // With this default, SetDefaultPath returns at once, and DefaultDataPath then follows the
      // environment loaded in Load_Ini_LastUsed.
      m_bDGM_UseEnvir = true;
      m_bDGM_NoDefaultPath = false;

      m_csAktCmdName = "";
    }

    /// <summary>
    /// Creates the snapshot on first use and then refreshes it in place, so a later restore brings
    /// back the state from the most recent save.
    /// </summary>
    public void SaveCurrentPlotParameter()
    {
      if (null == m_clMemPlotParameter)
      { m_clMemPlotParameter = new CL_melbeVik_App_PlotParameter(this); }
      else
      { m_clMemPlotParameter.SaveFrom(this); }
    }

    /// <summary>
    /// Does nothing when no save has happened yet. Fields outside the snapshot, such as
    /// m_bShowDeltaAttribut and the point settings, are never restored.
    /// </summary>
    public void RestoreSavedPlotParameter()
    {
      if (null != m_clMemPlotParameter)
      {
        m_clMemPlotParameter.RestoreTo(this);
      }
    }

    /// <summary>
    /// Uses the UserIniPath getter, so the file lands in the application folder while no ini folder
    /// is set.
    /// </summary>
    public string FileNameAtUserIniPath(string csFileName)
    {
      return Path.Combine(UserIniPath, csFileName);
    }

    /// <summary>
    /// Builds the folder list for point symbol lookup. When DefiniteSymbolFolders has entries, that
    /// same list instance is returned, so callers that change the result change the property too.
    /// </summary>
    public List<string> ListOfSymbolSearchFolders(string csFilenameOfPointSymbol)
    {
      List<string> liSearchSymbolFolders;

      if (DefiniteSymbolFolders.Count > 0)
      {
        liSearchSymbolFolders = DefiniteSymbolFolders;
      }
      else
      {
        liSearchSymbolFolders = new List<string>();
        // folder where PointItem-Symbol-Filename from dgmlib.ini is found
        string csTemp = Path.GetDirectoryName(csFilenameOfPointSymbol);
        // A bare file name such as "p.sym" has an empty directory part and adds nothing.
        // "C:\Sym\p.sym" adds "C:\Sym" as the first folder to search.
        if (!String.IsNullOrEmpty(csTemp)) { liSearchSymbolFolders.Add(csTemp); }

        if (ExtendedSymbolFolders.Count > 0)
        {
          liSearchSymbolFolders.AddRange(ExtendedSymbolFolders);
        }
        // The user ini folder and then the application folder always end the fallback list;
        // duplicates are not removed, so the same folder may appear twice.
        liSearchSymbolFolders.Add(this.UserIniPath);
        liSearchSymbolFolders.Add(this.AppPath);
      }
      return liSearchSymbolFolders;
    }

    /// <summary>
    /// GetRegistryKey gets the application's Key.
    /// </summary>
    /// <returns><see cref="RegistryKey"/></returns>
    private RegistryKey GetRegistryKey()
    {
      // CreateSubKey opens the key or creates it, so this returns the per-user application key
      // even on first run.
      return Registry.CurrentUser.CreateSubKey(@"Software")
          .CreateSubKey(@"Example-Vendor")
          .CreateSubKey(m_csRegAppName);
    }

    /// <summary>
    /// GetRegistryKey_Old gets the old Key.
    /// </summary>
    /// <returns><see cref="RegistryKey"/></returns>
    private RegistryKey GetRegistryKey_Old()
    {
      return Registry.CurrentUser.CreateSubKey(@"Software")
          .CreateSubKey(@"Former-Vendor")
          .CreateSubKey(m_csRegAppName);
    }

    /// <summary>
    /// GetRegistryString gets a registry string by key.
    /// </summary>
    /// <param name="strRegKey">
    /// Specifies the name of the Key for the value retrieval.
    /// </param>
    /// <param name="strDefault">
    /// Default value.
    /// </param>
    /// <returns>
    /// <see cref="string"/>The value from Registry or
    /// default value (strDefault), if no key is found.
    /// </returns>
    private string GetRegistryString(string strRegKey, string strDefault)
    {
      // Reads one string value, first moving any value found under the older key to the current
      // key. Any exception, for example from registry access, gives strDefault.
      string strReturn = String.Empty;

      try
      {
        RegistryKey rk_old = this.GetRegistryKey_Old();
        // The sentinel string stands for "no value"; using it as the GetValue default tells an
        // absent entry apart from a real one.
        String value_old = rk_old.GetValue(
            strRegKey,
            "**ALDENOR-NO_DEF**").ToString();

        RegistryKey rk = this.GetRegistryKey();

        if (!value_old.Equals("**ALDENOR-NO_DEF**"))
        {
          rk.SetValue(strRegKey, value_old); // save => neuer Key
          // Writing the sentinel back to the old key stops the same value from being migrated
          // again on later calls.
          rk_old.SetValue(strRegKey, "**ALDENOR-NO_DEF**");    // clear old reg
        }

        // Reads from the current key after any migration, so a freshly moved value is returned at
        // once; a missing value yields strDefault.
        strReturn = rk.GetValue(strRegKey, strDefault).ToString();
      }
      catch
      {
        strReturn = strDefault;
      }

      return strReturn;
    }

    /// <summary>
    /// SetRegistryString stores a string value.
    /// </summary>
    /// <param name="strRegKey">
    /// Key for setting the Registry value.
    /// </param>
    /// <param name="strValue">
    /// string value which should be stored.
    /// </param>
    private void SetRegistryString(string strRegKey, string strValue)
    {
      // Registry failures are swallowed, so a failed write is invisible to callers.
      try
      {
        RegistryKey rk = this.GetRegistryKey();
        rk.SetValue(strRegKey, strValue);
      }
      catch
      {
        // nothing;
      }
    }

    /// <summary>
    /// Persists the raw m_csUserIniPath field, not the UserIniPath property, so the
    /// application-folder fallback only applies if the getter has already filled the field.
    /// </summary>
    public void SetRegistry_IniPath()
    {
      try
      {
        this.SetRegistryString(m_csRegKey_IniPath, m_csUserIniPath);
      }
      catch
      {
        // nothing;
      }
    }

    /// <summary>
    /// Copies six values from the defaults object into this instance; the display flags and
    /// deletion options keep their current values.
    /// </summary>
    internal void CopyDefaults(CL_melbeVik_Defaults clDefaults)
    {
      m_nDgmColorIndex = clDefaults.m_nDgmColorIndex;
      m_sDgmAlphaBlending = clDefaults.m_sDgmAlphaBlending;
      m_dPktFangRadius = clDefaults.m_dPktFangRadius;
      m_dPktMasstab = clDefaults.m_dPktMasstab;
      m_csPktSymbol = clDefaults.m_csPktSymbol;
      m_csDGMMatchPS = clDefaults.m_csDGMMatchPS;
    }

    /// <summary>
    /// Replaces the shared static Defaults, which affects all instances, then copies them into this
    /// instance's fields.
    /// </summary>
    public void Load_Defaults()
    {
      Defaults = CL_melbeVik_Defaults.Load(this);
      CopyDefaults(Defaults);
    }

    /// <summary>
    /// Writes the shared Defaults, not this instance's fields, to a file in the user ini folder.
    /// </summary>
    public void Save_Defaults()
    {
      string csFileName;

      csFileName = FileNameAtUserIniPath(melbeVikRes.DGM_XINI);
      Defaults.Serialize(csFileName);
    }

    /// <summary>
    /// Takes the ini folder from the registry, falling back to the application folder when nothing
    /// is stored or the read fails.
    /// </summary>
    public void Load_Ini_LastUsed()
    {
      string csUserIniPath = this.GetRegistryString(m_csRegKey_IniPath, this.m_csAktAppPath);
      Load_Ini_LastUsed(csUserIniPath);
    }

    /// <summary>
    /// Sets the ini folder first, because both CL_melbeVik_Defaults.Load and the file names below
    /// depend on it.
    /// </summary>
    public void Load_Ini_LastUsed(string csUserIniPath)
    {
      m_csUserIniPath = csUserIniPath;

      // Only assigns the shared Defaults; unlike Load_Defaults, it does not copy them into this
      // instance's fields.
      Defaults = CL_melbeVik_Defaults.Load(this);

      // Each file is named by replacing the extension of the previous name. "C:\Cfg\Tool" becomes
      // "C:\Cfg\Tool" plus the first extension, and later calls swap only the extension.
      string csFileName = Path.ChangeExtension(UserIniAppFileName, melbeVikRes.IDS_EXT_31002_ENX);
      m_clEnviroment = CL_melbeVik_Enviroment.Deserialize(csFileName);
      if (m_clEnviroment == null)
      {
        m_clEnviroment = new CL_melbeVik_Enviroment();
      }
      // Points DefaultDataPath at the active environment's path; if that is empty, the getter
      // falls back to local application data.
      DefaultDataPath = this.m_clEnviroment.ActEnviroment.Path;

      // A null result from any deserializer becomes a new empty object, so these three fields are
      // never left null after loading.
      csFileName = Path.ChangeExtension(csFileName, melbeVikRes.IDS_EXT_31005);
      m_clColorScales = CL_melbeVik_ColorScaleContainer.Deserialize(csFileName);
      if (m_clColorScales == null)
      {
        m_clColorScales = new CL_melbeVik_ColorScaleContainer();
      }

      csFileName = Path.ChangeExtension(csFileName, melbeVikRes.IDS_EXT_31011_ISX);
      m_clContours = CL_melbeVik_Contours.Deserialize(csFileName);
      if (m_clContours == null)
      {
        m_clContours = new CL_melbeVik_Contours();
      }
    }

    /// <summary>
    /// Takes the data folder from a file name, for example "D:\data\site.dgm" gives "D:\data",
    /// unless the environment path is in use or default paths are switched off.
    /// </summary>
    public void SetDefaultPath(string csDateiName)
    {
      // important for internal testing
      if (m_bDGM_UseEnvir == true) { return; }

      // Clearing the path makes the next DefaultDataPath read fall back to local application data.
      if (m_bDGM_NoDefaultPath == true)
      {
        m_csDefaultPath = string.Empty;
        return;
      }

      // A null or empty name leaves the current default path unchanged.
      if (!String.IsNullOrEmpty(csDateiName))
      {
        m_csDefaultPath = System.IO.Path.GetDirectoryName(csDateiName);
      }
      return;
    }

    /// <summary>
    /// Forwards every message to the delegate when one is set.
    /// </summary>
    internal void SendMessage(string csMsg)
    {
      if (null != m_AppMsgFkt)
      { m_AppMsgFkt(csMsg); }
    }

    /// <summary>
    /// Forwards a message only when m_bALDENOR_DEBUG is set and a delegate exists; m_bPLT_DEBUG
    /// plays no part here.
    /// </summary>
    internal void SendDebugMessage(string csMsg)
    {
      if ((m_bALDENOR_DEBUG) && (null != m_AppMsgFkt))
      { m_AppMsgFkt(csMsg); }
    }
  }
}
