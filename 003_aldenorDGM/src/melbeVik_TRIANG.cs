/*
 * Holds a triangle mesh over an indexed point set (CL_melbeVik_Punkte) and answers geometric
 * queries on it. CL_melbeVik_TRIANG stores three point indices, and m_lIndPkt1 == -1 marks a
 * deleted triangle that stays in the list until Komprimieren removes it. CL_melbeVik_TRIANGS owns
 * the list and offers deletion that keeps the point edges in step, duplicate detection, point
 * location by a circular walk, and linear height interpolation inside the found triangle.
 * Create_SortList builds a separate list of distance and direction ranges per triangle, measured
 * from a lower-left reference point, and GetSearchInterval re-sorts sub-ranges of that list to
 * narrow the candidates for a point. CL_melbeVik_PAREBENE holds a plane equation A*x + B*y + C*z +
 * D = 0 through three points and intersects segments with it.
 */
using System;
using System.Collections.Generic;
using aldenor.GEO;
using aldenor.TG;

namespace aldenor.DGM
{
    /// <summary>
    /// Datenbereich einer dreiecksebene
    /// </summary>
    public class CL_melbeVik_PAREBENE
    {
        /// <summary>
        /// True only after Ebene3P has produced a unit-length normal; a failed Ebene3P resets it to
        /// false but leaves the coefficients from the previous call.
        /// </summary>
        internal bool m_bDefined;

        /// <summary>
        /// Plane coefficients of A*x + B*y + C*z + D = 0; after a successful Ebene3P, (A, B, C) has
        /// length 1, so D is the negative signed distance of the plane from the origin.
        /// </summary>
        internal double m_dA;
        internal double m_dB;
        internal double m_dC;
        internal double m_dD;

        public CL_melbeVik_PAREBENE()
        {
            m_bDefined = false;

            m_dA = 0;
            m_dB = 0;
            m_dC = 0;
            m_dD = 0;
        }

        /// <summary>
        /// KlassenKopie
        /// </summary>
        public CL_melbeVik_PAREBENE Clone()
		{
			// Copies all five fields, so the clone can be changed without affecting this plane.
			CL_melbeVik_PAREBENE clEbene = new CL_melbeVik_PAREBENE();

			clEbene.m_bDefined = m_bDefined;
			clEbene.m_dA = m_dA;
			clEbene.m_dB = m_dB;
			clEbene.m_dC = m_dC;
			clEbene.m_dD = m_dD;

			return clEbene;
		}

		/// <summary>
		/// Bestimmung einer Ebene aus drei Punkten im Raum
		/// </summary>
		public void Ebene3P(Point3D point1, Point3D point2, Point3D point3)
        {
            // Cleared first so that every early exit below leaves the plane marked undefined.
            m_bDefined = false;

            double dAx = point2.X-point1.X;
            double dAy = point2.Y-point1.Y;
            double dAz = point2.Z-point1.Z;

            double dBx = point3.X-point1.X;
            double dBy = point3.Y-point1.Y;
            double dBz = point3.Z-point1.Z;

            // The third edge is computed only for the coincidence test below; the normal itself
            // uses edges A and B alone.
            double dCx = point3.X-point2.X;
            double dCy = point3.Y-point2.Y;
            double dCz = point3.Z-point2.Z;

            // If any two of the three points coincide within the PARMZERO tolerance, no plane is
            // defined, so the method returns before touching the coefficients.
            if ((CLgtcTG.PARMZERO(dAx) && CLgtcTG.PARMZERO(dAy) && CLgtcTG.PARMZERO(dAz)) 
                || (CLgtcTG.PARMZERO(dBx) && CLgtcTG.PARMZERO(dBy) && CLgtcTG.PARMZERO(dBz))
                || (CLgtcTG.PARMZERO(dCx) && CLgtcTG.PARMZERO(dCy) && CLgtcTG.PARMZERO(dCz)))
            {
                return;
            }

            // The normal is the cross product A × B. Example: points (0,0,0), (1,0,0) and (0,1,0)
            // give A = (1,0,0) and B = (0,1,0), so (m_dA, m_dB, m_dC) = (0, 0, 1), D = 0, and the
            // plane is z = 0.
            m_dA = dAy*dBz-dAz*dBy;
            m_dB = dAz*dBx-dAx*dBz;
            m_dC = dAx*dBy-dAy*dBx;

            // D is chosen so that point2 satisfies the plane equation; any of the three points
            // would give the same value.
            m_dD = -(point2.X*m_dA+point2.Y*m_dB+point2.Z*m_dC);

            double drwkl = m_dA*m_dA+m_dB*m_dB+m_dC*m_dC;

            // A zero-length cross product means the three points are collinear; in that case
            // m_bDefined stays false.
            if (CLgtcTG.PARMNOTZERO(drwkl))
            {
                // Scaling all four coefficients by the same factor keeps the plane unchanged while
                // making the normal unit length.
                double dFactor = 1.0/Math.Sqrt(drwkl);

                m_dA *= dFactor;
                m_dB *= dFactor;
                m_dC *= dFactor;
                m_dD *= dFactor;

                m_bDefined = true;
            }
        }

        /// <summary>
        /// Linie mit Ebene schneiden
        /// </summary>
        public bool CutLine(Point3D point1, Point3D point2, Point3D point3)
        {
            // Treats the segment as point1 + t*(point2 - point1), with t running from 0 at point1
            // to 1 at point2.
            double dAx = point2.X-point1.X;
            double dAy = point2.Y-point1.Y;
            double dAz = point2.Z-point1.Z;

            // Dot product of the segment direction with the plane normal; a value of zero means
            // the segment runs parallel to the plane, so there is no single crossing point.
            double dZaehler = dAx*m_dA+dAy*m_dB+dAz*m_dC;
            if (CLgtcTG.PARMZERO(dZaehler))
                return false;

            // Solves the plane equation for t. Example: plane z = 0 (A = 0, B = 0, C = 1, D = 0)
            // with point1 = (0,0,-1) and point2 = (0,0,1) gives dZaehler = 2 and dT = 0.5.
            double dT = -(point1.X*m_dA+point1.Y*m_dB+point1.Z*m_dC+m_dD)/dZaehler;

            // A crossing outside the segment counts as no hit; t equal to exactly 0 or 1 (an
            // endpoint lying on the plane) is accepted.
            if (dT < 0.0 || dT > 1.0)
                return false;

            // The result is written into the caller's point3; with the example above it becomes
            // (0,0,0).
            point3.X = point1.X+dAx*dT;
            point3.Y = point1.Y+dAy*dT;
            point3.Z = point1.Z+dAz*dT;

            return true;
        }
    }

    #region Struktur CL_melbeVik_TRIANG

    /// <summary>
    /// One mesh triangle stored as three indices into a CL_melbeVik_Punkte collection; m_lIndPkt1
    /// == -1 is the deleted marker that the list methods test.
    /// </summary>
    public class CL_melbeVik_TRIANG
    {
        public int m_lIndPkt1;
        public int m_lIndPkt2;
        public int m_lIndPkt3;

        /// <summary>
        /// Working flag for callers; CL_melbeVik_TRIANGS.ClearFlags resets it to 0.
        /// </summary>
        public int m_lFlag;

        /// <summary>
        /// Smallest and largest XY distance from the point set's lower-left minimum to this
        /// triangle's vertices, filled by DistMinMax and used as the sort key of
        /// CL_melbeVik_TRIANG_Comparer.
        /// </summary>
        public double dDistMin;
        public double dDistMax;

        /// <summary>
        /// Optional plane through the triangle; it stays null unless code outside this class
        /// assigns it.
        /// </summary>
        public CL_melbeVik_PAREBENE m_clEbene;

        public CL_melbeVik_TRIANG()
        {
            // The default triangle starts with all indices at -1, which the list methods treat as
            // deleted.
            m_lIndPkt1 = -1;
            m_lIndPkt2 = -1;
            m_lIndPkt3 = -1;
            m_lFlag = 0;
            dDistMin = 0;
            dDistMax = 0;
            m_clEbene = null;
        }

        public CL_melbeVik_TRIANG(int lIndPkt1, int lIndPkt2, int lIndPkt3)
        {
            m_lIndPkt1 = lIndPkt1;
            m_lIndPkt2 = lIndPkt2;
            m_lIndPkt3 = lIndPkt3;
            m_lFlag = 0;
            dDistMin = 0;
            dDistMax = 0;
            m_clEbene = null;
        }

        public CL_melbeVik_TRIANG Clone()
        {
            CL_melbeVik_TRIANG clTriang = new CL_melbeVik_TRIANG();

            clTriang.m_lIndPkt1 = m_lIndPkt1;
            clTriang.m_lIndPkt2 = m_lIndPkt2;
            clTriang.m_lIndPkt3 = m_lIndPkt3;
            clTriang.m_lFlag = m_lFlag;

            clTriang.dDistMin = dDistMin;
            clTriang.dDistMax = dDistMax;

            // Makes a deep copy of the plane when one is present; a missing plane stays null in
            // the clone.
            if (m_clEbene != null)
            {
                clTriang.m_clEbene = m_clEbene.Clone();
            }

            return clTriang;
        }

        /// <summary>
        /// Index des dritten Dreieckspunkt
        /// </summary>
        public int Index3(int nInd1, int nInd2)
        {
            // Returns the first vertex that is neither argument. If the first two vertices both
            // match, the third is returned without being checked. Example: triangle (4,7,9) gives
            // 9 for Index3(7,4) and 4 for Index3(7,9); if neither argument belongs to the
            // triangle, m_lIndPkt1 is returned.
            int nInd3 = m_lIndPkt1;

            if (nInd3 == nInd1 || nInd3 == nInd2)
            {
                nInd3 = m_lIndPkt2;

                if (nInd3 == nInd1 || nInd3 == nInd2)
                {
                    nInd3 = m_lIndPkt3;
                }
            }

            return (nInd3);
        }

        /// <summary>
        /// Index des dritten Dreieckspunkt, Richtungsunabhängig
        /// </summary>
        public int Index3EX(int nInd1, int nInd2)
        {
            // Each of the three edges is tested in both orders, so the edge direction does not
            // matter. If (nInd1, nInd2) is not an edge of this triangle, the result is -1.
            if ((m_lIndPkt1 == nInd1 && m_lIndPkt2 == nInd2) || (m_lIndPkt1 == nInd2 && m_lIndPkt2 == nInd1))
            {
                return (m_lIndPkt3);
            }

            if ((m_lIndPkt2 == nInd1 && m_lIndPkt3 == nInd2) || (m_lIndPkt2 == nInd2 && m_lIndPkt3 == nInd1))
            {
                return (m_lIndPkt1);
            }

            if ((m_lIndPkt1 == nInd1 && m_lIndPkt3 == nInd2) || (m_lIndPkt1 == nInd2 && m_lIndPkt3 == nInd1))
            {
                return (m_lIndPkt2);
            }

            return -1;
        }

        /// <summary>
        /// Vergleich zweier Dreiecke
        /// </summary>
        public bool Equals(CL_melbeVik_TRIANG clTriang2)
        {
            // Looks up the opposite vertex of this triangle's edge 1–2 in the other triangle. The
            // result matches m_lIndPkt3 only when both triangles use the same three indices, in
            // any order and either orientation; coordinates are not compared.
            int nInd3 = clTriang2.Index3EX(m_lIndPkt1, m_lIndPkt2);

            return (nInd3 == m_lIndPkt3);
        }

        /// <summary>
        /// auf Linksdrehung der Randpunkte prüfen
        /// Reihenfolge ggf. tauschen
        /// </summary>
        internal void CheckCounterClock(CL_melbeVik_Punkte clPunkte)
        {
            int lIndPkt1 = m_lIndPkt1;
            int lIndPkt2 = m_lIndPkt2;
            int lIndPkt3 = m_lIndPkt3;

            // Only the sign of SIDE is used. When it is negative, the first two indices are
            // swapped, which reverses the vertex order; a value of zero leaves the order as it is.
            double dSide = clPunkte.SIDE(lIndPkt1, lIndPkt2, lIndPkt3);

            if (dSide < 0.0)
            {
                m_lIndPkt1 = lIndPkt2;
                m_lIndPkt2 = lIndPkt1;
			}
		}

        /// <summary>
        /// Ermittlung minDist und maxDist
        /// </summary>
        internal void DistMinMax(CL_melbeVik_Punkte clPunkte)
        {
            // A deleted triangle gets MaxValue for both distances, so CL_melbeVik_TRIANG_Comparer
            // places it after all valid triangles.
            if (m_lIndPkt1 < 0)
            {
                dDistMin = double.MaxValue;
                dDistMax = double.MaxValue;

                return;
            }

            // Only X and Y are used, so the distance ignores height. Any exception, such as an
            // index outside the point collection, is swallowed and leaves the fields as they were
            // set before the failing lookup.
            try
            {
                // m_dXmin and m_dYmin are read as they stand; CL_melbeVik_TRIANGS.Sort calls
                // clPunkte.MinPkt() before it calls this method.
                double dAx = clPunkte.m_dXmin - clPunkte[m_lIndPkt1].m_dKoord.X;
                double dAy = clPunkte.m_dYmin - clPunkte[m_lIndPkt1].m_dKoord.Y;
                dDistMin = Math.Sqrt((dAx * dAx) + (dAy * dAy));
                dDistMax = dDistMin;

                dAx = clPunkte.m_dXmin - clPunkte[m_lIndPkt2].m_dKoord.X;
                dAy = clPunkte.m_dYmin - clPunkte[m_lIndPkt2].m_dKoord.Y;
                double dDist = Math.Sqrt((dAx * dAx) + (dAy * dAy));
                dDistMin = Math.Min(dDistMin, dDist);
                dDistMax = Math.Max(dDistMax, dDist);

                dAx = clPunkte.m_dXmin - clPunkte[m_lIndPkt3].m_dKoord.X;
                dAy = clPunkte.m_dYmin - clPunkte[m_lIndPkt3].m_dKoord.Y;
                dDist = Math.Sqrt((dAx * dAx) + (dAy * dAy));
                dDistMin = Math.Min(dDistMin, dDist);
                dDistMax = Math.Max(dDistMax, dDist);

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Berechnung der grund- und Oberflaeche
        /// </summary>
        public static void Flaechen(Point3D clPkt1, Point3D clPkt2, Point3D clPkt3, out double dGrundFlaeche, out double dOberFlaeche)
        {
            dGrundFlaeche = 0.0;
            dOberFlaeche = 0.0;

            // Shoelace formula on the X/Y coordinates: half the absolute value is the triangle's
            // area projected onto the XY plane. dFlaecheY and dFlaecheZ apply the same formula to
            // the Y/Z and Z/X projections.
            double dFlaecheX = (((clPkt1.X * (clPkt2.Y - clPkt3.Y)) + (clPkt2.X * (clPkt3.Y - clPkt1.Y))) + (clPkt3.X * (clPkt1.Y - clPkt2.Y)));
            dFlaecheX = 0.5 * (Math.Abs(dFlaecheX));

            double dFlaecheY = (((clPkt1.Y * (clPkt2.Z - clPkt3.Z)) + (clPkt2.Y * (clPkt3.Z - clPkt1.Z))) + (clPkt3.Y * (clPkt1.Z - clPkt2.Z)));
            dFlaecheY = 0.5 * (Math.Abs(dFlaecheY));

            double dFlaecheZ = (((clPkt1.Z * (clPkt2.X - clPkt3.X)) + (clPkt2.Z * (clPkt3.X - clPkt1.X))) + (clPkt3.Z * (clPkt1.X - clPkt2.X)));
            dFlaecheZ = 0.5 * (Math.Abs(dFlaecheZ));

            //Grundfläche
            dGrundFlaeche = dFlaecheX;

            // The three projected areas are the components of half the cross product of two edges,
            // so this root is the true 3D area. Example: (0,0,0), (1,0,0), (0,1,1) give
            // projections 0.5, 0 and 0.5, so the base area is 0.5 and the surface area is about
            // 0.7071.
            dOberFlaeche = Math.Sqrt((dFlaecheY * dFlaecheY) + (dFlaecheZ * dFlaecheZ) + (dFlaecheX * dFlaecheX));
        }

        /// <summary>
        /// Berechnung der grund- und Oberflaeche
        /// </summary>
        public void Flaechen(CL_melbeVik_Punkte clPunkte, out double dGrundFlaeche, out double dOberFlaeche)
        {
            dGrundFlaeche = 0.0;
            dOberFlaeche = 0.0;

            // A deleted triangle reports zero for both areas instead of indexing with -1.
            if (m_lIndPkt1 < 0)
            {
                return;
            }

			Flaechen(clPunkte[m_lIndPkt1].Koordinaten, clPunkte[m_lIndPkt2].Koordinaten, clPunkte[m_lIndPkt3].Koordinaten, out dGrundFlaeche, out dOberFlaeche);
        }

		/// <summary>
		/// Berechnung des Delta-Volumen zwischen Grund und Oberflaeche des Prisma mit gegebener Referenzflaeche
		/// </summary>
		public double DeltaVolumen_DG3(CL_melbeVik_Punkte clPunkte, double dZReferenz, out double dGrundFlaeche, out double dOberFlaeche1, out double dOberFlaeche2)
        {
            // The vertex indices are used without a deleted-triangle check, so callers pass only
            // valid triangles.
            CL_melbeVik_Punkt clPunkt1 = clPunkte[m_lIndPkt1];
            CL_melbeVik_Punkt clPunkt2 = clPunkte[m_lIndPkt2];
            CL_melbeVik_Punkt clPunkt3 = clPunkte[m_lIndPkt3];

            Point3D koordinaten1 = new Point3D(clPunkt1.Koordinaten);
            Point3D koordinaten2 = new Point3D(clPunkt2.Koordinaten);
            Point3D koordinaten3 = new Point3D(clPunkt3.Koordinaten);

            dGrundFlaeche = 0.0;
            dOberFlaeche1 = 0.0;
            dOberFlaeche2 = 0.0;

            // First pass uses the stored Z heights: the base area and the first surface area.
            Flaechen(koordinaten1, koordinaten2, koordinaten3, out dGrundFlaeche, out dOberFlaeche1);

            // Second pass replaces each height with the point's Attribut. The base area depends
            // only on X and Y, so it comes out the same as in the first pass.
            koordinaten1.Z = clPunkt1.Attribut;
            koordinaten2.Z = clPunkt2.Attribut;
            koordinaten3.Z = clPunkt3.Attribut;

            Flaechen(koordinaten1, koordinaten2, koordinaten3, out dGrundFlaeche, out dOberFlaeche2);

            // Heights are measured from the reference level down to the mean of the three heights.
            // The difference dV1 - dV2 reduces to base area × (mean Attribut - mean Z), so
            // dZReferenz cancels out. Example: base area 2, reference 10, mean Z 4 and mean
            // Attribut 6 give dV1 = 12, dV2 = 8 and a result of 4.
            double dH1 = dZReferenz - ((clPunkt1.Koordinaten.Z + clPunkt2.Koordinaten.Z + clPunkt3.Koordinaten.Z) / 3.0);
            double dH2 = dZReferenz - ((clPunkt1.Attribut + clPunkt2.Attribut + clPunkt3.Attribut) / 3.0);
            double dV1 = dGrundFlaeche * dH1;
            double dV2 = dGrundFlaeche * dH2;

            // The difference is rounded to six decimal places.
            double dDeltaV = Math.Round(dV1 - dV2, 6);

            return (dDeltaV);
        }

        #endregion
    }

	#region Vergleichsklasse CL_melbeVik_TRIANG_Comparer
	/// <summary>
	/// Vergleichs-Klasse für minDist eines Dreiecks und maxDist eines Dreiecks
	/// </summary>
    class CL_melbeVik_TRIANG_Comparer : IComparer< CL_melbeVik_TRIANG >
    {
        /// <summary>
        /// Sorts ascending by dDistMin; ties are broken by dDistMax, and triangles equal in both
        /// compare as 0.
        /// </summary>
        public int Compare(CL_melbeVik_TRIANG clTriang1, CL_melbeVik_TRIANG clTriang2)
        {
            if (clTriang1.dDistMin < clTriang2.dDistMin)
            {
                return (-1);
            }

            if (clTriang1.dDistMin > clTriang2.dDistMin)
            {
                return (1);
            }

            if (clTriang1.dDistMax < clTriang2.dDistMax)
            {
                return (-1);
            }

            if (clTriang1.dDistMax > clTriang2.dDistMax)
            {
                return (1);
            }

            return (0);
        }
    }
	#endregion

	#region Struktur CL_melbeVik_TRIANGS

	/// <summary>
	/// Owns the triangle list. Triangle indices used by the search and interpolation methods are
	/// positions in this list, and those positions shift whenever a triangle is removed.
	/// </summary>
	public class CL_melbeVik_TRIANGS
    {
        private List<CL_melbeVik_TRIANG> m_alTriangs = new List<CL_melbeVik_TRIANG>();

        /// <summary>
        /// Secondary index built by Create_SortList; it is null until the first build, and
        /// GetSearchInterval needs it to exist.
        /// </summary>
        internal CL_melbeVik_TRIANGS_SORTLIST m_liSortList;

		public CL_melbeVik_TRIANGS()
        {
        }

        public CL_melbeVik_TRIANGS Clone()
        {
            // Each triangle is deep-copied. The sort list is not copied, so the clone needs its
            // own Create_SortList call before GetSearchInterval.
            CL_melbeVik_TRIANGS clTriangs = new CL_melbeVik_TRIANGS();

            for (int nInd = 0; nInd < m_alTriangs.Count; nInd++)
            {
                clTriangs.m_alTriangs.Add(m_alTriangs[nInd].Clone());
            }

            return clTriangs;
        }

        public CL_melbeVik_TRIANG this[int index]
        {
            get
            {
                return m_alTriangs[index];
            }
        }

		public int Count
		{
			get
			{
				return m_alTriangs.Count;
			}
		}

		/// <summary>
		/// naechstes verfuegbaren Dreieck ermitteln
		/// </summary>
		public int SuccTriang(int nIndTriang)
        {
            // Walks forward circularly from the triangle after nIndTriang and skips deleted
            // entries. Example: with Count 4 and start 2, where triangles 3 and 0 are deleted, it
            // checks 3, then 0, then 1 and returns 1. If every other triangle is deleted, the
            // start triangle itself is returned when it is valid; otherwise the result is -1.
            int nInd = nIndTriang;

            while (true)
            {
                nInd++;

                if (nInd == m_alTriangs.Count)
                {
                    nInd = 0;
                }

                if (this[nInd].m_lIndPkt1 != -1)
                {
                    return (nInd);
                }

                if (nInd == nIndTriang)
                {
                    return -1;
                }
            }
        }

		/// <summary>
		/// Index des Dreiecks in der Liste
		/// </summary>
		internal int IndexOf(CL_melbeVik_TRIANG clItem)
		{
			// IndexOf compares by reference, because the Equals(CL_melbeVik_TRIANG) overload does
			// not override object.Equals.
			return (m_alTriangs.IndexOf(clItem));
		}

		/// <summary>
		/// Index des ersten gueltigen Dreiecks in der Liste
		/// </summary>
		internal int IndexFirstTriang()
		{
			// Returns -1 for an empty list or when every triangle is marked deleted.
			for (int lInd = 0; lInd < m_alTriangs.Count; lInd++)
			{
				if (this[lInd].m_lIndPkt1 != -1)
				{
					return (lInd);
				}
			}
			return (-1);
		}

		#region Liste der Dreiecke

        public void Clear()
        {
            m_alTriangs.Clear();
        }

        /// <summary>
        /// Resets the working flag of every triangle, including deleted ones.
        /// </summary>
        internal void ClearFlags()
        {
            for (int nInd = 0; nInd < m_alTriangs.Count; nInd++)
            {
                this[nInd].m_lFlag = 0;
            }
        }

        public void Add(CL_melbeVik_TRIANG clNewTriang)
        {
            m_alTriangs.Add(clNewTriang);
        }

        /// <summary>
        /// The edges are removed from the point structure before the triangle leaves the list,
        /// while its indices are still at hand.
        /// </summary>
        internal void DreieckLoeschen(CL_melbeVik_TRIANG clTriang, CL_melbeVik_Punkte clPunkte)
        {
            int lIndPkt1 = clTriang.m_lIndPkt1;
            int lIndPkt2 = clTriang.m_lIndPkt2;
            int lIndPkt3 = clTriang.m_lIndPkt3;

            clPunkte.LoescheKante(lIndPkt1, lIndPkt2, clTriang);
            clPunkte.LoescheKante(lIndPkt2, lIndPkt3, clTriang);
            clPunkte.LoescheKante(lIndPkt1, lIndPkt3, clTriang);

            // Removal shifts every later triangle down one position, so triangle indices held
            // elsewhere (for example m_lTriang in the sort list) no longer match after this call.
            m_alTriangs.Remove(clTriang);

            // A vertex that has no edges left afterwards is marked as not to be taken into
            // account.
            if (!clPunkte.ExistPktKanten(lIndPkt1))
            {
                clPunkte[lIndPkt1].Beruecksichtigen = false;
            }

            if (!clPunkte.ExistPktKanten(lIndPkt2))
            {
                clPunkte[lIndPkt2].Beruecksichtigen = false;
            }

            if (!clPunkte.ExistPktKanten(lIndPkt3))
            {
                clPunkte[lIndPkt3].Beruecksichtigen = false;
            }
        }

        /// <summary>
        /// Deleted triangles are skipped, so a stale index left in a deleted entry is not reported.
        /// </summary>
        internal bool ExistTriangleWithPointIndex(int lIndPkt)
        {
            for (int nInd = 0; nInd < m_alTriangs.Count; nInd++)
            {
                if (this[nInd].m_lIndPkt1 >= 0)
                {
                    if (this[nInd].m_lIndPkt1 == lIndPkt
                        || this[nInd].m_lIndPkt2 == lIndPkt
                        || this[nInd].m_lIndPkt3 == lIndPkt)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        internal void DelDreieckeZuPkt(int lIndPkt, CL_melbeVik_Punkte clPunkte)
        {
            for (int nInd = 0; nInd < m_alTriangs.Count; nInd++)
            {
                if (this[nInd].m_lIndPkt1 >= 0)
                {
                    if (this[nInd].m_lIndPkt1 == lIndPkt
                        || this[nInd].m_lIndPkt2 == lIndPkt
                        || this[nInd].m_lIndPkt3 == lIndPkt)
                    {
                        // DreieckLoeschen removes the entry from the list, so the next triangle
                        // moves into this slot. The decrement makes the loop test this same
                        // position again.
                        DreieckLoeschen(this[nInd], clPunkte);

                        nInd--;
                    }
                }
            }
        }

        /// <summary>
        /// The else-if chain changes at most one vertex per triangle: the first one that equals
        /// IndPktOld.
        /// </summary>
        internal void ChangePktIndex(int IndPktOld, int IndPktNew)
        {
            for (int nInd = 0; nInd < m_alTriangs.Count; nInd++)
            {
                if (this[nInd].m_lIndPkt1 >= 0L)
                {
                    if (this[nInd].m_lIndPkt1 == IndPktOld)
                    {
                        this[nInd].m_lIndPkt1 = IndPktNew;
                    }
                    else if (this[nInd].m_lIndPkt2 == IndPktOld)
                    {
                        this[nInd].m_lIndPkt2 = IndPktNew;
                    }
                    else if (this[nInd].m_lIndPkt3 == IndPktOld)
                    {
                        this[nInd].m_lIndPkt3 = IndPktNew;
                    }
                }
            }
        }

        /// <summary>
        /// For every pair of triangles with the same three indices, the earlier one is marked
        /// deleted rather than removed, so list positions stay stable. The method returns true if
        /// anything was marked, and Komprimieren can then drop the marked entries.
        /// </summary>
        public bool CheckIdentTriangs()
        {
            int lOut = 0;

            for (int nInd0 = 0; nInd0 < m_alTriangs.Count - 1; nInd0++)
            {
                if (this[nInd0] != null && this[nInd0].m_lIndPkt1 != -1)
                {
                    for (int nInd2 = nInd0 + 1; nInd2 < m_alTriangs.Count; nInd2++)
                    {
                        // Once nInd0 is marked, the break moves on to the next outer triangle; a
                        // triangle that appears three times is caught again when its second copy
                        // becomes the outer one.
                        if (this[nInd0] != null && this[nInd0].m_lIndPkt1 != -1 && this[nInd0].Equals(this[nInd2]))
                        {
                            this[nInd0].m_lIndPkt1 = -1;
                            lOut++;

                            break;
                        }
                    }
                }
            }

            return (lOut > 0);
        }

        /// <summary>
        /// Removes null and deleted entries in place and keeps the order of the rest. It returns
        /// true when the count changed, which also means that stored triangle indices have shifted.
        /// </summary>
        internal bool Komprimieren()
        {
            int nInd = 0;
            int nCount = m_alTriangs.Count;

            while (nInd < m_alTriangs.Count)
            {
                // RemoveAt shifts the next entry into position nInd, so nInd is advanced only when
                // nothing was removed.
                if (this[nInd] == null || this[nInd].m_lIndPkt1 == -1)
                {
                    m_alTriangs.RemoveAt(nInd);
                }
                else
                {
                    nInd++;
                }
            }

            return (nCount != m_alTriangs.Count);
        }

		internal void DistMinMax(CL_melbeVik_Punkte clPunkte)
        {
            for (int nInd = 0; nInd < m_alTriangs.Count; nInd++)
            {
                this[nInd].DistMinMax(clPunkte);
            }
        }

        /// <summary>
        /// The order of steps matters: MinPkt comes first because DistMinMax measures from the
        /// point set's minimum, and the comparer needs the distances filled in. Deleted triangles
        /// end up at the end of the list.
        /// </summary>
        internal void Sort(CL_melbeVik_Punkte clPunkte)
        {
            clPunkte.MinPkt();

            DistMinMax(clPunkte);

            m_alTriangs.Sort(new CL_melbeVik_TRIANG_Comparer());
        }

		#endregion

		#region SortList
		internal void Create_SortList(CL_melbeVik_Punkte clPunkte)
		{
			// The sort list object is reused between builds and cleared instead of replaced.
			if (m_liSortList == null)
			{
				m_liSortList = new CL_melbeVik_TRIANGS_SORTLIST();
			}
			else
			{
				m_liSortList.ClearAll();
			}

			// Called before the loop because every distance and angle below is measured from
			// m_clMinPoint_LowerLeft.
			m_liSortList.MinPkt(clPunkte);

			for (int lInd = 0; lInd < m_alTriangs.Count; lInd++)
			{
				CL_melbeVik_TRIANG clTriang = m_alTriangs[lInd];
				CL_melbeVik_TRIANG_SORTITEM clTriangSortItem = new CL_melbeVik_TRIANG_SORTITEM();

				// The item records the triangle's position in m_alTriangs at build time. Skipped
				// and failed triangles add no item, so the sort list can be shorter than the
				// triangle list.
				clTriangSortItem.m_lTriang = lInd;

				if (clTriang.m_lIndPkt1 < 0)
				{
					// A deleted triangle gets no sort item; the build goes on with the next
					// triangle.
					continue;
				}

				// For each vertex, the XY distance and the Richtungswinkel from the lower-left
				// point widen the item's [min, max] ranges; the first vertex starts both ranges.
				try
				{
					// Punkt1
					double dAx = clPunkte[clTriang.m_lIndPkt1].m_dKoord.X - m_liSortList.m_clMinPoint_LowerLeft.X;
					double dAy = clPunkte[clTriang.m_lIndPkt1].m_dKoord.Y - m_liSortList.m_clMinPoint_LowerLeft.Y;
					double dRiWkl = aldenorGeo.Richtungswinkel(m_liSortList.m_clMinPoint_LowerLeft, clPunkte[clTriang.m_lIndPkt1].m_dKoord);

					clTriangSortItem.dDistMin = Math.Sqrt((dAx * dAx) + (dAy * dAy));
					clTriangSortItem.dDistMax = clTriangSortItem.dDistMin;

					clTriangSortItem.dAngleMin = dRiWkl;
					clTriangSortItem.dAngleMax = dRiWkl;


					// Punkt2
					dAx = clPunkte[clTriang.m_lIndPkt2].m_dKoord.X - m_liSortList.m_clMinPoint_LowerLeft.X;
					dAy = clPunkte[clTriang.m_lIndPkt2].m_dKoord.Y - m_liSortList.m_clMinPoint_LowerLeft.Y;
					dRiWkl = aldenorGeo.Richtungswinkel(m_liSortList.m_clMinPoint_LowerLeft, clPunkte[clTriang.m_lIndPkt2].m_dKoord);

					double dDist = Math.Sqrt((dAx * dAx) + (dAy * dAy));

					clTriangSortItem.dDistMin = Math.Min(clTriangSortItem.dDistMin, dDist);
					clTriangSortItem.dDistMax = Math.Max(clTriangSortItem.dDistMax, dDist);

					clTriangSortItem.dAngleMin = Math.Min(clTriangSortItem.dAngleMin, dRiWkl);
					clTriangSortItem.dAngleMax = Math.Max(clTriangSortItem.dAngleMax, dRiWkl);


					// Punkt3
					dAx = clPunkte[clTriang.m_lIndPkt3].m_dKoord.X - m_liSortList.m_clMinPoint_LowerLeft.X;
					dAy = clPunkte[clTriang.m_lIndPkt3].m_dKoord.Y - m_liSortList.m_clMinPoint_LowerLeft.Y;
					dRiWkl = aldenorGeo.Richtungswinkel(m_liSortList.m_clMinPoint_LowerLeft, clPunkte[clTriang.m_lIndPkt3].m_dKoord);

					dDist = Math.Sqrt((dAx * dAx) + (dAy * dAy));

					clTriangSortItem.dDistMin = Math.Min(clTriangSortItem.dDistMin, dDist);
					clTriangSortItem.dDistMax = Math.Max(clTriangSortItem.dDistMax, dDist);

					clTriangSortItem.dAngleMin = Math.Min(clTriangSortItem.dAngleMin, dRiWkl);
					clTriangSortItem.dAngleMax = Math.Max(clTriangSortItem.dAngleMax, dRiWkl);


					// The item is added only after all three vertices succeeded; an exception on
					// any vertex drops the item silently.
					m_liSortList.Add(clTriangSortItem);
				}
				catch (Exception)
				{
				}
			}
		}

		internal void GetSearchInterval(Point3D clPunkt, out int nIndexMin, out int nIndexMax)
		{
			nIndexMin = 0;
			// The search range starts as the whole sort list, as a half-open range [nIndexMin,
			// nIndexMax); each step below only narrows it, and Count is taken from the sort
			// list, not from the triangle list.
			nIndexMax = m_liSortList.Count;

			// The query point is measured against the same lower-left point in the same way as the
			// triangle vertices in Create_SortList.
			double dAx = clPunkt.X - m_liSortList.m_clMinPoint_LowerLeft.X;
			double dAy = clPunkt.Y - m_liSortList.m_clMinPoint_LowerLeft.Y;
			double dDist = Math.Sqrt((dAx * dAx) + (dAy * dAy));
			double dRiWkl = aldenorGeo.Richtungswinkel(m_liSortList.m_clMinPoint_LowerLeft, clPunkt);

			// look for last index where maxDist < dist
			m_liSortList.Sort(new CL_melbeVik_TRIANG_MaxDistComparer());

			// Triangles up to this position (after sorting by dDistMax) lie entirely nearer than
			// the query point. Example: dDistMax values [2,3,7,9] with dDist 5 give index 1, so
			// nIndexMin becomes 1; that last entry itself stays inside the range.
			int index = m_liSortList.FindLastIndex(delegate (CL_melbeVik_TRIANG_SORTITEM x)
			{
				return x.dDistMax < dDist;
			});

			if (index >= 0)
			{
				nIndexMin = index;
			}

			// look for first index where mindist >= dist
			m_liSortList.Sort(nIndexMin, (nIndexMax - nIndexMin), new CL_melbeVik_TRIANG_MinDistComparer());

			// The first entry whose nearest vertex is at or beyond the query distance becomes the
			// last included entry. Example: dDistMin values [1,4,6] at positions 1..3 with dDist 5
			// give index 3, so nIndexMax becomes 4.
			index = m_liSortList.FindIndex(nIndexMin, (nIndexMax - nIndexMin), delegate (CL_melbeVik_TRIANG_SORTITEM x)
			{
				return x.dDistMin >= dDist;
			});

			if (index >= 0)
			{
				nIndexMax = index + 1;
			}

			// look for last index where maxAngle < angle
			m_liSortList.Sort(nIndexMin, (nIndexMax - nIndexMin), new CL_melbeVik_TRIANG_MaxAngleComparer());

			// FindLastIndex searches backwards from nIndexMax - 1 over the whole current range.
			index = m_liSortList.FindLastIndex(nIndexMax - 1, (nIndexMax - nIndexMin), delegate (CL_melbeVik_TRIANG_SORTITEM x)
			{
				return x.dAngleMax < dRiWkl;
			});

			if (index >= 0)
			{
				nIndexMin = index;
			}

			// look for first index where minAngle >= angle
			m_liSortList.Sort(nIndexMin, (nIndexMax - nIndexMin), new CL_melbeVik_TRIANG_MinAngleComparer());

			// If a search finds nothing, its bound stays as it was, so the interval never grows;
			// in the worst case it is the whole sort list.
			index = m_liSortList.FindIndex(nIndexMin, (nIndexMax - nIndexMin), delegate (CL_melbeVik_TRIANG_SORTITEM x)
			{
				return x.dAngleMin >= dRiWkl;
			});

			if (index >= 0)
			{
				nIndexMax = index + 1;
			}
		}
		#endregion

		#region Dreieck suchen
		/// <summary>
		/// prueft ob ein Punkte in einem Dreieck liegt
		/// </summary>
		internal bool PunktInTriang(Point3D point, Point3D clPkt1, Point3D clPkt2, Point3D clPkt3)
        {
            #region Min/Max-Prüfung
            // Quick rejection: a point outside the triangle's axis-aligned bounding box cannot lie
            // inside, so the more costly tests run only for points within the box.
            double dMinX = Math.Min(clPkt1.X, clPkt2.X);
            dMinX = Math.Min(clPkt3.X, dMinX);

            double dMaxX = Math.Max(clPkt1.X, clPkt2.X);
            dMaxX = Math.Max(clPkt3.X, dMaxX);

            double dMinY = Math.Min(clPkt1.Y, clPkt2.Y);
            dMinY = Math.Min(clPkt3.Y, dMinY);

            double dMaxY = Math.Max(clPkt1.Y, clPkt2.Y);
            dMaxY = Math.Max(clPkt3.Y, dMaxY);

            if (point.X < dMinX || point.X > dMaxX || point.Y < dMinY || point.Y > dMaxY)
            {
                return (false);
            }
            #endregion

            #region Test mit Dreiecksumgang Point != on the line
            // The three Cross results from aldenorGeo are summed, and an odd result counts as
            // inside. Any other result falls through to the edge tests.
            double dCrossProd = aldenorGeo.Cross(point, clPkt1, clPkt2) + aldenorGeo.Cross(point, clPkt2, clPkt3) + aldenorGeo.Cross(point, clPkt3, clPkt1);

            if (dCrossProd % 2 == 1)
            {
                return (true);
            }

            LINE_2D t = new LINE_2D();
            #endregion

            #region Test mit Dreiecksumgang Point auf der Dreiecksseite

            // 1 -> 2
            t.Set(clPkt1, clPkt2);

            if (CLgtcTG.pointonline(t, point) == true)
            {
                return (true);
            }

            // 2 -> 1
            t.Set(clPkt2, clPkt1);

            if (CLgtcTG.pointonline(t, point) == true)
            {
                return (true);
            }

            // 1 -> 3
            t.Set(clPkt1, clPkt3);

            if (CLgtcTG.pointonline(t, point) == true)
            {
                return (true);
            }

            // 3 -> 1
            t.Set(clPkt3, clPkt1);

            if (CLgtcTG.pointonline(t, point) == true)
            {
                return (true);
            }

            // 2 -> 3
            t.Set(clPkt2, clPkt3);

            if (CLgtcTG.pointonline(t, point) == true)
            {
                return (true);
            }

            // 3 -> 2
            t.Set(clPkt3, clPkt2);

            if (CLgtcTG.pointonline(t, point) == true)
            {
                return (true);
            }
            #endregion

            return (false);
        }

        public int SucheDreieckFuerPkt_0(Point3D clPkt, CL_melbeVik_Punkte clPunkte, int nIndAbTriang)
        {
            // A plain forward circular scan that starts at nIndAbTriang and wraps to 0. Unlike
            // SucheDreieckFuerPkt, it does not range-check the start index or handle an empty
            // list.
            int nInd = nIndAbTriang;
            int lInd1;
            int lInd2;
            int lInd3;

            // alle Dreiecke auf aktuellen Punkt testen
            while (true)
            {
                if (this[nInd].m_lIndPkt1 != -1)
                {
                    lInd1 = this[nInd].m_lIndPkt1;
                    lInd2 = this[nInd].m_lIndPkt2;
                    lInd3 = this[nInd].m_lIndPkt3;

                    //Fehler in einer Datei, Index des Punktes größer als Anzall aller Punkte
                    if (lInd1 >= clPunkte.Count || lInd2 >= clPunkte.Count || lInd3 >= clPunkte.Count)
                    {
                        return -1;
                    }

                    if (PunktInTriang(clPkt, clPunkte[lInd1].m_dKoord, clPunkte[lInd2].m_dKoord, clPunkte[lInd3].m_dKoord))
                    {
                        return (nInd);
                    }
                }

                nInd++;

                if (nInd == Count)
                {
                    nInd = 0;
                }

                // letztes Dreieck
                if (nInd == nIndAbTriang)
                {
                    return (-1);
                }
            }
        }

        /// <summary>
        /// Searches outward from a start triangle, alternating forward and backward, so triangles
        /// near a good start hint are found first. It returns the index of the first triangle that
        /// contains the point, or -1.
        /// </summary>
        public int SucheDreieckFuerPkt(Point3D clPkt, CL_melbeVik_Punkte clPunkte, int nIndAbTriang)
        {
            int nOpCode = 0;
            int nInd;
            int nIndNext;
            int nIndPrev;

            int lInd1;
            int lInd2;
            int lInd3;

            if (Count == 0)
            {
                return (-1);
            }

            // An invalid or negative start hint, including the -1 a caller may pass, falls back to
            // triangle 0.
            if ((nIndAbTriang < 0) || (nIndAbTriang >= Count))
            {
                nInd = 0;
                nIndAbTriang = 0;
            }
            else
            {
                nInd = nIndAbTriang;
            }

            nIndNext = nInd;
            nIndPrev = nInd;

            // alle Dreiecke auf aktuellen Punkt testen
            while (true)
            {
                if (this[nInd].m_lIndPkt1 != -1)
                {
                    lInd1 = this[nInd].m_lIndPkt1;
                    lInd2 = this[nInd].m_lIndPkt2;
                    lInd3 = this[nInd].m_lIndPkt3;

                    //Fehler in einer Datei, Index des Punktes größer als Anzall aller Punkte
                    if (lInd1 >= clPunkte.Count || lInd2 >= clPunkte.Count || lInd3 >= clPunkte.Count)
                    {
                        return -1;
                    }

                    if (PunktInTriang(clPkt, clPunkte[lInd1].m_dKoord, clPunkte[lInd2].m_dKoord, clPunkte[lInd3].m_dKoord))
                    {
                        return (nInd);
                    }
                }

                // nOpCode alternates the step direction: 0 moves the forward cursor, 1 moves the
                // backward cursor. Example: with Count 5 and start 2, the first visits are 2, 3,
                // 1, 4, 0. The walk returns -1 only when the cursor that has just moved lands on
                // the start again.
                if (nOpCode == 0)
                {
                    nIndNext++;

                    if (nIndNext == Count)
                    {
                        nIndNext = 0;
                    }

                    nInd = nIndNext;
                    nOpCode = 1;
                }
                else
                {
                    nIndPrev--;

                    if (nIndPrev == -1)
                    {
                        nIndPrev = Count - 1;
                    }

                    nInd = nIndPrev;
                    nOpCode = 0;
                }

                // letztes Dreieck
                if (nInd == nIndAbTriang)
                {
                    return (-1);
                }
            }
        }
        #endregion

        #region interpolieren
        /// <summary>
        /// berechne die hoehe eines Punktes mit Hilfe des Umringsdreieckes
        /// </summary>
        internal double InterpoliereDreieck(Point3D koord, Point3D clPkt1, Point3D clPkt2, Point3D clPkt3)
        {
            // Barycentric interpolation: each vertex height is weighted by the sub-triangle area
            // opposite it, divided by the full triangle area. The three divisors are cyclic forms
            // of the same doubled signed area, and the result is the height of the plane through
            // the three points at koord.
            double dx1 = clPkt1.X - koord.X;
            double dx2 = clPkt2.X - koord.X;
            double dx3 = clPkt3.X - koord.X;

            double dy1 = clPkt1.Y - koord.Y;
            double dy2 = clPkt2.Y - koord.Y;
            double dy3 = clPkt3.Y - koord.Y;

            double dDivisor1 = (clPkt2.X - clPkt1.X) * (clPkt3.Y - clPkt2.Y) - (clPkt2.Y - clPkt1.Y) * (clPkt3.X - clPkt2.X);
            double dDivisor2 = (clPkt3.X - clPkt2.X) * (clPkt1.Y - clPkt3.Y) - (clPkt3.Y - clPkt2.Y) * (clPkt1.X - clPkt3.X);
            double dDivisor3 = (clPkt1.X - clPkt3.X) * (clPkt2.Y - clPkt1.Y) - (clPkt1.Y - clPkt3.Y) * (clPkt2.X - clPkt1.X);

            // Worked example: vertices (0,0) z=1, (1,0) z=2 and (0,1) z=3 with koord (0.25,0.25)
            // give weights 0.5, 0.25 and 0.25, so the height is 0.5 + 0.5 + 0.75 = 1.75. For
            // collinear vertices the divisors are zero, and double division then yields infinity
            // or NaN without throwing.
            double c1 = (dx2 * dy3 - dy2 * dx3) / dDivisor1 * clPkt1.Z;
            double c2 = (dx3 * dy1 - dy3 * dx1) / dDivisor2 * clPkt2.Z;
            double c3 = (dx1 * dy2 - dy1 * dx2) / dDivisor3 * clPkt3.Z;

            double dHier = c1 + c2 + c3;

            return (dHier);
        }

        /// <summary>
        /// berechne die hoehe eines Punktes mit Hilfe des Umringsdreieckes
        /// </summary>
        internal double InterpoliereDreieck(Point3D clPkt, CL_melbeVik_Punkte clPunkte, CL_melbeVik_TRIANG clTriang)
        {
            // Vertex coordinates are looked up by index with no deleted-triangle check, so the
            // triangle passed in must be valid.
            Point3D clPkt1 = clPunkte[clTriang.m_lIndPkt1].m_dKoord;
            Point3D clPkt2 = clPunkte[clTriang.m_lIndPkt2].m_dKoord;
            Point3D clPkt3 = clPunkte[clTriang.m_lIndPkt3].m_dKoord;

            return (InterpoliereDreieck(clPkt, clPkt1, clPkt2, clPkt3));
        }

        internal double InterpoliereDreieck(Point3D clPkt, CL_melbeVik_Punkte clPunkte, int nIndTriang)
        {
            return (InterpoliereDreieck(clPkt, clPunkte, this[nIndTriang]));
        }

        /// <summary>
        /// diese Funktion interpoliert die Hoehe eines Punktes nach den gegebenen Punktforderungen
        /// </summary>
        public bool InterpolPktHoehe(Point3D clPkt, CL_melbeVik_TRIANG clTriang, CL_melbeVik_Punkte clPunkte)
        {
            // Writes the interpolated height into clPkt.Z. The point is not tested against the
            // triangle, so a point outside it receives the height of the extended plane.
            if (clTriang != null)
            {
                clPkt.Z = InterpoliereDreieck(clPkt, clPunkte, clTriang);

                return (true);
            }

            return (false);
        }

        /// <summary>
        /// diese Funktion interpoliert die Hoehe eines Punktes nach den gegebenen Punktforderungen
        /// </summary>
        public bool InterpolPktHoehe(Point3D clPkt, CL_melbeVik_Punkte clPunkte, ref int nIndTriang)
        {
            // -1 means no hint, so the search starts at the first valid triangle. If none exists,
            // SucheDreieckFuerPkt falls back to 0 itself.
            if (nIndTriang == -1)
            {
                nIndTriang = IndexFirstTriang();
            }

            // nIndTriang is overwritten with the found triangle or -1, so a caller that loops over
            // nearby points can pass it back in as the start hint for the next point.
            nIndTriang = SucheDreieckFuerPkt(clPkt, clPunkte, nIndTriang);

            if (nIndTriang >= 0)
            {
                clPkt.Z = InterpoliereDreieck(clPkt, clPunkte, nIndTriang);

                return (true);
            }

            return (false);
        }
        #endregion
    }
	#endregion
	#region Sortierklasse
	/// <summary>
	/// One sort-list entry: the position of a triangle in m_alTriangs and the XY distance and angle
	/// ranges of its vertices from the lower-left reference point.
	/// </summary>
	public class CL_melbeVik_TRIANG_SORTITEM
	{
		/// <summary>
		/// Set by Create_SortList to the triangle's list position at build time; -1 means not
		/// assigned.
		/// </summary>
		public int m_lTriang;
		public int m_lFlag;

		public double dDistMin;
		public double dDistMax;

		public double dAngleMin;
		public double dAngleMax;

		public CL_melbeVik_PAREBENE m_clEbene;

		public CL_melbeVik_TRIANG_SORTITEM()
		{
			m_lTriang = -1;
			m_lFlag = 0;
			dDistMin = 0;
			dDistMax = 0;
			dAngleMin = 0;
			dAngleMax = 0;
		}
	}
	#endregion

	#region Vergleichsklasse CL_melbeVik_TRIANG_MinDistComparer
	/// <summary>
	/// Vergleichs-Klasse für minDist eines Dreiecks
	/// </summary>
	class CL_melbeVik_TRIANG_MinDistComparer : IComparer<CL_melbeVik_TRIANG_SORTITEM>
	{
		/// <summary>
		/// Orders sort items ascending by dDistMin only; GetSearchInterval uses it on a sub-range
		/// after the dDistMax pass.
		/// </summary>
		public int Compare(CL_melbeVik_TRIANG_SORTITEM clTriang1, CL_melbeVik_TRIANG_SORTITEM clTriang2)
		{
			if (clTriang1.dDistMin < clTriang2.dDistMin)
			{
				return (-1);
			}

			if (clTriang1.dDistMin > clTriang2.dDistMin)
			{
				return (1);
			}

			return (0);
		}
	}
	#endregion
	#region Vergleichsklasse CL_melbeVik_TRIANG_MaxDistComparer
	/// <summary>
	/// Vergleichs-Klasse für maxDist eines Dreiecks
	/// </summary>
	class CL_melbeVik_TRIANG_MaxDistComparer : IComparer<CL_melbeVik_TRIANG_SORTITEM>
	{
		/// <summary>
		/// Orders sort items ascending by dDistMax only; GetSearchInterval applies it to the whole
		/// sort list before narrowing.
		/// </summary>
		public int Compare(CL_melbeVik_TRIANG_SORTITEM clTriang1, CL_melbeVik_TRIANG_SORTITEM clTriang2)
		{
			if (clTriang1.dDistMax < clTriang2.dDistMax)
			{
				return (-1);
			}

			if (clTriang1.dDistMax > clTriang2.dDistMax)
			{
				return (1);
			}

			return (0);
		}
	}
	#endregion
}
