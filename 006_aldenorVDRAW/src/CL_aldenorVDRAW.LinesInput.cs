/*
 * Static helpers on the partial class that add lines, point crosses and filled polylines to a
 * VectorDraw document, and that run interactive command-line queries for a yes/no answer, a point,
 * a rectangle or a picked entity. Each creation method follows the same order: it creates the
 * layer when a name is given, builds the entity with the document's defaults, sets geometry,
 * colour and layer, attaches the optional XData, and then hands the entity to
 * AddToActiveLayoutEntities. The query methods first set the prompt, then call the document's
 * ActionUtility, and then clear the prompt with Prompt(null). Point and rectangle results then go
 * through User2WorldMatrix.Transform and are rounded. The entity-pick methods turn selection
 * preview on for the duration and highlight the picked entity, and their finally blocks undo both.
 */
using System;
using System.Drawing;
using VectorDraw.Actions;
using VectorDraw.Actions.UtilityAction;
using VectorDraw.Actions.ActionUtilityClasses;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdDatabase;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Professional.vdPalettes;
using VectorDraw.Professional.Constants;
using VectorDraw.Geometry;
using VectorDraw.Render;
using System.Windows.Forms;

using aldenor.GEO;

namespace aldenor.VDRAW {
    /// <summary>
    /// VectorDraw - Methoden
    /// </summary>
    public partial class CL_aldenorVDRAW {
        /// <summary>
        /// Nur erstellen, keine Eigenschaften.
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="Pkt1"></param>
        /// <param name="Pkt2"></param>
        /// <param name="dZ"></param>
        /// <param name="csLayer"></param>
        /// <param name="sFarbe"></param>
        /// <param name="clXData"></param>
        /// <returns></returns>
        public static vdHandle CreateLine(vdDocument clVdDocument, Point3D Pkt1, Point3D Pkt2, double dZ, string csLayer, short sFarbe, CL_aldenorXData clXData) {
            // The layer is created first so that the FindName lookup further down can resolve it.
            // The handle returned by AddNewLayer is discarded because only the name is used
            // afterwards.
            if (!string.IsNullOrEmpty(csLayer)) {
                _ = AddNewLayer(csLayer, clVdDocument);
            }
            // SetUnRegisterDocument and setDocumentDefaults run before any property is assigned.
            // The explicit start point, end point, colour and layer set below therefore overwrite
            // whatever the defaults put there.
            vdLine clVdLine = new vdLine();
            clVdLine.SetUnRegisterDocument(clVdDocument);
            clVdLine.setDocumentDefaults();
            // Both endpoints take dZ as their height, and Pkt1.Z and Pkt2.Z are ignored. For
            // example, Pkt1 (1,2,5), Pkt2 (3,4,7) and dZ 0 give a line from (1,2,0) to (3,4,0).
            clVdLine.StartPoint = new gPoint(Pkt1.X, Pkt1.Y, dZ);
            clVdLine.EndPoint = new gPoint(Pkt2.X, Pkt2.Y, dZ);
            // The colour is given as a palette index (ColorIndex) rather than a system colour.
            // This is the only difference from the next overload.
            clVdLine.PenColor.ColorIndex = sFarbe;
            clVdLine.Layer = (vdLayer)clVdDocument.Layers.FindName(csLayer);
            // XData is attached only when an object is supplied. It is attached before the entity
            // is added to the layout, so the entity already carries it when it becomes part of the
            // drawing.
            if (clXData != null) { clXData.AppendList_Or_DefaultsThemeAndKey(clVdLine); }
            // The entity becomes part of the drawing only through this call. Its handle is read
            // afterwards so the caller can find the line again later.
            AddToActiveLayoutEntities(clVdDocument, clVdLine);        // toAddEntity
            return clVdLine.Handle;
        }

        /// <summary>
        /// Nur erstellen, keine Eigenschaften.
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="Pkt1"></param>
        /// <param name="Pkt2"></param>
        /// <param name="dZ"></param>
        /// <param name="csLayer"></param>
        /// <param name="clSysColor"></param>
        /// <param name="clXData"></param>
        /// <returns></returns>
        public static vdHandle CreateLine(vdDocument clVdDocument, Point3D Pkt1, Point3D Pkt2, double dZ, string csLayer, Color clSysColor, CL_aldenorXData clXData) {
            // Same sequence as the overload above, flat at height dZ, except that the pen colour
            // is set from a System.Drawing.Color through PenColor.SystemColor.
            if (!string.IsNullOrEmpty(csLayer)) {
                _ = AddNewLayer(csLayer, clVdDocument);
            }
            vdLine clVdLine = new vdLine();
            clVdLine.SetUnRegisterDocument(clVdDocument);
            clVdLine.setDocumentDefaults();
            clVdLine.StartPoint = new gPoint(Pkt1.X, Pkt1.Y, dZ);
            clVdLine.EndPoint = new gPoint(Pkt2.X, Pkt2.Y, dZ);
            clVdLine.PenColor.SystemColor = clSysColor;
            clVdLine.Layer = (vdLayer)clVdDocument.Layers.FindName(csLayer);
            if (clXData != null) { clXData.AppendList_Or_DefaultsThemeAndKey(clVdLine); }
            AddToActiveLayoutEntities(clVdDocument, clVdLine);        // toAddEntity
            return clVdLine.Handle;
        }

        /// <summary>
        /// Nur erstellen, keine Eigenschaften.
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="Pkt1"></param>
        /// <param name="Pkt2"></param>
        /// <param name="csLayer"></param>
        /// <param name="sFarbe"></param>
        /// <param name="dPenWidth"></param>
        /// <param name="clXData"></param>
        /// <returns></returns>
        public static vdHandle CreateLine(vdDocument clVdDocument, Point3D Pkt1, Point3D Pkt2, string csLayer, short sFarbe, double dPenWidth, CL_aldenorXData clXData) {
            // Unlike the two overloads above, this one keeps each point's own Z, so the line may
            // be sloped in 3D, and it also sets an explicit pen width.
            if (!string.IsNullOrEmpty(csLayer)) {
                _ = AddNewLayer(csLayer, clVdDocument);
            }
            vdLine clVdLine = new vdLine();
            clVdLine.SetUnRegisterDocument(clVdDocument);
            clVdLine.setDocumentDefaults();
            // For example, Pkt1 (0,0,1) and Pkt2 (5,0,4) give a line that rises from height 1 to
            // height 4.
            clVdLine.StartPoint = new gPoint(Pkt1.X, Pkt1.Y, Pkt1.Z);
            clVdLine.EndPoint = new gPoint(Pkt2.X, Pkt2.Y, Pkt2.Z);
            clVdLine.PenColor.ColorIndex = sFarbe;
            // PenWidth is set before the entity is added, alongside colour and layer.
            clVdLine.PenWidth = dPenWidth;
            clVdLine.Layer = (vdLayer)clVdDocument.Layers.FindName(csLayer);
            if (clXData != null) { clXData.AppendList_Or_DefaultsThemeAndKey(clVdLine); }
            AddToActiveLayoutEntities(clVdDocument, clVdLine);        // toAddEntity
            return clVdLine.Handle;
        }

        /// <summary>
        /// Nur erstellen, keine Eigenschaften.
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="Pkt1"></param>
        /// <param name="Pkt2"></param>
        /// <param name="csLayer"></param>
        /// <param name="clSysColor"></param>
        /// <param name="dPenWidth"></param>
        /// <param name="clXData"></param>
        /// <returns></returns>
        public static vdHandle CreateLine(vdDocument clVdDocument, Point3D Pkt1, Point3D Pkt2, string csLayer, Color clSysColor, double dPenWidth, CL_aldenorXData clXData) {
            // 3D line with its own Z values and pen width, coloured by a system colour instead of
            // a palette index.
            if (!string.IsNullOrEmpty(csLayer)) {
                _ = AddNewLayer(csLayer, clVdDocument);
            }
            vdLine clVdLine = new vdLine();
            clVdLine.SetUnRegisterDocument(clVdDocument);
            clVdLine.setDocumentDefaults();
            clVdLine.StartPoint = new gPoint(Pkt1.X, Pkt1.Y, Pkt1.Z);
            clVdLine.EndPoint = new gPoint(Pkt2.X, Pkt2.Y, Pkt2.Z);
            clVdLine.PenColor.SystemColor = clSysColor;
            clVdLine.PenWidth = dPenWidth;
            clVdLine.Layer = (vdLayer)clVdDocument.Layers.FindName(csLayer);
            if (clXData != null) { clXData.AppendList_Or_DefaultsThemeAndKey(clVdLine); }
            AddToActiveLayoutEntities(clVdDocument, clVdLine);        // toAddEntity
            return clVdLine.Handle;
        }

        /// <summary>
        /// Erstellt ein Kreuz an einem bestimmten Punkt.
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="Pkt"></param>
        /// <param name="dStep"></param>
        /// <param name="csLayer"></param>
        /// <param name="sFarbe"></param>
        /// <param name="clXData"></param>
        public static void CreatePointCross(vdDocument clVdDocument, Point3D Pkt, double dStep, string csLayer, short sFarbe, CL_aldenorXData clXData) {
            // The cross is built as two independent vdLine entities, a horizontal arm and a
            // vertical arm. Each arm gets its own XData and its own layout insertion, and no
            // handles are returned.
            if (!string.IsNullOrEmpty(csLayer)) {
                _ = AddNewLayer(csLayer, clVdDocument);
            }
            vdLine clVdLine = new vdLine();
            clVdLine.SetUnRegisterDocument(clVdDocument);
            clVdLine.setDocumentDefaults();
            // Each arm spans dStep on either side of the centre, so it is 2*dStep long. For
            // example, Pkt (10,5,0) with dStep 2 gives a horizontal arm from (8,5,0) to (12,5,0)
            // and a vertical arm from (10,3,0) to (10,7,0).
            clVdLine.StartPoint = new gPoint(Pkt.X - dStep, Pkt.Y, Pkt.Z);
            clVdLine.EndPoint = new gPoint(Pkt.X + dStep, Pkt.Y, Pkt.Z);
            clVdLine.PenColor.ColorIndex = sFarbe;
            clVdLine.Layer = (vdLayer)clVdDocument.Layers.FindName(csLayer);
            if (clXData != null) { clXData.AppendList_Or_DefaultsThemeAndKey(clVdLine); }
            AddToActiveLayoutEntities(clVdDocument, clVdLine);        // toAddEntity
            // A new vdLine is assigned to the same variable. The first arm has already been handed
            // to the layout, so only the variable is reused and the entity is not.
            clVdLine = new vdLine();
            clVdLine.SetUnRegisterDocument(clVdDocument);
            clVdLine.setDocumentDefaults();
            // The vertical arm keeps Pkt.X fixed and spans Pkt.Y - dStep to Pkt.Y + dStep, at the
            // same height Pkt.Z.
            clVdLine.StartPoint = new gPoint(Pkt.X, Pkt.Y - dStep, Pkt.Z);
            clVdLine.EndPoint = new gPoint(Pkt.X, Pkt.Y + dStep, Pkt.Z);
            clVdLine.PenColor.ColorIndex = sFarbe;
            clVdLine.Layer = (vdLayer)clVdDocument.Layers.FindName(csLayer);
            if (clXData != null) { clXData.AppendList_Or_DefaultsThemeAndKey(clVdLine); }
            AddToActiveLayoutEntities(clVdDocument, clVdLine);        // toAddEntity
        }

        /// <summary>
        /// Erstellt ein Kreuz an einem bestimmten Punkt.
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="Pkt"></param>
        /// <param name="dStep"></param>
        /// <param name="csLayer"></param>
        /// <param name="clSysColor"></param>
        /// <param name="clXData"></param>
        public static void CreatePointCross(vdDocument clVdDocument, Point3D Pkt, double dStep, string csLayer, Color clSysColor, CL_aldenorXData clXData) {
            // Same two-arm cross as above, coloured with a system colour instead of a palette
            // index.
            if (!string.IsNullOrEmpty(csLayer)) {
                _ = AddNewLayer(csLayer, clVdDocument);
            }
            vdLine clVdLine = new vdLine();
            clVdLine.SetUnRegisterDocument(clVdDocument);
            clVdLine.setDocumentDefaults();
            clVdLine.StartPoint = new gPoint(Pkt.X - dStep, Pkt.Y, Pkt.Z);
            clVdLine.EndPoint = new gPoint(Pkt.X + dStep, Pkt.Y, Pkt.Z);
            clVdLine.PenColor.SystemColor = clSysColor;
            clVdLine.Layer = (vdLayer)clVdDocument.Layers.FindName(csLayer);
            if (clXData != null) { clXData.AppendList_Or_DefaultsThemeAndKey(clVdLine); }
            AddToActiveLayoutEntities(clVdDocument, clVdLine);        // toAddEntity
            clVdLine = new vdLine();
            clVdLine.SetUnRegisterDocument(clVdDocument);
            clVdLine.setDocumentDefaults();
            clVdLine.StartPoint = new gPoint(Pkt.X, Pkt.Y - dStep, Pkt.Z);
            clVdLine.EndPoint = new gPoint(Pkt.X, Pkt.Y + dStep, Pkt.Z);
            clVdLine.PenColor.SystemColor = clSysColor;
            clVdLine.Layer = (vdLayer)clVdDocument.Layers.FindName(csLayer);
            if (clXData != null) { clXData.AppendList_Or_DefaultsThemeAndKey(clVdLine); }
            AddToActiveLayoutEntities(clVdDocument, clVdLine);        // toAddEntity
        }

        /// <summary>
        /// Erstellt ein Kreuz an einem bestimmten Punkt.
        /// (Z. B. mit Translate oder Rotate.)
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="Pkt"></param>
        /// <param name="dStep"></param>
        /// <param name="csLayer"></param>
        /// <param name="clSysColor"></param>
        /// <param name="clTransformationMatrix"></param>
        /// <param name="clXData"></param>
        public static void CreatePointCross(vdDocument clVdDocument, Point3D Pkt, double dStep, string csLayer, Color clSysColor, VectorDraw.Geometry.Matrix clTransformationMatrix, CL_aldenorXData clXData) {
            // Same two-arm cross, with an optional matrix applied to each arm, for example a
            // translation or a rotation.
            if (!string.IsNullOrEmpty(csLayer)) {
                _ = AddNewLayer(csLayer, clVdDocument);
            }
            vdLine clVdLine = new vdLine();
            clVdLine.SetUnRegisterDocument(clVdDocument);
            clVdLine.setDocumentDefaults();
            clVdLine.StartPoint = new gPoint(Pkt.X - dStep, Pkt.Y, Pkt.Z);
            clVdLine.EndPoint = new gPoint(Pkt.X + dStep, Pkt.Y, Pkt.Z);
            clVdLine.PenColor.SystemColor = clSysColor;
            clVdLine.Layer = (vdLayer)clVdDocument.Layers.FindName(csLayer);
            if (clXData != null) { clXData.AppendList_Or_DefaultsThemeAndKey(clVdLine); }
            // The matrix is applied after the XData is attached and before the arm is added to the
            // layout. A null matrix leaves the cross in place at Pkt.
            if (clTransformationMatrix != null) { clVdLine.Transformby(clTransformationMatrix); }
            AddToActiveLayoutEntities(clVdDocument, clVdLine);        // toAddEntity
            clVdLine = new vdLine();
            clVdLine.SetUnRegisterDocument(clVdDocument);
            clVdLine.setDocumentDefaults();
            clVdLine.StartPoint = new gPoint(Pkt.X, Pkt.Y - dStep, Pkt.Z);
            clVdLine.EndPoint = new gPoint(Pkt.X, Pkt.Y + dStep, Pkt.Z);
            clVdLine.PenColor.SystemColor = clSysColor;
            clVdLine.Layer = (vdLayer)clVdDocument.Layers.FindName(csLayer);
            if (clXData != null) { clXData.AppendList_Or_DefaultsThemeAndKey(clVdLine); }
            // The same matrix is applied separately to the vertical arm, so both arms undergo the
            // same transformation and stay crossed.
            if (clTransformationMatrix != null) { clVdLine.Transformby(clTransformationMatrix); }
            AddToActiveLayoutEntities(clVdDocument, clVdLine);        // toAddEntity
        }

        /// <summary>
        /// Nur erstellen, keine Eigenschaften.
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="clPolyLine"></param>
        /// <param name="vdFillMode"></param>
        /// <param name="dBreite"></param>
        /// <param name="csLayer"></param>
        /// <param name="clSysColor"></param>
        /// <param name="csLineType"></param>
        /// <param name="dLineTypeScale"></param>
        /// <param name="clXData"></param>
        /// <returns></returns>
        public static vdHandle CreateHatch(vdDocument clVdDocument, PolyLine3D clPolyLine, VdConstFill vdFillMode, double dBreite, string csLayer, Color clSysColor, string csLineType, double dLineTypeScale, CL_aldenorXData clXData) {
            // The System.Drawing.Color is turned into a vdColor by SysColorToVdColor. The call
            // then delegates to the vdColor overload, so both overloads build the same polyline.
            return CreateHatch(clVdDocument, clPolyLine, vdFillMode, dBreite, csLayer, SysColorToVdColor(clVdDocument, clSysColor), csLineType, dLineTypeScale, clXData);
        }

        /// <summary>
        /// Nur erstellen, keine Eigenschaften.
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="clPolyLine"></param>
        /// <param name="vdFillMode"></param>
        /// <param name="dBreite"></param>
        /// <param name="csLayer"></param>
        /// <param name="clVdColor"></param>
        /// <param name="csLineType"></param>
        /// <param name="dLineTypeScale"></param>
        /// <param name="clXData"></param>
        /// <returns></returns>
        public static vdHandle CreateHatch(vdDocument clVdDocument, PolyLine3D clPolyLine, VdConstFill vdFillMode, double dBreite, string csLayer, vdColor clVdColor, string csLineType, double dLineTypeScale, CL_aldenorXData clXData) {
            // Builds one vdPolyline from clPolyLine that carries hatch properties, so the outline
            // and its fill form a single entity.
            if (!string.IsNullOrEmpty(csLayer)) {
                _ = AddNewLayer(csLayer, clVdDocument);
            }
            vdPolyline clVdPolyline = new vdPolyline();
            clVdPolyline.SetUnRegisterDocument(clVdDocument);
            clVdPolyline.setDocumentDefaults();

            // Make sure, that all vertices in clPolyLine are located in the same flat horizontal plane.
            // !!! version 1.1.3
            double dZ = clPolyLine[0].Z;
            // Every vertex takes the Z of the first vertex, which keeps the outline in one
            // horizontal plane. For example, (0,0,5), (10,0,7) and (10,10,9) become (0,0,5),
            // (10,0,5) and (10,10,5). The first vertex is read before the loop, so clPolyLine must
            // hold at least one vertex.
            for (int i=0; i < clPolyLine.Count; i++) {
                clVdPolyline.AppendVertex(new Vertex(clPolyLine[i].X, clPolyLine[i].Y, dZ));
            }

            // Here the layer is assigned only when a name is given. Otherwise the layer set by
            // setDocumentDefaults stays in place.
            if (!string.IsNullOrEmpty(csLayer)) { clVdPolyline.Layer = (vdLayer)clVdDocument.Layers.FindName(csLayer); }
            // The same vdColor is used for the outline pen and, further down, for the hatch fill
            // colour.
            clVdPolyline.PenColor = clVdColor;
            clVdPolyline.PenWidth = 0;
            // The Closed flag of the source polyline decides whether the VectorDraw polyline is
            // flagged as closed or as normal.
            clVdPolyline.Flag = clPolyLine.Closed ? VdConstPlineFlag.PlFLAG_CLOSE : VdConstPlineFlag.PlFLAG_NORMAL;
            // A line type is applied only when a name is given and the document's LineTypes
            // already contains it. If it is missing, the default from setDocumentDefaults remains.
            if (!string.IsNullOrEmpty(csLineType)) {
                vdLineType clVdLineType = clVdDocument.LineTypes.FindName(csLineType);
                if (clVdLineType != null) {
                    clVdPolyline.LineType = clVdLineType;
                    clVdPolyline.LineTypeScale = 0;         // 0 = Wert von clVdDocument
                }
            }
            // A fresh vdHatchProperties object is created before FillMode and FillColor are set on
            // it.
            clVdPolyline.HatchProperties = new vdHatchProperties();
            clVdPolyline.HatchProperties.FillMode = vdFillMode;
            clVdPolyline.HatchProperties.FillColor = clVdColor;
            if (clXData != null) { clXData.AppendList_Or_DefaultsThemeAndKey(clVdPolyline); }
            AddToActiveLayoutEntities(clVdDocument, clVdPolyline);        // toAddEntity
            return clVdPolyline.Handle;
        }

        /// <summary>
        /// Hilfsmethode für den Reqin/Regout-Makroaufruf.
        /// Wenn &lt;csKeywordString&gt; leer ist wird string.Empty zurückgegeben.
        /// Wenn &lt;csKeywordString&gt; kein ";" enthält wird csKeywordString zurückgegeben.
        /// Sonst wird alles vor dem ersten ";" zurückgegeben.
        /// </summary>
        /// <param name="csKeywordString"></param>
        /// <returns></returns>
        private static string KeyWord(string csKeywordString) {
            // Null or empty input yields string.Empty.
            if (string.IsNullOrEmpty(csKeywordString)) {
                return string.Empty;
            }
            // Split on a string without ';' returns a one-element array holding the whole string.
            // Index 0 is therefore the whole input, or the text before the first ';'. For example,
            // "A;B" yields "A", and "A" yields "A".
            return csKeywordString.Split(new[] { ';' })[0];
        }

        /// <summary>
        /// Ja/Nein - Abfrage
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="csPrompt"></param>
        /// <param name="bDefaultYes"></param>
        /// <returns></returns>
        public static DialogResult QueryYesNo(vdDocument clVdDocument, string csPrompt, bool bDefaultYes) {
            // The full resource strings for No and Yes, in that order, are passed as the accepted
            // values. The default is reduced by KeyWord to the text before the first ';'.
            string[] csaKeywords = new[] { mimeBex.Properties.mimeBex_Res.KeyWord_No, mimeBex.Properties.mimeBex_Res.KeyWord_Yes };
            string csDefault = bDefaultYes ? KeyWord(mimeBex.Properties.mimeBex_Res.KeyWord_Yes) : KeyWord(mimeBex.Properties.mimeBex_Res.KeyWord_No);
            DialogResult diaRes = DialogResult.No;
            // The prompt is set, input is restricted to the keywords, and the answer is read.
            // Prompt(null) then clears the prompt, whatever the answer was.
            clVdDocument.Prompt(csPrompt);
            clVdDocument.ActionUtility.SetAcceptedStringValues(csaKeywords, csDefault);
            string strLine = clVdDocument.ActionUtility.getUserString();
            clVdDocument.Prompt(null);
            // A null answer gives No, and so does an answer equal to the No keyword (ordinal,
            // case-sensitive comparison). Any other non-null string gives Yes, so the method never
            // returns anything other than Yes or No.
            diaRes = strLine == null ? DialogResult.No : strLine.Equals(KeyWord(mimeBex.Properties.mimeBex_Res.KeyWord_No)) ? DialogResult.No : DialogResult.Yes;
            return diaRes;
        }

        /// <summary>
        /// Punkt abfragen und dabei entsprechende Methode aufrufen.
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="dNewPnt"></param>
        /// <param name="p_csPrompt"></param>
        /// <param name="nDecimals"></param>
        /// <returns></returns>
        public static StatusCode GetPoint(vdDocument clVdDocument, out gPoint dNewPnt, string p_csPrompt, int nDecimals) {
            // The prompt is shown only while getUserPoint waits for input, and is cleared right
            // after, whether or not a point was picked.
            clVdDocument.Prompt(p_csPrompt);
            StatusCode iReturn = clVdDocument.ActionUtility.getUserPoint(out dNewPnt);
            clVdDocument.Prompt(null);
            // On failure the status is returned unchanged, and dNewPnt is left exactly as
            // getUserPoint set it, without transformation or rounding.
            if (iReturn == StatusCode.Success) {
                // The picked point is passed to User2WorldMatrix.Transform before rounding. The
                // return value of Transform is discarded.
                _ = clVdDocument.User2WorldMatrix.Transform(dNewPnt);
                // A negative nDecimals skips rounding. Otherwise only x and y are rounded, with
                // Math.Round's default to-even midpoint rule, and z stays as picked. For example,
                // x 1.23456 with 2 decimals becomes 1.23.
                if (nDecimals >= 0) {
                    dNewPnt.x = Math.Round(dNewPnt.x, nDecimals);
                    dNewPnt.y = Math.Round(dNewPnt.y, nDecimals);
                }
                return iReturn;
            }
            return iReturn;
        }

        // version 1.1.3
        public static StatusCode GetPoint(vdDocument clVdDocument, out gPoint dNewPnt, string p_csPrompt) {
            // Same query rounded to 2 decimals.
            return GetPoint(clVdDocument, out dNewPnt, p_csPrompt, 2);
        }

        /// <summary>
        /// Punkt abfragen und dabei entsprechende Methode aufrufen.
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="dRefPnt"></param>
        /// <param name="dNewPnt"></param>
        /// <param name="p_csPrompt"></param>
        /// <param name="nDecimals"></param>
        /// <returns></returns>
        public static StatusCode GetPoint(vdDocument clVdDocument, gPoint dRefPnt, out gPoint dNewPnt, string p_csPrompt, int nDecimals) {
            clVdDocument.Prompt(p_csPrompt);
            // Same flow as the overload above, except that the point is asked for relative to the
            // reference point dRefPnt through getUserRefPoint.
            StatusCode iReturn = clVdDocument.ActionUtility.getUserRefPoint(dRefPnt, out dNewPnt);
            clVdDocument.Prompt(null);
            if (iReturn == StatusCode.Success) {
                _ = clVdDocument.User2WorldMatrix.Transform(dNewPnt);
                if (nDecimals >= 0) {
                    dNewPnt.x = Math.Round(dNewPnt.x, nDecimals);
                    dNewPnt.y = Math.Round(dNewPnt.y, nDecimals);
                }
                return iReturn;
            }
            return iReturn;
        }

        // version 1.1.3
        public static StatusCode GetPoint(vdDocument clVdDocument, gPoint dRefPnt, out gPoint dNewPnt, string p_csPrompt) {
            // Reference-point query rounded to 2 decimals.
            return GetPoint(clVdDocument, dRefPnt, out dNewPnt, p_csPrompt, 2);
        }

        /// <summary>
        /// Abfrage des vdHandle einer per Maus ausgewählten Vektorgrafik.
        /// (Alle Objekte, außer vdPolyline und vdLine, sind ignoriert.)
        /// Leerer csPrompt ist zulässig.
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="csPrompt"></param>
        /// <param name="clPickedPoint"></param>
        /// <returns></returns>
        public static vdHandle GetPolygon(vdDocument clVdDocument, string csPrompt, out Point3D clPickedPoint) {
            // The handle stays null unless an accepted entity is picked. The caller therefore gets
            // null both for a cancelled pick and for a rejected entity type.
            vdHandle clVdHandle = null;
            StatusCode iReturn;
            gPoint clPoint = null;
            vdFigure clVdFigure = null;
            clPickedPoint = new Point3D();
            // version 1.1.3
            vdRenderGlobalProperties.SelectionPreviewFlags vidSelectionPreview = clVdDocument.GlobalRenderProperties.SelectionPreview;
            if (vidSelectionPreview == vdRenderGlobalProperties.SelectionPreviewFlags.DISABLE) {
                clVdDocument.GlobalRenderProperties.SelectionPreview = vdRenderGlobalProperties.SelectionPreviewFlags.ENABLE;
            }
            try {
                // Each pass either returns or ends with iReturn equal to Success, so the while
                // condition is false after the first pass and the body runs at most once.
                do {
                    clVdDocument.Prompt(csPrompt);
                    iReturn = clVdDocument.ActionUtility.getUserEntity(out clVdFigure, out clPoint);
                    clVdDocument.Prompt(null);
                    // A cancelled or failed pick leaves clVdHandle null. The finally block still
                    // runs before the null is returned.
                    if (iReturn != StatusCode.Success) { return clVdHandle; }

                    // The picked entity is highlighted while its type is checked. The finally
                    // block removes the highlight when a handle is about to be returned.
                    clVdHandle = clVdFigure.Handle;
                        // version 1.1.3
                    HighLightEntity(clVdDocument, clVdHandle, true);

                    // The picked point is copied into the out parameter before the type check, so
                    // it is filled even when the entity is then rejected.
                    clPickedPoint.Set(clPoint.x, clPoint.y, clPoint.z);
                    // Only entities for which Is3DLineObject holds are accepted. Anything else
                    // prints the resource message on a new line and returns null.
                    if (!(Is3DLineObject(clVdFigure))) {
                        clVdDocument.Prompt("\r\n" + mimeBex.Properties.mimeBex_Res.MSG_IsNo3DPoly);
                        clVdDocument.Prompt(null);
                        clVdHandle = null;
                        return clVdHandle;
                    }
                } while (iReturn != StatusCode.Success);
            } catch {
            } finally {
                // Runs on every exit, including returns from inside the loop and exceptions
                // swallowed by the empty catch.
                if (clVdHandle != null) {
                    // version 1.1.3
                    HighLightEntity(clVdDocument, clVdHandle, false);
                }
                // version 1.1.3
                if (vidSelectionPreview == vdRenderGlobalProperties.SelectionPreviewFlags.DISABLE) {
                    // The saved value is written back only when preview was originally disabled. A
                    // setting that was already enabled is never touched.
                    clVdDocument.GlobalRenderProperties.SelectionPreview = vidSelectionPreview;
                }
            }
            return clVdHandle;
        }

        /// <summary>
        /// Abfrage des vdHandle einer per Maus ausgewählten Vektorgrafik.
        /// (Nur 3D-vdPolylines sind zulässig.)
        /// Leerer csPrompt ist zulässig.
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="csPrompt"></param>
        /// <returns></returns>
        public static vdHandle GetPolygon(vdDocument clVdDocument, string csPrompt) {
            // Same pick with the picked point discarded.
            return GetPolygon(clVdDocument, csPrompt, out _);
        }


        /// <summary>
        /// Abfrage des vdHandle einer per Maus ausgewählten Vektorgrafik.
        /// (vdPolylines (auch 3D), vdLines und vdArcs sind zulässig.)
        /// Leerer csPrompt ist zulässig.
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="csPrompt"></param>
        /// <param name="clPickedPoint"></param>
        /// <returns></returns>
        public static vdHandle GetPolygon_LineArc(vdDocument clVdDocument, string csPrompt, out Point3D clPickedPoint) {
            // Same pick flow as GetPolygon, with a wider acceptance test: objects accepted by
            // Is3DLineObject or by IsArc.
            vdHandle clVdHandle = null;
            StatusCode iReturn;
            gPoint clPoint = null;
            vdFigure clVdFigure = null;
            clPickedPoint = new Point3D();
            // version 1.1.3
            vdRenderGlobalProperties.SelectionPreviewFlags vidSelectionPreview = clVdDocument.GlobalRenderProperties.SelectionPreview;
            if (vidSelectionPreview == vdRenderGlobalProperties.SelectionPreviewFlags.DISABLE) {
                clVdDocument.GlobalRenderProperties.SelectionPreview = vdRenderGlobalProperties.SelectionPreviewFlags.ENABLE;
            }
            try {
                do {
                    clVdDocument.Prompt(csPrompt);
                    iReturn = clVdDocument.ActionUtility.getUserEntity(out clVdFigure, out clPoint);
                    clVdDocument.Prompt(null);
                    if (iReturn != StatusCode.Success) { return clVdHandle; }

                    clVdHandle = clVdFigure.Handle;
                        // version 1.1.3
                    HighLightEntity(clVdDocument, clVdHandle, true);

                    clPickedPoint.Set(clPoint.x, clPoint.y, clPoint.z);
                    // Rejected types produce the same resource message as in GetPolygon and a null
                    // handle.
                    if (!(Is3DLineObject(clVdFigure) || IsArc(clVdFigure))) {
                        clVdDocument.Prompt("\r\n" + mimeBex.Properties.mimeBex_Res.MSG_IsNo3DPoly);
                        clVdDocument.Prompt(null);
                        clVdHandle = null;
                        return clVdHandle;
                    }
                } while (iReturn != StatusCode.Success);
            } catch {
            } finally {
                if (clVdHandle != null) {
                    // version 1.1.3
                    HighLightEntity(clVdDocument, clVdHandle, false);
                }
                // version 1.1.3
                if (vidSelectionPreview == vdRenderGlobalProperties.SelectionPreviewFlags.DISABLE) {
                    clVdDocument.GlobalRenderProperties.SelectionPreview = vidSelectionPreview;
                }
            }
            return clVdHandle;
        }

        /// <summary>
        /// Abfrage des vdHandle einer per Maus ausgewählten Vektorgrafik.
        /// (vdPolylines (auch 3D), vdLines und vdArcs sind zulässig.)
        /// Leerer csPrompt ist zulässig.
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="csPrompt"></param>
        /// <returns></returns>
        public static vdHandle GetPolygon_LineArc(vdDocument clVdDocument, string csPrompt) {
            // Same line-or-arc pick with the picked point discarded.
            return GetPolygon_LineArc(clVdDocument, csPrompt, out _);
        }

        /// <summary>
        /// Abfrage des vdHandle einer per Maus ausgewählten Vektorgrafik.
        /// (vdPolylines (auch 3D), vdLines und vdArcs, vdCircles, vdEllipses, vdRects sind zulässig.)
        /// Leerer csPrompt ist zulässig.
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="csPrompt"></param>
        /// <param name="clPickedPoint"></param>
        /// <returns></returns>
        public static vdHandle GetPolygon_LineArcCircle(vdDocument clVdDocument, string csPrompt, out Point3D clPickedPoint) {
            // Same pick flow again. This is the widest acceptance test in this file: objects
            // accepted by Is3DLineObject, IsArc, IsCircle, IsEllipse or IsRect.
            vdHandle clVdHandle = null;
            StatusCode iReturn;
            gPoint clPoint = null;
            vdFigure clVdFigure = null;
            clPickedPoint = new Point3D();
            // version 1.1.3
            vdRenderGlobalProperties.SelectionPreviewFlags vidSelectionPreview = clVdDocument.GlobalRenderProperties.SelectionPreview;
            if (vidSelectionPreview == vdRenderGlobalProperties.SelectionPreviewFlags.DISABLE) {
                clVdDocument.GlobalRenderProperties.SelectionPreview = vdRenderGlobalProperties.SelectionPreviewFlags.ENABLE;
            }
            try {
                do {
                    clVdDocument.Prompt(csPrompt);
                    iReturn = clVdDocument.ActionUtility.getUserEntity(out clVdFigure, out clPoint);
                    clVdDocument.Prompt(null);
                    if (iReturn != StatusCode.Success) { return clVdHandle; }

                    clVdHandle = clVdFigure.Handle;
                        // version 1.1.3
                    HighLightEntity(clVdDocument, clVdHandle, true);

                    clPickedPoint.Set(clPoint.x, clPoint.y, clPoint.z);
                    // An entity passes if any one of the five type checks holds. Otherwise the
                    // handle is cleared and null is returned.
                    if (!(Is3DLineObject(clVdFigure) || IsArc(clVdFigure) || IsCircle(clVdFigure) || IsEllipse(clVdFigure) || IsRect(clVdFigure))) {
                        clVdDocument.Prompt("\r\n" + mimeBex.Properties.mimeBex_Res.MSG_IsNo3DPoly);
                        clVdDocument.Prompt(null);
                        clVdHandle = null;
                        return clVdHandle;
                    }
                } while (iReturn != StatusCode.Success);
            } catch {
            } finally {
                if (clVdHandle != null) {
                    // version 1.1.3
                    HighLightEntity(clVdDocument, clVdHandle, false);
                }
                // version 1.1.3
                if (vidSelectionPreview == vdRenderGlobalProperties.SelectionPreviewFlags.DISABLE) {
                    clVdDocument.GlobalRenderProperties.SelectionPreview = vidSelectionPreview;
                }
            }
            return clVdHandle;
        }

        /// <summary>
        /// Abfrage des vdHandle einer per Maus ausgewählten Vektorgrafik.
        /// (vdPolylines (auch 3D), vdLines und vdArcs, vdCircles, vdEllipses, vdRects sind zulässig.)
        /// Leerer csPrompt ist zulässig.
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="csPrompt"></param>
        /// <returns></returns>
        public static vdHandle GetPolygon_LineArcCircle(vdDocument clVdDocument, string csPrompt) {
            // Same wide pick with the picked point discarded.
            return GetPolygon_LineArcCircle(clVdDocument, csPrompt, out _);
        }

        /// <summary>
        /// Rechteck abfragen und dabei entsprechende Methode aufrufen.
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="dNewPnt"></param>
        /// <param name="dHeight"></param>
        /// <param name="dWidth"></param>
        /// <param name="p_csPrompt"></param>
        /// <param name="nDecimals"></param>
        /// <returns></returns>
        public static StatusCode GetRectangle(vdDocument clVdDocument, out gPoint dNewPnt, out double dHeight, out double dWidth, string p_csPrompt, int nDecimals) {
            // Height and width start at zero, so they are still 0 whenever the method returns
            // without a rectangle.
            dHeight = 0;
            dWidth = 0;
            clVdDocument.Prompt(p_csPrompt);
            StatusCode iReturn = clVdDocument.ActionUtility.getUserPoint(out dNewPnt);
            clVdDocument.Prompt(null);
            if (iReturn == StatusCode.Success) {
                // The first corner comes from getUserPoint, and the rectangle is then dragged from
                // it. The code reads element [1] of the returned vector as the width and element
                // [2] as the height.
                Vector dist = (Vector)clVdDocument.ActionUtility.getUserRect(dNewPnt);
                if (dist != null) {
                    dWidth = dist[1];
                    dHeight = dist[2];
                    // A negative size means the drag went left or down. The corner is moved by
                    // that amount so that dNewPnt becomes the lower-left corner, and the sizes are
                    // then made positive. For example, a pick at (10,10) with width -6 and height
                    // 3 gives the corner (4,10), width 6 and height 3.
                    if (dHeight < 0) {
                        dNewPnt.y = dNewPnt.y + dHeight;
                    }
                    if (dWidth < 0) {
                        dNewPnt.x = dNewPnt.x + dWidth;
                    }
                    dHeight = Math.Abs(dHeight);
                    dWidth = Math.Abs(dWidth);

                    // Only the corner point goes through User2WorldMatrix.Transform and rounding.
                    // Width and height are returned as measured.
                    _ = clVdDocument.User2WorldMatrix.Transform(dNewPnt);
                    if (nDecimals >= 0) {
                        dNewPnt.x = Math.Round(dNewPnt.x, nDecimals);
                        dNewPnt.y = Math.Round(dNewPnt.y, nDecimals);
                    }
                    return iReturn;
                }
                // A null rectangle result is reported as Cancel even though the first point was
                // picked successfully.
                iReturn = StatusCode.Cancel;
            }
            return iReturn;
        }

        // version 1.1.3
        public static StatusCode GetRectangle(vdDocument clVdDocument, out gPoint dNewPnt, out double dHeight, out double dWidth, string p_csPrompt) {
            // Rectangle query rounded to 2 decimals.
            return GetRectangle(clVdDocument, out dNewPnt, out dHeight, out dWidth, p_csPrompt, 2);
        }

        /// <summary>
        /// Liefert die zuletzt gezeichnete Vektorgrafik eines Dokuments.
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <returns></returns>
        public static vdFigure LastEntity(vdDocument clVdDocument) {
            gPoints clPoints = null;
            // A temporary selection named "LastObject" is added to the document's Selections
            // collection, filled in LAST mode, and read.
            vdSelection clSel = clVdDocument.Selections.Add("LastObject");
            vdFigure clVdFigure = null;
            clSel.Select(RenderSelect.SelectingMode.LAST, clPoints);
            // Only the first selected entity is taken. An empty selection leaves the result null.
            if (clSel.Count > 0) { clVdFigure = clSel[0]; }
            // The selection is emptied and then removed from the document's collection, so no
            // "LastObject" selection remains after the call.
            clSel.RemoveAll();
            clVdDocument.Selections.RemoveItem(clSel);
            return clVdFigure;
        }
    }
}
