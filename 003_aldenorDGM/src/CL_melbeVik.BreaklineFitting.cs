using System;
using aldenor.TG;
using aldenor.GEO;
using aldenor.DGM.Properties;

namespace aldenor.DGM
{
    /// <summary>
    /// Class for creating a digital groundmodel:
    /// Dreiecksvermaschung - Dreiecksnetz - Triangulated Irregular Network - TIN
    /// Punkte - Brunch edges - outer boundary line - triangels
    /// m_clPunkte - m_clBrks - m_clRand - m_clDreieck
    /// </summary>
    public partial class CL_melbeVik
    {
        #region relativ zu Brunchkanten und Aussenrand wird die Dreikesvermaschung gespeichert

        /// <summary>
        /// Removes the points strictly inside polygon clAktBrk, and the triangles that lie inside
        /// it with at least one corner on it. Returns true on a null polygon or one with fewer than
        /// 3 points; returns false only when the 2D polygon cannot be built.
        /// </summary>
        internal bool DeletePunkteInPolygon(CL_melbeVik_POLYGON clAktBrk)
        {
            int i, k;
            int lInd1, lInd2, lInd3;
            Point3D Pkt0_ = new();
            link_list_hdr tgPoly;
            double dRoundSave;
            CL_melbeVik_TRIANG clDreieck = null;

            if (clAktBrk == null) return true;
            if (clAktBrk.Count <= 2) return true;

            tgPoly = CreateTGPoly2D(clAktBrk);
            if (tgPoly == null)
            {
                ErrorMessage(34044, melbeVikRes.IDS_DGMLIB_34044, DGM_ErrorLevel.DGM_WARNING, null);
                return false;
            }

            for (i = 0; i < m_clPunkte.Count; i++)
            {
                // Cheap bounding-box filter before the exact point-in-polygon test; points already
                // excluded are skipped.
                if (m_clPunkte[i].m_bBeruecksichtigen &&
                   !(m_clPunkte[i].Koordinaten.X < clAktBrk.m_dXmin) && !(m_clPunkte[i].Koordinaten.X > clAktBrk.m_dXmax) &&
                   !(m_clPunkte[i].Koordinaten.Y < clAktBrk.m_dYmin) && !(m_clPunkte[i].Koordinaten.Y > clAktBrk.m_dYmax))
                {
                    Pkt0_.Set(m_clPunkte[i].Koordinaten);


                    // The global georoundoff tolerance is narrowed for the point test and must be
                    // restored afterwards, because other CLgtcTG calls read it.
                    dRoundSave = CLgtcTG.georoundoff;
                    CLgtcTG.georoundoff = 1e-13;
                    // Polygon vertices themselves are kept, even when the test counts them as
                    // inside.
                    if ((CLgtcTG.tg_inpolygon(Pkt0_, tgPoly)) && (!clAktBrk.PunktVonPolygon(i)))
                    {
                        //damit der Punkt nicht mit in das Dreiecksnetz aufgenommen wird
                        m_clPunkte[i].m_bBeruecksichtigen = false;

                        int indexAktBrk = m_clBrks.IndexOf(clAktBrk);

                        // The removed point is cut out of every other polygon that is not the
                        // outer boundary, splitting those polygons there. The loop repeats until
                        // no other polygon contains it.
                        while (PunktVonBruchkante(i, E_melbeVik_CheckPoly.NOT_AUSSENRAND, indexAktBrk, out k))
                        {
                            DelPktInBrkAndSplitBrk(i, k);
                        }

                        m_clDreieck.DelDreieckeZuPkt(i, m_clPunkte);
                    }
                    CLgtcTG.georoundoff = dRoundSave;
                }
            }

            for (i = 0; i < m_clDreieck.Count; i++)
            {
                clDreieck = m_clDreieck[i];
                lInd1 = clDreieck.m_lIndPkt1;
                lInd2 = clDreieck.m_lIndPkt2;
                lInd3 = clDreieck.m_lIndPkt3;

                // A negative first index marks a deleted slot in the triangle list.
                if (lInd1 < 0) continue;

                if (!(m_clPunkte[lInd1].Koordinaten.X < clAktBrk.m_dXmin) && !(m_clPunkte[lInd1].Koordinaten.X > clAktBrk.m_dXmax) &&
                   !(m_clPunkte[lInd1].Koordinaten.Y < clAktBrk.m_dYmin) && !(m_clPunkte[lInd1].Koordinaten.Y > clAktBrk.m_dYmax) &&
                   !(m_clPunkte[lInd2].Koordinaten.X < clAktBrk.m_dXmin) && !(m_clPunkte[lInd2].Koordinaten.X > clAktBrk.m_dXmax) &&
                   !(m_clPunkte[lInd2].Koordinaten.Y < clAktBrk.m_dYmin) && !(m_clPunkte[lInd2].Koordinaten.Y > clAktBrk.m_dYmax) &&
                   !(m_clPunkte[lInd3].Koordinaten.X < clAktBrk.m_dXmin) && !(m_clPunkte[lInd3].Koordinaten.X > clAktBrk.m_dXmax) &&
                   !(m_clPunkte[lInd3].Koordinaten.Y < clAktBrk.m_dYmin) && !(m_clPunkte[lInd3].Koordinaten.Y > clAktBrk.m_dYmax))
                {
                    // Triangles with no corner on the polygon are skipped here. Their corners
                    // inside the polygon were already removed together with their triangles in the
                    // first loop.
                    if (!(clAktBrk.PunktVonPolygon(lInd1) || clAktBrk.PunktVonPolygon(lInd2) || clAktBrk.PunktVonPolygon(lInd3)))// keine Kante im Dreieck auf dem Polygon liegend
                        continue;

                    dRoundSave = CLgtcTG.georoundoff;
                    CLgtcTG.georoundoff = 1e-13;

                    bool bIsInPolygon = false;

                    // Edge midpoints are tested rather than corners, since the corners lie on the
                    // polygon. Edges of the polygon itself are skipped because their midpoints lie
                    // on the boundary.
                    if (!clAktBrk.KanteVonPolygon(lInd1, lInd2))// wenn Kante auf dem Polygon liegt, dann brauchen die Punkte nicht mehr getestet werden
                    {
                        Pkt0_.X = 0.5 * (m_clPunkte[lInd1].Koordinaten.X + m_clPunkte[lInd2].Koordinaten.X);
                        Pkt0_.Y = 0.5 * (m_clPunkte[lInd1].Koordinaten.Y + m_clPunkte[lInd2].Koordinaten.Y);
                        bIsInPolygon = CLgtcTG.tg_inpolygon(Pkt0_, tgPoly);
                    }

                    if (!bIsInPolygon && !clAktBrk.KanteVonPolygon(lInd1, lInd3))
                    {
                        Pkt0_.X = 0.5 * (m_clPunkte[lInd1].Koordinaten.X + m_clPunkte[lInd3].Koordinaten.X);
                        Pkt0_.Y = 0.5 * (m_clPunkte[lInd1].Koordinaten.Y + m_clPunkte[lInd3].Koordinaten.Y);
                        bIsInPolygon = CLgtcTG.tg_inpolygon(Pkt0_, tgPoly);
                    }
                    if (!bIsInPolygon && !clAktBrk.KanteVonPolygon(lInd2, lInd3))
                    {
                        Pkt0_.X = 0.5 * (m_clPunkte[lInd2].Koordinaten.X + m_clPunkte[lInd3].Koordinaten.X);
                        Pkt0_.Y = 0.5 * (m_clPunkte[lInd2].Koordinaten.Y + m_clPunkte[lInd3].Koordinaten.Y);
                        bIsInPolygon = CLgtcTG.tg_inpolygon(Pkt0_, tgPoly);
                    }
                    CLgtcTG.georoundoff = dRoundSave;

                    if (bIsInPolygon)
                    {
                        m_clDreieck.DreieckLoeschen(clDreieck, m_clPunkte);
                        i--;// der nächste Eintrag ist nachgerückt
                    }
                }
            }


            DeleteTGPoly2D(tgPoly);

            return true;
        }

        /// <summary>
        /// Removes break-polygon segments that have no triangle and are not outer boundary,
        /// splitting their polygons at those segments.
        /// </summary>
        internal bool DelInBrksSegsOhneTriang()
        {
            int i;
            CL_melbeVik_POLYGON clPoly;
            int j, lIndPkt1, lIndPkt2, lIndPktKante, lIndPktPoly;
            CL_melbeVik_Kante clSegment;

            for (i = 0; i < m_clBrks.Count; i++)
            {
                clPoly = m_clBrks[i];
                for (j = 0; j < clPoly.Count - 1; j++)
                {
                    lIndPkt1 = clPoly[j];
                    lIndPkt2 = clPoly[j + 1];
                    if (lIndPkt1 == -1 || lIndPkt2 == -1)
                        continue;
                    lIndPktKante = m_clPunkte.GetKante(lIndPkt1, lIndPkt2, out lIndPktPoly);
                    if (lIndPktPoly == -1 || lIndPktKante < 0)
                        continue;
                    clSegment = m_clPunkte[lIndPktPoly].m_clKanten[(int)lIndPktKante];
                    if (clSegment.m_clTriag1 == null && clSegment.m_eBruchkante != E_melbeVik_Poly.AUSSENRAND)
                    {
                        m_clPunkte.ClearKantenTyp(lIndPkt1, lIndPkt2);// Kante existiert nicht
                        SplitAllPolygone2P(lIndPkt1, lIndPkt2);
                        // Splitting changes m_clBrks, so the same index is scanned again from its
                        // start (i-- followed by ++).
                        i--;
                        break;// die aktuelle Bruchkante nochmal untersuchen
                    }
                }
            }
            return true;
        }

        public bool PunkteVonBruchkanten(int nInd1, int nInd2, int nInd3)
        {
            int z;
            // The non-short-circuit | is used so every point is checked; the out index is
            // discarded.
            return PunktVonBruchkante(nInd1, E_melbeVik_CheckPoly.ALL, -1, out z) |
                   PunktVonBruchkante(nInd2, E_melbeVik_CheckPoly.ALL, -1, out z) |
                   PunktVonBruchkante(nInd3, E_melbeVik_CheckPoly.ALL, -1, out z);
        }

        /// <summary>
        /// Deletes one triangle and keeps the edge types, the break polygons and m_clRand
        /// consistent. When a boundary edge goes away, the triangle's other edges become the new
        /// boundary.
        /// </summary>
        public bool UpdateBrksAndDelTriang(CL_melbeVik_TRIANG clDreieck)
        {
            int lIndPkt1 = clDreieck.m_lIndPkt1;
            int lIndPkt2 = clDreieck.m_lIndPkt2;
            int lIndPkt3 = clDreieck.m_lIndPkt3;
            E_melbeVik_Poly nBruchkanteAB = Punkte.IsBruchkante(lIndPkt1, lIndPkt2);
            E_melbeVik_Poly nBruchkanteAC = Punkte.IsBruchkante(lIndPkt1, lIndPkt3);
            E_melbeVik_Poly nBruchkanteBC = Punkte.IsBruchkante(lIndPkt2, lIndPkt3);
            int j, lInd;

            switch (nBruchkanteAB)
            {
                case E_melbeVik_Poly.KEINE_KANTE:
                    break;
                case E_melbeVik_Poly.AUSSENRAND:
                    break;
                default:
                    lInd = Punkte.GetKante(lIndPkt1, lIndPkt2, out j);
                    // A break edge whose second triangle is already gone will have no triangle
                    // after this deletion, so its type is cleared and its polygons are split
                    // there.
                    if (lInd >= 0 && Punkte[j].m_clKanten[(int)lInd].m_clTriag2 == null)
                    {
                        Punkte.ClearKantenTyp(lIndPkt1, lIndPkt2);// Kante existiert nicht
                        SplitAllPolygone2P(lIndPkt1, lIndPkt2);
                    }
                    break;
            }
            switch (nBruchkanteAC)
            {
                case E_melbeVik_Poly.KEINE_KANTE:
                    break;
                case E_melbeVik_Poly.AUSSENRAND:
                    break;
                default:
                    lInd = Punkte.GetKante(lIndPkt1, lIndPkt3, out j);
                    if (lInd >= 0 && Punkte[j].m_clKanten[(int)lInd].m_clTriag2 == null)
                    {
                        Punkte.ClearKantenTyp(lIndPkt1, lIndPkt3);// Kante existiert nicht
                        SplitAllPolygone2P(lIndPkt1, lIndPkt3);
                    }
                    break;
            }

            switch (nBruchkanteBC)
            {
                case E_melbeVik_Poly.KEINE_KANTE:
                    break;
                case E_melbeVik_Poly.AUSSENRAND:
                    break;
                default:
                    lInd = Punkte.GetKante(lIndPkt2, lIndPkt3, out j);
                    if (lInd >= 0 && Punkte[j].m_clKanten[(int)lInd].m_clTriag2 == null)
                    {
                        Punkte.ClearKantenTyp(lIndPkt2, lIndPkt3);// Kante existiert nicht
                        SplitAllPolygone2P(lIndPkt2, lIndPkt3);
                    }
                    break;
            }

            // When all three edges are boundary, the triangle was an isolated piece. The boundary
            // is only purged when other triangles remain.
            if (nBruchkanteAB == E_melbeVik_Poly.AUSSENRAND &&
                nBruchkanteAC == E_melbeVik_Poly.AUSSENRAND &&
                nBruchkanteBC == E_melbeVik_Poly.AUSSENRAND)
            {
                Punkte.ClearKantenTyp(lIndPkt1, lIndPkt2);
                Punkte.ClearKantenTyp(lIndPkt1, lIndPkt3);
                Punkte.ClearKantenTyp(lIndPkt2, lIndPkt3);
                if (m_clDreieck.Count != 1) PurgeRand();
            }
            else if (nBruchkanteAB == E_melbeVik_Poly.AUSSENRAND && nBruchkanteAC == E_melbeVik_Poly.AUSSENRAND)
            {
                Punkte.ClearKantenTyp(lIndPkt1, lIndPkt2);// Kante existiert nicht
                Punkte.ClearKantenTyp(lIndPkt1, lIndPkt3);// Kante existiert nicht
                if (nBruchkanteBC != E_melbeVik_Poly.KEINE_KANTE) //der Fall kommt glaub ich nicht vor, aber sicher ist sicher
                    SplitAllPolygone2P(lIndPkt2, lIndPkt3);
                Punkte.SetKantenTyp(lIndPkt2, lIndPkt3, E_melbeVik_Poly.AUSSENRAND, false);
                // Two boundary edges meet at lIndPkt1, so that corner drops out of the boundary
                // and the opposite edge takes its place.
                if (m_clRand != null) m_clRand.DeletePunkt(lIndPkt1);
            }
            else if (nBruchkanteAB == E_melbeVik_Poly.AUSSENRAND && nBruchkanteBC == E_melbeVik_Poly.AUSSENRAND)
            {
                Punkte.ClearKantenTyp(lIndPkt1, lIndPkt2);// Kante existiert nicht
                Punkte.ClearKantenTyp(lIndPkt2, lIndPkt3);// Kante existiert nicht
                if (nBruchkanteAC != E_melbeVik_Poly.KEINE_KANTE)
                    SplitAllPolygone2P(lIndPkt1, lIndPkt3);
                Punkte.SetKantenTyp(lIndPkt1, lIndPkt3, E_melbeVik_Poly.AUSSENRAND, false);
                if (m_clRand != null) m_clRand.DeletePunkt(lIndPkt2);
            }
            else if (nBruchkanteAC == E_melbeVik_Poly.AUSSENRAND && nBruchkanteBC == E_melbeVik_Poly.AUSSENRAND)
            {
                Punkte.ClearKantenTyp(lIndPkt1, lIndPkt3);// Kante existiert nicht
                Punkte.ClearKantenTyp(lIndPkt2, lIndPkt3);// Kante existiert nicht
                if (nBruchkanteAB != E_melbeVik_Poly.KEINE_KANTE)
                    SplitAllPolygone2P(lIndPkt1, lIndPkt2);
                Punkte.SetKantenTyp(lIndPkt1, lIndPkt2, E_melbeVik_Poly.AUSSENRAND, false);
                if (m_clRand != null) m_clRand.DeletePunkt(lIndPkt3);
            }
            else if (nBruchkanteAB == E_melbeVik_Poly.AUSSENRAND)
            {
                Punkte.ClearKantenTyp(lIndPkt1, lIndPkt2);
                if (nBruchkanteAC != E_melbeVik_Poly.KEINE_KANTE)
                    SplitAllPolygone2P(lIndPkt1, lIndPkt3);
                if (nBruchkanteBC != E_melbeVik_Poly.KEINE_KANTE) //der Fall kommt glaub ich nicht vor, aber sicher ist sicher
                    SplitAllPolygone2P(lIndPkt2, lIndPkt3);
                Punkte.SetKantenTyp(lIndPkt1, lIndPkt3, E_melbeVik_Poly.AUSSENRAND, false);
                Punkte.SetKantenTyp(lIndPkt2, lIndPkt3, E_melbeVik_Poly.AUSSENRAND, false);
                // With one boundary edge, the opposite corner is inserted into the boundary
                // between that edge's ends, and the other two edges become boundary.
                m_clRand.AddPunkt(lIndPkt3, lIndPkt1, lIndPkt2);
            }
            else if (nBruchkanteAC == E_melbeVik_Poly.AUSSENRAND)
            {
                Punkte.ClearKantenTyp(lIndPkt1, lIndPkt3);
                if (nBruchkanteAB != E_melbeVik_Poly.KEINE_KANTE)
                    SplitAllPolygone2P(lIndPkt1, lIndPkt2);
                if (nBruchkanteBC != E_melbeVik_Poly.KEINE_KANTE) //der Fall kommt glaub ich nicht vor, aber sicher ist sicher
                    SplitAllPolygone2P(lIndPkt2, lIndPkt3);
                Punkte.SetKantenTyp(lIndPkt1, lIndPkt2, E_melbeVik_Poly.AUSSENRAND, false);
                Punkte.SetKantenTyp(lIndPkt2, lIndPkt3, E_melbeVik_Poly.AUSSENRAND, false);
                m_clRand.AddPunkt(lIndPkt2, lIndPkt1, lIndPkt3);
            }
            else if (nBruchkanteBC == E_melbeVik_Poly.AUSSENRAND)
            {
                Punkte.ClearKantenTyp(lIndPkt2, lIndPkt3);
                if (nBruchkanteAB != E_melbeVik_Poly.KEINE_KANTE)
                    SplitAllPolygone2P(lIndPkt1, lIndPkt2);
                if (nBruchkanteAC != E_melbeVik_Poly.KEINE_KANTE) //der Fall kommt glaub ich nicht vor, aber sicher ist sicher
                    SplitAllPolygone2P(lIndPkt1, lIndPkt3);
                Punkte.SetKantenTyp(lIndPkt1, lIndPkt2, E_melbeVik_Poly.AUSSENRAND, false);
                Punkte.SetKantenTyp(lIndPkt1, lIndPkt3, E_melbeVik_Poly.AUSSENRAND, false);
                m_clRand.AddPunkt(lIndPkt1, lIndPkt2, lIndPkt3);
            }

            Dreiecke.DreieckLoeschen(clDreieck, Punkte);
            return true;
        }
        public bool UpdateBrksAndDelTriang(int lInd_Triang)
        {
            CL_melbeVik_TRIANG clDreieck = m_clDreieck[lInd_Triang];

            return UpdateBrksAndDelTriang(clDreieck);
        }

        /// <summary>
        /// True when the point lies inside or on the outer boundary. Without a boundary of at least
        /// 3 points, the result is false.
        /// </summary>
        public bool IsPunktInOnDgmRand(Point3D Punkt)
        {
            bool bRet = false;

            if (m_clRand == null) return bRet;
            if (m_clRand.Count <= 2) return bRet;

            link_list_hdr tgRandAussen = CreateTGPoly2D(m_clRand);
            if (tgRandAussen == null)
            {
                ErrorMessage(34044, melbeVikRes.IDS_DGMLIB_34044, DGM_ErrorLevel.DGM_FATAL_ERROR, null);
                return bRet;
            }
            if (CLgtcTG.tg_inonpolygon(Punkt, tgRandAussen))
                bRet = true;

            DeleteTGPoly2D(tgRandAussen);

            return bRet;
        }

        /// <summary>
        /// Inserts lIndPktNeu between lIndPkt1 and lIndPkt2 in the boundary and in every break
        /// polygon. An index equal to an end is ignored, and the method stops at the first polygon
        /// that fails.
        /// </summary>
        internal bool AddPunktToAllPolygone2P(int lIndPktNeu,
                                             int lIndPkt1, int lIndPkt2)
        {
            int i;

            if (lIndPktNeu == lIndPkt1 || lIndPktNeu == lIndPkt2) return true;
            if (m_clRand != null) if (!m_clRand.AddPunkt(lIndPktNeu, lIndPkt1, lIndPkt2)) return false;

            for (i = 0; i < m_clBrks.Count; i++)
                if (!m_clBrks[i].AddPunkt(lIndPktNeu, lIndPkt1, lIndPkt2))
                    return false;
            return true;
        }

        /// <summary>
        /// Splits the break edge stored at m_clKanten[lKante] of point lPkt1 at the first crossing
        /// with an existing triangulated edge. Returns 1 when one crossing was inserted, 0 when
        /// adding a point or an edge type fails, and -1 when no crossing lies strictly inside both
        /// segments.
        /// </summary>
        internal int BreakBrk(int lPkt1, int lKante, bool bIntPolDgm, bool bIntPolAttribut = false)
        {
            CL_melbeVik_Kante clSegment, clAktSegment_Brk;

            int lIndPkt1, lIndPkt2, nIndBrk, lIndPktNeu, lIndPktNeu0, lRetCode, lIndPktTriag1, lIndPktTriag2;

            CL_melbeVik_TRIANG clTriag1, clTriag2;
            E_melbeVik_Poly eBruchkante, eBruchkanteSeg;

            LINE_2D kante1 = new();
            LINE_2D kante2 = new();
            Point3D P1_ = new();
            Point3D P2_ = new();

            clAktSegment_Brk = m_clPunkte[lPkt1].m_clKanten[(int)lKante];
            lIndPkt2 = clAktSegment_Brk.m_lIndPkt2;
            eBruchkante = clAktSegment_Brk.m_eBruchkante;

            // Both segments are put in a fixed endpoint order (smaller X first, then smaller Y),
            // so the intersection is computed the same way whichever end the edge is stored from.
            kante1.p1.Set(m_clPunkte[lPkt1].m_dKoord);
            kante1.p2.Set(m_clPunkte[lIndPkt2].m_dKoord);
            if (m_clPunkte[lPkt1].m_dKoord.X > m_clPunkte[lIndPkt2].m_dKoord.X)
            {
                kante1.p1.Set(m_clPunkte[lIndPkt2].m_dKoord);
                kante1.p2.Set(m_clPunkte[lPkt1].m_dKoord);
            }
            else if (m_clPunkte[lPkt1].m_dKoord.X == m_clPunkte[lIndPkt2].m_dKoord.X &&
                     m_clPunkte[lPkt1].m_dKoord.Y > m_clPunkte[lIndPkt2].m_dKoord.Y)
            {
                kante1.p1.Set(m_clPunkte[lIndPkt2].m_dKoord);
                kante1.p2.Set(m_clPunkte[lPkt1].m_dKoord);
            }

            double xmin1 = Math.Min(kante1.p1.X, kante1.p2.X), xmin;
            double ymin1 = Math.Min(kante1.p1.Y, kante1.p2.Y), ymin;
            double xmax1 = Math.Max(kante1.p1.X, kante1.p2.X), xmax;
            double ymax1 = Math.Max(kante1.p1.Y, kante1.p2.Y), ymax;

            for (lIndPkt1 = 0; lIndPkt1 < m_clPunkte.Count; lIndPkt1++)
            {
                if (lIndPkt1 == lPkt1 || lIndPkt1 == lIndPkt2) continue;//das zerlegende Segment nicht testen
                for (nIndBrk = 0; nIndBrk < m_clPunkte[lIndPkt1].AnzKanten; nIndBrk++)
                {
                    clTriag1 = m_clPunkte[lIndPkt1].m_clKanten[nIndBrk].m_clTriag1;
                    clTriag2 = m_clPunkte[lIndPkt1].m_clKanten[nIndBrk].m_clTriag2;

                    // Edges without a first triangle are not part of the mesh yet, so they cannot
                    // be crossed and are skipped.
                    if (clTriag1 is null) continue;

                    clSegment = m_clPunkte[lIndPkt1].m_clKanten[nIndBrk];
                    lIndPktNeu0 = clSegment.m_lIndPkt2;
                    eBruchkanteSeg = clSegment.m_eBruchkante;//Bruchkante von der

                    if (lIndPktNeu0 == lPkt1 || lIndPktNeu0 == lIndPkt2) continue;//das zerlegende Segment nicht testen

                    kante2.p1.Set(m_clPunkte[lIndPkt1].m_dKoord);
                    kante2.p2.Set(m_clPunkte[lIndPktNeu0].m_dKoord);

                    if (m_clPunkte[lIndPkt1].m_dKoord.X > m_clPunkte[lIndPktNeu0].m_dKoord.X)
                    {
                        kante2.p1.Set(m_clPunkte[lIndPktNeu0].m_dKoord);
                        kante2.p2.Set(m_clPunkte[lIndPkt1].m_dKoord);
                    }
                    else if (m_clPunkte[lIndPkt1].m_dKoord.X == m_clPunkte[lIndPktNeu0].m_dKoord.X &&
                            m_clPunkte[lIndPkt1].m_dKoord.Y > m_clPunkte[lIndPktNeu0].m_dKoord.Y)
                    {
                        kante2.p1.Set(m_clPunkte[lIndPktNeu0].m_dKoord);
                        kante2.p2.Set(m_clPunkte[lIndPkt1].m_dKoord);
                    }

                    xmin = Math.Min(kante2.p1.X, kante2.p2.X); ymin = Math.Min(kante2.p1.Y, kante2.p2.Y);
                    xmax = Math.Max(kante2.p1.X, kante2.p2.X); ymax = Math.Max(kante2.p1.Y, kante2.p2.Y);

                    //AABB - Test
                    if (xmin1 > xmax || xmax1 < xmin || ymin1 > ymax || ymax1 < ymin)
                        continue;

                    //BruchkantenSchnittpunkt
                    if (!CLgtcTG.intersect_ls_where(kante1, kante2, P1_, out lRetCode)) continue;
                    // Only a crossing strictly inside both segments counts; touching at an
                    // endpoint is left to the point and edge bookkeeping.
                    if (lRetCode != 0) continue;//keine Schnitt im Innern einer Strecke

                    // Z is reset here because InterpoliereHoehe assigns it from the segment chosen
                    // by bIntPolDgm, either the mesh edge or the break edge.
                    P2_.Set(P1_.X, P1_.Y, 0.0);//die z-Koordinaten der Schnittpunkte wird bei der Interpolation vergeben

                    if (bIntPolDgm)
                        InterpoliereHoehe(P2_, m_clPunkte[lIndPkt1].m_dKoord, m_clPunkte[lIndPktNeu0].m_dKoord);
                    else
                        InterpoliereHoehe(P2_, m_clPunkte[lPkt1].m_dKoord, m_clPunkte[lIndPkt2].m_dKoord);

                    // An exact match (tolerance 0.0) reuses an existing point. If that point is an
                    // end of the break edge itself, splitting would give a zero-length piece, so
                    // the edge is skipped.
                    if (!m_clPunkte.PunktExistiert(P2_, 0.0, out lIndPktNeu))
                    {
                        if (!m_clPunkte.AddNewPunkt(P2_, null, out lIndPktNeu)) return 0;
                        if (bIntPolAttribut)
                        {
                            double dAttribNew = 0.0;
                            int lIndActPol = -1;
                            if (InterpolPktAttribut(P2_, ref lIndActPol, out dAttribNew))
                                m_clPunkte[lIndPktNeu].Attribut = dAttribNew;
                        }

                        // The triangles are read again from clSegment because clTriag1/clTriag2
                        // belong to the same edge; the third vertices must be taken before the
                        // triangles are deleted.
                        clTriag1 = clSegment.m_clTriag1;
                        clTriag2 = clSegment.m_clTriag2;

                        lIndPktTriag1 = clTriag1.Index3(lIndPkt1, lIndPktNeu0);
                        // An inner edge is split into four triangles around the new point. A
                        // boundary edge has only one triangle, which gives two.
                        if (clTriag2 != null)//kein Aussenrandsegment
                        {
                            lIndPktTriag2 = clTriag2.Index3(lIndPkt1, lIndPktNeu0);
                            //die zwei anerenzenden Dreieck  entfernen
                            m_clDreieck.DreieckLoeschen(clTriag1, m_clPunkte);
                            m_clDreieck.DreieckLoeschen(clTriag2, m_clPunkte);

                            AddDreieck(lIndPktNeu, lIndPkt1, lIndPktTriag1);//die neuen Dreiecke anlegen
                            AddDreieck(lIndPktNeu, lIndPktNeu0, lIndPktTriag1);
                            AddDreieck(lIndPktNeu, lIndPkt1, lIndPktTriag2);
                            AddDreieck(lIndPktNeu, lIndPktNeu0, lIndPktTriag2);
                        }
                        else//Aussenrand bzw. innerer Rand
                        {
                            m_clDreieck.DreieckLoeschen(clTriag1, m_clPunkte);

                            AddDreieck(lIndPktNeu, lIndPkt1, lIndPktTriag1);//die neuen Dreiecke anlegen
                            AddDreieck(lIndPktNeu, lIndPktNeu0, lIndPktTriag1);
                        }
                    }
                    else if (lIndPktNeu == lPkt1 || lIndPktNeu == lIndPkt2)
                        continue;


                    // The new point is first added between lPkt1 and lIndPkt2 in every polygon, so
                    // the boundary and break lists keep following the split edge.
                    if (!AddPunktToAllPolygone2P(lIndPktNeu, lPkt1, lIndPkt2)) return 0;
                    // If the crossed mesh edge is itself a break or boundary edge, it is split at
                    // the new point too and keeps its type on both halves.
                    if (eBruchkanteSeg != E_melbeVik_Poly.KEINE_KANTE)//neue Bruchkante, dann alle bisher vorhandenen Bruchkanten unterteilen
                    {
                        m_clPunkte.LoescheKante(lIndPkt1, lIndPktNeu0, null);
                        m_clPunkte.SetKantenTyp(lIndPkt1, lIndPktNeu, eBruchkanteSeg, false);
                        m_clPunkte.SetKantenTyp(lIndPktNeu0, lIndPktNeu, eBruchkanteSeg, false);
                        if (!AddPunktToAllPolygone2P(lIndPktNeu, lIndPkt1, lIndPktNeu0)) return 0;
                    }
                    // The old break edge is replaced by its two halves. If the second half fails,
                    // the first is removed again so that no half-edge is left behind.
                    if (!m_clPunkte.SetKantenTyp(lPkt1, lIndPktNeu, eBruchkante, true)) return 0;
                    if (!m_clPunkte.SetKantenTyp(lIndPkt2, lIndPktNeu, eBruchkante, true)) { m_clPunkte.LoescheKante(lPkt1, lIndPktNeu, null); return 0; }//es konnte dann lIndPktNeu, nicht der Aussenrand sein
                    m_clPunkte.LoescheKante(lPkt1, lIndPkt2, null);
                                                return 1;


                }
            }
            return -1;
        }

        /// <summary>
        /// Repeatedly splits every break edge that no triangle uses yet until all are part of the
        /// mesh. Returns false on failure or when the user cancels.
        /// </summary>
        internal bool BruchkantenEinpassen(bool bIntPolDgm, bool bIntPolAttribut = false)
        {
            if (SwapTriangIfFreeDiagonaleIsBrk(false) == 0) return false;

            CL_melbeVik_Kante clAktSegment0 = null;
            int lIndPkt0;
            int lAktKante0;
            int lRetCode;

            //die Testvariablen haben nur den Zweck eine Endlosschleife beim Einpassen zu verhindern
            int lTestIndPkt0 = -1;
            int lTestKante0 = -1;
            int lTestAktIndPkt0;
            int lTestAktIndPkt = -2;
            int lTestAktKante0;
            int lTestAktKante = -2;
            int lTestBruchkanten;

            lIndPkt0 = -1;
            lAktKante0 = -1;
            lTestAktIndPkt0 = -2;
            lTestAktKante0 = -2;
            lTestBruchkanten = 0;
            {

                int lBruchkanten = 0;
                do
                {
                    bool bFirstBruchkanteFound = true;

                    lBruchkanten = 0;
                    for (int lindPkt = 0; lindPkt < m_clPunkte.Count; lindPkt++)
                    {
                        for (int lindKante = 0; lindKante < m_clPunkte[lindPkt].AnzKanten; lindKante++)
                        {
                            clAktSegment0 = m_clPunkte[lindPkt].m_clKanten[(int)lindKante];
                            // An edge with a type but no triangle is a break edge that the
                            // triangulation does not yet contain.
                            if (clAktSegment0.m_eBruchkante != E_melbeVik_Poly.KEINE_KANTE && clAktSegment0.m_clTriag1 == null)
                            {
                                if (bFirstBruchkanteFound)
                                {
                                    lIndPkt0 = lindPkt;
                                    lAktKante0 = lindKante;
                                }
                                lTestAktIndPkt0 = lindPkt;
                                lTestAktKante0 = lindKante;

                                lBruchkanten++;
                                bFirstBruchkanteFound = false;


                                lRetCode = BreakBrk(lindPkt, lindKante, bIntPolDgm, bIntPolAttribut);//die einzelne Kante durch das Dreieck zerlegen
                                if (lRetCode == 0)//wenn keine Kante gefunden worden ist scheiterts, dann Funktion abbrechen
                                {
                                    return false;
                                }
                                if (lRetCode == 1)//eine Kante konnte geteilt werden
                                {
                                    // After a split, the same point's edge list has changed, so
                                    // the outer loop visits this point again (lindPkt-- followed
                                    // by ++).
                                    lindPkt--;//jetzt den bisherigen Punkt von vorne untersuchen
                                }
                                // Only one open edge per point is handled per visit, because
                                // BreakBrk changes m_clKanten while it is being scanned.
                                break;
                            }
                        }//lindKante
                    }//lindPkt

                    if (CheckUserBreak())
                    {
                        ErrorMessage(34046, melbeVikRes.IDS_DGMLIB_34046, DGM_ErrorLevel.DGM_FATAL_ERROR, null);
                        return false;
                    }

                    // Endlosschleifentest
                    if (lBruchkanten == lTestBruchkanten && lIndPkt0 == lTestIndPkt0 && lAktKante0 == lTestKante0 &&
                        lTestAktIndPkt0 == lTestAktIndPkt && lTestAktKante0 == lTestAktKante)
                    {
                        lRetCode = SwapTriangIfFreeDiagonaleIsBrk(true);
                        break;
                    }


                    lTestIndPkt0 = lIndPkt0;
                    lTestKante0 = lAktKante0;
                    lTestAktIndPkt = lTestAktIndPkt0;
                    lTestAktKante = lTestAktKante0;
                    lTestBruchkanten = lBruchkanten;


                    lRetCode = SwapTriangIfFreeDiagonaleIsBrk(false);
                    if (lRetCode == 0)//wenn die Triangluierung scheitert, dann Funktion abbrechen
                    {
                        return false;
                    }
                }
                while (lRetCode == -1);
            }

            return true;
        }


        //Fallinien: Diagonalenvertauschung im Sinne der Delauney Bedingung nicht zugelassen
        public bool SwapFallLinien()
        {
            bool bSwapped;
            int ind1, ind2, ind3;
            int ind4 = -1;
            CL_melbeVik_TRIANG triag2;

            bool bRet = false;

            E_melbeVik_Poly eKante1, eKante2, eKante3;


            int j, ind4dummy = -1;
            int succInd4 = -1;

            int[] swapInd1 = new int[3];
            int[] swapInd2 = new int[3];
            int[] swapInd3 = new int[3];

            if (!m_bMit_Bruchkanten && !m_bMit_Aussenrand && !m_bMit_Innenrand) return false;

            do
            {
                bSwapped = false;
                // The triangle list is walked as a ring from IndexFirstTriang until it comes back
                // to the start.
                succInd4 = m_clDreieck.IndexFirstTriang();
                j = succInd4;
                if (CheckUserBreak()) return false;

                do
                {
                    CL_melbeVik_TRIANG clActTriang = m_clDreieck[j];
                    ind1 = m_clDreieck[j].m_lIndPkt1;
                    ind2 = m_clDreieck[j].m_lIndPkt2;
                    ind3 = m_clDreieck[j].m_lIndPkt3;

                    if (m_clPunkte[ind1].Koordinaten.Z == m_clPunkte[ind2].Koordinaten.Z &&
                        m_clPunkte[ind1].Koordinaten.Z == m_clPunkte[ind3].Koordinaten.Z)
                    {
                        if (!PunkteVonBruchkanten(ind1, ind2, ind3)) //nur die Dreiecke untersuchen, die nicht Drachenflaechenantveile waren
                        {
                            j = m_clDreieck.SuccTriang(j);
                            continue;
                        }
                        ind4dummy = -1;
                        swapInd1[0] = -1;
                        swapInd1[1] = -1;
                        swapInd1[2] = -1;
                        eKante1 = m_clPunkte.IsBruchkante(ind1, ind2);
                        eKante2 = m_clPunkte.IsBruchkante(ind2, ind3);
                        eKante3 = m_clPunkte.IsBruchkante(ind3, ind1);
                        // swapInd holds up to three edges (first, second, opposite) to try,
                        // skipping edges that are break lines; -1 ends the list.
                        if (eKante1 != E_melbeVik_Poly.KEINE_KANTE)
                        {
                            if (eKante2 == E_melbeVik_Poly.KEINE_KANTE) { swapInd1[0] = ind2; swapInd2[0] = ind3; swapInd3[0] = ind1; }//Bruchkante AB, dann testen BC und CA
                            if (eKante3 == E_melbeVik_Poly.KEINE_KANTE)
                            {
                                if (swapInd1[0] == -1) { swapInd1[0] = ind3; swapInd2[0] = ind1; swapInd3[0] = ind2; }
                                else { swapInd1[1] = ind3; swapInd2[1] = ind1; swapInd3[1] = ind2; }
                            }
                        }
                        else if (eKante2 != E_melbeVik_Poly.KEINE_KANTE)//sonst: Bruchkate BC, dann testen CA und AB
                        {

                            swapInd1[0] = ind1;
                            swapInd2[0] = ind2;
                            swapInd3[0] = ind3;
                            if (eKante3 == E_melbeVik_Poly.KEINE_KANTE)
                            {
                                swapInd1[1] = ind3;
                                swapInd2[1] = ind1;
                                swapInd3[1] = ind2;
                            }
                        }

                        else if (eKante3 != E_melbeVik_Poly.KEINE_KANTE)//sonst: Bruchkate CA, dann testen AB und BC
                        {
                            swapInd1[0] = ind1;
                            swapInd2[0] = ind2;
                            swapInd3[0] = ind3;
                            swapInd1[1] = ind2;
                            swapInd2[1] = ind3;
                            swapInd3[1] = ind1;
                        }
                        else//Dreieck ohne Bruchkanten
                        {
                            swapInd1[0] = ind1;
                            swapInd2[0] = ind2;
                            swapInd3[0] = ind3;
                            swapInd1[1] = ind2;
                            swapInd2[1] = ind3;
                            swapInd3[1] = ind1;
                            swapInd1[2] = ind3;
                            swapInd2[2] = ind1;
                            swapInd3[2] = ind2;
                        }
                        //testen, ob Bruchkanten vertauscht werden duerfen (das duerfte eigentlich nur beim Aussenrand auftreten)
                        //die eine richtige Kante swapIndex1-swapIndex2 swapIndex3 anheften

                        //nachsehen, ob eine der zu verstauschenden Kanten zum Aussenrand gehoert bzw eine Bruchkante ist

                        bool bBreakKanteIsDudgeable = false;
                        int i;
                        i = 0;
                        while (!bBreakKanteIsDudgeable && i < 3 && swapInd1[i] != -1)
                        {
                            triag2 = m_clPunkte.Dreieck2(clActTriang, (int)swapInd1[i], (int)swapInd2[i]);

                            // ind4 is set to -1 and is never changed in this method, so this block
                            // does not run.
                            if (ind4 >= 0)
                            {
                                ind4dummy = triag2.Index3((int)swapInd1[i], (int)swapInd2[i]);
                                if (m_clPunkte[swapInd1[i]].Koordinaten.Z != m_clPunkte[ind4dummy].Koordinaten.Z)
                                {
                                    bBreakKanteIsDudgeable = SwapTriang(clActTriang, triag2, swapInd1[i], swapInd2[i], swapInd3[i], ind4dummy, false);
                                    if (bBreakKanteIsDudgeable) { bSwapped = true; bRet = true; }
                                }
                            }
                            i++;

                        }//i

                    }

                    j = m_clDreieck.SuccTriang(j);
                }
                while (j != succInd4);

            }
            while (bSwapped);

            return bRet;
        }

        /// <summary>
        /// Builds a closed outer boundary from polyline points that must already exist exactly in
        /// the point list; consecutive duplicates are dropped. On failure, the boundary and its
        /// flag are reset.
        /// </summary>
        public bool ConvertToRnd(PolyLine3D clPoly, out CL_melbeVik_POLYGON clNewRnd)
        {
            clNewRnd = new CL_melbeVik_POLYGON();
            if (clNewRnd == null)
            {
                ErrorMessage(34044, melbeVikRes.IDS_DGMLIB_34044, DGM_ErrorLevel.DGM_FATAL_ERROR, null);
                return false;
            }
            clPoly.CheckClosed();// bei Bedarf die beiden letzten Punkte löschen
            if (!clPoly.Closed)
                clPoly.Closed = true;
            clNewRnd.m_bGeschlossen = clPoly.Closed;
            clNewRnd.m_eTyp = E_melbeVik_Poly.AUSSENRAND;
            bool bSet = true;

            for (int i = 0; i < clPoly.Count; i++)
            {
                if (!m_clPunkte.PunktExistiert(clPoly[i], 0.0, out int k)) { bSet = false; break; }
                if (clNewRnd.Count == 0 || clNewRnd.Count > 0 && k != clNewRnd[clNewRnd.Count - 1])
                    clNewRnd.Add(k);
            }
            clNewRnd.CheckUpClosed();// überprüfen, ob nächster Punkt der Startpunkt ist

            if (bSet)
            {

                Rand = clNewRnd;
                m_bMit_Aussenrand = true;
                bSet = RedefineDgmKanten();
                if (bSet)
                    return true;
                // Only Rand was set here, so only the boundary is reset below; m_clBrks did not
                // grow in this method.

            }

            m_bMit_Aussenrand = false;
            Rand = null;
            clNewRnd = null;
            return false;
        }


        /// <summary>
        /// Adds the polyline as a break line or inner boundary made of existing points. If
        /// redefining the edges fails, the polygon is removed again.
        /// </summary>
        public bool ConvertToBrk(PolyLine3D clPoly, out CL_melbeVik_POLYGON clNewBrk, bool bAsInnenRand)
        {
            clNewBrk = new CL_melbeVik_POLYGON();
            if (clNewBrk == null)
            {
                ErrorMessage(34044, melbeVikRes.IDS_DGMLIB_34044, DGM_ErrorLevel.DGM_FATAL_ERROR, null);
                return false;
            }
            clNewBrk.m_bGeschlossen = clPoly.Closed;
            if (bAsInnenRand) clNewBrk.m_eTyp = E_melbeVik_Poly.INNENRAND;
            else clNewBrk.m_eTyp = E_melbeVik_Poly.BRUCHKANTE;

            bool bSet = true;

            for (int i = 0; i < clPoly.Count; i++)
            {
                if (!m_clPunkte.PunktExistiert(clPoly[i], 0.0, out int k))
                {
                    bSet = false;
                    break;
                }
                if (clNewBrk.Count == 0 || clNewBrk.Count > 0 && k != clNewBrk[clNewBrk.Count - 1])
                    clNewBrk.Add(k);
            }
            clNewBrk.CheckUpClosed();// überprüfen, ob nächster Punkt der Startpunkt ist
            if (bSet)
            {
                m_clBrks.Add(clNewBrk);
                if (clNewBrk.m_eTyp == E_melbeVik_Poly.INNENRAND)
                    m_bMit_Innenrand = true;
                else
                    m_bMit_Bruchkanten = true;
                bSet = RedefineDgmKanten();
                if (!bSet)
                    m_clBrks.RemoveAt(m_clBrks.Count - 1);
                else
                    return true;

            }


            // The flags are cleared only when no polygons remain, because earlier polygons may
            // still need them.
            if (m_clBrks.Count == 0)
            {
                m_bMit_Innenrand = false;
                m_bMit_Bruchkanten = false;
            }

            clNewBrk = null;
            return false;

        }

        #endregion

    }
}
