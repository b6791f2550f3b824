/*
 * Locates points in a triangulated surface and derives values there. The points sit in m_clPunkte
 * and the triangles in m_clDreieck, each triangle holding three point indices. A search finds the
 * triangle that contains a point in plan, using PunktInTriang. It can scan cyclically from a start
 * index, fan out up and down from it, or walk an interval of a sort list. The plane through that
 * triangle's vertices then gives a height or an attribute by barycentric weights. Around this sit
 * surface comparisons, a nearest-point fallback, slope, 3D line intersection (which needs
 * EbenenParameterBerechnen to have run first) and a downhill flow step that carries its triangle
 * and edge or vertex state through ref parameters.
 */
using aldenor.GEO;
using aldenor.TG;
using System;

namespace aldenor.DGM
{
	public partial class CL_melbeVik
	{
		/// <summary>
		/// Works in plan only: the Z values of the point and of the vertices are never read.
		/// </summary>
		public bool PunktInTriang(Point3D point,  int ind_p1, int ind_p2, int ind_p3)
		{
			// Eckpunktkoordinaten lt. Index. 
			double xmin, xmax, ymin, ymax;
			LINE_2D Line = new LINE_2D();
			
			// Die Punkt-Koordinaten muessen im umschliessenden Rechteck des Dreiecks liegen.
			xmin = Math.Min(m_clPunkte[ind_p1].m_dKoord.X, m_clPunkte[ind_p2].m_dKoord.X);
			xmin = Math.Min(m_clPunkte[ind_p3].m_dKoord.X, xmin);
			xmax = Math.Max(m_clPunkte[ind_p1].m_dKoord.X, m_clPunkte[ind_p2].m_dKoord.X);
			xmax = Math.Max(m_clPunkte[ind_p3].m_dKoord.X, xmax);
			
			ymin = Math.Min(m_clPunkte[ind_p1].m_dKoord.Y, m_clPunkte[ind_p2].m_dKoord.Y);
			ymin = Math.Min(m_clPunkte[ind_p3].m_dKoord.Y, ymin);
			ymax = Math.Max(m_clPunkte[ind_p1].m_dKoord.Y, m_clPunkte[ind_p2].m_dKoord.Y);
			ymax = Math.Max(m_clPunkte[ind_p3].m_dKoord.Y, ymax);

			// The comparison is strict, so a point on the box border, such as a vertex itself,
			// passes on to the exact tests.
			if(point.X < xmin || point.X > xmax || point.Y < ymin || point.Y > ymax)
			{
				return false;
			}

			// The aldenorGeo.Cross results for the edges p1→p2, p2→p3 and p3→p1 are summed, and a
			// remainder of 1 after division by 2 is taken as inside.
			var crossSum = aldenorGeo.Cross(point, m_clPunkte[ind_p1].m_dKoord, m_clPunkte[ind_p2].m_dKoord) +
			aldenorGeo.Cross(point, m_clPunkte[ind_p2].m_dKoord, m_clPunkte[ind_p3].m_dKoord) +
			aldenorGeo.Cross(point, m_clPunkte[ind_p3].m_dKoord, m_clPunkte[ind_p1].m_dKoord) ;
			if ( crossSum % 2 == 1)
			{
				return true;
			}
			
			// der Punkt kann aber auch auf eine der Dreiecks-Linie liegen --> auch dies muss ueberprueft werden. 

			Line.Set(m_clPunkte[ind_p1].m_dKoord, m_clPunkte[ind_p2].m_dKoord);
			// When the parity test fails, each edge is tried with pointonline in both
			// orientations. A point on the boundary therefore still counts, and a search returns
			// whichever of two triangles sharing that edge it reaches first.
			if(CLgtcTG.pointonline(Line, point))
				return true;
			
			Line.Set(m_clPunkte[ind_p2].m_dKoord, m_clPunkte[ind_p1].m_dKoord);
			if(CLgtcTG.pointonline(Line, point))
				return true;
			
			Line.Set(m_clPunkte[ind_p1].m_dKoord, m_clPunkte[ind_p3].m_dKoord);
			if(CLgtcTG.pointonline(Line, point))
				return true;
			
			Line.Set(m_clPunkte[ind_p3].m_dKoord, m_clPunkte[ind_p1].m_dKoord);
			if(CLgtcTG.pointonline(Line, point))
				return true;
			
			Line.Set(m_clPunkte[ind_p2].m_dKoord, m_clPunkte[ind_p3].m_dKoord);
			if(CLgtcTG.pointonline(Line, point))
				return true;
			
			Line.Set(m_clPunkte[ind_p3].m_dKoord, m_clPunkte[ind_p2].m_dKoord);
			if(CLgtcTG.pointonline(Line, point))
				return true;

			return false;
		}

		/// <summary>
		/// Dreieckssuche an einem gegebenen Index beginnend
		/// </summary>
		public int SucheDreieckFuerPkt_0(Point3D clPkt, int _nIndAbTriang)
		{
			int ind_p1, ind_p2, ind_p3;
			int nIndAbTriang;
			int nIndex;
			

			nIndAbTriang = _nIndAbTriang;

			if(m_clDreieck.Count == 0)
				return -1;
			
			// An empty list returns -1. An out-of-range start, including -1, falls back to index
			// 0.
			if(nIndAbTriang < 0 || nIndAbTriang >= m_clDreieck.Count)
			{
				nIndex = 0;
			}
			else
			{
				nIndex = nIndAbTriang;
			}
			
			
			nIndAbTriang = nIndex;
			
			// This is a cyclic scan. With 5 triangles and start 3 the order is 3, 4, 0, 1, 2, and
			// the loop stops when the index wraps back to the start.
			do
			{
				// Triangles whose first point index is -1 are skipped.
				if(m_clDreieck[nIndex].m_lIndPkt1 != -1)
				{
					ind_p1 = m_clDreieck[nIndex].m_lIndPkt1;
					ind_p2= m_clDreieck[nIndex].m_lIndPkt2;
					ind_p3= m_clDreieck[nIndex].m_lIndPkt3;

					// A vertex index beyond the point list ends the whole search with -1 instead
					// of skipping that triangle.
					if(ind_p1>= m_clPunkte.Count || ind_p2>=m_clPunkte.Count ||ind_p3>=m_clPunkte.Count)
						return -1;
					
					if(PunktInTriang(clPkt, ind_p1, ind_p2, ind_p3))
					{
						return nIndex;
					}
				}
				
				nIndex++;
				if(nIndex == m_clDreieck.Count)
				{
					nIndex = 0;
				}
			}while(nIndex != nIndAbTriang);
			
			return -1;
		}

		/// <summary>
		/// Suche abwechselnd aufwärts und abwärts vom Start-Index aus
		/// </summary>
		public int SucheDreieckFuerPkt(Point3D clPkt, int _nIndAbTriang)
		{
			int ind_p1, ind_p2, ind_p3;
			int nMode;
			int nIndAbTriang;
			int nIndex; 
			int nIndHoch;
			int nIndTief;
			
			// nMode toggles between advancing the upper pointer nIndHoch and the lower pointer
			// nIndTief, so the search fans out from the start in both directions with wrap-around.
			nMode = 0;
			
			nIndAbTriang = _nIndAbTriang;

			if(m_clDreieck.Count == 0)
				return -1;
			
			if(nIndAbTriang < 0 || nIndAbTriang >= m_clDreieck.Count)
			{
				nIndex = 0;
			}
			else
			{
				nIndex = nIndAbTriang;
			}
			
			
			nIndHoch = nIndex;
			nIndTief = nIndex;
			nIndAbTriang = nIndex;
			
			// With 5 triangles and start 2 the visited order is 2, 3, 1, 4, 0, 0, 4, 1, 3. The
			// loop ends when the upper pointer wraps back to 2, and every triangle has been tested
			// before any repeats.
			do
			{
				if(m_clDreieck[nIndex].m_lIndPkt1 != -1)
				{
					ind_p1 = m_clDreieck[nIndex].m_lIndPkt1;
					ind_p2 = m_clDreieck[nIndex].m_lIndPkt2;
					ind_p3 = m_clDreieck[nIndex].m_lIndPkt3;
					
					if(ind_p1>= m_clPunkte.Count || ind_p2>=m_clPunkte.Count ||ind_p3>=m_clPunkte.Count)
						return -1;
					
					if(PunktInTriang(clPkt, ind_p1, ind_p2 ,ind_p3))
					{
						return nIndex;
					}
				}
				
				if(nMode == 0)
				{
					nIndHoch++;
					if(nIndHoch == m_clDreieck.Count)
					{
						nIndHoch = 0;
					}
					nIndex = nIndHoch;
					nMode = 1;
				}
				else
				{
					nIndTief--;
					if(nIndTief == -1)
					{
						nIndTief = m_clDreieck.Count-1;
					}
					nIndex = nIndTief;
					nMode = 0;
				}

			}while(nIndex != nIndAbTriang);
			
			return -1;
		}

		/// <summary>
		/// immer vom Start-Index aus aufwärts
		/// </summary>
		public int SucheDreieckFuerPkt(Point3D clPkt, int nIndexMin, int nIndexMax)
		{
			int ind_p1, ind_p2, ind_p3;
			
			CL_melbeVik_TRIANG clTriang = null;
			// Walks the sort-list positions from nIndexMin up to but not including nIndexMax,
			// without wrap-around. Each entry maps to a triangle through m_lTriang, and that
			// triangle index, not the sort position, is returned. An empty interval gives -1.
			for (int ind = nIndexMin; ind < nIndexMax; ind++)
			{
				clTriang = m_clDreieck[m_clDreieck.m_liSortList[ind].m_lTriang];
				
				if(clTriang.m_lIndPkt1 != -1)
				{
					ind_p1 = clTriang.m_lIndPkt1;
					ind_p2 = clTriang.m_lIndPkt2;
					ind_p3 = clTriang.m_lIndPkt3;


					
					if(ind_p1 >= m_clPunkte.Count || ind_p2 >= m_clPunkte.Count ||
						ind_p3 >= m_clPunkte.Count)
						return -1;
					
					if(PunktInTriang(clPkt, ind_p1, ind_p2, ind_p3))
					{
						return m_clDreieck.m_liSortList[ind].m_lTriang;
					}
				}
			}
			return -1;
		}

		

		internal double InterpoliereDreieck(Point3D koord, CL_melbeVik_TRIANG clTriang)
		{
			double dHoehe;
			double detL, detL1, detL2, detL3;
			double xp1, xp2, xp3;
			double yp1, yp2, yp3;
			double x2_x1, y2_y1;
			double x3_x2, y3_y2;
			double x1_x3, y1_y3;
			int ind_p1, ind_p2, ind_p3;

			ind_p1 = clTriang.m_lIndPkt1;
			ind_p2 = clTriang.m_lIndPkt2;
			ind_p3 = clTriang.m_lIndPkt3;
			
			// xp and yp hold the vertices relative to koord. x2_x1 through y1_y3 hold the edge
			// vectors P1→P2, P2→P3 and P3→P1.
			xp1 = m_clPunkte[ind_p1].m_dKoord.X - koord.X;
			xp2 = m_clPunkte[ind_p2].m_dKoord.X - koord.X;
			xp3 = m_clPunkte[ind_p3].m_dKoord.X - koord.X;
			
			yp1 = m_clPunkte[ind_p1].m_dKoord.Y - koord.Y;
			yp2 = m_clPunkte[ind_p2].m_dKoord.Y - koord.Y;
			yp3 = m_clPunkte[ind_p3].m_dKoord.Y - koord.Y;

			x2_x1 = m_clPunkte[ind_p2].m_dKoord.X - m_clPunkte[ind_p1].m_dKoord.X;
			x3_x2 = m_clPunkte[ind_p3].m_dKoord.X - m_clPunkte[ind_p2].m_dKoord.X;
			x1_x3 = m_clPunkte[ind_p1].m_dKoord.X - m_clPunkte[ind_p3].m_dKoord.X;
			
			y2_y1 = m_clPunkte[ind_p2].m_dKoord.Y - m_clPunkte[ind_p1].m_dKoord.Y;
			y3_y2 = m_clPunkte[ind_p3].m_dKoord.Y - m_clPunkte[ind_p2].m_dKoord.Y;
			y1_y3 = m_clPunkte[ind_p1].m_dKoord.Y - m_clPunkte[ind_p3].m_dKoord.Y;
			
			// detL is twice the signed area of the triangle. detL1, detL2 and detL3 are twice the
			// signed areas of the sub-triangles koord-P2-P3, koord-P3-P1 and koord-P1-P2, each
			// opposite P1, P2 and P3 in turn.
			detL  = (x2_x1 * y3_y2) - (y2_y1 * x3_x2);
			detL1 = (xp2 * y3_y2) - (yp2 * x3_x2);
			detL2 = (xp3 * y1_y3) - (yp3 * x1_x3);
			detL3 = (xp1 * y2_y1) - (yp1 * x2_x1);

			// The two inline denominators are cross products of the other edge pairs, which for
			// any triangle equal detL, so the three weights sum to 1. Example: vertices (0,0,Z 0),
			// (1,0,Z 10) and (0,1,Z 20) with koord (0.25,0.25) give weights 0.5, 0.25 and 0.25, so
			// the height is 7.5. A koord outside the triangle gets negative weights and an
			// extrapolated plane height. A collinear triangle makes every denominator zero.
			dHoehe = ((detL1 / detL) * m_clPunkte[ind_p1].m_dKoord.Z) + ((detL2 / ((x3_x2 * y1_y3) - (y3_y2 * x1_x3))) * m_clPunkte[ind_p2].m_dKoord.Z) + ((detL3 / ((x1_x3 * y2_y1) - (y1_y3 * x2_x1))) * m_clPunkte[ind_p3].m_dKoord.Z);
			return dHoehe;
		}

		/// <summary>
		/// ind_triag indexes m_clDreieck directly, so it must be a valid triangle index, such as
		/// one a search returned.
		/// </summary>
		internal double InterpoliereDreieck(Point3D koord, int ind_triag)
		{
			return InterpoliereDreieck(koord, m_clDreieck[ind_triag]);
		}

		/// <summary>
		/// Uses the same barycentric weights as InterpoliereDreieck, applied to each vertex's
		/// m_dAttribut instead of its Z.
		/// </summary>
		internal double InterpoliereDreieckAttribut(Point3D koord, int ind_triag)
		{
			double dAttribut;
			double detL, detL1, detL2, detL3;
			double xp1, xp2, xp3;
			double yp1, yp2, yp3;
			double x2_x1, y2_y1;
			double x3_x2, y3_y2;
			double x1_x3, y1_y3;
			int ind_p1, ind_p2, ind_p3;

			ind_p1 = m_clDreieck[ind_triag].m_lIndPkt1;
			ind_p2 = m_clDreieck[ind_triag].m_lIndPkt2;
			ind_p3 = m_clDreieck[ind_triag].m_lIndPkt3;
			
			xp1 = m_clPunkte[ind_p1].m_dKoord.X - koord.X;
			xp2 = m_clPunkte[ind_p2].m_dKoord.X - koord.X;
			xp3 = m_clPunkte[ind_p3].m_dKoord.X - koord.X;
			
			yp1 = m_clPunkte[ind_p1].m_dKoord.Y - koord.Y;
			yp2 = m_clPunkte[ind_p2].m_dKoord.Y - koord.Y;
			yp3 = m_clPunkte[ind_p3].m_dKoord.Y - koord.Y;

			x2_x1 = m_clPunkte[ind_p2].m_dKoord.X - m_clPunkte[ind_p1].m_dKoord.X;
			x3_x2 = m_clPunkte[ind_p3].m_dKoord.X - m_clPunkte[ind_p2].m_dKoord.X;
			x1_x3 = m_clPunkte[ind_p1].m_dKoord.X - m_clPunkte[ind_p3].m_dKoord.X;
			
			y2_y1 = m_clPunkte[ind_p2].m_dKoord.Y - m_clPunkte[ind_p1].m_dKoord.Y;
			y3_y2 = m_clPunkte[ind_p3].m_dKoord.Y - m_clPunkte[ind_p2].m_dKoord.Y;
			y1_y3 = m_clPunkte[ind_p1].m_dKoord.Y - m_clPunkte[ind_p3].m_dKoord.Y;
			
			detL  = (x2_x1 * y3_y2) - (y2_y1 * x3_x2);
			detL1 = (xp2 * y3_y2) - (yp2 * x3_x2);
			detL2 = (xp3 * y1_y3) - (yp3 * x1_x3);
			detL3 = (xp1 * y2_y1) - (yp1 * x2_x1);

			dAttribut = ((detL1 / detL) * m_clPunkte[ind_p1].m_dAttribut) + ((detL2 / ((x3_x2 * y1_y3) - (y3_y2 * x1_x3))) * m_clPunkte[ind_p2].m_dAttribut) + ((detL3 / ((x1_x3 * y2_y1) - (y1_y3 * x2_x1))) * m_clPunkte[ind_p3].m_dAttribut);
			return dAttribut;
		}

		/// <summary>
		/// Überschreibt Z des Punktes mit dem interpolierten Wert
		/// </summary>
		public bool InterpolPktHoehe(Point3D clPkt, CL_melbeVik_TRIANG clTriang)
		{
			// With a null triangle the point's Z is left unchanged.
			if(clTriang != null)
			{
				clPkt.Z = InterpoliereDreieck(clPkt, clTriang);
				return true;
			}

			return false;
		}

		public bool InterpolPktHoehe(Point3D clPkt, ref int nIndTriang)
		{
			// -1 means there is no hint yet, so the search begins at IndexFirstTriang.
			if(nIndTriang == -1)
			{
				nIndTriang = m_clDreieck.IndexFirstTriang();
			}

			// nIndTriang is overwritten with the found index, or with -1 when none is found. A
			// caller that passes it back therefore starts the next search at the last hit, or from
			// IndexFirstTriang after a miss.
			nIndTriang = SucheDreieckFuerPkt(clPkt, nIndTriang);
			if(nIndTriang >= 0)
			{
				clPkt.Z = InterpoliereDreieck(clPkt, nIndTriang);
				return true;
			}

			return false;
		}

		public bool InterpolPktHoehe_1(Point3D clPkt, ref int nIndTriang)
		{
			int nIndFrom, nIndTo;

			// The sort list is built only while m_liSortList is null, so later calls reuse it.
			if(m_clDreieck.m_liSortList == null)
			{
				m_clDreieck.Create_SortList(m_clPunkte);
			}

			// GetSearchInterval narrows the sort-list range to scan for this point. The incoming
			// nIndTriang is ignored and replaced by the result.
			m_clDreieck.GetSearchInterval(clPkt, out nIndFrom, out nIndTo);
			nIndTriang = SucheDreieckFuerPkt(clPkt, nIndFrom, nIndTo);
			if(nIndTriang >= 0)
			{
				clPkt.Z = InterpoliereDreieck(clPkt, nIndTriang);
				return true;
			}
			return false;
		}

		public bool InterpolPktAttribut(Point3D clPkt, ref int nIndTriang, out double dAttribut)
		{
			// dAttribut stays 0 when no triangle contains the point.
			dAttribut = 0;

			if(nIndTriang == -1)
			{
				nIndTriang = m_clDreieck.IndexFirstTriang();
			}

			nIndTriang = SucheDreieckFuerPkt(clPkt, nIndTriang);
			if(nIndTriang >= 0)
			{
				dAttribut = InterpoliereDreieckAttribut(clPkt, nIndTriang);
				return true;
			}

			return false;
		}

		public bool PunktUnterhalbVomDGM(Point3D clPkt, out double dZ)
		{
			int nIndTriang;

			// Every call searches from IndexFirstTriang, with no hint from the caller.
			nIndTriang = m_clDreieck.IndexFirstTriang();
			dZ = 0;
			nIndTriang = SucheDreieckFuerPkt(clPkt, nIndTriang);
			// dZ stays 0 when no triangle contains the point. When one is found, dZ holds the
			// surface height even if the result is false.
			if(nIndTriang >= 0)
			{
				dZ = InterpoliereDreieck(clPkt, nIndTriang);
				if(clPkt.Z < dZ)
					return true;
			}

			return false;
		}

		public bool PunktUnterhalbVomOderAufDGM(Point3D clPkt, out double dZ)
		{
			int nIndTriang;

			nIndTriang = m_clDreieck.IndexFirstTriang();
			dZ = 0;
			nIndTriang = SucheDreieckFuerPkt(clPkt, nIndTriang);
			if(nIndTriang >= 0)
			{
				dZ = InterpoliereDreieck(clPkt, nIndTriang);
				// Same as PunktUnterhalbVomDGM, except that a point exactly at the surface height
				// also returns true.
				if(clPkt.Z <= dZ)
					return true;
			}

			return false;
		}

		public bool GetNearestPoint(Point3D clPkt, Point3D clNearestKoord)
		{
			int i;
			double d;
			double d0;
			int nCount;

			nCount = m_clPunkte.Count;
			if(nCount < 1)
				return false;

			// Scans every point by plan distance and ignores Z. On ties the earlier point wins,
			// because only a strictly smaller distance replaces the current best.
			d0 = clPkt.Distance2D(m_clPunkte[0].m_dKoord);

			clNearestKoord.Set(m_clPunkte[0].m_dKoord);

			for(i=1; i<nCount; i++)
			{
				d = clPkt.Distance2D(m_clPunkte[i].m_dKoord);
				if(d < d0)
				{
					d0 = d;
					clNearestKoord.Set(m_clPunkte[i].m_dKoord);
				}
			}

			return true;
		}

		public bool IntExtrapolPktHoehe(Point3D clPkt, ref int nIndTriang, int nMode)
		{
			Point3D clkoord;
			clkoord = new Point3D();

			if(nIndTriang == -1)
			{
				nIndTriang = m_clDreieck.IndexFirstTriang();
			}

			nIndTriang = SucheDreieckFuerPkt(clPkt, nIndTriang);
			if(nIndTriang >= 0)
			{
				clPkt.Z = InterpoliereDreieck(clPkt, nIndTriang);
				return true;
			}

			// Outside the triangulation, nMode 1 takes the Z of the nearest point in plan. Any
			// other mode returns false and leaves Z unchanged, and nIndTriang is then -1.
			if(nMode == 1)
			{
				if(GetNearestPoint(clPkt, clkoord))
				{
					clPkt.Z = clkoord.Z;
					return true;
				}
			}

			return false;
		}

		public double NeigungInRichtung(Point3D clPkt, double dRichtung, eAldenorUnitAngle eUnitAngles)
		{
			// NaN means that no triangle was found or that a vertex index is negative.
			double dNeigung = double.NaN;
			int nIndTriang;
			int ind_p1, ind_p2, ind_p3;
			
			Point3D P1, P2;
			nIndTriang = m_clDreieck.IndexFirstTriang();
			nIndTriang = SucheDreieckFuerPkt(clPkt, nIndTriang);
			if (nIndTriang >= 0)
			{
				ind_p1 = Dreiecke[nIndTriang].m_lIndPkt1;
				ind_p2 = Dreiecke[nIndTriang].m_lIndPkt2;
				ind_p3 = Dreiecke[nIndTriang].m_lIndPkt3;

				if (ind_p1 >= 0 && ind_p2 >= 0 && ind_p3 >= 0)
				{
					Point3D C1 = Punkte[ind_p1].Koordinaten;
					P1 = Punkte[ind_p2].Koordinaten;
					P2 = Punkte[ind_p3].Koordinaten;

					// The slope comes from the plane through the three vertices of the containing
					// triangle.
					Ebene ebene = new Ebene(C1, P1, P2);
					dNeigung = ebene.NeigungInRichtung(clPkt, dRichtung, eUnitAngles);
				}
				
			}

			return dNeigung;
		}




		public bool EbenenParameterBerechnen()
		{
			int ind_p1, ind_p2, ind_p3;
			Point3D P1, P2, P3;

			int i;
			// Every triangle gets a plane object, and one with a negative vertex index is marked
			// undefined. IntLineDGM skips triangles that are undefined or whose m_clEbene is still
			// null, so this must run first. The result is true in every case.
			for (i=0; i <m_clDreieck.Count; i++)
			{
				ind_p1 = Dreiecke[i].m_lIndPkt1;
				ind_p2 = Dreiecke[i].m_lIndPkt2;
				ind_p3 = Dreiecke[i].m_lIndPkt3;
				if(Dreiecke[i].m_clEbene==null)
				{
					Dreiecke[i].m_clEbene = new CL_melbeVik_PAREBENE();
				}

				if (ind_p1 < 0 || ind_p2 < 0 || ind_p3 < 0)
				{
					Dreiecke[i].m_clEbene.m_bDefined = false;
				}
				else
				{
					P1 = Punkte[ind_p1].Koordinaten;
					P2 = Punkte[ind_p2].Koordinaten;
					P3 = Punkte[ind_p3].Koordinaten;
					Dreiecke[i].m_clEbene.Ebene3P(P1, P2, P3);
				}
			}

			return true;
		}







		public bool IntLineDGM(Point3D point1, Point3D point2, Point3D point3, bool bContinue)
		{
			int ind_p1, ind_p2, ind_p3;
			bool bFirst = false;
			double dDist, dDistMin = Double.MaxValue;
			int i;
			Point3D point4 = new Point3D();
			// With bContinue, point3 already holds an earlier hit, and its distance from point1 is
			// the bound a new hit must beat. The method then returns true even when no new hit is
			// found.
			if (bContinue)
			{
				bFirst = false;
				dDistMin = point1.Distance3D(point3);
			}
			else bFirst = true;

			// Each triangle with a defined plane is cut with the line point1–point2. A hit counts
			// only if PunktInTriang places it inside that triangle in plan, and the hit nearest
			// point1 in 3D is kept in point3.
			for (i = 0; i < m_clDreieck.Count; i++)
			{
				if (m_clDreieck[i].m_clEbene != null && m_clDreieck[i].m_clEbene.m_bDefined)
				{
					if (m_clDreieck[i].m_clEbene.CutLine(point1, point2, point4))
					{
						ind_p1 = m_clDreieck[i].m_lIndPkt1;
						ind_p2 = m_clDreieck[i].m_lIndPkt2;
						ind_p3 = m_clDreieck[i].m_lIndPkt3;

						if (PunktInTriang(point4, ind_p1, ind_p2, ind_p3))
						{
							dDist = point1.Distance3D(point4);
							
							if (bFirst)
							{
								point3.Set(point4);
								dDistMin = dDist;
								bFirst = false;
							}
							else
							{
								if(dDist < dDistMin)
								{
									point3.Set(point4);
									dDistMin = dDist;
									
								}
							}
						}
					}
				}
			}

			if (bFirst)
				return false;
			else
				return true;
		}

		private bool iGet_IntersectionPoint(Point3D clPoint1, Point3D clPoint2, double dWklRad, out Point3D  clPoint3)
		{
			bool bOK = false;
			// dRichtung is the plan bearing from clPoint1 to clPoint2, divided by aldenorGeo.Rho
			// for use in Math.Sin and Math.Cos. With X from Sin and Y from Cos, a bearing of 0
			// points along +Y.
			double dRichtung = clPoint1.Richtungswinkel(clPoint2) / aldenorGeo.Rho;
			double DWkl = R_max - R_min;
			double HWkl = H_max - H_min;
			double ZWkl = Z_max - Z_min;
			// QVergr is five times the diagonal of the R, H and Z ranges. For example, ranges of
			// 30, 40 and 0 give a diagonal of 50 and a QVergr of 250.
			double QVergr = Math.Sqrt(DWkl * DWkl + HWkl * HWkl + ZWkl * ZWkl) * 5;
			Point3D point2 = new Point3D();
			clPoint3 = new Point3D();

			//Blickrichtung soll nach oben zum DGM gehen, alles andere geht so wie gestellt von oben nach unten
			point2.X = clPoint1.X + QVergr * Math.Sin(dRichtung);
			point2.Y = clPoint1.Y + QVergr * Math.Cos(dRichtung);
			point2.Z = clPoint1.Z + QVergr * Math.Tan(dWklRad);
			// The second cast goes down by the same angle and passes the first result as
			// bContinue. It replaces the first hit only if it is closer to clPoint1, and the
			// result is true if either cast hit.
			bOK = IntLineDGM(clPoint1, point2, clPoint3, false);

			point2.Z = clPoint1.Z - QVergr * Math.Tan(dWklRad);

			bOK = IntLineDGM(clPoint1, point2, clPoint3,bOK);

			return bOK;
		}

		public bool Get_IntersectionPoint(Point3D clPoint1, Point3D clPoint2, double dWkl, out Point3D clPoint3)
		{
			// dWkl is in the angle unit that division by aldenorGeo.Rho turns into radians.
			double dWklRad = dWkl / aldenorGeo.Rho;
			return iGet_IntersectionPoint(clPoint1, clPoint2, dWklRad, out clPoint3);
		}

		public bool Get_IntersectionPoint(Point3D clPoint1, Point3D clPoint2, out Point3D clPoint3)
		{
			// The elevation angle comes from the height difference over the plan distance, so a
			// rise of 10 over 10 gives atan(1). Two points with the same X and Y make the plan
			// distance zero.
			double dWklRad = Math.Atan((clPoint2.Z - clPoint1.Z) / clPoint1.Distance2D(clPoint2));
			return iGet_IntersectionPoint(clPoint1, clPoint2, dWklRad, out clPoint3);
		}

		/// <summary>
		/// Routine zur Ermittlung der Richtung, in der ein Punkt im DGM bewegt werden kann
		/// </summary>
		/// <returns>0 = keine Richtung gefunden bzw. das Dreieck ist ausgeschlossen; 1 = OK; 2 = weiter zu einem tieferen Eckpunkt</returns>
		public int FliessrichtungPkt(Point3D clKoord, Point3D clKoordNeu, ref CL_melbeVik_TRIANG clAktTriang, ref int npIndP1, ref int npIndP2)
		{
			int i, ip1, ip2, ip3, nrc, npi, ipNeu;
			int ind_pn1 = -1, ind_pn2 = -1;
			bool bA, bE, bU;
			double maxlen = 0;
			double dZneu = 0;
			double dd1 = 0, dd2=0;
			Point3D clKoordRichtung = new Point3D();
			LINE_2D Line1 = new LINE_2D();
			LINE_2D Line2 = new LINE_2D();
			Point3D Schnitt = new Point3D();
			CL_melbeVik_TRIANG clAktTriangHier = null;
			// clAktTriangSave keeps the incoming triangle as the fallback when Dreieck2 finds no
			// neighbour across the crossed edge.
			CL_melbeVik_TRIANG clAktTriangSave = clAktTriang;
			

			// npIndP1 equal to npIndP2 and non-negative means the position is the vertex with that
			// index. Otherwise it lies on the edge npIndP1–npIndP2 of clAktTriang, or inside it
			// when the pair matches no edge.
			if(npIndP1 == npIndP2 && npIndP1 >= 0L)
			{
				ipNeu = npIndP1;
				npi = -1;
				maxlen = 0;
				// Every valid triangle around the vertex competes. maxlen holds the best score so
				// far and is shared by edge candidates (dZneu from Einfallen) and vertex
				// candidates (slope angles from Variante 2).
				for(i = 0; i< m_clDreieck.Count; i++)
				{
					if(m_clDreieck[i].m_lIndPkt1 != -1)
					{
						if(m_clDreieck[i].m_lIndPkt1 == npIndP1 || m_clDreieck[i].m_lIndPkt2 == npIndP1 || 
							m_clDreieck[i].m_lIndPkt3 == npIndP1)
						{
							if(! TriangIdentZ(i))
							{
								// The indices are rotated so that ip1 is the current vertex while
								// the stored cyclic order stays unchanged.
								if(m_clDreieck[i].m_lIndPkt1 == npIndP1)
								{
									ip1 = m_clDreieck[i].m_lIndPkt1;
									ip2 = m_clDreieck[i].m_lIndPkt2;
									ip3 = m_clDreieck[i].m_lIndPkt3;
								}
								else if(m_clDreieck[i].m_lIndPkt2 == npIndP1)
								{
									ip1 = m_clDreieck[i].m_lIndPkt2;
									ip2 = m_clDreieck[i].m_lIndPkt3;
									ip3 = m_clDreieck[i].m_lIndPkt1;
								}
								else
								{
									ip1 = m_clDreieck[i].m_lIndPkt3;
									ip2 = m_clDreieck[i].m_lIndPkt1;
									ip3 = m_clDreieck[i].m_lIndPkt2;
								}
								// Only triangles in which at least one other vertex lies lower
								// than the current vertex are considered.
								if(! (m_clPunkte[ip2].Koordinaten.Z >= m_clPunkte[ip1].Koordinaten.Z && m_clPunkte[ip3].Koordinaten.Z >= m_clPunkte[ip1].Koordinaten.Z))
								{
									if(m_clPunkte.Einfallen(ip1, ip2, ip3, true, ref dd1, ref dd2, ref dZneu))
									{
										// dd2 becomes 500 minus itself, folded below 400: for
										// example, 150 becomes 350, and 50 becomes 450 and then
										// 50. A ray of length 100 from clKoord follows that
										// direction.
										dd2 = 500 - dd2;
										if(dd2 >= 400)
											dd2 -= 400;
										clKoordRichtung.X = clKoord.X + 100 * Math.Sin(dd2 / aldenorGeo.Rho);
										clKoordRichtung.Y = clKoord.Y + 100 * Math.Cos(dd2 / aldenorGeo.Rho);
										Line1.p1.Set(clKoord);
										Line1.p2.Set(clKoordRichtung);
										Line2.p1.Set(m_clPunkte[ip2].Koordinaten);
										Line2.p2.Set(m_clPunkte[ip3].Koordinaten);
										// The ray is cut with the edge opposite the vertex, and
										// only result codes 0 and 6 are accepted. A winning
										// candidate stores the crossing point with its
										// interpolated height, the neighbour across ip2–ip3 and
										// that edge, then skips Variante 2. If it does not beat
										// maxlen or any test fails, Variante 2 runs instead.
										if(CLgtcTG.intersect_ls_where(Line1, Line2, Schnitt, out nrc))
										{
											if(nrc == 0 || nrc == 6)
											{
												if(dZneu > maxlen)
												{
													npi = i;
													maxlen = dZneu;
													clKoordNeu.X = Schnitt.X;
													clKoordNeu.Y = Schnitt.Y;
													clAktTriang = m_clDreieck[i];
													InterpolPktHoehe(clKoordNeu, clAktTriang);
													clAktTriangHier = m_clPunkte.Dreieck2(clAktTriang, ip2, ip3);
													if(clAktTriangHier == null)
													{
														clAktTriangHier = m_clDreieck[i];
													}
													ind_pn1 = ip2;
													ind_pn2 = ip3;
													continue;
												}
											}
										}
									}
									/************ Variante 2 ************/
																										
									int nIndP1Sav = -1;
									// Variante 2 scores a move straight along an edge to a lower
									// neighbour vertex. For each of ip2 and ip3 that lies below
									// ip1, it takes atan(drop / distance) scaled by Rho and keeps
									// the steeper of the two.
									double dNeigung2, dDist2, dOffset;
									dNeigung2 = dDist2 = 0;
									if (m_clPunkte[ip2].Koordinaten.Z < m_clPunkte[ip1].Koordinaten.Z)
									{
										double dDeltaZ = m_clPunkte[ip1].Koordinaten.Z - m_clPunkte[ip2].Koordinaten.Z;
										dOffset = (aldenor.TG.CLgtcTG.distance(m_clPunkte[ip1].Koordinaten, m_clPunkte[ip2].Koordinaten));
										dNeigung2 = Math.Atan(Math.Abs(dDeltaZ) / dOffset) * aldenorGeo.Rho;
									}
									if (m_clPunkte[ip3].Koordinaten.Z < m_clPunkte[ip1].Koordinaten.Z)
									{
										double dDeltaZ = m_clPunkte[ip1].Koordinaten.Z - m_clPunkte[ip3].Koordinaten.Z;
										dOffset = (aldenor.TG.CLgtcTG.distance(m_clPunkte[ip1].Koordinaten, m_clPunkte[ip3].Koordinaten));
										dDist2 = Math.Atan(Math.Abs(dDeltaZ)  / dOffset) * aldenorGeo.Rho;
									}

									nIndP1Sav = ip2;
									dZneu = dNeigung2;
									if (dDist2 > dNeigung2)
									{
										nIndP1Sav = ip3;
										dZneu = dDist2;
									}
									// A winning vertex candidate resets npi to -1, so it replaces
									// any earlier edge candidate.
									if (dZneu > maxlen)
									{
										ipNeu = nIndP1Sav;
										npi = -1;
										maxlen = dZneu;
									}


								}
							}
						}
					}
				}

				// An edge candidate won. The position moves into the neighbouring triangle, and
				// the index pair records that it now lies on edge ip2–ip3.
				if(npi >= 0L)
				{
					clAktTriang = clAktTriangHier;
					if(clAktTriang == null)
						clAktTriang = clAktTriangSave;
					npIndP1 = ind_pn1;
					npIndP2 = ind_pn2;
					return 1;
				}
				else
				{
					// Otherwise a lower neighbour vertex becomes the new position. If no candidate
					// at all was found, execution falls through to return 0.
					if(ipNeu != npIndP1)
					{
						clKoordNeu.Set(m_clPunkte[ipNeu].Koordinaten);
						npIndP1 = ipNeu;
						npIndP2 = ipNeu;
						return 1;
					}
				}
			}
			else
			{
				// bA, bE and bU mark which edge of clAktTriang the position lies on, in either
				// index order, so that this edge is not tested as the exit.
				ip1 = clAktTriang.m_lIndPkt1;
				ip2 = clAktTriang.m_lIndPkt2;
				ip3 = clAktTriang.m_lIndPkt3;
				bA = npIndP1 == ip1 && npIndP2 == ip2 || npIndP1 == ip2 && npIndP2 == ip1;
				bE = npIndP1 == ip1 && npIndP2 == ip3 || npIndP1 == ip3 && npIndP2 == ip1;
				bU = npIndP1 == ip2 && npIndP2 == ip3 || npIndP1 == ip3 && npIndP2 == ip2;
				// A triangle that TriangIdentZ reports returns 0 at once.
				if(TriangIdentZ(clAktTriang))
				{
					return 0;
				}
				
				if(m_clPunkte.Einfallen(ip1, ip2, ip3, true, ref dd1, ref dd2, ref dZneu))
				{
					dd2 = 500 - dd2;
					if(dd2 >= 400)
						dd2 -= 400;
					// A zero dZneu from Einfallen also ends with 0.
					if(dZneu == 0)
						return 0;
					
					clKoordRichtung.X = clKoord.X + 100 * Math.Sin(dd2 / aldenorGeo.Rho);
					clKoordRichtung.Y = clKoord.Y + 100 * Math.Cos(dd2 / aldenorGeo.Rho);
					Line1.p1.Set(clKoord);
					Line1.p2.Set(clKoordRichtung);
					// Each remaining edge is tested in turn. A hit counts only when its bearing
					// from clKoord matches dd2 within 0.5, so an intersection behind the position
					// is rejected. The first edge that passes moves the point there and steps into
					// the neighbour across it.
					if(! bA)
					{
						Line2.p1.Set(m_clPunkte[ip1].Koordinaten);
						Line2.p2.Set(m_clPunkte[ip2].Koordinaten);
						if(CLgtcTG.intersect_ls_where(Line1, Line2, Schnitt, out nrc))
						{
							if(nrc == 0 || nrc == 6)
							{
								if(aldenorGeo.MinAbsDiffWinkel(aldenorGeo.Richtungswinkel(Schnitt.X - clKoord.X, Schnitt.Y - clKoord.Y), dd2) < 0.5)
								{
									clKoordNeu.X = Schnitt.X;
									clKoordNeu.Y = Schnitt.Y;
									InterpolPktHoehe(clKoordNeu, clAktTriang);
									clAktTriang = m_clPunkte.Dreieck2(clAktTriang, ip1, ip2);
									if(clAktTriang == null)
										clAktTriang = clAktTriangSave;
									npIndP1 = ip1;
									npIndP2 = ip2;
									return 1;
								}
							}
						}
					}
					if(! bE)
					{
						Line2.p1.Set(m_clPunkte[ip1].Koordinaten);
						Line2.p2.Set(m_clPunkte[ip3].Koordinaten);
						if(CLgtcTG.intersect_ls_where(Line1, Line2, Schnitt, out nrc))
						{
							if(nrc == 0 || nrc == 6)
							{
								if(aldenorGeo.MinAbsDiffWinkel(aldenorGeo.Richtungswinkel(Schnitt.X - clKoord.X, Schnitt.Y - clKoord.Y), dd2) < 0.5)
								{
									clKoordNeu.X = Schnitt.X;
									clKoordNeu.Y = Schnitt.Y;
									InterpolPktHoehe(clKoordNeu, clAktTriang);
									clAktTriang = m_clPunkte.Dreieck2(clAktTriang, ip1, ip3);
									if(clAktTriang == null)
										clAktTriang = clAktTriangSave;
									npIndP1 = ip1;
									npIndP2 = ip3;
									return 1;
								}
							}
						}
					}
					if(! bU)
					{
						Line2.p1.Set(m_clPunkte[ip2].Koordinaten);
						Line2.p2.Set(m_clPunkte[ip3].Koordinaten);
						if(CLgtcTG.intersect_ls_where(Line1, Line2, Schnitt, out nrc))
						{
							if(nrc == 0 || nrc == 6)
							{
								if(aldenorGeo.MinAbsDiffWinkel(aldenorGeo.Richtungswinkel(Schnitt.X - clKoord.X, Schnitt.Y - clKoord.Y), dd2) < 0.5)
								{
									clKoordNeu.X = Schnitt.X;
									clKoordNeu.Y = Schnitt.Y;
									InterpolPktHoehe(clKoordNeu, clAktTriang);
									clAktTriang = m_clPunkte.Dreieck2(clAktTriang, ip2, ip3);
									if(clAktTriang == null)
										clAktTriang = clAktTriangSave;
									npIndP1 = ip2;
									npIndP2 = ip3;
									return 1;
								}
							}
						}
					}
				}
				// No exit along the flow direction was found. If the position lies on an edge, it
				// moves to an endpoint below clKoord, checking the first listed endpoint first. It
				// returns 2 with both indices set to that vertex, so the next call takes the
				// vertex branch.
				if(bA)
				{
					if(m_clPunkte[ip1].Koordinaten.Z < clKoord.Z)
					{
						clKoordNeu.Set(m_clPunkte[ip1].Koordinaten);
						npIndP1 = ip1;
						npIndP2 = ip1;
						return 2;
					}
					if(m_clPunkte[ip2].Koordinaten.Z < clKoord.Z)
					{
						clKoordNeu.Set(m_clPunkte[ip2].Koordinaten);
						npIndP1 = ip2;
						npIndP2 = ip2;
						return 2;
					}
				}
				if(bE)
				{
					if(m_clPunkte[ip1].Koordinaten.Z < clKoord.Z)
					{
						clKoordNeu.Set(m_clPunkte[ip1].Koordinaten);
						npIndP1 = ip1;
						npIndP2 = ip1;
						return 2;
					}
					if(m_clPunkte[ip3].Koordinaten.Z < clKoord.Z)
					{
						clKoordNeu.Set(m_clPunkte[ip3].Koordinaten);
						npIndP1 = ip3;
						npIndP2 = ip3;
						return 2;
					}
				}
				if(bU)
				{
					if(m_clPunkte[ip2].Koordinaten.Z < clKoord.Z)
					{
						clKoordNeu.Set(m_clPunkte[ip2].Koordinaten);
						npIndP1 = ip2;
						npIndP2 = ip2;
						return 2;
					}
					if(m_clPunkte[ip3].Koordinaten.Z < clKoord.Z)
					{
						clKoordNeu.Set(m_clPunkte[ip3].Koordinaten);
						npIndP1 = ip3;
						npIndP2 = ip3;
						return 2;
					}
				}
			}
			// Reached when nothing lower is found, including an interior position whose exit tests
			// all fail.
			return 0;
		}
	}
}
