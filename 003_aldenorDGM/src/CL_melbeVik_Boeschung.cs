/*
 * Builds slope and berm outlines from a 3D polyline by casting rays sideways from its vertices and
 * collecting the ray end points into new polylines. Each ray runs perpendicular to a neighbouring
 * segment or along the corner bisector, and always to the left of the working direction.
 * Create_BoeschungFromPoly ends each ray where it meets the terrain model CL_melbeVik.
 * Create_BoeschungToHorizont ends it where a slope of angle m_dWinkel reaches the height
 * m_dNiveau. Create_Berme offsets points lying on m_dNiveau horizontally by m_dBreite. Each
 * routine first optionally clones the polyline, reverses it when m_bDoLinksVomPolygon is false and
 * optionally densifies it, and afterwards prunes ray lines that cross each other.
 */
using System;
using System.Collections.Generic;
using aldenor.GEO;
using aldenor.TG;

namespace aldenor.DGM;

public class CL_melbeVik_Boeschung {
    /// <summary>
    /// Returns clNewPoly with one terrain point per successful ray, and clPktKante with one Line3D
    /// per ray from the vertex to that point. A ray that misses the terrain adds a degenerate
    /// bUndef line but no point, so the two lists are not index-aligned. The method returns false
    /// only when EbenenParameterBerechnen fails, and then both outputs stay empty.
    /// </summary>
    public static bool Create_BoeschungFromPoly(CL_melbeVik clDgm, PolyLine3D _clPoly, CL_melbeVik_BoeschParameter clParamBoeschung, ref PolyLine3D clNewPoly, out List<Line3D> clPktKante) {
        bool bRet;
        Point3D sPunkt = new Point3D();
        Point3D ePunkt = new Point3D();
        Point3D pS = new Point3D();
        double wNeu;
        int i, i1, i2, i3, i4, i5, am;
        double wi;
        double wl         = 0;
        double wnull      = 0;
        double wKrechts, hDGM, deltaH;
        bool bBack        = false;
        bool bInter       = false;
        bool bLoop        = false;
        Point3D P_defined = new Point3D();
        // Without m_bUseCloneOfPolygon the caller's polyline itself is reversed, densified and
        // possibly thinned below. With it, a copy takes these changes instead.
        PolyLine3D clPoly = clParamBoeschung.m_bUseCloneOfPolygon ? new PolyLine3D(_clPoly) : _clPoly;
        clNewPoly       = new PolyLine3D();
        clPktKante      = new List<Line3D>();
        double dAnzDGM2 = clDgm.Z_max; // Max Höhe im Dgm

        if (!clDgm.EbenenParameterBerechnen()) {
            return false;
        }

        // Angles are kept in the unit of aldenorGeo.Rho; the full-circle constant 400 below shows
        // gon, so a right angle is 100 and a straight line 200.
        wi = clParamBoeschung.m_dWinkel / aldenorGeo.Rho;

        // Rays point 100 gon counterclockwise from the segment direction, which is to the left
        // given X = sin and Y = cos below. Reversing the polyline therefore puts them on the
        // original right side, and the orientation is restored at the end.
        if (!clParamBoeschung.m_bDoLinksVomPolygon) {
            clPoly.Invers();
        }

        // Only a positive m_dStep calls PunktVerdichtung; zero or a negative value leaves the
        // vertices as given.
        if (clParamBoeschung.m_dStep > 0) {
            clPoly.PunktVerdichtung(clParamBoeschung.m_dStep, true);
        }

        // Ray length is five times the diagonal of the model's R, H and Z ranges. For example,
        // ranges of 300, 400 and 0 give a diagonal of 500 and rays of 2500, so a ray from a vertex
        // within those ranges runs past the model's edge.
        double dAnzDGMX = clDgm.R_max - clDgm.R_min;
        hDGM            = clDgm.H_max - clDgm.H_min;
        deltaH          = clDgm.Z_max - clDgm.Z_min;
        double dAnzDGMY = Math.Sqrt(dAnzDGMX * dAnzDGMX +
                                    hDGM * hDGM +
                                    deltaH * deltaH) *
                          5.0;
        // i3..i4 is a half-open range of ray kinds: 0 is perpendicular to the incoming segment, 1
        // follows the corner bisector, and 2 is perpendicular to the outgoing segment. The default
        // 0..3 fans all three rays around the vertex. The ends of an open polyline lack a
        // neighbour, so the first vertex gets only kind 2 and the last gets only kind 0.
        for (i1 = 0; i1 < clPoly.Count; i1++) {
            i3 = 0;
            i4 = 3;
            if (i1 == 0 && !clPoly.Closed) {
                i3 = 2;
            }

            if (i1 == clPoly.Count - 1 && !clPoly.Closed) {
                i4 = 1;
            }

            // Only vertices with both neighbours get their corner classified: interior vertices,
            // or every vertex of a closed polyline, where the indices wrap around.
            if (i1 == 0 && clPoly.Closed ||
                i1 == clPoly.Count - 1 && clPoly.Closed ||
                i1 > 0 && i1 < clPoly.Count - 1) {
                i = i1 == 0 ? clPoly.Count - 1 : i1 - 1;

                i2 = i1 == clPoly.Count - 1 ? 0 : i1 + 1;

                wl   = clPoly[i].Richtungswinkel(clPoly[i1]);
                wNeu = clPoly[i1].Richtungswinkel(clPoly[i2]);

                // When the incoming and outgoing directions are equal, a single perpendicular ray
                // (kind 0) suffices.
                if (CLgtcTG.PARMZERO(wl - wNeu)) {
                    i3 = 0;
                    i4 = 1;
                }

                // wnull is 200 for a straight run, above 200 when the path turns clockwise and
                // below 200 when it turns counterclockwise. For example, wl 50 and wNeu 30 give
                // 180. A counterclockwise turn puts the ray side inside the corner, where
                // perpendicular rays would cross, so only the bisector is cast and bInter marks
                // that earlier edges must be pruned against it.
                wnull = wNeu - wl + 200.0;

                if (wnull < 0.0) {
                    wnull += 400.0;
                }

                if (wnull >= 400.0) {
                    wnull -= 400.0;
                }

                if (CLgtcTG.PARMLT(wnull, 200.0)) {
                    i3     = 1;
                    i4     = 2;
                    bInter = true;
                    // bBack records that the first corner producing rays is an inner one. Edges at
                    // the end of the list that cross it are therefore pruned after the loop.
                    if (clPktKante.Count == 0) {
                        bBack = true;
                    }
                }
            }

            for (i5 = i3; i5 < i4; i5++) {
                // Rays of kinds 0 and 2 keep the full slope wi.
                wKrechts = wi;
                switch (i5) {
                case 0:
                    // The direction of the incoming segment minus 100 gives its left-hand normal.
                    i = i1 == 0 ? clPoly.Count - 1 : i1 - 1;
                    wnull = clPoly[i].Richtungswinkel(clPoly[i1]);
                    wnull -= 100.0;
                    if (wnull < 0.0) {
                        wnull += 400.0;
                    }

                    break;
                case 1:
                    // wl is the backward direction and wNeu the forward one, lifted by 400 so that
                    // wNeu >= wl. Their mean lies halfway clockwise from back to forward. For a
                    // line heading north, back is 200 and forward is 0, lifted to 400, so the mean
                    // is 300 (west, the left side) and the half angle is 100 gon.
                    i = i1 == 0 ? clPoly.Count - 1 : i1 - 1;

                    i2 = i1 == clPoly.Count - 1 ? 0 : i1 + 1;
                    wl   = clPoly[i1].Richtungswinkel(clPoly[i]);
                    wNeu = clPoly[i1].Richtungswinkel(clPoly[i2]);

                    if (wNeu < wl) {
                        wNeu += 400.0;
                    }

                    wnull     = (wl + wNeu) * 0.5;
                    wKrechts  = wnull - wl;
                    wKrechts  = wKrechts / aldenorGeo.Rho;
                    // The slope along the bisector is atan(tan(wi)·sin(half angle)). A straight
                    // line keeps wi, while a half angle of 50 gon scales tan(wi) by 0.707, which
                    // matches a surface sloping at wi perpendicular to the adjacent edge.
                    wKrechts  = Math.Atan(Math.Tan(wi) * Math.Sin(wKrechts));
                    break;
                case 2:
                    i2 = i1 == clPoly.Count - 1 ? 0 : i1 + 1;
                    wnull = clPoly[i1].Richtungswinkel(clPoly[i2]);
                    wnull -= 100.0;
                    if (wnull < 0.0) {
                        wnull += 400.0;
                    }

                    break;
                }

                // The ray end first rises by tan(wKrechts)·dAnzDGMY and is intersected with the
                // terrain. The falling ray is then tried with the first result passed as the last
                // argument, and P_defined is used as the terrain point when bRet ends up true.
                wnull /= aldenorGeo.Rho;
                sPunkt.Set(clPoly[i1]);
                ePunkt.X = sPunkt.X + dAnzDGMY * Math.Sin(wnull);
                ePunkt.Y = sPunkt.Y + dAnzDGMY * Math.Cos(wnull);
                ePunkt.Z = sPunkt.Z + dAnzDGMY * Math.Tan(wKrechts);
                bRet = clDgm.IntLineDGM(sPunkt, ePunkt, P_defined, false);

                ePunkt.Z = sPunkt.Z - dAnzDGMY * Math.Tan(wKrechts);
                bRet = clDgm.IntLineDGM(sPunkt, ePunkt, P_defined, bRet);

                if (bRet) {
                    Line3D clLiTest = new Line3D(sPunkt, P_defined);
                    // bLoop means the previous edge is an inner corner's bisector. A ray crossing
                    // it with am == 0 is dropped entirely, adding neither a point nor an undefined
                    // edge. bLoop is cleared only by a crossing with am other than 0, so rays that
                    // do not cross keep the check active.
                    if (bLoop && clPktKante[clPktKante.Count - 1].Intersect_Where(clLiTest, pS, out am)) {
                        if (am == 0) {
                            bRet = false;
                        } else {
                            bLoop = false;
                        }
                    }

                    if (bRet) {
                        clNewPoly.Add(new Point3D(P_defined));
                        clPktKante.Add(clLiTest);
                        // After an inner corner's bisector edge is added, earlier edges are walked
                        // backwards, and each that crosses it with am == 0 is removed together
                        // with its point. RemoveAt(Count - 2) takes the point just before the new
                        // one, so the new point stays last. The walk stops at the first undefined
                        // edge, the first non-crossing edge or the first am other than 0.
                        if (bInter && i5 == 1) {
                            bInter = false;
                            bLoop  = true;
                            for (int m = clPktKante.Count - 2; m >= 0; m--) {
                                if (clPktKante[m].bUndef ||
                                    !clPktKante[m].Intersect_Where(clLiTest, pS, out am) ||
                                    am != 0) {
                                    break;
                                }

                                clPktKante.RemoveAt(m);
                                clNewPoly.RemoveAt(clNewPoly.Count - 2);
                            }
                        }
                    }
                } else {
                    // A miss is marked by a zero-length line at the vertex with bUndef set. It
                    // also stops later pruning walks.
                    Line3D clLUndef = new Line3D(sPunkt, sPunkt);
                    clLUndef.bUndef = true;
                    clPktKante.Add(clLUndef);
                }
            }
        }

        // This mirrors the walk above for the case recorded in bBack: trailing edges crossing the
        // first edge with am == 0 are removed together with the last points.
        if (bBack) {
            for (int m = clPktKante.Count - 1; m >= 0; m--) {
                if (clPktKante[m].bUndef ||
                    !clPktKante[m].Intersect_Where(clPktKante[0], pS, out am) ||
                    am != 0) {
                    break;
                }

                clPktKante.RemoveAt(m);
                clNewPoly.RemoveAt(clNewPoly.Count - 1);
            }
        }

        // If CheckClosed leaves the output open, it is still marked closed when it has more than
        // one edge and both its first and last edges hit the terrain.
        if (clPoly.Closed) {
            clNewPoly.CheckClosed();
            if (!clNewPoly.Closed &&
                clPktKante.Count > 1 &&
                !clPktKante[0].bUndef &&
                !clPktKante[clPktKante.Count - 1].bUndef) {
                clNewPoly.Closed = true;
            }
        }

        // The input is turned back, and the output and edges are reversed, so all three run in the
        // caller's original direction.
        if (!clParamBoeschung.m_bDoLinksVomPolygon) {
            clPoly.Invers();
            clNewPoly.Invers();
            clPktKante.Reverse();
        }

        // Thinning uses a tolerance of 0.00001. The input polyline is thinned only when
        // m_bPlotPolygon is false.
        if (!clParamBoeschung.m_bPlotPolygon) {
            clPoly.PunkteAusduennen_3D(0.00001);
        }

        clNewPoly.PunkteAusduennen_3D(.00001);
        return true;
    }

    /// <summary>
    /// Same as above, but the ray edges are discarded.
    /// </summary>
    public static bool Create_BoeschungFromPoly(CL_melbeVik clDgm, PolyLine3D clPoly, CL_melbeVik_BoeschParameter clParamBoeschung, ref PolyLine3D clNewPoly) {
        List<Line3D> clPktKante = null;
        return Create_BoeschungFromPoly(clDgm, clPoly, clParamBoeschung, ref clNewPoly, out clPktKante);
    }

    /// <summary>
    /// Builds a slope down or up to the horizontal level m_dNiveau at angle m_dWinkel, without a
    /// terrain model. clNewPoly2 collects the polyline-side ends and clNewPoly1 the feet at the
    /// level, one pair per ray and index-aligned, so pair k is slope line k. The method always
    /// returns true.
    /// </summary>
    public static bool Create_BoeschungToHorizont(PolyLine3D _clPoly, CL_melbeVik_BoeschParameter clParamBoeschung, ref PolyLine3D clNewPoly1, ref PolyLine3D clNewPoly2) {
        clNewPoly1 = new PolyLine3D();
        clNewPoly2 = new PolyLine3D();

        Point3D P_defined = new Point3D();
        Point3D P1        = new Point3D();
        Point3D P2        = new Point3D();
        int i, i1, i2, i3, i4, i5, i6;
        bool b, b1;
        double wl         = 0;
        double wnull      = 0;
        double wi, wKrechts, deltaH, L;
        aldenor.TG.LINE_2D clL1 = new aldenor.TG.LINE_2D();
        aldenor.TG.LINE_2D clL2 = new aldenor.TG.LINE_2D();
        PolyLine3D clPoly = clParamBoeschung.m_bUseCloneOfPolygon ? new PolyLine3D(_clPoly) : _clPoly;

        wi = clParamBoeschung.m_dWinkel / aldenorGeo.Rho;
        if (!clParamBoeschung.m_bDoLinksVomPolygon) {
            clPoly.Invers();
        }

        if (clParamBoeschung.m_dStep > 0) {
            clPoly.PunktVerdichtung(clParamBoeschung.m_dStep, true);
        }

        // After InsertPointsOfNiveau runs with the level, consecutive points with the same plan
        // position are merged, so every segment used for direction angles has a nonzero plan
        // length. i advances only when nothing was removed, so a run of three or more identical
        // points collapses to one.
        clPoly.InsertPointsOfNiveau(clParamBoeschung.m_dNiveau);
        for (i = 0; i < clPoly.Count - 1;) {
            if (clPoly[i].IDENT_2D(clPoly[i + 1])) {
                clPoly.RemoveAt(i + 1);
            } else {
                i++;
            }
        }

        // A closed polyline loses trailing points that coincide in plan with the first one,
        // because the segment from the last point back to the first is used like any other.
        if (clPoly.Closed) {
            while (clPoly.Count > 0 && clPoly[0].IDENT_2D(clPoly[clPoly.Count - 1])) {
                clPoly.RemoveAt(clPoly.Count - 1);
            }
        }

        for (i1 = 0; i1 < clPoly.Count; i1++) {
            // A vertex already on or past the level in the slope direction (Z <= level going down,
            // Z >= level going up) needs no slope. It is copied to both outputs, which keeps them
            // aligned as a zero-length slope line.
            if (clParamBoeschung.m_bAbwaerts && clPoly[i1].Z <= clParamBoeschung.m_dNiveau ||
                !clParamBoeschung.m_bAbwaerts && clPoly[i1].Z >= clParamBoeschung.m_dNiveau) {
                clNewPoly1.Add(new Point3D(clPoly[i1]));
                clNewPoly2.Add(new Point3D(clPoly[i1]));
            } else {
                i3 = 0;
                i4 = 3;
                if (i1 == 0 && !clPoly.Closed) {
                    i3 = 2;
                }

                if (i1 == clPoly.Count - 1 && !clPoly.Closed) {
                    i4 = 1;
                }

                b1 = false;
                // Corners are classified by Brechungswinkel of the previous, current and next
                // points. Below 200 only the bisector is cast, and below 150 b1 also switches the
                // crossing cleanup to a backward walk. From 200 to under 205 only kind 0 is cast.
                // For example, 180 gives the bisector alone, 203 gives kind 0 alone, and 250 gives
                // all three rays.
                if (i1 == 0 && clPoly.Closed ||
                    i1 == clPoly.Count - 1 && clPoly.Closed ||
                    i1 > 0 && i1 < clPoly.Count - 1) {
                    if (i1 == 0) {
                        i = clPoly.Count - 1;
                    } else {
                        i = i1 - 1;
                    }

                    if (i1 == clPoly.Count - 1) {
                        i2 = 0;
                    } else {
                        i2 = i1 + 1;
                    }

                    wnull = aldenorGeo.Brechungswinkel(clPoly[i],
                                                   clPoly[i1],
                                                   clPoly[i2]);

                    if (wnull < 200.0) {
                        i3 = 1;
                        i4 = 2;
                        if (wnull < 150.0) {
                            b1 = true;
                        }
                    } else if (wnull - 200.0 < 5.0) {
                        i3 = 0;
                        i4 = 1;
                    }
                }

                for (i6 = i3; i6 < i4; i6++) {
                    wKrechts = wi;
                    switch (i6) {
                    case 0:
                        if (i1 == 0) {
                            i = clPoly.Count - 1;
                        } else {
                            i = i1 - 1;
                        }

                        wnull = clPoly[i].Richtungswinkel(clPoly[i1]);
                        wnull -= 100.0;
                        if (wnull < 0.0) {
                            wnull += 400.0;
                        }

                        break;
                    case 1:
                        if (i1 == 0) {
                            i = clPoly.Count - 1;
                        } else {
                            i = i1 - 1;
                        }

                        if (i1 == clPoly.Count - 1) {
                            i2 = 0;
                        } else {
                            i2 = i1 + 1;
                        }

                        // deltaH here holds the forward direction angle, not a height. The
                        // bisector and the reduced slope follow the same rule as in
                        // Create_BoeschungFromPoly.
                        wl    = clPoly[i1].Richtungswinkel(clPoly[i]);
                        deltaH = clPoly[i1].Richtungswinkel(clPoly[i2]);
                        if (deltaH < wl) {
                            deltaH += 400.0;
                        }

                        wnull = (wl + deltaH) * 0.5;
                        wKrechts = (wnull - wl) / aldenorGeo.Rho;
                        wKrechts = Math.Atan(Math.Tan(wi) * Math.Sin(wKrechts));
                        break;
                    case 2:
                        if (i1 == clPoly.Count - 1) {
                            i2 = 0;
                        } else {
                            i2 = i1 + 1;
                        }

                        wnull = clPoly[i1].Richtungswinkel(clPoly[i2]);
                        wnull -= 100.0;
                        if (wnull < 0.0) {
                            wnull += 400.0;
                        }

                        break;
                    }

                    wnull /= aldenorGeo.Rho;
                    P1.Set(clPoly[i1]);
                    // L is the horizontal distance at which the slope reaches the level, |level −
                    // Z| / tan(wKrechts). For example, Z 10, level 4 and 50 gon (tan 1) give L =
                    // 6. An m_dWinkel of 0 makes tan 0 and L infinite.
                    L = Math.Abs((clParamBoeschung.m_dNiveau - P1.Z) / Math.Tan(wKrechts));
                    P2.X = P1.X + L * Math.Sin(wnull);
                    P2.Y = P1.Y + L * Math.Cos(wnull);
                    P2.Z = clParamBoeschung.m_dNiveau;
                    clNewPoly2.Add(new Point3D(P1));
                    clNewPoly1.Add(new Point3D(P2));
                    // Without b1, the newest slope line is tested against the one before it. If
                    // they cross away from both polyline-side ends, the new foot takes the
                    // previous foot so the lines meet instead of crossing. With b1, earlier lines
                    // are walked backwards, and each crossing one has its foot moved onto the new
                    // foot until a line does not cross or index 0 is done.
                    i5 = clNewPoly1.Count - 2;
                    if (i5 >= 0) {
                        if (!b1) {
                            clL1.p1.Set(clNewPoly1[clNewPoly1.Count - 1]);
                            clL1.p2.Set(clNewPoly2[clNewPoly1.Count - 1]);

                            clL2.p1.Set(clNewPoly1[i5]);
                            clL2.p2.Set(clNewPoly2[i5]);

                            if (CLgtcTG.intersect_ls(clL1, clL2, P_defined) &&
                                !P_defined.IDENT_2D(clNewPoly2[clNewPoly1.Count - 1]) &&
                                !P_defined.IDENT_2D(clNewPoly2[i5])) {
                                clNewPoly1[clNewPoly1.Count - 1].Set(clNewPoly1[i5]);
                            }
                        } else {
                            clL1.p1.Set(clNewPoly1[clNewPoly1.Count - 1]);
                            clL1.p2.Set(clNewPoly2[clNewPoly1.Count - 1]);
                            do {
                                clL2.p1.Set(clNewPoly1[i5]);
                                clL2.p2.Set(clNewPoly2[i5]);

                                if (b = CLgtcTG.intersect_ls(clL1, clL2, P_defined)) {
                                    clNewPoly1[i5].Set(clNewPoly1[clNewPoly1.Count - 1]);
                                }

                                i5--;
                            }
                            while (i5 >= 0 & b);
                        }
                    }
                }
            }
        }

        // This is the wrap-around step for open and closed polylines alike. Lines from the end
        // backwards are tested against the first line, and each crossing one takes the first foot,
        // stopping at a non-crossing line or after index 1. It needs at least one point in
        // clNewPoly1.
        i5 = clNewPoly1.Count - 1;

        clL1.p1.Set(clNewPoly1[0]);
        clL1.p2.Set(clNewPoly2[0]);

        do {
            clL2.p1.Set(clNewPoly1[i5]);
            clL2.p2.Set(clNewPoly2[i5]);

            if (b = CLgtcTG.intersect_ls(clL1, clL2, P_defined)) {
                clNewPoly1[i5].Set(clNewPoly1[0]);
            }

            i5--;
        }
        while (i5 > 0 & b);

        // Only the foot polyline is marked closed.
        if (clPoly.Closed) {
            clNewPoly1.Closed = true;
        }

        return true;
    }

    /// <summary>
    /// Builds a berm: points whose Z equals m_dNiveau exactly are offset horizontally by m_dBreite
    /// at the same height, and all other points are copied to both outputs. The rest follows
    /// Create_BoeschungToHorizont, with this distance in place of the slope, and the method always
    /// returns true.
    /// </summary>
    public static bool Create_Berme(PolyLine3D _clPoly, CL_melbeVik_BoeschParameter clParamBoeschung, ref PolyLine3D clNewPoly1, ref PolyLine3D clNewPoly2) {
        clNewPoly1 = new PolyLine3D();
        clNewPoly2 = new PolyLine3D();

        Point3D P_defined = new Point3D();
        Point3D P1        = new Point3D();
        Point3D P2        = new Point3D();
        int i, i1, i2, i3, i4, i5, i6;
        bool b, b1;
        double L;
        double wl         = 0;
        double wnull      = 0;
        double wKrechts;
        LINE_2D clL1 = new LINE_2D();
        LINE_2D clL2 = new LINE_2D();
        PolyLine3D clPoly = clParamBoeschung.m_bUseCloneOfPolygon ? new PolyLine3D(_clPoly) : _clPoly;
        if (!clParamBoeschung.m_bDoLinksVomPolygon) {
            clPoly.Invers();
        }

        if (clParamBoeschung.m_dStep > 0) {
            clPoly.PunktVerdichtung(clParamBoeschung.m_dStep, true);
        }

        clPoly.InsertPointsOfNiveau(clParamBoeschung.m_dNiveau);
        for (i = 0; i < clPoly.Count - 1;) {
            if (clPoly[i].IDENT_2D(clPoly[i + 1])) {
                clPoly.RemoveAt(i + 1);
            } else {
                i++;
            }
        }

        if (clPoly.Closed) {
            while (clPoly.Count > 0 && clPoly[0].IDENT_2D(clPoly[clPoly.Count - 1])) {
                clPoly.RemoveAt(clPoly.Count - 1);
            }
        }

        for (i1 = 0; i1 < clPoly.Count; i1++) {
            if (clPoly[i1].Z != clParamBoeschung.m_dNiveau)
            {
                clNewPoly1.Add(new Point3D(clPoly[i1]));
                clNewPoly2.Add(new Point3D(clPoly[i1]));
            } else {
                i3 = 0;
                i4 = 3;
                if (i1 == 0 && !clPoly.Closed) {
                    i3 = 2;
                }

                if (i1 == clPoly.Count - 1 && !clPoly.Closed) {
                    i4 = 1;
                }

                b1 = false;
                if (i1 == 0 && clPoly.Closed ||
                    i1 == clPoly.Count - 1 && clPoly.Closed ||
                    i1 > 0 && i1 < clPoly.Count - 1) {
                    if (i1 == 0) {
                        i = clPoly.Count - 1;
                    } else {
                        i = i1 - 1;
                    }

                    if (i1 == clPoly.Count - 1) {
                        i2 = 0;
                    } else {
                        i2 = i1 + 1;
                    }

                    wnull = aldenorGeo.Brechungswinkel(clPoly[i],
                                                   clPoly[i1],
                                                   clPoly[i2]);

                    if (wnull < 200.0) {
                        i3 = 1;
                        i4 = 2;
                        if (wnull < 150.0) {
                            b1 = true;
                        }
                    } else if (wnull - 200.0 < 5.0) {
                        i3 = 0;
                        i4 = 1;
                    }
                }

                for (i6 = i3; i6 < i4; i6++) {
                    // wKrechts here is a horizontal distance, not an angle, and equals m_dBreite
                    // for perpendicular rays.
                    wKrechts = clParamBoeschung.m_dBreite;
                    switch (i6) {
                    case 0:
                        if (i1 == 0) {
                            i = clPoly.Count - 1;
                        } else {
                            i = i1 - 1;
                        }

                        wnull = clPoly[i].Richtungswinkel(clPoly[i1]);
                        wnull -= 100.0;
                        if (wnull < 0.0) {
                            wnull += 400.0;
                        }

                        break;
                    case 1:
                        if (i1 == 0) {
                            i = clPoly.Count - 1;
                        } else {
                            i = i1 - 1;
                        }

                        if (i1 == clPoly.Count - 1) {
                            i2 = 0;
                        } else {
                            i2 = i1 + 1;
                        }

                        wl    = clPoly[i1].Richtungswinkel(clPoly[i]);
                        // L holds the forward direction angle here, not a length.
                        L = clPoly[i1].Richtungswinkel(clPoly[i2]);
                        if (L < wl) {
                            L += 400.0;
                        }

                        wnull = (wl + L) * 0.5;
                        // wl is reused for the Brechungswinkel, and half of it sets the bisector
                        // distance to m_dBreite / sin(half). For example, a value of 100 gives 50
                        // gon and sin 0.7071, so a width of 2 becomes 2.83. Any half angle below
                        // 100 gon lengthens the offset.
                        wl    = aldenorGeo.Brechungswinkel(clPoly[i],
                                                       clPoly[i1],
                                                       clPoly[i2]);
                        wl    *= 0.5;
                        wKrechts = clParamBoeschung.m_dBreite / Math.Sin(wl / aldenorGeo.Rho);
                        break;
                    case 2:
                        if (i1 == clPoly.Count - 1) {
                            i2 = 0;
                        } else {
                            i2 = i1 + 1;
                        }

                        wnull = clPoly[i1].Richtungswinkel(clPoly[i2]);
                        wnull -= 100.0;
                        if (wnull < 0.0) {
                            wnull += 400.0;
                        }

                        break;
                    }

                    wnull /= aldenorGeo.Rho;
                    P1.Set(clPoly[i1]);
                    P2.X = P1.X + wKrechts * Math.Sin(wnull);
                    P2.Y = P1.Y + wKrechts * Math.Cos(wnull);
                    // The berm edge stays at the vertex height, so the offset is purely
                    // horizontal.
                    P2.Z = P1.Z;
                    clNewPoly2.Add(new Point3D(P1));
                    clNewPoly1.Add(new Point3D(P2));
                    // Crossing lines are pruned exactly as in Create_BoeschungToHorizont, with
                    // feet moved onto newer or first feet.
                    i5 = clNewPoly1.Count - 2;
                    if (i5 >= 0) {
                        if (!b1) {
                            clL1.p1.Set(clNewPoly1[clNewPoly1.Count - 1]);
                            clL1.p2.Set(clNewPoly2[clNewPoly1.Count - 1]);

                            clL2.p1.Set(clNewPoly1[i5]);
                            clL2.p2.Set(clNewPoly2[i5]);

                            if (CLgtcTG.intersect_ls(clL1, clL2, P_defined) &&
                                !P_defined.IDENT_2D(clNewPoly2[clNewPoly1.Count - 1]) &&
                                !P_defined.IDENT_2D(clNewPoly2[i5])) {
                                clNewPoly1[clNewPoly1.Count - 1].Set(clNewPoly1[i5]);
                            }
                        } else {
                            clL1.p1.Set(clNewPoly1[clNewPoly1.Count - 1]);
                            clL1.p2.Set(clNewPoly2[clNewPoly1.Count - 1]);
                            do {
                                clL2.p1.Set(clNewPoly1[i5]);
                                clL2.p2.Set(clNewPoly2[i5]);

                                if (b = CLgtcTG.intersect_ls(clL1, clL2, P_defined)) {
                                    clNewPoly1[i5].Set(clNewPoly1[clNewPoly1.Count - 1]);
                                }

                                i5--;
                            }
                            while (i5 >= 0 & b);
                        }
                    }
                }
            }
        }

        i5 = clNewPoly1.Count - 1;

        clL1.p1.Set(clNewPoly1[0]);
        clL1.p2.Set(clNewPoly2[0]);

        do {
            clL2.p1.Set(clNewPoly1[i5]);
            clL2.p2.Set(clNewPoly2[i5]);

            if (b = CLgtcTG.intersect_ls(clL1, clL2, P_defined)) {
                clNewPoly1[i5].Set(clNewPoly1[0]);
            }

            i5--;
        }
        while (i5 > 0 & b);

        if (clPoly.Closed) {
            clNewPoly1.Closed = true;
        }

        return true;
    }

    /// <summary>
    /// Puts into P3 the point on the line through P1 and P2 where the coordinate chosen by cXYZ
    /// ('X', 'Y' or 'Z') equals dNeuXYZ, or with 'L' the point at distance dNeuXYZ from P1 towards
    /// P2. For example, P1 (0,0,0), P2 (10,0,5), 'X' and 4 give (4,0,2). The result may lie outside
    /// the segment. The method returns false when the chosen coordinate does not change, and an
    /// unknown cXYZ leaves P3 untouched and returns true.
    /// </summary>
    private static bool iInterpolationZweiPunkte(Point3D P1, Point3D P2, Point3D P3, double dNeuXYZ, char cXYZ) {
        double deltaX = P2.X - P1.X;
        double deltaY = P2.Y - P1.Y;
        double deltaZ = P2.Z - P1.Z;
        switch (cXYZ) {
        case 'X':
            if (deltaX == 0) {
                return false;
            }

            P3.X = dNeuXYZ;
            P3.Y = P1.Y + (deltaY / deltaX) * (dNeuXYZ - P1.X);
            P3.Z = P1.Z + (deltaZ / deltaX) * (dNeuXYZ - P1.X);
            break;
        case 'Y':
            if (deltaY == 0) {
                return false;
            }

            P3.X = P1.X + (deltaX / deltaY) * (dNeuXYZ - P1.Y);
            P3.Y = dNeuXYZ;
            P3.Z = P1.Z + (deltaZ / deltaY) * (dNeuXYZ - P1.Y);
            break;
        case 'Z':
            if (deltaZ == 0) {
                return false;
            }

            P3.X = P1.X + (deltaX / deltaZ) * (dNeuXYZ - P1.Z);
            P3.Y = P1.Y + (deltaY / deltaZ) * (dNeuXYZ - P1.Z);
            P3.Z = dNeuXYZ;
            break;
        // With 'L', the direction is normalised by the 3D length, so P1 (0,0,0), P2 (3,4,0) and a
        // distance of 10 give (6,8,0). Identical points return false.
        case 'L':
        {
            double wurzel =
                Math.Sqrt(deltaX * deltaX +
                          deltaY * deltaY +
                          deltaZ * deltaZ);
            if (wurzel == 0) {
                return false;
            }

            P3.X = P1.X + deltaX / wurzel * dNeuXYZ;
            P3.Y = P1.Y + deltaY / wurzel * dNeuXYZ;
            P3.Z = P1.Z + deltaZ / wurzel * dNeuXYZ;
            break;
        }
        }

        return true;
    }

    internal void melbeVik_Rampe(Point3D clStartPunkt, PolyLine3D clPoly, CL_melbeVik_BoeschParameter clParamBoeschung, ref PolyLine3D clNewPoly) {
    }
}
