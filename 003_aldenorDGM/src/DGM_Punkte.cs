/*
 * Holds points together with their connections to other points. Each CL_melbeVik_Punkt owns a
 * CL_melbeVik_Kanten list whose entries name the other end by index, carry an edge type and refer
 * to up to two adjoining triangles. Sort puts the edge list in ascending order of that end index,
 * and FindKante relies on that order to report either a hit or an insertion position. There are
 * two copy modes: FlatClone shares the triangle objects, while Clone maps them by position from an
 * old triangle collection to a new one. The comparer classes order edges by end index and points
 * or point indices by a stored distance.
 */
using aldenor.GEO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace aldenor.DGM
{
    //=========================================================
    //=========================================================
    public class CL_melbeVik_Kante
    {
        internal int m_lIndPkt2;                  // Index des Punktes 2
        internal E_melbeVik_Poly m_eBruchkante;     // Bruchkante, keine oder von Bruchkantenpolygonzug
        internal CL_melbeVik_TRIANG m_clTriag1;     // rechts auf Linie P1->P2
        internal CL_melbeVik_TRIANG m_clTriag2;     // links auf Linie P1->P2
        internal bool m_bTempIgnore;

        public CL_melbeVik_Kante()
        {
            m_lIndPkt2 = -1;
            m_eBruchkante = E_melbeVik_Poly.KEINE_KANTE;
            m_clTriag1 = null;
            m_clTriag2 = null;
            m_bTempIgnore = false;
        }

        /// <summary>
        /// Copies the fields, including the triangle references, so the original and the copy point
        /// at the same triangle objects.
        /// </summary>
        public CL_melbeVik_Kante FlatClone()
        {
            return new CL_melbeVik_Kante()
            {
                m_lIndPkt2 = m_lIndPkt2,
                m_eBruchkante = m_eBruchkante,
                m_clTriag1 = m_clTriag1,
                m_clTriag2 = m_clTriag2,
                m_bTempIgnore = m_bTempIgnore
            };
        }

        /// <summary>
        /// Looks up each triangle's position in clOldCollection and takes the object at that
        /// position in clNewCollection, so the new collection must hold its copies in the same
        /// order. A triangle not found there, where IndexOf gives -1, leaves the new reference
        /// null.
        /// </summary>
        public CL_melbeVik_Kante Clone(CL_melbeVik_TRIANGS clOldCollection, CL_melbeVik_TRIANGS clNewCollection)
        {
            CL_melbeVik_Kante clNew = new CL_melbeVik_Kante();

            clNew.m_lIndPkt2 = m_lIndPkt2;
            clNew.m_eBruchkante = m_eBruchkante;
            clNew.m_bTempIgnore = m_bTempIgnore;

            int lIdxTr1 = clOldCollection.IndexOf(m_clTriag1);
            int lIdxTr2 = clOldCollection.IndexOf(m_clTriag2);

            if (lIdxTr1 >= 0)
                clNew.m_clTriag1 = clNewCollection[lIdxTr1];

            if (lIdxTr2 >= 0)
                clNew.m_clTriag2 = clNewCollection[lIdxTr2];

            return clNew;
        }

        public int IndexPkt2
        {
            get
            {
                return m_lIndPkt2;
            }
        }

        public bool TempIgnore
        {
            get
            {
                return m_bTempIgnore;
            }
            set
            {
                m_bTempIgnore = value;
            }
        }

        public E_melbeVik_Poly BruchkantenTyp
        {
            get
            {
                return m_eBruchkante;
            }
        }

        /// <summary>
        /// Reading the count also normalizes the edge. A lone triangle held only in m_clTriag2 is
        /// moved into m_clTriag1, so afterwards a count of 1 means Dreieck1 is set and Dreieck2 is
        /// null.
        /// </summary>
        public int CountTriang
        {
            get
            {
                if (m_clTriag1 == null && m_clTriag2 != null)
                {
                    m_clTriag1 = m_clTriag2;
                    m_clTriag2 = null;
                }

                if (m_clTriag2 == null)
                {
                    if (m_clTriag1 == null)
                        return 0;
                    return 1;
                }

                return 2;
            }
        }

        public CL_melbeVik_TRIANG Dreieck1
        {
            get
            {
                return m_clTriag1;
            }
        }

        public CL_melbeVik_TRIANG Dreieck2
        {
            get
            {
                return m_clTriag2;
            }
        }
    }
    /// <summary>
    /// Orders edges by ascending IndexPkt2 alone, and edges with the same end index compare equal.
    /// List.Sort is not stable, so the relative order of such edges is not kept.
    /// </summary>
    internal class CL_melbeVik_Kante_Comparer : System.Collections.Generic.IComparer<CL_melbeVik_Kante>
    {

        public int Compare(CL_melbeVik_Kante clKante1, CL_melbeVik_Kante clKante2)
        {
            if (clKante1.IndexPkt2 < clKante2.IndexPkt2)
                return -1;
            else if (clKante1.IndexPkt2 > clKante2.IndexPkt2)
                return 1;

            return 0;
        }

    }



    //=========================================================
    //=========================================================
    public class CL_melbeVik_Kanten
    {


        /// <summary>
        /// Each edge is copied with its triangle references shared, and the list order is kept.
        /// </summary>
        public CL_melbeVik_Kanten FlatClone()
        {
            CL_melbeVik_Kanten clNew = new CL_melbeVik_Kanten();

            for (int i = 0; i < m_alKanten.Count; i++)
                clNew.m_alKanten.Add(m_alKanten[i].FlatClone());

            return clNew;
        }

        /// <summary>
        /// Rebuilds each edge with Clone and keeps the list order, so a sorted list stays sorted.
        /// </summary>
        public CL_melbeVik_Kanten Clone(CL_melbeVik_TRIANGS clOldCollection, CL_melbeVik_TRIANGS clNewCollection)
        {
            CL_melbeVik_Kanten clNew = new CL_melbeVik_Kanten();

            for (int i = 0; i < m_alKanten.Count; i++)
                clNew.m_alKanten.Add(m_alKanten[i].Clone(clOldCollection, clNewCollection));

            return clNew;
        }

        public int Count
        {
            get
            {
                return m_alKanten.Count;
            }
        }

        public CL_melbeVik_Kante this[int index]
        {
            get
            {
                return m_alKanten[index];
            }
        }

        internal void Clear()
        {
            m_alKanten.Clear();
        }

        /// <summary>
        /// Clears only the edges' flags; the owning point's own TempIgnore is a separate field.
        /// </summary>
        public void ClearIgnoreFlag()
        {
            for (int i = 0; i < m_alKanten.Count; i++)
                m_alKanten[i].m_bTempIgnore = false;
        }

        /// <summary>
        /// Appends without sorting. Callers that need FindKante afterwards must either insert at
        /// the position FindKante reported or call Sort.
        /// </summary>
        internal void Add(CL_melbeVik_Kante clNewKante)
        {
            m_alKanten.Add(clNewKante);
        }

        internal void Insert(int nIndex, CL_melbeVik_Kante clNewKante)
        {
            m_alKanten.Insert(nIndex, clNewKante);
        }

        internal void RemoveAt(int nIndex)
        {
            m_alKanten.RemoveAt(nIndex);
        }

        /// <summary>
        /// Restores the ascending order of end indices that FindKante assumes.
        /// </summary>
        internal void Sort()
        {
            m_alKanten.Sort(new CL_melbeVik_Kante_Comparer());
        }

        private System.Collections.Generic.List<CL_melbeVik_Kante> m_alKanten = new System.Collections.Generic.List<CL_melbeVik_Kante>();
    }
    //=========================================================
    //=========================================================
    public class CL_melbeVik_Punkt
    {
        internal int m_lID;                    // Laufende Nummer
        internal string m_csPunktNr;          // String Punktnummer

        internal Point3D m_dKoord;            // Koordinate des Punktes dX,dY,dZ
        internal double m_dAttribut;          // Ein abgelegtes Attribut

        internal bool m_bBeruecksichtigen;    // Gibt an, daß Punkt bereits mit benutzt wurde
        internal CL_melbeVik_Kanten m_clKanten; // Connect Paare mit lInd2 und Kantentyp

        internal int m_lIndexIdent;           // identischer Punkt, wenn vorhanden
        internal double m_dAbstand;           // Abstand zum Bezugspunkt

        internal bool m_bTempIgnore;

        public CL_melbeVik_Punkt()
        {
            m_lID = -1;
            m_csPunktNr = "";
            m_dKoord = new Point3D();
            m_dAttribut = 0;
            m_bBeruecksichtigen = false;

            m_lIndexIdent = -1;
            m_dAbstand = 0.0;

            m_clKanten = new CL_melbeVik_Kanten();
            m_bTempIgnore = false;
        }

        /// <summary>
        /// The copy gets m_lID -1 and its own Point3D, created by the constructor and filled
        /// through Set. Its edges are flat copies that share the triangle objects.
        /// </summary>
        public CL_melbeVik_Punkt FlatClone()
        {
            CL_melbeVik_Punkt clNew = new CL_melbeVik_Punkt();

            clNew.m_lID = -1;
            clNew.m_csPunktNr = m_csPunktNr;
            clNew.m_dKoord.Set(m_dKoord);
            clNew.m_dAttribut = m_dAttribut;
            clNew.m_bBeruecksichtigen = m_bBeruecksichtigen;
            clNew.m_lIndexIdent = m_lIndexIdent;
            clNew.m_dAbstand = m_dAbstand;

            clNew.m_clKanten = m_clKanten.FlatClone();

            clNew.m_bTempIgnore = m_bTempIgnore;

            return clNew;
        }
        /// <summary>
        /// Works like FlatClone, except that each edge is remapped to the triangle at the same
        /// position in clNewCollection through CL_melbeVik_Kante.Clone.
        /// </summary>
        public CL_melbeVik_Punkt Clone(CL_melbeVik_TRIANGS clOldCollection, CL_melbeVik_TRIANGS clNewCollection)
        {
            CL_melbeVik_Punkt clNew = new CL_melbeVik_Punkt();

            clNew.m_lID = -1;
            clNew.m_csPunktNr = m_csPunktNr;
            clNew.m_dKoord.Set(m_dKoord);
            clNew.m_dAttribut = m_dAttribut;
            clNew.m_bBeruecksichtigen = m_bBeruecksichtigen;
            clNew.m_lIndexIdent = m_lIndexIdent;
            clNew.m_dAbstand = m_dAbstand;

            clNew.m_clKanten = m_clKanten.Clone(clOldCollection, clNewCollection);

            clNew.m_bTempIgnore = m_bTempIgnore;

            return clNew;
        }

        public string PunktNr
        {
            get
            {
                return m_csPunktNr;
            }
        }

        public Point3D Koordinaten
        {
            get
            {
                return m_dKoord;
            }
        }

        public CL_melbeVik_Kanten Kanten
        {
            get
            {
                return m_clKanten;
            }
        }

        public double Attribut
        {
            get
            {
                return m_dAttribut;
            }
            set
            {
                m_dAttribut = value;
            }
        }

        public bool Beruecksichtigen
        {
            get
            {
                return m_bBeruecksichtigen;
            }
            set
            {
                m_bBeruecksichtigen = value;
            }
        }

        public bool TempIgnore
        {
            get
            {
                return m_bTempIgnore;
            }
            set
            {
                m_bTempIgnore = value;
            }
        }

        public int AnzKanten
        {
            get
            {
                return m_clKanten.Count;
            }
        }

        public int IndexIdentPoint
        {
            get
            {
                return m_lIndexIdent;
            }
        }

        /// <summary>
        /// Drops only the edge list; the number, coordinates, attribute and flags stay.
        /// </summary>
        public void Clear()
        {
            m_clKanten.Clear();
        }

        //-----------------------------------------------------
        //-----------------------------------------------------
        internal int FindKante(out int IndKante, int ind_max)
        {
            // Walks the sorted edges looking for end index ind_max. It returns 1 with the edge's
            // position on a match. It returns -1 with the position of the first larger end index,
            // which is where a new edge belongs. It returns 0 with IndKante -1 when there are no
            // edges or all end indices are smaller. For edges to [2,5,9]: 5 gives 1 at position 1,
            // 6 gives -1 at position 2, and 12 gives 0.
            IndKante = -1;
            if (AnzKanten == 0)
                return 0;

            // Kanten sind sortiert: linear suchen
            for (int i = 0; i < AnzKanten; i++)
            {
                if (m_clKanten[i].m_lIndPkt2 == ind_max)
                {
                    IndKante = i;
                    return 1;
                }
                else if (ind_max < m_clKanten[i].m_lIndPkt2)
                {
                    IndKante = i;
                    return -1;
                }
            }
            return 0;
        }

        //-----------------------------------------------------
        //-----------------------------------------------------
        public int IndexPunkt2(int nIndKante)
        {
            // Returns -1 for an out-of-range edge position, the same value the edge constructor
            // uses for an unset end index.
            if (nIndKante < 0 || nIndKante >= m_clKanten.Count)
                return -1;

            return m_clKanten[nIndKante].m_lIndPkt2;
        }
    }
    //=========================================================
    //=========================================================
    internal class CL_PktSortIdx
    {
        /// <summary>
        /// Pairs a point index with a distance, so that a list of indices can be ordered by
        /// distance with CL_melbeVik_PunktIndex_Comparer.
        /// </summary>
        public int m_nPktIndex;
        public double m_dAbstand;

        public CL_PktSortIdx(int nPktIndex, double dAbstand)
        {
            m_nPktIndex = nPktIndex;
            m_dAbstand = dAbstand;
        }
        public CL_PktSortIdx Clone()
        {
            return new CL_PktSortIdx(m_nPktIndex, m_dAbstand);
        }
    }

    /// <summary>
    /// Non-generic comparer for CL_PktSortIdx entries that orders them by ascending m_dAbstand.
    /// Equal distances give 0, so such entries keep no defined order after sorting.
    /// </summary>
    internal class CL_melbeVik_PunktIndex_Comparer : System.Collections.IComparer
    {
        public int Compare(object clPkt1, object clPkt2)
        {
            if (!(clPkt1 is CL_PktSortIdx) && !(clPkt2 is CL_PktSortIdx))
                throw new System.ArgumentException("Die zu vergleichenden Objekte müssen vom Typ 'CL_melbeVik_Punkt' sein");

            double dAbstand1 = ((CL_PktSortIdx)clPkt1).m_dAbstand;
            double dAbstand2 = ((CL_PktSortIdx)clPkt2).m_dAbstand;

            if (dAbstand1 != dAbstand2)
            {
                if (dAbstand1 < dAbstand2)
                    return -1;
                else
                    return 1;
            }

            return 0;
        }
    }


    /// <summary>
    /// Orders points by ascending m_dAbstand, the distance stored on each point.
    /// </summary>
    internal class CL_melbeVik_Punkt_Comparer : System.Collections.Generic.IComparer<CL_melbeVik_Punkt>
    {

        public int Compare(CL_melbeVik_Punkt clPkt1, CL_melbeVik_Punkt clPkt2)
        {
            // Distances 2.5 and 4.0 give -1, so a sort puts the 2.5 point first. Identical
            // distances fall through to 0.
            if (clPkt1.m_dAbstand != clPkt2.m_dAbstand)
            {
                if (clPkt1.m_dAbstand < clPkt2.m_dAbstand)
                    return -1;
                else
                    return 1;
            }

            return 0;
        }

    }

}
