using System;
using System.IO;
using System.Linq;

using VectorDraw.Geometry;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;

using aldenor.GEO;
using aldenor.Tools;

using System.Windows.Forms;
using System.Drawing;
using VectorDraw.Professional.Constants;
using VectorDraw.Actions;

namespace aldenor.VDRAW {
    #region der Klasse aldenorVDraw

/// <summary>
/// Ausrichtung des mtextes
/// </summary>
public enum aldenorVDraw_MTEXT_POS {
    LINKS,          ///< Links auf der Zeichnugnsebene
    RECHTS,         ///< rechts auf der Zeichnugnsebene
    ZENTRIERT,      ///< Mittig auf der Zeichnugnsebene
    ULINKS,         ///< Unterhalb links auf der Zeichnugnsebene
    URECHTS,        ///< Unterhalb rechts auf der Zeichnugnsebene
    UZENTRIERT,     ///< unterhalb zentriert auf der Zeichnugnsebene
    OLINKS,         ///< Oberhalb links auf der Zeichnugnsebene
    ORECHTS,        ///< Oberhalb rechts auf der Zeichnugnsebene
    OZENTRIERT,     ///< Oberhalb zentriert auf der Zeichnugnsebene
    M = ZENTRIERT, TopLeft = OLINKS, TopRight = ORECHTS, BottomLeft = ULINKS, BottomRight = URECHTS,
    AttachTopLeft = OLINKS, AttachBottomRight = URECHTS
}

    /// <summary>
    /// Fasst einfache und häufig gebrauchte Zeichenfunktionen für den
    /// VectorDraw-Dispatcher zusammen.
    /// Alles was die Darstellung, Erfassung etc. mit mausgezogenen Komponenten
    /// zu tun hat, soll in die Klasse aldenorRubberBand.
    /// </summary>
public partial class CL_aldenorVDRAW
{
    #region 1. Membervariablen
    #endregion

    #region 2. höherwertige Methoden

    /// <summary>
    /// Builds an unregistered vdMText with the given justification, style, height, rotation and
    /// layer. The caller adds it to the layout and sets its colour.
    /// </summary>
    private static VectorDraw.Professional.vdFigures.vdMText iCreateMText(VectorDraw.Professional.vdObjects.vdDocument clVdDocument,
                                                    GEO.Point3D PktInsert, string csText,
                                                    aldenorVDraw_MTEXT_POS eAusrichtung, double dCharHoehe,
                                                    double dWklRad, string csStyle, string csLayer, CL_aldenorXData clXData) {
        //----------------
        // Layer anlegen
        //----------------
        if (!String.IsNullOrEmpty(csLayer)) {
            AddNewLayer(csLayer, clVdDocument);
        }

        //--------------
        // Text anlegen
        //--------------
        VectorDraw.Professional.vdFigures.vdMText Text = new VectorDraw.Professional.vdFigures.vdMText();
        // The entity is bound to the document for defaults without being registered. It is only
        // added to the active layout later, by the calling CreateMText overloads.
        Text.SetUnRegisterDocument(clVdDocument);
        Text.setDocumentDefaults();
        Text.InsertionPoint = new VectorDraw.Geometry.gPoint(PktInsert.X, PktInsert.Y, PktInsert.Z);
        // Values not listed in the enum fall through, and the text keeps its default
        // justification.
        switch (eAusrichtung) {
        case aldenorVDraw_MTEXT_POS.LINKS:
            Text.HorJustify = VdConstHorJust.vdTextHorLeft;
            Text.VerJustify = VdConstVerJust.vdTextVerBaseLine;
            break;
        case aldenorVDraw_MTEXT_POS.RECHTS:
            Text.HorJustify = VdConstHorJust.vdTextHorRight;
            Text.VerJustify = VdConstVerJust.vdTextVerBaseLine;
            break;
        case aldenorVDraw_MTEXT_POS.ZENTRIERT:
            Text.HorJustify = VdConstHorJust.vdTextHorCenter;
            Text.VerJustify = VdConstVerJust.vdTextVerBaseLine;
            break;
        case aldenorVDraw_MTEXT_POS.ULINKS:
            Text.HorJustify = VdConstHorJust.vdTextHorLeft;
            Text.VerJustify = VdConstVerJust.vdTextVerBottom;
            break;
        case aldenorVDraw_MTEXT_POS.URECHTS:
            Text.HorJustify = VdConstHorJust.vdTextHorRight;
            Text.VerJustify = VdConstVerJust.vdTextVerBottom;
            break;
        case aldenorVDraw_MTEXT_POS.UZENTRIERT:
            Text.HorJustify = VdConstHorJust.vdTextHorCenter;
            Text.VerJustify = VdConstVerJust.vdTextVerBottom;
            break;
        case aldenorVDraw_MTEXT_POS.OLINKS:
            Text.HorJustify = VdConstHorJust.vdTextHorLeft;
            Text.VerJustify = VdConstVerJust.vdTextVerTop;
            break;
        case aldenorVDraw_MTEXT_POS.ORECHTS:
            Text.HorJustify = VdConstHorJust.vdTextHorRight;
            Text.VerJustify = VdConstVerJust.vdTextVerTop;
            break;
        case aldenorVDraw_MTEXT_POS.OZENTRIERT:
            Text.HorJustify = VdConstHorJust.vdTextHorCenter;
            Text.VerJustify = VdConstVerJust.vdTextVerTop;
            break;
        }
        //--------------------
        // Stil, Höhe, Inhalt
        //--------------------
        string csTextString = csText;
        if (!String.IsNullOrEmpty(csStyle)) {
            // Textstil mit Kennzeichnung der Schriftart in Unicode (Prefix "\f") 
            csTextString = "{\\f" +  csStyle + ";" + csText + "}";
            Text.Height = dCharHoehe;
            // hier gibt es noch Eigenschaften, die genau dann wirkung zeigen, wenn der Textstil aus einer
            // sog. SHX-Schriftart (= Schriftart von AutoCAD) kommt.
            Text.Style!.WidthFactor = 1;
        }
        else {
            // Without a style, only the height is set.
            Text.Height = dCharHoehe;
        }
        Text.TextString = csTextString;
        Text.Rotation = dWklRad;
        
        if (!String.IsNullOrEmpty(csLayer)) {
            Text.Layer = clVdDocument.Layers.FindName(csLayer);
        }

        //--------------
        // Attribute
        //--------------
        if (clXData != null) {
            // The XData is attached before the text is added to the layout, so the entity is
            // already complete when it enters the drawing.
            clXData.AppendList_Or_DefaultsThemeAndKey(Text);
        }

        return Text;
    } // iCreateMText

    public static vdHandle CreateMText(VectorDraw.Professional.vdObjects.vdDocument clVdDocument,
                                       GEO.Point3D PktInsert, string csText, aldenorVDraw_MTEXT_POS eAusrichtung,
                                       double dCharHoehe, double dWklRad,
                                       string csStyle, string csLayer, Color clSysColor, CL_aldenorXData clXData) {
        vdMText clVdText = iCreateMText(clVdDocument, PktInsert, csText, eAusrichtung, dCharHoehe, dWklRad, csStyle, csLayer, clXData);
        clVdText.PenColor.SystemColor = clSysColor;
        AddToActiveLayoutEntities(clVdDocument, clVdText);
        return clVdText.Handle;
    } // CreateMText farbe als System.Drawing.Color

    public static vdHandle CreateMText(VectorDraw.Professional.vdObjects.vdDocument clVdDocument, 
                                       GEO.Point3D PktInsert, string csText,
                                       aldenorVDraw_MTEXT_POS eAusrichtung, double dCharHoehe, double dWklRad,
                                       string csStyle, string csLayer, int nColor,CL_aldenorXData clXData) {
        vdMText clVdText = iCreateMText(clVdDocument, PktInsert, csText, eAusrichtung, dCharHoehe, dWklRad, csStyle, csLayer, clXData);
        // Only the range 0..256 is applied: 255 means ByBlock, 256 means ByLayer, and anything
        // else is a palette index. Values outside that range leave the text with its
        // document-default colour.
        if ((nColor >= 0) & (nColor <= 256)) {
            switch (nColor) {
            case 255: // byBlock
                clVdText.PenColor.ByBlock = true; break;  
            case 256: // byLayer
                clVdText.PenColor.ByLayer = true; break;  
            default:
                clVdText.PenColor.ColorIndex = (short)nColor; 
                break;  
            } // switch
            // The entity is invalidated and updated only after a colour change, so that its cached
            // display picks up the new pen.
            clVdText.Invalidate();
            clVdText.Update();
        }
        AddToActiveLayoutEntities(clVdDocument, clVdText);
        return clVdText.Handle;
    } // CreateMText farbe als integer

    public static vdHandle CreateMText(vdDocument clVdDocument, Point3D PktInsert, string csText, aldenorVDraw_MTEXT_POS eAusrichtung,
                                       double dCharHoehe, double dWklRad,
                                       string csStyle, string csLayer, CL_aldenorXData clXData) {
        return CreateMText(clVdDocument,PktInsert, csText, eAusrichtung,
            dCharHoehe, dWklRad,
            csStyle, csLayer, (int)clVdDocument.ActivePenColor.ColorIndex, clXData);
    } // Create mText ohne Angabe der Farbe


    /// <summary>
    /// Erzeugung eines mText, bei dem Vertikal- und/oder horizontalmodus
    /// und/oder Hoehe und/oder LineSpacing uebergeben wird.
    /// </summary>
    /// <param name="clVdDocument">aktuelles Dokument</param>
    /// <param name="PktInsert">Einfuegepunkt des Textes</param>
    /// <param name="csText">zuzuweisender Text - es werden Umbrueche /P akzeptiert
    /// (es sind max 10 Umbrueche pro Text moeglich)</param>
    /// <param name="eVertMode">Textausrichtung, Vertikalmodus</param>
    /// <param name="eHorzMode">Textausrichtung, Horizontalmodus</param>
    /// <param name="dCharHoehe">Zeichenhoehe, in aktuellen Graphikeinheiten</param>
    /// <param name="dLineSpacingFactor">Zeilenabstadsfaktor, bezogen auf die Zeichenhoehe
    /// 1.0 keine Zeilenabstandsverkleinerung (default)</param>
    /// <param name="dWklRad">Winkel in Radient</param>
    /// <param name="csStyle">der zu uebergebende Textstil</param>
    /// <param name="csLayer">der zu uebergebende Layer</param>
    /// <param name="clSysColor">die zu uebergebende Zeichenfarbe</param>
    /// <param name="clXData">eine evtl. mitgegebenen KADS-Customdata</param>
    /// <returns></returns>
    public static vdHandle CreateMText(vdDocument clVdDocument, Point3D PktInsert, string csText,
                                       VdConstVerJust eVertMode, VdConstHorJust eHorzMode, 
                                       double dCharHoehe, double dLineSpacingFactor, double dWklRad, 
                                       string csStyle, string csLayer, Color clSysColor, CL_aldenorXData clXData) {
                                           //----------------
        // Layer anlegen
        //----------------
        if (!String.IsNullOrEmpty(csLayer)) {
            AddNewLayer(csLayer, clVdDocument);
        }
        //--------------
        // Text anlegen
        //--------------
        VectorDraw.Professional.vdFigures.vdMText Text = new VectorDraw.Professional.vdFigures.vdMText();
        Text.SetUnRegisterDocument(clVdDocument);
        Text.setDocumentDefaults();
        Text.InsertionPoint = new VectorDraw.Geometry.gPoint(PktInsert.X, PktInsert.Y, PktInsert.Z);
        Text.HorJustify = eHorzMode;
        Text.VerJustify = eVertMode;
        if (!String.IsNullOrEmpty(csLayer)) {
            Text.Layer = clVdDocument.Layers.FindName(csLayer);
        }
        string csTextString = csText;
        if (!String.IsNullOrEmpty(csStyle)) {
            // Textstil mit Kennzeichnung der Schriftart in Unicode (Prefix "\f") 
            csTextString = "{\\f" +  csStyle + ";" + csText + "}";
        }
        Text.TextString = csTextString;
        // As in iCreateMText, the height goes on the entity even when a style is given, so the
        // shared style object is left untouched.
        Text.Height = dCharHoehe;
        Text.LineSpacingFactor = dLineSpacingFactor;
        Text.Rotation = dWklRad;

        Text.PenColor.FromSystemColor(clSysColor);

        //------------------
        // eig Customdaten?
        //------------------
        if (clXData != null) {
            clXData.AppendList_Or_DefaultsThemeAndKey(Text);
        }
        //--------------------------------
        // in aktiven Layuout uebertragen
        //--------------------------------
        AddToActiveLayoutEntities(clVdDocument, Text);
        //--------------------------------
        // return
        //--------------------------------
        return Text.Handle;
    } // Create mText ohne mit Vertical- und/oder Horizontalmode , Hoehe, LineSpacings


public static
bool CreateDimension(
         VectorDraw.Professional.vdObjects.vdDocument clVdDocument,
         Point3D Pkt1, Point3D Pkt2,
         Point3D LinePosition,
         double dWinkel,
         string csLayer,
         short sFarbe,
         CL_aldenorXData clXData)
{
    //----------------
    // Layer anlegen
    //----------------
    if (!string.IsNullOrEmpty(csLayer))
    {
        AddNewLayer(csLayer, clVdDocument);
    }

    //--------------
    // Maßkette anlegen
    //--------------
    var Bemassung = new vdDimension();
    Bemassung.SetUnRegisterDocument(clVdDocument);
    Bemassung.setDocumentDefaults();

    // Die Punkte aus der txt sind intern um 1 nach unten geschoben, deshalb keine Korrektur!
    Bemassung.DefPoint1 = new VectorDraw.Geometry.gPoint(Pkt1.X, Pkt1.Y, Pkt1.Z);
    Bemassung.DefPoint2 = new VectorDraw.Geometry.gPoint(Pkt2.X, Pkt2.Y, Pkt2.Z);
    Bemassung.LinePosition = new VectorDraw.Geometry.gPoint(LinePosition.X, LinePosition.Y, LinePosition.Z);
    // dWinkel is in degrees, while the MText helpers take radians. For example, 90 becomes π/2.
    Bemassung.Rotation = dWinkel * Math.PI / 180.0; // Umrechnung

    //--------------------
    // Layer/Farbe
    //--------------------

    if (csLayer != null)
    {
        Bemassung.Layer = clVdDocument.Layers.FindName(csLayer);
    }

    // A colour index of 255 or more becomes ByBlock rather than a palette colour.
    Bemassung.PenColor = ColorIndexToVdColor(clVdDocument, sFarbe);

    //--------------
    // Attribute
    //--------------

    if (clXData != null)
    {
        clXData.AppendList_Or_DefaultsThemeAndKey(Bemassung);
    }

    //--------------------------------
    // in aktiven Layuout uebertragen
    //--------------------------------
    AddToActiveLayoutEntities(clVdDocument, Bemassung);

    return true;
} // CreateDimension 


public static
void CreateDimStyle(
         VectorDraw.Professional.vdObjects.vdDocument clVdDocument,
         string csName,
         short sDecimalPrecision,
         short sFarbe,
         double dTextHeight,
         double dArrowSize,
         VdConstDimTextVerJust eTextVerJust)
{

    // An existing style with this name is returned unchanged and is not made active, so the
    // parameters are ignored for it.
    vdDimstyle DimStyle = clVdDocument.DimStyles.FindName(csName);

    // Ist der DimStyle-Name schon existent, so brauchen wir inhaltlich nichts mehr anpassen
    if (DimStyle != null)
    {
        return;   
    }

    // Neuanlage
    DimStyle = clVdDocument.DimStyles.Add(csName);

    DimStyle.DecimalPrecision = sDecimalPrecision;

    DimStyle.TextColor.ColorIndex = sFarbe;

    DimStyle.TextHeight = dTextHeight;
    DimStyle.ArrowSize = dArrowSize;

    DimStyle.TextVerJust = eTextVerJust;

    // Da in GF der alte aktuelle Stil gelöscht wird, muss vorgesorgt werden,
    // dass der VectorDraw Stil auch als aktuell markiert wird.
    clVdDocument.ActiveDimStyle = clVdDocument.DimStyles.FindName(csName);

} // CreateDimStyle


public static
void CreateLaengenMassstab(
         vdDocument clVdDocument,
         Point3D clBasePoint, double dIstEinheit,
         double dLaenge, int nTeilung, int nDezi, double dTextHoehe,
         string csLegende,
         string csLayer)
{
    //---------------------------------------------------------------------------------
    // Die Anfangsposition ist die unten rechts
    // Es wird immer ein vorderes Feld in schwarz erzeugt
    // von 0% bis 20%, 20% bis 40% und 40% bis 60% wird weiß gefüllt.
    // die Zahlen von 0 - 50% sind draussen und 60% zum letzten Feld ist drinnen
    //---------------------------------------------------------------------------------
    Point3D[] aPkt = new Point3D[] { new Point3D(), new Point3D(), new Point3D(), new Point3D() };
    int nX, nMax;
    double dDX;
    string csZahl;
    VdConstFill iFill = VdConstFill.vdFillModeOutline;

    // dDX is the width of one division. For example, dLaenge 100 with nTeilung 25 gives 4 per
    // division.
    dDX = dLaenge / nTeilung;

    //--- die ersten fünf Prozent Stücke jeweils mit weiß

    for (nX = 0; nX < 5; nX++)
    {
        aPkt[0].X = clBasePoint.X + dDX * nX;
        aPkt[0].Y = clBasePoint.Y;
        aPkt[1].X = aPkt[0].X + dDX;
        aPkt[1].Y = aPkt[0].Y;
        aPkt[2].X = aPkt[1].X;
        aPkt[2].Y = aPkt[1].Y + dTextHoehe * 2;
        aPkt[3].X = aPkt[0].X;
        aPkt[3].Y = aPkt[0].Y + dTextHoehe * 2;
        if (nX % 2 == 0)
        {
            iFill = VdConstFill.vdFillModeSolid;
        }
        else
        {
            iFill = VdConstFill.vdFillModeOutline;
        }

        // Polylinie erzeugen
        CreatePolyline2D(clVdDocument, aPkt, 0, 4, 0, VdConstSplineFlag.SFlagSTANDARD, true, iFill, 0, csLayer, 6, null);
    }
    //--- die 25% Stücke jeweils mit schwarz

    if (nTeilung == 25)
    {
        nMax = 4;
    }
    else
    {
        nMax = 1;
    }
    for (nX = 1; nX <= nMax; nX++)
    {
        // The blocks start at division 5 and are each 5 divisions wide, with odd blocks drawn as
        // outlines and even blocks solid.
        aPkt[0].X = clBasePoint.X + dDX * (5 * nX);
        aPkt[0].Y = clBasePoint.Y;
        aPkt[1].X = aPkt[0].X + dDX * 5;
        aPkt[1].Y = aPkt[0].Y;
        aPkt[2].X = aPkt[1].X;
        aPkt[2].Y = aPkt[1].Y + dTextHoehe * 2;
        aPkt[3].X = aPkt[0].X;
        aPkt[3].Y = aPkt[0].Y + dTextHoehe * 2;
        if (nX % 2 == 0)
        {
            iFill = VdConstFill.vdFillModeSolid;
        }
        else
        {
            iFill = VdConstFill.vdFillModeOutline;
        }

        // Polylinie erzeugen
        CreatePolyline2D(clVdDocument, aPkt, 0, 4, 0, VdConstSplineFlag.SFlagSTANDARD, true, iFill, 0, csLayer, 6, null);
    }
    //--- Die Zahlen 

    string csFormatString = "{0:F"+nDezi.ToString()+"}";
    for (nX = 0; nX < 3; nX++)
    {
        // Labels are placed at divisions 0, 5 and 10, half a text height above the bar, which is
        // two text heights tall.
        aPkt[0].X = clBasePoint.X + dDX * 5 * nX;
        aPkt[0].Y = clBasePoint.Y + dTextHoehe * 2.5;

        // Label values are division count × dIstEinheit, for example 10 × 2.5 = 25.
        // InvariantCulture keeps the decimal point the same in every locale.
        csZahl = string.Format(System.Globalization.CultureInfo.InvariantCulture, csFormatString, nX * 5 * dIstEinheit);

        CreateMText(clVdDocument, aPkt[0], csZahl, aldenorVDraw_MTEXT_POS.UZENTRIERT, dTextHoehe, 0, "", csLayer, 6, null);
    }
    if (nTeilung == 25)
    {
        aPkt[0].X = clBasePoint.X + dDX * nTeilung;
        aPkt[0].Y = clBasePoint.Y + dTextHoehe * 2.5;

        csZahl = string.Format(System.Globalization.CultureInfo.InvariantCulture, csFormatString, nTeilung * dIstEinheit);

        CreateMText(clVdDocument, aPkt[0], csZahl, aldenorVDraw_MTEXT_POS.UZENTRIERT, dTextHoehe, 0, "", csLayer, 6, null);
    }

    //--- die Legende 

    aPkt[0].X = clBasePoint.X;
    // The legend sits two text heights below the base point.
    aPkt[0].Y = clBasePoint.Y - dTextHoehe * 2;

    CreateMText(clVdDocument, aPkt[0], csLegende, aldenorVDraw_MTEXT_POS.ULINKS, dTextHoehe, 0, "", csLayer, 6, null);
} // CreateLaengenMassstab

public static
void CreateLaengenMassstab(
         vdDocument clVdDocument,
         string csPromptPosition, double dIstEinheit,
         double dLaenge, int nTeilung, int nDezi, double dTextHoehe,
         string csLegende, string csLayer)
{
    // A cancelled point pick or any exception just returns, and nothing is drawn.
    try
    {
        clVdDocument.Redraw(true);

        StatusCode iRes;
        VectorDraw.Geometry.gPoint InsertionPoint = new VectorDraw.Geometry.gPoint();

        iRes = GetPoint(clVdDocument, out InsertionPoint, csPromptPosition);
        if (iRes != StatusCode.Success)
            return;

        Point3D clBasePoint = New_Point3D(InsertionPoint);

        CreateLaengenMassstab(clVdDocument, clBasePoint, dIstEinheit, dLaenge, nTeilung, nDezi, dTextHoehe, csLegende, csLayer);
    }
    catch
    {
        return;
    }
} // CreateLaengenMassstab


public static
void Draw_TypeTableLegende(vdDocument clVdDocument, CL_aldenorTypeTable clTypeTable,
                                        bool bAllExceptLast, string csPromptPosition, string csHeaderLine, 
                                        string csLayer, double dTxtLegende)
{
    try
    {
        clVdDocument.Redraw(true);

        StatusCode iRes;
        VectorDraw.Geometry.gPoint InsertionPoint = new VectorDraw.Geometry.gPoint();
        iRes = GetPoint(clVdDocument, out InsertionPoint, csPromptPosition);
        if (iRes != StatusCode.Success)
            return;

        Point3D clBasePoint = New_Point3D(InsertionPoint);

        Draw_TypeTableLegende(clVdDocument, clTypeTable, bAllExceptLast, clBasePoint, csHeaderLine, csLayer, dTxtLegende);
    }
    catch
    {
        return;
    }
} // Draw_TypeTableLegende

public static
void Draw_TypeTableLegende(vdDocument clVdDocument, CL_aldenorTypeTable clTypeTable,
                                        bool bAllExceptLast, Point3D clBasePoint, string csHeaderLine,
                                        string csLayer, double dTxtLegende)
{
    // bAllExceptLast
    //      True: letzte Auswahl wird nicht gemarkert.

    //  Alle Types mit vorangestelltem "_" stehen für "Versuchsstrecken"
    string csTextStyle = "";

    // die Länge jedes einzelnen Textes ist in byName abgelegt... Von da aus muss das hergenommen werden!

    string csLegende = csHeaderLine;

    // nMaxLen and nItems are counted but never used in the output.
    int nMaxLen = csHeaderLine.Length;
    int nItems = 1;

    // verknüpfen wir erstmal alle Zeilen
    for (int i = 0; i < clTypeTable.Count; i++)
    {
        // With bAllExceptLast set, every item except the last is listed, whatever its selection.
        // Otherwise only items with m_bSelected are listed.
        if (!((i == (clTypeTable.Count - 1)) & bAllExceptLast) && ((clTypeTable[i].m_bSelected) | bAllExceptLast))
        {
            // \P is the MText paragraph break, so each name gets its own line under the header.
            csLegende += @"\P";
            csLegende += clTypeTable[i].m_csBezeichnung;

            nMaxLen = Math.Max(nMaxLen, clTypeTable[i].m_csBezeichnung.Length);
            nItems++;
        }
    }
    //....................
    // Texte
    //..................
    CreateMText(clVdDocument, clBasePoint, csLegende, aldenorVDraw_MTEXT_POS.OLINKS, dTxtLegende, 0, csTextStyle,
        csLayer, null);
} // Draw_TypeTableLegende 

/// <summary>
/// Ermittlung der extents einer Zeichenkomponente
/// </summary>
/// <param name="vdHndl">vdHandle der relevanten Komponente</param>
/// <param name="clMinPoint">linke, untere Ecke vom Extent</param>
/// <param name="clMaxPoint">rechts obere Ecke vom extent</param>
/// <returns></returns>
public static bool GeometricExtents(vdDocument clVdDocument,vdHandle vdHndl, out Point3D clMinPoint, out Point3D clMaxPoint)
{
    clMinPoint = new Point3D();
    clMaxPoint = new Point3D();

    if (vdHndl == null)
        return false;

    VectorDraw.Professional.vdPrimaries.vdFigure clVdFigure;

    // A handle that does not resolve to a vdFigure gives false, and both points stay at their
    // defaults.
    clVdFigure = (VectorDraw.Professional.vdPrimaries.vdFigure)(clVdDocument.FindFromHandle(vdHndl, typeof(VectorDraw.Professional.vdPrimaries.vdFigure)));

    if (clVdFigure == null)
        return false;

    // The bounding box's UpperLeft and LowerRight are recombined into min X/Y and max X/Y, with z
    // taken as the min and max of both corners.
    clMinPoint.Set(clVdFigure.BoundingBox.UpperLeft.x, clVdFigure.BoundingBox.LowerRight.y,
        Math.Min(clVdFigure.BoundingBox.UpperLeft.z, clVdFigure.BoundingBox.LowerRight.z));
    clMaxPoint.Set(clVdFigure.BoundingBox.LowerRight.x, clVdFigure.BoundingBox.UpperLeft.y,
        Math.Max(clVdFigure.BoundingBox.UpperLeft.z, clVdFigure.BoundingBox.LowerRight.z));
    return true;
} // Extents

public static MARGINS New_MARGINS_MM(int nLeft, int nTop, int nRight, int nBottom)
{
    return (new MARGINS(
        CL_aldenorIO.ConvertMillimeterToHundredsOfAnInch(nLeft),
        CL_aldenorIO.ConvertMillimeterToHundredsOfAnInch(nTop),
        CL_aldenorIO.ConvertMillimeterToHundredsOfAnInch(nRight),
        CL_aldenorIO.ConvertMillimeterToHundredsOfAnInch(nBottom)
        ));
} // New_MARGINS

public static
vdHandle InsertRasterImage(
         vdDocument clVdDocument,
         string csImageName, string csImagePath, bool bTransparent,
         Point3D clBasePoint,
         double dWidth, double dHeight,
         string csLayer, short nColor)
{
    //--------------------------
    // Name des Default-Layers
    //--------------------------
    if (!string.IsNullOrEmpty(csLayer))
    {
        AddNewLayer(csLayer, clVdDocument);
    }    
    
    vdHandle clVdHandle = null;

    try
    {
        vdImageDef clVdImgDef;

        // Image definieren (ggf einbetten)

        // Die neue Definition wird im Block abgelegt und wird von der Zeichnung ge uber den Namen csImageName aufgefunden
        // Deswegen macht GetNewDbHandle nur Probleme, falls schon was definiert worden ist

        clVdImgDef = clVdDocument.Images.FindName(csImageName);
        if (clVdImgDef == null)
        {
            clVdImgDef = new vdImageDef(clVdDocument, csImageName);

            clVdDocument.Images.AddItem(clVdImgDef);

            // The path is selected first and the image is then embedded, which stores the pixel
            // data in the drawing. Update() then refreshes the definition, and its Width and
            // Height are what the TFW variant multiplies by the pixel size.
            clVdImgDef.Image.SelectImage(csImagePath);

            clVdImgDef.EmbedImage();

            clVdImgDef.Update();
            
        }
        
        // jetzt können wir Raster-Komponente erzeugen
        vdImage clVdImg = new vdImage(clVdDocument);

        clVdImg.InsertionPoint = New_gPoint(clBasePoint);
        clVdImg.ImageDefinition = clVdImgDef;
        clVdImg.Height = dHeight;
        clVdImg.Width = dWidth; 
        // If csLayer is null or empty, no layer was created above, and this lookup may find no
        // layer at all.
        clVdImg.Layer = clVdDocument.Layers.FindName(csLayer);

        //ARGB = Rot+Gruen+Blau+Alpha        Alpha: 255 (sichtbar) oder 0 (transparent)

        clVdImg.PenColor.ColorIndex = nColor;
        // Opaque images get AlphaBlending equal to m_nMaxLengthName cast to a byte, and
        // transparent images get 100. That byte is only meaningful together with the
        // vdImageShowAlphaTransform display mode set on the next line.
        clVdImg.PenColor.AlphaBlending = (Byte)((bTransparent) ? 100 : m_nMaxLengthName);
        clVdImg.Display = (bTransparent) ? VdConstImg.vdImageShowAlphaTransform : VdConstImg.vdImageShow;
        
        AddToActiveLayoutEntities(clVdDocument, clVdImg);
        clVdHandle = clVdImg.Handle;
        clVdDocument.Redraw(true);
    }
    catch (Exception)
    {
    }
    return clVdHandle;
} // InsertRasterImage

/// <summary>
/// auswechselbare TFW-Datei
/// </summary>
/// <param name="clVdDocument"></param>
/// <param name="csImagePath"></param>
/// <param name="csImageName"></param>
/// <param name="bTransparent"></param>
/// <param name="csLayer"></param>
/// <returns></returns>
public static
vdHandle InsertRasterImageTFW(
         vdDocument clVdDocument,
         string csImagePath, string csImageName, bool bTransparent,
         string csLayer)
{
    //--------------------------
    // Name des Default-Layers
    //--------------------------
    if (!string.IsNullOrEmpty(csLayer))
    {
        AddNewLayer(csLayer, clVdDocument);
    }    
    
    vdHandle clVdHandle = null;

    try
    {
        // Überprüfung: ist eine TFW Datei überhaupt vorhanden?
        string csTFW = Path.ChangeExtension(csImagePath, ".tfw");
        if (!File.Exists(csTFW))
            return null;

        double dPixelSizeWidth = 1.0; // Breiteninformation in die X-Richtung
        double dPixelSizeHeight = 1.0; // Höheninformation in die Y-Richtung
        double dRotationLeftRight = 0.0; // Rotationsinformation nach links rechts
        double dRotationUpDown = 0.0; // Rotationsinformation nach oben nach unten
        Point3D clPositionCorrection = new Point3D();
        string csRow;
        // Parsing uses en-US so that a decimal point in the world file reads correctly whatever
        // the user's locale is.
        IFormatProvider FormatProvider = System.Globalization.CultureInfo.GetCultureInfo("en-US");

        // TFW Information auslesen
        using (StreamReader sr = new StreamReader(csTFW))
        {
            // Zeile 1: Pixelbreite in x-Richtung
            csRow = sr.ReadLine();
            dPixelSizeWidth = double.Parse(csRow, FormatProvider);
            
            // Zeile 2: Rotation nach links / rechts
            csRow = sr.ReadLine();
            dRotationLeftRight = double.Parse(csRow, FormatProvider);

            // Zeile 3: Rotation nach oben / unten
            csRow = sr.ReadLine();
            dRotationUpDown = double.Parse(csRow, FormatProvider);
            
            // Zeile 4: Pixelbreite in y-Richtung
            csRow = sr.ReadLine();
            dPixelSizeHeight = double.Parse(csRow, FormatProvider);

            // Zeile 5: X-Korrektur
            csRow = sr.ReadLine();
            clPositionCorrection.X = double.Parse(csRow, FormatProvider);

            // Zeile 6: Y-Korrektur
            csRow = sr.ReadLine();
            clPositionCorrection.Y = double.Parse(csRow, FormatProvider);
        }

        // Rotation NICHT unterstützt! Daher Abbruch falls Rotationsinformationen vorhanden sind
        if ((dRotationLeftRight != 0.0) | (dRotationUpDown != 0.0))
            return null;
        
        vdImageDef clVdImgDef;

        // Image definieren (ggf einbetten)

        // Die neue Definition wird im Block abgelegt und wird von der Zeichnung uber den Namen csImageName aufgefunden
        // Deswegen macht GetNewDbHandle nur Probleme, falls schon was definiert worden ist

        clVdImgDef = clVdDocument.Images.FindName(csImageName);
        if (clVdImgDef == null)
        {
            clVdImgDef = new vdImageDef(clVdDocument, csImageName);

            clVdDocument.Images.AddItem(clVdImgDef);

            clVdImgDef.Image.SelectImage(csImagePath);

            clVdImgDef.EmbedImage();

            clVdImgDef.Update();
        }

        // Höhe und Breite des Bildes ermitteln
        double dWidth = clVdImgDef.Width * dPixelSizeWidth;
        double dHeight = clVdImgDef.Height * dPixelSizeHeight;

        // Einfügepunkt ist links unten/ (im TFW-Format jedoch links oben darum wird die Korrektur berechnet)
        Point3D clBasePoint = new Point3D(clPositionCorrection.X, clPositionCorrection.Y + dHeight, 0);

        // negative Höhe ist nicht erlaubt. Der Richtungswechsel wird bereits im vdImage korrekt verarbeitet.
        if (dHeight < 0)
            dHeight = -dHeight;

        // jetzt können wir Raster-Komponente erzeugen
        vdImage clVdImg = new vdImage(clVdDocument);

        clVdImg.InsertionPoint = New_gPoint(clBasePoint);
        clVdImg.ImageDefinition = clVdImgDef;
        clVdImg.Height = dHeight;
        clVdImg.Width = dWidth;
        clVdImg.Layer = clVdDocument.Layers.FindName(csLayer);

        //ARGB = Rot+Gruen+Blau+Alpha        Alpha: 255 (sichtbar) oder 0 (transparent)
        clVdImg.PenColor.AlphaBlending = (Byte)((bTransparent) ? 100 : m_nMaxLengthName);
        clVdImg.Display = (bTransparent) ? VdConstImg.vdImageShowAlphaTransform : VdConstImg.vdImageShow;
        
        AddToActiveLayoutEntities(clVdDocument, clVdImg);
        clVdHandle = clVdImg.Handle;
        clVdDocument.Redraw(true);
    }
    catch (Exception)
    {
    }
    return clVdHandle;
} // InsertRasterImageTFW

public static bool RasterImageExists(vdDocument clVdDocument, string csImageName)
{
    vdImageDef clVdImgDef;

    clVdImgDef = clVdDocument.Images.FindName(csImageName);
    return (clVdImgDef != null);
} // RasterImageExists
    #endregion


    #region 3. Hilfsfunktionen
        /// <summary>
        /// liefert einen block mit der spezifizierten farbe.
        /// </summary>
        /// <param name="_clVdDocument">aktuelles Dokument</param>
        /// <param name="csBlockNameOrPath">der name oder pfad des blocks</param>
        /// <param name="_clColor">die spezifizierte farbe</param>
        /// <returns>der Block</returns>
        private static vdBlock GetColorVdBlock(vdDocument _clVdDocument, string csBlockNameOrPath, Color _clColor)
        {
            // Colour variants of one block share the file's base name and get an "_A-R-G-B"
            // suffix, for example "Tree_255-0-128-0". Each colour therefore keeps its own block.
            string csBlockName = Path.GetFileNameWithoutExtension(csBlockNameOrPath);
            string csBlockNameColor = "_"+_clColor.A+"-"+_clColor.R+"-"+_clColor.G+"-"+_clColor.B;

            vdBlock clVdBlock = _clVdDocument.Blocks.FindName(csBlockName + csBlockNameColor);

            if (clVdBlock == null)
            {
                if (!File.Exists(csBlockNameOrPath))
                {
                    return null;
                }
                // A new block is loaded from the file only when that colour variant is not yet in
                // the document. It is then renamed to carry the colour suffix.
                clVdBlock = _clVdDocument.Blocks.AddFromFile(csBlockNameOrPath, false);
                clVdBlock.Name = csBlockName + csBlockNameColor;
            }
            return clVdBlock;
        } // GetColorVdBlock


        /// <summary>
        /// überführt einen ColorIndex in den entsprechenden vdColor. 
        /// </summary>
        /// <param name="nColorIndex"></param>
        /// <returns></returns>
    public static vdColor ColorIndexToVdColor(vdDocument clVdDocument, int nColorIndex) {
            // An index of 255 or more is mapped to ByBlock. Smaller values index the palette
            // directly, so a negative index is not guarded.
            if (nColorIndex >= 255)
                return new vdColor(vdColor.ColorType.ByBlock);
            else
                return clVdDocument.Palette[nColorIndex];
        }
        /// <summary>
        /// überführt einen SystemColor in einen vdColor. 
        /// </summary>
        /// <param name="clColor"></param>
        /// <returns></returns>
        public static vdColor SysColorToVdColor(vdDocument clVdDocument, Color clColor, byte? byteAlphaBlend = null)
        {
            // If no alpha is given, the colour's own alpha is used.
            return new vdColor(clColor, (byteAlphaBlend == null) ? clColor.A : (byte)byteAlphaBlend);
        }
    public static int ColorIndexToArgb(vdDocument clVdDocument, int nColorIndex) {
      // There is no ByBlock/ByLayer handling here, so the index must be a valid palette entry.
      return clVdDocument.Palette[nColorIndex].SystemColor.ToArgb();
    }
    public static Color ColorIndexToSysColor(vdDocument clVdDocument, int nColorIndex) {
      if (nColorIndex >= 255) // in diesem Fall soll die Zeichnung und somit die Funktion entscheiden, welche Farbe es wird.
        return Color.Black;
      else   
        return clVdDocument.Palette[nColorIndex].SystemColor;
    }
    public static int SysColorToColorIndex(vdDocument clVdDocument, Color clColor) {
      vdColor clVdColor = new vdColor();
      // The palette is set before the colour so that ColorIndex is resolved against this
      // document's palette.
      clVdColor.Palette = clVdDocument.Palette;
      clVdColor.SystemColor = clColor;
      return clVdColor.ColorIndex;
    }
    public static int OldColorIndexToArgb(vdDocument clVdDocument, int nColorIndex) {
        vdColor clVdColor = new vdColor();
        clVdColor.Palette = clVdDocument.Palette;
        clVdColor.OldColorIndex = (short)nColorIndex;
        return clVdColor.SystemColor.ToArgb();
    }
    public static int ColorArgbToIndex(vdDocument clVdDocument, int nColorArgb) {
        Color clColor = Color.FromArgb(nColorArgb);
        // Here the palette is attached after the colour is set, the reverse of the order in
        // SysColorToColorIndex.
        vdColor clVdColor = new vdColor(clColor);
        clVdColor.Palette = clVdDocument.Palette;
        return clVdColor.ColorIndex;
    } // ColorArgbToColorIndex


    public static CL_aldenorTypeTable GetLineTypeTable(VectorDraw.Professional.vdObjects.vdDocument clVdDocument) {
      CL_aldenorTypeTable clTable = new CL_aldenorTypeTable();
      try {
        for (int i = 0; i < clVdDocument.LineTypes.Count; i++) {
            // Each item's index is the current table count, so indices run 0..n-1 in collection
            // order. A failure part way through returns the items gathered so far.
            CL_aldenorTypeTableItem clItem = new CL_aldenorTypeTableItem(clTable.Count, -1, clVdDocument.LineTypes[i].Name );
            clTable.Add(clItem);
        }
      }
      catch {}
      return clTable;
    } // GetLineTypeTable

    public static bool LinetypeSet(vdDocument clVdDocument, string csLineType) {
      vdLineType clLinetype;
      clLinetype = clVdDocument.LineTypes.FindName(csLineType);
      if (clLinetype == null) // dann ist er nicht definiert
        return false;
        
      clVdDocument.ActiveLineType = clLinetype;
      return true;
    } // LinetypeSet


    public static CL_aldenorTypeTable GetTextStyleTable(VectorDraw.Professional.vdObjects.vdDocument clVdDocument) {
      CL_aldenorTypeTable clTable = new CL_aldenorTypeTable();
      try {
        for (int i = 0; i < clVdDocument.TextStyles.Count; i++) {
            CL_aldenorTypeTableItem clItem = new CL_aldenorTypeTableItem(clTable.Count, -1, clVdDocument.TextStyles[i].Name );
            clTable.Add(clItem);
        }
      }
      catch {}
      return clTable;
    } // GetTextStyleTable

    public static bool TextStyleSet(vdDocument clVdDocument, string csTextStyle) {
      vdTextstyle clVdTextStyle;
      clVdTextStyle = clVdDocument.TextStyles.FindName(csTextStyle);
      if (clVdTextStyle == null) // dann ist er nicht definiert
        return false;
        
      clVdDocument.ActiveTextStyle = clVdTextStyle;
      return true;
    } // TextStyleSet

    /// <summary>
    /// Guiding:
    /// Die folgende Funktion ist am Ende des Regionformings aus der CAD-Kopplung kopiert worden.
    /// Einerseits wird sie in der CAD-Kopplung kaum mehr benötigt, andererseits wäre es gut gewesen,
    /// irgendeine zentrale Funktion für CheckNames etc. zu haben. Daher hier übernommen.
    /// </summary>
    /// <param name="csLayerName"></param>
    /// <returns></returns>
    public static string CheckLayerName(string csLayerName)
    {
        // nicht erlaubte Zeichen werden durch "_" ersetzt
        return csLayerName.Replace(',', '_').Replace('=', '_').Replace('\'', '_').Replace(';', '_');
    }


    /// <summary>
    /// bildet aus Praefix und Text einen Layernamen mit begrenzter Länge und
    /// ersetzt nicht erlaubte Zeichen
    /// </summary>
    /// <param name="csPraefix"></param>
    /// <param name="csText"></param>
    /// <returns></returns>
    public static string CreateLayerName(string csPraefix, string csText)
    {
        // VectorDraw API (AutoCad)
        // maximale Layerstring-Länge: 256 inkl-Nullzeichen

        string csResult = csPraefix + csText;
        // Names are cut to m_nMaxLengthName characters before the characters are replaced. The
        // replacements are one for one, so the length does not change.
        if (csResult.Length > m_nMaxLengthName)
        {
            csResult = csResult.Substring(0, m_nMaxLengthName);
        }
        return CheckLayerName(csResult);
    }

        /// <summary>
        /// Prüfen, ob ein Layer existiert.
        /// </summary>
        /// <param name="csLayerName">Name des Layers</param>
        /// <param name="clVdDocument">Das aktuelle vdDokument</param>
        /// <returns></returns>
    public static bool LayerExist(string csLayerName, vdDocument clVdDocument)
     {
        vdLayer clLayer = clVdDocument.Layers.FindName(csLayerName);

        // A layer that is still in the collection but marked Deleted counts as missing.
        if (clLayer == null || (clLayer != null && clLayer.Deleted))
            return false;
        
        return true;
    } // LayerExist



    #endregion    
}
#endregion der Klasse aldenorVDraw
} // end of namespace aldenor.VDRAW
