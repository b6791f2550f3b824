/*
 * Reads point-symbol files into the drawing, opens the LandXML and REB import dialogs, draws
 * embankment results and draws contour lines, either labelled and optionally splined or as filled
 * areas. The point import reads the file line by line and skips header lines. It resolves each
 * point's symbol, inserts a block with its labels and gathers polyline vertices until an end
 * marker is seen. Contour drawing works one height at a time: IsolinienBerechnen fills the shared
 * ContourLines list, and DrawContourLines chains those segments into polylines. When a style asks
 * for text, DrawContourLinesAs uses BeschriftungMoeglich and CutKante to cut a gap for each label.
 * Prepare_ContourLayerName has to run before any style is drawn, because it sets each style's
 * FullLayer.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Windows.Forms;

namespace aldenor.DGM_VD
{
    public partial class CL_dorvoVioRAW : aldenor.DGM.CL_melbeVik
    {
        #region Funktionen für aldenorPointSymbole

        #region melbeVik_LoadPktSymbole_ASCII

        /// <summary>
        /// Needs clAktFileFormat.SymbolTable to be loaded already, as melbeVik_LoadPktSymbole does
        /// before calling it. Each recognised line becomes one point, which gets a symbol block,
        /// optional number and height labels and optionally a vertex of a 3D polyline. AktPoint
        /// counts every non-header line read and AktSymbol counts only the points that were drawn
        /// with a resolved symbol; both appear in the closing message.
        /// </summary>
        internal void melbeVik_LoadPktSymbole_ASCII(aldenor.DGM.CL_melbeVik_FileFormat clAktFileFormat)
        {
            System.IO.StreamReader inputFile = new System.IO.StreamReader(clAktFileFormat.InputFileName);

            if (inputFile == null)
                return;

            string strLine;
            // Starts as the application's default symbol name and is passed by ref to
            // GetActualPointSymbol, which may replace it with the block name used for the current
            // point.
            string csPktSymbol = Application.m_csPktSymbol;
            string PraefixPointSymbol = Application.PraefixLayerPS;
            string PraefixPointInfo = Application.PraefixLayerPN;
            string PraefixAttrib = Application.PraefixLayerPH;
            string PraefixLine = Application.PraefixLayerPL;
            string PktSymbolLayer = string.Empty;
            string InfoLayer = string.Empty;
            string AttrLayer = string.Empty;
            string PolyLayer = string.Empty;
            string csAttribut = string.Empty;
            // Builds a composite format from the decimal count, for example DezimalPlaces 3 gives
            // "{0:F3}", so a height of 123.45678 is written as "123.457" with the invariant
            // culture.
            string PktZ_Format = "{0:F" + clAktFileFormat.DezimalPlaces.ToString() + "}";
            aldenor.DGM.CL_melbeVik_PointSymbol PktSymbol = null;
            int nHeaderLines = 0;
            int AktPoint = 0;
            int AktSymbol = 0;
            // IndexSymbol and PktSymbol are declared outside the loop and passed by ref, so each
            // call of GetActualPointSymbol sees what the previous line left in them.
            int IndexSymbol = -1;
            aldenor.GEO.aldenorPointAttr clPoint = null;
            string UpDown_Linie = string.Empty;
            string csAktPktSymbol = string.Empty;
            // Gathers the vertices of the current polyline across several lines; it is emptied
            // whenever a polyline is drawn or closed and flushed once more after the file ends.
            aldenor.GEO.PolyLine3D PolyPoints = new aldenor.GEO.PolyLine3D();
            aldenor.GEO.CL_aldenorEarth clEarth = new aldenor.GEO.CL_aldenorEarth();

            // Ellipsoid festlegen
            clEarth.SetEllipsoid(aldenor.GEO.eEARTH_ELLIPSOIDS.DHDN_3_DEG, clAktFileFormat.MittlMeridian);

            // A file layer name is inserted into all four prefixes, so a prefix "X" with Layer
            // "West" becomes "XWest_" before the symbol's own layer is appended.
            if (!string.IsNullOrEmpty(clAktFileFormat.Layer))
            {
                PraefixPointSymbol += clAktFileFormat.Layer + "_";
                PraefixPointInfo += clAktFileFormat.Layer + "_";
                PraefixAttrib += clAktFileFormat.Layer + "_";
                PraefixLine += clAktFileFormat.Layer + "_";
            }

            // gesamte Datei durchgehen
            while (!inputFile.EndOfStream)
            {
                strLine = inputFile.ReadLine();

                // With WithFormFeed, a form feed starts a new page, whose CountHeaderLines header
                // lines are skipped again.
                if (clAktFileFormat.WithFormFeed && strLine.IndexOf('\f') >= 0)
                    nHeaderLines = 0;

                // Skips the first CountHeaderLines lines. For example, with a value of 2 the first
                // two lines are dropped; after a form feed the counter is back at 0, so the
                // form-feed line itself is the first of the two that are skipped again.
                if (clAktFileFormat.CountHeaderLines > 0 && nHeaderLines < clAktFileFormat.CountHeaderLines)	// Header-Lines?
                {
                    nHeaderLines++;
                    continue;
                }

                // Counted before ScanLine, so lines that cannot be read still raise the count, and
                // the automatic names "P_n" made from it can skip numbers.
                AktPoint++;

                // Lines that ScanLine does not recognise are ignored without any message.
                if (clAktFileFormat.ScanLine(strLine, out clPoint, out csAktPktSymbol, out UpDown_Linie))	// Zeile erkannt?
                {
                    // Winkel umrechnen in Gauss-Krüger Koordinaten
                    if (clAktFileFormat.TransformPolarKoordinaten)
                    {
                        // X and Y of the scanned point hold the up/down and left/right angles in
                        // degrees; Geo2Iso gets the same point object as its target, using the
                        // ellipsoid and central meridian set above.
                        aldenor.GEO.CL_aldenorPolarPoint clAngles = new aldenor.GEO.CL_aldenorPolarPoint();

                        clAngles.m_dUpDownAngleInDegrees = clPoint.m_clPoint.X;
                        clAngles.m_dLeftRightAngleInDegrees = clPoint.m_clPoint.Y;
                        clEarth.Geo2Iso(clAngles, clPoint.m_clPoint);
                    }

                    // LayerNamen zusammenstellen                    
                    if (clAktFileFormat.ColumnPointNo == 0)                        
                        clPoint.m_csPunktnr = "P_" + AktPoint.ToString(); // überschreibt die Punktnummer                    

                    // A point whose height equals Z_ValueUndef, compared exactly, is dropped
                    // completely: it gets no symbol and no polyline vertex, although AktPoint
                    // already counted it.
                    if (clPoint.m_clPoint.Z != clAktFileFormat.Z_ValueUndef) // keine UndefHöhe?
                    {
                        // hierbei wird eine Polylinie gebildet und die 1. Spalte ist immer positiv
                        if (!clAktFileFormat.UseDefaultFormat && clAktFileFormat.UseKzPolyEnd && UpDown_Linie.Equals(clAktFileFormat.PatternPolyEnd) && !clAktFileFormat.KzPolyEndWithKoordinates)
                        {
                            if (PolyPoints.Count > 1)
                                aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline3D(m_clVdDocument, PolyPoints, PolyLayer, 1, null);

                            PolyPoints.Clear();	// Zeile übergehen
                        }
                        else
                        {
                            // If no symbol can be resolved, the whole line is skipped, including
                            // polyline collection.
                            if (!GetActualPointSymbol(clAktFileFormat, csAktPktSymbol, ref IndexSymbol, ref PktSymbol, ref csPktSymbol))
                                continue;

                            // Layer names come from the prefix plus the symbol's Layer, so points
                            // with different symbols land on different layers; PolyLayer keeps the
                            // last symbol's layer and is also used when a polyline is flushed
                            // later.
                            PktSymbolLayer = aldenor.VDRAW.CL_aldenorVDRAW.CreateLayerName(PraefixPointSymbol, PktSymbol.Layer);
                            InfoLayer = aldenor.VDRAW.CL_aldenorVDRAW.CreateLayerName(PraefixPointInfo, PktSymbol.Layer);
                            AttrLayer = aldenor.VDRAW.CL_aldenorVDRAW.CreateLayerName(PraefixAttrib, PktSymbol.Layer);
                            PolyLayer = aldenor.VDRAW.CL_aldenorVDRAW.CreateLayerName(PraefixLine, PktSymbol.Layer);

                            AktSymbol++;

                            if (clAktFileFormat.ShowSymbols)
                            {
                                csAttribut = string.Format(CultureInfo.InvariantCulture, PktZ_Format, clPoint.m_clPoint.Z);

                                // Inserts the symbol block at the point with scale Massstab and
                                // rotation 0; the returned handle is needed to fill the block's
                                // attributes.
                                VectorDraw.Professional.vdObjects.vdHandle csHandle = aldenor.VDRAW.CL_aldenorVDRAW.BlockInsert_HDL(m_clVdDocument, csPktSymbol, clPoint.m_clPoint, clAktFileFormat.Massstab, 0.0, PktSymbolLayer, null);

                                // Negative positions write into block attributes: -1 writes to
                                // attribute 0 and -2 to attribute 1. Positive positions place
                                // separate text through DrawText_PktSymbol on the info or
                                // attribute layer. If both positions are -1, attribute 0 is
                                // written twice and ends up holding the height text.
                                if ((int)PktSymbol.PositionPointNo == -1)
                                    aldenor.VDRAW.CL_aldenorVDRAW.BlockRefEditAttribute(m_clVdDocument, csHandle, 0, clPoint.m_csPunktnr);
                                if ((int)PktSymbol.PositionAttribute == -1)
                                    aldenor.VDRAW.CL_aldenorVDRAW.BlockRefEditAttribute(m_clVdDocument, csHandle, 0, csAttribut);

                                if ((int)PktSymbol.PositionPointNo == -2)
                                    aldenor.VDRAW.CL_aldenorVDRAW.BlockRefEditAttribute(m_clVdDocument, csHandle, 1, clPoint.m_csPunktnr);
                                if ((int)PktSymbol.PositionAttribute == -2)
                                    aldenor.VDRAW.CL_aldenorVDRAW.BlockRefEditAttribute(m_clVdDocument, csHandle, 1, csAttribut);

                                if (PktSymbol.PositionPointNo > 0)
                                    DrawText_PktSymbol(clPoint.m_csPunktnr, clPoint.m_clPoint, PktSymbol, PktSymbol.PositionPointNo, InfoLayer, clAktFileFormat);

                                if (PktSymbol.PositionAttribute > 0)
                                    DrawText_PktSymbol(csAttribut, clPoint.m_clPoint, PktSymbol, PktSymbol.PositionAttribute, AttrLayer, clAktFileFormat);
                            }

                            // hierbei wird eine Polylinie gebildet und die 1. Spalte ist immer positiv
                            if (clAktFileFormat.CreatePolyline)
                            {
                                // Every accepted point is appended. An end marker on a line that
                                // carries coordinates makes this point the last vertex, and the
                                // polyline is drawn at once.
                                PolyPoints.Add(clPoint.m_clPoint);
                                if (clAktFileFormat.UseKzPolyEnd && UpDown_Linie.Equals(clAktFileFormat.PatternPolyEnd))
                                {
                                    aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline3D(m_clVdDocument, PolyPoints, PolyLayer, 1, null);
                                    PolyPoints.Clear();
                                }
                            }
                        }
                    }
                }
            }
            inputFile.Close();

            // eventuell vorhandene Polylinie zeichnen
            if (PolyPoints.Count > 1)
                aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline3D(m_clVdDocument, PolyPoints, PolyLayer, 1, null);

            m_clVdDocument.Prompt(string.Format("\r\n" + aldenor.DGM_VD.Properties.dorvoVioRes.IDS_DGM_32263, AktPoint, AktSymbol));
            m_clVdDocument.Prompt(null);
        }

        #endregion

        #region AutoDetect der DateiFormat

        /// <summary>
        /// Einlesen von Punkten mit Telegramm für Symbol
        /// </summary>
        /// <param name="clAktFileFormat">Format der Datei für Punkte</param>
        public void melbeVik_LoadPktSymbole(aldenor.DGM.CL_melbeVik_FileFormat clAktFileFormat)
        {
            // The import stops if the symbol file check fails. Otherwise a fresh symbol table,
            // read from SymbolTableFileName, replaces any table left on the format object before
            // the ASCII reader runs.
            if (!clAktFileFormat.CheckSymbolFile(Application, false, true))
                return;

            //berechne Symbolfile und lade die aktuelle Symbolliste
            clAktFileFormat.SymbolTable = new aldenor.DGM.CL_melbeVik_PointSymbolContainer();
            clAktFileFormat.SymbolTable.LoadFromSytFile(clAktFileFormat.SymbolTableFileName);

            melbeVik_LoadPktSymbole_ASCII(clAktFileFormat);
        }

        #endregion	
		
	    #endregion

        #region Import_LandXML_Dialog
        
        /// <summary>
        /// Funktion zum Importieren von LandXML-Dateien an. Es wird der LandXML-Importdialog geöffnet.
        /// </summary>
        /// <param name="csFileName">absoluter Dateiname</param>
        /// <param name="bSaveToFile">Kopie der Masterdatei im Projekt anlegen</param>
        public void Import_LandXML_Dialog(string csFileName, bool bSaveToFile)
        {
            // Clear runs before the dialog opens, so its effect remains even when the dialog is
            // cancelled.
            Clear();

            // The dialog gets this object and the environment path; Punkte.Count is read only
            // after OK, so the message reports the points held when the dialog returns, and then
            // DrawDialog runs.
            if (new aldenor.DGM.FRM_melbeVik_Import_LandXML(this
                , Application.Enviroment.ActEnviroment.Path, bSaveToFile) { LandXML_FileName = csFileName }.ShowDialog() == DialogResult.OK)
            {
                m_clVdDocument.Prompt(string.Format(aldenor.DGM_VD.Properties.dorvoVioRes.IDS_DGM_32366, "\r\n", Punkte.Count));
                m_clVdDocument.Prompt(null);
                DrawDialog();
            }
        }

        #endregion

        #region REB & CSV

        /// <summary>
        /// Funktion zum Importieren von .REB - Dateien an. Es wird der .REB-Importdialog geöffnet.
        /// </summary>
        /// <param name="csFileName">absoluter Dateiname</param>
        /// <param name="bSaveToFile">Kopie der Masterdatei im Projekt anlegen</param>
        public void Import_REB_Dialog(string csFileName, bool bSaveToFile)
        {
            Clear();

            // Same sequence as the LandXML import: Clear first, then the dialog with this object,
            // then a point-count message and DrawDialog only on OK.
            if (new aldenor.DGM.FRM_melbeVik_Import_REB(this, Application.Enviroment.ActEnviroment.Path, bSaveToFile) { REB_FileName = csFileName }.ShowDialog() == DialogResult.OK)
            {
                m_clVdDocument.Prompt(String.Format(aldenor.DGM_VD.Properties.dorvoVioRes.IDS_DGM_32366, "\r\n", Punkte.Count));
                DrawDialog();
            }                
        }
       
        #endregion	
		
		#region Böschungen
		
		#region Create_BoeschungFromPoly

        /// <summary>
        /// erstellt eine Böschung
        /// </summary>
        /// <param name="clPoly">Liste mit Start- und Endpunkten der Böschung</param>
        /// <param name="clParamBoeschung">Parameter für Böschung</param>
        /// <returns>true - alles ok; false - Fehler ist aufgetreten</returns>
        public bool Create_BoeschungFromPoly(aldenor.GEO.PolyLine3D clPoly, aldenor.DGM.CL_melbeVik_BoeschParameter clParamBoeschung)
        {
            // The geometry is computed by the static
            // CL_melbeVik_Boeschung.Create_BoeschungFromPoly, which fills clPlanum by ref and
            // clHilfsLinien as out. This method only draws the results, all on m_csLayer with
            // colour m_nFarbe, and only when the computation succeeded. Helper lines flagged
            // bUndef are left out.
            List<aldenor.GEO.Line3D> clHilfsLinien = null;
            aldenor.GEO.PolyLine3D clPlanum = null;
            bool bReturn = false;

            if (aldenor.DGM.CL_melbeVik_Boeschung.Create_BoeschungFromPoly(this, clPoly, clParamBoeschung, ref clPlanum, out clHilfsLinien))
            {
                if (clParamBoeschung.m_bPlotHilfslinien)
                    for (int i = 0; i < clHilfsLinien.Count; i++)
                        if (!clHilfsLinien[i].bUndef)
                            aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline3D(m_clVdDocument, clHilfsLinien[i].Pkt0, clHilfsLinien[i].Pkt1, clParamBoeschung.m_csLayer, clParamBoeschung.m_nFarbe);

                // Polylines with fewer than two vertices are not drawn, both here and for the
                // planum below.
                if (clParamBoeschung.m_bPlotPolygon && clPoly.Count > 1)
                    aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline3D(m_clVdDocument, clPoly, clParamBoeschung.m_csLayer, clParamBoeschung.m_nFarbe);

                if (clPlanum.Count > 1)
                    aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline3D(m_clVdDocument, clPlanum, clParamBoeschung.m_csLayer, clParamBoeschung.m_nFarbe);

                bReturn = true;
            }
            return bReturn;
        }

        #endregion
		
		#region Boeschung2Horizont 
        
        /// <summary>
        /// erstellt eine Böschung von der Polylinie bis zum Horizont
        /// </summary>
        public bool Create_BoeschungToHorizont(aldenor.GEO.PolyLine3D clPoly, aldenor.DGM.CL_melbeVik_BoeschParameter clParamBoeschung)
        {
            // Unlike the version that works from a polygon, the helper lines arrive as a polyline
            // whose point i pairs with planum point i. Each pair is drawn as a segment unless the
            // two points are identical in 3D, so clHilfsLinien needs at least as many points as
            // clPlanum. The layer stays empty unless m_csLayer has text.
            bool bRet = false;
            string layerInt = string.Empty;
            aldenor.GEO.PolyLine3D clPlanum = null;
            aldenor.GEO.PolyLine3D clHilfsLinien = null;

            if (aldenor.DGM.CL_melbeVik_Boeschung.Create_BoeschungToHorizont(clPoly, clParamBoeschung, ref clPlanum, ref clHilfsLinien))
            {
                if (clParamBoeschung.m_csLayer.Length > 0)
                    layerInt = clParamBoeschung.m_csLayer;

                // Hilfslinien zeichnen
                if (clParamBoeschung.m_bPlotHilfslinien && clPlanum.Count > 1)
                {
                    for (int i = 0; i < clPlanum.Count; i++)
                    {
                        if (!clPlanum[i].IDENT_3D(clHilfsLinien[i]))
                            aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline3D(m_clVdDocument, clHilfsLinien[i], clPlanum[i], layerInt, clParamBoeschung.m_nFarbe);
                    }
                }

                if (clParamBoeschung.m_bPlotPolygon && clPoly.Count > 1)
                    aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline3D(m_clVdDocument, clPoly, layerInt, clParamBoeschung.m_nFarbe);

                if (clPlanum.Count > 1)
                    aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline3D(m_clVdDocument, clPlanum, layerInt, clParamBoeschung.m_nFarbe);

                bRet = true;
            }
            return bRet;
        }
        
        #endregion	
		
		#endregion
		
		#region Beschriftung der Konturlinien

        /// <summary>
        /// Writes into Pkt the point at 2D distance dLaenge from Pkt1 towards Pkt2, with Z
        /// interpolated by the same factor. For example, Pkt1 (0,0,10), Pkt2 (3,4,20) and dLaenge
        /// 2.5 give a distance of 5 and a factor of 0.5, so Pkt is (1.5,2,15). Pkt1 and Pkt2 must
        /// differ in XY, otherwise the factor becomes infinite or NaN; a dLaenge larger than the
        /// distance extrapolates past Pkt2.
        /// </summary>
        internal void CutKante(aldenor.GEO.Point3D Pkt1, aldenor.GEO.Point3D Pkt2, aldenor.GEO.Point3D Pkt, double dLaenge)
        {
            double forf;
            double del1;

            forf = dLaenge / Pkt1.Distance2D(Pkt2);
            del1 = Pkt2.X - Pkt1.X;
            Pkt.X = Pkt1.X + del1 * forf;
            del1 = Pkt2.Y - Pkt1.Y;
            Pkt.Y = Pkt1.Y + del1 * forf;
            del1 = Pkt2.Z - Pkt1.Z;
            Pkt.Z = Pkt1.Z + del1 * forf;
        }

        /// <summary>
        /// Unterprogramm prüft, ob zwischen dem aktuellen Polygonpunkt ia und dem Polygonpunkt ie beschriftet
        /// werden kann. Falls nicht, wird der Parameter ie so gesetzt, daß die Funktion beim nächsten Aufruf ie
        /// weiterzählt. Falls eine Beschriftung möglich ist, wird der entsprechende Polygonabschnitt fuer eine 
        /// Textlaenge verkuerzt und ie gibt den Polygonpunkt an, der im aufrufenden Unterprogramm neu kopiert werden muss
        /// </summary>
        /// <param name="PolyPkt"> Pointer auf die Polygondaten</param>
        /// <param name="nPolyPkt"> Anzahl der Polygonpunkte </param>
        /// <param name="ia"> Rückruf oder Anfangs Polygonpunkt</param>
        /// <param name="ie"> Rückgabe oder Abgleich wohl Polygonpunkt</param>
        /// <param name="it"> Abgleich oder Test Polygonpunkt </param>
        /// <param name="bIstIsoAnfang"> gibt an, ob der aktuelle Punkt der Isoanfang ist </param>
        /// <param name="PktAnfang"> Polygonanfangspunkt </param>
        /// <param name="WeiterAbPkt"> hierab Polygon ist noch zu plotten </param>
        /// <param name="dTxtLaenge"> Textlaenge </param>
        /// <param name="dIsoStepText"> Abstand zwischen Konturlinienbeschriftung </param>
        /// <returns>true / false</returns>
        internal bool BeschriftungMoeglich(aldenor.GEO.Point3D[] PolyPkt, int nPolyPkt, int ia, ref int ie, ref int it, bool bIstIsoAnfang, aldenor.GEO.Point3D PktAnfang, aldenor.GEO.Point3D WeiterAbPkt, double dTxtLaenge, double dIsoStepText)
        {
            double dLaenge, dLaenge2, dDeltaHoehe, dDeltaRw;
            aldenor.GEO.Point3D tmpPkt1 = new aldenor.GEO.Point3D(), WS1 = new aldenor.GEO.Point3D(), WS2 = new aldenor.GEO.Point3D();
            aldenor.TG.CIRCLE_2D tmpCircle = new aldenor.TG.CIRCLE_2D();

            // For the first label the walk starts with 0.9 of the label spacing already counted,
            // so the first label sits about a tenth of the spacing after the start; with a spacing
            // of 100 that is about 10 units.
            if (bIstIsoAnfang)
            {
                dLaenge = dIsoStepText * 0.9;
            }
            else
            {
                // A segment longer than 50 label spacings gets no label. ie becomes the next
                // vertex, or nPolyPkt if that vertex is the last one, so the caller draws the
                // segment plainly and resumes from its end.
                if (PolyPkt[ia].Distance2D(PolyPkt[ia + 1]) / dIsoStepText > 50)
                {
                    ie = (ia + 2 < nPolyPkt) ? ia + 1 : nPolyPkt;
                    return (false);
                }

                dLaenge = 0;
            }

            // Adds up the 2D segment lengths from ia until the label spacing is reached; if the
            // points run out first, no label fits and ie is set to nPolyPkt.
            int i = ia + 1;
            for (; dLaenge < dIsoStepText; dLaenge += PolyPkt[i - 1].Distance2D(PolyPkt[i]), i++)
            {
                if (i >= nPolyPkt)		// nicht beschriftbar
                {
                    if (dLaenge <= dIsoStepText)
                    {
                        ie = nPolyPkt;
                        return (false);
                    }
                    break;
                }
            }
            // The last segment added runs from i-2 to i-1, so removing its length finds the point
            // at exactly the label spacing. For example, with spacing 100 and segments of 60 and
            // 70, the loop stops at 130 with ie = ia+1, the remainder is 40, and PktAnfang lands
            // 40 units along the second segment.
            ie = i - 2;

            dLaenge2 = PolyPkt[ie].Distance2D(PolyPkt[ie + 1]);
            dLaenge -= dLaenge2;

            dDeltaHoehe = dIsoStepText - dLaenge;
            CutKante(PolyPkt[ie], PolyPkt[ie + 1], PktAnfang, dDeltaHoehe);

            do
            {
                // Each try puts the candidate label start PktAnfang into PolyPkt[ie] for the
                // moment, keeping the original vertex in tmpPkt1; every exit restores it. It then
                // walks forward with it. dDeltaHoehe is reused here as the path length and
                // dDeltaRw as the straight distance from the label start.
                it = ie + 1;
                tmpPkt1.Set(PolyPkt[ie]);
                PolyPkt[ie].Set(PktAnfang);

                dDeltaHoehe = 0.0;
                while (true)
                {
                    dDeltaHoehe += PolyPkt[it - 1].Distance2D(PolyPkt[it]);
                    dDeltaRw = PolyPkt[ie].Distance2D(PolyPkt[it]);

                    // The label fits only when both the path length and the straight distance
                    // exceed the text length, so a tightly bent section does not count as enough
                    // room.
                    if ((dDeltaHoehe > dTxtLaenge) && (dDeltaRw > dTxtLaenge))
                    {
                        // If start and end lie on the same segment, the label end is cut along it.
                        // Otherwise a circle with radius equal to the text length around the start
                        // is intersected with segment it-1 to it, and its first hit, at the
                        // start's Z, becomes the end; CutKante is the fallback when nothing is
                        // hit.
                        if (ie == it - 1)
                        {
                            CutKante(PolyPkt[ie], PolyPkt[it], WeiterAbPkt, dTxtLaenge);
                        }
                        else
                        {
                            tmpCircle.rad = dTxtLaenge;
                            tmpCircle.cp.Set(PolyPkt[ie]);
                            int n;

                            if (aldenor.TG.CLgtcTG.intcircleln_ls(tmpCircle, PolyPkt[it - 1], PolyPkt[it], WS1, WS2, out n))
                            {
                                WeiterAbPkt.Set(WS1);
                                WeiterAbPkt.Z = PolyPkt[ie].Z;
                            }
                            else
                            {
                                CutKante(PolyPkt[ie], PolyPkt[it], WeiterAbPkt, dTxtLaenge);
                            }
                        }

                        // On success ie is the vertex before the label start, it is the first
                        // vertex after the label end, and PktAnfang and WeiterAbPkt hold the gap's
                        // two ends for the caller.
                        PolyPkt[ie].Set(tmpPkt1);
                        return true;
                    }

                    if (it == nPolyPkt - 1)		// Ende des Polygons
                    {
                        PolyPkt[ie].Set(tmpPkt1);
                        ie = nPolyPkt;
                        return false;
                    }

                    //	Test, ob Linien parallel sind
                    double rw_temp = aldenor.GEO.aldenorGeo.Richtungswinkel(PolyPkt[ie], PolyPkt[ie + 1]);
                    double rw_neu = aldenor.GEO.aldenorGeo.Richtungswinkel(PolyPkt[ie], PolyPkt[it + 1]);

                    if (Math.Abs(aldenor.GEO.aldenorGeo.DiffRichtungswinkel(rw_temp, rw_neu)) >= aldenor.DGM.CL_melbeVik_App.Defaults.IsoDiffWinkel)
                        break;

                    it++;
                }

                PolyPkt[ie].Set(tmpPkt1);
                ie++;
                PktAnfang.Set(PolyPkt[ie]);
            }
            while (ie < nPolyPkt);

            ie = nPolyPkt;
            return false;
        }
		
		#endregion
	
        #region ContourLines filled/unfilled

        /// <summary>
        /// Draws the segments currently in ContourLines for one height using the given style. The
        /// segments are chained into polylines, and each polyline is either drawn whole or cut into
        /// pieces with a height label in every gap. Returns true in every path shown.
        /// </summary>
        private bool DrawContourLinesAs(double dZaktuell, aldenor.DGM.CL_melbeVik_ContourStyle clContourStyle)
        {
            bool bBoSplineOpen = false;
            string csIsoText = "";
            double dIsoTextRad = 0d;
            // With Add_Z the polylines lie at the contour height; otherwise they lie at 0.
            double dIsoHoehe = clContourStyle.Add_Z ? dZaktuell : 0.0d;
            aldenor.GEO.Point3D[] PktSpline = null;

            if (ContourLines.Count < 1)
                return true;/* nichts gefunden bis jetzt - voellig in Ordnung */

            // The spline mode follows StepSpline. A negative value draws with spline flag 1, zero
            // asks the drawing layer for spline flag 4, and a positive value runs its own
            // interpolation before drawing a plain polyline.
            bBoSplineOpen = clContourStyle.DoSpline && clContourStyle.StepSpline < 0;

            if (clContourStyle.WithText)
            {
                // "F0" plus CountDezimal gives, for example, "F02", which .NET reads as two
                // decimals, so 123.4 becomes "123.40". The label length is TextHeight times
                // (characters + 1), so a height of 1 gives 7. DistanceText is raised to at least
                // twice that on the shared style object itself.
                csIsoText = dZaktuell.ToString("F0" + clContourStyle.CountDezimal);
                dIsoTextRad = clContourStyle.TextHeight * (csIsoText.Length + 1);

                if (dIsoTextRad * 2 >= clContourStyle.DistanceText)
                    clContourStyle.DistanceText = dIsoTextRad * 2;
            }

            // A single segment without text is drawn directly as one 2D line, and the chaining is
            // skipped.
            if ((ContourLines.Count == 1) && !clContourStyle.WithText)
            {
                aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline2D(m_clVdDocument, ContourLines[0].Pkt0, ContourLines[0].Pkt1, dIsoHoehe
                    , clContourStyle.LineWidth, clContourStyle.FullLayer, clContourStyle.Color.SysColor, DGM_XDKZ_ISO, m_csApplicationName, BaseName);

                aldenor.VDRAW.CL_aldenorVDRAW.LayerFreeze(clContourStyle.FullLayer, false, m_clVdDocument);

                return true;
            }

            int nPolyPkt = 0;
            int nAktPkt;
            int i = 0;

            // A chain grows while a segment's start equals the previous segment's end in 2D. For
            // example, segments A-B, B-C and D-E give the chain A,B,C (nPolyPkt 3) and then D,E.
            // This relies on connected segments being next to each other in ContourLines.
            do
            {
                nAktPkt = i;

                i++;
                if (i < ContourLines.Count)
                {
                    while (ContourLines[i].Pkt0.IDENT_2D(ContourLines[i - 1].Pkt1))
                    {
                        i++;

                        if (i == ContourLines.Count)
                            break;
                    }
                }

                nPolyPkt = i - nAktPkt + 1;

                PktSpline = new aldenor.GEO.Point3D[nPolyPkt];
                if (PktSpline == null)
                {
                    m_clVdDocument.Prompt(string.Format("\r\n" + aldenor.DGM_VD.Properties.dorvoVioRes.IDS_DGM_32223, dZaktuell));
                    m_clVdDocument.Prompt(null);
                }
                else
                {
                    PktSpline[0] = new aldenor.GEO.Point3D(ContourLines[nAktPkt].Pkt0);

                    for (int j = nAktPkt; j < i; j++)
                        PktSpline[j - nAktPkt + 1] = new aldenor.GEO.Point3D(ContourLines[j].Pkt1);

                    /* Spline-Funktion */
                    if (clContourStyle.DoSpline && clContourStyle.StepSpline > 0)
                    {
                        aldenor.GEO.CL_aldenorGeo_Spline clSpline = new aldenor.GEO.CL_aldenorGeo_Spline();
                        aldenor.GEO.Point3D[] PktSpline2 = null;
                        int nSplineAnzPkt = 0;
                        // The spline is treated as closed when the chain ends where it began in
                        // 2D. If Spline fails, the original vertices are kept.
                        bool bSchliess = PktSpline[0].IDENT_2D(PktSpline[nPolyPkt - 1]);
                        bool bNoZ = false;
                        int nInterpol = 2;
                        double dTension = 0.4;

                        if (clSpline.Spline(PktSpline, nPolyPkt, out PktSpline2, out nSplineAnzPkt,
                            bSchliess, clContourStyle.StepSpline, clContourStyle.SplineGewicht, bNoZ, nInterpol, dTension))
                        {
                            //umswitchen für Isolinien
                            PktSpline = null;
                            PktSpline = PktSpline2;
                            nPolyPkt = nSplineAnzPkt;

                            PktSpline2 = null;
                            nSplineAnzPkt = 0;
                        }
                    }

                    if (!clContourStyle.WithText)
                        if (clContourStyle.DoSpline && clContourStyle.StepSpline == 0)
                            aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline2D(m_clVdDocument, PktSpline, nPolyPkt, dIsoHoehe, (VectorDraw.Professional.Constants.VdConstSplineFlag)4/*Spline*/
                                , clContourStyle.LineWidth, clContourStyle.FullLayer, clContourStyle.Color.SysColor, DGM_XDKZ_ISO, m_csApplicationName, BaseName);
                        else
                            aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline2D(m_clVdDocument, PktSpline, nPolyPkt, dIsoHoehe, bBoSplineOpen ? (VectorDraw.Professional.Constants.VdConstSplineFlag)1 : (VectorDraw.Professional.Constants.VdConstSplineFlag)0
                                , clContourStyle.LineWidth, clContourStyle.FullLayer, clContourStyle.Color.SysColor, DGM_XDKZ_ISO, m_csApplicationName, BaseName);
                    else
                    {
                        // Labelling loop: BeschriftungMoeglich finds a gap, and the piece from ii
                        // up to the gap start WS2 is drawn. The text is placed midway between WS2
                        // and WS1, and drawing resumes from WS1. PktSpline is overwritten along
                        // the way, which is acceptable because it is thrown away after this chain.
                        aldenor.GEO.Point3D WS1 = new aldenor.GEO.Point3D(), savePkt = new aldenor.GEO.Point3D(), WS2 = new aldenor.GEO.Point3D();
                        int nStartBeschriftung = 0, nEndeBeschriftung = 0, ii = 0;
                        double dDeltaW;
                        bool Start = true;

                        do
                        {
                            if (BeschriftungMoeglich(PktSpline, nPolyPkt, ii, ref nEndeBeschriftung, ref nStartBeschriftung
                                    , Start, WS2, WS1, dIsoTextRad, clContourStyle.DistanceText))
                            {
                                Start = false; // nur einmal Anfangsmarkierung setzen

                                // The vertex after nEndeBeschriftung is replaced by the gap start
                                // for this one call and restored afterwards, so the piece of
                                // nEndeBeschriftung - ii + 2 points ends exactly at the label.
                                savePkt.Set(PktSpline[nEndeBeschriftung + 1]);
                                PktSpline[nEndeBeschriftung + 1].Set(WS2);
                                if (clContourStyle.DoSpline && clContourStyle.StepSpline == 0)
                                    aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline2D(m_clVdDocument, PktSpline, ii, nEndeBeschriftung - ii + 2, dIsoHoehe, (VectorDraw.Professional.Constants.VdConstSplineFlag)4/*Spline*/
                                        , clContourStyle.LineWidth, clContourStyle.FullLayer, clContourStyle.Color.SysColor, DGM_XDKZ_ISO, m_csApplicationName, BaseName);
                                else
                                    aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline2D(m_clVdDocument, PktSpline, ii, nEndeBeschriftung - ii + 2, dIsoHoehe, bBoSplineOpen ? (VectorDraw.Professional.Constants.VdConstSplineFlag)1 : (VectorDraw.Professional.Constants.VdConstSplineFlag)0
                                        , clContourStyle.LineWidth, clContourStyle.FullLayer, clContourStyle.Color.SysColor, DGM_XDKZ_ISO, m_csApplicationName, BaseName);

                                PktSpline[nEndeBeschriftung + 1].Set(savePkt);

                                // The text angle follows the direction from the gap start to the
                                // gap end.
                                dDeltaW = Math.Atan2(WS1.Y - WS2.Y, WS1.X - WS2.X);

                                savePkt.X = (WS1.X + WS2.X) * 0.5;
                                savePkt.Y = (WS1.Y + WS2.Y) * 0.5;
                                savePkt.Z = dIsoHoehe;
                                // Unless DrawIsoTextNorm is set, the angle is brought into [0, 2π)
                                // and turned by π when it points leftwards (above 90° up to 270°),
                                // so the text reads left to right. For example, 200° becomes 380°
                                // and then 20°.
                                if (!aldenor.DGM.CL_melbeVik_App.Defaults.DrawIsoTextNorm)
                                {
                                    while (dDeltaW < 0)
                                        dDeltaW += 2 * Math.PI;

                                    if ((dDeltaW > Math.PI / 2.0) && (dDeltaW <= (3.0 * Math.PI) / 2.0))
                                        dDeltaW += Math.PI;

                                    while (dDeltaW >= (2 * Math.PI))
                                        dDeltaW -= 2 * Math.PI;
                                }

                                aldenor.VDRAW.CL_aldenorVDRAW.CreateText(m_clVdDocument, savePkt, csIsoText, VectorDraw.Professional.Constants.VdConstVerJust.vdVjCenter, VectorDraw.Professional.Constants.VdConstHorJust.vdHjCenter
                                    , clContourStyle.TextHeight, dDeltaW, clContourStyle.FullLayer, clContourStyle.Color.SysColor, DGM_XDKZ_ISOTXT, m_csApplicationName, BaseName);

                                // nStartBeschriftung is the first vertex after the label end; the
                                // vertex before it is overwritten with the label end WS1 so that
                                // the next piece starts at the gap's far side.
                                ii = nStartBeschriftung - 1;
                                PktSpline[ii].Set(WS1);
                                nEndeBeschriftung = ii;
                            }
                            else
                            {
                                // With no label possible, the rest of the chain is drawn up to
                                // Math.Min(nEndeBeschriftung + 1, nPolyPkt). At the end of the
                                // chain that is the last point; for an overlong segment it is just
                                // that segment, and labelling resumes at its end.
                                if (clContourStyle.DoSpline && clContourStyle.StepSpline == 0)
                                    aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline2D(m_clVdDocument, PktSpline, ii, Math.Min(nEndeBeschriftung + 1, nPolyPkt) - ii, dIsoHoehe, (VectorDraw.Professional.Constants.VdConstSplineFlag)4/*Spline*/
                                        , clContourStyle.LineWidth, clContourStyle.FullLayer, clContourStyle.Color.SysColor, DGM_XDKZ_ISO, m_csApplicationName, BaseName);
                                else
                                    aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline2D(m_clVdDocument, PktSpline, ii, Math.Min(nEndeBeschriftung + 1, nPolyPkt) - ii, dIsoHoehe, bBoSplineOpen ? (VectorDraw.Professional.Constants.VdConstSplineFlag)1 : (VectorDraw.Professional.Constants.VdConstSplineFlag)0
                                        , clContourStyle.LineWidth, clContourStyle.FullLayer, clContourStyle.Color.SysColor, DGM_XDKZ_ISO, m_csApplicationName, BaseName);

                                ii = nEndeBeschriftung;
                            }
                        }
                        while (nEndeBeschriftung < nPolyPkt);
                    }

                    PktSpline = null;
                    nPolyPkt = 0;
                }
            }
            while (i < ContourLines.Count);
            aldenor.VDRAW.CL_aldenorVDRAW.LayerFreeze(clContourStyle.FullLayer, false, m_clVdDocument);
            return true;
        }

        /// <summary>
        /// Chains the ContourLines segments the same way as DrawContourLinesAs, but draws every
        /// chain plainly on the given layer and colour, with no style, spline or text.
        /// </summary>
        internal bool DrawContourLines(string csLayer, System.Drawing.Color clColor)
        {
            if (ContourLines.Count < 1)
                return true;/* nichts gefunden bis jetzt - voellig in Ordnung */

            int nAktPkt;
            int i = 0;
            List<aldenor.GEO.Point3D> PktSpline = new List<aldenor.GEO.Point3D>();

            do
            {
                PktSpline.Clear();

                nAktPkt = i;

                i++;
                if (i < ContourLines.Count)
                {
                    while (ContourLines[i].Pkt0.IDENT_2D(ContourLines[i - 1].Pkt1))
                    {
                        i++;

                        if (i == ContourLines.Count)
                            break;
                    }
                }

                PktSpline.Add(new aldenor.GEO.Point3D(ContourLines[nAktPkt].Pkt0));

                for (int j = nAktPkt; j < i; j++)
                    PktSpline.Add(new aldenor.GEO.Point3D(ContourLines[j].Pkt1));

                aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline2D(m_clVdDocument, PktSpline, 0, 0, csLayer, clColor, null);
            }
            while (i < ContourLines.Count);

            return true;
        }

        /// <summary>
        /// Zeichnen der Konturlinien
        /// </summary>
        /// <param name="dZaktuell">Konturwert</param>
        /// <param name="clContourStyles">für Linienstile, Breiten, Farben</param>
        /// <returns></returns>
        internal bool DrawContourLines(double dZaktuell, aldenor.DGM.CL_melbeVik_Contours clContourStyles)
        {
            // A missing style set, no segments or no style for this height are all treated as
            // nothing to draw, and true is returned.
            if (null == clContourStyles)
                return true;

            if (ContourLines.Count < 1)
                return true;/* nichts gefunden bis jetzt - voellig in Ordnung */

            aldenor.DGM.CL_melbeVik_ContourStyle clContourStyle = clContourStyles.GetStyle(dZaktuell);
            if (null == clContourStyle)
                return true;

            // ColorIndex is derived again from Argb on every call, before the style is handed on
            // for drawing.
            clContourStyle.Color.ColorIndex = (short)aldenor.VDRAW.CL_aldenorVDRAW.ColorArgbToIndex(m_clVdDocument, clContourStyle.Color.Argb);

            return DrawContourLinesAs(dZaktuell, clContourStyle);
        }

        #region CreateContourLines

        /// <summary>
        /// erstellt die Konturlinien
        /// </summary>
        public void CreateContourLines()
        {
            // FullLayer must be set first, and styles whose Argb is -1 receive it from their
            // ColorIndex, because both are read while drawing.
            Prepare_ContourLayerName();

            for (int i = 0; i < Application.Contours.Count; i++)
                if (Application.Contours[i].Color.Argb == -1)
                    Application.Contours[i].Color.Argb = aldenor.VDRAW.CL_aldenorVDRAW.ColorIndexToArgb(m_clVdDocument, Application.Contours[i].Color.ColorIndex);

            switch (Application.Contours.ContourDefinitionType)
            {
                case aldenor.DGM.E_ContourDefType.MinMaxColorSteps:
                    // Heights are stepped from MinContour up to and including MaxContour and
                    // rounded to 6 decimals, so repeated sums such as 100.1 + 0.1 do not drift
                    // past the maximum; Step must be positive or the loop never ends.
                    for (double dZaktuell = Application.Contours.MinContour; dZaktuell <= Application.Contours.MaxContour; dZaktuell = Math.Round(dZaktuell + Application.Contours.Step,6))
                    {
                        IsolinienBerechnen(dZaktuell);

                        if (ContourLines.Count == 0)
                            continue;

                        if (!DrawContourLines(dZaktuell, Application.Contours))
                            break;
                    }
                    break;

                // Here each style's Step holds a contour height. A failed draw in the outer loop
                // ends the whole loop.
                case aldenor.DGM.E_ContourDefType.FullIndividualValues:
                case aldenor.DGM.E_ContourDefType.IndividualValues:
                    for (int i = 0; i < Application.Contours.Count; i++)
                    {
                        double dZaktuell = Application.Contours[i].Step; // hier zeigt .Step den Konturwert an

                        IsolinienBerechnen(dZaktuell);

                        if (ContourLines.Count > 0)
                            if (!DrawContourLines(dZaktuell, Application.Contours))
                                break;

                        // In IndividualValues, extra contours are stepped by Step2 from one
                        // entry's height up to, but not including, the next entry's height. For
                        // example, entries 100 (Step2 0.5) and 102 give 100, 100.5, 101, 101.5,
                        // and then 102 from the next entry.
                        if (Application.Contours.ContourDefinitionType != aldenor.DGM.E_ContourDefType.FullIndividualValues)
                            if (i != Application.Contours.Count - 1)
                            {
                                dZaktuell = Math.Round(dZaktuell + Application.Contours[i].Step2,6);
                                for (; dZaktuell < Application.Contours[i + 1].Step; dZaktuell = Math.Round(dZaktuell + Application.Contours[i].Step2, 6))
                                {
                                    IsolinienBerechnen(dZaktuell);

                                    if (ContourLines.Count == 0)
                                        continue;

                                    if (!DrawContourLines(dZaktuell, Application.Contours))
                                        break;
                                }
                            }
                    }
                    break;
            }
        }

        #endregion

        #region CreateFilledContourLines

        /// <summary>
        /// erstellt die gefüllten Konturlinien
        /// </summary>
        public void CreateFilledContourLines()
        {
            // Works like the line version, but levels run from MaxContour down to MinContour. Each
            // level's polygons from GetContourLines are drawn as solid-filled 2D polylines at the
            // level height, and levels without segments or without a style are skipped.
            Prepare_ContourLayerName();

            for (int i = 0; i < Application.Contours.Count; i++)
                if (Application.Contours[i].Color.Argb == -1)
                    Application.Contours[i].Color.Argb = aldenor.VDRAW.CL_aldenorVDRAW.ColorIndexToArgb(m_clVdDocument, Application.Contours[i].Color.ColorIndex);

            for (double dZaktuell = Application.Contours.MaxContour; dZaktuell >= Application.Contours.MinContour; dZaktuell = Math.Round(dZaktuell - Application.Contours.Step, 6))
            {
                IsolinienBerechnen(dZaktuell);

                if (ContourLines.Count == 0)
                    continue;

                aldenor.DGM.CL_melbeVik_ContourStyle clContourStyle = Application.Contours.GetStyle(dZaktuell);
                if (null == clContourStyle)
                    continue;

                List<aldenor.GEO.PolyLine3D> PktLine = GetContourLines(dZaktuell, false, 10.0);
                for (int i = 0; i < PktLine.Count; i++)
                {
                    // Each filled polyline gets its own XData entry carrying the application name,
                    // BaseName and the ISO marker.
                    aldenor.VDRAW.CL_aldenorXData xdItem = new aldenor.VDRAW.CL_aldenorXData(m_csApplicationName, BaseName, aldenor.DGM_VD.CL_dorvoVioRAW.DGM_XDKZ_ISO);
                    aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline2D(m_clVdDocument, PktLine[i], dZaktuell, (VectorDraw.Professional.Constants.VdConstSplineFlag)2, true, VectorDraw.Professional.Constants.VdConstFill.vdFCSolid
                        , clContourStyle.LineWidth, clContourStyle.FullLayer, clContourStyle.Color.SysColor, xdItem);
                }
            }
        }

        #endregion

        /// <summary>
        /// The prefix is either the application's standard ISO prefix or the contour set's own
        /// prefix, combined with BaseName; each style's FullLayer then appends its LayerExtension
        /// to it.
        /// </summary>
        internal void Prepare_ContourLayerName()
        {
            string csPraefixLayerISO;

            if (Application.Contours.UseStdLayerPraefix)
                csPraefixLayerISO = aldenor.VDRAW.CL_aldenorVDRAW.CreateLayerName(Application.PraefixLayerISO, BaseName);
            else
                csPraefixLayerISO = aldenor.VDRAW.CL_aldenorVDRAW.CreateLayerName(Application.Contours.LayerPraefix, BaseName);

            for (int i = 0; i < Application.Contours.Count; i++)
                Application.Contours[i].FullLayer = aldenor.VDRAW.CL_aldenorVDRAW.CreateLayerName(csPraefixLayerISO, Application.Contours[i].LayerExtension);
        }

        /// <summary>
        /// Returns None when there are no styles, and otherwise Yes if the layer of at least one
        /// style already exists in the document, No if none does; each style's DelLayer records
        /// whether its own layer exists.
        /// </summary>
        public DialogResult Prepare_DelIsoLayer()
        {
            if (Application.Contours.Count == 0)
                return DialogResult.None;

            bool bDelete = false;

            Prepare_ContourLayerName();

            for (int i = 0; i < Application.Contours.Count; i++)
            {
                Application.Contours[i].DelLayer = aldenor.VDRAW.CL_aldenorVDRAW.LayerExist(Application.Contours[i].FullLayer, m_clVdDocument);
                if (Application.Contours[i].DelLayer)
                    bDelete = true;
            }

            return (!bDelete) ? DialogResult.No : DialogResult.Yes;
        }

        #endregion
    }
}
