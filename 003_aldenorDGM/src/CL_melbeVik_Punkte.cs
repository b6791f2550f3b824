/*
 * Keeps the point list of a triangulated terrain model, together with the edges stored on each
 * point, and answers index, neighbour and slope questions about them. Points live in m_alPunkte,
 * and each edge is stored only on its lower-indexed endpoint, with m_lIndPkt2 naming the higher
 * one. Because of this, every edge method first orders its two indices with Min/Max. CheckIdentPkt
 * sorts the points and moves snapped duplicates to the tail, counted by m_lAnzPktIdent, and
 * DelDoppeltePunkte later cuts that tail off, so both must run before any edges are built on the
 * indices. The number-to-index hashtable is built lazily and is not updated by Add, Insert,
 * RemoveAt or CheckIdentPkt, so call PurgeSortPktNr after any reordering.
 */
namespace aldenor.DGM
{
    using aldenor.GEO;
    using aldenor.Matrix;
    using aldenor.TG;
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public class CL_melbeVik_Punkte
    {
        /// <summary>
        /// Maps point number to list index; null means not built yet, and the number indexer and
        /// IndexNrSorted build it through SortPktNr on first use.
        /// </summary>
        private Hashtable m_htPktNr;
        /// <summary>
        /// Holds CL_PktSortIdx entries (point index plus 2D distance) filled by SortIdxDistance2D;
        /// IndexDistSorted turns a sorted position back into a point index.
        /// </summary>
        private ArrayList m_alSortIdx = new ArrayList();
        /// <summary>
        /// Count of points at the tail of m_alPunkte that CheckIdentPkt marked as not considered;
        /// DelDoppeltePunkte removes exactly this many from the end.
        /// </summary>
        public int m_lAnzPktIdent;
        /// <summary>
        /// Highest number seen in a point number of the form "#n" or "P_n"; an unnamed new point
        /// gets "#" followed by this value plus one.
        /// </summary>
        public int m_lLastPktNr;
        public List<CL_melbeVik_Punkt> m_alPunkte = new List<CL_melbeVik_Punkt>();
        /// <summary>
        /// Set only by MinPkt and by Clear and the clones; DefineMinMax resets these two to zero
        /// and does not recompute them.
        /// </summary>
        public double m_dXmin;
        public double m_dYmin;
        /// <summary>
        /// The R pair bounds X, the H pair bounds Y and the Z pair bounds Z; AddNewPunkt widens
        /// them incrementally and DefineMinMax rebuilds them.
        /// </summary>
        public double m_dR_min;
        public double m_dR_max;
        public double m_dH_min;
        public double m_dH_max;
        public double m_dZ_min;
        public double m_dZ_max;

        public CL_melbeVik_Punkte()
        {
            this.m_htPktNr = null;
            this.m_lAnzPktIdent = 0;
            this.m_lLastPktNr = 0;
            this.m_dXmin = 0.0;
            this.m_dYmin = 0.0;
            this.m_dR_min = 0.0;
            this.m_dR_max = 0.0;
            this.m_dH_min = 0.0;
            this.m_dH_max = 0.0;
            this.m_dZ_min = 0.0;
            this.m_dZ_max = 0.0;
        }

        /// <summary>
        /// Setting the hashtable to null rather than clearing it makes the next number lookup
        /// rebuild it from the new list.
        /// </summary>
        public void Clear()
        {
            this.m_alPunkte.Clear();
            this.m_alSortIdx.Clear();
            this.m_htPktNr = null;
            this.m_lAnzPktIdent = 0;
            this.m_lLastPktNr = 0;
            this.m_dXmin = 0.0;
            this.m_dYmin = 0.0;
            this.m_dR_min = 0.0;
            this.m_dR_max = 0.0;
            this.m_dH_min = 0.0;
            this.m_dH_max = 0.0;
            this.m_dZ_min = 0.0;
            this.m_dZ_max = 0.0;
        }

        /// <summary>
        /// Copies each point through its own FlatClone and each sort entry through Clone; the
        /// hashtable is not copied but rebuilt in the copy, so its indices refer to the copied
        /// list.
        /// </summary>
        public CL_melbeVik_Punkte FlatClone()
        {
            CL_melbeVik_Punkte clNeu = new CL_melbeVik_Punkte();
            for (int i = 0; i < this.m_alPunkte.Count; i++)
            {
                clNeu.m_alPunkte.Add(this.m_alPunkte[i].FlatClone());
            }
            for (int i = 0; i < this.m_alSortIdx.Count; i++)
            {
                clNeu.m_alSortIdx.Add(((CL_PktSortIdx)this.m_alSortIdx[i]).Clone());
            }
            if (this.m_htPktNr != null)
            {
                // SortPktNr runs only after the points were added above, otherwise the rebuilt
                // table would be empty.
                clNeu.SortPktNr();
            }
            clNeu.m_lAnzPktIdent = this.m_lAnzPktIdent;
            clNeu.m_lLastPktNr = this.m_lLastPktNr;
            clNeu.m_dXmin = this.m_dXmin;
            clNeu.m_dYmin = this.m_dYmin;
            clNeu.m_dR_min = this.m_dR_min;
            clNeu.m_dR_max = this.m_dR_max;
            clNeu.m_dH_min = this.m_dH_min;
            clNeu.m_dH_max = this.m_dH_max;
            clNeu.m_dZ_min = this.m_dZ_min;
            clNeu.m_dZ_max = this.m_dZ_max;
            return clNeu;
        }

        /// <summary>
        /// Same copy as FlatClone, except that each point is cloned with both triangle collections
        /// handed to its Clone.
        /// </summary>
        public CL_melbeVik_Punkte Clone(CL_melbeVik_TRIANGS clOldCollection,
									  CL_melbeVik_TRIANGS clNewCollection)
        {
            CL_melbeVik_Punkte clNeu = new CL_melbeVik_Punkte();
            for (int i = 0; i < this.m_alPunkte.Count; i++)
            {
                clNeu.m_alPunkte.Add(this.m_alPunkte[i].Clone(clOldCollection,
                                                              clNewCollection));
            }
            for (int i = 0; i < this.m_alSortIdx.Count; i++)
            {
                _ = clNeu.m_alSortIdx.Add(((CL_PktSortIdx)this.m_alSortIdx[i]).Clone());
            }
            if (this.m_htPktNr != null)
            {
                _ = clNeu.SortPktNr();
            }
            clNeu.m_lAnzPktIdent = this.m_lAnzPktIdent;
            clNeu.m_lLastPktNr = this.m_lLastPktNr;
            clNeu.m_dXmin = this.m_dXmin;
            clNeu.m_dYmin = this.m_dYmin;
            clNeu.m_dR_min = this.m_dR_min;
            clNeu.m_dR_max = this.m_dR_max;
            clNeu.m_dH_min = this.m_dH_min;
            clNeu.m_dH_max = this.m_dH_max;
            clNeu.m_dZ_min = this.m_dZ_min;
            clNeu.m_dZ_max = this.m_dZ_max;
            return clNeu;
        }

        /// <summary>
        /// Any exception from the list is replaced by one naming the index and count, e.g. reading
        /// index 5 of 3 points reports "get 5/3"; the setter does the same with "set".
        /// </summary>
        public CL_melbeVik_Punkt this[int nIndex]
        {
            get
            {
                try
                {
                    return this.m_alPunkte[nIndex];
                }
                catch
                {
                    throw new Exception(string.Format("melbeVik: Points out of range (get {0}/{1})",
                                                       nIndex,
                                                       this.m_alPunkte.Count));
                }
            }
            set
            {
                try
                {
                    this.m_alPunkte[nIndex] = value;
                }
                catch
                {
                    throw new Exception(string.Format("melbeVik: Points out of range (set {0}/{1})",
                                                       nIndex,
                                                       this.m_alPunkte.Count));
                }
            }
        }

        /// <summary>
        /// Returns null when the number is unknown, and on the call where the table cannot be built
        /// because two points share a number.
        /// </summary>
        public CL_melbeVik_Punkt this[string csPunktNr]
        {
            get
            {
                if (this.m_htPktNr == null) { if (!this.SortPktNr()) { return null; } }
                return this.m_htPktNr.Contains(csPunktNr) ? this[(int)this.m_htPktNr[csPunktNr]] : null;
            }
        }

        /// <summary>
        /// Includes points that are not considered; each Point3D is built from the point's
        /// Koordinaten.
        /// </summary>
        internal Point3D[] ToArray()
        {
            Point3D[] pkts = new Point3D[this.Count];
            for (int i = 0; i < this.Count; i++) { pkts[i] = new Point3D(this[i].Koordinaten); }
            return pkts;
        }

        internal double[] ToVector(int nIndex)
        {
            CL_melbeVik_Punkt pkt = this[nIndex];
            return new double[] { pkt.m_dKoord.X, pkt.m_dKoord.Y, pkt.m_dKoord.Z };
        }

        /// <summary>
        /// Linear scan that needs no hashtable; the first point with an equal number decides.
        /// nModus 0 returns its own index for a considered point. nModus 1 returns the index stored
        /// in m_lIndexIdent for a point that is not considered and has one. nModus 2 returns its
        /// own index when that stored index is negative. Not found gives -1 with nModus 0.
        /// </summary>
        internal int SeqIndex(string csPuntNr, out int nModus)
        {
            nModus = 0;
            for (int nIndex = 0; nIndex < this.m_alPunkte.Count; nIndex++)
            {
                if (this[nIndex].m_csPunktNr.Equals(csPuntNr))
                {
                    if (this[nIndex].m_bBeruecksichtigen) { return nIndex; }
                    else
                    {
                        if (this[nIndex].m_lIndexIdent >= 0) { nModus = 1; return this[nIndex].m_lIndexIdent; }
                        else { nModus = 2; return nIndex; }
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Hashed counterpart of SeqIndex: for a point that is not considered it sets bIsIdentOf
        /// and returns m_lIndexIdent as stored, even if negative. Returns -1 when the number is
        /// absent or the table cannot be built.
        /// </summary>
        public int IndexNrSorted(string csPuntNr, out bool bIsIdentOf)
        {
            bIsIdentOf = false;
            if (this.m_htPktNr == null) { if (!this.SortPktNr()) { return -1; } }
            if (this.m_htPktNr.ContainsKey(csPuntNr))
            {
                int nIndex = (int)this.m_htPktNr[csPuntNr];
                if (this[nIndex].m_bBeruecksichtigen) { return nIndex; }
                else { bIsIdentOf = true; return this[nIndex].m_lIndexIdent; }
            }
            return -1;
        }

        /// <summary>
        /// Valid only after SortIdxDistance2D has filled m_alSortIdx; nIndex is a position in that
        /// order, not a point index.
        /// </summary>
        internal int IndexDistSorted(int nIndex)
        {
            return ((CL_PktSortIdx)this.m_alSortIdx[nIndex]).m_nPktIndex;
        }

        public int Count => this.m_alPunkte.Count;

        /// <summary>
        /// Scans every point, considered or not; an empty list yields zero for both minima.
        /// </summary>
        internal void MinPkt()
        {
            if (this.m_alPunkte.Count == 0)
            {
                this.m_dXmin = 0.0;
                this.m_dYmin = 0.0;
                return;
            }
            this.m_dXmin = this[0].m_dKoord.X;
            this.m_dYmin = this[0].m_dKoord.Y;
            for (int i = 1; i < this.m_alPunkte.Count; i++)
            {
                this.m_dXmin = Math.Min(this[i].m_dKoord.X, this.m_dXmin);
                this.m_dYmin = Math.Min(this[i].m_dKoord.Y, this.m_dYmin);
            }
        }

        /// <summary>
        /// Averages only considered points: with (0,0,0) and (2,4,6) considered, the sum (2,4,6)
        /// divided by 2 gives (1,2,3). With one point the division is skipped and that point is
        /// returned; with none a default Point3D comes back.
        /// </summary>
        public Point3D MidPoint()
        {
            var point = new Point3D();
            int actcount = 0;
            foreach (var pt in this.m_alPunkte)
            {
                if (pt.Beruecksichtigen)
                {
                    point.Add(pt.m_dKoord);
                    actcount++;
                }
            }
            if (actcount > 1) { point.Divide(actcount); }
            return point;
        }

        /// <summary>
        /// Empties every point's edge list but leaves the points and their flags in place.
        /// </summary>
        internal void ClearAlleKantenDefs()
        {
            for (int i = 0; i < this.m_alPunkte.Count; i++) { this[i].m_clKanten.Clear(); }
        }

        public void ClearIgnoreFlag()
        {
            for (int i = 0; i < this.m_alPunkte.Count; i++) { this[i].m_bTempIgnore = false; }
        }

        public void ClearIgnoreFlagKanten()
        {
            for (int i = 0; i < this.m_alPunkte.Count; i++) { this[i].m_clKanten.ClearIgnoreFlag(); }
        }

        /// <summary>
        /// Bounds cover all points, including those marked as not considered; with no points all
        /// eight values stay zero.
        /// </summary>
        public void DefineMinMax()
        {
            this.m_dXmin = 0.0;
            this.m_dYmin = 0.0;
            this.m_dR_min = 0.0;
            this.m_dR_max = 0.0;
            this.m_dH_min = 0.0;
            this.m_dH_max = 0.0;
            this.m_dZ_min = 0.0;
            this.m_dZ_max = 0.0;
            if (this.m_alPunkte.Count == 0) { return; }
            this.m_dR_min = this.m_alPunkte[0].Koordinaten.X;
            this.m_dR_max = this.m_alPunkte[0].Koordinaten.X;
            this.m_dH_min = this.m_alPunkte[0].Koordinaten.Y;
            this.m_dH_max = this.m_alPunkte[0].Koordinaten.Y;
            this.m_dZ_min = this.m_alPunkte[0].Koordinaten.Z;
            this.m_dZ_max = this.m_alPunkte[0].Koordinaten.Z;
            // A single point already defines every bound, so the scan is skipped.
            if (this.m_alPunkte.Count == 1) { return; }
            for (int i = 1; i < this.m_alPunkte.Count; i++)
            {
                this.m_dR_min = Math.Min(this.m_alPunkte[i].Koordinaten.X, this.m_dR_min);
                this.m_dR_max = Math.Max(this.m_alPunkte[i].Koordinaten.X, this.m_dR_max);
                this.m_dH_min = Math.Min(this.m_alPunkte[i].Koordinaten.Y, this.m_dH_min);
                this.m_dH_max = Math.Max(this.m_alPunkte[i].Koordinaten.Y, this.m_dH_max);
                this.m_dZ_min = Math.Min(this.m_alPunkte[i].Koordinaten.Z, this.m_dZ_min);
                this.m_dZ_max = Math.Max(this.m_alPunkte[i].Koordinaten.Z, this.m_dZ_max);
            }
        }

        /// <summary>
        /// An edge gets the ignore flag only when both endpoints lie beyond the same side of the
        /// box. With a box from 0 to 10 in X and Y, an edge from (-5,5) to (15,5) crosses it and
        /// stays unflagged. An edge from (-5,5) to (-1,8) is flagged. Flags are rewritten on every
        /// call.
        /// </summary>
        public void BoxTestKanten2D(Point3D clPktMin, Point3D clPktMax)
        {
            Point3D clPktStart = null, clPktEnd = null;
            for (int i = 0; i < this.m_alPunkte.Count; i++)
            {
                clPktStart = this[i].m_dKoord;
                for (int j = 0; j < this[i].m_clKanten.Count; j++)
                {
                    // The end point comes from the edge's m_lIndPkt2, so the edge indices must
                    // still match the current list order.
                    clPktEnd = this[this[i].m_clKanten[j].m_lIndPkt2].Koordinaten;
                    if (((clPktStart.X < clPktMin.X) && (clPktEnd.X < clPktMin.X)) ||
                           ((clPktStart.X > clPktMax.X) && (clPktEnd.X > clPktMax.X)) ||
                           ((clPktStart.Y < clPktMin.Y) && (clPktEnd.Y < clPktMin.Y)) ||
                           ((clPktStart.Y > clPktMax.Y) && (clPktEnd.Y > clPktMax.Y)))
                    { this[i].m_clKanten[j].m_bTempIgnore = true; }
                    else { this[i].m_clKanten[j].m_bTempIgnore = false; }
                }
            }
        }

        /// <summary>
        /// Appends only; bounds, m_lLastPktNr and the hashtable are left unchanged.
        /// </summary>
        internal void Add(CL_melbeVik_Punkt clNewPkt)
        {
            this.m_alPunkte.Add(clNewPkt);
        }

        /// <summary>
        /// Always returns true and does not check whether the number already exists. If the
        /// hashtable is built, the new point stays missing from it until it is rebuilt.
        /// </summary>
        public bool AddNewPunkt(Point3D Punkt, string csPunktNr, out int lIndex)
        {
            lIndex = -1;
            var NewPkt = new CL_melbeVik_Punkt
            {
                m_bBeruecksichtigen = true
            };
            NewPkt.m_dKoord.Set(Punkt);
            // An empty or null number is generated: with m_lLastPktNr 3 the point is named "#4"
            // and the counter becomes 4.
            if (string.IsNullOrEmpty(csPunktNr))
            {
                this.m_lLastPktNr++;
                NewPkt.m_csPunktNr = "#" + this.m_lLastPktNr.ToString();
            }
            else
            {
                NewPkt.m_csPunktNr = csPunktNr;
                int nn = 0;
                // A given "#n" or "P_n" (prefix case ignored) raises the counter to n, so after
                // adding "P_10" the next unnamed point gets "#11". Suffixes that do not parse,
                // like "#abc", leave the counter unchanged.
                if ((csPunktNr[0] == '#') && int.TryParse(NewPkt.m_csPunktNr.Substring(1), out nn))
                {
                    this.m_lLastPktNr = Math.Max(this.m_lLastPktNr, nn);
                }
                if (csPunktNr.StartsWith("P_",
                                         StringComparison.OrdinalIgnoreCase) &&
                                         int.TryParse(NewPkt.m_csPunktNr.Substring(2),
                                                      out nn))
                {
                    this.m_lLastPktNr = Math.Max(this.m_lLastPktNr, nn);
                }
            }
            // The index is the count before adding, which is the position the point takes.
            lIndex = this.m_alPunkte.Count;
            this.Add(NewPkt);
            // The first point sets all six bounds directly, because comparing with the zeroed
            // bounds would wrongly pull them towards zero.
            if (this.m_alPunkte.Count == 1)
            {
                this.m_dR_min = Punkt.X;
                this.m_dR_max = Punkt.X;
                this.m_dH_min = Punkt.Y;
                this.m_dH_max = Punkt.Y;
                this.m_dZ_min = Punkt.Z;
                this.m_dZ_max = Punkt.Z;
            }
            else
            {
                this.m_dR_min = Math.Min(Punkt.X, this.m_dR_min);
                this.m_dR_max = Math.Max(Punkt.X, this.m_dR_max);
                this.m_dH_min = Math.Min(Punkt.Y, this.m_dH_min);
                this.m_dH_max = Math.Max(Punkt.Y, this.m_dH_max);
                this.m_dZ_min = Math.Min(Punkt.Z, this.m_dZ_min);
                this.m_dZ_max = Math.Max(Punkt.Z, this.m_dZ_max);
            }
            return true;
        }

        /// <summary>
        /// Same as the base overload, then records lIndexIdent on the new point.
        /// </summary>
        public bool AddNewPunkt(Point3D Punkt, string csPunktNr, int lIndexIdent, out int lIndex)
        {
            bool bRes = this.AddNewPunkt(Punkt, csPunktNr, out lIndex);
            if (bRes) { this.m_alPunkte[lIndex].m_lIndexIdent = lIndexIdent; }
            return bRes;
        }

        /// <summary>
        /// Shifts every later point up by one; stored edge indices and the hashtable are not
        /// adjusted.
        /// </summary>
        internal void Insert(int lIndex, CL_melbeVik_Punkt clNewPkt)
        {
            this.m_alPunkte.Insert(lIndex, clNewPkt);
        }

        /// <summary>
        /// An index outside the list is ignored rather than raising.
        /// </summary>
        internal void RemoveAt(int nIndex)
        {
            if ((nIndex >= 0) && (nIndex < this.Count)) { this.m_alPunkte.RemoveAt(nIndex); }
        }

        /// <summary>
        /// Returns the first considered point whose 2D distance to Punkt passes CLgtcTG.PARMLE
        /// against the radius. This is the first hit in list order, not necessarily the nearest.
        /// </summary>
        public bool PunktExistiert(Point3D Punkt, double dFangRadius, out int lIndex)
        {
            lIndex = -1;
            if (this.m_alPunkte.Count < 1) { return false; }
            for (int i = 0; i < this.m_alPunkte.Count; i++)
            {
                if (!this[i].m_bBeruecksichtigen) { continue; }
                if (CLgtcTG.PARMLE(Punkt.Distance2D(this[i].m_dKoord), dFangRadius))
                {
                    lIndex = i;
                    return true;
                }
            }
            return false;
        }

        internal void ClearSortIdx()
        {
            this.m_alSortIdx.Clear();
        }

        /// <summary>
        /// Builds one entry per point, considered or not, and orders them with
        /// CL_melbeVik_PunktIndex_Comparer; always returns true.
        /// </summary>
        internal bool SortIdxDistance2D(Point3D PktRef)
        {
            this.m_alSortIdx.Clear();
            for (int i = 0; i < this.m_alPunkte.Count; i++)
            {
                var s = new CL_PktSortIdx(i, PktRef.Distance2D(this[i].m_dKoord));
                _ = this.m_alSortIdx.Add(s);
            }
            this.m_alSortIdx.Sort(new CL_melbeVik_PunktIndex_Comparer());
            return true;
        }

        /// <summary>
        /// Pins the two given points at positions 0 and 1 and sorts only the remaining Count-2
        /// entries from position 2, so the pair keeps its place regardless of distance.
        /// </summary>
        internal bool SortIdxDistance2D(int nIdxPkt1, int nIdxPkt2, Point3D PktRef)
        {
            this.m_alSortIdx.Clear();
            _ = this.m_alSortIdx.Add(new CL_PktSortIdx(nIdxPkt1, PktRef.Distance2D(this[nIdxPkt1].m_dKoord)));
            _ = this.m_alSortIdx.Add(new CL_PktSortIdx(nIdxPkt2, PktRef.Distance2D(this[nIdxPkt2].m_dKoord)));
            for (int i = 0; i < this.m_alPunkte.Count; i++)
            {
                if (i != nIdxPkt1 && i != nIdxPkt2)
                {
                    var s = new CL_PktSortIdx(i, PktRef.Distance2D(this[i].m_dKoord));
                    _ = this.m_alSortIdx.Add(s);
                }
            }
            this.m_alSortIdx.Sort(2, this.m_alPunkte.Count - 2, new CL_melbeVik_PunktIndex_Comparer());
            return true;
        }

        /// <summary>
        /// nToPos is taken in the list after the removal, so moving position 2 to 5 puts the entry
        /// where the old position 6 was.
        /// </summary>
        internal void MoveSortIdx(int nFromPos, int nToPos)
        {
            CL_PktSortIdx Temp = (CL_PktSortIdx)this.m_alSortIdx[nFromPos];
            this.m_alSortIdx.RemoveAt(nFromPos);
            this.m_alSortIdx.Insert(nToPos, Temp);
        }

        /// <summary>
        /// Returns false at the first repeated number; the table then holds only the points before
        /// it and stays non-null, so later lookups use that partial table until PurgeSortPktNr or
        /// another SortPktNr call.
        /// </summary>
        public bool SortPktNr()
        {
            if (this.m_htPktNr == null) { this.m_htPktNr = new Hashtable(); }
            this.m_htPktNr.Clear();
            for (int i = 0; i < this.m_alPunkte.Count; i++)
            {
                if (this.m_htPktNr.Contains(this[i].m_csPunktNr)) { return false; }
                this.m_htPktNr.Add(this[i].m_csPunktNr, i);
            }
            return true;
        }

        public void PurgeSortPktNr()
        {
            this.m_htPktNr = null;
        }

        /// <summary>
        /// Removes snapped duplicates from the active range in three passes and always returns
        /// true. First, points already not considered are swapped to the tail and counted in
        /// m_lAnzPktIdent, while the minimum X/Y is collected. Then the active points are sorted by
        /// their 2D distance from that corner. Finally, each point within dPktFangRadius of an
        /// earlier kept point is marked and moved to the tail. Indices change, so run it before
        /// edges exist and purge the hashtable afterwards.
        /// </summary>
        public bool CheckIdentPkt(double dPktFangRadius)
        {
            Point3D MinPunkt;
            CL_melbeVik_Punkt PktTemp;
            // Zero or one point cannot contain duplicates.
            if (this.m_alPunkte.Count <= 1L) { return true; }
            MinPunkt = new Point3D();
            int nIndex = 0;
            // Last index of the active range, i.e. before the points already counted as identical.
            int nIndEnd = this.m_alPunkte.Count - this.m_lAnzPktIdent - 1;
            while (!this[nIndEnd].m_bBeruecksichtigen)
            {
                this.m_lAnzPktIdent++;
                nIndEnd--;
            }
            nIndex = 0;
            while (nIndex < this.m_alPunkte.Count)
            {
                if (nIndex > nIndEnd) { break; }
                // Swaps a not-considered point with the last active one, then shrinks the range
                // again past any tail points that are themselves not considered.
                if (!this[nIndex].m_bBeruecksichtigen)
                {
                    var PktX = this[nIndex];
                    this[nIndex] = this[nIndEnd];
                    this[nIndEnd] = PktX;
                    this.m_lAnzPktIdent++;
                    nIndEnd = this.m_alPunkte.Count - this.m_lAnzPktIdent - 1;
                    while (!this[nIndEnd].m_bBeruecksichtigen)
                    {
                        this.m_lAnzPktIdent++;
                        nIndEnd--;
                    }
                }
                if (nIndex == 0)
                {
                    MinPunkt.X = this[nIndex].m_dKoord.X;
                    MinPunkt.Y = this[nIndex].m_dKoord.Y;
                }
                else
                {
                    MinPunkt.X = Math.Min(this[nIndex].m_dKoord.X, MinPunkt.X);
                    MinPunkt.Y = Math.Min(this[nIndex].m_dKoord.Y, MinPunkt.Y);
                }
                nIndex++;
            }
            // From here nIndEnd is an exclusive end: the number of active points.
            nIndEnd = this.m_alPunkte.Count - this.m_lAnzPktIdent;
            nIndex = 0;
            while (nIndex < nIndEnd)
            {
                // m_dAbstand is the distance from the minimum corner; the window search below
                // relies on the sort leaving this range ascending in it.
                this[nIndex].m_dAbstand = MinPunkt.Distance2D(this[nIndex].m_dKoord);
                nIndex++;
            }
            this.m_alPunkte.Sort(0, nIndEnd, new CL_melbeVik_Punkt_Comparer());
            double dSuchAbstand = 0.0;
            nIndex = 0;
            while (nIndex < nIndEnd)
            {
                if (this[nIndex].m_bBeruecksichtigen)
                {
                    // Two points within the radius of each other differ in corner distance by at
                    // most the radius. For that reason the scan stops at the first point farther
                    // than own distance plus radius. With radius 0.01 and a point at 5.000,
                    // candidates end beyond 5.010.
                    dSuchAbstand = this[nIndex].m_dAbstand + dPktFangRadius;
                    int nnn = nIndex + 1;
                    while (nnn < nIndEnd)
                    {
                        if (this[nnn].m_dAbstand > dSuchAbstand) { break; }
                        if (this[nnn].m_bBeruecksichtigen &&
                            this[nIndex].m_dKoord.Distance2D(this[nnn].m_dKoord) <= dPktFangRadius)
                        {
                            // The duplicate records the kept point's index. That index stays valid
                            // because the move below only shifts positions at or after nnn, which
                            // is greater than nIndex.
                            this[nnn].m_bBeruecksichtigen = false;
                            this[nnn].m_lIndexIdent = nIndex;
                            this.m_lAnzPktIdent++;
                            nIndEnd--;
                            PktTemp = this[nnn];
                            this.m_alPunkte.RemoveAt(nnn);
                            // Inserting at the shrunken end leaves the next unchecked point at
                            // nnn, which is why nnn is not advanced in this branch.
                            this.m_alPunkte.Insert(nIndEnd, PktTemp);
                        }
                        else { nnn++; }
                    }
                }
                nIndex++;
            }
            return true;
        }

        /// <summary>
        /// Cuts exactly m_lAnzPktIdent points from the end and resets the count; returns whether
        /// any were cut. Edges referring to those indices are not touched.
        /// </summary>
        internal bool DelDoppeltePunkte()
        {
            bool bRes = this.m_lAnzPktIdent > 0;
            while (this.m_lAnzPktIdent > 0)
            {
                this.RemoveAt(this.m_alPunkte.Count - 1);
                this.m_lAnzPktIdent--;
            }
            return bRes;
        }

        /// <summary>
        /// Looks the edge up on its lower endpoint, returned in IndPkt, and gives its position in
        /// that point's edge list, or -1 when it does not exist.
        /// </summary>
        public int GetKante(int ind1, int ind2, out int IndPkt)
        {
            int lIndex;
            int lMin = Math.Min(ind1, ind2);
            int lMax = Math.Max(ind1, ind2);
            IndPkt = lMin;
            if (this[lMin].FindKante(out lIndex, lMax) == 1) { return lIndex; }
            else { return -1; }
        }

        /// <summary>
        /// Finds or creates the edge between the two points and attaches the triangle. FindKante
        /// result 1 means the edge exists at lPos, -1 means insert at lPos, anything else means
        /// append. An edge joining a point to itself yields null.
        /// </summary>
        internal CL_melbeVik_Kante UpdateKante(int lInd1,
                                             int lInd2,
                                             CL_melbeVik_TRIANG clTriang)
        {
            CL_melbeVik_Kante clKante;
            if (lInd1 == lInd2) { return null; }
            int lMin = Math.Min(lInd1, lInd2);
            int lMax = Math.Max(lInd1, lInd2);
            int lFindRes = this[lMin].FindKante(out int lPos, lMax);
            bool bNeueKante = (lFindRes == 1);
            bool bEinfuegen = (lFindRes == -1);
            if (!bNeueKante)
            {
                clKante = new CL_melbeVik_Kante
                {
                    m_lIndPkt2 = lMax
                };
                if (bEinfuegen) { this[lMin].m_clKanten.Insert(lPos, clKante); }
                else { this[lMin].m_clKanten.Add(clKante); }
            }
            else { clKante = this[lMin].m_clKanten[lPos]; }
            // An edge holds at most two triangles. Re-attaching one it already holds returns the
            // edge unchanged. A third, different triangle returns null, leaving the edge as it
            // was.
            if (clKante.m_clTriag1 == null) { clKante.m_clTriag1 = clTriang; }
            else
            {
                if (clKante.m_clTriag1.Equals(clTriang)) { return clKante; }
                else if (clKante.m_clTriag2 == null) { clKante.m_clTriag2 = clTriang; }
                else
                {
                    return clKante.m_clTriag2.Equals(clTriang) ? clKante : null;
                }
            }
            return clKante;
        }

        /// <summary>
        /// With no triangle the edge is removed outright. Otherwise slot 2 moves into slot 1 when
        /// the triangle sat in slot 1, slot 2 is emptied, and the edge is removed once slot 1 is
        /// empty. Returns false only when the edge does not exist.
        /// </summary>
        internal bool LoescheKante(int lInd1,
                                   int lInd2,
                                   CL_melbeVik_TRIANG clTriang)
        {
            CL_melbeVik_Kante clKante;
            int lMin = Math.Min(lInd1, lInd2);
            int lMax = Math.Max(lInd1, lInd2);
            if (this[lMin].FindKante(out int lPos, lMax) != 1) { return false; }
            if (clTriang == null) { this[lMin].m_clKanten.RemoveAt(lPos); }
            else
            {
                clKante = this[lMin].m_clKanten[lPos];
                if (clKante.m_clTriag1 == clTriang) { clKante.m_clTriag1 = clKante.m_clTriag2; }
                clKante.m_clTriag2 = null;
                if (clKante.m_clTriag1 == null) { this[lMin].m_clKanten.RemoveAt(lPos); }
            }
            return true;
        }

        /// <summary>
        /// Scans all stored edges and tests each in both directions with CLgtcTG.pointonline. On
        /// the first hit it returns the edge's position in the list of its lower endpoint, given in
        /// nIndexPkt; otherwise -1.
        /// </summary>
        public int PktOnKante(Point3D clKoord, out int nIndexPkt)
        {
            int nInd1, nInd2;
            var ln = new LINE_2D();
            nIndexPkt = -1;
            for (int i = 0; i < this.Count; i++)
            {
                for (int j = 0; j < this[i].m_clKanten.Count; j++)
                {
                    nInd1 = i;
                    nInd2 = this[i].m_clKanten[j].m_lIndPkt2;
                    ln.p1.Set(this[nInd1].m_dKoord);
                    ln.p2.Set(this[nInd2].m_dKoord);
                    bool bFound111 = CLgtcTG.pointonline(ln, clKoord);
                    ln.p1.Set(this[nInd2].m_dKoord);
                    ln.p2.Set(this[nInd1].m_dKoord);
                    bool bFound222 = CLgtcTG.pointonline(ln, clKoord);
                    if (bFound111 || bFound222)
                    {
                        nIndexPkt = i;
                        return j;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Registers the three edges of a triangle all or nothing. If the second edge fails, the
        /// first is detached again. If the third fails, the first two are. For example, an edge 1-2
        /// already shared by two other triangles makes the call return false with nothing changed.
        /// </summary>
        internal bool SaveDreieckskanten(int lInd1,
                                         int lInd2,
                                         int lInd3,
                                         CL_melbeVik_TRIANG clTriang)
        {
            var clKante = this.UpdateKante(lInd1, lInd2, clTriang);
            if (clKante != null)
            {
                clKante = this.UpdateKante(lInd1, lInd3, clTriang);
                if (clKante == null) { _ = this.LoescheKante(lInd1, lInd2, clTriang); }
                else
                {
                    clKante = this.UpdateKante(lInd2, lInd3, clTriang);
                    if (clKante == null)
                    {
                        _ = this.LoescheKante(lInd1, lInd2, clTriang);
                        _ = this.LoescheKante(lInd1, lInd3, clTriang);
                    }
                }
            }
            return clKante != null;
        }

        /// <summary>
        /// Passes only the X/Y coordinates of the three points to aldenorGeo.SIDE; Z plays no part.
        /// </summary>
        internal double SIDE(int nInd1, int nInd2, int nInd3)
        {
            double x1 = this[nInd1].m_dKoord.X;
            double x2 = this[nInd2].m_dKoord.X;
            double x3 = this[nInd3].m_dKoord.X;
            double y1 = this[nInd1].m_dKoord.Y;
            double y2 = this[nInd2].m_dKoord.Y;
            double y3 = this[nInd3].m_dKoord.Y;

            return aldenorGeo.SIDE(x1, y1, x2, y2, x3, y3);
        }

        /// <summary>
        /// A missing edge reports KEINE_KANTE, the same value ClearKantenTyp writes, so absence and
        /// an untyped edge look alike here.
        /// </summary>
        public E_melbeVik_Poly IsBruchkante(int ind1, int ind2)
        {
            int nMin = Math.Min(ind1, ind2);
            int nMax = Math.Max(ind1, ind2);
            if (this[nMin].FindKante(out int lPos, nMax) != 1) { return E_melbeVik_Poly.KEINE_KANTE; }
            return this[nMin].m_clKanten[lPos].m_eBruchkante;
        }

        public bool IstAussenrandkante(int ind1, int ind2)
        {
            int nMin = Math.Min(ind1, ind2);
            int nMax = Math.Max(ind1, ind2);
            if (this[nMin].FindKante(out int lPos, nMax) != 1) { return false; }
            return this[nMin].m_clKanten[lPos].m_eBruchkante == E_melbeVik_Poly.AUSSENRAND;
        }

        /// <summary>
        /// With bInsert, a missing edge is created with no triangle attached. An AUSSENRAND edge
        /// keeps its type against every other type, yet the call still returns true; only
        /// ClearKantenTyp resets it.
        /// </summary>
        internal bool SetKantenTyp(int ind1,
                                  int ind2,
                                  E_melbeVik_Poly eKantenTyp,
                                  bool bInsert)
        {
            CL_melbeVik_Kante clKante;
            int nMin = Math.Min(ind1, ind2);
            int nMax = Math.Max(ind1, ind2);
            if (this[nMin].FindKante(out int lPos, nMax) != 1)
            {
                if (bInsert) { clKante = this.UpdateKante(ind1, ind2, null); if (clKante == null) { return false; } }
                else { return false; }
            }
            else { clKante = this[nMin].m_clKanten[lPos]; }
            if (clKante.m_eBruchkante != E_melbeVik_Poly.AUSSENRAND) { clKante.m_eBruchkante = eKantenTyp; }
            return true;
        }

        internal bool ClearKantenTyp(int nInd1, int nInd2)
        {
            int nMin = Math.Min(nInd1, nInd2);
            int nMax = Math.Max(nInd1, nInd2);
            if (this[nMin].FindKante(out int lPos, nMax) != 1) { return false; }
            this[nMin].m_clKanten[lPos].m_eBruchkante = E_melbeVik_Poly.KEINE_KANTE;
            return true;
        }

        /// <summary>
        /// Types the edge between each pair of consecutive polygon points with the polygon's
        /// m_eTyp. A -1 entry breaks the chain, so pairs touching it are skipped. Repeated
        /// consecutive indices are removed from the caller's polygon, e.g. [3,3,5] becomes [3,5]
        /// and edge 3-5 is typed. The first failure returns false and keeps the edges typed so far.
        /// </summary>
        internal bool DefinePktKantenTypVonBrk(CL_melbeVik_POLYGON clPoly)
        {
            int lPkt1, lPkt2;
            if (clPoly == null) { return true; }
            if (clPoly.Count < 2) { return true; }
            for (int i = 0; i < (clPoly.Count - 1); i++)
            {
                lPkt1 = clPoly[i];
                lPkt2 = clPoly[i + 1];
                if (lPkt1 == -1) { continue; }
                if (lPkt2 == -1) { continue; }
                while (lPkt1 == lPkt2)
                {
                    clPoly.RemoveAt(i + 1);
                    if (i == (clPoly.Count - 1))
                    {
                        return true;
                    }
                    lPkt2 = clPoly[i + 1];
                }
                if (!this.SetKantenTyp(lPkt1, lPkt2, clPoly.m_eTyp, true)) { return false; }
            }
            return true;
        }

        /// <summary>
        /// Tells whether point lInd is an endpoint of any edge. Its own list covers edges to higher
        /// points. Edges from lower points are found by scanning indices below lInd from both ends
        /// at once. With lInd 8, nn is 3, so i runs 0..3 and ii runs 7..4. Each list is read only
        /// up to the first entry past lInd, which relies on edge lists being ordered by m_lIndPkt2.
        /// Points that are not considered are skipped.
        /// </summary>
        internal bool ExistPktKanten(int lInd)
        {
            if (this[lInd].AnzKanten > 0) { return true; }
            int nn = (lInd - 1) / 2;
            for (int i = 0; i <= nn; i++)
            {
                if (this[i].m_bBeruecksichtigen)
                {
                    for (int j = 0; j < this[i].AnzKanten; j++)
                    {
                        if (this[i].m_clKanten[j].m_lIndPkt2 < lInd) { continue; }
                        if (this[i].m_clKanten[j].m_lIndPkt2 == lInd) { return true; }
                        break;
                    }
                }
                int ii = lInd - (1 + i);
                // For lInd 0, nn is 0 by integer division and ii is -1, so this check skips the
                // mirror scan.
                if (ii <= nn || !this[ii].m_bBeruecksichtigen) { continue; }
                for (int k = 0; k < this[ii].AnzKanten; k++)
                {
                    if (this[ii].m_clKanten[k].m_lIndPkt2 < lInd) { continue; }
                    if (this[ii].m_clKanten[k].m_lIndPkt2 == lInd) { return true; }
                    break;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first triangle stored on the edge, or null when the edge is missing.
        /// </summary>
        internal CL_melbeVik_TRIANG Dreieck1(int ind1, int ind2)
        {
            int nMin = Math.Min(ind1, ind2);
            int nMax = Math.Max(ind1, ind2);
            if (this[nMin].FindKante(out int lPos, nMax) != 1) { return null; }
            var clKante = this[nMin].m_clKanten[lPos];
            if (clKante.m_clTriag1 != null) { return clKante.m_clTriag1; }
            return null;
        }

        /// <summary>
        /// Returns the triangle on the other side of the edge from clTriang. The result is null
        /// when the edge is missing, lies on one side only, or does not hold clTriang.
        /// </summary>
        internal CL_melbeVik_TRIANG Dreieck2(CL_melbeVik_TRIANG clTriang,
                                           int ind1,
                                           int ind2)
        {
            int nMin = Math.Min(ind1, ind2);
            int nMax = Math.Max(ind1, ind2);
            if (this[nMin].FindKante(out int lPos, nMax) != 1) { return null; }
            var clKante = this[nMin].m_clKanten[lPos];
            if (clKante.m_clTriag1 == clTriang) { return clKante.m_clTriag2; }
            if (clKante.m_clTriag2 == clTriang) { return clKante.m_clTriag1; }
            return null;
        }

        /// <summary>
        /// Derives direction angles and an inclination from three points. Sums of coordinate
        /// products go into the array a, which CL_aldenorMatrix.INVQAD processes. The angles are
        /// then read from a[6], a[7] and a[8]. A nonzero INVQAD result returns false and leaves all
        /// ref outputs unchanged.
        /// </summary>
        public bool Einfallen(int nInd1,
                              int nInd2,
                              int nInd3,
                              bool bMitEinfallen,
                              ref double dRiStr,
                              ref double dRiEinf,
                              ref double dEinfallen)
        {
            int i;
            int[] indPkt = new int[3];
            double dz, hn, rn, vn, Einfall1;
            double[] a = new double[10];
            double[] X = new double[3];

            for (i = 0; i < 10; i++) { a[i] = 0.0; }
            indPkt[0] = nInd1;
            indPkt[1] = nInd2;
            indPkt[2] = nInd3;
            for (i = 0; i < 3; i++)
            {
                a[0] += this[indPkt[i]].Koordinaten.Z * this[indPkt[i]].Koordinaten.Z;
                a[1] += this[indPkt[i]].Koordinaten.X * this[indPkt[i]].Koordinaten.Z;
                a[2] += this[indPkt[i]].Koordinaten.X * this[indPkt[i]].Koordinaten.X;
                a[3] += this[indPkt[i]].Koordinaten.Y * this[indPkt[i]].Koordinaten.Z;
                a[4] += this[indPkt[i]].Koordinaten.X * this[indPkt[i]].Koordinaten.Y;
                a[5] += this[indPkt[i]].Koordinaten.Y * this[indPkt[i]].Koordinaten.Y;
                a[6] += this[indPkt[i]].Koordinaten.Z;
                a[7] += this[indPkt[i]].Koordinaten.X;
                a[8] += this[indPkt[i]].Koordinaten.Y; a[9]++;
            }
            if (CL_aldenorMatrix.INVQAD(a, 3, X) != 0) { return false; }
            // The Atan2 result, scaled by aldenorGeo.Rho, is wrapped into [0, 400) by adding 400
            // when it is negative.
            double Radien = (Math.Atan2(-a[7], -a[6]) * aldenorGeo.Rho);
            if (Radien < 0.0) { Radien += 400.0; }
            // dRiStr is dRiEinf plus 100, wrapped at 400: a value of 350 gives 450, then 50.
            double dRi = Radien + 100.0;
            if (dRi >= 400.0) { dRi -= 400.0; }
            dRiEinf = Radien;
            dRiStr = dRi;
            // Without bMitEinfallen, dEinfallen keeps the caller's value.
            if (!bMitEinfallen) { return true; }
            rn = a[8];
            hn = 100.0 * Math.Cos(Radien / aldenorGeo.Rho);
            vn = 100.0 * Math.Sin(Radien / aldenorGeo.Rho);
            // Since rn equals a[8], dz - rn reduces to a[6]*hn + a[7]*vn, the change over a
            // horizontal step of 100 in direction Radien. Its arctangent over 100, scaled by Rho,
            // becomes dEinfallen.
            dz = a[6] * hn + a[7] * vn + a[8];
            Einfall1 = Math.Atan(Math.Abs(dz - rn) / 100.0) * aldenorGeo.Rho;
            dEinfallen = Einfall1;
            return true;
        }
    }
}
