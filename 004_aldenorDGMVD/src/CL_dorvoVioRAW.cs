/*
 * Couples a triangulated surface model (points, triangles, a base name) to a VectorDraw document.
 * It keeps the current drawing colour as palette index, alpha and system colour, and a layer name
 * for each kind of figure, which falls back to a prefix plus BaseName when none is set. Drawn
 * figures are tagged in their XData with the application name, the base name and one of the
 * numeric tags below; IstDGM, IstDGM_Element and GetName read these back, and the delete and drop
 * methods use them to remove this model's figures from a layer. Dlg_CheckLayerExist yields the
 * eDgmDelLayerItems choice that DropOnLayer acts on, and DrawAsPNetz writes the triangles as one
 * polyface.
 */
namespace aldenor.DGM_VD
  {
  using aldenor;
  using aldenor.DGM;
  using aldenor.GEO;
  using aldenor.VDRAW;
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Xml;
  using System.Xml.Serialization;
  using System.Drawing;
  using System.Windows.Forms;
  using VectorDraw.Professional.vdPrimaries;
  using VectorDraw.Professional.vdCollections;
  using VectorDraw.Professional.vdFigures;
  using VectorDraw.Professional.vdObjects;
  using VectorDraw.Render;
  using VectorDraw.Geometry;


/*****************************************************************************/
public partial class CL_dorvoVioRAW : CL_melbeVik
  {
  /**************************/
  internal vdDocument m_clVdDocument;
  /**************************/
  const string m_csApplicationName = "CYNETO_DGM_AACHEN_VDRAW";
  /**************************/
  // Parameter für den Austausch zwischen den einzelnen Prozeduren
  /**************************/
  /**************************/
  internal double m_dAktDigiHoehe = 0; // Höhe [Z-Wert] bei "Punkt gesetzt" -> "Punkt einzufügen"
  /// <summary>
  /// Both values are only stored here and copied by Clone; no method shown here reads them.
  /// </summary>
  internal double m_dAktDigiMassstab = 1; // Maßstab [Prozentsatz], mit dem der "ActiveDigiSymbol" gezeichnet wird
  internal string m_csAktDigiPktSymbol = "";
  internal string m_csAktDigiLayer = "";
  /// <summary>
  /// The five current layer names start empty, and an empty name makes the matching Layer... getter
  /// build a name from the application prefix and BaseName instead.
  /// </summary>
  internal string m_csCurrentLayerDGM = string.Empty;
  internal string m_csCurrentLayerBRK = string.Empty;
  internal string m_csCurrentLayerRND = string.Empty;
  internal string m_csCurrentLayerPKT = string.Empty;
  internal string m_csCurrentLayerRAS = string.Empty;
  /// <summary>
  /// m_nCurrentColorIndex, m_sCurrentAlphaBlending and m_clCurrentColor describe one colour; the
  /// setters below recompute m_clCurrentColor whenever the index or the alpha changes.
  /// </summary>
  internal int m_nCurrentColorIndex = 4;
  internal byte m_sCurrentAlphaBlending = 255;
  internal System.Drawing.Color m_clCurrentColor = System.Drawing.Color.Blue;
  internal bool m_bLoadedFromDrawing = false;
  /**************************/
  public const Int32 DGM_XDKZ_ACHSLINIE = 9000; // Achslinien-XData
  public const Int32 DGM_XDKZ_ACHSE_0 = 9001; // Nullachsen-XData
  public const Int32 DGM_XDKZ_PNETZ = 9010; // 3D-Dreiecksnetz-XData (Standard-DGM)
  public const Int32 DGM_XDKZ_3DFLAECHE = 9011; // 3D-Fläche-XData
  public const Int32 DGM_XDKZ_BRK = 9012; // Bruchkante-XData
  public const Int32 DGM_XDKZ_RND = 9013; // Rand-XData
  public const Int32 DGM_XDKZ_PUNKT = 9014; // Punkt-XData
  public const Int32 DGM_XDKZ_LEGENDE = 9015; // Legende-XData
  public const Int32 DGM_XDKZ_IRND = 9016; // Innerer Rand-XData
  public const Int32 DGM_XDKZ_ISO = 9020; // Isolinie-XData
  public const Int32 DGM_XDKZ_ISOTXT = 9021; // Isolinie-Beschriftung-XData
  public const Int32 DGM_XDKZ_RAS = 9030; // Raster-XData
  public const Int32 DGM_XDKZ_RASVONRAS = 9031; // Raster-von-Raster-XData
  public const Int32 DGM_XDKZ_MAS_FL = 9040; // Massendarstellung-farbige-Flaeche-XData
  public const Int32 DGM_XDKZ_MAS_GRID = 9041; // Massendarstellung-Grid-XData
  public const Int32 DGM_XDKZ_MAS_TXT = 9042; // Massendarstellung-Massentext-XData
  public const Int32 DGM_XDKZ_BLOCK = 9050; // Block-XData
  public const Int32 DGM_XDKZ_BLOCK_VOL = 9051; // Block-Volumen-XData
  public const Int32 DGM_XDKZ_BLOCK_ATT = 9052; // Block-Attribut-XData
  public const Int32 DGM_XDKZ_BLOCK_VTXT = 9053; // Block-Volumen-Text-XData
  public const Int32 DGM_XDKZ_BLOCK_ATXT = 9054; // Block-Attribut-Text-XData
  public const Int32 DGM_XDKZ_BLOCK_RAND = 9055; // Block-Rand-XData
  /**************************/
  int m_nCountLayerDynDGM = 1;
  /// <summary>
  /// Handle lists that the clone shares by reference with its source, so a change to the list
  /// through one object is seen by the other.
  /// </summary>
  internal List<vdHandle>? m_SS_Sonst = null;
  internal List<vdHandle>? m_SS_Bruch = null;
  internal List<vdHandle>? m_SS_Rand = null;
  internal vdHandle? m_clVdHndlDynDGM_Grid = null;
  Frm_melbeVik_Massenberechnung? m_DlgDefineMassen = null;
  DialogResult m_DlgDefineMassenDialogResult = System.Windows.Forms.DialogResult.OK;
  /**************************/

/*---------------------------------------------------------------------------*/
public CL_dorvoVioRAW(CL_melbeVik_App clDgmApp, vdDocument clVdDocument) : base(clDgmApp)
  {
  // The colour is taken from palette index 4 of this document, so the document must be set before
  // the lookup; alpha is not applied here, only in Clear and the colour setters.
  m_clVdDocument = clVdDocument;
  m_clCurrentColor = CL_aldenorVDRAW.ColorIndexToSysColor(m_clVdDocument, m_nCurrentColorIndex);
  // An index colour of the scale in use (the default scale has only such) takes its colour from
  // the document's palette, so every use of the scale draws it as the drawing shows it.
  foreach (CL_melbeVik_ColorScaleItem clItem in clDgmApp.ColorScales.ColorScaleToUse.Colors)
    if (clItem.Color.ColorIndex >= 0)
      clItem.Color.SysColor = CL_aldenorVDRAW.ColorIndexToSysColor(m_clVdDocument, clItem.Color.ColorIndex);

  // Das "Culture" wird beim Export nach Xml geändert
  clDgmApp.IO_Culture = "en-US";
  }
/*---------------------------------------------------------------------------*/
public CL_dorvoVioRAW Clone()
  {
  // The constructor runs again for the clone, so it recolours the scale from the palette and
  // resets IO_Culture, just as a fresh object would.
  CL_dorvoVioRAW clMelbeVikOut = new CL_dorvoVioRAW(Application, m_clVdDocument);
  // BaseCopy takes over the base class state; the fields of this class are copied one by one
  // below.
  clMelbeVikOut.BaseCopy(this);

  clMelbeVikOut.m_dAktDigiHoehe = this.m_dAktDigiHoehe;
  clMelbeVikOut.m_dAktDigiMassstab = this.m_dAktDigiMassstab;
  clMelbeVikOut.m_csAktDigiPktSymbol = this.m_csAktDigiPktSymbol;
  clMelbeVikOut.m_csAktDigiLayer = this.m_csAktDigiLayer;
  clMelbeVikOut.m_csCurrentLayerDGM = this.m_csCurrentLayerDGM;
  clMelbeVikOut.m_csCurrentLayerBRK = this.m_csCurrentLayerBRK;
  clMelbeVikOut.m_csCurrentLayerRND = this.m_csCurrentLayerRND;
  clMelbeVikOut.m_csCurrentLayerPKT = this.m_csCurrentLayerPKT;
  clMelbeVikOut.m_csCurrentLayerRAS = this.m_csCurrentLayerRAS;
  clMelbeVikOut.m_nCurrentColorIndex = this.m_nCurrentColorIndex;
  clMelbeVikOut.m_sCurrentAlphaBlending = this.m_sCurrentAlphaBlending;
  // The system colour is rebuilt from the copied index through the palette lookup instead of being
  // copied from the source.
  clMelbeVikOut.m_clCurrentColor = CL_aldenorVDRAW.ColorIndexToSysColor(m_clVdDocument, m_nCurrentColorIndex);;
  clMelbeVikOut.m_bLoadedFromDrawing = this.m_bLoadedFromDrawing;

  // Alternativ zur XData (notwendig bei VectoDraw, da dort die Quelle der Daten nicht immer eindeutig ist)
  clMelbeVikOut.m_SS_Sonst = m_SS_Sonst;
  // Only the list references are copied; both objects then point at the same lists.
  clMelbeVikOut.m_SS_Bruch = m_SS_Bruch;
  clMelbeVikOut.m_SS_Rand = m_SS_Rand;

  // Dynamisches DGM
  if (IsDynDGM == true)
    {
    // The three point lists are deep-copied point by point, so editing a point of the clone leaves
    // the source unchanged; a null list stays null in the clone.
    if(m_vclDynDGM_Pkt_Li != null)
      {
      clMelbeVikOut.m_vclDynDGM_Pkt_Li = new List<Point3D>();
      for (int i = 0; i < m_vclDynDGM_Pkt_Li.Count; i++)
        clMelbeVikOut.m_vclDynDGM_Pkt_Li.Add(new Point3D(m_vclDynDGM_Pkt_Li[i]));
      }
    if(m_vclDynDGM_Pkt_Mi != null)
      {
      clMelbeVikOut.m_vclDynDGM_Pkt_Mi = new List<Point3D>();
      for (int i = 0; i < m_vclDynDGM_Pkt_Mi.Count; i++)
        clMelbeVikOut.m_vclDynDGM_Pkt_Mi.Add(new Point3D(m_vclDynDGM_Pkt_Mi[i]));
      }
    if(m_vclDynDGM_Pkt_Re != null)
      {
      clMelbeVikOut.m_vclDynDGM_Pkt_Re = new List<Point3D>();
      for (int i = 0; i < m_vclDynDGM_Pkt_Re.Count; i++)
        clMelbeVikOut.m_vclDynDGM_Pkt_Re.Add(new Point3D(m_vclDynDGM_Pkt_Re[i]));
      }
    // The dynamic-model counters and direction are copied only when IsDynDGM is true; otherwise
    // the clone keeps its defaults.
    clMelbeVikOut.m_nDynDGM_Status = m_nDynDGM_Status;
    clMelbeVikOut.m_nDynDGM_Start = m_nDynDGM_Start;
    clMelbeVikOut.m_nDynDGM_End = m_nDynDGM_End;
    clMelbeVikOut.m_nDynDGM_CountPoints = m_nDynDGM_CountPoints;
    clMelbeVikOut.m_dDynDGM_GlobalDirection = m_dDynDGM_GlobalDirection;
    }

  return clMelbeVikOut;
  }
/*---------------------------------------------------------------------------*/
public override void Clear()
  {
  // Resets the base state, then drops all current layer names so the Layer... getters fall back to
  // prefix-derived names.
  base.Clear();
  ClearCurrentLayerNames();
  if (Application != null)
    {
    // The application's model colour and alpha are the defaults; without an application, index 4
    // and full opacity (255) are used.
    m_nCurrentColorIndex = Application.m_nDgmColorIndex;
    m_sCurrentAlphaBlending = Application.m_sDgmAlphaBlending;
    }
  else
    {
    m_nCurrentColorIndex = 4;
    m_sCurrentAlphaBlending = 255;
    }
  
  // The colour is first looked up in the palette and then rebuilt with the alpha, e.g. index 4
  // with alpha 128 gives the palette colour of index 4 at half opacity.
  m_clCurrentColor = CL_aldenorVDRAW.ColorIndexToSysColor(m_clVdDocument, m_nCurrentColorIndex);
  m_clCurrentColor = System.Drawing.Color.FromArgb(m_sCurrentAlphaBlending, m_clCurrentColor.R, m_clCurrentColor.G, m_clCurrentColor.B);
  }
/*****************************************************************************/
public vdDocument VDraw_Document
  {
  get
    {
    return m_clVdDocument;
    }
  set
    {
    m_clVdDocument = value;
    }
  }
/*****************************************************************************/
public static string melbeVikApplikationName
  {
  get
    {
    return m_csApplicationName;
    }
  }
/*****************************************************************************/
public string LayerDgm
  {
  get
    {
    // A layer name set while drawing wins; otherwise the name is built from the net prefix and
    // BaseName, so two models with different base names get different default layers.
    if (!string.IsNullOrEmpty(m_csCurrentLayerDGM)) return m_csCurrentLayerDGM;
    else return CL_aldenorVDRAW.CreateLayerName(Application.PraefixLayerDGM, BaseName);
    }
  }
/*---------------------------------------------------------------------------*/
public string LayerBrk
  {
  get
    {
    if (!string.IsNullOrEmpty(m_csCurrentLayerBRK)) return m_csCurrentLayerBRK;
    else return CL_aldenorVDRAW.CreateLayerName(Application.PraefixLayerBRK, BaseName);
    }
  }
/*---------------------------------------------------------------------------*/
public string LayerRnd
  {
  get
    {
    if (!string.IsNullOrEmpty(m_csCurrentLayerRND)) return m_csCurrentLayerRND;
    else return CL_aldenorVDRAW.CreateLayerName(Application.PraefixLayerRND, BaseName);
    }
  }
/*---------------------------------------------------------------------------*/
public string LayerPkt
  {
  get
    {
    if (!string.IsNullOrEmpty(m_csCurrentLayerPKT)) return m_csCurrentLayerPKT;
    else return CL_aldenorVDRAW.CreateLayerName(Application.PraefixLayerPKT, BaseName);
    }
  }
/*---------------------------------------------------------------------------*/
public string LayerRas
  {
  get
    {
    if (!string.IsNullOrEmpty(m_csCurrentLayerRAS)) return m_csCurrentLayerRAS;
    else return CL_aldenorVDRAW.CreateLayerName(Application.PraefixLayerRAS, BaseName);
    }
  }
/*---------------------------------------------------------------------------*/
public bool LayerDgm_Exists
  {
  get
    {
    // Without a document no layer can exist, so false is returned without a lookup.
    if (m_clVdDocument == null) return false;
    return CL_aldenorVDRAW.LayerExist(LayerDgm, m_clVdDocument);
    }
  }
/*---------------------------------------------------------------------------*/
public bool LayerBrk_Exists
  {
  get
    {
    if (m_clVdDocument == null) return false;
    return CL_aldenorVDRAW.LayerExist(LayerBrk, m_clVdDocument);
    }
  }
/*---------------------------------------------------------------------------*/
public bool LayerRnd_Exists
  {
  get
    {
    if (m_clVdDocument == null) return false;
    return CL_aldenorVDRAW.LayerExist(LayerRnd, m_clVdDocument);
    }
  }
/*---------------------------------------------------------------------------*/
public bool LayerPkt_Exists
  {
  get
    {
    if (m_clVdDocument == null) return false;
    return CL_aldenorVDRAW.LayerExist(LayerPkt, m_clVdDocument);
    }
  }
/*---------------------------------------------------------------------------*/
public bool LayerRas_Exists
  {
  get
    {
    if (m_clVdDocument == null) return false;
    return CL_aldenorVDRAW.LayerExist(LayerRas, m_clVdDocument);
    }
  }
/*---------------------------------------------------------------------------*/
[XmlIgnore]
public bool LoadedFromDrawing
  {
  set { m_bLoadedFromDrawing = value; }
  get { return m_bLoadedFromDrawing; }
  }
/*---------------------------------------------------------------------------*/
[XmlIgnore]
public int CurrentColorIndex
  {
  // Setting the index recomputes the system colour from the palette and applies the stored alpha,
  // so the three colour fields stay in step.
  set
    {
    m_nCurrentColorIndex = value;
    m_clCurrentColor = CL_aldenorVDRAW.ColorIndexToSysColor(m_clVdDocument, m_nCurrentColorIndex);
    m_clCurrentColor = System.Drawing.Color.FromArgb(m_sCurrentAlphaBlending, m_clCurrentColor.R, m_clCurrentColor.G, m_clCurrentColor.B);
    }
  get { return m_nCurrentColorIndex; }
  }
/*---------------------------------------------------------------------------*/
[XmlIgnore]
public byte CurrentAlphaBlending
  {
  // Changing only the alpha still re-reads the palette colour of the current index before applying
  // the new alpha.
  set
    {
    m_sCurrentAlphaBlending = value;
    m_clCurrentColor = CL_aldenorVDRAW.ColorIndexToSysColor(m_clVdDocument, m_nCurrentColorIndex);
    m_clCurrentColor = System.Drawing.Color.FromArgb(m_sCurrentAlphaBlending, m_clCurrentColor.R, m_clCurrentColor.G, m_clCurrentColor.B);
    }
  get { return m_sCurrentAlphaBlending; }
  }
/*---------------------------------------------------------------------------*/
[XmlIgnore]
public Color CurrentColor
  {
  // A system colour sets the alpha from its A channel and derives the index from the document
  // palette; m_clCurrentColor keeps the exact colour passed in.
  set
    {
    m_clCurrentColor = value;
    m_sCurrentAlphaBlending = m_clCurrentColor.A;
    m_nCurrentColorIndex = CL_aldenorVDRAW.SysColorToColorIndex(m_clVdDocument, m_clCurrentColor);
    }
  get { return m_clCurrentColor; }
  }
/*---------------------------------------------------------------------------*/
[XmlIgnore]
public string CurrentLayerDgm
  {
  // Unlike the other four current-layer setters, this one always overwrites.
  set { m_csCurrentLayerDGM = value; }
  get { return m_csCurrentLayerDGM; }
  }
/*---------------------------------------------------------------------------*/
[XmlIgnore]
public string CurrentLayerBrk
  {
  // Only the first non-empty name is taken; later assignments are ignored until
  // ClearCurrentLayerNames or Clear empties the field.
  set { if (string.IsNullOrEmpty(m_csCurrentLayerBRK)) m_csCurrentLayerBRK = value; }
  get { return m_csCurrentLayerBRK; }
  }
/*---------------------------------------------------------------------------*/
[XmlIgnore]
public string CurrentLayerRnd
  {
  set { if (string.IsNullOrEmpty(m_csCurrentLayerRND)) m_csCurrentLayerRND = value; }
  get { return m_csCurrentLayerRND; }
  }
/*---------------------------------------------------------------------------*/
[XmlIgnore]
public string CurrentLayerPkt
  {
  set { if (string.IsNullOrEmpty(m_csCurrentLayerPKT)) m_csCurrentLayerPKT = value; }
  get { return m_csCurrentLayerPKT; }
  }
/*---------------------------------------------------------------------------*/
[XmlIgnore]
public string CurrentLayerRas
  {
  set { if (string.IsNullOrEmpty(m_csCurrentLayerRAS)) m_csCurrentLayerRAS = value; }
  get { return m_csCurrentLayerRAS; }
  }
/*---------------------------------------------------------------------------*/
[XmlIgnore]
public string CurrentLayerDgm_DynDgm_Grid
  {
  // Built from the stored net layer name, not from LayerDgm, so with no current name this yields
  // just "_DynDgm_Grid"; with "X" it yields "X_DynDgm_Grid".
  get { return m_csCurrentLayerDGM + "_DynDgm_Grid"; }
  }
/*---------------------------------------------------------------------------*/
public byte DynDGM_CurrentAlphaBlending
  {
  // These three properties only pass the grid alpha values through to their fields.
  set { m_bDynDGM_Grid_CurrentAlphaBlending = value; }
  get { return m_bDynDGM_Grid_CurrentAlphaBlending; }
  }
/*---------------------------------------------------------------------------*/
public byte DynDGM_DefaultAlphaBlending
  {
  set { m_bDynDGM_Grid_StandardAlphaBlending = value; }
  get { return m_bDynDGM_Grid_StandardAlphaBlending; }
  }
/*---------------------------------------------------------------------------*/
public byte DynDGM_ReducedAlphaBlending
  {
  set { m_bDynDGM_Grid_ReducedAlphaBlending = value; }
  get { return m_bDynDGM_Grid_ReducedAlphaBlending; }
  }
/*****************************************************************************/
internal void Add_XData_Standard(vdPrimary VdObjekt, int nKennung)
  {
  // Writes the application name, this model's BaseName and the given tag, which the IstDGM tests
  // later compare against.
  CL_aldenorVDRAW.Add_XData_Standard(VdObjekt, m_csApplicationName, BaseName, nKennung);
  }
/*****************************************************************************/
public static bool IstDGM(vdFigure clVdFigure, int nMatchKennung, string? csBaseName)
  {
  // A figure matches when its first XData entry has the application name, its value equals
  // csBaseName (skipped when csBaseName is null or empty) and the second entry's value equals the
  // requested tag. For example, a figure tagged with base name "A" and 9012 matches IstDGM(fig,
  // 9012, "A") and IstDGM(fig, 9012), but not IstDGM(fig, 9013).
  vdXProperties? clXDataList = clVdFigure.XProperties;
  // Kriterium 1
	if (clXDataList == null)
    return false;
  // The name and the tag number sit at positions 0 and 1; an untagged figure has neither.
  if (clXDataList.Count <= 1)
    return false;

  // Kriterium 2
  if (clXDataList[0].Name != m_csApplicationName)
    return false;

  // Kriterium 3
  if (!string.IsNullOrEmpty(csBaseName) && !((string)clXDataList[0].PropValue!).Equals(csBaseName))
    return false;

  // Kriterium 4
  Int32 nKennung = (Int32)clXDataList[1].PropValue!;
  // The tag is unboxed straight to Int32, so the second entry's value must be stored as an Int32.
  if (nKennung != nMatchKennung)
    return false;

  return true;
  }
/*---------------------------------------------------------------------------*/
public static bool IstDGM(vdFigure clVdFigure, int nMatchKennung)
  {
  return IstDGM(clVdFigure, nMatchKennung, null);
  }
/*---------------------------------------------------------------------------*/
internal static bool IstDGM(vdXProperties? xData, string? csBaseName)
  {
  // Kriterium 1
  if (xData == null)
    return false;
  // The tests that follow read entries 0 and 1, so at least two entries are needed.
  if (xData.Count <= 1)
    return false;

  // Kriterium 2
  if (xData[1].Name != m_csApplicationName)
    return false;

  // Kriterium 3
  if (!string.IsNullOrEmpty(csBaseName) && !((string)xData[0].PropValue!).Equals(csBaseName))
    return false;

  // Kriterium 4
  Int32 nKennung = (Int32)xData[1].PropValue!;
  // Only the net tag 9010 and the 3D surface tag 9011 count as a model here; breaklines, borders
  // and points do not.
  if (nKennung == DGM_XDKZ_PNETZ || nKennung == DGM_XDKZ_3DFLAECHE) return true;

  return false;
  }
/*---------------------------------------------------------------------------*/
internal static bool IstDGM(vdXProperties? xData)
  {
  // With no base name, a net or surface figure of any model matches.
  return IstDGM(xData, null);
  }
/*---------------------------------------------------------------------------*/
public static bool IstDGM(vdFigure clVdFigure)
  {
  vdXProperties? clXDataList = clVdFigure.XProperties;
  if (clXDataList == null)
    return false;

  // Both figure overloads delegate to the XData test, so only the net and 3D surface tags count
  // for them.
  return IstDGM(clXDataList);
  }
/*---------------------------------------------------------------------------*/
public static bool IstDGM(vdDocument clVdDocument, vdHandle clVdHandle)
  {
  // The handle is resolved in the given document and cast to vdFigure before its XData are read.
  vdPrimary clVdPrimary      = clVdDocument.FindFromHandle(clVdHandle, typeof(vdFigure));
  vdXProperties? clXDataList = ((vdFigure)clVdPrimary).XProperties;
  if (clXDataList == null)
    return false;

  return IstDGM(clXDataList);
  }
/*---------------------------------------------------------------------------*/
internal static bool IstDGM_Element(vdXProperties? xData, string? csBaseName)
  {
  // Kriterium 1
  if (xData == null)
    return false;
  // Same checks as IstDGM on XData, but the accepted tag set is wider.
  if (xData.Count <= 1)
    return false;

  // Kriterium 2
  if (xData[1].Name != m_csApplicationName)
    return false;

  // Kriterium 3
  if (!string.IsNullOrEmpty(csBaseName) && !((string)xData[0].PropValue!).Equals(csBaseName))
    return false;

  // Kriterium 4
  Int32 nKennung = (Int32)xData[1].PropValue!;
  // Accepted are six tags: net 9010, 3D surface 9011, breakline 9012, border 9013, point 9014 and
  // inner border 9016. Isolines, rasters, mass display, legends and blocks do not count as
  // elements.
  if (nKennung == DGM_XDKZ_PNETZ || nKennung == DGM_XDKZ_3DFLAECHE || 
      nKennung == DGM_XDKZ_BRK  || nKennung == DGM_XDKZ_RND ||
      nKennung == DGM_XDKZ_PUNKT || nKennung == DGM_XDKZ_IRND)
    return true;

  return false;
  }
/*---------------------------------------------------------------------------*/
internal static bool IstDGM_Element(vdXProperties? xData)
  {
  return IstDGM_Element(xData, null);
  }
/*---------------------------------------------------------------------------*/
public static bool IstDGM_Element(vdFigure clVdFigure, string? csBaseName)
  {
  vdXProperties? clXDataList = clVdFigure.XProperties;
  if (clXDataList == null)
    return false;

  // csBaseName restricts the match to one model; null or empty accepts elements of every model.
  return IstDGM_Element(clXDataList, csBaseName);
  }
/*---------------------------------------------------------------------------*/
public static bool IstDGM_Element(vdFigure clVdFigure)
  {
  return IstDGM_Element(clVdFigure, null);
  }
/*---------------------------------------------------------------------------*/
public static bool IstDGM_Element(vdDocument clVdDocument, vdHandle clVdHandle, string? csBaseName)
  {
  vdPrimary clVdPrimary      = clVdDocument.FindFromHandle(clVdHandle, typeof(vdFigure));
  vdXProperties? clXDataList = ((vdFigure)clVdPrimary).XProperties;
  if (clXDataList == null)
    return false;

  return IstDGM_Element(clXDataList, csBaseName);
  }
/*---------------------------------------------------------------------------*/
public static bool IstDGM_Element(vdDocument clVdDocument, vdHandle clVdHandle)
  {
  return IstDGM_Element(clVdDocument, clVdHandle, null);
  }
/*****************************************************************************/
public static string GetName(vdFigure? clVdFigure)
  {
  // Returns the empty string for a null figure, one without XData or one that fails the element
  // test, so callers never get null.
  if (clVdFigure == null)
    return string.Empty;
  vdXProperties? clXDataList = clVdFigure.XProperties;
  if (clXDataList == null)
    return string.Empty;
  if (!IstDGM_Element(clXDataList))
    return string.Empty;
  // The element test above reads the name from entry 1, while the base name is taken from entry 0,
  // so entry 0 must also carry the application name.
  if (clXDataList[0].Name != m_csApplicationName)
    return string.Empty;
  return (string)clXDataList[0].PropValue!;
  }
/*---------------------------------------------------------------------------*/
public static string GetName(vdDocument clVdDocument, vdHandle clVdHandle)
  {
  // The handle is looked up in the given document and its figure passed on for the same checks.
  return GetName((vdFigure)clVdDocument.FindFromHandle(clVdHandle, typeof(vdFigure)));
  }
/*****************************************************************************/
public void ClearCurrentLayerNames()
  {
  // Empties every current layer name, which resets the write-once guard on the breakline, border,
  // point and raster setters.
  m_csCurrentLayerDGM = string.Empty;
  m_csCurrentLayerBRK = string.Empty;
  m_csCurrentLayerRND = string.Empty;
  m_csCurrentLayerPKT = string.Empty;
  m_csCurrentLayerRAS = string.Empty;
  }
/*****************************************************************************/
public string DgmNameFromLayerName(string csLayerName)
  {
  // Removes the net prefix once from the front, e.g. prefix "P_" and layer "P_Feld" give "Feld"; a
  // name without the prefix is returned unchanged.
  string csDgmName = csLayerName;
  string csPraefDGM = Application.PraefixLayerDGM;

  if (csDgmName.StartsWith(csPraefDGM)) csDgmName = csDgmName.Substring(csPraefDGM.Length);
  return csDgmName;
  }
/*****************************************************************************/
internal static void DeleteDgmEntities(vdDocument clVdDocument, string csLayer, int nKennung)
  {
  // A named selection set is created for the layer filter and removed again at the end, so it does
  // not remain in the document's selection collection.
  vdSelection clVdSelectSet = clVdDocument.Selections.Add("DelLayer");
  vdFilterObject clVdFilter = new vdFilterObject();

  // The filter restricts the selection to the one layer; the tag test below narrows it further.
  clVdFilter.Layers.AddItem(csLayer);
  clVdSelectSet.FilterSelect(clVdFilter);

  for (int i = 0; i < clVdSelectSet.Count; i++)
    {
    vdFigure clVdObj = clVdSelectSet[i];
    // Only figures tagged with the requested number are flagged as deleted; other figures on the
    // layer, tagged or not, stay.
    if (CL_dorvoVioRAW.IstDGM(clVdObj, nKennung))
      {
      // The figure is marked deleted rather than removed from the document, then updated and
      // invalidated so the display is refreshed.
      clVdObj.Deleted = true;
      clVdObj.Update();
      clVdObj.Invalidate();
      }
    }

  // The set is emptied before it is removed from the document's selections.
  clVdSelectSet.RemoveAll();
  clVdDocument.Selections.RemoveItem(clVdSelectSet);
  }
/*---------------------------------------------------------------------------*/
internal void DeleteDgmEntities(string csLayer, int nKennung)
  {
  DeleteDgmEntities(m_clVdDocument, csLayer, nKennung);
  }
/*---------------------------------------------------------------------------*/
public static void DropOnLayer(vdDocument clVdDocument, string csLayer, int nKennung, eDgmDelLayerItems eWhatToDo)
  {
  // Undefined does nothing; NurLoeschen removes only figures carrying nKennung; LoeschenAnlegen
  // clears the whole layer and ignores nKennung.
  switch(eWhatToDo)
    {
  case eDgmDelLayerItems.Undefined : break;
    
  case eDgmDelLayerItems.NurLoeschen : // nur die eigenen Elemente löschen
    DeleteDgmEntities(clVdDocument, csLayer, nKennung);
    break;

  case eDgmDelLayerItems.LoeschenAnlegen : // alle Elemente des Layers löschen
    CL_aldenorVDRAW.DeleteAllEntitiesOfLayer(csLayer, clVdDocument);
    break;
    }
  }
/*---------------------------------------------------------------------------*/
public void DropOnLayer(string csLayer, int nKennung, eDgmDelLayerItems eWhatToDo)
  {
  DropOnLayer(m_clVdDocument, csLayer, nKennung, eWhatToDo);
  }
/*---------------------------------------------------------------------------*/
public void DropDgmInDwg()
  {
  // With no delete mode chosen in the application settings nothing is dropped; otherwise each kind
  // is dropped only when its own flag is set.
  if (Application.m_eDelLayerItems == eDgmDelLayerItems.Undefined) return;

  if (Application.m_bDelLayerNetz)
    {
    // The net layer holds two figure kinds, so it is dropped once per tag; under LoeschenAnlegen
    // the second call clears the already emptied layer again.
    this.DropOnLayer(LayerDgm, DGM_XDKZ_PNETZ, Application.m_eDelLayerItems);
    this.DropOnLayer(LayerDgm, DGM_XDKZ_3DFLAECHE, Application.m_eDelLayerItems);
    }

  if (Application.m_bDelLayerBrk)
    {
    this.DropOnLayer(LayerBrk, DGM_XDKZ_BRK, Application.m_eDelLayerItems);
    }

  if (Application.m_bDelLayerRnd)
    {
    // Inner and outer borders share the border layer and are dropped one tag after the other.
    this.DropOnLayer(LayerRnd, DGM_XDKZ_IRND, Application.m_eDelLayerItems);
    this.DropOnLayer(LayerRnd, DGM_XDKZ_RND, Application.m_eDelLayerItems);
    }
  
  if (Application.m_bDelLayerPkt)
    {
    this.DropOnLayer(LayerPkt, DGM_XDKZ_PUNKT, Application.m_eDelLayerItems);
    }
  }
/*---------------------------------------------------------------------------*/
public void DropTotalDgmInDwg()
  {
  // Always deletes only this program's tagged figures of the six element kinds, leaving foreign
  // figures on these layers; the raster layer is not touched.
  this.DropOnLayer(LayerDgm, DGM_XDKZ_PNETZ, eDgmDelLayerItems.NurLoeschen);
  this.DropOnLayer(LayerDgm, DGM_XDKZ_3DFLAECHE, eDgmDelLayerItems.NurLoeschen);
  this.DropOnLayer(LayerBrk, DGM_XDKZ_BRK, eDgmDelLayerItems.NurLoeschen);
  this.DropOnLayer(LayerRnd, DGM_XDKZ_IRND, eDgmDelLayerItems.NurLoeschen);
  this.DropOnLayer(LayerRnd, DGM_XDKZ_RND, eDgmDelLayerItems.NurLoeschen);
  this.DropOnLayer(LayerPkt, DGM_XDKZ_PUNKT, eDgmDelLayerItems.NurLoeschen);
  }
/*****************************************************************************/
public DialogResult Dlg_CheckLayerExist(string csNewLayer, out eDgmDelLayerItems eDelLayerItems)
  {
  // When the layer does not exist yet, the result is OK with Undefined, meaning nothing needs to
  // be dropped before drawing.
  eDelLayerItems = eDgmDelLayerItems.Undefined;
  if (!CL_aldenorVDRAW.LayerExist(csNewLayer, m_clVdDocument))
    return DialogResult.OK;

  // Set before the dialog opens, so a cancelled dialog returns Cancel with LoeschenAnlegen still
  // in the out value.
  eDelLayerItems = eDgmDelLayerItems.LoeschenAnlegen;

  Frm_melbeVik_DelLayer dlg_DelLayer = new Frm_melbeVik_DelLayer(csNewLayer);
  DialogResult dRes = dlg_DelLayer.ShowDialog();
  // Any result other than OK is reported as Cancel.
  if (dRes != DialogResult.OK) return DialogResult.Cancel;

  // "DelLayerItems" ermitteln
  eDelLayerItems = dlg_DelLayer.DelLayerItems;
  return dRes;
  }
/*****************************************************************************/
public static DialogResult Dlg_CheckLayerExist(string csNewLayer, 
                                               out eDgmDelLayerItems eDelLayerItems, 
                                               vdDocument clVdDocument)
  {
  // Same flow as the instance overload, but for the document passed in rather than this object's
  // document.
  eDelLayerItems = eDgmDelLayerItems.Undefined;
  if (!CL_aldenorVDRAW.LayerExist(csNewLayer, clVdDocument))
    return DialogResult.OK;

  eDelLayerItems = eDgmDelLayerItems.LoeschenAnlegen;

  Frm_melbeVik_DelLayer dlg_DelLayer = new Frm_melbeVik_DelLayer(csNewLayer);
  DialogResult dRes = dlg_DelLayer.ShowDialog();
  if (dRes != DialogResult.OK) return DialogResult.Cancel;

  // "DelLayerItems" ermitteln
  eDelLayerItems = dlg_DelLayer.DelLayerItems;
  return dRes;
  }
/*****************************************************************************/
public void SetCurrentColor(System.Drawing.Color clSysColor, byte sCurrentAlphaBlending)
  {
  // The alpha setter runs second and rebuilds the colour from the index derived from clSysColor,
  // so the final colour is that palette entry at the given alpha, even where the palette entry
  // differs from the passed RGB.
  CurrentColor = clSysColor;
  CurrentAlphaBlending = sCurrentAlphaBlending;
  }
/*---------------------------------------------------------------------------*/
public void SetCurrentColor(int nColorIndex, byte sCurrentAlphaBlending)
  {
  // The index is applied with the old alpha first, then the alpha setter rebuilds the colour with
  // the new one.
  CurrentColorIndex = nColorIndex;
  CurrentAlphaBlending = sCurrentAlphaBlending;
  }
/*****************************************************************************/
public void DrawAsPNetz(System.Drawing.Color clColor, byte sAlphaBlending, string csLayer, bool bMeterProgress)
  {
  double dProzentGesamt = 0;

  int nInd1;
  int nInd2;
  int nInd3;
  int nCountFaces;

  // The layer is created if needed and remembered as the current net layer, so LayerDgm returns it
  // from now on.
  CL_aldenorVDRAW.AddNewLayer(csLayer, m_clVdDocument);
  m_csCurrentLayerDGM = csLayer;

  // Statusbox
  if (bMeterProgress == true)
    {
    // The progress bar runs from 0 to 100 and is advanced per drawn triangle below.
    m_clVdDocument.MeterProgress.start("Lade DGM ...", 100);
    m_clVdDocument.MeterProgress.SetProgressBarPercent(dProzentGesamt);
    }

  vdPolyface clPolyMesh = new vdPolyface();
  // The polyface is tied to the document for its defaults but is added to the layout only after it
  // has been filled and tagged.
  clPolyMesh.SetUnRegisterDocument(m_clVdDocument);
  clPolyMesh.setDocumentDefaults();
  clPolyMesh.Layer = m_clVdDocument.Layers.FindName(csLayer);

  // Each point is added in world coordinates in Punkte order, so point index k becomes vertex k+1
  // of the polyface.
  for (int ii = 0; ii < Punkte.Count; ii++)
    {
    aldenor.GEO.Point3D clPnkt = KoordWcs(ii);
    clPolyMesh.VertexList.Add(new gPoint(clPnkt.X, clPnkt.Y, clPnkt.Z));
    }

  int nGradColorIndex;

  // A face colour of -1 is passed while per-face colouring is off; once it is on, each face gets
  // the index computed for its own triangle.
  nCountFaces = -1;
  nGradColorIndex = -1;

  for (int i = 0; i < Dreiecke.Count; i++)
    {
    // A first index of -1 marks a triangle that is skipped; triangles with any index outside
    // 0..Punkte.Count-1 are skipped as well.
    if (Dreiecke[i].m_lIndPkt1 != -1)
      {
      nInd1 = Dreiecke[i].m_lIndPkt1;
      nInd2 = Dreiecke[i].m_lIndPkt2;
      nInd3 = Dreiecke[i].m_lIndPkt3;
      if (nInd1 >= 0 && nInd1 < Punkte.Count && nInd2 >= 0 && nInd2 < Punkte.Count && nInd3 >= 0 && nInd3 < Punkte.Count)
        {
        // Per-face colour comes from the mean of height minus attribute over the three corners,
        // e.g. heights 10, 11, 12 with attribute 9 each give differences 1, 2, 3 and a mean of 2,
        // which is looked up in the colour scale.
        if (Application.m_bShowMitFarbe == true && Application.m_bShowDeltaAttribut == true)
          {
          double dGelVal1 = Punkte[nInd1].Koordinaten.Z - Punkte[nInd1].Attribut;
          double dGelVal2 = Punkte[nInd2].Koordinaten.Z - Punkte[nInd2].Attribut;
          double dGelVal3 = Punkte[nInd3].Koordinaten.Z - Punkte[nInd3].Attribut;
          double dAvrgVal = (dGelVal1 + dGelVal2 + dGelVal3) / 3.0;
          // A missing colour-scale container is created on first use so GetColor can be called.
          if (Application.ColorScales == null) Application.ColorScales = new CL_melbeVik_ColorScaleContainer();
          nGradColorIndex = CL_aldenorVDRAW.SysColorToColorIndex(m_clVdDocument, Application.ColorScales.GetColor(dAvrgVal));
          }

        nCountFaces++;
        // Face indices are 1-based, and the first vertex is repeated as the fourth to close a
        // triangle, e.g. points 0, 5, 7 give face 1, 6, 8, 1.
        clPolyMesh.AddFaceItem(nInd1 + 1, nInd2 + 1, nInd3 + 1, nInd1 + 1, nGradColorIndex);

        if (bMeterProgress == true)
          {
          // The percentage follows the loop position over all triangles, including skipped ones,
          // e.g. triangle 50 of 200 gives 25 %.
          dProzentGesamt = (i * 100.0) / Dreiecke.Count;
          m_clVdDocument.MeterProgress.SetProgressBarPercent(dProzentGesamt);
          }
        }
      }
    }

  // The pen colour applies to the whole mesh; faces with their own colour index or a gradient are
  // shown in those colours instead.
  clPolyMesh.PenColor.SystemColor = clColor;

  // Elevation colouring is used only when colour display is on and difference colouring is off, so
  // the two schemes never apply together.
  if (Application.m_bShowMitFarbe == true && Application.m_bShowDeltaAttribut == false)
    {
    ElevatedGradientColors clGradientColors = new ElevatedGradientColors();
    if (Application.ColorScales == null) Application.ColorScales = new CL_melbeVik_ColorScaleContainer();

    CL_melbeVik_ColorScale? clMelbeVikColorScale = Application.ColorScales.ColorScaleToUse;
    for (int i = 0; i < clMelbeVikColorScale!.Count; i++)
      {
      // Each scale entry adds its value as an elevation and binds its system colour to that value,
      // giving a gradient over heights.
      clGradientColors.Elevations.Add(clMelbeVikColorScale[i].Value);
      clGradientColors.SetAt(clMelbeVikColorScale[i].Value, clMelbeVikColorScale[i].Color.SysColor);
      }

    clPolyMesh.GradientColors = clGradientColors;
    }

  // An alpha of 255 leaves the mesh opaque; any other value sets the alpha on the pen and switches
  // the transparency method.
  if (sAlphaBlending != 255)
    {
    clPolyMesh.PenColor.AlphaBlending = sAlphaBlending;
    clPolyMesh.TransparencyMethod = vdFigure.TransparencyMethodEnum.DWGTRANSPARENCY;
    }

  // The tag is written before the polyface is added, so the figure is already recognisable by
  // IstDGM when it appears in the layout.
  Add_XData_Standard(clPolyMesh, DGM_XDKZ_PNETZ);
  CL_aldenorVDRAW.AddToActiveLayoutEntities(m_clVdDocument, clPolyMesh);

  if (bMeterProgress == true)
    {
    // The progress bar is stopped only if it was started.
    m_clVdDocument.MeterProgress.stop();
    }
  }
/*---------------------------------------------------------------------------*/

/*****************************************************************************/
} // Ende der Klasse "CL_dorvoVioRAW"

} // Ende des Namespace "aldenor.DGM_VD"
