using System;
using System.Collections.Generic;
using System.Windows.Forms;

using aldenor.TG;
using aldenor.GEO;
using aldenor.DGM.Properties;

using melbeVik = global::aldenor.DGM;

namespace aldenor.DGM
{
    //************************************************************************
    /// <summary>
    /// Class CL_melbeVik
    /// <para>
    /// Class for creating and working with digital terrain models. 
    /// The class allows you create a digital terrain model from a point cloud,
    /// from which a triangle mesh is created using the Delaunay triangulation.
    /// </para>
    /// </summary>
    public partial class CL_melbeVik
    {
        //-----------------------------------------------------
        //               member methods
        //
        //-----------------------------------------------------
        //              Akima-Triangulation
        private bool Triang_Akima()
        {
            // Triangulates m_clPunkte incrementally: seed triangle from the closest point pair
            // plus the nearest non-collinear point, then add the remaining points in sorted order
            // from outside the current hull. Returns false after reporting a fatal error.
            int j, sAnzPunkte, sLetzterPkt, sAnzKanten;
            int e, ipkt, ipkt1, ipkt2;
            // Holds the current convex border as a chain of edges; each entry's lIndP2 is the next
            // entry's lIndP1, and sAnzKanten counts the entries in use.
            CL_dgmBORDER[] clBorders = null;   // Hilfsarray fuer Diagonalen-Check
            CL_dgmFLAG[] clFlags = null;      // index trianglist item if edge has been checked for swapping
            CL_melbeVik_TRIANG clTriang;

            double d1, dt, d_test;
            double dDistMin;                  // Minimum Distance for preventing double points
            double dRelTeilerLin = 0.00001;

            sAnzPunkte = m_clPunkte.Count;
            sLetzterPkt = sAnzPunkte - 1;

            // A triangle needs at least three points; fewer is reported as fatal.
            if (sAnzPunkte < 3)
            {
                ErrorMessage(34050, melbeVikRes.IDS_DGMLIB_34050, melbeVik.DGM_ErrorLevel.DGM_FATAL_ERROR, "");
                return false;
            }

            int is1, is2, is3;   // indexes of vertex points of triangle
            Point3D p_ref;
            int idist;   // index of sorted distance field 

            if (sAnzPunkte == 3)
            {     // trivial case: 3 points only               
                // Five entries are allocated although only the first three are filled for a single
                // triangle.
                clBorders = new CL_dgmBORDER[5];   // 5 borderlines define the triangles
                for (e = 0; e < 5; e++) clBorders[e] = new CL_dgmBORDER();

                is1 = 0;
                is2 = 1;
                is3 = 2;
                // SIDE gives the side of the third point relative to the first two; swapping is1
                // and is2 on a negative result gives every seed triangle the same orientation,
                // which the border chain and later edge handling rely on.
                if (m_clPunkte.SIDE(is1, is2, is3) < 0) { is1 = 1; is2 = 0; }

                clTriang = new CL_melbeVik_TRIANG(is1, is2, is3);
                m_clDreieck.Add(clTriang);
                //
                // saving the two sides of the triangle in the points of the triangle
                if (!m_clPunkte.SaveDreieckskanten(is1, is2, is3, clTriang))
                {
                    ErrorMessage(34041, melbeVikRes.IDS_DGMLIB_34041, melbeVik.DGM_ErrorLevel.DGM_FATAL_ERROR, "");
                    m_clPunkte.ClearSortIdx();
                    return false;
                }
                //
                // creating the initial borderlines for the triangulation list
                sAnzKanten = 3;
                // The three borders form a closed chain is1 -> is2 -> is3 -> is1, each owned by
                // the single triangle.
                clBorders[0].lIndP1 = is1;
                clBorders[0].lIndP2 = is2;
                clBorders[0].clTriag = clTriang;
                clBorders[1].lIndP1 = is2;
                clBorders[1].lIndP2 = is3;
                clBorders[1].clTriag = clTriang;
                clBorders[2].lIndP1 = is3;
                clBorders[2].lIndP2 = is1;
                clBorders[2].clTriag = clTriang;

            }
            else
            {      // number of points > 3
                // p_ref is the minimum-X, minimum-Y corner of the point extent, at height 0, so
                // every point lies in the quadrant above and to the right of it.
                p_ref = new Point3D(m_clPunkte[0].m_dKoord.X, m_clPunkte[0].m_dKoord.Y, 0.0);
                for (ipkt = 1; ipkt < sAnzPunkte; ipkt++)
                {
                    p_ref.X = Math.Min(m_clPunkte[ipkt].m_dKoord.X, p_ref.X);
                    p_ref.Y = Math.Min(m_clPunkte[ipkt].m_dKoord.Y, p_ref.Y);
                }
                //
                // sort distance field according to distance from p_ref
                m_clPunkte.SortIdxDistance2D(p_ref);
                //
                // Prelimitary distance of the points which define a line (see method MoveSortIdx(indnew,2))
                ipkt1 = 0;
                ipkt2 = 1;
                d1 = m_clPunkte[ipkt1].m_dKoord.Distance2D(m_clPunkte[ipkt2].m_dKoord);

                // Closest-pair search over points sorted by their distance to p_ref. By the
                // triangle inequality, two points whose distances to p_ref differ by more than d1
                // cannot be closer than d1, so the inner loop can stop at the first point beyond
                // m_dAbstand + d1.
                for (idist = 0; idist < sLetzterPkt; idist++)
                {
                    is1 = m_clPunkte.IndexDistSorted(idist);
                    // dDistMin is only the cutoff on the sorted distance, not a point distance; it
                    // shrinks as d1 shrinks.
                    dDistMin = m_clPunkte[is1].m_dAbstand + d1;
                    for (j = idist + 1; j < sAnzPunkte; j++)
                    {
                        is2 = m_clPunkte.IndexDistSorted(j);
                        if (m_clPunkte[is2].m_dAbstand > dDistMin) break;
                        dt = m_clPunkte[is1].m_dKoord.Distance2D(m_clPunkte[is2].m_dKoord);

                        // Exact duplicates have equal distance to p_ref and so always fall inside
                        // the window; an exact zero distance is fatal because two identical XY
                        // positions cannot both be triangle vertices.
                        if (dt == 0.0)
                        {       // check for diouble point (distance = 0)
                            string cs = string.Format("{0, -12} = {1, -12}", m_clPunkte[is1].m_csPunktNr, m_clPunkte[is2].m_csPunktNr);
                            ErrorMessage(34048, melbeVikRes.IDS_DGMLIB_34048, melbeVik.DGM_ErrorLevel.DGM_FATAL_ERROR, cs);
                            return false;
                        }
                        else
                        {     // keep the two closest points
                            if (dt < d1)
                            {
                                ipkt1 = is1;
                                ipkt2 = is2;
                                d1 = dt;
                            }
                        }
                    }
                }
                //
                // distance of the two closest points
                double dAbst_01 = d1;
                //
                // reference point p_ref = middle of line between the two closest points
                p_ref = new Point3D((m_clPunkte[ipkt1].m_dKoord.X + m_clPunkte[ipkt2].m_dKoord.X) / 2.0,
                                    (m_clPunkte[ipkt1].m_dKoord.Y + m_clPunkte[ipkt2].m_dKoord.Y) / 2.0, 0.0);
                //
                // sorted distance field for p_ref, depending on the distance to the line 
                m_clPunkte.SortIdxDistance2D(ipkt1, ipkt2, p_ref);
                //
                // search for a third point which is not on the line
                double dszw = dAbst_01 * dRelTeilerLin;
                double vert_x = m_clPunkte[ipkt1].m_dKoord.X;
                double vert_y = m_clPunkte[ipkt1].m_dKoord.Y;
                double delt_x = m_clPunkte[ipkt2].m_dKoord.X - vert_x;
                double delt_y = m_clPunkte[ipkt2].m_dKoord.Y - vert_y;

                bool bPointNotOnLine = false;

                // The search uses the ordering from the line-based sort, so the first acceptable
                // point is the one nearest to the midpoint and line.
                for (idist = 2; idist < sAnzPunkte; idist++)
                {   // idist = 0, 1 are the points which define the line
                    is3 = m_clPunkte.IndexDistSorted(idist);
                    d_test = (m_clPunkte[is3].m_dKoord.Y - vert_y) * delt_x - (m_clPunkte[is3].m_dKoord.X - vert_x) * delt_y;
                    if (Math.Abs(d_test) > dszw)
                    {
                        bPointNotOnLine = true;
                        break;  // found point
                    }
                }

                // Every point lies on the line through the closest pair, so no triangle can be
                // formed.
                if (!bPointNotOnLine)
                {
                    m_clPunkte.ClearSortIdx();

                    ErrorMessage(34052, melbeVikRes.IDS_DGMLIB_34052,
                                 melbeVik.DGM_ErrorLevel.DGM_FATAL_ERROR, "");
                    return false;
                }

                // Moves the chosen third point into sorted position 2, so the insertion loop
                // starting at position 3 adds every other point exactly once and skips the seed
                // points.
                if (idist > 2)
                {
                    m_clPunkte.MoveSortIdx(idist, 2);
                }

                //
                // Arrays zur Aufnahme aller Dreiecksseiten
                clBorders = new CL_dgmBORDER[2 * sAnzPunkte];
                for (e = 0; e < 2 * sAnzPunkte; e++) clBorders[e] = new CL_dgmBORDER();

                clFlags = new CL_dgmFLAG[9 * sAnzPunkte];
                for (e = 0; e < 9 * sAnzPunkte; e++) clFlags[e] = new CL_dgmFLAG();
                
                is1 = ipkt1;
                is2 = ipkt2;
                is3 = m_clPunkte.IndexDistSorted(2);
                if (m_clPunkte.SIDE(is1, is2, is3) < 0) { is1 = ipkt2; is2 = ipkt1; }

                clTriang = new CL_melbeVik_TRIANG(is1, is2, is3);
                m_clDreieck.Add(clTriang);
                //
                // saving the two sides of the triangle in the points of the triangle
                if (!m_clPunkte.SaveDreieckskanten(is1, is2, is3, clTriang))
                {
                    ErrorMessage(34041, melbeVikRes.IDS_DGMLIB_34041, melbeVik.DGM_ErrorLevel.DGM_FATAL_ERROR, "");
                    m_clPunkte.ClearSortIdx();
                    return false;
                }
                //
                // creating the initial borderlines for the triangulation list
                sAnzKanten = 3;
                clBorders[0].lIndP1 = is1;
                clBorders[0].lIndP2 = is2;
                clBorders[0].clTriag = clTriang;
                clBorders[1].lIndP1 = is2;
                clBorders[1].lIndP2 = is3;
                clBorders[1].clTriag = clTriang;
                clBorders[2].lIndP1 = is3;
                clBorders[2].lIndP2 = is1;
                clBorders[2].clTriag = clTriang;

                //
                // add all other points to the triangulation field
                for (idist = 3; idist < sAnzPunkte; idist++)
                {
                    ipkt = m_clPunkte.IndexDistSorted(idist);
                    // true means this call runs as part of the full triangulation, not as a later
                    // single-point extension.
                    if (!TriangAddPunkt_Aussen(ipkt, clBorders, ref sAnzKanten, clFlags, true)) return false;
                }

            }     // end of else   number of points > 3

            //
            // Aussenrand definieren ?
            if (!m_bMit_Aussenrand)
            {
                if (m_clRand == null)
                {
                    m_clRand = new CL_melbeVik_POLYGON();
                }
                m_clRand.Add(clBorders[0].lIndP1);
                for (e = 0; e < sAnzKanten; e++) m_clRand.Add(clBorders[e].lIndP2);
                m_clRand.m_eTyp = melbeVik.E_melbeVik_Poly.AUSSENRAND;
                m_clRand.m_bGeschlossen = true;   // closed polygon
                m_clRand.CheckUpClosed();
                m_clRand.Extremwerte(m_clPunkte);
                //
                m_bAussenrandByUser = false;   // Polygon "by Programm" gesetzt

            }  // Ende if(! m_bMit_Aussenrand)

            //
            // Einbau der schon vorhandenen Dreiecskanten:
            if (!RedefineDgmKanten())
            {
                ErrorMessage(34044, melbeVikRes.IDS_DGMLIB_34044, DGM_ErrorLevel.DGM_FATAL_ERROR, null);
                m_clPunkte.ClearSortIdx();
                return false;
            }

            // The sort index is only needed while building; it is released before returning.
            m_clPunkte.ClearSortIdx();

            return true;
        }               // Ende der Triang_Akima

        //-----------------------------------------
        //     Akima-Verfahren (modifiziert)
        internal bool Run_Akima(bool bDoMsg)
        {


            if (!Triang_Akima()) return false;

            if (!CheckUserBreak())
            {
                //
                // Wenn Bruchkannten vorhanden, muessen diese in den Drhaecken
                // abgepasst werden
                if (m_bMit_Bruchkanten || (m_bMit_Aussenrand && m_bAussenrandByUser) || m_bMit_Innenrand)
                {     //

                    if (!BruchkantenEinpassen(false, false)) return false;

                    //
                    // Wenn Bruchkannten vorhanden sind, muessen nun die Dreiecke
                    // bzw. die Strecken nachbearbeitet werden:
                    // - Dreiecke innerhalb eines Polygons halten
                    // - Falsche Dreieckoriantierungen nach dem SwapTest korrigieren (Vorzeichen)
                    //
                    if (CheckUserBreak())
                    {
                        ErrorMessage(34046, melbeVikRes.IDS_DGMLIB_34046, DGM_ErrorLevel.DGM_FATAL_ERROR, null);
                        return false;
                    }
                    // Triangles outside the outer border are removed only after breaklines are in
                    // place, because the border edges must exist as mesh edges first.
                    if (m_bMit_Aussenrand) DelTriangOutOfAussenrand();
                    // After breakline fitting, triangles whose three points lie on a breakline are
                    // swapped away.
                    SwapTriangFor3PktOnBrk();
                }   // Ende if(m_bMit_Bruchkanten)
                return true;
            }     // Ende if(! CheckUserBreak)

            ErrorMessage(34046, melbeVikRes.IDS_DGMLIB_34046, DGM_ErrorLevel.DGM_FATAL_ERROR, null);
            return false;

        }      // Ende Run_Akima

        #region  Triangulation

        //**************************************************************
        /// <summary>
        /// Triangulation of the data points
        /// </summary>
        /// <param name="bDoMsg">
        /// if true: messages are shown for every break point
        /// </param>
        /// <returns>bool success</returns>
        ///**************************************************************
        public bool DoTriangulation(bool bDoMsg)
        {
            // georoundoff is a shared static tolerance; it is tightened to 1e-13 for the
            // comparisons during triangulation and reset to the caller's value afterwards, so
            // other code keeps its own tolerance.
            double dOldRoundoff;

            dOldRoundoff = aldenor.TG.CLgtcTG.georoundoff;
            aldenor.TG.CLgtcTG.georoundoff = 0.0000000000001;   // Genauigkeit fuer Vergleiche

            bool bOK = Run_Akima(bDoMsg);

            aldenor.TG.CLgtcTG.georoundoff = dOldRoundoff;

            return bOK;
        }   // End DoTriangulation

        //**************************************************************
        /// <summary>
        /// Triangulation of the  vector data on the basis of a vector field
        /// </summary>
        /// <param name="liPunkte">
        /// Input data of Points
        /// </param>
        /// <param name="liBrk">
        /// Breaklines
        /// </param>
        /// <param name="liRnd">
        /// Border of the area to triangulate
        /// </param>
        /// <param name="csError_PathName">
        /// Name of the error protocol file
        /// </param>
        /// <param name="bDoMsg">
        /// if true: messages are shown for every break point
        /// </param>
        /// <returns>Bool erfolgreich</returns>
        ///**************************************************************
        public bool DoTriangulationVektor(List<aldenorPointAttr> liPunkte, List<string> liBrk,
                                          List<string> liRnd, string csError_PathName, bool bDoMsg)
        {
            // Breakline and border flags are taken from whether the lists are non-null and
            // non-empty, before the data are loaded.
            bool bOK = false;
            //
            // Anlegen eines Datensatzes aus dem Inhalt der Input-Dateien
            m_bMit_Bruchkanten = (liBrk == null || liBrk.Count <= 0) == false;
            m_bMit_Aussenrand = (liRnd == null || liRnd.Count <= 0) == false;
            m_bMit_Datencheck = true;   // Datensaetze checken!

            if (!String.IsNullOrEmpty(csError_PathName))
            {
                //
                // Fehlerdatei oeffnen
                m_csErrorPathName = csError_PathName;
                // The error file is overwritten, not appended, and is closed on every path below
                // before returning.
                m_ErrorDatei = new System.IO.StreamWriter(m_csErrorPathName, false);
            }

            bOK = LoadAndPrepareDataVektor(liPunkte, liBrk, liRnd);

            if (bOK)
            {
                //
                // Triangulation
                bOK = DoTriangulation(bDoMsg);
            }

            if (bOK)
            {
                //
                // Dreieckskanten komprimieren
                KomprimiereDGM(true);
            }

            if (m_ErrorDatei != null)
            {
                m_ErrorDatei.Close();
                m_ErrorDatei = null;
            }
            //
            // Checken, ob Fehler passiert sind
            if (!bOK || m_lErrorLevel != 0) return false;

            return true;

        }    // Ende DoTriangulationVektor

        //**************************************************************
        //
        /// <summary>
        /// Triangulation
        /// </summary>
        /// <param name="liPunkte">points to use for triangulation</param>
        /// <param name="liBruchkanten">input polylines</param>
        /// <param name="clDgmRand">input polyline as DGM border</param>
        /// <param name="csError_PathName">name of error file</param>
        /// <param name="bDoMsg">show information on process</param>
        /// <returns>true if successful</returns>
        /// 
        public bool DoTriangulationVektor(List<Point3D> liPunkte, List<PolyLine3D> liBruchkanten,
            PolyLine3D clDgmRand, string csError_PathName, bool bDoMsg)
        {
            // Unlike the overload that takes string lists, the breakline and border flags start as
            // false here; the data loader is left to set them.
            bool bOK = false;
            //
            // Anlegen eines Datensatzes aus dem Inhalt der Input-Dateien
            m_bMit_Bruchkanten = false;
            m_bMit_Aussenrand = false;
            m_bMit_Datencheck = true;   // Datensaetze checken!

            if (!String.IsNullOrEmpty(csError_PathName))
            {
                //
                // Fehlerdatei oeffnen
                m_csErrorPathName = csError_PathName;
                m_ErrorDatei = new System.IO.StreamWriter(m_csErrorPathName, false);
            }

            String csBounds = String.Empty;
            bOK = LoadAndPrepareDataVektor(liPunkte, liBruchkanten, clDgmRand, out csBounds);

            if (bOK)
            {
                //
                // Triangulation
                bOK = DoTriangulation(bDoMsg);
            }

            if (bOK)
            {
                //
                // Dreieckskanten komprimieren
                KomprimiereDGM(true);
            }

            if (m_ErrorDatei != null)
            {
                m_ErrorDatei.Close();
                m_ErrorDatei = null;
            }
            //
            // Checken, ob Fehler passiert sind
            if (!bOK || m_lErrorLevel != 0) return false;

            return true;

        }    // Ende DoTriangulationVektor
        #endregion

        //**************************************************************
        /// <summary>
        /// Adding an external point to the existing triangulation list
        /// </summary>
        /// <param name="NewPoint">New point to be added</param>
        /// <param name="dAttribut">Attribute of the new point</param>
        /// <returns>success</returns>
        ///**************************************************************
        public bool AddPunktAusserhalbVomRand(Point3D NewPoint, double dAttribut)
        {
            bool bSuccess = false;
            int ind_ap1, ind_sc1, ind_sc2;
            int sLastBorder;   // Anzahl Polgongsegmente
            int ib;
            //
            // add point to points-field
            // ac[] (array of new triangulation areas) should never be more than twice as big as the border of the triangulation model
            int sMaxLen = 4 * m_clRand.Count;
            CL_dgmBORDER[] ac = new CL_dgmBORDER[sMaxLen];   // array of borders to be changed

            // flags for triangulation
            CL_dgmFLAG[] clFlags = new CL_dgmFLAG[9 * m_clPunkte.Count];      // index trianglist item if edge has been checked for swapping

            for (var i = 0; i < ac.Length; i++)
            {
                ac[i] = new CL_dgmBORDER();
            }

            for (int i = 0; i < clFlags.Length; i++)
            {
                clFlags[i] = new CL_dgmFLAG();
            }
            //
            // add new point to point field
            if (!m_clPunkte.AddNewPunkt(NewPoint, null, out ind_ap1))
            {
                return false;
            }

            // The attribute is stored only when the model carries attributes; otherwise dAttribut
            // is ignored.
            if (m_bMit_Attributen) m_clPunkte[ind_ap1].Attribut = dAttribut;

            // get all border lines in ac and calculate the change

            //   *=================* ind_sc2
            //    \                /
            //     \      1       /
            //      \            /
            //       *----------* ind_sc1
            // ind_ap1 should be visible from all border points ind_sc1 / ind_sc2
            //

            // array vorbelegen
            // defined by polygon
            sMaxLen = m_clRand.Count - 1;
            for (ib = 0; ib < sMaxLen; ib++)
            {
                ac[ib].lIndP1 = m_clRand[ib];
                ac[ib].lIndP2 = m_clRand[ib + 1];
                // get border line in trangulation field
                ind_sc1 = m_clPunkte.GetKante(ac[ib].lIndP1, ac[ib].lIndP2, out ind_sc2);
                if (ind_sc1 < 0) return false;   // cannot happen, because border is defined by existing triangle lines
                // Each border segment takes the triangle stored as m_clTriag1 on its edge.
                ac[ib].clTriag = m_clPunkte[ind_sc2].m_clKanten[ind_sc1].m_clTriag1;
            }

            sLastBorder = m_clRand.Count - 1;

            // false marks this call as a single-point extension, not part of the full
            // triangulation.
            if (!TriangAddPunkt_Aussen(ind_ap1, ac, ref sLastBorder, clFlags, false)) return false;
            //
            // re-define border of DGM model
            m_clRand.Clear();
            // Rebuilds the border from the updated chain in the same way as after triangulation:
            // first start point, then every end point.
            m_clRand.Add(ac[0].lIndP1);
            for (ib = 0; ib < sLastBorder; ib++) m_clRand.Add(ac[ib].lIndP2);
            m_clRand.Closed = true;
            m_clRand.Extremwerte(m_clPunkte);
            //
            // Einbau der schon vorhandenen Dreiecskanten:
            if (RedefineDgmKanten()) bSuccess = true;

            return bSuccess;
        }


        //-------------------------------------------------------------
        // Triangulation des Rasters:
        // Die Punkte liegen in einem rechteckigen Raster vor. 
        // Die Kanten sind die geraden Linien durch die Punkte. 

        // public: Triangulation eines Rasters
        public bool TriangulationRaster(int[,] vnRasPktInd, int iAnzZeilen,
                                        int jAnzSpalten)
        {
            if (vnRasPktInd == null) return false;
            if (CountPoints <= 2) {
                ErrorMessage(34050, melbeVikRes.IDS_DGMLIB_34050, melbeVik.DGM_ErrorLevel.DGM_FATAL_ERROR, "");
                return false;
            }

            // Any existing triangles are dropped; the grid replaces the whole mesh.
            Dreiecke.Clear();

            //
            // Schleife ueber alle Punkte des Rasterfelds
            for (int iz = 0; iz < (iAnzZeilen-1); iz++) {
                for (int js = 0; js < (jAnzSpalten-1); js++) {
                    if (vnRasPktInd[iz, js] == -1) continue;

                    // When the left neighbour node is missing, the triangle z1-z3-(iz+1,js-1)
                    // fills the gap that the previous cell could not cover.
                    if (js > 0 && vnRasPktInd[iz, js - 1] == -1 && vnRasPktInd[iz + 1, js - 1] >= 0 && vnRasPktInd[iz + 1, js] >= 0) {
                        AddDreieck(vnRasPktInd[iz, js], vnRasPktInd[iz + 1, js], vnRasPktInd[iz + 1, js - 1]);
                    }
                    //
                    // es gibt wenigstens ein Dreieck
                    if (vnRasPktInd[iz, js + 1] == -1) {
                        if (vnRasPktInd[iz + 1, js + 1] >= 0 && vnRasPktInd[iz + 1, js] >= 0) {
                            AddDreieck(vnRasPktInd[iz, js], vnRasPktInd[iz + 1, js + 1], vnRasPktInd[iz + 1, js]);
                        }
                    } else if (vnRasPktInd[iz + 1, js] == -1) {
                        if (vnRasPktInd[iz + 1, js + 1] >= 0) {
                            AddDreieck(vnRasPktInd[iz, js], vnRasPktInd[iz, js + 1], vnRasPktInd[iz + 1, js + 1]);
                        }
                    } else if (vnRasPktInd[iz + 1, js + 1] == -1) {
                        AddDreieck(vnRasPktInd[iz, js], vnRasPktInd[iz, js + 1], vnRasPktInd[iz + 1, js]);
                    } else
                    {
                        //
                        // alle 4 Punkte liegen in der Ebene:
                        double z1 = Punkte[vnRasPktInd[iz, js]].Koordinaten.Z;
                        double z2 = Punkte[vnRasPktInd[iz, js + 1]].Koordinaten.Z;
                        double z3 = Punkte[vnRasPktInd[iz + 1, js]].Koordinaten.Z;
                        double z4 = Punkte[vnRasPktInd[iz + 1, js + 1]].Koordinaten.Z;
                        bool bOK;
                        // A flat cell takes the z1-z4 diagonal.
                        if (z1 == z3 && z1 == z2 && z1 == z4)
                        {

                            bOK = true;
                        }
                        else if (z1 == z3 && z1 == z2)
                        {
                            int iStdCre = 0;
                            if (js > 0)
                            {
                                //
                                // false, wenn sich Dreileck zweimal im Streichen befindet
                                if (vnRasPktInd[iz + 1, js - 1] != -1 && Punkte[vnRasPktInd[iz + 1, js - 1]].Koordinaten.Z == z1) iStdCre++;
                                if (vnRasPktInd[iz, js - 1] != -1 && Punkte[vnRasPktInd[iz, js - 1]].Koordinaten.Z == z1) iStdCre++;
                                if (iz > 0 && vnRasPktInd[iz - 1, js - 1] != -1 && Punkte[vnRasPktInd[iz - 1, js - 1]].Koordinaten.Z == z1) iStdCre++;
                            }
                            if (iz > 0)
                            {
                                //
                                // false, wenn sich Dreileck zweimal im Streichen befindet
                                if (vnRasPktInd[iz - 1, js] != -1 && Punkte[vnRasPktInd[iz - 1, js]].Koordinaten.Z == z1) iStdCre++;
                                if (vnRasPktInd[iz - 1, js + 1] != -1 && Punkte[vnRasPktInd[iz - 1, js + 1]].Koordinaten.Z == z1) iStdCre++;
                            }
                            bOK = iStdCre <= 1 ? true : false;

                        }
                        else if (z3 == z4 && z3 == z2)
                        {
                            int iStdCre = 0;
                            if (iz < (iAnzZeilen - 2))
                            {
                                //
                                // false, wenn sich Dreileck zweimal im Streichen befindet
                                if (vnRasPktInd[iz + 2, js] != -1 && Punkte[vnRasPktInd[iz + 2, js]].Koordinaten.Z == z3) iStdCre++;
                                if (vnRasPktInd[iz + 2, js + 1] != -1 && Punkte[vnRasPktInd[iz + 2, js + 1]].Koordinaten.Z == z3) iStdCre++;
                                if (js < (jAnzSpalten - 2) && vnRasPktInd[iz + 2, js + 2] != -1 && Punkte[vnRasPktInd[iz + 2, js + 2]].Koordinaten.Z == z3) iStdCre++;
                            }
                            if (js < (jAnzSpalten - 2))
                            {
                                //
                                // false, wenn sich Dreileck zweimal im Streichen befindet
                                if (vnRasPktInd[iz + 1, js + 2] != -1 && Punkte[vnRasPktInd[iz + 1, js + 2]].Koordinaten.Z == z3) iStdCre++;
                                if (vnRasPktInd[iz, js + 2] != -1 && Punkte[vnRasPktInd[iz, js + 2]].Koordinaten.Z == z3) iStdCre++;
                            }
                            bOK = iStdCre <= 1 ? true : false;

                        }
                        else if (z1 == z4 && z1 == z2)
                        {
                            int iStdCre = 0;
                            if (iz > 0)
                            {
                                //
                                // false, wenn sich Dreileck zweimal im Streichen befindet
                                if (vnRasPktInd[iz - 1, js] != -1 && Punkte[vnRasPktInd[iz - 1, js]].Koordinaten.Z == z1) iStdCre++;
                                if (vnRasPktInd[iz - 1, js + 1] != -1 && Punkte[vnRasPktInd[iz - 1, js + 1]].Koordinaten.Z == z1) iStdCre++;
                                if (js < (jAnzSpalten - 2) && vnRasPktInd[iz - 1, js + 2] != -1 && Punkte[vnRasPktInd[iz - 1, js + 2]].Koordinaten.Z == z1) iStdCre++;
                            }
                            if (js < (jAnzSpalten - 2))
                            {
                                //
                                // false, wenn sich Dreileck zweimal im Streichen befindet
                                if (vnRasPktInd[iz, js + 2] != -1 && Punkte[vnRasPktInd[iz, js + 2]].Koordinaten.Z == z1) iStdCre++;
                                if (vnRasPktInd[iz + 1, js + 2] != -1 && Punkte[vnRasPktInd[iz + 1, js + 2]].Koordinaten.Z == z1) iStdCre++;
                            }
                            bOK = iStdCre <= 1 ? false : true;    // Dreieck wird "ueber" die Linien z1-z4 gebildet

                        }
                        else if (z3 == z4 && z3 == z1)
                        {
                            int iStdCre = 0;
                            if (iz < (iAnzZeilen - 2))
                            {
                                //
                                // false, wenn sich Dreileck zweimal im Streichen befindet
                                if (vnRasPktInd[iz + 2, js + 1] != -1 && Punkte[vnRasPktInd[iz + 2, js + 1]].Koordinaten.Z == z1) iStdCre++;
                                if (vnRasPktInd[iz + 2, js] != -1 && Punkte[vnRasPktInd[iz + 2, js]].Koordinaten.Z == z1) iStdCre++;
                                if (js > 0 && vnRasPktInd[iz + 2, js - 1] != -1 && Punkte[vnRasPktInd[iz + 2, js - 1]].Koordinaten.Z == z1) iStdCre++;
                            }
                            if (js > 0)
                            {
                                //
                                // false, wenn sich Dreileck zweimal im Streichen befindet
                                if (vnRasPktInd[iz + 1, js - 1] != -1 && Punkte[vnRasPktInd[iz + 1, js - 1]].Koordinaten.Z == z1) iStdCre++;
                                if (vnRasPktInd[iz, js - 1] != -1 && Punkte[vnRasPktInd[iz, js - 1]].Koordinaten.Z == z1) iStdCre++;
                            }
                            bOK = iStdCre <= 1 ? false : true;    // Dreieck wird "ueber" die Linien z1-z4 gebildet

                        }
                        else if (z1 == z4)
                        {
                            if (z3 < z1 && z2 < z1 || z3 > z1 && z2 > z1)
                            {
                                bOK = false;
                            }
                            else
                            {
                                bOK = true;
                            }
                        }
                        else if (z3 == z2)
                        {
                            if (z1 < z3 && z4 < z3 || z1 > z3 && z4 > z3)
                            {
                                bOK = true;
                            }
                            else
                            {
                                bOK = false;
                            }
                        }
                        else
                        {
                            // Es liegen 4 Punkte vor, die alle auf verschiedenen Hoehenebenen liegen


                            Point3D[] sP = new Point3D[4];
                            double str_1234 = 0, ein_1234 = 0, fall_1234 = 0;
                            double str_123 = 0, ein_123 = 0, fall_123 = 0;
                            double str_234 = 0, ein_234 = 0, fall_234 = 0;
                            double str_134 = 0, ein_134 = 0, fall_134 = 0;
                            double str_124 = 0, ein_124 = 0, fall_124 = 0;

                            double dDiff1, dDiff2;

                            // sP holds the four nodes in the order z1, z3, z2, z4.
                            sP[0] = Punkte[vnRasPktInd[iz, js]].Koordinaten;
                            sP[1] = Punkte[vnRasPktInd[iz + 1, js]].Koordinaten;
                            sP[2] = Punkte[vnRasPktInd[iz, js + 1]].Koordinaten;
                            sP[3] = Punkte[vnRasPktInd[iz + 1, js + 1]].Koordinaten;

                            // The dip of the plane fitted through all four nodes is compared with
                            // the dips of the two triangles of each split; the split whose
                            // triangles differ less in total from the fitted plane is taken. If
                            // the plane fit does not return 0, the z1-z4 diagonal is used.
                            if (aldenorGeo.EinfallenStreichen(sP, 4, ref str_1234, ref ein_1234, ref fall_1234) == 0)
                            {
                                // These triangles z3-z1-z2 and z3-z4-z2 share the z2-z3 diagonal.
                                Punkte.Einfallen(vnRasPktInd[iz + 1, js], vnRasPktInd[iz, js], vnRasPktInd[iz, js + 1], true, ref str_123, ref ein_123, ref fall_123);
                                Punkte.Einfallen(vnRasPktInd[iz + 1, js], vnRasPktInd[iz + 1, js + 1], vnRasPktInd[iz, js + 1], true, ref str_234, ref ein_234, ref fall_234);
                                dDiff1 = aldenorGeo.MinAbsDiffWinkel(ein_1234, ein_123);
                                dDiff1 += aldenorGeo.MinAbsDiffWinkel(ein_1234, ein_234);

                                // These triangles z1-z3-z4 and z1-z2-z4 share the z1-z4 diagonal.
                                Punkte.Einfallen(vnRasPktInd[iz, js], vnRasPktInd[iz + 1, js], vnRasPktInd[iz + 1, js + 1], true, ref str_134, ref ein_134, ref fall_134);
                                Punkte.Einfallen(vnRasPktInd[iz, js], vnRasPktInd[iz, js + 1], vnRasPktInd[iz + 1, js + 1], true, ref str_124, ref ein_124, ref fall_124);
                                dDiff2 = aldenorGeo.MinAbsDiffWinkel(ein_1234, ein_134);
                                dDiff2 += aldenorGeo.MinAbsDiffWinkel(ein_1234, ein_124);

                                if (dDiff1 < dDiff2)
                                    bOK = false;
                                else
                                    bOK = true;
                            }
                            else
                            {
                                bOK = true;
                            }

                        }  // Ende if.. else
                        //
                        // Dreieck z1-z4 mit zwei Dreiecken aufteilen
                        if (bOK)
                        {
                            // Both diagonals add their two triangles in the same vertex order, so
                            // the cell's triangles have the same orientation.
                            AddDreieck(vnRasPktInd[iz, js], vnRasPktInd[iz, js + 1], vnRasPktInd[iz + 1, js + 1]);
                            AddDreieck(vnRasPktInd[iz + 1, js + 1], vnRasPktInd[iz + 1, js], vnRasPktInd[iz, js]);

                        }
                        else
                        {
                            //
                            // Dreieck z2-z3 mit zwei Dreiecken aufteilen
                            AddDreieck(vnRasPktInd[iz, js], vnRasPktInd[iz, js + 1], vnRasPktInd[iz + 1, js]);
                            AddDreieck(vnRasPktInd[iz, js + 1], vnRasPktInd[iz + 1, js + 1], vnRasPktInd[iz + 1, js]);

                        }    // end if (bOK)...
                    }
                }   // Ende js < jAnzSpalten - 1.. 

            }      // Ende iz < iAnzZeilen - 1..

            return true;
        }   // Ende TriangulationRaster

        //--------------------------------------------------------------
        // Bestimmung des des Rasters
        // Rueckgabe:
        //     Anzahl der Zeilen und Spalten des Rasters
        // Funktionswert = false bei Fehler, z.B. kein Raster


        internal bool DefineRasterDimension(ref int iAnzZeilen, ref int jAnzSpalten)
        {

            // At least three points are needed to compare two directions.
            if (CountPoints <= 2)
            {
                return false;
            }
            int is1, is2;

            double dx, dy;
            double dRicht, dRicht_alt;

            double dRichtOld = aldenor.TG.CLgtcTG.georoundoff;
            aldenor.TG.CLgtcTG.georoundoff = 0.0000000000001;   // Genauigkeit fuer Vergleiche

            dx = Punkte[1].Koordinaten.X - Punkte[0].Koordinaten.X;
            dy = Punkte[1].Koordinaten.Y - Punkte[0].Koordinaten.Y;
            dRicht = aldenorGeo.Richtungswinkel(dx, dy);

            is1 = 0;
            do
            {
                is1++;
                is2 = is1 + 1;

                dx = Punkte[is2].Koordinaten.X - Punkte[is1].Koordinaten.X;
                dy = Punkte[is2].Koordinaten.Y - Punkte[is1].Koordinaten.Y;
                dRicht_alt = aldenorGeo.Richtungswinkel(dx, dy);

            } while (Math.Abs(dRicht - dRicht_alt) < 3 && is1 < CountPoints - 2);

            jAnzSpalten = is1 + 1;
            // Points left over after the last full row are dropped by the floor.
            iAnzZeilen = (int)Math.Floor((double)CountPoints / (double)jAnzSpalten);

            // The shared tolerance is restored on the success path before returning.
            aldenor.TG.CLgtcTG.georoundoff = dRichtOld;

            return true;

        }


        //**************************************************************
        /// <summary>
        /// Triangulation for raster and no returen value if raster size will not be returned 
        /// </summary>
        /// <param name="iAnzZeilen">number of rows</param>
        /// <param name="jAnzSpalten">number of columns</param>
        /// <returns>success</returns>
        ///**************************************************************
        public bool DoTriangulationRaster(int iAnzZeilen, int jAnzSpalten)
        {

            // Fewer than three points are rejected before the tolerance is changed, so nothing
            // needs resetting.
            if (CountPoints <= 2)
            {
                ErrorMessage(34050, melbeVikRes.IDS_DGMLIB_34050, DGM_ErrorLevel.DGM_FATAL_ERROR, "");
                return false;
            }

            double dOldRoundoff = aldenor.TG.CLgtcTG.georoundoff;
            aldenor.TG.CLgtcTG.georoundoff = 0.0000000000001;   // Genauigkeit fuer Vergleiche

            // Every node is filled here, so no cell is missing a node.
            int[,] vnRasPktInd = new int[iAnzZeilen, jAnzSpalten];   // Array for point indices if raster is used

            for (int i = 0; i < iAnzZeilen; i++)
            {
                for (int j = 0; j < jAnzSpalten; j++)
                {
                    vnRasPktInd[i, j] = jAnzSpalten * i + j;
                }
            }

            if (TriangulationRaster(vnRasPktInd, iAnzZeilen, jAnzSpalten))
            {
                if (!MitAussenrand)
                {
                    //
                    // aktuell gibt es keinen Aussenrand
                    // Es wird ein Aussenrand definiert (obere, rechte, untere und linke Kante):
                    if (m_clRand == null)
                    {
                        m_clRand = new CL_melbeVik_POLYGON();
                    }

                    // erste Zeile
                    for (int j = 0; j < jAnzSpalten; j++)
                    {
                        int iInd = j;
                        m_clRand.Add(iInd);
                    }
                    // rechte Spalte
                    for (int i = 1; i < iAnzZeilen - 1; i++)
                    {
                        int iInd = ((i) * jAnzSpalten) + (jAnzSpalten - 1);
                        m_clRand.Add(iInd);
                    }
                    // letzte Zeile
                    for (int j = 1; j <= jAnzSpalten; j++)
                    {
                        // Counting back from rows * columns gives the last row of the grid.
                        int iInd = (iAnzZeilen * jAnzSpalten - j);
                        m_clRand.Add(iInd);
                    }
                    // linke Spalte
                    for (int i = iAnzZeilen - 2; i >= 0; i--)
                    {
                        int iInd = (i) * jAnzSpalten;
                        m_clRand.Add(iInd);
                    }
                    m_clRand.Extremwerte(m_clPunkte);
                }

                // save triangles edges:
                if (RedefineDgmKanten())
                {
                    //
                    aldenor.TG.CLgtcTG.georoundoff = dOldRoundoff;   // Genauigkeit fuer Vergleiche
                    return true;
                }
            }

            aldenor.TG.CLgtcTG.georoundoff = dOldRoundoff;   // Genauigkeit fuer Vergleiche
            ErrorMessage(34044, melbeVikRes.IDS_DGMLIB_34044, DGM_ErrorLevel.DGM_FATAL_ERROR, "");
            return false;

        }      // Ende DoTriangulationRaster

        //**************************************************************
        /// <summary>
        /// Triangulation for raster  
        /// </summary>
        /// <returns>success</returns>
        ///**************************************************************
        public bool DoTriangulationRaster()
        {
            int iAnzZeilen = 0;
            int jAnzSpalten = 0;

            if (CountPoints <= 2)
            {
                ErrorMessage(34050, melbeVikRes.IDS_DGMLIB_34050, DGM_ErrorLevel.DGM_FATAL_ERROR, "");
                return false;
            }

            if (!DefineRasterDimension(ref iAnzZeilen, ref jAnzSpalten)) return false;

            return DoTriangulationRaster(iAnzZeilen, jAnzSpalten);

        }      // Ende DoTriangulationRaster


        //**************************************************************
        /// <summary>
        /// Volumen of the triangulation solid
        /// </summary>
        /// <param name="dReferenzHoehe">reference height</param>
        /// <return>volumn of the solid</return>
        /// <remarks>
        /// This method is used, if the triangulation is closed to a body,
        /// for example, the underside is modeled by four triangles.
        /// </remarks>
        ///**************************************************************
        public double Volumen(double dReferenzHoehe)
        {
            int i, ip1, ip2, ip3;
            double dVol = 0;

            for (i = 0; i < Dreiecke.Count; i++)
            {
                // A negative first index marks a deleted triangle, which is skipped.
                if (Dreiecke[i].m_lIndPkt1 >= 0)
                {
                    ip1 = Dreiecke[i].m_lIndPkt1;
                    ip2 = Dreiecke[i].m_lIndPkt2;
                    ip3 = Dreiecke[i].m_lIndPkt3;

                    double dz, dFlae;
                    dz = Punkte[ip1].Koordinaten.Z + Punkte[ip2].Koordinaten.Z + Punkte[ip3].Koordinaten.Z - 3.0 * dReferenzHoehe;

                    dFlae = Punkte[ip1].Koordinaten.X * (Punkte[ip2].Koordinaten.Y - Punkte[ip3].Koordinaten.Y)
                          + Punkte[ip2].Koordinaten.X * (Punkte[ip3].Koordinaten.Y - Punkte[ip1].Koordinaten.Y)
                          + Punkte[ip3].Koordinaten.X * (Punkte[ip1].Koordinaten.Y - Punkte[ip2].Koordinaten.Y);

                    // The absolute value makes the area independent of vertex order, so triangle
                    // orientation does not change the sign; only the heights do.
                    dFlae = Math.Abs(dFlae) * 0.5;
                    dz = dz * dFlae / 3.0;

                    dVol += dz;
                }
            }
            return dVol;
        }      // End Volumen

        //**************************************************************
        /// <summary>
        /// Volumen unter- bzw. oberhalb einer Referenzhoehe
        /// </summary>
        /// <param name="dReferenzHoehe">reference height</param>
        /// <param name="dVolumeUnder">volumn under the reference height</param>
        /// <param name="dVolumeOver">volumn above the reference height</param>
        ///**************************************************************
        private void Volumen(double dReferenzHoehe, ref double dVolumeUnder,
                              ref double dVolumeOver)
        {
            int i, ip1, ip2, ip3;
            double dVol;
            dVolumeUnder = 0.0;
            dVolumeOver = 0.0;


            for (i = 0; i < Dreiecke.Count; i++)
            {
                if (Dreiecke[i].m_lIndPkt1 >= 0)
                {
                    ip1 = Dreiecke[i].m_lIndPkt1;
                    ip2 = Dreiecke[i].m_lIndPkt2;
                    ip3 = Dreiecke[i].m_lIndPkt3;

                    double dz, dFlae;
                    dz = Punkte[ip1].Koordinaten.Z + Punkte[ip2].Koordinaten.Z + Punkte[ip3].Koordinaten.Z - 3.0 * dReferenzHoehe;

                    dFlae = Punkte[ip1].Koordinaten.X * (Punkte[ip2].Koordinaten.Y - Punkte[ip3].Koordinaten.Y)
                          + Punkte[ip2].Koordinaten.X * (Punkte[ip3].Koordinaten.Y - Punkte[ip1].Koordinaten.Y)
                          + Punkte[ip3].Koordinaten.X * (Punkte[ip1].Koordinaten.Y - Punkte[ip2].Koordinaten.Y);

                    dFlae = Math.Abs(dFlae) * 0.5;
                    dVol = dz * dFlae / 3.0;

                    if (dVol < 0.0)
                        dVolumeUnder += dVol;
                    else
                        dVolumeOver += dVol;
                }
            }
        }       // Ende Volumen



        //**************************************************************
        /// <summary>
        /// Compute the area under the surface
        /// </summary>
        /// <param name="dGrdFlaeche">resulting ground area</param>
        /// <param name="dOberFlaeche">resulting surface area</param>
        /// <remarks>
        /// Surface are means all triangles. As an example,  in a raster
        /// underneath, there is only one triangle per squared unit used.
        /// </remarks>
        ///**************************************************************
        public void Flaechen(out double dGrdFlaeche, out double dOberFlaeche)
        {
            dGrdFlaeche = 0.0;
            dOberFlaeche = 0.0;

            double dGrd, dOber;   // inhalt 
            for (int i = 0; i < Dreiecke.Count; i++)
            {
                if (Dreiecke[i].m_lIndPkt1 >= 0)
                {
                    Dreiecke[i].Flaechen(Punkte, out dGrd, out dOber);
                    dGrdFlaeche = dGrdFlaeche + dGrd;
                    dOberFlaeche = dOberFlaeche + dOber;
                }
            }
        }       // Ende Flaechen

    }  // end class CL_melbeVik
}       // ende namespace
