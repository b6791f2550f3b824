using System;
using System.Xml.Serialization;

namespace aldenor.DGM
{
  // Enums, delegates and small helper classes of the terrain model. Names that other parts spell
  // differently are aliases of the same value (marked XmlIgnore, so XML files keep one name).

  public enum DGM_Result
  {
    OK = 0,
    Canceled,
    ERR_Filename_NullOrEmpty,
    ERR_OpeningSaveFile,
    ERR_WritingFile,
    ERR_DefineKante_BRK,
    ERR_DefineKante_RND,
    ERR_DefineKanten_Dreiecke,
    ERR_DynDGM_EbenenParameterBerechnen,
    ERR_DynDGM_FindStartOfSequence,
    ERR_DynDGM_FindEndOfSequence,
    ERR_DynDGM_IsNotUsing_Grid2D,
    /// <summary>Ausfuehrung fehlgeschlagen</summary>
    EXEC,
    /// <summary>Punktnummer unbekannt</summary>
    ME_PkNrUnbekannt,
    /// <summary>3D-Flaechen fehlen</summary>
    ME_3D_FacesFehlt,
    /// <summary>DGM-Name falsch</summary>
    WA_melbeVikNameFaltschNot,
    /// <summary>neuer Fehler</summary>
    DGM_New_Error,
    /// <summary>Polygon betrifft nichts</summary>
    DGM_PolyValue_concerns_Nothing,

    [XmlIgnore] ME_OK = OK,
    [XmlIgnore] Succeeded = OK,
    [XmlIgnore] DGM_RESULT_OK = OK,
    [XmlIgnore] DGM_ABORT = Canceled,
    [XmlIgnore] TI_UserAbort = Canceled,
  }

  /// <summary>Ordered: NULL &lt; DGM_WARNING &lt; DGM_FATAL_ERROR</summary>
  public enum DGM_ErrorLevel
  {
    NULL = 0,
    DGM_WARNING = 1,
    DGM_FATAL_ERROR = 2,

    [XmlIgnore] WARNING = DGM_WARNING,
  }

  /// <summary>Kantentyp; als int in .dg1/.dg3 gespeichert</summary>
  public enum E_melbeVik_Poly
  {
    KEINE_KANTE = 0,
    BRUCHKANTE = 1,
    AUSSENRAND = 2,
    INNENRAND = 3,

    [XmlIgnore] NICHT = KEINE_KANTE,
    [XmlIgnore] eKeine = KEINE_KANTE,
    [XmlIgnore] NullPoly = KEINE_KANTE,
    [XmlIgnore] Bruchkante = BRUCHKANTE,
    [XmlIgnore] Break = BRUCHKANTE,
    [XmlIgnore] BruchkantenPoly = BRUCHKANTE,
    [XmlIgnore] Edge = AUSSENRAND,
    [XmlIgnore] AussenrandPoly = AUSSENRAND,
    [XmlIgnore] Randkante = INNENRAND,
    [XmlIgnore] BruchkantenOhneHoehePoly = INNENRAND,
  }

  public enum E_melbeVik_CheckPoly
  {
    ALL = 0,
    NOT_AUSSENRAND,
    ONLY_AUSSENRAND
  }

  public enum E_melbeVik_ColorTyp
  {
    byINDEX = 0,
    byARGB,
    byBOTH
  }

  public enum E_ContourDefType
  {
    /// <summary>von Min bis Max mit fester Schrittweite</summary>
    Relativ = 0,
    /// <summary>nur die angegebenen Hoehen</summary>
    Absolut,
    /// <summary>angegebene Hoehen, Zwischenlinien mit Farbverlauf</summary>
    Gradient,

    [XmlIgnore] Constant = Relativ,
    [XmlIgnore] MinMaxColorSteps = Relativ,
    [XmlIgnore] Individual = Absolut,
    [XmlIgnore] FullIndividualValues = Absolut,
    [XmlIgnore] Variable = Gradient,
    [XmlIgnore] IndividualValues = Gradient,
  }

  public enum eDgmDelLayerItems
  {
    /// <summary>nichts loeschen</summary>
    Nothing = 0,
    /// <summary>nur die eigenen (DGM-)Elemente des Layers loeschen</summary>
    OnlyDgm = 1,
    /// <summary>alle Elemente des Layers loeschen</summary>
    everything = 2,

    [XmlIgnore] Undefined = Nothing,
    [XmlIgnore] nothing = Nothing,
    [XmlIgnore] Nix = Nothing,
    [XmlIgnore] NurLoeschen = OnlyDgm,
    [XmlIgnore] OnlyDGM = OnlyDgm,
    [XmlIgnore] onlyDGM = OnlyDgm,
    [XmlIgnore] DGM = OnlyDgm,
    [XmlIgnore] DGM_Stuff = OnlyDgm,
    [XmlIgnore] Contours = OnlyDgm,
    [XmlIgnore] Nur_raster_xdata = OnlyDgm,
    [XmlIgnore] LoeschenAnlegen = everything,
    [XmlIgnore] FullLayer = everything,
    [XmlIgnore] All = everything,
    [XmlIgnore] Alles = everything,
    [XmlIgnore] Both = everything,
    [XmlIgnore] Entireproject = everything,
  }

  /// <summary>INI-Code 1 = ColumnLength, sonst csv</summary>
  public enum eDGM_KooFileType
  {
    ASCII_csv = 0,
    ASCII_ColumnLength = 1
  }

  /// <summary>
  /// Textposition zum Punktsymbol: negative Werte = Blockattribut (A1 = 1., A2 = 2. Attribut),
  /// positive Werte = Text an einer Ecke (UR unten rechts, UL unten links, OR oben rechts, OL oben links).
  /// </summary>
  public enum eDGM_PntSymAttrPosition
  {
    A2 = -2,
    A1 = -1,
    None = 0,
    UR = 1,
    UL = 2,
    OR = 3,
    OL = 4,

    [XmlIgnore] East = UR,
    [XmlIgnore] South = UL,
    [XmlIgnore] North = OR,
    [XmlIgnore] West = OL,
  }

  public enum eInterpolieren
  {
    PunktHoehe = 0,
    Attribut,
    InsertSymbol,
    AddToZ,
    SubFromZ,

    [XmlIgnore] BERME = AddToZ,
    [XmlIgnore] DITCH = SubFromZ,
  }

  public enum eExtendProfilePoly
  {
    No = 0,
    /// <summary>Punkte an den Dreieckskanten einfuegen</summary>
    Standard,
    /// <summary>Punkte in festem Abstand einfuegen</summary>
    Aequidistant,

    [XmlIgnore] RADIUS = Standard,
    [XmlIgnore] STEP = Aequidistant,
  }

  public enum eZ_AS
  {
    HOEHE_MITTELN = 1
  }

  public enum eVGB_LINESEGMENT
  {
    StepPunkte = 0,
    AnzahlPunkte
  }

  public enum eVGB_PunktDatei
  {
    Linie = 0
  }

  [Flags]
  public enum DGM_GeoStatus : long
  {
    GEO_BVMUS = 1,
    GEO_CALCULATION_OK = 2,
    GEO_GDT_DATA = 4,
    GEO_TRD_EXIST = 8,
    GEO_TRD_SYST_EXIST = 16
  }

  public enum DGM_ErrorText
  {
    EID_GEOSTAT_EQ_POINTS = 34048
  }

  /// <summary>Suchrichtungen im Uhrzeigersinn; +1 = nach rechts drehen</summary>
  public enum eDgmBLOCK_RiSearch
  {
    RI_NORD = 0,
    RI_OST,
    RI_SUED,
    RI_WEST,
    ANZsearchRi
  }

  public enum eDgmBLOCK_Compare
  {
    LGNDdrZuLGNDhor = 0,
    LGNDdrZuHGNDhor,
    HGNDdrZuLGNDhor,
    HGNDdrZuHGNDhor
  }

  /// <summary>Abfrage auf Benutzer-Abbruch</summary>
  public delegate bool aldenorFktChkUsrBreak();

  /// <summary>Meldung in das Eingabefenster der Anwendung</summary>
  public delegate void melbeVik_App_Msg_Delegate(string csMsg);

  /// <summary>Randkante der Triangulation: zwei Punktindizes und das anliegende Dreieck</summary>
  public class CL_dgmBORDER
  {
    public int lIndP1;
    public int lIndP2;
    public CL_melbeVik_TRIANG clTriag;

    public CL_dgmBORDER()
    {
      lIndP1 = -1;
      lIndP2 = -1;
      clTriag = null;
    }
  }

  /// <summary>Arbeitsfeld der Triangulation (Felder siehe TriangAddPunkt_Aussen)</summary>
  public partial class CL_dgmFLAG
  {
  }

  /// <summary>Darstellungsparameter des Blockmodells</summary>
  public class CL_melbeVik_BLOCK_PLOTPARAM
  {
    public bool m_bExklusiv;
    public double m_dFaktorZ;
    public string m_szBlkLayer;

    public CL_melbeVik_BLOCK_PLOTPARAM()
    {
      m_bExklusiv = false;
      m_dFaktorZ = 1.0;
      m_szBlkLayer = string.Empty;
    }
  }
}
