using System;
using System.Collections.Generic;

using aldenor.GEO;
using aldenor.DGM.Properties;

namespace aldenor.DGM
{
    //************************************************************************
    /// <summary>
    /// Eintrag im Pruefstapel der Triangulation (wie IWL bei Akima): die Kante
    /// lIndP1-lIndP2 ist auf Diagonalentausch zu pruefen.
    /// </summary>
    public partial class CL_dgmFLAG
    {
        public int lIndP1 = -1;
        public int lIndP2 = -1;
    }

    public partial class CL_melbeVik
    {
        #region Akima-Triangulation: Punkt ausserhalb, Swap-Test

        //**************************************************************
        /// <summary>
        /// Fuegt den Punkt nIndPkt, der ausserhalb des aktuellen Randes liegt, in das Dreiecksnetz ein.
        /// clBorders[0..nAnzBorders-1] ist der Rand als geschlossene Kette (lIndP2 einer Kante = lIndP1
        /// der folgenden), jede Kante mit ihrem Dreieck. Ueber jeder vom Punkt aus sichtbaren Randkante
        /// entsteht ein Dreieck, die Kette wird um den Punkt erweitert, und die ueberdeckten Randkanten
        /// werden nach dem Akima-Kriterium (max-min-Winkel, Lawson) getauscht; clFlags ist der Stapel
        /// der noch zu pruefenden Kanten.
        /// bFullRun: Aufruf aus der Triangulation (konvexer Rand), sonst Erweiterung eines bestehenden
        /// Netzes, dessen Rand nicht konvex sein muss (dann werden verdeckte Kanten ausgelassen).
        /// </summary>
        ///**************************************************************
        internal bool TriangAddPunkt_Aussen(int nIndPkt, CL_dgmBORDER[] clBorders, ref int nAnzBorders,
                                            CL_dgmFLAG[] clFlags, bool bFullRun)
        {
            int e, k, i1, i2;
            int n = nAnzBorders;

            if (clBorders == null || n < 3 || n > clBorders.Length)
            {
                ErrorMessage(34044, melbeVikRes.IDS_DGMLIB_34044, DGM_ErrorLevel.DGM_FATAL_ERROR, m_clPunkte[nIndPkt].m_csPunktNr);
                return false;
            }
            Point3D p = m_clPunkte[nIndPkt].m_dKoord;

            // Umlaufsinn der Kette (aus der Triangulation gegen den Uhrzeiger)
            double dFlaeche = 0.0;
            for (e = 0; e < n; e++)
            {
                Point3D a = m_clPunkte[clBorders[e].lIndP1].m_dKoord;
                Point3D b = m_clPunkte[clBorders[e].lIndP2].m_dKoord;
                dFlaeche += (a.X - p.X) * (b.Y - p.Y) - (b.X - p.X) * (a.Y - p.Y);
            }
            double dRichtung = dFlaeche < 0.0 ? -1.0 : 1.0;

            // sichtbare Randkanten: der Punkt liegt auf der Aussenseite der Kante
            bool[] bSichtbar = new bool[n];
            int iNaechste = -1, iMinSide = -1;
            double dNaechste = double.MaxValue, dMinSide = 0.0;
            for (e = 0; e < n; e++)
            {
                i1 = clBorders[e].lIndP1;
                i2 = clBorders[e].lIndP2;
                Point3D a = m_clPunkte[i1].m_dKoord;
                Point3D b = m_clPunkte[i2].m_dKoord;
                double dSide = dRichtung * m_clPunkte.SIDE(i1, i2, nIndPkt);
                if (dSide >= 0.0) continue;
                if (!bFullRun && RandKanteVerdeckt(clBorders, n, e, nIndPkt)) continue;
                if (dSide < dMinSide)
                {
                    dMinSide = dSide;
                    iMinSide = e;
                }
                // fast kollineare Lage ergibt keine Kante (sonst entartetes Dreieck)
                double dTol = 1e-12 * a.Distance2D(b) * (a.Distance2D(p) + b.Distance2D(p));
                if (!(dSide < -dTol)) continue;

                bSichtbar[e] = true;
                double dAbst = AbstandPktStrecke(p, a, b);
                if (dAbst < dNaechste)
                {
                    dNaechste = dAbst;
                    iNaechste = e;
                }
            }
            // nur fast kollineare Kanten: die deutlichste nehmen
            if (iNaechste < 0 && iMinSide >= 0)
            {
                iNaechste = iMinSide;
                bSichtbar[iMinSide] = true;
            }
            if (iNaechste < 0)
            {
                ErrorMessage(34044, melbeVikRes.IDS_DGMLIB_34044, DGM_ErrorLevel.DGM_FATAL_ERROR, m_clPunkte[nIndPkt].m_csPunktNr);
                return false;
            }

            // zusammenhaengende Folge sichtbarer Kanten um die naechste Kante
            int iAnf = iNaechste, iEnd = iNaechste, nFolge = 1;
            while (nFolge < n && bSichtbar[(iAnf + n - 1) % n]) { iAnf = (iAnf + n - 1) % n; nFolge++; }
            while (nFolge < n && bSichtbar[(iEnd + 1) % n]) { iEnd = (iEnd + 1) % n; nFolge++; }
            int nNeu = n - nFolge + 2;
            if (nFolge >= n || nNeu > clBorders.Length)
            {
                ErrorMessage(34044, melbeVikRes.IDS_DGMLIB_34044, DGM_ErrorLevel.DGM_FATAL_ERROR, m_clPunkte[nIndPkt].m_csPunktNr);
                return false;
            }

            // neue Dreiecke ueber den sichtbaren Kanten, diese Kanten kommen auf den Pruefstapel
            int nStapel = 0;
            for (k = 0; k < nFolge; k++)
            {
                e = (iAnf + k) % n;
                i1 = clBorders[e].lIndP1;
                i2 = clBorders[e].lIndP2;
                // wie das Startdreieck: gegen den Uhrzeiger, Kanten in den Punkten ablegen
                CL_melbeVik_TRIANG clTriang = new CL_melbeVik_TRIANG(i2, i1, nIndPkt);
                clTriang.CheckCounterClock(m_clPunkte);
                if (!m_clPunkte.SaveDreieckskanten(i1, i2, nIndPkt, clTriang))
                {
                    ErrorMessage(34041, melbeVikRes.IDS_DGMLIB_34041, DGM_ErrorLevel.DGM_FATAL_ERROR, m_clPunkte[nIndPkt].m_csPunktNr);
                    return false;
                }
                m_clDreieck.Add(clTriang);
                nStapel = FlagSetzen(clFlags, nStapel, i1, i2);
            }

            // neue Kette: die nicht sichtbaren Kanten, dann Anfang -> Punkt -> Ende
            int[] nP1 = new int[nNeu];
            int[] nP2 = new int[nNeu];
            int m = 0;
            for (k = 1; k <= n - nFolge; k++)
            {
                e = (iEnd + k) % n;
                nP1[m] = clBorders[e].lIndP1;
                nP2[m++] = clBorders[e].lIndP2;
            }
            nP1[m] = clBorders[iAnf].lIndP1;
            nP2[m++] = nIndPkt;
            nP1[m] = nIndPkt;
            nP2[m++] = clBorders[iEnd].lIndP2;
            for (e = 0; e < nNeu; e++)
            {
                clBorders[e].lIndP1 = nP1[e];
                clBorders[e].lIndP2 = nP2[e];
            }
            nAnzBorders = nNeu;

            // Verbesserung der Triangulation (Lawson): getauschte Kanten geben ihre 4 Vierecksseiten weiter
            int nSchritte = 0;
            int nMaxSchritte = 100 * (m_clPunkte.Count + 10);
            while (nStapel > 0 && nSchritte++ < nMaxSchritte)
            {
                nStapel--;
                i1 = clFlags[nStapel].lIndP1;
                i2 = clFlags[nStapel].lIndP2;
                int i3, i4;
                if (!KanteSwapAkima(i1, i2, true, out i3, out i4)) continue;
                nStapel = FlagSetzen(clFlags, nStapel, i1, i3);
                nStapel = FlagSetzen(clFlags, nStapel, i3, i2);
                nStapel = FlagSetzen(clFlags, nStapel, i2, i4);
                nStapel = FlagSetzen(clFlags, nStapel, i4, i1);
            }

            // Tausch kann das Dreieck einer Randkante wechseln
            for (e = 0; e < nAnzBorders; e++)
                clBorders[e].clTriag = m_clPunkte.Dreieck1(clBorders[e].lIndP1, clBorders[e].lIndP2);

            return true;
        }

        //**************************************************************
        /// <summary>
        /// Diagonalentausch nach dem Akima-Kriterium ueber das ganze Netz (z.B. nach dem Einfuegen von
        /// Punkten in bestehende Dreiecke): bis zu nMaxLoops Durchlaeufe ueber alle inneren Kanten, die
        /// keine Bruch- oder Randkanten sind; Ende, sobald ein Durchlauf nichts tauscht.
        /// </summary>
        /// <returns>Anzahl der Tauschvorgaenge</returns>
        ///**************************************************************
        internal int CheckSwapAkima(int nMaxLoops)
        {
            int nTausch = 0;
            List<int> liKanten = new List<int>();

            for (int nLoop = 0; nLoop < nMaxLoops; nLoop++)
            {
                liKanten.Clear();
                for (int jP = 0; jP < m_clPunkte.Count; jP++)
                {
                    for (int n = 0; n < m_clPunkte[jP].AnzKanten; n++)
                    {
                        CL_melbeVik_Kante clKante = m_clPunkte[jP].m_clKanten[n];
                        if (clKante.m_clTriag2 != null && clKante.m_eBruchkante == E_melbeVik_Poly.KEINE_KANTE)
                        {
                            liKanten.Add(jP);
                            liKanten.Add(clKante.m_lIndPkt2);
                        }
                    }
                }

                int nTauschLoop = 0;
                for (int i = 0; i < liKanten.Count; i += 2)
                {
                    if (KanteSwapAkima(liKanten[i], liKanten[i + 1], false, out _, out _)) nTauschLoop++;
                }
                nTausch += nTauschLoop;
                if (nTauschLoop == 0 || CheckUserBreak()) break;
            }
            return nTausch;
        }

        //-----------------------------------------------------
        // Kante ind1-ind2 mit ihren zwei Dreiecken (ind1,ind2,ind3) und (ind1,ind2,ind4) pruefen und,
        // wenn noetig, gegen ind3-ind4 tauschen. Bruchkanten werden nie getauscht; bAussenrandFrei
        // laesst Aussenrandkanten zu (bei der Erweiterung liegen alte Randkanten danach innen).
        private bool KanteSwapAkima(int ind1, int ind2, bool bAussenrandFrei, out int ind3, out int ind4)
        {
            ind3 = ind4 = -1;
            int nPkt;
            int nKante = m_clPunkte.GetKante(ind1, ind2, out nPkt);
            if (nKante < 0) return false;

            CL_melbeVik_Kante clKante = m_clPunkte[nPkt].m_clKanten[nKante];
            CL_melbeVik_TRIANG clTriang = clKante.m_clTriag1;
            CL_melbeVik_TRIANG clTriang2 = clKante.m_clTriag2;
            if (clTriang == null || clTriang2 == null) return false;
            if (clKante.m_eBruchkante != E_melbeVik_Poly.KEINE_KANTE
                && !(bAussenrandFrei && clKante.m_eBruchkante == E_melbeVik_Poly.AUSSENRAND)) return false;

            ind3 = clTriang.Index3EX(ind1, ind2);
            ind4 = clTriang2.Index3EX(ind1, ind2);
            if (ind3 < 0 || ind4 < 0 || ind3 == ind4) return false;

            bool bTausch;
            int nKante34 = m_clPunkte.GetKante(ind3, ind4, out nPkt);
            if (nKante34 >= 0)
            {
                // Diagonale existiert: nur eine noch nicht eingepasste Bruchkante (ohne Dreieck) wird eingesetzt
                CL_melbeVik_Kante clKante34 = m_clPunkte[nPkt].m_clKanten[nKante34];
                if (clKante34.m_clTriag1 != null || clKante34.m_clTriag2 != null) return false;
                bTausch = ViereckKonvex(ind1, ind2, ind3, ind4);
            }
            else
            {
                bTausch = SwapTestAkima(ind1, ind2, ind3, ind4);
            }
            return bTausch && TauscheDreiecke(clTriang, clTriang2, ind1, ind2, ind3, ind4);
        }

        //-----------------------------------------------------
        /// <summary>
        /// Akima/Lawson max-min-Winkel-Kriterium: ind1-ind2 ist die bestehende Diagonale des Vierecks,
        /// ind3 und ind4 die gegenueberliegenden Punkte. true, wenn das Viereck streng konvex ist und
        /// die Diagonale ind3-ind4 den kleinsten Innenwinkel der beiden Dreiecke vergroessert.
        /// </summary>
        internal bool SwapTestAkima(int ind1, int ind2, int ind3, int ind4)
        {
            if (!ViereckKonvex(ind1, ind2, ind3, ind4)) return false;

            double dAlt = Math.Min(MinInnenwinkel(ind1, ind2, ind3), MinInnenwinkel(ind1, ind2, ind4));
            double dNeu = Math.Min(MinInnenwinkel(ind3, ind4, ind1), MinInnenwinkel(ind3, ind4, ind2));

            // Gleichstand (Punkte auf einem Kreis) tauscht nicht
            return dNeu > dAlt + 1e-12;
        }

        // beide Diagonalen trennen die jeweils anderen Punkte streng
        private bool ViereckKonvex(int ind1, int ind2, int ind3, int ind4)
        {
            return ! (SeiteGleich(m_clPunkte.SIDE(ind3, ind4, ind1), m_clPunkte.SIDE(ind3, ind4, ind2))
                   || SeiteGleich(m_clPunkte.SIDE(ind1, ind2, ind3), m_clPunkte.SIDE(ind1, ind2, ind4)));
        }

        private static bool SeiteGleich(double d1, double d2)
        {
            return d1 == 0.0 || d2 == 0.0 || (d1 > 0.0) == (d2 > 0.0);
        }

        // kleinster Innenwinkel (rad) des Dreiecks, ueber atan2 auch fuer spitze Winkel genau
        private double MinInnenwinkel(int ind1, int ind2, int ind3)
        {
            Point3D p1 = m_clPunkte[ind1].m_dKoord;
            Point3D p2 = m_clPunkte[ind2].m_dKoord;
            Point3D p3 = m_clPunkte[ind3].m_dKoord;
            return Math.Min(Innenwinkel(p1, p2, p3), Math.Min(Innenwinkel(p2, p3, p1), Innenwinkel(p3, p1, p2)));
        }

        private static double Innenwinkel(Point3D pS, Point3D pA, Point3D pB)
        {
            double ax = pA.X - pS.X, ay = pA.Y - pS.Y;
            double bx = pB.X - pS.X, by = pB.Y - pS.Y;
            return Math.Atan2(Math.Abs(ax * by - ay * bx), ax * bx + ay * by);
        }

        private static double AbstandPktStrecke(Point3D p, Point3D a, Point3D b)
        {
            double dx = b.X - a.X, dy = b.Y - a.Y;
            double dl = dx * dx + dy * dy;
            double t = dl > 0.0 ? ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / dl : 0.0;
            t = Math.Max(0.0, Math.Min(1.0, t));
            return p.Distance2D(a.X + t * dx, a.Y + t * dy);
        }

        private static int FlagSetzen(CL_dgmFLAG[] clFlags, int nStapel, int ind1, int ind2)
        {
            if (clFlags == null || nStapel >= clFlags.Length) return nStapel;
            clFlags[nStapel].lIndP1 = ind1;
            clFlags[nStapel].lIndP2 = ind2;
            return nStapel + 1;
        }

        // das neue Dreieck ueber Randkante e wuerde andere Randkanten schneiden oder Randpunkte einschliessen
        private bool RandKanteVerdeckt(CL_dgmBORDER[] clBorders, int nAnz, int e, int nIndPkt)
        {
            int ia = clBorders[e].lIndP1, ib = clBorders[e].lIndP2;
            for (int f = 0; f < nAnz; f++)
            {
                if (f == e) continue;
                int ic = clBorders[f].lIndP1, id = clBorders[f].lIndP2;
                if (StreckenSchneiden(nIndPkt, ia, ic, id) || StreckenSchneiden(nIndPkt, ib, ic, id)) return true;
                if (ic != ia && ic != ib && ic != nIndPkt)
                {
                    double d1 = m_clPunkte.SIDE(ia, ib, ic), d2 = m_clPunkte.SIDE(ib, nIndPkt, ic), d3 = m_clPunkte.SIDE(nIndPkt, ia, ic);
                    if ((d1 > 0 && d2 > 0 && d3 > 0) || (d1 < 0 && d2 < 0 && d3 < 0)) return true;
                }
            }
            return false;
        }

        // echter Schnitt der Strecken i1-i2 und i3-i4 (gemeinsame Endpunkte zaehlen nicht)
        private bool StreckenSchneiden(int i1, int i2, int i3, int i4)
        {
            if (i1 == i3 || i1 == i4 || i2 == i3 || i2 == i4) return false;
            return !SeiteGleich(m_clPunkte.SIDE(i1, i2, i3), m_clPunkte.SIDE(i1, i2, i4))
                && !SeiteGleich(m_clPunkte.SIDE(i3, i4, i1), m_clPunkte.SIDE(i3, i4, i2));
        }

        //**************************************************************
        /// <summary>
        /// Setzt den Aussenrand aus dem Dreiecksnetz ("by Programm", wie nach der Triangulation ohne
        /// Randpolygon): der laengste geschlossene Zug der Kanten mit nur einem Dreieck, gegen den
        /// Uhrzeiger, geschlossen (erster Punkt am Ende wiederholt).
        /// </summary>
        /// <returns>false, wenn das Netz keinen Rand hat</returns>
        ///**************************************************************
        public bool RandSetzen()
        {
            // gerichtete Randkanten, Dreieck jeweils links
            Dictionary<int, List<int>> dicNext = new Dictionary<int, List<int>>();
            for (int jP = 0; jP < m_clPunkte.Count; jP++)
            {
                for (int n = 0; n < m_clPunkte[jP].AnzKanten; n++)
                {
                    CL_melbeVik_Kante clKante = m_clPunkte[jP].m_clKanten[n];
                    if ((clKante.m_clTriag1 == null) == (clKante.m_clTriag2 == null)) continue;
                    CL_melbeVik_TRIANG clTriang = clKante.m_clTriag1 ?? clKante.m_clTriag2;
                    int i1 = jP, i2 = clKante.m_lIndPkt2;
                    int i3 = clTriang.Index3EX(i1, i2);
                    if (i3 < 0) continue;
                    if (m_clPunkte.SIDE(i1, i2, i3) < 0.0) { i1 = i2; i2 = jP; }
                    if (!dicNext.TryGetValue(i1, out List<int> liNach)) dicNext[i1] = liNach = new List<int>();
                    liNach.Add(i2);
                }
            }

            // Zuege bilden, der mit der groessten (positiven) Flaeche ist der Aussenrand
            List<int> liRand = null;
            double dRandFlaeche = 0.0;
            foreach (int nStart in new List<int>(dicNext.Keys))
            {
                while (dicNext[nStart].Count > 0)
                {
                    List<int> liZug = new List<int> { nStart };
                    int nAkt = nStart;
                    while (dicNext.TryGetValue(nAkt, out List<int> liNach) && liNach.Count > 0)
                    {
                        nAkt = liNach[0];
                        liNach.RemoveAt(0);
                        liZug.Add(nAkt);
                        if (nAkt == nStart) break;
                    }
                    if (nAkt != nStart || liZug.Count < 4) continue;

                    double dFlaeche = 0.0;
                    Point3D p0 = m_clPunkte[nStart].m_dKoord;
                    for (int i = 1; i < liZug.Count - 2; i++)
                    {
                        Point3D a = m_clPunkte[liZug[i]].m_dKoord, b = m_clPunkte[liZug[i + 1]].m_dKoord;
                        dFlaeche += (a.X - p0.X) * (b.Y - p0.Y) - (b.X - p0.X) * (a.Y - p0.Y);
                    }
                    if (dFlaeche > dRandFlaeche)
                    {
                        dRandFlaeche = dFlaeche;
                        liRand = liZug;
                    }
                }
            }

            if (m_clRand == null) m_clRand = new CL_melbeVik_POLYGON();
            m_clRand.Clear();
            if (liRand == null) return false;

            for (int i = 0; i < liRand.Count; i++) m_clRand.Add(liRand[i]);
            m_clRand.m_eTyp = E_melbeVik_Poly.AUSSENRAND;
            m_clRand.m_bGeschlossen = true;
            m_clRand.CheckUpClosed();
            m_clRand.Extremwerte(m_clPunkte);
            m_bAussenrandByUser = false;   // Polygon "by Programm" gesetzt

            return RedefineDgmKanten();
        }

        #endregion

        #region Laden aus Vektoren

        //**************************************************************
        /// <summary>
        /// Laedt die Punkte aus einer Liste (wie PunkteLesen aus der *.koo-Datei): Punktnummer,
        /// Koordinaten und, bei MitAttributen, das Attribut. Ohne Punktnummer wird "#n" vergeben.
        /// </summary>
        ///**************************************************************
        public bool PunktVektorLaden(List<aldenorPointAttr> liPunkte)
        {
            if (liPunkte == null) return false;

            int e = 0;
            for (int i = 0; i < liPunkte.Count; i++)
            {
                aldenorPointAttr clPkt = liPunkte[i];
                if (clPkt == null || clPkt.m_clPoint == null) continue;

                string csPunktNr = string.IsNullOrWhiteSpace(clPkt.m_csPunktnr) ? null : clPkt.m_csPunktnr.Trim();
                if (!m_clPunkte.AddNewPunkt(clPkt.m_clPoint, csPunktNr, out int nIndex)) return false;
                if (m_bMit_Attributen) m_clPunkte[nIndex].m_dAttribut = clPkt.m_dAttribut;
                m_clPunkte[nIndex].m_lID = ++e;
            }
            PunktVektorAbschliessen();
            return true;
        }

        /// <summary>
        /// Laedt Punkte ohne Nummer aus einer Liste; die Nummern werden als "#n" vergeben.
        /// </summary>
        public bool PunktVektorLaden(List<Point3D> liPunkte)
        {
            if (liPunkte == null) return false;

            int e = 0;
            for (int i = 0; i < liPunkte.Count; i++)
            {
                if (liPunkte[i] == null) continue;
                if (!m_clPunkte.AddNewPunkt(liPunkte[i], null, out int nIndex)) return false;
                m_clPunkte[nIndex].m_lID = ++e;
            }
            PunktVektorAbschliessen();
            return true;
        }

        // wie am Ende von PunkteLesen: Basispunkt = linke untere Ecke, Punkte ins BKS
        private void PunktVektorAbschliessen()
        {
            m_BasePoint.X = R_min;
            m_BasePoint.Y = H_min;

            for (int i = 0; i < m_clPunkte.Count; i++)
                TransPktToUcs(i);
        }

        //**************************************************************
        /// <summary>
        /// Laedt die Randpolygone aus einer Liste von Punktnummern (Aufbau wie die *.rnd-Datei: eine
        /// Nummer je Eintrag, ein Eintrag mit '*' trennt die Polygone; das erste Polygon ist der
        /// Aussenrand, die weiteren sind Innenraender).
        /// </summary>
        ///**************************************************************
        internal bool LadeRandPolygoneVektor(List<string> liRnd, bool bMitTest)
        {
            int nErrCode;
            int nZeile = 0;

            if (liRnd == null) liRnd = new List<string>();
            if (m_clBrks == null) m_clBrks = new CL_melbeVik_POLYGONE();

            if (!PktNrSortieren()) return false;
            int nMaxPnt = m_clPunkte.Count;

            CL_melbeVik_POLYGON clRand = LesePolygonVektor(liRnd, ref nZeile, E_melbeVik_Poly.AUSSENRAND, true, out nErrCode);
            if (nErrCode == 1)
            {
                m_clPunkte.PurgeSortPktNr();
                return false;
            }
            if (clRand != null)
            {
                clRand.GegenUhrzeigersinn(m_clPunkte);
                m_clRand = clRand;
                m_bMit_Aussenrand = true;
                m_bAussenrandByUser = true;
            }
            else
            {
                m_clRand = new CL_melbeVik_POLYGON();
                m_bMit_Aussenrand = false;
            }

            if (!LesePolygoneVektor(liRnd, nZeile, nMaxPnt, E_melbeVik_Poly.INNENRAND, true, bMitTest)) return false;

            m_bMit_Innenrand = false;
            for (int i = 0; i < m_clBrks.Count; i++)
                if (m_clBrks[i].m_eTyp == E_melbeVik_Poly.INNENRAND) m_bMit_Innenrand = true;

            if (!m_bMit_Aussenrand && !m_bMit_Innenrand)
            {
                ErrorMessage(34061, melbeVikRes.IDS_DGMLIB_34061, DGM_ErrorLevel.DGM_FATAL_ERROR, null);
                return false;
            }
            return true;
        }

        //**************************************************************
        /// <summary>
        /// Laedt Bruchkanten aus einer Liste von Punktnummern (Aufbau wie die *.brk-Datei). Eine
        /// Bruchkante gilt als geschlossen, wenn erster und letzter Punkt gleich sind.
        /// </summary>
        ///**************************************************************
        internal bool LadeBruchkantenVektor(List<string> liBrk, bool bMitTest)
        {
            if (liBrk == null) liBrk = new List<string>();
            if (m_clBrks == null) m_clBrks = new CL_melbeVik_POLYGONE();

            if (!PktNrSortieren()) return false;
            int nMaxPnt = m_clPunkte.Count;
            int nAnzPolygone = m_clBrks.Count;

            if (!LesePolygoneVektor(liBrk, 0, nMaxPnt, E_melbeVik_Poly.BRUCHKANTE, false, bMitTest)) return false;

            if (m_clBrks.Count <= nAnzPolygone)
            {
                ErrorMessage(34058, melbeVikRes.IDS_DGMLIB_34058, DGM_ErrorLevel.DGM_FATAL_ERROR, null);
                return false;
            }
            m_bMit_Bruchkanten = true;
            return true;
        }

        // Reads the remaining polygons of the list from line nZeile on and adds them to m_clBrks;
        // false (with the number lookup released) when a polygon cannot be read or split.
        private bool LesePolygoneVektor(List<string> liNummern, int nZeile, int nMaxPnt, E_melbeVik_Poly eTyp, bool bGeschlossen, bool bMitTest)
        {
            while (nZeile < liNummern.Count)
            {
                if (nMaxPnt != m_clPunkte.Count)
                {
                    if (!PktNrSortieren()) return false;
                    nMaxPnt = m_clPunkte.Count;
                }

                CL_melbeVik_POLYGON clPolygon = LesePolygonVektor(liNummern, ref nZeile, eTyp, bGeschlossen, out int nErrCode);
                if (clPolygon == null)
                {
                    if (nErrCode == 1)
                    {
                        m_clPunkte.PurgeSortPktNr();
                        return false;
                    }
                    continue;
                }

                m_clBrks.Add(clPolygon);
                if (bMitTest && TestePolyKantenVSallRndBrk(clPolygon) == -1 && !PolygonAufspalten(clPolygon))
                {
                    m_clPunkte.PurgeSortPktNr();
                    return false;
                }
            }
            m_clPunkte.PurgeSortPktNr();
            return true;
        }

        // Hilfssortierung nach Punktnummern (wie in LoadData)
        private bool PktNrSortieren()
        {
            if (m_clPunkte.SortPktNr()) return true;

            m_clPunkte.PurgeSortPktNr();
            if (m_ErrorDatei != null)
                m_ErrorDatei.WriteLine(melbeVikRes.IDS_DGMLIB_34165);
            return false;
        }

        //-----------------------------------------------------
        // wie LesePolygon, aber aus der Liste ab nZeile; nErr: 0 ok, -1 leeres Polygon, 1 Fehler
        private CL_melbeVik_POLYGON LesePolygonVektor(List<string> liZeilen, ref int nZeile, E_melbeVik_Poly ePolyTyp,
                                                    bool bClose, out int nErr)
        {
            CL_melbeVik_POLYGON clPolygon = new CL_melbeVik_POLYGON();
            clPolygon.m_eTyp = ePolyTyp;
            nErr = 1;

            int nFirstIndex = -1;
            int nLastIndex = -1;

            while (nZeile < liZeilen.Count)
            {
                string csZeile = (liZeilen[nZeile++] ?? string.Empty).Trim();
                if (csZeile.Length == 0) continue;

                // ==>> folgendes Polygon ist hier begonnen
                if (csZeile[0] == '*')
                {
                    if (clPolygon.Count != 0) break;
                    continue;
                }

                int nIndex = m_clPunkte.IndexNrSorted(csZeile, out bool bNeuerPkt);
                if (nIndex < 0)
                {   // ==>> Punktnummer unbekannt
                    if (ePolyTyp == E_melbeVik_Poly.BRUCHKANTE)
                        ErrorMessage(34055, melbeVikRes.IDS_DGMLIB_34055, DGM_ErrorLevel.DGM_FATAL_ERROR, csZeile);
                    else
                        ErrorMessage(34056, melbeVikRes.IDS_DGMLIB_34056, DGM_ErrorLevel.DGM_FATAL_ERROR, csZeile);
                    return null;
                }
                if (bNeuerPkt)
                {
                    if (ePolyTyp == E_melbeVik_Poly.BRUCHKANTE)
                        m_bBRK_modified = true;
                    else
                        m_bRND_modified = true;
                }

                if (nLastIndex != nIndex)
                {
                    clPolygon.Add(nIndex);
                    if (nFirstIndex == -1)
                        nFirstIndex = nIndex;
                    nLastIndex = nIndex;
                }
            }

            if (nLastIndex == nFirstIndex)
                clPolygon.m_bGeschlossen = true;

            if (clPolygon.Count > 1)
            {
                if (bClose)
                {
                    if (clPolygon[0] != clPolygon[clPolygon.Count - 1])
                        clPolygon.Add(clPolygon[0]);
                    clPolygon.m_bGeschlossen = true;
                }
                clPolygon.Extremwerte(m_clPunkte);
                nErr = 0;
                return clPolygon;
            }

            if (clPolygon.Count == 1)
                ErrorMessage(34063, melbeVikRes.IDS_DGMLIB_34063, DGM_ErrorLevel.DGM_WARNING, m_clPunkte[clPolygon[0]].m_csPunktNr);
            nErr = -1;
            return null;
        }

        //**************************************************************
        /// <summary>
        /// Laedt eine Polylinie als Bruchkante. Jeder Stuetzpunkt wird einem vorhandenen Punkt im
        /// Fangradius zugeordnet oder als neuer Punkt angelegt. Eine Linie mit weniger als zwei
        /// verschiedenen Punkten wird (mit Warnung) uebergangen.
        /// </summary>
        ///**************************************************************
        public bool PolygonLaden(PolyLine3D clPoly)
        {
            if (clPoly == null) return false;

            int nAnzPkt = m_clPunkte.Count;
            CL_melbeVik_POLYGON clPolygon = new CL_melbeVik_POLYGON(clPoly, E_melbeVik_Poly.BRUCHKANTE, m_clPunkte, m_clApp.m_dPktFangRadius);
            if (m_clPunkte.Count != nAnzPkt) m_bKOO_modified = true;
            clPolygon.CheckIdentPktInSerie();

            if (clPolygon.Count < 2)
            {
                if (clPolygon.Count == 1)
                    ErrorMessage(34063, melbeVikRes.IDS_DGMLIB_34063, DGM_ErrorLevel.DGM_WARNING, m_clPunkte[clPolygon[0]].m_csPunktNr);
                return true;
            }

            if (m_clBrks == null) m_clBrks = new CL_melbeVik_POLYGONE();
            m_clBrks.Add(clPolygon);
            m_bMit_Bruchkanten = true;
            return true;
        }

        //**************************************************************
        /// <summary>
        /// Laedt eine Polylinie als Aussenrand (immer geschlossen, gegen den Uhrzeiger). Stuetzpunkte
        /// wie bei PolygonLaden.
        /// </summary>
        ///**************************************************************
        public bool RandpolygonLaden(PolyLine3D clPoly)
        {
            if (clPoly == null) return false;

            int nAnzPkt = m_clPunkte.Count;
            CL_melbeVik_POLYGON clRand = new CL_melbeVik_POLYGON(clPoly, E_melbeVik_Poly.AUSSENRAND, m_clPunkte, m_clApp.m_dPktFangRadius);
            if (m_clPunkte.Count != nAnzPkt) m_bKOO_modified = true;
            clRand.CheckIdentPktInSerie();
            if (clRand.Count > 1 && clRand[0] != clRand[clRand.Count - 1])
                clRand.Add(clRand[0]);
            clRand.m_bGeschlossen = true;

            // mindestens drei verschiedene Punkte
            if (clRand.Count < 4)
            {
                ErrorMessage(34061, melbeVikRes.IDS_DGMLIB_34061, DGM_ErrorLevel.DGM_FATAL_ERROR, null);
                return false;
            }

            clRand.GegenUhrzeigersinn(m_clPunkte);
            clRand.Extremwerte(m_clPunkte);
            m_clRand = clRand;
            m_bMit_Aussenrand = true;
            m_bAussenrandByUser = true;
            return true;
        }

        #endregion
    }
}
