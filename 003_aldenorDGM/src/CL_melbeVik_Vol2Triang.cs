/*
 * Splits the plan-view overlap of two triangles into at most two polygons, by which of the two
 * interpolated height sets is larger. Cut2Triangs fills m_Fl1 through FlaechenSchnittTriang and
 * stores the values of clDreieckL in m_dZD1L and of clDreieckH in m_dZD2H through Interpoliere. It
 * then calls TestDurchdringung, which cuts m_Fl1 where the two value sets become equal and moves
 * one part into m_Fl2. m_nAnzFlaechen tells the caller how many of m_Fl1 and m_Fl2 hold a result,
 * and each Cut2Triangs call overwrites both polygons.
 */
namespace aldenor.DGM
{
    internal class CL_melbeVik_Vol2Triang
    {
        /// <summary>
        /// Number of result polygons, read together with m_Fl1 and m_Fl2; Cut2Triangs leaves it at
        /// 0, 1 or 2.
        /// </summary>
        internal int m_nAnzFlaechen;
        internal CL_melbeVik_VolFlaeche m_Fl1 = new CL_melbeVik_VolFlaeche();
        internal CL_melbeVik_VolFlaeche m_Fl2 = new CL_melbeVik_VolFlaeche();


        internal CL_melbeVik_Vol2Triang()
        {
            m_nAnzFlaechen = 0;
        }


        /// <summary>
        /// All three counts are reset first, so each early return leaves m_nAnzFlaechen at 0 and
        /// both polygons empty, and no result from an earlier pair survives.
        /// </summary>
        internal void Cut2Triangs(CL_melbeVik_VolTriang clDreieckL, CL_melbeVik_VolTriang clDreieckH)
        {
            bool fRet;

            /*
             * Schnittflaeche der beiden Dreiecke ermitteln
             */
            m_Fl1.m_nAnzPkt = 0;
            m_Fl2.m_nAnzPkt = 0;
            m_nAnzFlaechen = 0;
            m_Fl1.FlaechenSchnittTriang(clDreieckL, clDreieckH);
            if (m_Fl1.m_nAnzPkt > 0)
            {
                // A false result from either Interpoliere call empties m_Fl1, so the pair is
                // handled as having no overlap.
                fRet = clDreieckL.Interpoliere(m_Fl1.m_Pkt, m_Fl1.m_nAnzPkt, m_Fl1.m_dZD1L);
                if (!fRet)
                    m_Fl1.m_nAnzPkt = 0;
                else
                {
                    fRet = clDreieckH.Interpoliere(m_Fl1.m_Pkt, m_Fl1.m_nAnzPkt, m_Fl1.m_dZD2H);
                    if (!fRet) m_Fl1.m_nAnzPkt = 0;
                }
            }
            if (m_Fl1.m_nAnzPkt == 0) return;
            m_nAnzFlaechen = 1;  /* Flaeche gefunden */

            /*
             * Test auf Durchdringung oder Beruehrung; falls zutreffend, splitte in 2 Flaechen.
             */
            TestDurchdringung();

            // After a split, m_Fl2 is dropped when its two value sets agree at every vertex, since
            // no volume lies between the surfaces there. Any differing vertex keeps both faces and
            // ends the method.
            if (m_nAnzFlaechen == 2)
            {
                for (int i = 0; i < m_Fl2.m_nAnzPkt; i++)
                {
                    if (m_Fl2.m_dZD1L[i] != m_Fl2.m_dZD2H[i]) return;
                }
                m_Fl2.m_nAnzPkt = 0; m_nAnzFlaechen = 1;

            }
            // With one face left, m_Fl1 is cleared in the same way and the count set to 0 when all
            // its vertices have equal values. Exact double equality is used, so values that differ
            // only by rounding keep the face.
            for (int i = 0; i < m_Fl1.m_nAnzPkt; i++)
            {
                if (m_Fl1.m_dZD1L[i] != m_Fl1.m_dZD2H[i]) return;
            }
            m_Fl1.m_nAnzPkt = 0; m_nAnzFlaechen = 0;

        }

        /// <summary>
        /// Looks for two boundary points of m_Fl1 where the sign of m_dZD1L minus m_dZD2H changes,
        /// and splits m_Fl1 between them. j and k hold the two indices and nFlag counts them. When
        /// no split happens, m_nAnzFlaechen stays 1 and m_Fl2 stays empty.
        /// </summary>
        internal void TestDurchdringung()
        {

            int nFlag = 0, j = -1, k = -1;
            m_nAnzFlaechen = 1; m_Fl2.m_nAnzPkt = 0;

            for (int i = 0; i < m_Fl1.m_nAnzPkt; i++)
            {
                int l = aldenor.Tools.CL_aldenorTools.PRED(i, m_Fl1.m_nAnzPkt);
                int m = aldenor.Tools.CL_aldenorTools.SUCC(i, m_Fl1.m_nAnzPkt);
                // The first two tests catch a strict sign change between vertex i and the next
                // vertex m. The last two catch a vertex with equal values whose neighbours l and m
                // lie on opposite sides.
                if (((m_Fl1.m_dZD1L[i] < m_Fl1.m_dZD2H[i]) && (m_Fl1.m_dZD1L[m] > m_Fl1.m_dZD2H[m])) ||
                    ((m_Fl1.m_dZD1L[i] > m_Fl1.m_dZD2H[i]) && (m_Fl1.m_dZD1L[m] < m_Fl1.m_dZD2H[m])) ||
                    ((m_Fl1.m_dZD1L[i] == m_Fl1.m_dZD2H[i]) && (m_Fl1.m_dZD1L[l] < m_Fl1.m_dZD2H[l]) && (m_Fl1.m_dZD1L[m] > m_Fl1.m_dZD2H[m])) ||
                    ((m_Fl1.m_dZD1L[i] == m_Fl1.m_dZD2H[i]) && (m_Fl1.m_dZD1L[l] > m_Fl1.m_dZD2H[l]) && (m_Fl1.m_dZD1L[m] < m_Fl1.m_dZD2H[m])))
                {

                    if (m_Fl1.m_dZD1L[i] != m_Fl1.m_dZD2H[i])
                    {
                        /* Berechne Schnittpunkt!   */
                        double dDX = m_Fl1.m_Pkt[m].X - m_Fl1.m_Pkt[i].X;
                        double dDY = m_Fl1.m_Pkt[m].Y - m_Fl1.m_Pkt[i].Y;
                        double dDZ = m_Fl1.m_dZD1L[m] - m_Fl1.m_dZD1L[i];
                        double dDZ2 = m_Fl1.m_dZD2H[m] - m_Fl1.m_dZD2H[i];
                        // dT is the point along edge i to m where the linear difference of the two
                        // value sets reaches zero. Example: m_dZD1L running 1 to 3 and m_dZD2H
                        // running 2 to 2 gives dDZ 2, dDZ2 0 and dT (2-1)/2 = 0.5, so the new
                        // vertex sits at the edge midpoint with both values 2.
                        double dT = (m_Fl1.m_dZD2H[i] - m_Fl1.m_dZD1L[i]) / (dDZ - dDZ2);


                        nFlag++;
                        // When the next vertex wraps to index 0, the new vertex is appended after
                        // the last one instead of inserted at the front, which keeps the cyclic
                        // order.
                        if (m == 0) m = m_Fl1.m_nAnzPkt;
                        // Entries from m to the end move up one slot, and the write to index
                        // m_nAnzPkt needs a free slot in m_Fl1's fixed arrays.
                        for (int nPos = m_Fl1.m_nAnzPkt; nPos > m; nPos--)
                        {
                            m_Fl1.m_Pkt[nPos].X = m_Fl1.m_Pkt[nPos - 1].X;
                            m_Fl1.m_Pkt[nPos].Y = m_Fl1.m_Pkt[nPos - 1].Y;
                            m_Fl1.m_dZD1L[nPos] = m_Fl1.m_dZD1L[nPos - 1];
                            m_Fl1.m_dZD2H[nPos] = m_Fl1.m_dZD2H[nPos - 1];
                        }
                        m_Fl1.m_Pkt[m].X = m_Fl1.m_Pkt[i].X + dDX * dT;
                        m_Fl1.m_Pkt[m].Y = m_Fl1.m_Pkt[i].Y + dDY * dT;
                        m_Fl1.m_dZD1L[m] = m_Fl1.m_dZD1L[i] + dDZ * dT;
                        m_Fl1.m_dZD2H[m] = m_Fl1.m_dZD1L[m];
                        if (nFlag == 1) j = m; else k = m;
                        m_Fl1.m_nAnzPkt++;
                        // Steps over the inserted vertex. Its values are equal and its neighbours
                        // differ in sign, so it would otherwise be counted again as a crossing.
                        i++;
                    }
                    else
                    {
                        nFlag++;
                        if (nFlag == 1) j = i; else k = i;
                    }


                } /* Diskontinuität */
                if (nFlag == 2) break;

            } /* endfor i... */
            /* falls kein Zerteilen, gehe in normales Verfahren ueber */
            if (nFlag == 0) return;

            /* evtl. sind f1.pt[]eile der Grenzen unstetig, falls ja, teile randunstetig auf */

            if (nFlag == 1)
            {
                // With only one crossing found, any other vertex whose two values already match
                // serves as the second split point.
                for (int i = 0; i < m_Fl1.m_nAnzPkt; i++)
                {
                    if ((m_Fl1.m_dZD1L[i] == m_Fl1.m_dZD2H[i])&&(i!=j))
                    {
                        nFlag++;
                        k = i;
                        break;
                    }
                }
            }
            if (nFlag < 2) return;


            /* vertausche j und k */
            if (k < j)
            {
                // Putting j before k lets both copy loops below walk forward through the array.
                int m = k;
                k = j;
                j = m;
            }


            /* Puefe welche Grenze zu welcher Flaeche gehoert */
            /* pt 1 auf 4 bzw. 5, da pt 0 unbestimmt ist, solange nFlag=0 ist */
            int n = 0;
            // m_Fl2 takes vertices j through k inclusive, and m_Fl1 then keeps 0 through j
            // followed by k to the end, so both parts share the edge from j to k. Example: with 5
            // vertices, j 1 and k 3, m_Fl2 gets 1, 2, 3 and m_Fl1 becomes 0, 1, 3, 4.
            for (int i = j; i <= k; i++)
            {
                m_Fl2.m_Pkt[n].X = m_Fl1.m_Pkt[i].X;
                m_Fl2.m_Pkt[n].Y = m_Fl1.m_Pkt[i].Y;
                m_Fl2.m_dZD1L[n] = m_Fl1.m_dZD1L[i];
                m_Fl2.m_dZD2H[n] = m_Fl1.m_dZD2H[i];
                n++;
            }
            m_Fl2.m_nAnzPkt = n;
            // The copy works in place because the write index, starting at j + 1, stays at or
            // below the read index, starting at k.
            n = j + 1;
            for (int i = k; i < m_Fl1.m_nAnzPkt; i++)
            {
                m_Fl1.m_Pkt[n].X = m_Fl1.m_Pkt[i].X;
                m_Fl1.m_Pkt[n].Y = m_Fl1.m_Pkt[i].Y;
                m_Fl1.m_dZD1L[n] = m_Fl1.m_dZD1L[i];
                m_Fl1.m_dZD2H[n] = m_Fl1.m_dZD2H[i];
                n++;
            }
            m_Fl1.m_nAnzPkt = n;

            m_nAnzFlaechen = 2;

            /* testen, ob ein Dreieck auch eine Linie enthält */
            /* dann streiche , da die zweielementigen Dreiecke bisher hier nicht
             * ausgerechnet werden!
             */
            if ((m_Fl2.m_nAnzPkt == 3) && (m_Fl2.m_Pkt[0].IDENT_2D(m_Fl2.m_Pkt[2])))
            {
                // A three-point part whose first and third points coincide in the plane has no
                // area, so it is discarded.
                m_nAnzFlaechen = 1;
                m_Fl2.m_nAnzPkt = 0;
            }
            if ((m_Fl1.m_nAnzPkt == 3) && (m_Fl1.m_Pkt[0].IDENT_2D(m_Fl1.m_Pkt[2])))
            {
                // If m_Fl1 is such a line, the remaining m_Fl2 is copied into m_Fl1, so the single
                // face sits in m_Fl1.
                if (m_nAnzFlaechen == 2)
                {
                    for (int i = 0; i < m_Fl2.m_nAnzPkt; i++)
                    {
                        m_Fl1.m_Pkt[i].X = m_Fl2.m_Pkt[i].X;
                        m_Fl1.m_Pkt[i].Y = m_Fl2.m_Pkt[i].Y;
                        m_Fl1.m_dZD1L[i] = m_Fl2.m_dZD1L[i];
                        m_Fl1.m_dZD2H[i] = m_Fl2.m_dZD2H[i];
                    }
                    m_Fl1.m_nAnzPkt = m_Fl2.m_nAnzPkt;
                    m_nAnzFlaechen = 1; m_Fl2.m_nAnzPkt = 0;
                }
                else
                {
                    // Both parts were lines, so m_Fl1 is emptied while the count stays 1.
                    m_nAnzFlaechen = 1; m_Fl1.m_nAnzPkt = 0;
                }
            }
        }
    }
}
