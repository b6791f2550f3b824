/*
 * Builds VectorDraw entities for a drawing document: hatched circle rings, polyface spheres and
 * boxes, rectangles, single-line texts and a labelled grid. It also has helpers that test for text
 * entities, read their string, measure text width and map a nine-way text position onto horizontal
 * and vertical justification. The document-level creators share one sequence: make sure the named
 * layer exists, create the entity unregistered with document defaults, then set geometry, pen
 * color and layer. They then attach optional extended data, hand the entity to
 * AddToActiveLayoutEntities and, for ring, sphere and text, return its handle. AddRect and AddText
 * configure entities the same way but append them to a given block's entity list, while DrawGrid
 * is built entirely from calls to CreateLine and CreateText.
 */
using aldenor.GEO;
using aldenor.VDRAW;
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Security.Cryptography;
using System.Text;
using VectorDraw;
using VectorDraw.Geometry;
using VectorDraw.Intersection;
using VectorDraw.Professional.ActionUtilities;
using VectorDraw.Professional.CloneUtilities;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.Dwf2DrawUtilities;
using VectorDraw.Professional.PlotUtilities;
using VectorDraw.Professional.Printing;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdContainnerClient;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Professional.vdRenderer;
using VectorDraw.Professional.vdViewCube;
using VectorDraw.Render;
using VectorDraw.Serialize;

namespace aldenor.VDRAW
{
    /// <summary>
    /// Zeichnen von Figuren mit der VectorDraw-Bibliothek von 2D auf 3D umgestellt
    /// </summary>
    public partial class CL_aldenorVDRAW
    {

        /// <summary>
        /// Erstellt einen Kreisring.
        /// </summary>
        /// <param name="clVdDocument">Aktuelle VdDocument</param>
        /// <param name="clMidPkt">Punkt des Kreismittelpunktes, eventuell mit 3D</param>
        /// <param name="dRadius1">Innerer Radius (in m)</param>
        /// <param name="dRadius2">Äußerer Radius, bei 0 nur eine Kreislinie (in m).</param>
        /// <param name="eFillMode">Modus für die Ausfüllung, bspw. mit VdConstFill.HATCHINGANDCOLORING</param>
        /// <param name="bDrawBoundary">Flag, ob die Konturlinie soll gezeichnet werden</param>
        /// <param name="clSysColorBoundary">Farbe der Konturlinien</param>
        public static vdHandle CreateCircleRing(vdDocument clVdDocument, Point3D clMidPkt, double dRadius1, double dRadius2,
                                                string csLayer,
                                                Color clSysFillColor,
                                                VdConstFill eFillMode,
                                                bool bDrawBoundary, Color clSysColorBoundary,
                                                CL_aldenorXData clXData)
        {
            // Unlike the other creators, the ring gets its layer from GetOrCreateLayer and assigns
            // the returned object directly to both circles and the hatch, instead of calling
            // AddNewLayer and then looking the name up.
            vdLayer clAktLayer = GetOrCreateLayer(clVdDocument, csLayer);

            // zuerst die Kreise selbst erzeugen
            vdCircle clCirc1 = new vdCircle(clVdDocument);
            // CopyFrom writes the coordinates into the circle's existing Center point rather than
            // replacing that point object.
            clCirc1.Center.CopyFrom(New_gPoint(clMidPkt));
            // dRadius1 is meant as the inner and dRadius2 as the outer radius; neither order nor
            // sign is checked, so 2.0 and 3.0 give a ring 1.0 wide, and swapped values produce the
            // same two circles.
            clCirc1.Radius = dRadius1;
            clCirc1.Layer = clAktLayer;
            clCirc1.PenColor.SystemColor = Color.Black; // darf nicht fehlen, sonst wird Kreis nicht mit gefüllt!


            // The second circle repeats the first one's set-up; neither circle is added to the
            // layout, they are only reached through the hatch's boundary curves.
            vdCircle clCirc2 = new vdCircle(clVdDocument);
            clCirc2.Center.CopyFrom(New_gPoint(clMidPkt));
            clCirc2.Radius = dRadius2;
            clCirc2.Layer = clAktLayer;
            clCirc2.PenColor.SystemColor = Color.Black; // darf nicht fehlen, sonst wird Kreis nicht mit gefüllt!

            // nahezu jeder eigentliche Kreis besteht aus mehreren Kreisen, die mit Ausfüllung verknüpft werden
            vdPolyhatch clRingObj = new vdPolyhatch(clVdDocument);

            // Both circles go into one vdCurves, which is added below as a single PolyCurves
            // entry, so the hatch takes them as boundaries of one hatched region instead of two
            // separate ones.
            vdCurves clCircs = new vdCurves();
            clCircs.AddItem(clCirc1);
            clCircs.AddItem(clCirc2);

            // The boundary flag and fill color are set on this new properties object, so they must
            // be assigned after this line; set earlier, they would land in properties that get
            // replaced here.
            clRingObj.HatchProperties = new vdHatchProperties(eFillMode); // Konstruktor mit Füllmodus hilft bei Standard-Definitionen

            clRingObj.HatchProperties.DrawBoundary = bDrawBoundary;
            // The boundary color is the pen of the hatch entity itself, not of the two circles,
            // which keep the black pen set above.
            clRingObj.PenColor.SystemColor = clSysColorBoundary;

            // The fill takes a System.Drawing.Color, unlike the rectangle creators, which fill
            // with a palette index.
            clRingObj.HatchProperties.FillColor.SystemColor = clSysFillColor;
            clRingObj.Layer = clAktLayer;
            clRingObj.PolyCurves.AddItem(clCircs);


            // Extended data is optional; when given, it is applied to the hatch only, not to the
            // circles.
            if (clXData != null)
                clXData.AppendList_Or_DefaultsThemeAndKey(clRingObj);

            // Only the hatch is added to the active layout, and its handle is what the caller gets
            // back.
            AddToActiveLayoutEntities(clVdDocument, clRingObj);

            return clRingObj.Handle;
        }


        /// <summary>
        /// Fügt einen Sphere ein, aber nicht homogen im Report
        /// </summary>
        public static vdHandle CreateSphere(vdDocument clVdDocument, Point3D clMidPkt, double dRadius,
                                            string csLayer,
                                            Color clSysColor,
                                            CL_aldenorXData clXData)
        {
            // The layer is only created for a non-empty name; the lookup below still runs with
            // whatever name was passed.
            if (!String.IsNullOrEmpty(csLayer))
            {
                AddNewLayer(csLayer, clVdDocument);
            }

            vdPolyface clSpher = new vdPolyface();
            // The sphere is a polyface around a fresh gPoint built from the center's coordinates,
            // with 10 and 10 as its segment counts; later changes to clMidPkt do not move it.
            clSpher.CreateSphere(new gPoint(clMidPkt.X, clMidPkt.Y, clMidPkt.Z), dRadius, 10, 10);

            // Gitterberechnung beim Erstellen ausschalten
            clSpher.SetUnRegisterDocument(clVdDocument);

            // Document Defaults
            clSpher.setDocumentDefaults();

            // The index overload below also ends up here, after converting its index to a
            // System.Drawing.Color.
            clSpher.PenColor.FromSystemColor(clSysColor);

            clSpher.Layer = clVdDocument.Layers.FindName(csLayer);

            if (clXData != null)
                clXData.AppendList_Or_DefaultsThemeAndKey(clSpher);

            // Adding to the active layout comes after color, layer and extended data are set, so
            // the entity enters the layout fully configured.
            AddToActiveLayoutEntities(clVdDocument, clSpher);

            return clSpher.Handle;
        }

        /// <summary>
        /// Fügt einen Sphere ein, aber nicht homogen im Report
        /// </summary>
        public static vdHandle CreateSphere(vdDocument clVdDocument, Point3D clMidPkt, double dRadius,
                                            string csLayer,
                                            int nColorIndex,
                                            CL_aldenorXData clXData)
        {
            // ColorIndexToSysColor converts the palette index using this document, then all work
            // is delegated to the Color overload, so both overloads build the same sphere and
            // differ only in how the color is passed.
            Color clSysColor = ColorIndexToSysColor(clVdDocument, nColorIndex);
            return CreateSphere(clVdDocument, clMidPkt, dRadius, csLayer, clSysColor, clXData);
        }


        /// <summary>
        /// Fügt eine 3D-Box mit bestimmter Drehung um die Z-Achse (Abhängigkeiten: <c>ColorIndexToVdColor, AddToActiveLayoutEntities</c>)
        /// </summary>
        /// <param name="clVdDocument">Aktuelle VdDocument</param>
        /// <param name="clRefPkt">Eckpunkte, der "linke, untere" Punkt des nicht gedrehten Rechtecks</param>
        /// <param name="dLength">Länge in m</param>
        /// <param name="dWidth">Breite in m</param>
        /// <param name="dHeight">Höhe</param>
        /// <param name="dRotation">Winkel Z-Drehen in Grad geben</param>
        /// <param name="sFarbe">Farbe des Rechtecks</param>
        public static void CreateBox3D(vdDocument clVdDocument, Point3D clRefPkt, double dLength, double dWidth, double dHeight, double dRotation, string csLayer,
                                       short sFarbe,
                                       CL_aldenorXData clXData)
        {
            // The two CreateBox3D overloads differ only in how the pen color is supplied; neither
            // returns the handle of the new box.
            if (!string.IsNullOrEmpty(csLayer))
            {
                AddNewLayer(csLayer, clVdDocument);
            }
            vdPolyface clBoxPlyFc = new vdPolyface();

            // Gitterberechnung beim Erstellen ausschalten
            clBoxPlyFc.SetUnRegisterDocument(clVdDocument);

            // Document Defaults
            clBoxPlyFc.setDocumentDefaults();

            // CreateBox receives the corner point, the three extents and dRotation unchanged;
            // unlike CreateRect, no degree-to-radian conversion happens here.
            clBoxPlyFc.CreateBox(new gPoint(clRefPkt.X, clRefPkt.Y, clRefPkt.Z), dLength, dWidth, dHeight, dRotation);


            // sFarbe is a palette index that ColorIndexToVdColor turns into a vdColor, which
            // replaces the pen color object as a whole.
            clBoxPlyFc.PenColor = ColorIndexToVdColor(clVdDocument, sFarbe);
            clBoxPlyFc.Layer = clVdDocument.Layers.FindName(csLayer);

            if (clXData != null)
                clXData.AppendList_Or_DefaultsThemeAndKey(clBoxPlyFc);


            AddToActiveLayoutEntities(clVdDocument, clBoxPlyFc);
        }


        /// <summary>
        /// Same steps as the index overload above, except that the System.Drawing.Color is written
        /// into the existing pen color via SystemColor.
        /// </summary>
        public static void CreateBox3D(vdDocument clVdDocument, Point3D clRefPkt, double dLength, double dWidth, double dHeight, double dRotation, string csLayer,
                                      Color clSysColor,
                                      CL_aldenorXData clXData)
        {
            if (!string.IsNullOrEmpty(csLayer))
            {
                AddNewLayer(csLayer, clVdDocument);
            }
            vdPolyface clBoxPlyFc = new vdPolyface();

            // Gitterberechnung beim Erstellen ausschalten
            clBoxPlyFc.SetUnRegisterDocument(clVdDocument);

            // Document Defaults
            clBoxPlyFc.setDocumentDefaults();

            clBoxPlyFc.CreateBox(new gPoint(clRefPkt.X, clRefPkt.Y, clRefPkt.Z), dLength, dWidth, dHeight, dRotation);


            clBoxPlyFc.PenColor.SystemColor = clSysColor;
            clBoxPlyFc.Layer = clVdDocument.Layers.FindName(csLayer);

            if (clXData != null)
                clXData.AppendList_Or_DefaultsThemeAndKey(clBoxPlyFc);


            AddToActiveLayoutEntities(clVdDocument, clBoxPlyFc);
        }

        /// <summary>
        /// Fügt ein Rechteck ein, hier auch mit Drehung (in Grad)
        /// </summary>
        public static void CreateRect(vdDocument clVdDocument, Point3D clRefPkt, double dWidth, double dHeight, double dRotation, string csLayer, short sFarbe,
                                      CL_aldenorXData clXData)
        {
            if (!string.IsNullOrEmpty(csLayer))
            {
                AddNewLayer(csLayer, clVdDocument);
            }
            vdRect clRect = new vdRect();
            clRect.SetUnRegisterDocument(clVdDocument);

            clRect.setDocumentDefaults();


            // The insertion point is a new gPoint built from clRefPkt's coordinates, so the
            // rectangle does not share the caller's point.
            clRect.InsertionPoint = new gPoint(clRefPkt.X, clRefPkt.Y, clRefPkt.Z);
            clRect.Height = dHeight;
            clRect.Width = dWidth;
            // Rotation arrives in degrees and is stored in radians: 90 becomes 90 × π / 180 ≈
            // 1.5708, and 45 becomes about 0.7854.
            clRect.Rotation = dRotation * Math.PI / 180;

            clRect.PenColor = ColorIndexToVdColor(clVdDocument, sFarbe);
            clRect.Layer = clVdDocument.Layers.FindName(csLayer);


            if (clXData != null)
                clXData.AppendList_Or_DefaultsThemeAndKey(clRect);


            AddToActiveLayoutEntities(clVdDocument, clRect);
        }

        /// <summary>
        /// Rechteck mit Farbfüllung
        /// </summary>
        public static void CreateRect(vdDocument clVdDocument, Point3D clRefPkt, double dWidth, double dHeight, double dRotation, string csLayer, short sFarbe,
                                      VdConstFill vdFillMode,
                                      CL_aldenorXData clXData)
        {
            // Same as the outline rectangle above, plus hatch properties for a fill.
            if (!string.IsNullOrEmpty(csLayer))
            {
                AddNewLayer(csLayer, clVdDocument);
            }
            vdRect clRect = new vdRect();
            clRect.SetUnRegisterDocument(clVdDocument);

            clRect.setDocumentDefaults();


            clRect.InsertionPoint = new gPoint(clRefPkt.X, clRefPkt.Y, clRefPkt.Z);
            clRect.Height = dHeight;
            clRect.Width = dWidth;
            clRect.Rotation = dRotation * Math.PI / 180;

            clRect.PenColor = ColorIndexToVdColor(clVdDocument, sFarbe);
            clRect.Layer = clVdDocument.Layers.FindName(csLayer);

            // A default vdHatchProperties is created first and then given the fill mode, unlike
            // the ring, which passes the mode to the constructor.
            clRect.HatchProperties = new vdHatchProperties();
            clRect.HatchProperties.FillMode = vdFillMode;
            // The fill uses the same palette index as the pen, so outline and fill always share
            // one color in this overload.
            clRect.HatchProperties.FillColor.ColorIndex = sFarbe;

            if (clXData != null)
                clXData.AppendList_Or_DefaultsThemeAndKey(clRect);


            AddToActiveLayoutEntities(clVdDocument, clRect);
        }

        /// <summary>
        /// Rechteck im Block erzeugen, muss aber noch in entsprechenden Layer gesetzt werden.
        /// </summary>
        public static void AddRect(vdBlock VdAktBlock, Point3D clRefPkt, double dWidth, double dHeight, double dRotation, string csLayer, short sFarbe)
        {
            // Block variant: the rectangle is configured against the block's document but appended
            // to the block's own entity list, not to the active layout, and no extended data is
            // attached; nothing here creates the layer, so the name must already exist in that
            // document.
            vdRect Rect = new vdRect();

            Rect.setDocumentDefaults();
            Rect.SetUnRegisterDocument(VdAktBlock.Document);

            Rect.InsertionPoint = new gPoint(clRefPkt.X, clRefPkt.Y, clRefPkt.Z);
            Rect.Height = dHeight;
            Rect.Width = dWidth;
            // Same degree-to-radian conversion as CreateRect, e.g. 180 becomes π.
            Rect.Rotation = dRotation * Math.PI / 180;
            Rect.PenColor = ColorIndexToVdColor(VdAktBlock.Document, sFarbe);
            Rect.Layer = VdAktBlock.Document.Layers.FindName(csLayer);

            VdAktBlock.Entities.AddItem(Rect);
        }

        /// <summary>
        /// Filled block variant; as in CreateRect with a fill mode, pen and fill share the palette
        /// index sFarbe.
        /// </summary>
        public static void AddRect(vdBlock VdAktBlock, Point3D clRefPkt, double dWidth, double dHeight, double dRotation, string csLayer, short sFarbe,
                                   VdConstFill vdFillMode)
        {
            vdRect Rect = new vdRect();

            Rect.setDocumentDefaults();
            Rect.SetUnRegisterDocument(VdAktBlock.Document);

            Rect.InsertionPoint = new gPoint(clRefPkt.X, clRefPkt.Y, clRefPkt.Z);
            Rect.Height = dHeight;
            Rect.Width = dWidth;
            Rect.Rotation = dRotation * Math.PI / 180;
            Rect.PenColor = ColorIndexToVdColor(VdAktBlock.Document, sFarbe);
            Rect.Layer = VdAktBlock.Document.Layers.FindName(csLayer);

            Rect.HatchProperties = new vdHatchProperties();
            Rect.HatchProperties.FillMode = vdFillMode;
            Rect.HatchProperties.FillColor.ColorIndex = sFarbe;

            VdAktBlock.Entities.AddItem(Rect);
        }

        /// <summary>
        /// Zeichnet das Gitter mit den angegebenen Gitterwerten und beschriftet die Längen
        /// </summary>
        public static void DrawGrid(vdDocument clVdDocument,
                                    aldenorGridNet clGrid,
                                    double dTxtGrid,
                                    short sColGrid,
                                    bool bOnlyTicks, double dTickLength,
                                    string strLayer, string strLayerText,
                                    bool bRedraw,
                                    CL_aldenorXData clXData)
        {
            // Three scratch points are reused for every line: clAnfPkt and clEndPkt hold the two
            // ends of the current grid line, clEndkte the inner end of a tick.
            Point3D clAnfPkt = new Point3D();
            Point3D clEndPkt = new Point3D();
            Point3D clEndkte = new Point3D();

            // es wird ein Text (Anzahl) geschrieben, was das Verständnis erschweren kann -> deshalb nur die Meterangeben schreiben
            string csText = "";


            // Both layers are created unconditionally before the loops, so they exist before any
            // line or label is drawn.
            AddNewLayer(strLayer, clVdDocument);
            AddNewLayer(strLayerText, clVdDocument);

            // First pass: one line per column index, from row 0 to row Count_HY, giving Count_RX +
            // 1 lines; with Count_RX = 4 that is indices 0 to 4 and five lines.
            for (int i = 0; i <= clGrid.Count_RX; i++)
            {
                clGrid.PunktKoordinaten(clAnfPkt, i, 0);
                clGrid.PunktKoordinaten(clEndPkt, i, clGrid.Count_HY);

                // With YReversed only the Y of both ends is negated; X stays as PunktKoordinaten
                // computed it.
                if (clGrid.YReversed)
                {
                    clAnfPkt.Y = -clAnfPkt.Y;
                    clEndPkt.Y = -clEndPkt.Y;
                }

                // In tick mode the two outer columns are drawn in full as a frame, while each
                // inner column only gets a tick of dTickLength at each end; with Count_RX = 4,
                // columns 0 and 4 are full and columns 1 to 3 give six ticks.
                if (bOnlyTicks)
                {
                    if ((i == 0) || (i == clGrid.Count_RX))
                        CreateLine(clVdDocument, clAnfPkt, clEndPkt, strLayer, sColGrid, 0.0, clXData); // Endlinie ganz
                    else
                    {
                        clEndkte.Set(clAnfPkt);
                        // The tick sign follows the negation so the tick points from the end into
                        // the grid: if rows 0 and Count_HY lie at Y 0 and 10, ticks run 0 to t and
                        // 10 to 10 − t; negated, the ends are 0 and −10 and ticks run 0 to −t and
                        // −10 to −10 + t.
                        clEndkte.Y += (clGrid.YReversed) ? -dTickLength : dTickLength; //  positiv halt, bzw. negativ bei Reverse
                                                                                       // schiebt den Nodepunkt um angegebene Länge
                        CreateLine(clVdDocument, clAnfPkt, clEndkte, strLayer, sColGrid, 0.0, clXData);
                        clEndkte.Set(clEndPkt);
                        clEndkte.Y -= (clGrid.YReversed) ? -dTickLength : dTickLength; //  negativ bzw. bei Reverse
                        CreateLine(clVdDocument, clEndPkt, clEndkte, strLayer, sColGrid, 0.0, clXData);
                    }
                }
                else
                    CreateLine(clVdDocument, clAnfPkt, clEndPkt, strLayer, sColGrid, 0.0, clXData);

                // Labels are written only for a positive text height; zero or a negative value
                // suppresses them.
                if (dTxtGrid > 0)
                {   // Beschriftung
                    // The column label sits at row coordinate −0.5, half a row before row 0, is
                    // negated like the lines, and shows its X with one decimal in the current
                    // culture's format, e.g. 12.34 gives 12.3.
                    clGrid.PunktKoordinaten(clAnfPkt, i, -0.5);
                    if (clGrid.YReversed)
                        clAnfPkt.Y = -clAnfPkt.Y;
                    csText = clAnfPkt.X.ToString("F1");

                    // The column label is centered both ways on its point and rotated by
                    // clGrid.RadMathRotation100 on the text layer in the grid color.
                    CreateText(clVdDocument, clAnfPkt, csText, VdConstVerJust.vdMiddleTxt, VdConstHorJust.vdMiddleTxt, dTxtGrid, clGrid.RadMathRotation100, strLayerText, sColGrid,
                               clXData);
                }
            }

            // Second pass: one line per row index from column 0 to column Count_RX, giving
            // Count_HY + 1 lines, with the same frame-and-tick rules.
            for (int i = 0; i <= clGrid.Count_HY; i++)
            {
                clGrid.PunktKoordinaten(clAnfPkt, 0, i);
                clGrid.PunktKoordinaten(clEndPkt, clGrid.Count_RX, i);
                if (clGrid.YReversed)
                {
                    clAnfPkt.Y = -clAnfPkt.Y;
                    clEndPkt.Y = -clEndPkt.Y;
                }
                if (bOnlyTicks) // nur die Knoten markieren
                {
                    if ((i == 0) || (i == clGrid.Count_HY))
                    {
                        CreateLine(clVdDocument, clAnfPkt, clEndPkt, strLayer, sColGrid, 0.0, clXData); // Endlinie ganz
                    }
                    else
                    {
                        clEndkte.Set(clAnfPkt);
                        // Row ticks run along X and need no sign change, because the negation only
                        // touches Y; if column 0 lies at the smaller X, the start tick points
                        // +dTickLength and the end tick −dTickLength, both into the grid.
                        clEndkte.X += dTickLength; //   positiv; schiebt den Nodepunkt um angegebene Länge
                        CreateLine(clVdDocument, clAnfPkt, clEndkte, strLayer, sColGrid, 0.0, clXData);
                        clEndkte.Set(clEndPkt);
                        clEndkte.X -= dTickLength; //   negativ
                        CreateLine(clVdDocument, clEndPkt, clEndkte, strLayer, sColGrid, 0.0, clXData);
                    }
                }
                else
                {
                    CreateLine(clVdDocument, clAnfPkt, clEndPkt, strLayer, sColGrid, 0.0, clXData);
                }

                if (dTxtGrid > 0)
                {   // Beschriftung
                    // The row label sits half a column before column 0; its text is taken from Y
                    // before negation, so it shows the grid's own Y value, while the label itself
                    // is placed at the negated position.
                    clGrid.PunktKoordinaten(clAnfPkt, -0.5, i);
                    csText = clAnfPkt.Y.ToString("F1");
                    if (clGrid.YReversed)
                        clAnfPkt.Y = -clAnfPkt.Y;

                    // Right-justified, so the label text ends at its insertion point.
                    CreateText(clVdDocument, clAnfPkt, csText, VdConstVerJust.vdMiddleTxt, VdConstHorJust.vdRightTxt, dTxtGrid, clGrid.RadMathRotation100, strLayerText, sColGrid,
                               clXData);
                }
            }

            // Redraw(true) runs only when bRedraw is set; otherwise the caller decides when the
            // new lines and labels are shown.
            if (bRedraw)
                clVdDocument.Redraw(true);
        }


        public static bool IsTextObject(vdObject vdObj)
        {
            return IsTypeOf(vdObj, typeof(vdText)); // IsTypeOf ist herzuleiten von der vd-Klasse selbst, es existieren auch andere Methoden, die nur den Typstring zurückliefern
        }

        /// <summary>
        /// Handle overload: the type test runs on the object the handle identifies in the given
        /// document.
        /// </summary>
        public static bool IsTextObject(vdDocument clVdDocument, vdHandle vdHndl)
        {
            return IsTypeOf(clVdDocument, vdHndl, typeof(vdText));
        }

        /// <summary>
        /// Funktion zum Erfragen des Textstrings, erfragt vorher den Objekttyp
        /// </summary>
        public static string GetText(vdObject vdObj)
        {
            // Non-text objects yield an empty string instead of a failed cast; the cast to vdText
            // only happens after the type check.
            if (!IsTypeOf(vdObj, typeof(vdText)))
                return string.Empty;

            return ((vdText)vdObj).TextString;
        }

        /// <summary>
        /// Hinzufügen des Textes mit den vz. Eigenschaften
        /// </summary>
        public static vdHandle CreateText(vdDocument clVdDocument, Point3D PktInsert, string csText,
                                          VdConstVerJust VertMode, VdConstHorJust HorzMode,
                                          double dCharHoehe, double dRadRichtung,
                                          string csLayer, short sColor,
                                          int nXDataKennung, string csApplicationName, string csBaseName)
        {
            // The layer is created and later assigned only for a non-empty name; with an empty
            // name the text keeps whatever layer it had after setDocumentDefaults.
            if (!string.IsNullOrEmpty(csLayer))
            {
                AddNewLayer(csLayer, clVdDocument);
            }

            vdText cvdText = new vdText();
            cvdText.SetUnRegisterDocument(clVdDocument);
            cvdText.setDocumentDefaults();
            cvdText.InsertionPoint = new gPoint(PktInsert.X, PktInsert.Y, PktInsert.Z);

            cvdText.TextString = csText;

            // Height is the character height; dRadRichtung is already in radians and is stored as
            // is, unlike CreateRect, which converts degrees.
            cvdText.Height = dCharHoehe;

            cvdText.PenColor = ColorIndexToVdColor(clVdDocument, sColor);

            cvdText.HorJustify = HorzMode;
            cvdText.VerJustify = VertMode;
            cvdText.Rotation = dRadRichtung;
            if (!string.IsNullOrEmpty(csLayer))
                cvdText.Layer = clVdDocument.Layers.FindName(csLayer);


            // Extended data is attached only for a positive identifier; zero or a negative value
            // skips Add_XData_Standard, and the application and base names then go unused.
            if (nXDataKennung > 0)
                Add_XData_Standard(cvdText, csApplicationName, csBaseName, nXDataKennung);

            AddToActiveLayoutEntities(clVdDocument, cvdText);

            return cvdText.Handle;
        }


        /// <summary>
        /// Same as the overload above, except the System.Drawing.Color is written into the existing
        /// pen color with FromSystemColor.
        /// </summary>
        public static vdHandle CreateText(vdDocument clVdDocument, Point3D PktInsert, string csText,
                                          VdConstVerJust VertMode, VdConstHorJust HorzMode,
                                          double dCharHoehe, double dRadRichtung,
                                          string csLayer, Color clSysColor,
                                          int nXDataKennung, string csApplicationName, string csBaseName)
        {

            if (!string.IsNullOrEmpty(csLayer))
            {
                AddNewLayer(csLayer, clVdDocument);
            }

            vdText cvdText = new vdText();
            cvdText.SetUnRegisterDocument(clVdDocument);
            cvdText.setDocumentDefaults();
            cvdText.InsertionPoint = new gPoint(PktInsert.X, PktInsert.Y, PktInsert.Z);

            cvdText.TextString = csText;

            cvdText.Height = dCharHoehe;

            cvdText.PenColor.FromSystemColor(clSysColor);

            cvdText.HorJustify = HorzMode;
            cvdText.VerJustify = VertMode;
            cvdText.Rotation = dRadRichtung;
            if (!string.IsNullOrEmpty(csLayer))
                cvdText.Layer = clVdDocument.Layers.FindName(csLayer);


            if (nXDataKennung > 0)
                Add_XData_Standard(cvdText, csApplicationName, csBaseName, nXDataKennung);

            AddToActiveLayoutEntities(clVdDocument, cvdText);

            return cvdText.Handle;
        }

        /// <summary>
        /// Liefert die Länge eines Textes mit angegebener Höhe. Der Text muss nicht für die Anzeige genutzt werden.
        /// </summary>
        public static double GetStringLength(vdDocument clVdDocument, string csText, double dCharHoehe)
        {
            // The text is set up against the document only for measuring; it is never added to a
            // layout or block, so nothing appears in the drawing.
            vdText cvdText = new vdText();
            cvdText.SetUnRegisterDocument(clVdDocument);
            cvdText.setDocumentDefaults();
            cvdText.TextString= csText;
            cvdText.Height =  dCharHoehe;
            cvdText.Update();       // Länge lässt sich vorher nicht bestimmen ohne Update

            // No rotation or insertion point is set here, so the bounding-box width measures the
            // text as laid out with the document defaults at height dCharHoehe, in drawing units.
            return cvdText.BoundingBox.Width;
        }

        /// <summary>
        /// Hinzufügen des Textes mit den vz. Eigenschaften
        /// </summary>
        public static vdHandle CreateText(vdDocument clVdDocument, Point3D PktInsert, string csText,
                                          VdConstVerJust VertMode, VdConstHorJust HorzMode,
                                          double dCharHoehe, double dRadRichtung,
                                          string csLayer, short sColor,
                                          CL_aldenorXData clXData)
        {
            // Differs from the identifier-based overloads only in the extended data: a non-null
            // clXData is applied with AppendList, not with AppendList_Or_DefaultsThemeAndKey as
            // the shape creators use.
            if (!string.IsNullOrEmpty(csLayer))
            {
                AddNewLayer(csLayer, clVdDocument);
            }

            vdText cvdText = new vdText();
            cvdText.SetUnRegisterDocument(clVdDocument);
            cvdText.setDocumentDefaults();
            cvdText.InsertionPoint = new gPoint(PktInsert.X, PktInsert.Y, PktInsert.Z);

            cvdText.TextString = csText;

            cvdText.Height = dCharHoehe;

            cvdText.PenColor = ColorIndexToVdColor(clVdDocument, sColor);

            cvdText.HorJustify = HorzMode;
            cvdText.VerJustify = VertMode;
            cvdText.Rotation = dRadRichtung;
            if (!string.IsNullOrEmpty(csLayer))
                cvdText.Layer = clVdDocument.Layers.FindName(csLayer);


            if (clXData != null)
                clXData.AppendList(cvdText);

            AddToActiveLayoutEntities(clVdDocument, cvdText);

            return cvdText.Handle;
        }

        /// <summary>
        /// Color overload of the one above: pen color via FromSystemColor, extended data via
        /// AppendList on a non-null clXData.
        /// </summary>
        public static vdHandle CreateText(vdDocument clVdDocument, Point3D PktInsert, string csText,
                                          VdConstVerJust VertMode, VdConstHorJust HorzMode,
                                          double dCharHoehe, double dRadRichtung,
                                          string csLayer, Color clSysColor,
                                          CL_aldenorXData clXData)
        {

            if (!string.IsNullOrEmpty(csLayer))
            {
                AddNewLayer(csLayer, clVdDocument);
            }

            vdText cvdText = new vdText();
            cvdText.SetUnRegisterDocument(clVdDocument);
            cvdText.setDocumentDefaults();
            cvdText.InsertionPoint = new gPoint(PktInsert.X, PktInsert.Y, PktInsert.Z);

            cvdText.TextString = csText;

            cvdText.Height = dCharHoehe;

            cvdText.PenColor.FromSystemColor(clSysColor);

            cvdText.HorJustify = HorzMode;
            cvdText.VerJustify = VertMode;
            cvdText.Rotation = dRadRichtung;
            if (!string.IsNullOrEmpty(csLayer))
                cvdText.Layer = clVdDocument.Layers.FindName(csLayer);


            if (clXData != null)
                clXData.AppendList(cvdText);

            AddToActiveLayoutEntities(clVdDocument, cvdText);

            return cvdText.Handle;
        }



        /// <summary>
        /// Fügen ein Text ein, der selber wieder in einem Block sitzt, muss also noch in einen Layer geschoben werden.
        /// </summary>
        public static bool AddText(vdBlock VdAktBlock, Point3D PktInsert, string csText,
                                          VdConstVerJust VertMode, VdConstHorJust HorzMode,
                                          double dCharHoehe, double dRadRichtung,
                                          string csLayer, short sColor)
        {
            // Block variant of CreateText: no layer is created, no extended data attached, the
            // text is appended to the block's entities, and the result is always true.
            vdText cvdText = new vdText();
            cvdText.SetUnRegisterDocument(VdAktBlock.Document);
            cvdText.setDocumentDefaults();
            cvdText.InsertionPoint = new gPoint(PktInsert.X, PktInsert.Y, PktInsert.Z);

            cvdText.TextString = csText;

            cvdText.Height = dCharHoehe;

            cvdText.PenColor = ColorIndexToVdColor(VdAktBlock.Document, sColor);

            cvdText.HorJustify = HorzMode;
            cvdText.VerJustify = VertMode;
            cvdText.Rotation = dRadRichtung;
            // An empty layer name leaves the text's layer untouched; otherwise the name is looked
            // up in the block's document.
            if (!string.IsNullOrEmpty(csLayer))
                cvdText.Layer = VdAktBlock.Document.Layers.FindName(csLayer);

            VdAktBlock.Entities.AddItem(cvdText);

            return true;
        }

        /// <summary>
        /// Liefert ein HorJustify und VerJustify bezüglich des VEctorDraw für entsprechende Ausrichtung bezüglich eines Mtexts
        /// </summary>
        public static void MTEXT_POS_To_VdJustHorVer(aldenorVDraw_MTEXT_POS eAusrichtung, out VdConstHorJust eVdConstHorJust, out VdConstVerJust eVdConstVerJust)
        {
            // Both outputs start as left and bottom, which matches the ULINKS result, so any value
            // without its own case ends up bottom-left.
            eVdConstHorJust = VdConstHorJust.vdLeftTxt;
            eVdConstVerJust = VdConstVerJust.vdBottomTxt;

            // Nine positions map onto three horizontal by three vertical choices: the unprefixed
            // names give middle, the U-prefixed ones bottom and the O-prefixed ones top, while
            // LINKS, RECHTS and ZENTRIERT select left, right and middle horizontally.
            switch (eAusrichtung)
            {
                case aldenorVDraw_MTEXT_POS.LINKS:
                    eVdConstHorJust = VdConstHorJust.vdLeftTxt;
                    eVdConstVerJust = VdConstVerJust.vdMiddleTxt;
                    break;

                case aldenorVDraw_MTEXT_POS.RECHTS:
                    eVdConstHorJust = VdConstHorJust.vdRightTxt;
                    eVdConstVerJust = VdConstVerJust.vdMiddleTxt;
                    break;

                case aldenorVDraw_MTEXT_POS.ZENTRIERT:
                    eVdConstHorJust = VdConstHorJust.vdMiddleTxt;
                    eVdConstVerJust = VdConstVerJust.vdMiddleTxt;
                    break;

                // ------------------

                case aldenorVDraw_MTEXT_POS.ULINKS:
                    eVdConstHorJust = VdConstHorJust.vdLeftTxt;
                    eVdConstVerJust = VdConstVerJust.vdBottomTxt;
                    break;

                case aldenorVDraw_MTEXT_POS.URECHTS:
                    eVdConstHorJust = VdConstHorJust.vdRightTxt;
                    eVdConstVerJust = VdConstVerJust.vdBottomTxt;
                    break;

                case aldenorVDraw_MTEXT_POS.UZENTRIERT:
                    eVdConstHorJust = VdConstHorJust.vdMiddleTxt;
                    eVdConstVerJust = VdConstVerJust.vdBottomTxt;
                    break;


                // -----------------

                case aldenorVDraw_MTEXT_POS.OLINKS:
                    eVdConstHorJust = VdConstHorJust.vdLeftTxt;
                    eVdConstVerJust = VdConstVerJust.vdTopTxt;
                    break;

                case aldenorVDraw_MTEXT_POS.ORECHTS:
                    eVdConstHorJust = VdConstHorJust.vdRightTxt;
                    eVdConstVerJust = VdConstVerJust.vdTopTxt;
                    break;

                case aldenorVDraw_MTEXT_POS.OZENTRIERT:
                    eVdConstHorJust = VdConstHorJust.vdMiddleTxt;
                    eVdConstVerJust = VdConstVerJust.vdTopTxt;
                    break;

                default:
                    // hier nichts tun, Resultat muss so passen
                    break;
            }

        }
    }
}
