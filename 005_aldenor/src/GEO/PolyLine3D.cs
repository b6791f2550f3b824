/*
 * Stores a 3D polyline as a list of Point3D, plus a closed flag, an append tolerance, a colour
 * index and a layer name. Its methods remove repeated points, detect closure, compute signed area
 * and lengths, and densify or thin vertices. They also append points, lines and arcs, intersect
 * the polyline with lines and circles, and measure signed distances to points. Closure is held
 * only in the flag: CheckClosed and CheckClosed_2D delete trailing copies of the first point and
 * set the flag. Several getters and methods call them, so they can shorten the list. PolyLine3D_X
 * wraps a polyline with a width and a colour object, and PolyLineAttr applies the simpler area and
 * closure rules to attributed points.
 */
using System;
using System.Collections.Generic;

using aldenor.TG;

#nullable disable

namespace aldenor.GEO
{
	/// <summary>
	/// When the flag is set, the segment from the last point back to the first counts in lengths,
	/// densification, intersection ranges and distances, but that point is never stored twice.
	/// </summary>
	[Serializable]
	public class PolyLine3D : List<Point3D>
	{
		internal bool m_bClosed;
		/// <summary>
		/// Append skips a new point whose 2D distance to the current last point is below this
		/// value; at the default 0 no distance is below it, so every point is added.
		/// </summary>
		internal double m_dEpsGenau;
		/// <summary>
		/// Every constructor and Initialize set this index to 7 and the layer to "0".
		/// </summary>
		internal int m_nFarbe;
		internal string m_szLayer;

		public PolyLine3D()
		{
			this.m_bClosed = false;
			this.m_dEpsGenau = 0;
			this.m_nFarbe = 7;
			this.m_szLayer = "0";
		}
		public PolyLine3D(double dEps)
		{
			this.m_bClosed = false;
			this.m_dEpsGenau = dEps;
			this.m_nFarbe = 7;
			this.m_szLayer = "0";
		}
		/// <summary>
		/// A null source gives the same defaults as the parameterless constructor. Otherwise each
		/// point is added as a new Point3D, so rounding or moving points in the copy leaves the
		/// source's point objects untouched.
		/// </summary>
		public PolyLine3D(PolyLine3D clPolyline)
		{
			if (clPolyline == null)
			{
				this.m_bClosed = false;
				this.m_dEpsGenau = 0;
				this.m_nFarbe = 7;
				this.m_szLayer = "0";
				return;
			}
			this.m_bClosed = clPolyline.m_bClosed;
			this.m_dEpsGenau = clPolyline.m_dEpsGenau;
			this.m_nFarbe = clPolyline.m_nFarbe;
			this.m_szLayer = clPolyline.m_szLayer;

			for (int ii = 0; ii < clPolyline.Count; ii++)
				this.Add(new Point3D(clPolyline[ii]));
		}
		/// <summary>
		/// Resets the line to the parameterless-constructor state, including an append tolerance of
		/// 0.
		/// </summary>
		public void Initialize()
		{
			this.Clear();

			this.m_bClosed = false;
			this.m_dEpsGenau = 0.0;
			this.m_nFarbe = 7;
			this.m_szLayer = "0";
		}
		/// <summary>
		/// Setting the flag changes no points; the getter does not re-run CheckClosed.
		/// </summary>
		public bool Closed
		{
			get { return m_bClosed; }
			set { this.m_bClosed = value; }
		}
		/// <summary>
		/// Collapses runs of consecutive points that match by IDENT_3D; the index advances only
		/// when nothing was removed, so A,A,A,B becomes A,B. The last point is not compared with
		/// the first. With fewer than two points only the closed flag is cleared.
		/// </summary>
		public void ClearIdentPoints()
		{
			if (this.Count < 2) { this.m_bClosed = false; return; }

			int ii = 0;
			while (ii < this.Count - 1) {
				if (this[ii].IDENT_3D(this[ii + 1])) this.RemoveAt(ii + 1);
				else ii++;
			}
		}
		public void ClearIdentPoints_2D()
		{
			if (this.Count < 2) { this.m_bClosed = false; return; }

			int ii = 0;
			while (ii < this.Count - 1) {
				if (this[ii].IDENT_2D(this[ii + 1])) this.RemoveAt(ii + 1);
				else ii++;
			}
		}
		/// <summary>
		/// Same as the parameterless version, but compares points with the given dEpsilon.
		/// </summary>
		public void ClearIdentPoints_2D(double dEpsilon)
		{
			if (this.Count < 2) { this.m_bClosed = false; return; }

			int ii = 0;
			while (ii < this.Count - 1) {
				if (this[ii].IDENT_2D(this[ii + 1], dEpsilon)) this.RemoveAt(ii + 1);
				else ii++;
			}
		}
		public void RoundPoints(int nDecimals) { for (int ii = 0; ii < this.Count; ii++) this[ii].Round(nDecimals); }
		/// <summary>
		/// Shoelace sum of (xi - xj)(yi + yj)/2 over all edges, including the edge from last to
		/// first. Square (0,0),(1,0),(1,1),(0,1) gives terms 0,0,2,0, so 2*0.5 = 1; the same square
		/// in reverse order gives -1. The prior CheckClosed call may remove trailing points, and
		/// fewer than three points give 0.
		/// </summary>
		public double Area
		{
			get
			{
				double dSum = 0.0;

				this.CheckClosed();
				if (this.Count < 3)
					return dSum;

				int ii2;
				for (int ii = 0; ii < this.Count; ii++)
				{
					ii2 = (ii >= this.Count - 1) ? 0 : ii + 1;
					dSum += (this[ii].X - this[ii2].X) * (this[ii].Y + this[ii2].Y);
				}

				dSum *= 0.5;
				return dSum;
			}
		}
		/// <summary>
		/// Adds Kreuzprodukt of every consecutive point pair, including last to first, and projects
		/// the sum with Skalarprodukt onto the Normaleneinheitsvektor of the first three points.
		/// Unlike Area, the result is made non-negative by Math.Abs.
		/// </summary>
		public double Area3DPlane
		{
			get
			{
				Point3D vSum = new Point3D();
				double dSum = 0.0;
				int ii2;
				Point3D PktX;

				this.CheckClosed();
				if (this.Count < 3)
					return dSum;

				for (int ii = 0; ii < this.Count; ii++)
				{
					ii2 = (ii >= this.Count - 1) ? 0 : ii + 1;
					PktX = this[ii].Kreuzprodukt(this[ii2]);
					vSum.Add(PktX);
				}

				dSum = vSum.Skalarprodukt(Point3D.Normaleneinheitsvektor(this[0], this[1], this[2]));
				dSum *= 0.5;

				return (Math.Abs(dSum));
			}
		}
		/// <summary>
		/// On an empty list the range call gets nEnd = -1 and returns 0. The closing segment is
		/// added only for closed lines with at least three points.
		/// </summary>
		public double Length2D()
		{
			double d = Length2D(0, this.Count - 1);
			if (this.m_bClosed && (this.Count > 2))
				d += this[Count - 1].Distance2D(this[0]);
			return d;
		}
		/// <summary>
		/// Sums segments between vertex indices nStart and nEnd after clamping them to the list.
		/// For example, 1 and 3 sum segments 1-2 and 2-3. The closing segment is never included,
		/// and nStart &gt;= nEnd gives 0.
		/// </summary>
		public double Length2D(int nStart, int nEnd)
		{
			int ii;
			int ii0 = (nStart < 0) ? 0 : nStart;
			int ii1 = (nEnd > this.Count - 1) ? this.Count - 1 : nEnd;

			double dLength = 0.0;

			for(ii = ii0; ii < ii1; ii++)
				dLength += this[ii].Distance2D(this[ii + 1]);

			return dLength;
		}
		public double Length3D()
		{
			double d = Length3D(0, this.Count - 1);
			if (this.m_bClosed && (this.Count > 2))
				d += this[Count - 1].Distance3D(this[0]);
			return d;
		}
		public double Length3D(int nStart, int nEnd)
		{
			int ii;
			int ii0 = (nStart < 0) ? 0 : nStart;
			int ii1 = (nEnd > this.Count - 1) ? this.Count - 1 : nEnd;

			double dLength = 0.0;

			for (ii = ii0; ii < ii1; ii++)
				dLength += this[ii].Distance3D(this[ii + 1]);

			return dLength;
		}
		/// <summary>
		/// Removes consecutive duplicates first, then lets CheckClosed strip trailing copies of the
		/// first point and report the flag.
		/// </summary>
		public bool Check()
		{
			this.ClearIdentPoints();
			return this.CheckClosed();
		}
		public bool Check_2D()
		{
			this.ClearIdentPoints_2D();
			return this.CheckClosed_2D();
		}
		/// <summary>
		/// With three or more points, removes the last point while it matches the first by
		/// IDENT_3D. For example, A,B,C,A becomes A,B,C and is marked closed. If the ends differ
		/// the flag keeps its earlier value, and the Count &gt; 1 guard stops before removing the
		/// first point itself.
		/// </summary>
		public bool CheckClosed()
		{
			if (this.Count <= 2) {
				this.m_bClosed = false;
				return this.m_bClosed;
			}

			Point3D ptFirst = this[0];
			Point3D ptLast = this[this.Count - 1];

			while ((this.Count > 1) && (ptFirst.IDENT_3D(ptLast))) {
				this.RemoveAt(this.Count - 1);
				this.m_bClosed = true;

				ptLast = this[this.Count - 1];
			}
			return this.m_bClosed;
		}
		/// <summary>
		/// Same as CheckClosed, but matches the ends with IDENT_2D.
		/// </summary>
		public bool CheckClosed_2D()
		{
			if (this.Count <= 2) {
				this.m_bClosed = false;
				return this.m_bClosed;
			}

			Point3D ptFirst = this[0];
			Point3D ptLast = this[this.Count - 1];

			while ((this.Count > 1) && (ptFirst.IDENT_2D(ptLast))) {
				this.RemoveAt(this.Count - 1);
				this.m_bClosed = true;

				ptLast = this[this.Count - 1];
			}
			return this.m_bClosed;
		}
		/// <summary>
		/// Builds a new point from the per-axis minima, so the corner need not be a vertex. An
		/// empty list returns a default new Point3D.
		/// </summary>
		public Point3D MinBoundingPoint
		{
			get
			{
				Point3D ptMin = new Point3D();

				if (this.Count <= 0)
					return ptMin;

				ptMin.Set(this[0]);
				for (int ii = 1; ii < this.Count; ii++) {
					ptMin.X = Math.Min(ptMin.X, this[ii].X);
					ptMin.Y = Math.Min(ptMin.Y, this[ii].Y);
					ptMin.Z = Math.Min(ptMin.Z, this[ii].Z);
				}

				return ptMin;
			}
		}
		/// <summary>
		/// Per-axis maxima, built like MinBoundingPoint; an empty list returns a default new
		/// Point3D.
		/// </summary>
		public Point3D MaxBoundingPoint
		{
			get
			{
				Point3D ptMax = new Point3D();

				if (this.Count <= 0)
					return ptMax;

				ptMax.Set(this[0]);
				for (int ii = 1; ii < this.Count; ii++) {
					ptMax.X = Math.Max(ptMax.X, this[ii].X);
					ptMax.Y = Math.Max(ptMax.Y, this[ii].Y);
					ptMax.Z = Math.Max(ptMax.Z, this[ii].Z);
				}

				return ptMax;
			}
		}
		/// <summary>
		/// Reverses the point order in place; the closed flag is kept.
		/// </summary>
		public void Invers()
		{
			Reverse();
		}
		public void SetLayer(string szLayer)
		{
			this.m_szLayer = szLayer;
		}
		public void SetColor(int nColor)
		{
			this.m_nFarbe = nColor;
		}
		/// <summary>
		/// Stores a copy of Pkt, so the caller may reuse its object, as AppendKreisbogen does.
		/// Returns true whether the point was added or skipped by the tolerance.
		/// </summary>
		public bool Append(Point3D Pkt)
		{
			if (this.Count > 0) {
				double dist = Pkt.Distance2D(this[this.Count - 1]);
				if (dist < this.m_dEpsGenau)
					return true;
			}

			this.Add(new Point3D(Pkt));
			return true;
		}
		/// <summary>
		/// Each candidate is compared with the current last point, which may be one just taken from
		/// clPoly2, so near-duplicates inside clPoly2 collapse as well.
		/// </summary>
		public bool Append(PolyLine3D clPoly2)
		{
			for (int ii = 0; ii < clPoly2.Count; ii++) {
				if (this.Count > 0) {
					if (clPoly2[ii].Distance2D(this[this.Count - 1]) < this.m_dEpsGenau)
						continue;
				}

				this.Add(new Point3D(clPoly2[ii]));
			}

			return true;
		}
		public bool Append(LINE_2D Line)
		{
			if (!this.Append(Line.p1)) return false;
			if (!this.Append(Line.p2)) return false;
			return true;
		}
		/// <summary>
		/// Makes p1 the endpoint nearer to the current last point; on a tie the order is kept. Set
		/// overwrites the Point3D objects referenced by Line, so the caller sees the swap. p3 holds
		/// a copy so the old p1 survives the first Set.
		/// </summary>
		public void Align_forAppend(LINE_2D Line)
		{
			if (this.Count < 1) 
				return;

			if ( (Line.p1.Distance2D(this[this.Count - 1])) > (Line.p2.Distance2D(this[this.Count - 1])) ) {
				Point3D p3 = new Point3D(Line.p1);
				Line.p1.Set(Line.p2);
				Line.p2.Set(p3);
			}
		}
		/// <summary>
		/// Appends the nearer endpoint first without altering Line; on equal distances p2 goes
		/// first because the test is strict.
		/// </summary>
		public bool Append_CheckDist(LINE_2D Line)
		{
			if (this.Count < 1) {
				if (!this.Append(Line.p1)) return false;
				if (!this.Append(Line.p2)) return false;
			}
			else if ( (Line.p1.Distance2D(this [Count - 1])) < (Line.p2.Distance2D ( this [Count - 1] )) ) {
				if (!this.Append(Line.p1)) return false;
				if (!this.Append(Line.p2)) return false;
			}
			else {
				if (!this.Append(Line.p2)) return false;
				if (!this.Append(Line.p1)) return false;
			}
			return true;
		}
		/// <summary>
		/// X uses sin and Y uses cos, so angle 0 lies on +Y from MidPkt and growing angles turn
		/// toward +X. Subtracting 400 when dWkl1 &gt; dWkl2 wraps across one full turn: for
		/// example, 350 to 50 runs from -50 to 50. Intermediate points follow every dStepWkl, which
		/// must be positive for the loop to end. The exact dWkl2 point is always added last, and
		/// all points get MidPkt.Z.
		/// </summary>
		public bool AppendKreisbogen(Point3D MidPkt, double dRadius, double dWkl1, double dWkl2, double dStepWkl)
		{
			Point3D pWk = new Point3D();
			double dWkl = dWkl1;

			if (dWkl > dWkl2) dWkl -= 400.0;

			double dHelpWinkel;
			while (dWkl < dWkl2) {
				dHelpWinkel = dWkl / aldenorGeo.Rho;
				pWk.Z = MidPkt.Z;
				pWk.X = MidPkt.X + (dRadius * Math.Sin(dHelpWinkel));
				pWk.Y = MidPkt.Y + (dRadius * Math.Cos(dHelpWinkel));

				if (!this.Append(pWk))
					return false;

				dWkl += dStepWkl;
			}

			dHelpWinkel = dWkl2 / aldenorGeo.Rho;
			pWk.Z = MidPkt.Z;
			pWk.X = MidPkt.X + (dRadius * Math.Sin(dHelpWinkel));
			pWk.Y = MidPkt.Y + (dRadius * Math.Cos(dHelpWinkel));

			if (!this.Append(pWk))
				return false;

			return true;
		}
		/// <summary>
		/// Tests only the stored segments, not the closing one, using XY only. On each hit PktCut
		/// gets the segment's start Z. The first segment reporting nType 0 is returned; hits of
		/// another type may still leave their values in PktCut while the search continues.
		/// </summary>
		public int Intersect2D(LINE_2D Line, Point3D PktCut)
		{
			LINE_2D Line2 = new LINE_2D();
			int nType;

			for (int ii = 0; ii < this.Count - 1; ii++) {
				Line2.p1.X = this[ii].X;
				Line2.p1.Y = this[ii].Y;
				Line2.p2.X = this[ii + 1].X;
				Line2.p2.Y = this[ii + 1].Y;

				if( CLgtcTG.intersect_ls_where ( Line2, Line, PktCut, out nType )) {
					PktCut.Z = this[ii].Z;
					if (nType == 0)
						return ii;
				}
			}

			return -1;
		}
		/// <summary>
		/// Same search limited to segments between the clamped vertex indices nStart and nEnd.
		/// </summary>
		public long IntersectLineSeg2D(LINE_2D Line, int nStart, int nEnd, Point3D PktCut)
		{
			int nType;
			int ii;
			int ii0 = (nStart < 0) ? 0 : nStart;
			int ii1 = (nEnd > this.Count - 1) ? this.Count - 1 : nEnd;

			LINE_2D Line2 = new LINE_2D();

			for (ii = ii0; ii < ii1; ii++) {
				Line2.p1.X = this[ii].X;
				Line2.p1.Y = this[ii].Y;
				Line2.p2.X = this[ii + 1].X;
				Line2.p2.Y = this[ii + 1].Y;

				if ( CLgtcTG.intersect_ls_where ( Line2, Line, PktCut, out nType ) ) {
					PktCut.Z = this[ii].Z;
					if (nType == 0)
						return ii;
				}
			}

			return -1;
		}
		/// <summary>
		/// Like IntersectLineSeg2D, but on the first and last segment of the range a cut matching
		/// an endpoint of Line is skipped. The comparison is by IDENT_3D, after the cut's Z has
		/// been set from the segment.
		/// </summary>
		public int IntersectLineSeg2D_EX(LINE_2D Line, int nStart, int nEnd, Point3D PktCut)
		{
			int nType;
			int ii;
			int ii0 = (nStart < 0) ? 0 : nStart;
			int ii1 = (nEnd > this.Count - 1) ? this.Count - 1 : nEnd;

			LINE_2D Line2 = new LINE_2D();

			for (ii = ii0; ii < ii1; ii++) {
				Line2.p1.X = this[ii].X;
				Line2.p1.Y = this[ii].Y;
				Line2.p2.X = this[ii + 1].X;
				Line2.p2.Y = this[ii + 1].Y;

				if ( CLgtcTG.intersect_ls_where ( Line2 , Line , PktCut , out nType ) ) {
					PktCut.Z = this[ii].Z;
					if (nType == 0) {
						if (ii == ii0 && (PktCut.IDENT_3D(Line.p1) || PktCut.IDENT_3D(Line.p2)))
							continue;

						if (ii == ii1 - 1 && (PktCut.IDENT_3D(Line.p1) || PktCut.IDENT_3D(Line.p2)))
							continue;

						return ii;
					}
				}
			}

			return -1;
		}
		/// <summary>
		/// Requires 0 &lt;= lIndexSeg &lt; Count - 1. Returns lIndexSeg for an nType 0 hit on that
		/// segment, otherwise -1.
		/// </summary>
		public int IntersectLineSeg2D(LINE_2D Line, int lIndexSeg, Point3D PktCut)
		{
			int nType;
			LINE_2D Line2 = new LINE_2D();

			for (int ii = 0; ii < this.Count - 1; ii++) {
				// Every pass tests the same segment lIndexSeg, and the returned index and Z come
				// from that segment.
				Line2.p1.X = this[lIndexSeg].X;
				Line2.p1.Y = this[lIndexSeg].Y;
				Line2.p2.X = this[lIndexSeg + 1].X;
				Line2.p2.Y = this[lIndexSeg + 1].Y;

				if ( CLgtcTG.intersect_ls_where ( Line2 , Line , PktCut , out nType ) ) {
					PktCut.Z = this[lIndexSeg].Z;
					if (nType == 0)
						return lIndexSeg;
				}
			}

			return -1;
		}
		/// <summary>
		/// Only pt1 of the circle-segment result is used. It is accepted when its distance from the
		/// segment start, divided by the segment length, lies strictly between dEps and 1 - dEps.
		/// With dEps 0.01 and length 10, pt1 must be between 0.1 and 9.9 from the start. A
		/// zero-length segment gives -1.
		/// </summary>
		public int IntersectCircleLineSeg(CIRCLE_2D pKreis, int lIndexSeg, Point3D PktCut, double dEps)
		{
			int nType;
			Point3D pt1 = new Point3D();
			Point3D pt2 = new Point3D();
			double d = 1.0 - dEps;

			if ( CLgtcTG.intcircleln_ls ( pKreis , this [ lIndexSeg ], this [ lIndexSeg + 1 ], pt1 , pt2 , out nType ) ) {
				if (nType > 0) {
					double d2 = this[lIndexSeg].Distance2D(pt1);
					double d3 = this[lIndexSeg].Distance2D(this[lIndexSeg + 1]);
					if (d3 == 0) return -1;

					double d4 = d2 / d3;

					if ((d4 > dEps) && (d4 < d)) {
						pt1.Z = this[lIndexSeg].Z;
						PktCut.Set(pt1);
						return lIndexSeg;
					}
				}
			}

			return -1;
		}
		/// <summary>
		/// Scans the stored segments in order with the same end-margin rule and returns the first
		/// accepted one. A zero-length segment ends the whole search with -1 at once.
		/// </summary>
		public int IntersectCircle(CIRCLE_2D pKreis, Point3D PktCut, double dEps)
		{
			int nType;
			Point3D pt1 = new Point3D();
			Point3D pt2 = new Point3D();
			double d = 1.0 - dEps;

			for (int ii = 0; ii < this.Count - 1; ii++) {
				if ( CLgtcTG.intcircleln_ls ( pKreis , this [ ii ], this [ ii + 1 ], pt1 , pt2 , out nType ) )

					if (nType > 0) {
						double d2 = this[ii].Distance2D(pt1);
						double d3 = this[ii].Distance2D(this[ii + 1]);
						if (d3 == 0) return -1;

						double d4 = d2 / d3;

						if ((d4 > dEps) && (d4 < d)) {
							pt1.Z = this[ii].Z;
							PktCut.Set(pt1);
							return ii;
						}
					}
			}

			return -1;
		}
		/// <summary>
		/// Returns copies of the points, with the first repeated at the end when bClose is set:
		/// three points give nAnzPkt 4. nAnzPkt is set even for an empty list, where null is
		/// returned.
		/// </summary>
		public Point3D[] CreatePktVector(out int nAnzPkt, bool bClose)
		{
			Point3D[] pt = null;

			nAnzPkt = this.Count + (bClose ? 1 : 0);
			if (this.Count == 0) return pt;

			pt = new Point3D[nAnzPkt];
			if (pt == null) return pt;

			for (int ii = 0; ii < this.Count; ii++)
				pt[ii] = new Point3D(this[ii]);

			if (bClose) pt[nAnzPkt - 1] = new Point3D(this[0]);

			return pt;
		}
		/// <summary>
		/// Inserts points so no 3D segment exceeds dMaxStep, including the closing segment for
		/// closed lines; dMaxStep must be positive. For length 10 and step 3, plain mode inserts at
		/// 3, 6 and 9, leaving a piece of 1. Equidistant mode inserts at 2.5, 5 and 7.5. An exact
		/// multiple, length 9, inserts only at 3 and 6.
		/// </summary>
		public void PunktVerdichtung(double dMaxStep, bool bAequidistant)
		{
			int ii = 0;
			int iii;
			int jj;
			double dx;
			double dy;
			double dz;
			double dLaenge;
			double dDistStep;

			// The bound reads Count on every pass, so it follows the growing list. Advancing by
			// iii + 1 skips the points just inserted.
			while (ii < (m_bClosed ? this.Count : this.Count - 1)) {
				jj = ((ii != this.Count - 1) ? ii + 1 : 0);
				dx = this[jj].X - this[ii].X;
				dy = this[jj].Y - this[ii].Y;
				dz = this[jj].Z - this[ii].Z;
				dLaenge = Math.Sqrt((dx * dx) + (dy * dy) + (dz * dz));

				if (dLaenge <= dMaxStep) { ii++; continue; }

				dDistStep = dMaxStep;
				iii = (int)(dLaenge / dMaxStep);
				if ((dMaxStep * iii) == dLaenge)
					iii--;

				if (bAequidistant) {
					iii++;
					dDistStep = dLaenge / iii;
					iii--;
				}

				dx /= dLaenge;
				dy /= dLaenge;
				dz /= dLaenge;

				for (int i = 1; i <= iii; i++) {
					Point3D Pkt = new Point3D();
					Pkt.X = this[ii].X + dx * dDistStep * i;
					Pkt.Y = this[ii].Y + dy * dDistStep * i;
					Pkt.Z = this[ii].Z + dz * dDistStep * i;

					this.Insert(ii + i, Pkt);
				}

				ii += iii + 1;
			}
		}
		/// <summary>
		/// After a removal ii is decremented, so the next point is again measured against the same
		/// kept point. Points 0.4 apart with radius 1 keep 0, drop 0.4 and 0.8, then keep 1.2. A
		/// closed line also drops its last point when it lies within the radius of the first.
		/// </summary>
		public void PunkteGeneralisieren(double dRadius)
		{
			CheckClosed();
			for (int ii = 0; ii < this.Count - 1; ii++)
				if (this[ii].Distance3D(this[ii + 1]) <= dRadius) {
					this.RemoveAt(ii + 1);
					ii--;
				}

			if (this.m_bClosed && (this[0].Distance3D(this[Count - 1]) <= dRadius))
				this.RemoveAt(Count - 1);
		}
		/// <summary>
		/// Each pass scores every inner vertex, or every vertex on a closed line with wrapped
		/// neighbours, by |200 - Brechungswinkel|. Only the single vertex with the smallest score
		/// below dMaxWkl is removed, and passes repeat until none qualifies. The flattest bend
		/// therefore goes first, and scores are recomputed after each removal.
		/// </summary>
		public void PunkteAusduennen_2D(double dMaxWkl)
		{
			bool bNextLoop = false;
			double dWkl;

			this.CheckClosed_2D();

			do {
				bNextLoop = false;

				double dOldBetrag = 500.0;
				int nRemoveIndex = -1;
				int nEnd = m_bClosed ? Count : Count - 2;
				int ii;
				int iii;
				for (int i = 0; i < nEnd; i++) {
					ii = (m_bClosed && i == nEnd - 1) ? 0 : i + 1;
					iii = (m_bClosed && ii == nEnd - 1) ? 0 : ii + 1;

					dWkl = aldenorGeo.Brechungswinkel(this[i], this[ii], this[iii]);

					dWkl = Math.Abs(200.0 - dWkl);
					if ((dWkl < dMaxWkl) && (dWkl < dOldBetrag)) {
						nRemoveIndex = ii;
						dOldBetrag = dWkl;
					}
				}

				if (nRemoveIndex >= 0) {
					this.RemoveAt(nRemoveIndex);
					bNextLoop = true;
				}
			} while (bNextLoop);
		}
		/// <summary>
		/// Unlike the 2D variant, every vertex found by PunktOnLine within dTolerance is removed
		/// during the scan. Whole passes repeat while anything was removed, so neighbours shifted
		/// into place are tested in the next pass.
		/// </summary>
		public void PunkteAusduennen_3D(double dTolerance)
		{
			bool bNextLoop = false;
			this.CheckClosed();

			do {
				int nEnd = m_bClosed ? Count : Count - 2;
				bNextLoop = false;

				for (int i = 0; i < nEnd; i++) {
					int ii = (m_bClosed && i == nEnd - 1) ? 0 : i + 1;
					int iii = (m_bClosed && ii == nEnd - 1) ? 0 : ii + 1;

					if (this[ii].PunktOnLine(this[i], this[iii], dTolerance)) {
						this.RemoveAt(ii);
						bNextLoop = true;
						// After a removal, nEnd is recomputed so the loop never indexes past the
						// shortened list. For closed lines it becomes the new Count.
						nEnd = m_bClosed ? Count : Count - 2;
					}
				}
			} while (bNextLoop);
		}
		/// <summary>
		/// Runs Check first, then visits every segment, including the closing one for closed lines.
		/// A segment whose end Z values lie strictly on opposite sides of dNiveau gets a linearly
		/// interpolated point: Z 0 to 10 with dNiveau 4 gives t = 0.4. Ends exactly at dNiveau add
		/// nothing, and the method returns true.
		/// </summary>
		public bool InsertPointsOfNiveau(double dNiveau)
		{
			this.Check();

			double dx;
			double dy;
			double dz;
			double dPunktZ;
			int nPos;
			Point3D Pkt;

			int i2 = Closed ? this.Count - 1 : this.Count - 2;

			for (int i = 0; i <= i2; i++) {
				nPos = (Closed && i == i2) ? 0 : i + 1;

				if ( (this[nPos].Z < dNiveau && this[i].Z > dNiveau) || 
					 (this[nPos].Z > dNiveau && this[i].Z < dNiveau) ) {
					dx = this[nPos].X - this[i].X;
					dy = this[nPos].Y - this[i].Y;
					dz = this[nPos].Z - this[i].Z;
					dPunktZ = (dNiveau - this[i].Z) / dz;

					Pkt = new Point3D();

					Pkt.X = this[i].X + (dx * dPunktZ);
					Pkt.Y = this[i].Y + (dy * dPunktZ);
					Pkt.Z = dNiveau;

					// ++i moves onto the new point, whose Z equals dNiveau, so the next segment
					// tested cannot cross again. i2 grows to keep the closing segment as the last
					// one visited.
					this.Insert(++i, Pkt);
					i2++;
				}
			}

			return true;
		}
		/// <summary>
		/// Visits each vertex i1 with neighbours i and i2, wrapped by modulo; open lines visit only
		/// inner vertices. If Brechungswinkel is at most 200, the neighbours are swapped and
		/// bRightOfLine becomes false. The index of the first vertex whose WinkelInIntervall test
		/// for clAktPunkt is positive is returned, else -1. bRightOfLine then holds the value from
		/// the last vertex tested.
		/// </summary>
		public int PunktImTotenWinkel(Point3D clAktPunkt, out bool bRightOfLine)
		{
			int nRetValIndex = -1;
			Point3D pt1 = null;
			Point3D pt2 = null;
			Point3D pt3 = null;

			bRightOfLine = true;

			int nCount = Closed ? Count : Count - 2;

			double dWinkel = 0.0;
			double dOffsetWinkel = 0.0;

			for (int i = 0; i < nCount; i++) {
				int i1 = (i + 1) % Count;
				int i2 = (i + 2) % Count;

				pt1 = this[i];
				pt2 = this[i1];
				pt3 = this[i2];

				dWinkel = aldenorGeo.Brechungswinkel(pt1, pt2, pt3);

				bRightOfLine = true;
				if (dWinkel <= 200.0) {
					pt3 = this[i];
					pt2 = this[i1];
					pt1 = this[i2];

					dWinkel = aldenorGeo.Brechungswinkel(pt1, pt2, pt3);
					bRightOfLine = false;
				}

				dOffsetWinkel = dWinkel - 100.0;
				dWinkel = 100.0;

				if (aldenorGeo.WinkelInIntervall(aldenorGeo.Brechungswinkel(pt1, pt2, clAktPunkt), dWinkel, dOffsetWinkel) > 0) {
					nRetValIndex = i1;
					break;
				}
			}

			return nRetValIndex;
		}
		/// <summary>
		/// Returns a copy of the matched vertex, or null when none matches.
		/// </summary>
		public Point3D PunktImTotenWinkel(Point3D clAktPunkt)
		{
			Point3D Pt = null;
			bool bRight;
			int nIndex = PunktImTotenWinkel(clAktPunkt, out bRight);
			if (nIndex >= 0)
				Pt = new Point3D(this [ nIndex ]);

			return Pt;
		}
		/// <summary>
		/// Keeps the smallest distance from Punkt to a foot point from LotPntLine2D, called with
		/// true, over every segment. A null foot skips its segment. The winning foot is copied into
		/// clLotPkt2D, which is created if null, and its segment index is reported. Without any
		/// foot the result is double.MaxValue, with the origin and index -1.
		/// </summary>
		public double Distance2D(Point3D Punkt, ref Point3D clLotPkt2D, out int nIndexAchsSegment)
		{
			Point3D clPkt1 = null;
			Point3D clPkt2 = null;
			Point3D clLotPkt = null;
			int nEnde = m_bClosed ? Count : Count - 1;
			bool bRetValOk = false;
			double dDistanceMin = double.MaxValue;

			double dDist = double.MaxValue;

			if (clLotPkt2D == null) clLotPkt2D = new Point3D();
			nIndexAchsSegment = -1;

			for (int i = 0; i < nEnde; i++) {
				clPkt1 = this[i];
				clPkt2 = this[i == Count - 1 ? 0 : i + 1];
				clLotPkt = aldenorGeo.LotPntLine2D(Punkt, clPkt1, clPkt2, true);
				if (clLotPkt != null) {
					double dDistOld = Punkt.Distance2D(clLotPkt);
					if (Math.Abs(dDistOld) < dDistanceMin) {
						double d1, d2, d3;

						d1 = aldenorGeo.Richtungswinkel(clPkt1, clPkt2);
						d2 = aldenorGeo.Richtungswinkel(clLotPkt, Punkt);
						// The perpendicular's bearing is compared with the segment bearing plus
						// 100 gon, which points to the right. A difference beyond 10 gon counts as
						// left and makes the distance negative. The difference is taken across the
						// 0/400 wrap.
						d3 = d1 + 100.0;
						while (d3 > 400.0) d3 -= 400.0;

						// Worked case: a segment bearing 50 gives d3 = 150. A foot-to-point
						// bearing of 148 stays positive, and one of 350 differs by 200 and turns
						// negative. With d3 = 5 and d2 = 395 the difference is 390, so the point
						// stays positive across the wrap.
						if (Math.Abs(d2 - d3) > 10.0 && Math.Abs(d2 - d3) < 390.0)
							dDistOld = -dDistOld;

						clLotPkt2D.Set(clLotPkt);
						dDistanceMin = Math.Abs(dDistOld);
						dDist = dDistOld;
						nIndexAchsSegment = i;
						bRetValOk = true;
					}
				}
			}

			if (bRetValOk) return dDist;

			clLotPkt2D.Set(0.0, 0.0, 0.0);
			nIndexAchsSegment = -1;
			return double.MaxValue;
		}
		/// <summary>
		/// Works like Distance2D, but the first and last segments of an open line are passed as not
		/// bounded. It also reports whether the chosen foot lay on the polyline and may replace the
		/// result with a vertex found by PunktImTotenWinkel.
		/// </summary>
		public double Distance2D_EX(Point3D clAktPunkt, ref Point3D clLotPkt2D, out int nIndexAchsSegment, out bool bIsOnPolyLine)
		{
			Point3D clPkt1 = null;
			Point3D clPkt2 = null;
			Point3D clLotPkt = null;
			int nEnde = m_bClosed ? Count : Count - 1;
			bool bRetValOk = false;
			double dDistanceMin = double.MaxValue;

			double dDist = double.MaxValue;

			bool bIsLineSegment;
			bool bLotPktOnPolyline;
			bIsOnPolyLine = true;

			if (clLotPkt2D == null) clLotPkt2D = new Point3D();
			nIndexAchsSegment = -1;

			for (int i = 0; i < nEnde; i++) {
				clPkt1 = this[i];
				clPkt2 = this[i == Count - 1 ? 0 : i + 1];

				// Closed lines bound every segment; open lines leave segment 0 and segment Count -
				// 2 unbounded.
				bIsLineSegment = m_bClosed ? true : (i != 0 && i != Count - 2) ? true : false;
				clLotPkt = aldenorGeo.LotPntLine2D(clAktPunkt, clPkt1, clPkt2, bIsLineSegment, out bLotPktOnPolyline);
				if (clLotPkt != null) {
					// An unbounded end segment accepts an off-polyline foot only beyond its outer
					// end. On segment 0 a foot nearer the inner vertex is skipped, and on the last
					// segment a foot nearer the inner vertex is skipped. With two points no such
					// filtering applies.
					if (!(bIsLineSegment) && !bLotPktOnPolyline)
						if (Count > 2) {
							if (i == 0) {
								if (clLotPkt.Distance2D(clPkt1) > clLotPkt.Distance2D(clPkt2))
									continue;
							}
							else {
								if (clLotPkt.Distance2D(clPkt1) < clLotPkt.Distance2D(clPkt2))
									continue;
							}
						}

					double dDistOld = clAktPunkt.Distance2D(clLotPkt);
					if (Math.Abs(dDistOld) < dDistanceMin) {
						double d1, d2, d3;

						d1 = aldenorGeo.Richtungswinkel(clPkt1, clPkt2);
						d2 = aldenorGeo.Richtungswinkel(clLotPkt, clAktPunkt);
						d3 = d1 + 100.0;
						while (d3 > 400.0) d3 -= 400.0;

						if (Math.Abs(d2 - d3) > 10.0 && Math.Abs(d2 - d3) < 390.0)
							dDistOld = -dDistOld;

						clLotPkt2D.Set(clLotPkt);
						dDistanceMin = Math.Abs(dDistOld);
						dDist = dDistOld;
						nIndexAchsSegment = i;
						bIsOnPolyLine = bLotPktOnPolyline;
						bRetValOk = true;
					}
				}
			}

			bool bRight;
			int nPunktImTotenWinkel = PunktImTotenWinkel(clAktPunkt, out bRight);
			if (nPunktImTotenWinkel >= 0) {
				double dDistanceAchs = clAktPunkt.Distance2D(this[nPunktImTotenWinkel]);

				// The matched vertex replaces the foot when no foot was found or when the vertex
				// is nearer. Its distance is negative when PunktImTotenWinkel reported left.
				if ((!bRetValOk)
					||
					(bRetValOk && (dDistanceAchs < dDistanceMin))) {
					clLotPkt2D.Set(this[nPunktImTotenWinkel]);
					bRetValOk = true;
					nIndexAchsSegment = nPunktImTotenWinkel;

					dDist = clAktPunkt.Distance2D(this[nPunktImTotenWinkel]);
					if(!bRight)
						dDist = -dDist;
				}
			}

			if (bRetValOk) return dDist;

			clLotPkt2D.Set(0.0, 0.0, 0.0);
			nIndexAchsSegment = -1;
			return double.MaxValue;
		}
		/// <summary>
		/// Discards the foot point and segment index and returns only the signed distance.
		/// </summary>
		public double Distance2D(Point3D Punkt)
		{
			int nIndexMitte = -1;
			Point3D clMittelPkt = new Point3D();
			return this.Distance2D(Punkt, ref clMittelPkt, out nIndexMitte);
		}
		public double Distance2D_EX(Point3D Punkt)
		{
			int nIndexMitte = -1;
			bool bIsOnPolyline = true;
			Point3D clMittelPkt = new Point3D();
			return this.Distance2D_EX(Punkt, ref clMittelPkt, out nIndexMitte, out bIsOnPolyline);
		}
	};

	/// <summary>
	/// Pairs a PolyLine3D with a width and a colour object. Closed, EpsGenau, Farbe and Layer read
	/// and write the wrapped polyline's fields directly. The Polyline3D setter stores the given
	/// reference, so those properties then act on that instance.
	/// </summary>
	public class PolyLine3D_X
	{
		private PolyLine3D m_clPolyLine;
		private double m_dWidth;
		private aldenorTools.CL_aldenorColor m_clColor;
		
		public PolyLine3D_X() 
		{ 
			this.m_clPolyLine = new PolyLine3D();
			this.m_dWidth = 0.0;
			this.m_clColor = new aldenorTools.CL_aldenorColor();
		}

		/// <summary>
		/// Copies the argument through the PolyLine3D copy constructor, so the wrapper shares no
		/// point objects with it; null yields an empty polyline with defaults.
		/// </summary>
		public PolyLine3D_X(PolyLine3D clPolyLine)
		{
			this.m_clPolyLine = new PolyLine3D(clPolyLine);
			this.m_dWidth = 0.0;
			this.m_clColor = new aldenorTools.CL_aldenorColor();
		}

		public PolyLine3D Polyline3D
		{
			get { return this.m_clPolyLine; }
			set { this.m_clPolyLine = value; }
		}

		public bool Closed
		{
			get { return this.m_clPolyLine.m_bClosed; }
			set { this.m_clPolyLine.m_bClosed = value; }
		}

		public double EpsGenau
		{
			get { return this.m_clPolyLine.m_dEpsGenau; }
			set { this.m_clPolyLine.m_dEpsGenau = value; }
		}

		/// <summary>
		/// Farbe is the polyline's integer index and aldenorColor is a separate object; setting one
		/// does not update the other.
		/// </summary>
		public int Farbe
		{
			get { return this.m_clPolyLine.m_nFarbe; }
			set { this.m_clPolyLine.m_nFarbe = value; }
		}

		public aldenorTools.CL_aldenorColor aldenorColor
		{
			get { return this.m_clColor; }
			set { this.m_clColor = value; }
		}

		public string Layer
		{
			get { return this.m_clPolyLine.m_szLayer; }
			set { this.m_clPolyLine.m_szLayer = value; }
		}

		public double Width
		{
			get { return this.m_dWidth; }
			set { this.m_dWidth = value; }
		}
	}

    /// <summary>
    /// Takes geometry from each entry's m_clPoint and keeps only a closed flag, without tolerance,
    /// colour or layer.
    /// </summary>
    public class PolyLineAttr : List<aldenorPointAttr>
    {
        internal bool m_bClosed;

        public PolyLineAttr()
        {
            this.m_bClosed = false;
        }

        public void Initialize()
        {
            this.Clear();

            this.m_bClosed = false;
        }

        public bool Closed
        {
            get { return m_bClosed; }
            set { this.m_bClosed = value; }
        }

        /// <summary>
        /// Same shoelace sum as PolyLine3D.Area, over m_clPoint. The prior CheckClosed may remove
        /// the last entry.
        /// </summary>
        public double Area
        {
            get
            {
                double dSum = 0.0;

                this.CheckClosed();
                if (this.Count < 3)
                    return dSum;

                int ii2;
                for (int ii = 0; ii < this.Count; ii++)
                {
                    ii2 = (ii >= this.Count - 1) ? 0 : ii + 1;
                    dSum += (this[ii].m_clPoint.X - this[ii2].m_clPoint.X) * (this[ii].m_clPoint.Y + this[ii2].m_clPoint.Y);
                }

                dSum *= 0.5;
                return dSum;
            }
        }

        /// <summary>
        /// Unlike PolyLine3D.CheckClosed, this version compares X and Y exactly and ignores Z. It
        /// removes at most one trailing entry and already acts at two entries: two equal points
        /// become one closed point. If the ends differ, the flag keeps its earlier value.
        /// </summary>
        public bool CheckClosed()
        {
            if (this.Count < 2)
            {
                this.m_bClosed = false;
                return this.m_bClosed;
            }

            Point3D ptFirst = this[0].m_clPoint;
            Point3D ptLast = this[this.Count - 1].m_clPoint;

            if ((ptFirst.X == ptLast.X) && (ptFirst.Y == ptLast.Y))
            {
                this.RemoveAt(this.Count - 1);
                this.m_bClosed = true;
            }
            return this.m_bClosed;
        }
        /// <summary>
        /// Reverses the entry order in place; the closed flag is kept.
        /// </summary>
        public void Invers()
        {
            this.Reverse();
        }
    }
}
