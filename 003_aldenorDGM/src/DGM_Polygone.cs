/*
 * Represents polygon chains as ordered lists of indices into a shared CL_melbeVik_Punkte point
 * collection, not as coordinates, and gathers them in CL_melbeVik_POLYGONE. Each chain also
 * carries a type, a closed flag and a stored X/Y extent. A chain is built from a PolyLine3D by
 * snapping each vertex to an existing point or adding a new one, and then CheckUpClosed normalizes
 * it so that a closed chain repeats its first index at the end. Later edits such as AddPunkt,
 * ChangePktIndex and DeletePunkt change indices only, so they stay meaningful only while the point
 * collection keeps its order. The binary save and load methods write and read the same field
 * sequence; loading then passes the chain to clPunkte.DefinePktKantenTypVonBrk and empties it if
 * that call fails.
 */
using aldenor.GEO;
using aldenor.TG;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace aldenor.DGM
{
    /// <summary>
    /// A closed chain keeps its first index repeated as its last entry, so Count includes the
    /// repeat. GegenUhrzeigersinn, KanteVonPolygon and the save and load methods rely on that
    /// layout.
    /// </summary>
    public class CL_melbeVik_POLYGON
    {
        /// <summary>
        /// Ordered indices into the point collection that was given to the constructor or to the
        /// methods taking clPunkte. An index may occur more than once, as it does at the end of a
        /// closed chain.
        /// </summary>
        private List<int> m_alPktIndex = new List<int>();

        internal E_melbeVik_Poly m_eTyp;
        internal bool m_bGeschlossen;
        /// <summary>
        /// X/Y bounding values, filled by Extremwerte or read from a file. Add, InsertAt, RemoveAt
        /// and the index-changing methods leave them as they are.
        /// </summary>
        internal double m_dXmin;
        internal double m_dXmax;
        internal double m_dYmin;
        internal double m_dYmax;

        public CL_melbeVik_POLYGON()
        {
            Init();
        }

        /// <summary>
        /// For each vertex of clPolyLine, PunktExistiert either supplies the index of an existing
        /// point within dFangRadius through IndPkt or returns false. When it returns false,
        /// AddNewPunkt appends the vertex and supplies the new index instead. Consecutive vertices
        /// that snap to the same point are kept as repeated indices.
        /// </summary>
        public CL_melbeVik_POLYGON(PolyLine3D clPolyLine, E_melbeVik_Poly eType, CL_melbeVik_Punkte clPunkte, double dFangRadius)
        {
            Init();

            m_eTyp = eType;
            int IndPkt = -1;

            for (int i = 0; i < clPolyLine.Count; i++)
            {
                if (!clPunkte.PunktExistiert(clPolyLine[i], dFangRadius, out IndPkt))
                {
                    clPunkte.AddNewPunkt(clPolyLine[i], null, out IndPkt);
                }

                Add(IndPkt);
            }

            // The polyline's own flag is taken first. CheckUpClosed may still set it when the
            // first and last snapped indices coincide, or clear it when there are two or fewer
            // entries.
            m_bGeschlossen = clPolyLine.Closed;

            CheckUpClosed();
            Extremwerte(clPunkte);
        }

        /// <summary>
        /// Copies the index list, type, flag and extents into a new object. The indices still refer
        /// to the same point collection, which is not copied.
        /// </summary>
        public CL_melbeVik_POLYGON Clone()
        {
            CL_melbeVik_POLYGON clNew = new CL_melbeVik_POLYGON();

            for (int i = 0; i < m_alPktIndex.Count; i++)
            {
                clNew.m_alPktIndex.Add(m_alPktIndex[i]);
            }

            clNew.m_eTyp = m_eTyp;
            clNew.m_bGeschlossen = m_bGeschlossen;

            clNew.m_dXmin = m_dXmin;
            clNew.m_dXmax = m_dXmax;
            clNew.m_dYmin = m_dYmin;
            clNew.m_dYmax = m_dYmax;

            return clNew;
        }

        //-----------------------------------------------------
        //-----------------------------------------------------
        public int this[int nIndex]
        {
            get
            {
                return m_alPktIndex[nIndex];
            }

            set
            {
                // Setting an entry does not touch Closed. Replacing only the first or only the
                // last index of a closed chain leaves the two ends different until CheckUpClosed
                // runs again.
                m_alPktIndex[nIndex] = value;
            }
        }

        //-----------------------------------------------------
        //-----------------------------------------------------
        public int Count
        {
            get
            {
                return m_alPktIndex.Count;
            }
        }

        //-----------------------------------------------------
        //-----------------------------------------------------
        public bool Closed
        {
            get
            {
                return m_bGeschlossen;
            }
            // Only sets the flag; the closing index is appended when CheckUpClosed is called
            // afterwards.
            set
            {
                m_bGeschlossen = value;
            }
        }

        //-----------------------------------------------------
        //-----------------------------------------------------
        public E_melbeVik_Poly PolyType
        {
            get
            {
                return m_eTyp;
            }
        }

       
        //-----------------------------------------------------
        //-----------------------------------------------------
        private void Init()
        {
            // Resets type, flag and extents but not the index list, which is why Clear empties the
            // list before calling this.
            m_eTyp = E_melbeVik_Poly.KEINE_KANTE;
            m_bGeschlossen = false;
            m_dXmin = 0;
            m_dXmax = 0;
            m_dYmin = 0;
            m_dYmax = 0;
        }

        //-----------------------------------------------------
        //-----------------------------------------------------
        public void Clear()
        {
            m_alPktIndex.Clear();
            Init();
        }

        //-----------------------------------------------------
        //-----------------------------------------------------
        public void CheckUpClosed()
        {
            // Derives the closing state from the index list. With more than two entries, equal
            // first and last indices mark the chain closed, and a chain already flagged closed
            // gets its first index appended if the last one differs: [1,2,3] flagged closed
            // becomes [1,2,3,1]. With two or fewer entries the flag is cleared, and [5,5]
            // collapses to [5].
            if (m_alPktIndex.Count > 2)
            {
                if (m_alPktIndex[0] == m_alPktIndex[m_alPktIndex.Count - 1])
                    m_bGeschlossen = true;


                if (m_bGeschlossen == true)
                {
                    if (m_alPktIndex[0] != m_alPktIndex[m_alPktIndex.Count - 1])
                        m_alPktIndex.Add(m_alPktIndex[0]);
                }
            }
            else
            {
                m_bGeschlossen = false;

                if (m_alPktIndex.Count == 2)
                {
                    if( m_alPktIndex[0] == m_alPktIndex[1])
                        m_alPktIndex.RemoveAt(1);
                }
            }
       }
        //-----------------------------------------------------
        //-----------------------------------------------------
        public void Add(int clNewPktIndex)
        {
            m_alPktIndex.Add(clNewPktIndex);
        }

        //-----------------------------------------------------
        //-----------------------------------------------------
        public void InsertAt(int nInsertAt, int clNewPktIndex)
        {
            m_alPktIndex.Insert(nInsertAt, clNewPktIndex);
        }

        //-----------------------------------------------------
        //-----------------------------------------------------
        public void InsertAfter(int nInsertAfter, int clNewPktIndex)
        {
            // Inserts at position nInsertAfter + 1. A value of Count - 1 appends, and larger
            // values make List.Insert throw ArgumentOutOfRangeException.
            m_alPktIndex.Insert(nInsertAfter+1, clNewPktIndex);
        }

        //-----------------------------------------------------
        //-----------------------------------------------------
        internal bool AddPunkt(int lIndPktNeu, int lIndPkt1, int lIndPkt2)
        {
            // Splits the first segment that joins lIndPkt1 and lIndPkt2, in either direction, by
            // inserting lIndPktNeu between them: [3,7,9] with (5,7,9) or (5,9,7) becomes
            // [3,7,5,9]. Fewer than two entries, a new index equal to an end point, or no such
            // segment all leave the list unchanged and still return true. False comes only from a
            // failed insert.
            if (m_alPktIndex.Count < 2)
                return true;

            if (lIndPktNeu == lIndPkt1 || lIndPktNeu == lIndPkt2)
                return true;

            for (int i = 0; i < m_alPktIndex.Count - 1; i++)
            {
                if (this[i] == lIndPkt1 || this[i] == lIndPkt2)
                {
                    if (((this[i] == lIndPkt1 && this[i + 1] == lIndPkt2) ||
                        (this[i] == lIndPkt2 && this[i + 1] == lIndPkt1)))
                    {
                        try
                        {
                            InsertAfter(i, lIndPktNeu);
                        }
                        catch
                        {
                            return false;
                        }

                        return true;
                    }
                }
            }
            
            return true;
        }
        //-----------------------------------------------------
        //-----------------------------------------------------
        public void RemoveAt(int nIndex)
        {
            // Out-of-range indices are ignored instead of throwing.
            if (nIndex >= 0 && nIndex < Count)                
                 m_alPktIndex.RemoveAt(nIndex);
        }


        //-----------------------------------------------------
        //-----------------------------------------------------
        internal void Extremwerte(CL_melbeVik_Punkte clPunkte)
        {
            // Starts from the first point of clPunkte and widens min and max over each further
            // point of that collection. An empty collection yields all extents as zero.
            if (clPunkte.Count == 0)
            {
                m_dXmin = 0.0;
                m_dXmax = 0.0;
                m_dYmin = 0.0;
                m_dYmax = 0.0;
                return;
            }

            m_dXmin = clPunkte[0].m_dKoord.X;
            m_dXmax = clPunkte[0].m_dKoord.X;
            m_dYmin = clPunkte[0].m_dKoord.Y;
            m_dYmax = clPunkte[0].m_dKoord.Y;

            for (int i = 1; i < clPunkte.Count; i++)
            {
                m_dXmin = Math.Min(m_dXmin, clPunkte[i].m_dKoord.X);
                m_dXmax = Math.Max(m_dXmax, clPunkte[i].m_dKoord.X);

                m_dYmin = Math.Min(m_dYmin, clPunkte[i].m_dKoord.Y);
                m_dYmax = Math.Max(m_dYmax, clPunkte[i].m_dKoord.Y);
            }
        }

        //-----------------------------------------------------
        //-----------------------------------------------------
        internal bool KanteVonPolygon(int lParInd1, int lParInd2)
        {
            // True when lParInd1 and lParInd2 follow each other in either order. For a closed
            // chain, the closing segment is found through the repeated first index at the end.
            if (m_alPktIndex.Count <= 1)
                return false;

            for (int i = 0; i < m_alPktIndex.Count - 1; i++)
            {
                if (   (this[i] == lParInd1 && this[i + 1] == lParInd2)
                    || (this[i] == lParInd2 && this[i + 1] == lParInd1))
                    return true;
            }

            return false;
        }

        //-----------------------------------------------------
        //-----------------------------------------------------
        internal bool PunktVonPolygon(int lIndPkt)
        {
            for (int i = 0; i < m_alPktIndex.Count; i++)
            {
                if (this[i] == lIndPkt)
                    return true;
            }

            return false;
        }

        //-----------------------------------------------------
        //-----------------------------------------------------
        public int PunktVonPolygonIndex(int lIndPkt)
        {
            // Returns the position of the first occurrence only, or -1. In a closed chain the
            // start point is therefore reported at 0, not at Count - 1.
            for (int i = 0; i < m_alPktIndex.Count; i++)
            {
                if (this[i] == lIndPkt)
                    return i;
            }

            return -1;
        }

        //-----------------------------------------------------
        //-----------------------------------------------------
        public void DeletePunkt(int lIndPkt)
        {
            // Removes only the first occurrence. For the start point of a closed chain, the
            // repeated entry at the end stays in place.
            int i = PunktVonPolygonIndex(lIndPkt);
            if (i >= 0)
                RemoveAt(i);
        }

        //-----------------------------------------------------
        //-----------------------------------------------------
        internal void ChangePktIndex(int IndPktOld, int IndPktNew)
        {
            // Replaces every occurrence, so both ends of a closed chain change together and the
            // chain stays closed.
            for (int i = 0; i < m_alPktIndex.Count; i++)
            {
                if (this[i] == IndPktOld)
                    this[i] = IndPktNew;
            }            
        }



        //-----------------------------------------------------
        //-----------------------------------------------------
        internal void CheckIdentPktInSerie()
        {
            // Removes runs of equal neighbouring indices and keeps one of each: [4,4,4,6,6]
            // becomes [4,6]. The inner loop keeps deleting the entry after i until that entry
            // differs, and stops once i has become the last position.
            if (m_alPktIndex == null) return;
            if (m_alPktIndex.Count <= 1) return;

            int IndPkt1;
            int IndPkt2;

            for (int i = 0; i < m_alPktIndex.Count - 1; i++)
            {
                IndPkt1 = this[i];
                IndPkt2 = this[i + 1];

                while (IndPkt1 == IndPkt2)
                {
                    RemoveAt(i + 1);
                    if (i == m_alPktIndex.Count - 1)
                        break;

                    IndPkt2 = this[i + 1];
                }
            }
        }

        //-----------------------------------------------------
        //-----------------------------------------------------
        internal void GegenUhrzeigersinn(CL_melbeVik_Punkte clPunkte)
        {
            // Expects a closed chain whose last entry repeats the first. The search skips the last
            // entry, and the predecessor of position 0 is taken at Count - 2.
            if (m_alPktIndex.Count <= 2) return;

            int i;

            int ipos = 0;
            double dX_min = clPunkte[this[ipos]].m_dKoord.X;
            double dY_min = clPunkte[this[ipos]].m_dKoord.Y;
            double dX, dY;

            // find leftmost lowest vertex of polygon 
            for (i = 1; i < m_alPktIndex.Count - 1; i++)
            {
                dX = clPunkte[this[i]].m_dKoord.X;
                dY = clPunkte[this[i]].m_dKoord.Y;

                // Takes a vertex with a smaller Y, or with an equal Y and an X not greater than
                // the current one, so ties in Y go to the leftmost vertex: with (2,0) current and
                // (1,0) next, the second is taken.
                if (dY <= dY_min)
                    if ((dY != dY_min) || !(dX > dX_min))
                    {
                        ipos = i;
                        dX_min = dX;
                        dY_min = dY;
                    }
                }

            int iprev, iequal;

            if (ipos == 0)
            {
                // For position 0 the predecessor is Count - 2, because Count - 1 holds the same
                // point again. In [a,b,c,a] the neighbours of a are c at 2 and b at 1.
                iprev = m_alPktIndex.Count - 2;
                iequal = ipos;
            }
            else
            {
                iprev = ipos - 1;
                iequal = ipos;
            }

            eTG_PolyOrder orientation;
            // a1 and a2 are the CLgtcTG.arcangle values from the chosen vertex toward its
            // predecessor and toward its successor. ipos + 1 is always a valid position because
            // ipos never goes beyond Count - 2.
            double a1 = CLgtcTG.arcangle(0, clPunkte[this[iequal]].m_dKoord, clPunkte[this[iprev]].m_dKoord);
            double a2 = CLgtcTG.arcangle(0, clPunkte[this[iequal]].m_dKoord, clPunkte[this[ipos + 1]].m_dKoord);
            if (CLgtcTG.PARMLT(a2, a1))
                orientation = eTG_PolyOrder.CCW;
            else
                orientation = eTG_PolyOrder.CW;


            // Reversing the whole list keeps the first and last entries equal, so a closed chain
            // stays closed.
            if (orientation == eTG_PolyOrder.CW)
                m_alPktIndex.Reverse();
        }

        //-----------------------------------------------------
        //-----------------------------------------------------
        internal Point3D[] ToPunkteVektor(CL_melbeVik_Punkte clPunkte, out int nAnzahl, out bool bGeschlossen)
        {
            // Builds a new Point3D from each referenced point's Koordinaten in chain order,
            // including the closing repeat. The length and the closed flag are reported through
            // nAnzahl and bGeschlossen.
            Point3D[] pnts = null;
            nAnzahl = 0;
            bGeschlossen = false;

            pnts = new Point3D[m_alPktIndex.Count];
            if (pnts == null)
                return null;

            for (int i = 0; i < m_alPktIndex.Count; i++)
            {
                pnts[i] = new Point3D(clPunkte[this[i]].Koordinaten);
            }

            nAnzahl = m_alPktIndex.Count;
            bGeschlossen = m_bGeschlossen;

            return pnts;
        }
 

        //=================================================
        // Laden/Speichern
        //=================================================
        #region LoadSave

        internal void Save(StreamWriter clWriter, CL_melbeVik_Punkte clPunkte)
        {
            // Writes one point number per line. For a closed chain, the first point number is
            // written again when the last entry's number differs, so a closed chain always ends on
            // its starting number.
            for (int i = 0; i < m_alPktIndex.Count; i++)
                clWriter.WriteLine(clPunkte[this[i]].m_csPunktNr);

            if (Closed == true)
            {
                if (clPunkte[this[0]].m_csPunktNr.Equals(clPunkte[this[m_alPktIndex.Count - 1]].m_csPunktNr) == false)
                    clWriter.WriteLine(clPunkte[this[0]].m_csPunktNr);
            }
        }

        internal void Save_V3(BinaryWriter clWriter)
        {
            // Before writing, a closed chain with three or fewer entries drops its last entry and
            // becomes open, and this changes the object itself: [a,b,a] is written and kept as
            // [a,b].
            if (m_bGeschlossen == true && m_alPktIndex.Count <= 3)
            {
                RemoveAt(m_alPktIndex.Count - 1);
                m_bGeschlossen = false;
            }

            // This format stores the closed flag as a 32-bit integer, 1 or 0. Save(BinaryWriter)
            // stores it as a Boolean instead, so Load_V3 and Load must each read the matching
            // form.
            int iClosed;
            if (m_bGeschlossen == true)
                iClosed = 1;
            else
                iClosed = 0;

            int iType = (int)m_eTyp;

            // Field order is count, type, flag, Xmin, Xmax, Ymin, Ymax, then the indices; Load_V3
            // reads them in exactly this order.
            clWriter.Write(m_alPktIndex.Count);
            clWriter.Write(iType);
            clWriter.Write(iClosed);
            clWriter.Write(m_dXmin);
            clWriter.Write(m_dXmax);
            clWriter.Write(m_dYmin);
            clWriter.Write(m_dYmax);

            for (int i = 0; i < m_alPktIndex.Count; i++)
            {
                clWriter.Write(this[i]);
            }
        }
        /// <summary>
        /// Writes the same record as Save_V3, with the same trimming of short closed chains, except
        /// that the flag is written with BinaryWriter.Write(bool).
        /// </summary>
        internal void Save(BinaryWriter clWriter)
        {
            if (m_bGeschlossen == true && m_alPktIndex.Count <= 3)
            {
                RemoveAt(m_alPktIndex.Count - 1);
                m_bGeschlossen = false;
            }

            int iType = (int)m_eTyp;

            clWriter.Write(m_alPktIndex.Count);
            clWriter.Write(iType);
            clWriter.Write(m_bGeschlossen);
            clWriter.Write(m_dXmin);
            clWriter.Write(m_dXmax);
            clWriter.Write(m_dYmin);
            clWriter.Write(m_dYmax);

            for (int i = 0; i < m_alPktIndex.Count; i++)
            {
                clWriter.Write(this[i]);
            }
        }


        /// <summary>
        /// Appends to the existing index list instead of replacing it, so it expects an empty
        /// polygon. Any flag value other than 1 reads as open.
        /// </summary>
        internal bool Load_V3(BinaryReader clReader, CL_melbeVik_Punkte clPunkte)
        {
            int iAnz = clReader.ReadInt32();
            int iType = clReader.ReadInt32();
            int iClosed = clReader.ReadInt32();
            m_bGeschlossen = (iClosed == 1);

            m_eTyp = (E_melbeVik_Poly)iType;
            m_dXmin = clReader.ReadDouble();
            m_dXmax = clReader.ReadDouble();
            m_dYmin = clReader.ReadDouble();
            m_dYmax = clReader.ReadDouble();

            int lInd;
            for (int i = 0; i < iAnz; i++)
            {
                lInd = clReader.ReadInt32();

                Add(lInd);
            }
            // Applies the same trimming as the save methods, based on the count read from the
            // stream.
            if (m_bGeschlossen == true && iAnz <= 3)
            {
                RemoveAt(m_alPktIndex.Count - 1);
                m_bGeschlossen = false;
            }

            // Track daten umdefinieren
            if (!clPunkte.DefinePktKantenTypVonBrk(this))
            {
                // If DefinePktKantenTypVonBrk rejects the chain, the polygon is emptied and reset,
                // and the caller gets false.
                Clear();
                return false;
            }

            return true;
        }




        /// <summary>
        /// Reads the same sequence as Load_V3 but takes the flag with ReadBoolean, which matches
        /// Save(BinaryWriter).
        /// </summary>
        internal bool Load(BinaryReader clReader, CL_melbeVik_Punkte clPunkte)
        {
            int iAnz = clReader.ReadInt32();
            int iType = clReader.ReadInt32();
            m_eTyp =(E_melbeVik_Poly) iType;
            m_bGeschlossen = clReader.ReadBoolean();
            m_dXmin = clReader.ReadDouble();
            m_dXmax = clReader.ReadDouble();
            m_dYmin = clReader.ReadDouble();
            m_dYmax = clReader.ReadDouble();

            int lInd;
            for (int i = 0; i < iAnz; i++)
            {
                lInd = clReader.ReadInt32();

                Add(lInd);
            }
            if (m_bGeschlossen == true && iAnz <= 3)
            {
                RemoveAt(m_alPktIndex.Count - 1);
                m_bGeschlossen = false;
            }

            // Track daten umdefinieren
            if (!clPunkte.DefinePktKantenTypVonBrk(this))
            {
                Clear();
                return false;
            }

            return true;
        }
        #endregion LoadSave
    }

    /// <summary>
    /// Ordered list of polygon objects held by reference. IndexOf finds a polygon by the Equals of
    /// CL_melbeVik_POLYGON.
    /// </summary>
    public class CL_melbeVik_POLYGONE
    {
        private List<CL_melbeVik_POLYGON> m_alPolygone = new List<CL_melbeVik_POLYGON>();

        public CL_melbeVik_POLYGONE()
        {

        }

        /// <summary>
        /// Clones each polygon, so the copy owns separate index lists that still refer to the same
        /// point indices.
        /// </summary>
        public CL_melbeVik_POLYGONE Clone()
        {
            CL_melbeVik_POLYGONE clNew = new CL_melbeVik_POLYGONE();

            for (int i = 0; i < m_alPolygone.Count; i++)
                clNew.m_alPolygone.Add(m_alPolygone[i].Clone());

            return clNew;
        }

        //-----------------------------------------------------
        //-----------------------------------------------------
        public CL_melbeVik_POLYGON this[int index]
        {
            get
            {
                return m_alPolygone[index];
            }
        }

        //-----------------------------------------------------
        //-----------------------------------------------------
        public int Count
        {
            get
            {
                return m_alPolygone.Count;
            }
        }

        //-----------------------------------------------------
        //-----------------------------------------------------
        public void Clear()
        {
            // Empties every polygon before dropping the list, so a polygon obtained earlier
            // through this[] is emptied as well.
            for (int i = 0; i < m_alPolygone.Count; i++)
            {
                this[i].Clear();
            }
            m_alPolygone.Clear();
        }

        //-----------------------------------------------------
        //-----------------------------------------------------
        public void Add(CL_melbeVik_POLYGON clNewPolygon)
        {
            m_alPolygone.Add(clNewPolygon);
        }

        //-----------------------------------------------------
        //-----------------------------------------------------
        public void RemoveAt(int nIndex)
        {
            if (nIndex >= 0 && nIndex < Count)
                m_alPolygone.RemoveAt(nIndex);
        }

        //-----------------------------------------------------
        //-----------------------------------------------------
        public int IndexOf(CL_melbeVik_POLYGON clAktPolygon)
        {
            return m_alPolygone.IndexOf(clAktPolygon);
        }


        //-----------------------------------------------------
        //-----------------------------------------------------
        internal void ChangePktIndex(int IndPktOld, int IndPktNew)
        {
            // Renumbers a point in every polygon, so that all chains follow a change of index in
            // the point collection.
            for (int i = 0; i < m_alPolygone.Count; i++)
            {
                this[i].ChangePktIndex(IndPktOld, IndPktNew);
            }
        }
    }
}
