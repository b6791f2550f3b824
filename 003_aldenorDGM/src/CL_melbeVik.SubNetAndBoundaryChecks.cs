using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using aldenor.GEO;
using aldenor.TG;
using aldenor.DGM.Properties;

using PdfSharpCore.Drawing;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.Rendering;


namespace aldenor.DGM {
    public partial class CL_melbeVik {

        /// <summary>
        /// Bestimmung des Dreiecks, in welchem der vom Punkt »p« ausgehende Flieﬂ‰quipotential-Streifen zum Punkt »p2« (A_3-Punkt im Dreieck) numerisch verlaufen kann. 
        /// Das gesuchte Dreieck ist entweder das eine oder das andere.
        /// </summary>
        /// <param name="lAktPunkt">Punktindex des Punktes »p«.</param>
        /// <param name="lAktKante">Kantenindex.</param>
        /// <param name="clKoord">Koordinaten des Punktes »p2«.</param>
        /// <returns>Dreieck oder null</returns>
        public CL_melbeVik_TRIANG InWelcheRichtung(int lAktPunkt, int lAktKante, Point3D clKoord) {
            int lRet1, lRet2;
            CL_melbeVik_TRIANG clTriag1, clTriag2;
            int lIndPkt, lIndKante;
            Point3D clKoord_1 = new Point3D();
            Point3D clKoord_2 = new Point3D();
            double dLAB_1, dLAB_2;

            // An edge with only one triangle is a border edge, so there is nothing to choose
            // between.
            if (m_clPunkte[lAktPunkt].m_clKanten[lAktKante].m_clTriag2 == null) { // dann kann nur das A_1-B_1-Dreieck als das gesuchte in Frage kommen                          
                return (m_clPunkte[lAktPunkt].m_clKanten[lAktKante].m_clTriag1);
            }

            clTriag1 = m_clPunkte[lAktPunkt].m_clKanten[lAktKante].m_clTriag1;
            clTriag2 = m_clPunkte[lAktPunkt].m_clKanten[lAktKante].m_clTriag2;

            lIndPkt = lAktPunkt;
            lIndKante = m_clPunkte[lAktPunkt].m_clKanten[lAktKante].m_lIndPkt2;

            // Traces from clKoord through each adjacent triangle. The end point is written into
            // clKoord_1 or clKoord_2 and is used below for the identity test and the slope.
            lRet1 = FliessrichtungPkt(clKoord, clKoord_1, ref clTriag1, ref lIndPkt, ref lIndKante);

            // The point and edge indices are passed by ref and changed by the first trace, so they
            // must be reset before tracing through the second triangle.
            lIndPkt = lAktPunkt;
            lIndKante = m_clPunkte[lAktPunkt].m_clKanten[lAktKante].m_lIndPkt2;

            lRet2 = FliessrichtungPkt(clKoord, clKoord_2, ref clTriag2, ref lIndPkt, ref lIndKante);

            if (lRet1 == 0 && lRet2 == 0) { //kein Dreieck gefunden
                return (null);
            }

            // If the first trace ends on p2 itself, or finds nothing, it cannot carry the flow
            // line, so the second triangle is the only candidate, and only if its trace succeeded.
            if (clKoord.IDENT_3D(clKoord_1) || lRet1 == 0) { // dann kann nur das A_2-B_2-Dreieck als das gesuchte in Frage kommen                                  
                if (lRet2 == 0) {
                    return (null);
                }
                return (m_clPunkte[lAktPunkt].m_clKanten[lAktKante].m_clTriag2);
            }

            if (clKoord.IDENT_3D(clKoord_2) || lRet2 == 0) { // dann kann nur das A_1-B_1-Dreieck als das gesuchte in Frage kommen                                        
                if (lRet1 == 0) {
                    return (null);
                }
                return (m_clPunkte[lAktPunkt].m_clKanten[lAktKante].m_clTriag1);
            }

            // A return code of 1 on one side together with 2 on the other decides the triangle
            // without comparing slopes. This step only runs once both codes are nonzero and
            // neither end point coincides with clKoord.
            if (lRet1 == 1 && lRet2 == 2) { // dann kann nur das A_1-B_1-Dreieck als das gesuchte in Frage kommen                         
                return (m_clPunkte[lAktPunkt].m_clKanten[lAktKante].m_clTriag1);
            }

            if (lRet1 == 2 && lRet2 == 1) { // dann kann nur das A_2-B_2-Dreieck als das gesuchte in Frage kommen                      
                return (m_clPunkte[lAktPunkt].m_clKanten[lAktKante].m_clTriag2);
            }

            // These distances are nonzero here, because an end point identical to clKoord has
            // already returned above.
            dLAB_1 = CLgtcTG.distance(clKoord, clKoord_1);
            dLAB_2 = CLgtcTG.distance(clKoord, clKoord_2);

            // Chooses the triangle whose path falls more steeply from p2, with the slope being the
            // height drop divided by the distance. Example: if clKoord.Z is 10, clKoord_1.Z is 8
            // and dLAB_1 is 4, that gives 0.5. If clKoord_2.Z is 9 and dLAB_2 is 4, that gives
            // 0.25, so triangle 1 wins. A tie also goes to triangle 1.
            if (((clKoord.Z - clKoord_1.Z) / dLAB_1) >= ((clKoord.Z - clKoord_2.Z) / dLAB_2)) {
                return (m_clPunkte[lAktPunkt].m_clKanten[lAktKante].m_clTriag1);
            }

            return (m_clPunkte[lAktPunkt].m_clKanten[lAktKante].m_clTriag2);     // dann ist Dreieck »A_2-B_2« das richtige
        }

        /// <summary>
        /// Copies one original point into the sub-model at most once. vPktIndex maps an original
        /// index to a sub-model index, and -1 means not yet copied. The copy starts with no edges,
        /// which are rebuilt later from the originals.
        /// </summary>
        private CL_melbeVik_Punkt AddPointToSubNet(CL_melbeVik clSubNetDgm, CL_melbeVik_Punkt clCurrentPnt, int nCurrentIndex, int[] vPktIndex) {
            // INPUT:
            // clCurrentPnt, CL_melbeVik_Punkt-object ; nCurrentIndex ; vPktIndex, array of integer
            if (vPktIndex[nCurrentIndex] >= 0) { // Punkt ist schon im Subnet
                return clSubNetDgm.m_clPunkte[vPktIndex[nCurrentIndex]];
            }

            CL_melbeVik_Punkt clSubPnt = new CL_melbeVik_Punkt();

            clSubPnt.m_lID = clCurrentPnt.m_lID;
            clSubPnt.m_csPunktNr = clCurrentPnt.PunktNr;
            clSubPnt.m_dKoord = new Point3D(clCurrentPnt.m_dKoord);
            clSubPnt.m_dAttribut = clCurrentPnt.m_dAttribut;
            clSubPnt.m_bBeruecksichtigen = clCurrentPnt.m_bBeruecksichtigen;

            clSubPnt.m_lIndexIdent = -1; // not used
            clSubPnt.m_dAbstand = 0; // not used
            clSubPnt.m_clKanten = new CL_melbeVik_Kanten();
            clSubPnt.m_bTempIgnore = false;

            clSubNetDgm.m_clPunkte.Add(clSubPnt);

            // The new point was appended, so its sub-model index is the last position in the list.
            vPktIndex[nCurrentIndex] = clSubNetDgm.m_clPunkte.Count - 1;
            return clSubPnt;
        }


        /// <summary>
        /// Ziel ist es, die »AddPointToSubNet«-Funktion, die im Module "application.cs" enthalten ist, im Modul "DGM.cs" zu kapseln.
        /// </summary>
        /// <param name="clSubNetDgm">DGM-Datenmodell des zu erstellenden Teilnetzes in Bezug auf Koordinaten. </param>
        /// <param name="clPktMin">Koordinatenobjekt der linken unteren Ecke der Punktwolke.</param>
        /// <param name="clPktMax">Koordinatenobjekt der rechten oberen Ecke der Punktwolke.</param>
        /// <returns>true = success;  false = failed;  </returns>
        public bool iCreateSubNet(CL_melbeVik clSubNetDgm, Point3D clPktMin, Point3D clPktMax) {

            //INPUT
            // clPktMin Point3D ; Indicating min. x-/ und y-value of observed point cloud
            // clPktMax Point3D ; Indicating max. x-/ und y-value of observed point cloud
            // clSubNetDgm ; Object of the application (TGM-main) class, the subnet is created in.

            //Speicher für Hilfsarrays allokieren!
            int[] vPktIndex = new int[m_clPunkte.Count];	/* Feld der Originalindizes der Punkte */
            // Reverse map from a sub-model index back to the original index. Its size is the
            // original point count, which is an upper bound for the sub-model.
            int[] vRevPktIndex = new int[m_clPunkte.Count]; /* Feld der Anordnung der Indizes im 
															       Subnetz */


            CL_melbeVik_Punkt currentPnt, newSubPnt;
            int j, k, idx;
            CL_melbeVik_Kante newEdge, currentEdge;
            int lEcke1, lEcke2, lEcke3; // Pointindex of each triangle for subnetting 
            CL_melbeVik_TRIANG triangle; // triangles of the subnet for building


            /* Felder initialisieren: */
            for (int i = 0; i < m_clPunkte.Count; i++) {
                vPktIndex[i] = -1;
                vRevPktIndex[i] = -1;
            }

            /*----------- Punkte kopieren ----------*/
            for (j = 0; j < m_clPunkte.Count; j++) {
                currentPnt = m_clPunkte[j];
                if (currentPnt.Koordinaten.X >= clPktMin.X  /* Die Punkterstellung des neuen Punktes kommt bei diesem Punkt */
                    && currentPnt.Koordinaten.X <= clPktMax.X  /* innerhalb der Koordinatengrenzen */
                    && currentPnt.Koordinaten.Y >= clPktMin.Y
                    && currentPnt.Koordinaten.Y <= clPktMax.Y) {

                    newSubPnt = AddPointToSubNet(clSubNetDgm, currentPnt, j, vPktIndex);/*-- Punktfunktion zur Berechnung des zu erstellenden Punktes in Abhängigkeit des Boundingrects --*/
                    idx = vPktIndex[j];
                    vRevPktIndex[idx] = j;

                    /* Kanten der Punkte im Boundingrect kopieren */
                    for (k = 0; k < currentPnt.m_clKanten.Count; k++) {
                        currentEdge = currentPnt.m_clKanten[k];
                        idx = vPktIndex[currentEdge.IndexPkt2]; //indx = index point 2

                        if (idx < 0) { /* Dann muss der Punkt auch mitkopiert werden */
                            newSubPnt = AddPointToSubNet(clSubNetDgm, m_clPunkte[currentEdge.IndexPkt2], currentEdge.IndexPkt2, vPktIndex);
                            idx = vPktIndex[currentEdge.IndexPkt2];
                            vRevPktIndex[idx] = currentEdge.IndexPkt2;
                        }
                    }
                }
            } //Ende: BoundingRect-Abfrage


            /*-------! Jetzt Kanten kopieren: ---------*/
            for (j = 0; j < clSubNetDgm.m_clPunkte.Count; j++) {
                try {
                    k = vRevPktIndex[j];

                    currentPnt = m_clPunkte[k];

                    for (int i = 0; i < currentPnt.m_clKanten.Count; i++) {
                        try {
                            currentEdge = currentPnt.m_clKanten[i];
                            idx = vPktIndex[currentEdge.IndexPkt2];

                            if (idx < 0)
                                continue;    /* Zu diesem Teilnetz gehˆrt diese Kante nicht */

                            newSubPnt = clSubNetDgm.m_clPunkte[j];

                            // Each new edge is stored at the lower of the two sub-model indices
                            // and points to the higher one. This keeps the convention that
                            // m_lIndPkt2 is greater than the owning point's index.
                            if (idx < j) {
                                newSubPnt = clSubNetDgm.m_clPunkte[idx];
                                idx = j;
                            }

                            newEdge = new CL_melbeVik_Kante();
                            newEdge.m_lIndPkt2 = idx;  //Punktindez des Endpunkts der Kante
                            newEdge.m_eBruchkante = currentEdge.m_eBruchkante;

                            //Erstellen -->> m_clDreieck1

                            if (currentEdge.m_clTriag1 != null) {
                                lEcke1 = vPktIndex[currentEdge.m_clTriag1.m_lIndPkt1];
                                lEcke2 = vPktIndex[currentEdge.m_clTriag1.m_lIndPkt2];
                                lEcke3 = vPktIndex[currentEdge.m_clTriag1.m_lIndPkt3];

                                // A triangle is copied only if all three corners are in the
                                // sub-model. Because it is created anew for every edge that
                                // references it, one original triangle can be added to m_clDreieck
                                // more than once.
                                if (lEcke1 >= 0 && lEcke2 >= 0 && lEcke3 >= 0) {
                                    triangle = new CL_melbeVik_TRIANG(lEcke1, lEcke2, lEcke3);
                                    newEdge.m_clTriag1 = triangle; //m_clTriag1 Dreieck der Liste der... an Kante
                                    clSubNetDgm.m_clDreieck.Add(triangle);
                                }
                            }

                            if (currentEdge.m_clTriag2 != null) {
                                lEcke1 = vPktIndex[currentEdge.m_clTriag2.m_lIndPkt1];
                                lEcke2 = vPktIndex[currentEdge.m_clTriag2.m_lIndPkt2];
                                lEcke3 = vPktIndex[currentEdge.m_clTriag2.m_lIndPkt3];

                                if (lEcke1 >= 0 && lEcke2 >= 0 && lEcke3 >= 0) {
                                    triangle = new CL_melbeVik_TRIANG(lEcke1, lEcke2, lEcke3);

                                    // If the first triangle was dropped, the second takes its
                                    // slot, so that m_clTriag1 is always the one that is set.
                                    if (newEdge.m_clTriag1 == null) {
                                        newEdge.m_clTriag1 = triangle;
                                    }
                                    else {
                                        newEdge.m_clTriag2 = triangle;
                                    }
                                    clSubNetDgm.m_clDreieck.Add(triangle);
                                }
                            }
                            newEdge.m_bTempIgnore = false;

                            // An edge without any remaining triangle is left out of the sub-model.
                            if (newEdge.m_clTriag1 != null) {
                                newSubPnt.Kanten.Add(newEdge);
                            }
                        } // ];-) Ende inner for-loop
                        catch (Exception) {
                        }
                    }
                } // ];-) Ende outer for-loop
                catch (Exception) {
                }
            }
            return true;
        }


        /// <summary>
        /// Ziel ist es, die »CreateSubNet«-Funktion, die im Module "application.cs" enthalten ist, im Modul "DGM.cs" zu kapseln.
        /// </summary>
        /// <param name="clPktMin">Koordinatenobjekt der linken unteren Ecke der Punktwolke.</param>
        /// <param name="clPktMax">Koordinatenobjekt der rechten oberen Ecke der Punktwolke.</param>
        /// <returns>new TGM-Module (subnet) or else null</returns>
        public CL_melbeVik CreateSubNet(Point3D clPktMin, Point3D clPktMax) {
            //INPUT
            // clPktMin Point3D ; Indicating min. x-/ und y-value of observed point cloud
            // clPktMax Point3D ; Indicating max. x-/ und y-value of observed point cloud

            //! Erstelle neuer Teilnetz-DGM-Datenmodell mit Referenz
            CL_melbeVik clSubNetDgm;

            clSubNetDgm = new CL_melbeVik(m_clApp, m_FktCheckUserBreak);
            if (!iCreateSubNet(clSubNetDgm, clPktMin, clPktMax)) {
                return null;
            }

            return clSubNetDgm; //Punktwolke hat in den angegebenen Grenzen Punkte gefunden, wird zur˙ck gegeben
        }

        //###################################################################################
        #region --> private Funktionen
        //-----------------------------------------------------------------------------------
        private link_list_hdr CreateTGPoly2D(CL_melbeVik_POLYGON clPolygon) {
            link_list_hdr LLHDRpoly2D = new link_list_hdr();

            if (LLHDRpoly2D == null) {
                return (null);
            }

            clPolygon.CheckUpClosed();

            int lPtInd = clPolygon[1];
            double dXMin;

            dXMin = m_clPunkte[lPtInd].m_dKoord.X;
            for (int i = 2; i < clPolygon.Count; i++) {
                lPtInd = clPolygon[i];
                dXMin = Math.Min(dXMin, m_clPunkte[lPtInd].m_dKoord.X);
            }

            int li1 = 1; // Index des ersten Elements mit minimalem X-Wert

            int lPktInd1 = clPolygon[1];
            int lPktIndex = clPolygon[clPolygon.Count - 1];

            // When the run of minimum X wraps around the closing point, the start is moved to the
            // first vertex with a different X.
            if (m_clPunkte[lPktInd1].m_dKoord.X == dXMin && m_clPunkte[lPktIndex].m_dKoord.X == dXMin) {
                for (int i = 2; i < clPolygon.Count; i++) {
                    li1 = i;
                    lPktInd1 = clPolygon[i];
                    if (m_clPunkte[lPktInd1].m_dKoord.X != dXMin) break;
                }
            }

            if (li1 == clPolygon.Count - 1)
                return null;

            int lNr = 0;
            for (int i = li1; i < clPolygon.Count; i++) {
                lPtInd = clPolygon[i];
                lNr++;
                POLY_2D poly2d = new POLY_2D(m_clPunkte[lPtInd].m_dKoord.X, m_clPunkte[lPtInd].m_dKoord.Y, lNr);
                if (poly2d == null || !LLHDRpoly2D.ll_add_list_item(link_loc.TG_TAIL, poly2d, eTG_ObjType.POLYPNT_2D)) {
                    DeleteTGPoly2D(LLHDRpoly2D);
                    return null;
                }
            }

            // Appends the skipped leading vertices after the rest, which rotates the ring. The
            // running numbers stay consecutive.
            if (li1 > 1L) {
                for (int i = 1; i < li1; i++) {
                    lPtInd = clPolygon[i];
                    lNr++;
                    var poly2d = new POLY_2D(m_clPunkte[lPtInd].m_dKoord.X, m_clPunkte[lPtInd].m_dKoord.Y, lNr);
                    if (poly2d == null || !LLHDRpoly2D.ll_add_list_item(link_loc.TG_TAIL, poly2d, eTG_ObjType.POLYPNT_2D)) {
                        DeleteTGPoly2D(LLHDRpoly2D);
                        return null;
                    }
                }
            }

            CLgtcTG.tg_orderpolygon(2, LLHDRpoly2D);

            return LLHDRpoly2D;
        }

        /// <summary>
        /// Löscht ein mit CreateTGPoly2D erzeugtes Polygon
        /// </summary>
        /// <param name="LLHDRpoly2D">2D-Polygon</param>
        internal void DeleteTGPoly2D(link_list_hdr LLHDRpoly2D) {
            CLgtcTG.tg_purge_polygon(LLHDRpoly2D);
        }

        /// <summary>
        /// If the point lies on a segment of the polygon, its index is inserted into the polygon
        /// after that segment's start vertex. A warning is reported and the breakline or boundary
        /// modified flag is set. The result is false only if the insertion throws. Null polygons
        /// and polygons with fewer than two points are accepted unchanged.
        /// </summary>
        internal bool UpdatePolyFallsPunktAufPoly(int lIndPkt, CL_melbeVik_POLYGON clDGMPolygon) {
            //Der Punkt sitzt direkt auf der geänderten Bruchkante; also ist das Polygon damit zu ändern!

            if (clDGMPolygon == null) {
                return true;  //nichts zu tun
            }

            if (clDGMPolygon.Count < 2) {
                return true;  //nichts zu tun
            }

            //Schneller Test
            if (m_clPunkte[lIndPkt].m_dKoord.X < clDGMPolygon.m_dXmin ||
                m_clPunkte[lIndPkt].m_dKoord.X > clDGMPolygon.m_dXmax ||
                m_clPunkte[lIndPkt].m_dKoord.Y < clDGMPolygon.m_dYmin ||
                m_clPunkte[lIndPkt].m_dKoord.Y > clDGMPolygon.m_dYmax) {

                return true;
            }

            //Genauer für jede Kante des Polyzuges

            LINE_2D l2 = new LINE_2D();
            Point3D point = new Point3D(m_clPunkte[lIndPkt].m_dKoord.X,
                                     m_clPunkte[lIndPkt].m_dKoord.Y,
                                     0);

            for (int j = 0; j < clDGMPolygon.Count - 1; j++) {

                int lInd1 = clDGMPolygon[(int)j];         //Punktindex 1 dieses Polygons
                int lInd2 = clDGMPolygon[(int)(j + 1)];   //Punktindex 2 dieses Polygons

                //Schneller Test
                if (m_clPunkte[lIndPkt].m_dKoord.X < Math.Min(m_clPunkte[lInd1].m_dKoord.X, m_clPunkte[lInd2].m_dKoord.X) ||
                   m_clPunkte[lIndPkt].m_dKoord.X > Math.Max(m_clPunkte[lInd1].m_dKoord.X, m_clPunkte[lInd2].m_dKoord.X) ||
                   m_clPunkte[lIndPkt].m_dKoord.Y < Math.Min(m_clPunkte[lInd1].m_dKoord.Y, m_clPunkte[lInd2].m_dKoord.Y) ||
                   m_clPunkte[lIndPkt].m_dKoord.Y > Math.Max(m_clPunkte[lInd1].m_dKoord.Y, m_clPunkte[lInd2].m_dKoord.Y)) {

                    continue;
                }

                l2.Set(m_clPunkte[lInd1].m_dKoord.X, m_clPunkte[lInd1].m_dKoord.Y,
                        m_clPunkte[lInd2].m_dKoord.X, m_clPunkte[lInd2].m_dKoord.Y);

                // The on-line test is made in both directions of the segment, and either one
                // counts.
                bool bIsOn = CLgtcTG.pointonline(l2, point);

                l2.Set(m_clPunkte[lInd2].m_dKoord.X, m_clPunkte[lInd2].m_dKoord.Y,
                     m_clPunkte[lInd1].m_dKoord.X, m_clPunkte[lInd1].m_dKoord.Y);

                if (bIsOn | CLgtcTG.pointonline(l2, point)) {

                    string s;
                    s = m_clPunkte[lIndPkt].m_csPunktNr + " (" + m_clPunkte[lInd1].m_csPunktNr + "/" + m_clPunkte[lInd2].m_csPunktNr + ")";

                    ErrorMessage(34051, aldenor.DGM.Properties.melbeVikRes.IDS_DGMLIB_34051, DGM_ErrorLevel.DGM_WARNING, s);
                    try {
                        clDGMPolygon.InsertAfter(j, lIndPkt);
                    }
                    catch {
                        ErrorMessage(34044, aldenor.DGM.Properties.melbeVikRes.IDS_DGMLIB_34044, DGM_ErrorLevel.DGM_FATAL_ERROR, null);
                        return false;
                    }

                    if (clDGMPolygon.m_eTyp == E_melbeVik_Poly.BRUCHKANTE) { //Bruchkantenarray
                        m_bBRK_modified = true;
                    }
                    else { //Randarray
                        m_bRND_modified = true;
                    }

                    // The inserted point now sits at j+1. Skipping it makes the next test start at
                    // the segment from the inserted point onward, so the same point is not matched
                    // again against its own new segments.
                    j++; //do not go back when Pkt is inserted
                }
            }


            return true;
        }

        /// <summary>
        /// Adds every active point that lies on the boundary or on a breakline, but is not yet a
        /// vertex, to that polygon. It stops on the first insertion failure.
        /// </summary>
        internal bool CheckPunkteOnBrk() {
            //Alle Punkte, die auf einer Bruchkante sitzen, zum Polygon hinzufügen
            for (int i = 0; i < m_clPunkte.Count; i++) {
                if (m_clPunkte[i].m_bBeruecksichtigen) { //nur gültige
                    if (!m_clRand.PunktVonPolygon(i)) {
                        //das Randpolygon muss noch überprüft werden
                        if (!UpdatePolyFallsPunktAufPoly(i, m_clRand)) {
                            return false;
                        }
                    }

                    for (int j = 0; j < m_clBrks.Count; j++) { //Arraylänge »count« stimmt evtl. nicht mehr überein
                        if (!m_clBrks[j].PunktVonPolygon(i)) {
                            if (!UpdatePolyFallsPunktAufPoly(i, m_clBrks[j])) {
                                return false;
                            }
                        }
                    }
                }

            }
            return true;
        }

        /// <summary>
        /// Marks every occurrence of the point in the breakline with -1. PolygonAufspalten then
        /// deals with the marked entries.
        /// </summary>
        internal bool DelPktInBrkAndSplitBrk(int lIndPkt, int lIndBrk) {
            CL_melbeVik_POLYGON clAktBrk;

            clAktBrk = m_clBrks[lIndBrk];

            //Punkt aus Polygon aus Bruchkante löschen evtl. geschieht Aufspalten im folgenden Unterprogramm
            for (int i = 0; i < clAktBrk.Count; i++) {
                if (clAktBrk[i] == lIndPkt) {
                    // -1 is the marker that PolygonAufspalten looks for.
                    clAktBrk[i] = -1;
                }
            }

            return PolygonAufspalten(clAktBrk);
        }

        /// <summary>
        /// Adds the segment between the two points to the breakline through AddPunkt and splits it
        /// with PolygonAufspalten. Any exception is turned into false.
        /// </summary>
        internal bool BRK_SplitPolygon2P(CL_melbeVik_POLYGON clAktBrk, int nIndPkt1, int nIndPkt2) {
            try {
                // zweiten Punkt hinzufügen
                if (!clAktBrk.AddPunkt(-1, nIndPkt1, nIndPkt2)) {
                    return false;
                }

                if (!PolygonAufspalten(clAktBrk)) {
                    return false;
                }
                return true;
            }
            catch {
            }
            return false;
        }

        /// <summary>
        /// Any breakline that is exactly the two-point segment between the given points is removed.
        /// All other breaklines are split at that segment.
        /// </summary>
        internal bool SplitAllPolygone2P(int nIndPkt1, int nIndPkt2) {
            try {
                for (int i = 0; i < m_clBrks.Count; i++) {
                    if (m_clBrks[i].Count == 2) {
                        if ((m_clBrks[i][0] == nIndPkt1 && m_clBrks[i][1] == nIndPkt2) ||
                            (m_clBrks[i][0] == nIndPkt2 && m_clBrks[i][1] == nIndPkt1)) {
                            // delete empty polyline
                            m_clBrks.RemoveAt(i);
                            // Steps back because RemoveAt shifted the next breakline into slot i.
                            i--;
                            continue;
                        }
                    }

                    // zweiten Punkt hinzufügen
                    if (!BRK_SplitPolygon2P(m_clBrks[i], nIndPkt1, nIndPkt2)) {
                        return false;
                    }
                }
            }
            catch {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Deactivates every active point that lies outside the outer boundary and removes it from
        /// all breaklines. A boundary with at most two points means there is nothing to check. The
        /// result is false only if the boundary cannot be converted.
        /// </summary>
        internal bool CheckPunkteToAussenrand(bool bMitMeldungen) {

            if (m_clRand == null) return true;
            if (m_clRand.Count <= 2) return true;

            bool bVal = false;

            link_list_hdr LLHDRpoly2D = CreateTGPoly2D(m_clRand);
            if (LLHDRpoly2D == null) {
                ErrorMessage(34044, aldenor.DGM.Properties.melbeVikRes.IDS_DGMLIB_34044, DGM_ErrorLevel.DGM_FATAL_ERROR, null);
                return bVal;
            }

            // ein paar Punkte auﬂerhalb vom Aussenrand ??
            int lFound = -1;  //in welchem Polyzug (hier Aussenrand)
            for (int i = 0; i < m_clPunkte.Count; i++) {
                if (m_clPunkte[i].m_bBeruecksichtigen) {

                    // Vertices of the boundary itself are never tested against it.
                    if (PunktVonBruchkante(i, E_melbeVik_CheckPoly.ONLY_AUSSENRAND, -1, out lFound)) {
                        continue;  //  jetzt liegt der Punkt im Randpolygon drin
                    }

                    double dVal;
                    dVal = CLgtcTG.georoundoff;
                    // The library tolerance is global state. It is tightened here for the single
                    // test and restored afterwards.
                    CLgtcTG.georoundoff = 1e-13;  //etxrem kleine Toleranz für Fehler des Polygons an dieser Stelle; 
                                                   //wird anschließend wieder auf alten Wert zurückgesetzt!!
                    if (!CLgtcTG.tg_inonpolygon(m_clPunkte[i].m_dKoord, LLHDRpoly2D)) {
                        //eigentlich eine Meldung, die später wieder abgeschaltet werden kann
                        if (bMitMeldungen) {
                            ErrorMessage(34059, aldenor.DGM.Properties.melbeVikRes.IDS_DGMLIB_34059, DGM_ErrorLevel.DGM_WARNING, m_clPunkte[i].m_csPunktNr);
                        }

                        m_clPunkte[i].m_bBeruecksichtigen = false;

                        // The point is removed from breaklines one at a time until none contains
                        // it any more, because each removal can split or change a breakline.
                        while (PunktVonBruchkante(i, E_melbeVik_CheckPoly.NOT_AUSSENRAND, -1, out lFound)) {
                            DelPktInBrkAndSplitBrk(i, lFound);
                        }
                    }
                    CLgtcTG.georoundoff = dVal;
                }
            }

            DeleteTGPoly2D(LLHDRpoly2D);

            return true;
        }

        /// <summary>
        /// Same procedure as CheckPunkteToAussenrand.
        /// </summary>
        internal bool DelPunkteOutOfAussenrand(bool bMitMeldungen) {

            if (m_clRand == null) return true;
            if (m_clRand.Count <= 2) return true;

            bool bVal = false;

            link_list_hdr LLHDRpoly2D = CreateTGPoly2D(m_clRand);
            if (LLHDRpoly2D == null) {
                ErrorMessage(34044, aldenor.DGM.Properties.melbeVikRes.IDS_DGMLIB_34044, DGM_ErrorLevel.DGM_FATAL_ERROR, null);
                return bVal;
            }

            // ein paar Punkte auﬂerhalb vom Aussenrand ??
            int lFound = -1;  //in welchem Polyzug (hier Aussenrand)
            for (int i = 0; i < m_clPunkte.Count; i++) {
                if (m_clPunkte[i].m_bBeruecksichtigen) {

                    if (PunktVonBruchkante(i, E_melbeVik_CheckPoly.ONLY_AUSSENRAND, -1, out lFound)) {
                        continue;  //  jetzt liegt der Punkt im Randpolygon drin
                    }

                    double dVal;
                    dVal = CLgtcTG.georoundoff;
                    CLgtcTG.georoundoff = 1e-13;  //etxrem kleine Toleranz für Fehler des Polygons an dieser Stelle; 
                                                   //wird anschließend wieder auf alten Wert zurückgesetzt!!
                    if (!CLgtcTG.tg_inonpolygon(m_clPunkte[i].m_dKoord, LLHDRpoly2D)) {
                        //eigentlich eine Meldung, die später wieder abgeschaltet werden kann
                        if (bMitMeldungen) {
                            ErrorMessage(34059, aldenor.DGM.Properties.melbeVikRes.IDS_DGMLIB_34059, DGM_ErrorLevel.DGM_WARNING, m_clPunkte[i].m_csPunktNr);
                        }

                        m_clPunkte[i].m_bBeruecksichtigen = false;

                        while (PunktVonBruchkante(i, E_melbeVik_CheckPoly.NOT_AUSSENRAND, -1, out lFound)) {
                            DelPktInBrkAndSplitBrk(i, lFound);
                        }
                    }
                    CLgtcTG.georoundoff = dVal;
                }
            }

            DeleteTGPoly2D(LLHDRpoly2D);

            return true;
        }

        /// <summary>
        /// Repeatedly deletes triangles that have an open, non-breakline edge and whose
        /// non-breakline edge midpoints all lie outside the boundary. Deleting one triangle opens
        /// its neighbours, so passes repeat until nothing changes. The global tolerance is restored
        /// on every exit path, including user cancel.
        /// </summary>
        internal void DelTriangOutOfAussenrand() {
            // Dreiecke löschen, wenn eine Kante bzw. der Mittelpunkt außerhalb des Aussenrandbelegs liegt


            // ein paar Dreiecke außerhalb vom Aussenrand ??


            int lInd1, lInd2, lInd3;
            CL_melbeVik_TRIANG pDreieck1, pDreieck2, pDreieck3;
            E_melbeVik_Poly eBRK_1, eBRK_2, eBRK_3;
            bool bfertig;

            Point3D point = new Point3D();

            link_list_hdr LLHDRpoly2D = CreateTGPoly2D(m_clRand);
            if (LLHDRpoly2D == null) {
                ErrorMessage(34044, aldenor.DGM.Properties.melbeVikRes.IDS_DGMLIB_34044, DGM_ErrorLevel.DGM_FATAL_ERROR, null);
                return;
            }

            double dVal;
            dVal = CLgtcTG.georoundoff;
            // The tolerance is set once for the whole loop and must be restored before every
            // return.
            CLgtcTG.georoundoff = 1e-13;  //etxrem kleine Toleranz für Fehler des Polygons an dieser Stelle; 
                                           //wird anschließend wieder auf alten Wert zurückgesetzt!!

            do //solange bis nichts mehr gelöscht wird
            {
                bfertig = true; //zunächst immer für EXIT

                //jedes Dreieck
                if (CheckUserBreak()) {
                    ErrorMessage(34046, aldenor.DGM.Properties.melbeVikRes.IDS_DGMLIB_34046, DGM_ErrorLevel.DGM_FATAL_ERROR, null);
                    CLgtcTG.georoundoff = dVal;
                    DeleteTGPoly2D(LLHDRpoly2D);
                    return;
                }

                for (int i = 0; i < m_clDreieck.Count; i++) {
                    if (CheckUserBreak()) {
                        ErrorMessage(34046, aldenor.DGM.Properties.melbeVikRes.IDS_DGMLIB_34046, DGM_ErrorLevel.DGM_FATAL_ERROR, null);
                        CLgtcTG.georoundoff = dVal;
                        DeleteTGPoly2D(LLHDRpoly2D);
                        return;
                    }

                    CL_melbeVik_TRIANG pDreieck = m_clDreieck[i];
                    // An index of -1 marks a triangle that has already been deleted.
                    if (pDreieck.m_lIndPkt1 != -1) {
                        lInd1 = pDreieck.m_lIndPkt1;
                        lInd2 = pDreieck.m_lIndPkt2;
                        lInd3 = pDreieck.m_lIndPkt3;

                        pDreieck1 = m_clPunkte.Dreieck2(pDreieck, lInd1, lInd2); // muss null sein, wenn Loch vorhanden
                        pDreieck2 = m_clPunkte.Dreieck2(pDreieck, lInd2, lInd3);
                        pDreieck3 = m_clPunkte.Dreieck2(pDreieck, lInd3, lInd1);

                        eBRK_1 = m_clPunkte.IsBruchkante(lInd1, lInd2);
                        eBRK_2 = m_clPunkte.IsBruchkante(lInd2, lInd3);
                        eBRK_3 = m_clPunkte.IsBruchkante(lInd3, lInd1);


                        // Only triangles on the outer edge of the mesh are candidates. Such a
                        // triangle has no neighbour across an edge that is not a breakline.
                        if (pDreieck1 == null && eBRK_1 == 0 || pDreieck2 == null && eBRK_2 == 0 || pDreieck3 == null && eBRK_3 == 0) {
                            //dann könnte das Dreieck außerhalb vom Randpolygon hängen

                            if (eBRK_1 == 0) { //keine »Pseudo-« oder Wiederholungsbruchkante
                                            //Mittelpunkt dieser Kante
                                point.X = (m_clPunkte[lInd1].m_dKoord.X + m_clPunkte[lInd2].m_dKoord.X) / 2;
                                point.Y = (m_clPunkte[lInd1].m_dKoord.Y + m_clPunkte[lInd2].m_dKoord.Y) / 2;

                                // Any non-breakline edge with its midpoint inside the boundary
                                // keeps the triangle. Midpoints are used because the corners
                                // themselves may lie on the boundary.
                                if (CLgtcTG.tg_inpolygon(point, LLHDRpoly2D))
                                    continue; //ist innerhalb vom Polygon, bzw darf nicht gelöscht werden!
                            }

                            if (eBRK_2 == 0) {

                                //Mittelpunkt dieser Kante
                                point.X = (m_clPunkte[lInd2].m_dKoord.X + m_clPunkte[lInd3].m_dKoord.X) / 2;
                                point.Y = (m_clPunkte[lInd2].m_dKoord.Y + m_clPunkte[lInd3].m_dKoord.Y) / 2;

                                if (CLgtcTG.tg_inpolygon(point, LLHDRpoly2D))
                                    continue; //ist innerhalb vom Polygon
                            }

                            if (eBRK_3 == 0) {

                                //Mittelpunkt dieser Kante
                                point.X = (m_clPunkte[lInd3].m_dKoord.X + m_clPunkte[lInd1].m_dKoord.X) / 2;
                                point.Y = (m_clPunkte[lInd3].m_dKoord.Y + m_clPunkte[lInd1].m_dKoord.Y) / 2;

                                if (CLgtcTG.tg_inpolygon(point, LLHDRpoly2D))
                                    continue; //ist innerhalb vom Polygon
                            }

                            //dann liegt das Dreieck außerhalb vom Randpolygon
                            m_clDreieck.DreieckLoeschen(pDreieck, m_clPunkte);
                            bfertig = false;
                        }
                    }
                }
            } while (!bfertig);

            CLgtcTG.georoundoff = dVal;


            DeleteTGPoly2D(LLHDRpoly2D);
        }

        //**********************************************************
        //* Nachfolgende Funktionen sind alle für das Aufbereiken der Datenstruktur von Bruchkanten
        //* hinzugefügt werden. Ziel ist, dass TIN-Dreiecksstrukturen, die innerhalb des Aussenrands von 
        //* Gebieten genau auf eine Bruchkante falten, so gedreht werden, dass die Bruchkante genau auf einem 
        //* der beiden nun gedreht stehenden Dreiecke faltet bzw. mindestens einer der beiden enstandenen Kanten 
        //* den eigentliche Wert der Kante einnimmt.

        internal bool Swap3PktOnBrk(int lInd1, int lInd2, int lInd3, CL_melbeVik_TRIANG clTriang1) {
            CL_melbeVik_TRIANG clTriang2;


            if (m_clPunkte.IsBruchkante(lInd1, lInd2) != E_melbeVik_Poly.NICHT) { //Kante ist Bruchkante
                return false;
            }

            clTriang2 = m_clPunkte.Dreieck2(clTriang1, lInd1, lInd2);
            if (clTriang2 == null) {
                return false;
            }

            int lInd4 = clTriang2.Index3(lInd1, lInd2); //Index des vierten Punkts 

            bool bByeResult = false; //erstmal negativ

            /* Test, ob die beiden Dreiecke zu einem konvexen Viereck gehören, d.h. Test auf Nichtexistenz von Reflex- und Pralleckpunkten */
            if (Dreieckspaar_konvex(lInd1, lInd2, lInd3, lInd4)) //TAU1 & TAU2 bilden konvexes Viereck
            {
                bByeResult = TauscheDreiecke(clTriang1, clTriang2, lInd1, lInd2, lInd3, lInd4);
            }

            return bByeResult; //false= swap nicht durchgeführt!
        }

        /// <summary>
        /// For each run of three consecutive breakline points that form a triangle, the fan of such
        /// triangles is first widened to both sides. The edges are then flipped from the outermost
        /// triangle inwards until the breakline appears as triangle edges. At most ten passes are
        /// made over the line.
        /// </summary>
        internal bool BRK_SwapFor3PktOnBrk_1(CL_melbeVik_POLYGON clBrk) {

            bool bAnyDoneInRun, bOK;
            bool bElemAdded;
            int lRun, lMaxRun = 10;
            int lInd1, lInd2, lInd3;
            int i, k, m, j;

            CL_melbeVik_TRIANG clTriang2 = null, clTriang_Nr3 = null, clTriang_Nr4 = null;

            if (clBrk.Count < 3) //keine Bruchkante
                return true;

            //Bruchkanten bearbeiten
            lRun = 0;

            do {
                lRun++;

                bAnyDoneInRun = false; //stop, wenn nichts mehr getan wurde in einem Run

                if (CheckUserBreak())
                    return false;  //User will EXIT


                // Needs at least three points, so the last start index is Count-3.
                for (i = 0; i < clBrk.Count - 2; i++) {
                    k = i;
                    m = k + 1;
                    j = k + 2;

                    lInd1 = clBrk[k];
                    lInd2 = clBrk[m];
                    lInd3 = clBrk[j];

                    if ((clTriang_Nr3 = DreieckExist(lInd1, lInd2, lInd3)) != null) { //gibt es ein Dreieck aus drei Bruchkantenpunkten
                        clTriang2 = clTriang_Nr3;

                        // Widens the window k..j while neighbouring breakline points still form
                        // triangles with the window ends. clTriang2 holds the outermost triangle
                        // found.
                        do {
                            bElemAdded = false;

                            if (k > 0) {
                                lInd1 = clBrk[k - 1];
                                lInd2 = clBrk[k];
                                lInd3 = clBrk[j];

                                if ((clTriang_Nr4 = DreieckExist(lInd1, lInd2, lInd3)) != null) {
                                    m = k;
                                    k--;
                                    clTriang2 = clTriang_Nr4;
                                    bElemAdded = true; //es geht noch weiter
                                    continue;
                                }
                            }

                            if (j < clBrk.Count - 1) {
                                lInd1 = clBrk[k];
                                lInd2 = clBrk[j];
                                lInd3 = clBrk[j + 1];

                                if ((clTriang_Nr4 = DreieckExist(lInd1, lInd2, lInd3)) != null) {
                                    m = j;
                                    j++;
                                    clTriang2 = clTriang_Nr4;
                                    bElemAdded = true; //es geht noch weiter
                                }
                            }
                        } while (bElemAdded);

                        do {
                            lInd1 = clBrk[k];
                            lInd2 = clBrk[m];
                            lInd3 = clBrk[j];

                            // The edge between the window ends k and j is flipped towards the
                            // middle point m.
                            bOK = Swap3PktOnBrk(lInd1, lInd3, lInd2, clTriang2);

                            if (!bOK)
                                break; //aus der »do... while«-Schleife
                            bAnyDoneInRun = true;

                            // Reaching the first triangle means the whole fan has been processed.
                            if (clTriang2 == clTriang_Nr3) {
                                break; //aus der »do... while«-Schleife
                            }

                            // When the window had been widened below i, it is narrowed again from
                            // the lower side.
                            if (k < i) { //für den inneren Kanal
                                lInd1 = clBrk[m];
                                lInd2 = clBrk[m + 1];
                                lInd3 = clBrk[j];

                                if ((clTriang_Nr4 = DreieckExist(lInd1, lInd2, lInd3)) != null) {
                                    k++;
                                    m = k + 1;
                                    clTriang2 = clTriang_Nr4;
                                    continue;
                                }
                            }

                            // Otherwise, when it had been widened above i+2, it is narrowed from
                            // the upper side.
                            if (j > i + 2) { //für den äußeren Kanal
                                lInd1 = clBrk[k];
                                lInd2 = clBrk[j - 2];
                                lInd3 = clBrk[j - 1];

                                if ((clTriang_Nr4 = DreieckExist(lInd1, lInd2, lInd3)) != null) { //weil erneut getauscht werden muß
                                    m = j - 2;
                                    j--;
                                    clTriang2 = clTriang_Nr4;
                                }
                            }
                        } while (bOK & clTriang2 != null);
                    } //Dreiergruppe war in der Datenstruktur
                } //for-Schleifen-Ende


            } while (bAnyDoneInRun && lRun < lMaxRun); // ------------> //solange die Dreiecksstruktur noch beeinflußt werden kann, soll getauscht werden.


            return true;
        }


        /// <summary>
        /// Goes round all triangles whose three corners lie on the breakline. Only the first
        /// swappable edge found is flipped, where swappable means a non-breakline edge whose
        /// opposite point is off the line. At most ten passes are made. The result is true if any
        /// swap happened.
        /// </summary>
        internal bool BRK_SwapFor3PktOnBrk_2(CL_melbeVik_POLYGON clBrk) {

            bool bAnyDoneInRun;
            bool bRetVal;
            bool bOK;
            int lRun, lMaxRun = 10;
            int lInd1, lInd2, lInd3;
            E_melbeVik_Poly eBRK1, eBRK2, eBRK3;
            int iAnzFound;


            int[] nPt1 = new int[3];
            int[] nPt2 = new int[3];
            int[] nPt3 = new int[3];
            int[] nPt4 = new int[3];
            CL_melbeVik_TRIANG[] clTrg = new CL_melbeVik_TRIANG[3];

            if (clBrk.Count < 3) //keine Bruchkante
                return true;

            //Bruchkanten bearbeiten
            bRetVal = false;
            lRun = 0;

            do {
                lRun++;
                bAnyDoneInRun = false; //stop, wenn nichts mehr getan wurde in einem Run

                //jedes Dreieck
                int lFirstTriag = 0;
                int lAktTriag = lFirstTriag;
                // Walks the triangle ring with SuccTriang until it returns to index 0, so
                // m_clDreieck must not be empty.
                do {
                    CL_melbeVik_TRIANG clTriang1 = m_clDreieck[lAktTriag];
                    lInd1 = clTriang1.m_lIndPkt1;
                    lInd2 = clTriang1.m_lIndPkt2;
                    lInd3 = clTriang1.m_lIndPkt3;

                    if (clBrk.PunktVonPolygon(lInd1) && clBrk.PunktVonPolygon(lInd2) && clBrk.PunktVonPolygon(lInd3)) {
                        //jetzt müssen wir die Dreiecksnachbarn ausfindig machen
                        //mach einfach mal alle drei Möglichkeiten
                        //teste schon mal, ob die Kanten veränderungsfähig sind

                        eBRK1 = m_clPunkte.IsBruchkante(lInd1, lInd2);
                        eBRK2 = m_clPunkte.IsBruchkante(lInd2, lInd3);
                        eBRK3 = m_clPunkte.IsBruchkante(lInd3, lInd1);

                        iAnzFound = 0;

                        // 1.Test (S1-S2)
                        CL_melbeVik_TRIANG clDreieck2;
                        int lInd4;

                        if (eBRK1 == E_melbeVik_Poly.NICHT) {
                            clDreieck2 = m_clPunkte.Dreieck2(clTriang1, lInd1, lInd2);
                            if (clDreieck2 != null) {
                                lInd4 = clDreieck2.Index3(lInd1, lInd2);

                                if (!clBrk.PunktVonPolygon(lInd4)) {
                                    nPt1[iAnzFound] = lInd1;
                                    nPt2[iAnzFound] = lInd2;
                                    nPt3[iAnzFound] = lInd3;
                                    nPt4[iAnzFound] = lInd4;
                                    clTrg[iAnzFound] = clDreieck2;
                                    iAnzFound = iAnzFound + 1;
                                }
                            }
                        }

                        // 2.Test (S1-S3)
                        if (eBRK3 == E_melbeVik_Poly.NICHT) {
                            clDreieck2 = m_clPunkte.Dreieck2(clTriang1, lInd1, lInd3);
                            if (clDreieck2 != null) {
                                lInd4 = clDreieck2.Index3(lInd1, lInd3);

                                if (!clBrk.PunktVonPolygon(lInd4)) {
                                    nPt1[iAnzFound] = lInd1;
                                    // nPt1 and nPt2 always hold the shared edge and nPt3 the third
                                    // corner of clTriang1, whichever edge was found.
                                    nPt2[iAnzFound] = lInd3;
                                    nPt3[iAnzFound] = lInd2;
                                    nPt4[iAnzFound] = lInd4;
                                    clTrg[iAnzFound] = clDreieck2;
                                    iAnzFound = iAnzFound + 1;
                                }
                            }
                        }

                        // 3.Test (S2-S3)
                        if (eBRK2 == E_melbeVik_Poly.NICHT) {
                            clDreieck2 = m_clPunkte.Dreieck2(clTriang1, lInd2, lInd3);
                            if (clDreieck2 != null) {
                                lInd4 = clDreieck2.Index3(lInd2, lInd3);

                                if (!clBrk.PunktVonPolygon(lInd4)) {
                                    nPt1[iAnzFound] = lInd2;
                                    nPt2[iAnzFound] = lInd3;
                                    nPt3[iAnzFound] = lInd1;
                                    nPt4[iAnzFound] = lInd4;
                                    clTrg[iAnzFound] = clDreieck2;
                                    iAnzFound = iAnzFound + 1;
                                }
                            }
                        }

                        if (iAnzFound > 0) {

                            bOK = SwapTriang(clTriang1, clTrg[0], nPt1[0], nPt2[0], nPt3[0], nPt4[0], false);

                            if (bOK) {
                                bAnyDoneInRun = true;
                                bRetVal = true;
                            }

                        }


                    }

                    //nächstes Dreieck über Navigatorfunktion
                    lAktTriag = m_clDreieck.SuccTriang(lAktTriag);
                } while (lAktTriag != lFirstTriag);




            } while (bAnyDoneInRun && lRun < lMaxRun); // solange die Dreiecksstruktur noch beeinflußt werden kann, soll getauscht werden.

            return bRetVal;
        }

        /// <summary>
        /// The outer boundary is processed first, but only when it is used. Then each breakline is
        /// processed, running the window-based pass before the triangle-by-triangle pass.
        /// </summary>
        internal void SwapTriangFor3PktOnBrk() {
            if (m_bMit_Aussenrand) {
                BRK_SwapFor3PktOnBrk_1(m_clRand);
                BRK_SwapFor3PktOnBrk_2(m_clRand);
            }
            for (int i = 0; i < m_clBrks.Count; i++) {
                BRK_SwapFor3PktOnBrk_1(m_clBrks[i]);
                BRK_SwapFor3PktOnBrk_2(m_clBrks[i]);
            }
        }


        #endregion //endregion internals
    }
}
