/*
 * Keeps a triangulated terrain net consistent while it is edited: points in m_clPunkte carry
 * per-point edge records, each naming up to two triangles (m_clTriag1, m_clTriag2) and a
 * break-line type, alongside the triangle list m_clDreieck, the outer border m_clRand and the
 * break or inner-border polygons m_clBrks. Triangles are added, swapped across a shared edge (with
 * rollback), split by inserted points or deleted along a line, and every change updates the edge
 * records in step with the triangle vertices. Compaction removes unflagged points by moving the
 * last point into each gap, renumbers every reference, compacts the triangle list, purges
 * degenerate polygons and then rebuilds all edges from the triangles. Polygons use -1 entries as
 * breakers at which they are split into separate open break lines.
 */
using System;

namespace aldenor.DGM
{
    public partial class CL_melbeVik
    {
        #region Consolidate-Net
        /// <summary>
        /// Returns the triangle for three point indices, creating it only if no triangle on the
        /// same points exists yet; returns null when its edges cannot be registered.
        /// </summary>
        public CL_melbeVik_TRIANG AddDreieckConsideringIdentPoints(int _ind1, int _ind2, int _ind3)
        {
            CL_melbeVik_TRIANG clTrg = null;
            int lind1 = _ind1;
            int lind2 = _ind2;
            int lind3 = _ind3;

            // A non-negative m_lIndexIdent redirects the index to the point it is identical to, so
            // duplicates share one vertex; for example, if point 5 has m_lIndexIdent 2, the
            // triangle is built on point 2 instead.
            if (
                this.m_clPunkte[_ind1].m_lIndexIdent >= 0
            )
            {
                lind1 = this.m_clPunkte[_ind1].m_lIndexIdent;
            }
            if (
                this.m_clPunkte[_ind2].m_lIndexIdent >= 0
            )
            {
                lind2 = this.m_clPunkte[_ind2].m_lIndexIdent;
            }
            if (
                this.m_clPunkte[_ind3].m_lIndexIdent >= 0
            )
            {
                lind3 = this.m_clPunkte[_ind3].m_lIndexIdent;
            }

            // The lookup runs on the redirected indices, so two requests naming different
            // duplicates of the same points return the same triangle.
            clTrg = this.DreieckExist(lind1, lind2, lind3);
            if (clTrg is null)
            {
                clTrg = new CL_melbeVik_TRIANG(lind1, lind2, lind3);
                // On failure the new triangle is returned as null and is never added to
                // m_clDreieck.
                if (this.m_clPunkte.SaveDreieckskanten(
                            lind1, lind2, lind3,
                            clTrg
                   ) == false)
                {
                    return null;
                }
                else
                {
                    this.m_clDreieck.Add(clTrg);
                    // Orientation is fixed after the edges are saved and the triangle is listed.
                    clTrg.CheckCounterClock(this.m_clPunkte);
                }
            }

            // The three points are marked as used whether the triangle was new or already existed;
            // MarkUndef_Punkte and UpdatePunkteListe later rely on this flag.
            this.m_clPunkte[lind1].Beruecksichtigen = true;
            this.m_clPunkte[lind2].Beruecksichtigen = true;
            this.m_clPunkte[lind3].Beruecksichtigen = true;

            return clTrg;
        }
        #endregion Consolidate-Net

        #region TriangSwap

        /// <summary>
        /// Computes the three interior angles from the 2D side lengths; wkl1, wkl2 and wkl3 are the
        /// angles at ind1, ind2 and ind3.
        /// </summary>
        internal void Triang_Innenwinkel(
            int ind1, int ind2, int ind3,
            out double wkl1, out double wkl2, out double wkl3)
        {
            double side1 = this.m_clPunkte[ind2].m_dKoord.Distance2D(this.m_clPunkte[ind3].m_dKoord);
            double side2 = this.m_clPunkte[ind1].m_dKoord.Distance2D(this.m_clPunkte[ind3].m_dKoord);
            double side3 = this.m_clPunkte[ind1].m_dKoord.Distance2D(this.m_clPunkte[ind2].m_dKoord);
            // Law of cosines, with side1 opposite ind1 and side2 opposite ind2; for an equilateral
            // triangle both cosines are 0.5.
            double lCos1 = (side2 * side2 + side3 * side3 - side1 * side1) / (2.0 * side2 * side3);
            double lCos2 = (side1 * side1 + side3 * side3 - side2 * side2) / (2.0 * side1 * side3);
            // Rounding can push a cosine just outside [-1, 1], where Math.Acos returns NaN, so
            // both values are clamped first.
            if (lCos1 < -1.0)
            {
                lCos1 = -1.0;
            }
            if (lCos1 > 1.0)
            {
                lCos1 = 1.0;
            }
            if (lCos2 < -1.0)
            {
                lCos2 = -1.0;
            }
            if (lCos2 > 1.0)
            {
                lCos2 = 1.0;
            }
            wkl1 = Math.Acos(lCos1) * GEO.aldenorGeo.Rho;
            wkl2 = Math.Acos(lCos2) * GEO.aldenorGeo.Rho;
            // The third angle is taken from the angle sum, which the code treats as 200; an
            // equilateral triangle therefore gives 200/3 for each angle.
            wkl3 = 200.0 - wkl1 - wkl2;
        }
        // Testet, ob die Diagonale zweier Dreiecke >schwach< konvex ist,
        // denn nur in diesem Fall ergibt kanten-swapping Sinn
        public bool Dreieckspaar_konvex(
            int ind1, int ind2, int ind3, int ind4)
        {
            // Splits the quadrilateral ind1, ind3, ind2, ind4 (shared edge ind1-ind2) four ways:
            // wkl1/wkl4 are the angles at ind1 in the current triangles, wkl3 the angle at ind3,
            // wkl7 the angle 3-1-4, wkl8 the angle 1-3-4 and wkl11 the angle 2-3-4.
            double wkl1, wkl2, wkl3;
            Triang_Innenwinkel(ind1, ind2, ind3, out wkl1, out wkl2, out wkl3);
            double wkl4, wkl5, wkl6;
            Triang_Innenwinkel(ind1, ind2, ind4, out wkl4, out wkl5, out wkl6);
            double wkl7, wkl8, wkl9;
            Triang_Innenwinkel(ind1, ind3, ind4, out wkl7, out wkl8, out wkl9);
            double wkl10, wkl11, wkl12;
            Triang_Innenwinkel(ind2, ind3, ind4, out wkl10, out wkl11, out wkl12);

            // If ind4 sits in line with ind3 and one of ind1 or ind2, the new diagonal would
            // produce a flat triangle, so the pair is rejected.
            if (wkl11 < 0.0001 || wkl8 < 0.0001)
            {
                return false;
            }

            // At ind3, both angles toward ind4 must fit inside the angle 1-3-2, which means the
            // ray from ind3 to ind4 passes between ind1 and ind2; equality is accepted, hence the
            // weak convexity.
            if (wkl11 <= wkl3 && wkl8 <= wkl3)
            {
                // At ind1, the angle 3-1-4 must equal the sum of the two existing angles there.
                // For example, with wkl1 = 50 and wkl4 = 60, wkl7 must be 110 within 0.001; if
                // ind3 and ind4 lay on the same side of ind1-ind2, it would be about 10 and the
                // test fails.
                if (Math.Abs(wkl7 - (wkl1 + wkl4)) < 0.001)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Tauscht die gemeinsame Kante (ind1, ind2) zweier benachbarter Dreiecke
        /// gegen die Diagonale (ind3, ind4). Laesst sich der neue Kantenverbund
        /// nicht aufbauen, wird der bisherige Zustand wiederhergestellt.
        /// </summary>
        public bool TauscheDreiecke(
            CL_melbeVik_TRIANG clTriang, CL_melbeVik_TRIANG clTriang2,
            int ind1, int ind2, int ind3, int ind4)
        {
            // bisherige Kanten beider Dreiecke aufheben
            this.m_clPunkte.LoescheKante(ind1, ind2, clTriang);
            this.m_clPunkte.LoescheKante(ind1, ind3, clTriang);
            this.m_clPunkte.LoescheKante(ind2, ind3, clTriang);
            // The shared edge ind1-ind2 is released once for each triangle, since its record
            // refers to both.
            this.m_clPunkte.LoescheKante(ind1, ind2, clTriang2);
            this.m_clPunkte.LoescheKante(ind1, ind4, clTriang2);
            this.m_clPunkte.LoescheKante(ind2, ind4, clTriang2);

            // neue Dreiecke (ind1, ind3, ind4) und (ind2, ind3, ind4)
            clTriang.m_lIndPkt1 = ind1;
            clTriang.m_lIndPkt2 = ind3;
            clTriang.m_lIndPkt3 = ind4;
            clTriang2.m_lIndPkt1 = ind2;
            clTriang2.m_lIndPkt2 = ind3;
            clTriang2.m_lIndPkt3 = ind4;
            // Rewriting the vertex fields can reverse the orientation, so both triangles are
            // re-oriented before their edges are registered.
            clTriang.CheckCounterClock(this.m_clPunkte);
            clTriang2.CheckCounterClock(this.m_clPunkte);

            // Parallel arrays list the six new edge assignments; the new shared diagonal ind3-ind4
            // appears twice, once for each triangle, so its record ends up naming both.
            int[] lNeuAnf = { ind1, ind1, ind3, ind2, ind2, ind3 };
            int[] lNeuEnd = { ind3, ind4, ind4, ind3, ind4, ind4 };
            CL_melbeVik_TRIANG[] clNeuTrg = { clTriang, clTriang, clTriang, clTriang2, clTriang2, clTriang2 };

            int nAngelegt = 0;
            // Registration stops at the first edge that UpdateKante cannot create, and nAngelegt
            // then counts how many succeeded, in array order.
            while (
                nAngelegt < lNeuAnf.Length
                && this.m_clPunkte.UpdateKante(lNeuAnf[nAngelegt], lNeuEnd[nAngelegt], clNeuTrg[nAngelegt]) != null
            )
            {
                nAngelegt++;
            }
            // All six edges succeeded, so the swap stands.
            if (nAngelegt == lNeuAnf.Length)
            {
                return true;
            }

            // bereits angelegte neue Kanten wieder entfernen ...
            for (int n = nAngelegt - 1; n >= 0; n--)
            {
                // Only the edges that were actually created are removed, in reverse order, before
                // the old edges are registered again.
                this.m_clPunkte.LoescheKante(lNeuAnf[n], lNeuEnd[n], clNeuTrg[n]);
            }

            // ... und den bisherigen Zustand wiederherstellen
            this.m_clPunkte.UpdateKante(ind1, ind2, clTriang);
            this.m_clPunkte.UpdateKante(ind1, ind3, clTriang);
            this.m_clPunkte.UpdateKante(ind2, ind3, clTriang);
            this.m_clPunkte.UpdateKante(ind1, ind2, clTriang2);
            this.m_clPunkte.UpdateKante(ind1, ind4, clTriang2);
            this.m_clPunkte.UpdateKante(ind2, ind4, clTriang2);
            clTriang.m_lIndPkt1 = ind1;
            clTriang.m_lIndPkt2 = ind2;
            clTriang.m_lIndPkt3 = ind3;
            clTriang2.m_lIndPkt1 = ind1;
            clTriang2.m_lIndPkt2 = ind2;
            clTriang2.m_lIndPkt3 = ind4;
            // The vertices are restored in the order (ind1, ind2, ind3) and (ind1, ind2, ind4),
            // and orientation is recomputed, so the stored vertex order may differ from what it
            // was before the call.
            clTriang.CheckCounterClock(this.m_clPunkte);
            clTriang2.CheckCounterClock(this.m_clPunkte);

            return false;
        }
        /// <summary>
        /// Decides whether to swap the edge ind1-ind2 to the diagonal ind3-ind4 and carries out the
        /// swap; returns true only when TauscheDreiecke succeeded.
        /// </summary>
        private bool SwapTriang(
            CL_melbeVik_TRIANG clTriang, CL_melbeVik_TRIANG clTriang2,
            int ind1, int ind2, int ind3, int ind4,
            bool bOptimal)
        {
            // bOptimal     == TRUE  neuer Punkt wird eingefuegt (Optimierung)
            // bOptimal     == FALSE keine Optimierung, DGM-Ungueltigkeiten werden
            //                beseitigt.
            double dist1, dist2;
            bool bReturn;
            bool bDoSwap = false;

            bReturn = false;
            // Nothing is swapped unless the quadrilateral passes the convexity test, in either
            // mode.
            if (this.Dreieckspaar_konvex(ind1, ind2, ind3, ind4))
            {
                if (bOptimal)
                {
                    // In the optimising mode, an edge ind1-ind2 that carries a break-line type is
                    // never swapped away.
                    if (
                        this.m_clPunkte.IsBruchkante(ind1, ind2) == E_melbeVik_Poly.KEINE_KANTE
                    )
                    {
                        int ind, ind5;
                        // If the diagonal carries a break-line type, the swap is done when no edge
                        // ind3-ind4 exists yet (GetKante returns -1) or when the existing edge
                        // record has no triangle attached.
                        if (this.m_clPunkte.IsBruchkante(ind3, ind4) != E_melbeVik_Poly.KEINE_KANTE)
                        {
                            ind = this.m_clPunkte.GetKante(ind3, ind4, out ind5);
                            bDoSwap = ind == -1;
                            if (bDoSwap == false)
                            {
                                bDoSwap = this.m_clPunkte[ind5].m_clKanten[ind].m_clTriag1 == null;
                            }
                        }
                        else
                        {
                            // Without a break line on the diagonal, the shorter diagonal wins;
                            // both values come from the same DIST_2_DXDY measure, so only their
                            // comparison matters.
                            dist1 =
                                GEO.aldenorGeo.DIST_2_DXDY(
                                    this.m_clPunkte[ind1].m_dKoord.X - this.m_clPunkte[ind2].m_dKoord.X,
                                    this.m_clPunkte[ind1].m_dKoord.Y - this.m_clPunkte[ind2].m_dKoord.Y);
                            dist2 =
                                GEO.aldenorGeo.DIST_2_DXDY(
                                    this.m_clPunkte[ind3].m_dKoord.X - this.m_clPunkte[ind4].m_dKoord.X,
                                    this.m_clPunkte[ind3].m_dKoord.Y - this.m_clPunkte[ind4].m_dKoord.Y);

                            // For example, if ind1-ind2 measures 10 and ind3-ind4 measures 6, the
                            // swap goes ahead, provided no edge ind3-ind4 is already defined.
                            if (
                                dist2 < dist1
                            )
                            {
                                ind = this.m_clPunkte.GetKante(ind3, ind4, out ind5);
                                if (ind == -1)
                                {
                                    // No edge twisting, if there would be an border edge
                                    bDoSwap = true;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // NOT OPTIMAL !!!!
                    // Swap to eliminate invalid triangle pairs
                    bDoSwap = true;
                }
            }

            // bDoSwap stays false when the pair is not convex, so nothing changes in that case.
            if (bDoSwap)
            {
                bReturn = TauscheDreiecke(clTriang, clTriang2, ind1, ind2, ind3, ind4);
            }

            return bReturn;
        }
        /// <summary>
        /// Forces every break line that crosses a free diagonal into the net by swapping, then
        /// reports break edges that still have no triangle: 1 if none remain, 0 if they were listed
        /// in the error file, and -1 if they were found but not listed.
        /// </summary>
        internal int SwapTriangIfFreeDiagonaleIsBrk(bool bDoErrMsg)
        {
            CL_melbeVik_Kante k;
            CL_melbeVik_TRIANG clTriang, clTriang2;
            int ind1, ind2;
            int ind3, ind4;
            bool bDoAgain;
            int nRetVal = 1;
            bool bOnce;
            string cZeile;

            // A successful swap changes the edge lists being scanned, so whole passes repeat until
            // one pass makes no swap.
            do
            {
                bDoAgain = false;
                for (int jP = 0; jP < this.m_clPunkte.Count; jP++)
                {
                    for (int n = 0; n < this.m_clPunkte[jP].AnzKanten; n++)
                    {
                        k = this.m_clPunkte[jP].m_clKanten[n];
                        // Only non-break edges with a triangle on each side can be swapped.
                        if (k.m_eBruchkante == E_melbeVik_Poly.KEINE_KANTE && k.m_clTriag2 != null)
                        {
                            clTriang = k.m_clTriag1;
                            clTriang2 = k.m_clTriag2;

                            ind1 = jP;
                            ind2 = k.m_lIndPkt2;
                            // Index3 yields the third vertex of each triangle besides ind1 and
                            // ind2, so ind3 and ind4 are the points opposite the shared edge.
                            ind3 = clTriang.Index3(ind1, ind2);
                            ind4 = clTriang2.Index3(ind1, ind2);

                            if (
                                this.m_clPunkte.IsBruchkante(ind3, ind4) != E_melbeVik_Poly.KEINE_KANTE
                            )
                            {
                                // The non-optimising mode swaps whenever the pair is convex, which
                                // is what turns the break diagonal into a real edge.
                                if (
                                    this.SwapTriang(clTriang, clTriang2, ind1, ind2, ind3, ind4, false)
                                )
                                {
                                    bDoAgain = true;
                                }
                            }
                        }
                    }
                }
            }
            while (bDoAgain);

            // The second phase looks for break-typed edge records whose m_clTriag1 is null,
            // meaning the break line is not part of any triangle.
            nRetVal = 1;  // jedenfalls ok
                          // Testen auf Randbruchkanten:
            bOnce = true;
            for (int jP = 0; jP < this.m_clPunkte.Count; jP++)
            {
                for (int n = 0; n < this.m_clPunkte[jP].AnzKanten; n++)
                {
                    k = this.m_clPunkte[jP].m_clKanten[n];
                    if (k.m_eBruchkante != E_melbeVik_Poly.KEINE_KANTE && k.m_clTriag1 == null)
                    {
                        ind1 = jP;
                        ind2 = k.m_lIndPkt2;
                        // Each such edge downgrades the result: to 0 when messages can be written
                        // to the open error file, otherwise to -1.
                        if (bDoErrMsg && this.ErrorDateiOpen)
                        {
                            nRetVal = 0;  // nicht ok, laesst sich jedoch korrigieren
                            // The header message is printed once, before the first listed edge;
                            // every edge then gets its own coordinate line.
                            if (bOnce)
                            {
                                this.PrintMessage(Properties.melbeVikRes.IDS_DGMLIB_34000);
                            }
                            bOnce = false;
                            cZeile =
                                string.Format(
                                    "*** ({0:F3}, {1:F3}, {2:F3}) - ({3:F3}, {4:F3}, {5:F3})",
                                    this.m_clPunkte[ind1].m_dKoord.X, this.m_clPunkte[ind1].m_dKoord.Y, this.m_clPunkte[ind1].m_dKoord.Z,
                                    this.m_clPunkte[ind2].m_dKoord.X, this.m_clPunkte[ind2].m_dKoord.Y, this.m_clPunkte[ind2].m_dKoord.Z);
                            this.PrintMessage("\n" + cZeile);
                        }
                        else
                        {
                            nRetVal = -1;  // nicht ok, laesst sich auch nicht korrigieren
                        }
                    }
                }
            }
            return nRetVal;
        }
        #endregion TriangSwap

        #region Komprimieren
        /// <summary>
        /// Clears the used flag of points that are on no border or break polygon and have no edges,
        /// and returns true if any flag was cleared; an empty point list returns false.
        /// </summary>
        internal bool MarkUndef_Punkte()
        {
            bool bFound = false;
            if (
                this.m_clPunkte.Count < 1
            )
            {
                return bFound;
            }
            for (int jP = 0; jP < this.m_clPunkte.Count; jP++)
            {
                if (
                    this.m_clPunkte[jP].m_bBeruecksichtigen
                )
                {
                    int lIndBrk;
                    // Points on the outer border or on any break polygon stay flagged even without
                    // edges.
                    if (!this.PunktVonBruchkante(jP, E_melbeVik_CheckPoly.ALL, -1, out lIndBrk))
                    {
                        if (this.m_clPunkte.ExistPktKanten(jP) == false)
                        {
                            this.m_clPunkte[jP].m_bBeruecksichtigen = false;
                            bFound = true;
                        }
                    }
                }
            }
            return bFound;
        }
        /// <summary>
        /// Removes every point whose used flag is false and renumbers all references. Returns false
        /// only when nothing needed removing; an empty list, or a list emptied during removal,
        /// returns true.
        /// </summary>
        internal bool UpdatePunkteListe()
        {
            bool bFound;
            if (
                this.m_clPunkte.Count < 1
            )
            {
                // An empty list reports true, so eKomprimiereDGM still rebuilds the edges.
                return true;
            }
            bFound = false;
            for (int jP = 0; jP < this.m_clPunkte.Count; jP++)
            {
                if (
                    this.m_clPunkte[jP].m_bBeruecksichtigen == false
                )
                {
                    bFound = true;
                    break;
                }
            }
            // Points are removed only when at least one of them is unflagged.
            if (bFound == false)
            {
                return false;
            }

            // Zuerst neue Dreiecksindices:
            for (int jP = 0; jP < this.m_clPunkte.Count; jP++)
            {
                if (
                    this.m_clPunkte[jP].m_bBeruecksichtigen == false
                )
                {
                    // Triangles touching a removed point are deleted before any index changes,
                    // while the point indices still match.
                    this.m_clDreieck.DelDreieckeZuPkt(jP, this.m_clPunkte);
                }
            }

            // Austauschen des letzten gueltigen Punktes mit dem ersten ungueltigen:
            for (int jP = 0; jP < this.m_clPunkte.Count; jP++)
            {
                if (
                    this.m_clPunkte[jP].m_bBeruecksichtigen == false
                )
                {
                    // Unflagged points at the tail are dropped first, so the point moved into slot
                    // jP is always a flagged one.
                    while (
                        this.m_clPunkte[this.m_clPunkte.Count - 1].m_bBeruecksichtigen == false
                    )
                    {
                        m_clPunkte.RemoveAt(m_clPunkte.Count - 1);
                        if (m_clPunkte.Count == 0)
                        {
                            // darf gar nicht sein
                            // zumindest 3 Punkte bleiben dann immer uebrig
                            return true;
                        }
                    }
                    // If the tail removal reached slot jP, every remaining point is flagged and
                    // the loop ends.
                    if (jP >= this.m_clPunkte.Count)
                    {
                        break;
                    }
                    // letzten jetzt auf akt Position kopieren,
                    // letzten danach zusaetzlich loeschen.

                    // Beziehungen des ungueltigen Punktes (jP) aufheben
                    // da er in den gueltigen (jPLast) kopiert wird.
                    this.m_clPunkte[jP].m_clKanten.Clear();

                    // The last point moves into slot jP, so every reference to jPLast must become
                    // jP. For example, with points 0..5, an unflagged point 1 and a flagged point
                    // 5, point 5 takes slot 1 and the list shrinks to five.
                    int jPLast = this.m_clPunkte.Count - 1;
                    CL_melbeVik_Punkt clKopiert = this.m_clPunkte[jPLast];
                    // bisher ungueltig, jetzt gueltig, da an zugew. Stelle verschoben:
                    this.m_clPunkte.RemoveAt(jPLast);
                    // jPLast is removed before jP, so the index jP still refers to the unflagged
                    // point when it is removed.
                    this.m_clPunkte.RemoveAt(jP);
                    this.m_clPunkte.Insert(jP, clKopiert);

                    // Bisher Gueltiger, jetzt Ungueltiger Punkte-Index
                    for (int n = 0; n < jP; n++)
                    {
                        if (
                            this.m_clPunkte[n].m_bBeruecksichtigen
                        )
                        {
                            for (int m = 0; m < this.m_clPunkte[n].AnzKanten; m++)
                            {
                                // Edges held by lower-index points only need their target renamed
                                // from jPLast to jP.
                                if (this.m_clPunkte[n].Kanten[m].m_lIndPkt2 == jPLast)
                                {
                                    this.m_clPunkte[n].Kanten[m].m_lIndPkt2 = jP;
                                    // The edge list is re-sorted after a target changes.
                                    this.m_clPunkte[n].m_clKanten.Sort();
                                }
                            }
                        }
                    }

                    // For higher-index points, an edge to the moved point is re-created at point
                    // jP (now the lower index of the pair), copying its break type and second
                    // triangle, and is then removed from point n.
                    for (int n = jP + 1; n < this.m_clPunkte.Count - 1; n++)
                    {
                        if (
                            this.m_clPunkte[n].m_bBeruecksichtigen
                        )
                        {
                            for (int m = 0; m < this.m_clPunkte[n].AnzKanten; m++)
                            {
                                if (this.m_clPunkte[n].Kanten[m].m_lIndPkt2 == jPLast)
                                {
                                    CL_melbeVik_Kante clKante = this.m_clPunkte.UpdateKante(jP, n, this.m_clPunkte[n].Kanten[m].m_clTriag1);
                                    clKante.m_eBruchkante = this.m_clPunkte[n].Kanten[m].m_eBruchkante;
                                    if (this.m_clPunkte[n].Kanten[m].m_clTriag2 != null)
                                    {
                                        clKante.m_clTriag2 = this.m_clPunkte[n].Kanten[m].m_clTriag2;
                                    }
                                    this.m_clPunkte[n].Kanten.RemoveAt(m);
                                    // The removal shifts later edges down, so m is stepped back to
                                    // visit the edge that moved into this position.
                                    m--;  // laenge hat sich ja geaendert.
                                }
                            }
                        }
                    }

                    // Austausch der Index-Nummern in Dreiecken;
                    this.m_clDreieck.ChangePktIndex(jPLast, jP);
                    // The old index is also replaced by jP in the triangles, the outer border and
                    // the break polygons.
                    this.m_clRand.ChangePktIndex(jPLast, jP);
                    this.m_clBrks.ChangePktIndex(jPLast, jP);
                }
            }

            return true;
        }
        /// <summary>
        /// Compacts the triangle list and optionally sorts it; sorting always reports a change, so
        /// the caller then rebuilds the edges.
        /// </summary>
        internal bool UpdateDreiecksListe(bool bSortieren)
        {
            bool bFound = this.m_clDreieck.Komprimieren();
            if (bSortieren)
            {
                this.m_clDreieck.Sort(this.m_clPunkte);
                bFound = true;
            }
            return bFound;
        }
        #endregion Komprimieren

        #region Redefine-Kanten
        /// <summary>
        /// Rebuilds every edge record from the triangle list and then applies the break-line types
        /// from the border and break polygons. The outer-border error takes precedence over the
        /// break-line error, and triangle edge failures are reported only if both later phases
        /// pass.
        /// </summary>
        internal DGM_Result eRedefineDgmKanten()
        {
            int ind1, ind2, ind3;
            int nErrCountCreateEdges = 0;
            CL_melbeVik_TRIANG clTriang;

            // Every edge definition is cleared first, so the edges come only from the current
            // triangles.
            this.m_clPunkte.ClearAlleKantenDefs();

            try
            {
                for (int j = 0; j < this.m_clDreieck.Count; j++)
                {
                    clTriang = this.m_clDreieck[j];
                    // Triangles whose first index is negative are skipped and get no edges.
                    if (clTriang.m_lIndPkt1 >= 0)
                    {
                        ind1 = clTriang.m_lIndPkt1;
                        ind2 = clTriang.m_lIndPkt2;
                        ind3 = clTriang.m_lIndPkt3;
                        // Each triangle is oriented before its edges are saved, so the stored
                        // edges follow that orientation.
                        clTriang.CheckCounterClock(this.m_clPunkte);

                        if (
                            this.m_clPunkte.SaveDreieckskanten(ind1, ind2, ind3, clTriang) == false
                        )
                        {
                            nErrCountCreateEdges += 1;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // An exception ends only the phase it occurs in; failures counted up to that point are
            // kept, and processing goes on with the next phase.
            try
            {
                if (this.m_bMit_Aussenrand)
                {
                    if (
                        this.m_clPunkte.DefinePktKantenTypVonBrk(this.m_clRand) == false
                    )
                    {
                        return DGM_Result.ERR_DefineKante_RND;
                    }
                }
            }
            catch (Exception)
            {
            }

            // Break lines and inner borders share m_clBrks, so either flag makes every polygon in
            // it mark its edges.
            try
            {
                if (this.m_bMit_Bruchkanten || this.m_bMit_Innenrand)
                {
                    for (int j = 0; j < this.m_clBrks.Count; j++)
                    {
                        if (
                            this.m_clPunkte.DefinePktKantenTypVonBrk(this.m_clBrks[j]) == false
                        )
                        {
                            return DGM_Result.ERR_DefineKante_BRK;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // Failed triangle edges are counted rather than stopping the loop, and are turned into
            // an error here.
            if (nErrCountCreateEdges > 0)
            {
                return DGM_Result.ERR_DefineKanten_Dreiecke;
            }

            return DGM_Result.OK;
        }
        /// <summary>
        /// Collapses the detailed result to true only for DGM_Result.OK.
        /// </summary>
        internal bool RedefineDgmKanten()
        {
            return this.eRedefineDgmKanten() == DGM_Result.OK;
        }
        #endregion Redefine-Kanten

        #region Komprimieren-DGM
        /// <summary>
        /// Runs the compaction steps in a fixed order: mark, compact points, compact triangles,
        /// purge polygons, and then, if anything changed, rebuild the edges that the renumbering
        /// invalidated.
        /// </summary>
        public DGM_Result eKomprimiereDGM(bool bSortieren)
        {
            bool bChange = false;

            // Unused points are marked only when sorting is requested; otherwise only points
            // already unflagged are removed.
            if (bSortieren)
            {
                bChange = this.MarkUndef_Punkte();
            }
            // The point pass runs first because it deletes the triangles of removed points and
            // renumbers the ones that remain.
            bChange |= this.UpdatePunkteListe();

            bChange |= this.UpdateDreiecksListe(bSortieren);

            // Border and break polygons with too few points are dropped; this also counts as a
            // change.
            bChange |= this.PurgeAllDummyBrk();

            DGM_Result eResult = DGM_Result.OK;
            // The edges are rebuilt only after a change, so an unchanged net keeps its current
            // edge records.
            if (bChange)
            {
                //------ Kantenlisten neu aufbauen:
                eResult = this.eRedefineDgmKanten();
            }

            //------ Neudefinition der Extremwerte:
            this.Punkte.DefineMinMax();
            return eResult;
        }

        /// <summary>
        /// Memory-Komprimierung der DGM-Strukturen.
        /// 
        /// Bei den Punkten werden die am Anfang immer noch eingezogenen und im Laufe der 
        /// Auswertung "abgehakten" Punkte entfernt, die Listen damit klein gehalten.
        /// 
        /// Aehnliches wird bei den Dreiecken durchgefuehrt, die als ungueltig markiert worden sind.
        /// Auch hier wird die Liste bereinigt.
        /// 
        /// Anschliessend wird die Auflistung der Punktkanten aufgebaut.
        /// 
        /// Absichtlich wird jedoch die Bruchkantenliste hierbei nicht veraendert, da z.B. beim DXF-Export
        /// ihre originale Definition erforderlich ist.
        /// 
        /// Bei der Plotausgabe (PDF/DXF) wird das Bruchkantengitter getrennt durchgefuehrt.
        /// </summary>
        /// <param name="bSortieren">Sortieren ja / nein</param>
        /// <returns>true, wenn Komprimieren ok ist</returns>
        public bool KomprimiereDGM(bool bSortieren)
        {
            return this.eKomprimiereDGM(bSortieren) == DGM_Result.OK;
        }

        #endregion Komprimieren-DGM

        #region Insert-New-Point-Into-Triang

        /// <summary>
        /// Adds a point and splits the triangle that contains it: three new triangles for an
        /// interior point, or two per side when the point lies on an edge. A break edge that is hit
        /// passes its type to both halves. nIndPkt returns the new point's index, or -1 if no
        /// triangle was found.
        /// </summary>
        internal bool PunktInclTriangHinzufuegen(
                        GEO.Point3D clNewPoint,
                        CL_melbeVik_TRIANG _clTriang,
                        out int nIndPkt)
        {
            int lIndAnf, lIndMit, lIndEnd, lIndMitRand, lIndTemp;
            TG.LINE_2D clTestLin1 = new TG.LINE_2D(), clTestLin2 = new TG.LINE_2D();
            bool bEntlang;
            CL_melbeVik_Kante clKante;
            int nPolyInd;
            E_melbeVik_Poly nPolyTyp = E_melbeVik_Poly.KEINE_KANTE;
            bool bIsBruchkante;
            CL_melbeVik_TRIANG clTriang = _clTriang;
            CL_melbeVik_TRIANG clTriang2 = null;

            nIndPkt = -1;

            // Without a given triangle, the containing one is searched; a point outside every
            // triangle fails before anything is added.
            if (clTriang is null)
            {
                lIndTemp = this.SucheDreieckFuerPkt(clNewPoint, 0);
                if (lIndTemp < 0)
                {
                    return false;
                }
                clTriang = this.m_clDreieck[lIndTemp];
            }

            // neuen Punkt hinzufuegen:
            if (this.m_clPunkte.AddNewPunkt(clNewPoint, null, out nIndPkt) == false)
            {
                return false;
            }
            // Once the point is stored, the coordinates are flagged as modified even if a later
            // step fails.
            this.m_bKOO_modified = true;

            // The triangle's sides are tested in turn, each in both directions, and the indices
            // are relabelled so that the side holding the point is always lIndAnf-lIndMit, with
            // lIndEnd opposite.
            lIndAnf = clTriang.m_lIndPkt1;
            lIndMit = clTriang.m_lIndPkt2;
            lIndEnd = clTriang.m_lIndPkt3;
            clTestLin1.p1.Set(this.m_clPunkte[lIndAnf].Koordinaten);
            clTestLin1.p2.Set(this.m_clPunkte[lIndMit].Koordinaten);
            clTestLin2.p1.Set(this.m_clPunkte[lIndMit].Koordinaten);
            clTestLin2.p2.Set(this.m_clPunkte[lIndAnf].Koordinaten);

            // Hit tests use the stored copy of the new point, not clNewPoint.
            bEntlang = TG.CLgtcTG.pointonline(clTestLin1, this.m_clPunkte[nIndPkt].Koordinaten);
            bEntlang |= TG.CLgtcTG.pointonline(clTestLin2, this.m_clPunkte[nIndPkt].Koordinaten);

            if (bEntlang == false)
            {
                clTestLin1.p1.Set(this.m_clPunkte[lIndAnf].Koordinaten);
                clTestLin1.p2.Set(this.m_clPunkte[lIndEnd].Koordinaten);
                clTestLin2.p1.Set(this.m_clPunkte[lIndEnd].Koordinaten);
                clTestLin2.p2.Set(this.m_clPunkte[lIndAnf].Koordinaten);
                bEntlang = TG.CLgtcTG.pointonline(clTestLin1, this.m_clPunkte[nIndPkt].Koordinaten);
                bEntlang |= TG.CLgtcTG.pointonline(clTestLin2, this.m_clPunkte[nIndPkt].Koordinaten);
                // The point lies on side Anf-End, so Mit and End trade places, making that side
                // Anf-Mit.
                if (bEntlang)
                {
                    lIndTemp = lIndMit;
                    lIndMit = lIndEnd;
                    lIndEnd = lIndTemp;
                }
            }

            if (bEntlang == false)
            {
                clTestLin1.p1.Set(this.m_clPunkte[lIndMit].Koordinaten);
                clTestLin1.p2.Set(this.m_clPunkte[lIndEnd].Koordinaten);
                clTestLin2.p1.Set(this.m_clPunkte[lIndEnd].Koordinaten);
                clTestLin2.p2.Set(this.m_clPunkte[lIndMit].Koordinaten);
                bEntlang = TG.CLgtcTG.pointonline(clTestLin1, this.m_clPunkte[nIndPkt].Koordinaten);
                bEntlang |= TG.CLgtcTG.pointonline(clTestLin2, this.m_clPunkte[nIndPkt].Koordinaten);
                // The point lies on side Mit-End, so Anf and End trade places, making that side
                // End-Mit, now labelled Anf-Mit.
                if (bEntlang)
                {
                    lIndTemp = lIndAnf;
                    lIndAnf = lIndEnd;
                    lIndEnd = lIndTemp;
                }
            }

            // Sonderbehandlung fuer unteilbare (!) Bruchkanten -------------------- Anfang
            if (bEntlang)
            {
                // The neighbour across the hit side is needed so it can be split as well; it is
                // null at the edge of the net.
                clTriang2 = this.m_clPunkte.Dreieck2(clTriang, lIndAnf, lIndMit);
                bIsBruchkante = this.m_clPunkte.IsBruchkante(lIndAnf, lIndMit) != E_melbeVik_Poly.KEINE_KANTE;
                if (bIsBruchkante)
                {
                    lIndTemp = this.m_clPunkte.GetKante(lIndAnf, lIndMit, out lIndMitRand);
                    clKante = this.m_clPunkte[lIndMitRand].m_clKanten[lIndTemp];
                    nPolyTyp = clKante.m_eBruchkante;
                    // The break type is saved in nPolyTyp and the point is inserted into every
                    // polygon running through Anf-Mit, so the polygons gain the new vertex; the
                    // old edge then loses its type.
                    if (this.AddPunktToAllPolygone2P(nIndPkt, lIndAnf, lIndMit) == false)
                    {
                        return false;
                    }
                    // The type is written back onto the two half-edges after the new triangles
                    // exist.
                    clKante.m_eBruchkante = E_melbeVik_Poly.KEINE_KANTE;
                }
            }
            else
            {
                clTriang2 = null;
                bIsBruchkante = false;
            }
            // Sonderbehandlung fuer unteilbare (!) Bruchkanten ---------------------- Ende

            if (clTriang2 != null)
            {
                // The neighbour's far vertex is read before deletion. For example, with neighbour
                // far vertex T, the four new triangles are (P,Anf,End), (P,Mit,End), (P,Anf,T) and
                // (P,Mit,T).
                lIndTemp = clTriang2.Index3(lIndAnf, lIndMit);
                this.m_clDreieck.DreieckLoeschen(clTriang, this.m_clPunkte);
                this.m_clDreieck.DreieckLoeschen(clTriang2, this.m_clPunkte);

                this.AddDreieck(nIndPkt, lIndAnf, lIndEnd);
                this.AddDreieck(nIndPkt, lIndMit, lIndEnd);
                this.AddDreieck(nIndPkt, lIndAnf, lIndTemp);
                this.AddDreieck(nIndPkt, lIndMit, lIndTemp);
            }
            else
            {
                this.m_clDreieck.DreieckLoeschen(clTriang, this.m_clPunkte);

                // Without a neighbour, a point on the side gives two triangles; an interior point
                // also gets (P, Anf, Mit), making three.
                this.AddDreieck(nIndPkt, lIndAnf, lIndEnd);
                this.AddDreieck(nIndPkt, lIndMit, lIndEnd);
                if (bEntlang == false)
                {
                    this.AddDreieck(nIndPkt, lIndAnf, lIndMit);
                }
            }

            // Both halves, Anf-P and Mit-P, receive the original break type, so the break line
            // stays continuous through the new point.
            if (bIsBruchkante)
            {
                lIndTemp = this.m_clPunkte.GetKante(lIndAnf, nIndPkt, out nPolyInd);
                clKante = this.m_clPunkte[nPolyInd].m_clKanten[lIndTemp];
                clKante.m_eBruchkante = nPolyTyp;
                lIndTemp = this.m_clPunkte.GetKante(lIndMit, nIndPkt, out nPolyInd);
                clKante = this.m_clPunkte[nPolyInd].m_clKanten[lIndTemp];
                clKante.m_eBruchkante = nPolyTyp;
            }

            return true;
        }

        /// <summary>
        /// For insterting an additional points into the DGM
        /// if the point is NOT within a triangle, but close to a border, the engine will work quite well also.
        /// </summary>
        public bool PunktInclTriangHinzufuegen(GEO.Point3D clNewPoint, int nIndTriang, out int nIndPkt)
        {
            CL_melbeVik_TRIANG clTriang = null;
            // A negative triangle index leaves the triangle null, so the internal overload
            // searches for the containing one.
            if (nIndTriang >= 0)
            {
                clTriang = this.m_clDreieck[nIndTriang];
            }

            return this.PunktInclTriangHinzufuegen(clNewPoint, clTriang, out nIndPkt);
        }

        #endregion

        #region Triang-Delete
        /// <summary>
        /// Deletes the triangle containing the given point through UpdateBrksAndDelTriang and
        /// returns that call's result; a point in no triangle returns false.
        /// </summary>
        public bool DeleteTriangleByPoint(GEO.Point3D clPoint)
        {
            int lInd = this.SucheDreieckFuerPkt(clPoint, 0);
            if (lInd < 0)
            {
                return false;
            }

            int ind1 = this.Dreiecke[lInd].m_lIndPkt1;
            int ind2 = this.Dreiecke[lInd].m_lIndPkt2;
            int ind3 = this.Dreiecke[lInd].m_lIndPkt3;

            return this.UpdateBrksAndDelTriang(lInd);
        }
        /// <summary>
        /// Repeatedly deletes the triangles on the edge that the segment clPoint1-clPoint2 crosses,
        /// until no edge is crossed strictly between its endpoints; returns true if anything was
        /// deleted.
        /// </summary>
        public bool DeleteTrianglesByLine(GEO.Point3D clPoint1, GEO.Point3D clPoint2)
        {
            int ip;
            int ipk;
            int ind;
            int ind2;
            double sx;
            double ex;
            double sy;
            double ey;

            double lMinX;
            double lMaxX;
            double lMinY;
            double lMaxY;

            TG.LINE_2D clLinie1 = new TG.LINE_2D();
            TG.LINE_2D clLinie2 = new TG.LINE_2D();
            GEO.Point3D clSchnittp = new GEO.Point3D();

            bool bAgain = false;
            bool bChanged = false;

            clLinie1.p1.Set(clPoint1);
            clLinie1.p2.Set(clPoint2);

            // The segment's bounding box is used to skip edges that cannot intersect it before the
            // exact test runs.
            lMinX = Math.Min(clPoint1.X, clPoint2.X);
            lMaxX = Math.Max(clPoint1.X, clPoint2.X);
            lMinY = Math.Min(clPoint1.Y, clPoint2.Y);
            lMaxY = Math.Max(clPoint1.Y, clPoint2.Y);

            do
            {
                bAgain = false;

                int iMinPKt = -1, iMinIndexKante = -1;
                // Each pass chooses only one edge, the crossing nearest to that edge's own holding
                // point ip; after its triangles are deleted the edge lists change, so the search
                // starts again.
                double dMinDist = double.MaxValue;

                for (ip = 0; ip < this.m_clPunkte.Count; ip++)
                {
                    if (this.m_clPunkte[ip].AnzKanten > 0)
                    {
                        for (ipk = 0; ipk < this.m_clPunkte[ip].AnzKanten; ipk++)
                        {
                            // Edges flagged m_bTempIgnore are left out of the search.
                            if (!this.m_clPunkte[ip].m_clKanten[ipk].m_bTempIgnore)
                            {
                                ind = this.m_clPunkte[ip].m_clKanten[ipk].m_lIndPkt2;
                                sx = Math.Min(this.m_clPunkte[ip].m_dKoord.X, this.m_clPunkte[ind].m_dKoord.X);
                                ex = Math.Max(this.m_clPunkte[ip].m_dKoord.X, this.m_clPunkte[ind].m_dKoord.X);
                                sy = Math.Min(this.m_clPunkte[ip].m_dKoord.Y, this.m_clPunkte[ind].m_dKoord.Y);
                                ey = Math.Max(this.m_clPunkte[ip].m_dKoord.Y, this.m_clPunkte[ind].m_dKoord.Y);

                                // Bounding boxes that do not overlap cannot intersect, so only the
                                // remaining edges get the exact intersection test.
                                if (
                                            !(
                                                lMinX > ex ||
                                                lMaxX < sx ||
                                                lMinY > ey ||
                                                lMaxY < sy
                                            )
                                )
                                {
                                    // Edge is "near"
                                    clLinie2.p1.Set(this.m_clPunkte[ip].m_dKoord);
                                    clLinie2.p2.Set(this.m_clPunkte[ind].m_dKoord);
                                    if (
                                        TG.CLgtcTG.intersect_ls_where(
                                            clLinie1, clLinie2, clSchnittp, out ind2
                                        )
                                    )
                                    {
                                        // ind2 equal to 0 means the crossing lies inside the edge;
                                        // crossings at its endpoints are not counted.
                                        if (ind2 == 0)
                                        {
                                            // Intersection was within edge (excluding start and end point !)
                                            double dDist = this.m_clPunkte[ip].Koordinaten.Distance2D(clSchnittp);
                                            if (dDist < dMinDist)
                                            {
                                                iMinPKt = ip;
                                                iMinIndexKante = ipk;
                                                dMinDist = dDist;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                if (iMinPKt != -1)
                {
                    try
                    {
                        CL_melbeVik_TRIANG t1;
                        CL_melbeVik_TRIANG t2;
                        bool isRand12, isRand13, isRand23;

                        // The two triangles on the chosen edge are both deleted when both exist;
                        // only the order depends on the outer border.
                        t1 = this.m_clPunkte[iMinPKt].m_clKanten[iMinIndexKante].m_clTriag1;
                        t2 = this.m_clPunkte[iMinPKt].m_clKanten[iMinIndexKante].m_clTriag2;

                        isRand12 = this.m_clPunkte.IstAussenrandkante(t1.m_lIndPkt1, t1.m_lIndPkt2);
                        isRand13 = this.m_clPunkte.IstAussenrandkante(t1.m_lIndPkt1, t1.m_lIndPkt3);
                        isRand23 = this.m_clPunkte.IstAussenrandkante(t1.m_lIndPkt2, t1.m_lIndPkt3);

                        // If t1 has an outer-border side, t1 is deleted before t2; otherwise t2
                        // goes first and t1 follows below.
                        if (t2 is not null)
                        {
                            if (
                                isRand12 ||
                                isRand13 ||
                                isRand23
                            )
                            {
                                this.UpdateBrksAndDelTriang(t1);
                                t1 = null;
                            }
                            this.UpdateBrksAndDelTriang(t2);
                            bAgain = true;
                        }

                        // With no second triangle, t1 is the only triangle deleted.
                        if (t1 is not null)
                        {
                            this.UpdateBrksAndDelTriang(t1);
                            bAgain = true;
                        }

                    }
                    catch
                    {
                    }
                }

                // An exception ends the current pass with bAgain unchanged, which also ends the
                // loop if it was still false.
                bChanged |= bAgain;
            }
            while (bAgain == true);

            return bChanged;
        }
        #endregion

        #region Check-Innen/Aussenrand
        /// <summary>
        /// Tells whether a point belongs to the outer border or a break polygon. lIndBrk is -1 for
        /// the outer border, the polygon index for a break, and -2 if none matches; the first match
        /// wins.
        /// </summary>
        internal bool PunktVonBruchkante(
                int lIndPkt,
                E_melbeVik_CheckPoly eWhatToCheck,
                int lIndBrkNot,
                out int lIndBrk)
        {
            // -2 stays only when no polygon contains the point.
            lIndBrk = -2;

            // NOT_AUSSENRAND skips the outer border, ONLY_AUSSENRAND checks nothing else, and any
            // other mode checks both, border first.
            if (eWhatToCheck != E_melbeVik_CheckPoly.NOT_AUSSENRAND)
            {
                if (this.m_clRand.PunktVonPolygon(lIndPkt))
                {
                    lIndBrk = -1;
                    return true;
                }
            }

            if (eWhatToCheck == E_melbeVik_CheckPoly.ONLY_AUSSENRAND)
            {
                return false;
            }

            // lIndBrkNot excludes one break polygon from the search; passing -1 excludes none.
            for (int j = 0; j < this.m_clBrks.Count; j++)
            {
                if (j != lIndBrkNot)
                {
                    if (this.m_clBrks[j].PunktVonPolygon(lIndPkt))
                    {
                        lIndBrk = j;
                        return true;
                    }
                }
            }

            return false;
        }
        #endregion

        #region PolyLine- and Break-Test
        /// <summary>
        /// Splits a polygon at its -1 breaker entries. The part before the first breaker stays in
        /// clPolygon, and each later run of points becomes a new open polygon in m_clBrks.
        /// </summary>
        internal bool PolygonAufspalten(CL_melbeVik_POLYGON clPolygon)
        {
            int lInd;
            if (clPolygon.Count == 0)
            {
                return true;
            }
            // Breakers at either end are simply stripped; every strip opens the polygon.
            while (clPolygon[clPolygon.Count - 1] == -1)
            {
                clPolygon.RemoveAt(clPolygon.Count - 1);
                clPolygon.m_bGeschlossen = false;
                if (clPolygon.Count == 0)
                {
                    return true;
                }
            }
            while (clPolygon[0] == -1)
            {
                clPolygon.RemoveAt(0);
                clPolygon.m_bGeschlossen = false;
                if (clPolygon.Count == 0)
                {
                    return true;
                }
            }

            // Two points or fewer cannot be split and return at once, with no new extreme values
            // computed.
            if (clPolygon.Count <= 2)
            {
                return true;
            }

            // ersten Breaker suchen
            lInd = clPolygon.Count;
            // lInd starts at the first breaker, or at Count when there is none, which skips the
            // loop.
            for (int j = 0; j < clPolygon.Count; j++)
            {
                if (clPolygon[j] == -1)
                {
                    lInd = j;
                    break;
                }
            }

            // Trace of [4,7,-1,9,11,-1,-1,2]: clPolygon keeps [4,7], [9,11] becomes a new break
            // polygon, and [2] is dropped as a single point.
            while (lInd < clPolygon.Count)
            {
                // a) suche Anfang
                while (lInd < clPolygon.Count && clPolygon[lInd] == -1)
                {
                    clPolygon.RemoveAt(lInd);
                }
                if (lInd >= clPolygon.Count)
                {
                    break;
                }

                // b) Neue Bruchkante anhaengen:
                CL_melbeVik_POLYGON clNewBrk = new CL_melbeVik_POLYGON();
                if (clNewBrk == null)
                {
                    ErrorMessage(34044, Properties.melbeVikRes.IDS_DGMLIB_34044, DGM_ErrorLevel.DGM_FATAL_ERROR); //"-1 (Speicherplatz, PolygonAufspalten) "
                    return false;
                }
                clPolygon.m_bGeschlossen = false;
                // Once split, an inner border is no longer closed, so it and all its pieces become
                // break lines.
                if (
                    clPolygon.m_eTyp == E_melbeVik_Poly.INNENRAND
                )
                {
                    clPolygon.m_eTyp = E_melbeVik_Poly.BRUCHKANTE;
                }
                clNewBrk.m_bGeschlossen = false;
                clNewBrk.m_eTyp = clPolygon.m_eTyp;
                // Points are moved, not copied: each is removed from clPolygon at lInd, so the
                // next point slides into that slot.
                while (clPolygon[lInd] >= 0)
                {
                    clNewBrk.Add(clPolygon[lInd]);
                    clPolygon.RemoveAt(lInd);
                    if (lInd >= clPolygon.Count)
                    {
                        break;
                    }
                }

                // Eindeutigkeitstest: (falls die "Bruchkante" nichts anderes als ein einzelner Punkt ist)
                if (clNewBrk.Count <= 1)
                {
                    clNewBrk = null;
                }
                if (clNewBrk is not null)
                {
                    // haengt die Bruchkante mit dem Geb.Randpolygon???
                    clNewBrk.Extremwerte(this.m_clPunkte);
                    this.m_clBrks.Add(clNewBrk);
                }
            }   // naechste Bruchkante suchen

            // nach geloeschten Bruchkanten im  Rand-Polygon sind Extremwerte neu anzupassen
            clPolygon.Extremwerte(this.m_clPunkte);
            // clPolygon lost points, so its extreme values are recomputed before returning true.
            return true;
        }
        // Test auf "schneidende" Kanten bei enthaltenen Bruchkanten:
        internal int TestePolyKantenVSallRndBrk(CL_melbeVik_POLYGON clNewPolygon)
        {
            bool bInPoly;
            // Walks each segment of clNewPolygon and, where it already is an edge of the outer
            // border or another break polygon, removes that overlap from the new polygon; returns
            // 1, or -1 when a breaker had to be inserted in mid-polygon.
            int nReturn = 1;  // ok

            // Count is re-read every iteration because the loop removes and inserts entries.
            for (int n = 0; n < clNewPolygon.Count - 1; n++)
            {
                bInPoly = false;
                int ind1 = clNewPolygon[n];
                int ind2 = clNewPolygon[n + 1];
                if (this.m_clRand is not null)
                {
                    // A segment on the outer border needs no search of the break polygons.
                    bInPoly = this.m_clRand.KanteVonPolygon(ind1, ind2);
                }
                if (bInPoly == false)
                {
                    for (int jBrk = 0; jBrk < this.m_clBrks.Count; jBrk++)
                    {
                        CL_melbeVik_POLYGON clBrk = this.m_clBrks[jBrk];
                        if (clBrk != clNewPolygon)  // maybe nonsense because clBrk may not be enclosed!
                        {
                            bInPoly = clBrk.KanteVonPolygon(ind1, ind2);
                            if (bInPoly)
                            {
                                break;
                            }
                        }
                    }
                }
                // A shared segment makes the new polygon an open break line, whatever its type was
                // before.
                if (bInPoly)
                {
                    //---- Bruchkante liegt entlang einer (Bruch-)Kante des DGM's
                    clNewPolygon.m_eTyp = E_melbeVik_Poly.BRUCHKANTE;
                    clNewPolygon.m_bGeschlossen = false;
                    // A shared first or last segment is dropped by removing its end point.
                    if (n == 0)
                    {
                        clNewPolygon.RemoveAt(0);
                    }
                    else if (n == clNewPolygon.Count - 2)
                    {
                        clNewPolygon.RemoveAt(clNewPolygon.Count - 1);
                    }
                    else if (clNewPolygon[n - 1] == -1)
                    {
                        // If the previous entry is already a breaker, turning the current point
                        // into one as well removes this segment.
                        clNewPolygon[n] = -1; // bisherigen Pkt zum Breaker machen
                    }
                    else
                    {
                        // Otherwise a breaker goes between points n and n+1 and n is advanced past
                        // it. For example, [a,b,c,d] with b-c shared becomes [a,b,-1,c,d], the
                        // form that PolygonAufspalten splits.
                        nReturn = -1;  // kein Standardfall, nicht ok. 
                        n++;
                        clNewPolygon.InsertAt(n, -1);  // Ausfuegen eines Dummypunktes
                    }
                }
            }
            return nReturn;
        }
        /// <summary>
        /// Removes the outer border if it has one or two points, and each break polygon that is too
        /// small; returns true if anything was removed.
        /// </summary>
        internal bool PurgeAllDummyBrk()
        {
            bool bFound = false;
            // An empty border stays as it is; only one with one or two points is cleared.
            if (this.m_clRand.Count > 0 && this.m_clRand.Count < 3)
            {
                this.m_clRand.Clear();
                bFound = true;
            }

            // foreach doesn't work, because you can't write within this loop
            for (int n = 0; n < this.m_clBrks.Count; /* no - in - or - de - crement, NO !! */)
            {
                // Open polygons need at least two points and closed ones at least three; n
                // advances only when nothing was removed, because RemoveAt shifts the next polygon
                // into slot n.
                if (
                        (
                            this.m_clBrks[n].Count < 2
                        ) ||
                        (
                            this.m_clBrks[n].Closed
                            &&
                            this.m_clBrks[n].Count < 3
                        )
                   )
                {
                    this.m_clBrks.RemoveAt(n);
                    bFound = true;
                }
                else
                {
                    n++;
                }
            }

            return bFound;
        }
        #endregion
    }
}
