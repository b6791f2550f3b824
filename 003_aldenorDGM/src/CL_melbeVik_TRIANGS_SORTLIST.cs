/*
 * Provides a list of triangle sort items, two comparers that order items by ascending dAngleMin or
 * by ascending dAngleMax, and a lower-left corner of a point set kept with the list. MinPkt fills
 * that corner, and ClearAll resets it together with the list contents.
 */
using System;
using System.Collections.Generic;
using aldenor.GEO;
using aldenor.DGM;

namespace aldenor.DGM
{
    internal class CL_melbeVik_TRIANG_MinAngleComparer : IComparer<CL_melbeVik_TRIANG_SORTITEM>
    {
        public int Compare(CL_melbeVik_TRIANG_SORTITEM clTriang1,
                           CL_melbeVik_TRIANG_SORTITEM clTriang2)
        {
            // Items with equal angles compare as 0, so this comparer leaves their relative order
            // after sorting undetermined.
            if (clTriang1.dAngleMin < clTriang2.dAngleMin)
            {
                return -1;
            }
            else if (clTriang1.dAngleMin > clTriang2.dAngleMin)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
    }
    internal class CL_melbeVik_TRIANG_MaxAngleComparer : IComparer<CL_melbeVik_TRIANG_SORTITEM>
    {
        public int Compare(CL_melbeVik_TRIANG_SORTITEM clTriang1,
                           CL_melbeVik_TRIANG_SORTITEM clTriang2)
        {
            if (clTriang1.dAngleMax < clTriang2.dAngleMax)
            {
                return -1;
            }
            else if (clTriang1.dAngleMax > clTriang2.dAngleMax)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
    }
    /// <summary>
    /// CL_melbeVik_TRIANGS_SORTLIST
    /// </summary>
    public class CL_melbeVik_TRIANGS_SORTLIST : List<CL_melbeVik_TRIANG_SORTITEM>
    {
        internal Point3D m_clMinPoint_LowerLeft = new Point3D();

        public CL_melbeVik_TRIANGS_SORTLIST() : base()
        {
        }
        internal void ClearAll()
        {
            Clear();
            m_clMinPoint_LowerLeft.Set(0.0, 0.0, 0.0);
        }
        /// <summary>
        /// The X minimum and Y minimum are taken separately, so the corner need not be one of the
        /// points: (5, 1) and (2, 7) give (2, 1, 0). Z is always 0, and an empty point set also
        /// gives (0, 0, 0).
        /// </summary>
        internal void MinPkt(CL_melbeVik_Punkte clPunkte)
        {
            if (clPunkte.Count == 0)
            {
                m_clMinPoint_LowerLeft.Set(0.0, 0.0, 0.0);
                return;
            }

            m_clMinPoint_LowerLeft.Set(clPunkte[0].m_dKoord.X,
                                       clPunkte[0].m_dKoord.Y,
                                       0.0);
            for (int i = 1; i < clPunkte.Count; i++)
            {
                m_clMinPoint_LowerLeft.X = Math.Min(clPunkte[i].m_dKoord.X,
                                                    m_clMinPoint_LowerLeft.X);
                m_clMinPoint_LowerLeft.Y = Math.Min(clPunkte[i].m_dKoord.Y,
                                                    m_clMinPoint_LowerLeft.Y);
            }
        }
    }
}
