/*
 * Builds parallel offsets of a 3D polyline and draws the result in a VectorDraw document.
 * Poly3D_Offset_EX shifts every segment sideways by the horizontal distance and joins neighbouring
 * shifted segments at their meeting points. It then cuts the joined line where it crosses itself,
 * keeps only the stretches that stay at least the offset distance from the source, and chains the
 * surviving pieces into the output polylines, lifting them by the vertical distance at the end. A
 * right-hand offset reverses the source first, and the source and all results are reversed back
 * afterwards. The public overload hides the second out value, and CreatePoly3D_Offset_EX reads a
 * parameter object, optionally generalizes the polyline, takes the first offset result, optionally
 * thins it and creates the polyline entity.
 */
using aldenor.GEO;
using aldenor.TG;
using System;
using System.Collections.Generic;
using VectorDraw.Professional.vdObjects;

namespace aldenor.VDRAW
{
    /// <summary>
    /// Klasse CL_aldenorVDRAW.
    /// </summary>
    /// <remarks>
    ///     <list type="bullet">
    ///         <listheader>
    ///             <term>Änderungsverzeichnis</term>
    ///             <description>Beschreibung</description>
    ///         </listheader>
    ///         <item>
    ///             <term>[23.03.2024] - 1.1.4.0</term>
    ///             <description>
    ///             - CL_aldenorPolyOffsetParameter
    ///             - Funktion CreatePoly3D_Offset_EX() realisiert
    ///             </description>
    ///         </item>
    ///     </list>
    /// </remarks>
    public partial class CL_aldenorVDRAW
    {
        /// <summary>
        /// Offset eines 3D-Polygons mit Auflösung der Schnitte.
        /// </summary>
        internal static bool Poly3D_Offset_EX(vdDocument clVdDocument, PolyLine3D clPolyPkt, out List<PolyLine3D> clPolyOffset, out PolyLine3D clPolyOffsetTemp, double dHorizDist, double dVertDist, bool bLinks)
        {
            clPolyOffset = new List<PolyLine3D>();
            clPolyOffsetTemp = new PolyLine3D();
            // Both out values are created before this check, so a null source returns true with an
            // empty result list; clPolyOffsetTemp is never filled later and stays an empty
            // polyline for every caller.
            if (clPolyPkt == null) return true;
            //Umlegen zur virtuellen Auffangung der späteren Richtungsumkehr
            if (!bLinks) clPolyPkt.Invers();
            //Polygon aufbereiten
            clPolyPkt.ClearIdentPoints_2D(1e-07);
            // ClearIdentPoints_2D and CheckClosed act on the caller's polyline object itself, and
            // unlike the reversal they are not undone at the end; the Closed flag set here decides
            // below whether the closing segment is offset too.
            clPolyPkt.CheckClosed();
            ///********************************
            ///********************************
            ///********************************
            //Offset ohne irgendwelche Schnitte -> Blindoffset
            Int32 N_i, N_ii;
            // dAW holds the segment's direction angle, turned and converted to radians before the
            // sine and cosine are taken.
            double dAW;
            Point3D clVgl_01;
            PolyLine3D clPolyOffsetTemp2 = new PolyLine3D();
            // A closed polyline offsets Count segments, including the one from the last point back
            // to the first, and an open one offsets Count - 1. Each segment adds its two shifted
            // endpoints, so segment k sits at indices 2k and 2k + 1 of clPolyOffsetTemp2. Example:
            // a closed square of 4 points gives 8 points, and an open line of 3 points gives 4.
            for (N_i = 0; N_i <= (clPolyPkt.Closed ? clPolyPkt.Count - 1 : clPolyPkt.Count - 2); N_i++)
            {
                // N_ii is the segment's end index; for the closing segment of a closed polyline
                // (N_i = Count - 1) it wraps to 0.
                N_ii = N_i;
                if (N_i < clPolyPkt.Count - 1) N_ii++;
                else N_ii = 0;
                //Richtungswinkel ermitteln
                dAW = aldenorGeo.Richtungswinkel(clPolyPkt[N_i], clPolyPkt[N_ii]);
                // The angle is turned back by 100 on the 400-unit circle this code wraps with,
                // brought back into [0, 400), and divided by Rho for Math.Sin/Cos. Because X takes
                // the sine and Y the cosine, an angle of 0 points along +Y. If Richtungswinkel
                // gives 0 for a segment heading +Y, dAW becomes 300, so sin = -1 and cos = 0, and
                // the offset lies dHorizDist toward -X.
                dAW = dAW - 100;
                if (dAW < 0) dAW = dAW + 400;
                dAW = dAW / aldenorGeo.Rho;
                // Each offset point is a new Point3D built from the source vertex and moved in X
                // and Y only, so it keeps the source Z; the vertical distance is applied at the
                // very end.
                clVgl_01 = new Point3D(clPolyPkt[N_i]);
                //Offsetpunkt (innere Parallele) bestimmen
                clVgl_01.Set(clPolyPkt[N_i].X + dHorizDist * Math.Sin(dAW)
                           , clPolyPkt[N_i].Y + dHorizDist * Math.Cos(dAW), clPolyPkt[N_i].Z);
                clPolyOffsetTemp2.Add(clVgl_01);
                // The segment end is moved by the same angle, so the two points form a line
                // parallel to the source segment; neighbouring shifted segments are not joined
                // yet.
                clVgl_01 = new Point3D(clPolyPkt[N_ii]);
                clVgl_01.Set(clPolyPkt[N_ii].X + dHorizDist * Math.Sin(dAW)
                           , clPolyPkt[N_ii].Y + dHorizDist * Math.Cos(dAW), clPolyPkt[N_ii].Z);
                clPolyOffsetTemp2.Add(clVgl_01);
            }
            ///********************************
            ///********************************
            ///********************************
            //Offset mit allen Schnitten -> hin und wieder sichtbare Linien im geschlossenen Polygon
            LINE_2D clVgl_L1, clVgl_L2;
            // L1, L2 and P1 are reused as scratch buffers by every intersection test in this
            // method.
            clVgl_L1 = new LINE_2D();
            clVgl_L2 = new LINE_2D();
            Point3D clVgl_P1;
            clVgl_P1 = new Point3D();
            Int32 N_iii, N_iv, N_v, N_Start, N_Ende, iSchnittTyp;
            PolyLineAttr clVgl_PA;
            clVgl_PA = new PolyLineAttr();
            // clVgl_PA collects the joined offset line. For an open source it starts with the
            // first shifted point, takes one or two points per corner, and ends with the last
            // shifted point.
            N_Start = 0;
            // For an open source the last pass must still have N_v + 3 as a valid index. Example:
            // 6 points (3 segments) give N_v = 0 and 2, which are the corners between segments
            // (0,1) and (1,2).
            N_Ende = clPolyOffsetTemp2.Count - 3;
            if (!clPolyPkt.Closed)
            {
                clVgl_PA.Add(new aldenorPointAttr(clPolyOffsetTemp2[0]));
            }
            else
            {
                // For a closed source the first pass (N_v = -2) pairs the last shifted segment
                // with the first. The final pass (N_v = Count - 2) pairs them again, so that
                // corner is produced at both ends of the joined list. Example: 8 points give N_v =
                // -2, 0, 2, 4, 6, which are the corners (3,0), (0,1), (1,2), (2,3) and (3,0).
                N_Start = -2;
                N_Ende = clPolyOffsetTemp2.Count - 1;
            }
            for (N_v = N_Start; N_v < N_Ende; N_v = N_v + 2)
            {
                // Each pass compares shifted segment L1 (N_iv, N_iii) with the next one, L2 (N_i,
                // N_ii); N_i and N_ii are reused here as indices into clPolyOffsetTemp2.
                N_iv = N_v;
                N_iii = N_v + 1;
                N_i = N_v + 2;
                N_ii = N_v + 3;
                // Both wrap cases use the last shifted segment as L1 and the first as L2.
                if (N_v < 0)
                {
                    N_iv = clPolyOffsetTemp2.Count - 2;
                    N_iii = clPolyOffsetTemp2.Count - 1;
                    N_i = 0;
                    N_ii = 1;
                }
                else if (N_v >= clPolyOffsetTemp2.Count - 2)
                {
                    N_iv = clPolyOffsetTemp2.Count - 2;
                    N_iii = clPolyOffsetTemp2.Count - 1;
                    N_i = 0;
                    N_ii = 1;
                }
                clVgl_L1.p1.Set(clPolyOffsetTemp2[N_iv]);
                clVgl_L1.p2.Set(clPolyOffsetTemp2[N_iii]);
                clVgl_L2.p1.Set(clPolyOffsetTemp2[N_i]);
                clVgl_L2.p2.Set(clPolyOffsetTemp2[N_ii]);
                // The corner point depends on how the two shifted segments meet:
                // intersect_ls_where fills clVgl_P1 and reports the kind of contact in
                // iSchnittTyp.
                if (CLgtcTG.intersect_ls_where(clVgl_L1, clVgl_L2, clVgl_P1, out iSchnittTyp))
                {
                    switch (iSchnittTyp)
                    {
                        case 0: //Schnitt
                            // A crossing replaces the two inner endpoints with the single
                            // intersection point; InterpoliereHoehe2 receives that point and all
                            // four segment endpoints before the point is stored.
                            InterpoliereHoehe2(clVgl_P1, clPolyOffsetTemp2[N_iv], clPolyOffsetTemp2[N_iii],
                                                         clPolyOffsetTemp2[N_i], clPolyOffsetTemp2[N_ii]);
                            clVgl_PA.Add(new aldenorPointAttr(clVgl_P1));
                            break;
                        case 7: //Linien, die sich berühren
                        case 8:
                            InterpoliereHoehe2(clVgl_P1, clPolyOffsetTemp2[N_iv], clPolyOffsetTemp2[N_iii],
                                                         clPolyOffsetTemp2[N_i], clPolyOffsetTemp2[N_ii]);
                            clVgl_PA.Add(new aldenorPointAttr(clVgl_P1));
                            break;
                        case 4: //L1 in L2 nicht berühren. Das zweite Teil unterlassen, der Schnitt kommt bei den nächsten Aufrufen
                        case 5: //L1 in L2 berühren.
                            // Here both inner endpoints (end of L1, start of L2) are kept, so the
                            // corner is bridged by the straight step between them.
                            clVgl_PA.Add(new aldenorPointAttr(clPolyOffsetTemp2[N_iii]));
                            clVgl_PA.Add(new aldenorPointAttr(clPolyOffsetTemp2[N_i]));
                            break;
                        case 1: //L1 ausserhalb
                        case 2:
                        case 3:
                        case 6:
                            // Contact types 1, 2, 3 and 6 also keep both inner endpoints; any
                            // other type reported as contact adds nothing for this corner.
                            clVgl_PA.Add(new aldenorPointAttr(clPolyOffsetTemp2[N_iii]));
                            clVgl_PA.Add(new aldenorPointAttr(clPolyOffsetTemp2[N_i]));
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // With no contact reported, the end of L1 is kept only if it equals the start
                    // of L2 in 3D within 0.00001. That happens when both source segments have the
                    // same direction, since the shared vertex is then shifted by the same vector
                    // twice. Otherwise this corner adds no point.
                    if (clPolyOffsetTemp2[N_iii].Distance3D(clPolyOffsetTemp2[N_i]) < 0.00001)
                    {
                        clVgl_PA.Add(new aldenorPointAttr(clPolyOffsetTemp2[N_iii]));
                    }
                }
            }
            // The open line ends on the last shifted endpoint, mirroring the first point added
            // before the loop.
            if (!clPolyPkt.Closed)
            {
                clVgl_PA.Add(new aldenorPointAttr(clPolyOffsetTemp2[clPolyOffsetTemp2.Count - 1]));
            }
            ///********************************
            ///********************************
            ///********************************
            Int32 N_vi = 0;
            // N_vi counts newly marked self-intersection points; if it stays 0, the joined line is
            // treated as not crossing itself.
            int N_vii;
            // Every segment is tested against every later, non-adjacent segment (N_vii starts at
            // N_v + 2). Both limits read clVgl_PA.Count on each pass because points are inserted
            // while looping.
            for (N_v = 0; N_v < clVgl_PA.Count - 3; N_v++)
            {
                // Only L1's start is set outside the inner loop. After an intersection is inserted
                // at N_v + 1, later inner passes take that new point as L1's end, and the rest of
                // the original segment is tested when N_v + 1 is reached.
                clVgl_L1.p1.Set(clVgl_PA[N_v].m_clPoint);
                for (N_vii = N_v + 2; N_vii < clVgl_PA.Count - 1; N_vii++)
                {
                    clVgl_L1.p2.Set(clVgl_PA[N_v + 1].m_clPoint);
                    clVgl_L2.p1.Set(clVgl_PA[N_vii].m_clPoint);
                    clVgl_L2.p2.Set(clVgl_PA[N_vii + 1].m_clPoint);
                    // Only a proper crossing (type 0) splits the line; N_i is reused here as the
                    // type output.
                    if (CLgtcTG.intersect_ls_where(clVgl_L1, clVgl_L2, clVgl_P1, out N_i))
                    {
                        if (N_i == 0)
                        {
                            InterpoliereHoehe2(clVgl_P1, clVgl_PA[N_v].m_clPoint, clVgl_PA[N_v + 1].m_clPoint,
                                                         clVgl_PA[N_vii].m_clPoint, clVgl_PA[N_vii + 1].m_clPoint);
                            // If the crossing falls on an existing vertex within 1e-7 in 2D, that
                            // vertex is marked with attribute 1 instead of adding a duplicate. The
                            // != 1 check stops a vertex hit by several crossings from being
                            // counted again.
                            if (clVgl_P1.IDENT_2D(clVgl_L1.p1, 1e-07))
                            {
                                if (clVgl_PA[N_v].m_dAttribut != 1)
                                {
                                    clVgl_PA[N_v].m_dAttribut = 1.0;
                                    N_vi++;
                                }
                            }
                            else if (clVgl_P1.IDENT_2D(clVgl_L1.p2, 1e-07))
                            {
                                if (clVgl_PA[N_v + 1].m_dAttribut != 1)
                                {
                                    clVgl_PA[N_v + 1].m_dAttribut = 1.0;
                                    N_vi++;
                                }
                            }
                            else
                            {
                                // Otherwise the crossing is inserted after L1's start with
                                // attribute 1. This shifts every later index by one, so N_vii is
                                // raised to keep addressing the same L2 segment.
                                clVgl_PA.Insert(N_v + 1, new aldenorPointAttr(clVgl_P1, 1));
                                N_vi++;
                                N_vii++;
                            }
                            // The same point is then marked or inserted on L2, so each crossing
                            // appears on both branches. Example: if segments 2 and 7 cross at X, X
                            // is inserted at index 3, the old point 7 moves to 8, and X is
                            // inserted again at index 9.
                            if (clVgl_P1.IDENT_2D(clVgl_L2.p1, 1e-07))
                            {
                                if (clVgl_PA[N_vii].m_dAttribut != 1)
                                {
                                    clVgl_PA[N_vii].m_dAttribut = 1.0;
                                    N_vi++;
                                }
                            }
                            else if (clVgl_P1.IDENT_2D(clVgl_L2.p2, 1e-07))
                            {
                                if (clVgl_PA[N_vii + 1].m_dAttribut != 1)
                                {
                                    clVgl_PA[N_vii + 1].m_dAttribut = 1.0;
                                    N_vi++;
                                }
                            }
                            else
                            {
                                clVgl_PA.Insert(N_vii + 1, new aldenorPointAttr(clVgl_P1, 1));
                                N_vi++;
                            }
                        }
                    }
                }
            }
            ///********************************
            ///********************************
            ///********************************
            ///********************************
            ///********************************
            ///********************************
            ///Teilungspunkte bestimmen
            List<PolyLineAttr> clPolyLineAttrListIn = new List<PolyLineAttr>();
            // The joined line is cut at every point with attribute 1 into clPolyLineAttrListIn.
            // clPolyLineAttrIgnore gathers the pieces handed on to the distance test further down.
            List<PolyLineAttr> clPolyLineAttrIgnore = new List<PolyLineAttr>();
            List<PolyLineAttr> clPolyLineAttrListTeilung = new List<PolyLineAttr>();
            PolyLineAttr clPolyLineAttrTemp = new PolyLineAttr();
            if (N_vi == 0)
            {
                // Without self-intersections, the whole joined line is the only candidate.
                clPolyLineAttrIgnore.Add(clVgl_PA);
            }
            else
            {
                for (N_v = 0; N_v < clVgl_PA.Count; N_v++)
                {
                    // A marked point closes the current piece and also starts the next, so
                    // neighbouring pieces share it; all copies get attribute 0. Example: A, B,
                    // X(1), C, D gives [A, B, X] and [X, C, D].
                    if (clVgl_PA[N_v].m_dAttribut == 1.0)
                    {
                        clPolyLineAttrTemp.Add(new aldenorPointAttr(clVgl_PA[N_v].m_clPoint, 0));
                        clPolyLineAttrListIn.Add(clPolyLineAttrTemp);
                        clPolyLineAttrTemp = new PolyLineAttr();
                    }
                    clPolyLineAttrTemp.Add(new aldenorPointAttr(clVgl_PA[N_v].m_clPoint, 0));
                }
                // The piece after the last marked point is added too; it is never empty, because
                // it holds at least that point.
                if (clPolyLineAttrTemp.Count > 0) clPolyLineAttrListIn.Add(clPolyLineAttrTemp);
                int N_viii = 0;
                int N_ix = 0;
                // Each pass takes the first piece, classes it by how it crosses the source
                // polyline, and removes it at the end, so the loop ends once every piece is
                // handled.
                while (clPolyLineAttrListIn.Count > 0)
                {
                    clPolyLineAttrTemp = clPolyLineAttrListIn[0];
                    N_vi = 0;
                    N_viii = 0;
                    N_ix = 0;
                    // For each piece segment, only the first source segment it properly crosses is
                    // counted. N_vi counts crossing piece segments; N_viii counts those whose
                    // first crossing is with source segment 0, and N_ix those with the last source
                    // segment. Source segments are the Count - 1 pairs of consecutive stored
                    // points.
                    for (N_v = 0; N_v < clPolyLineAttrTemp.Count - 1; N_v++)
                    {
                        clVgl_L1.p1.Set(clPolyLineAttrTemp[N_v].m_clPoint);
                        clVgl_L1.p2.Set(clPolyLineAttrTemp[N_v + 1].m_clPoint);
                        for (N_vii = 0; N_vii < clPolyPkt.Count - 1; N_vii++)
                        {
                            clVgl_L2.p1.Set(clPolyPkt[N_vii]);
                            clVgl_L2.p2.Set(clPolyPkt[N_vii + 1]);
                            if (CLgtcTG.intersect_ls_where(clVgl_L1, clVgl_L2, clVgl_P1, out N_i))
                            {
                                if (N_i == 0)
                                {
                                    N_vi++;
                                    if (N_vii == 0) N_viii++;
                                    if (N_vii == clPolyPkt.Count - 2) N_ix++;
                                    break;
                                }
                            }
                        }
                    }
                    // A piece that never crosses the source becomes a candidate unchanged.
                    if (N_vi == 0)
                    {
                        clPolyLineAttrIgnore.Add(clPolyLineAttrTemp);
                    }
                    else if (N_vi == N_viii + N_ix)
                    {
                        // This branch runs when all crossings are with the first or last source
                        // segment. A piece that crosses any other source segment meets neither
                        // condition and is discarded.
                        for (N_i = 0; N_i < clPolyLineAttrTemp.Count - 1; N_i++)
                        {
                            clVgl_L1.p1.Set(clPolyLineAttrTemp[N_i].m_clPoint);
                            clVgl_L1.p2.Set(clPolyLineAttrTemp[N_i + 1].m_clPoint);
                            for (N_ii = 0; N_ii < clPolyPkt.Count - 1; N_ii++)
                            {
                                clVgl_L2.p1.Set(clPolyPkt[N_ii]);
                                clVgl_L2.p2.Set(clPolyPkt[N_ii + 1]);
                                if (CLgtcTG.intersect_ls_where(clVgl_L1, clVgl_L2, clVgl_P1, out iSchnittTyp))
                                {
                                    if (iSchnittTyp == 0)
                                    {
                                        // A line of its own, so clVgl_L1 stays the piece segment that the
                                        // remaining source segments are tested against.
                                        LINE_2D clVgl_L3 = new LINE_2D();
                                        // A circle of radius dHorizDist is laid around the
                                        // crossing point, and the piece is walked from its start
                                        // until one of its segments meets that circle.
                                        for (N_iii = 0; N_iii < clPolyLineAttrTemp.Count - 1; N_iii++)
                                        {
                                            clVgl_L3.p1.Set(clPolyLineAttrTemp[N_iii].m_clPoint);
                                            clVgl_L3.p2.Set(clPolyLineAttrTemp[N_iii + 1].m_clPoint);
                                            CIRCLE_2D clVgl_C1 = new CIRCLE_2D();
                                            clVgl_C1.cp = clVgl_P1;
                                            clVgl_C1.rad = dHorizDist;
                                            Point3D clVgl_PP1 = new Point3D();
                                            Point3D clVgl_PP2 = new Point3D();
                                            int iAnzSchnitt;
                                            if (CLgtcTG.intcircleln_ls(clVgl_C1, clVgl_L3.p1, clVgl_L3.p2, clVgl_PP1, clVgl_PP2, out iAnzSchnitt))
                                            {
                                                PolyLineAttr clPolyLineAttrTemp2 = new PolyLineAttr();
                                                // If that segment's start is still at least
                                                // dHorizDist from the crossing, the points up to it
                                                // become a separate candidate. Either way those
                                                // points are cut off the piece, and N_iii = -1
                                                // restarts the walk at the new first segment.
                                                // Example: dHorizDist 1, segment 2 first meets the
                                                // circle, point 2 lies 1.5 away; then points 0 to 2
                                                // become a candidate and the piece continues from
                                                // point 3.
                                                if (clPolyLineAttrTemp[N_iii].m_clPoint.Distance2D(clVgl_P1) >= dHorizDist)
                                                {
                                                    for (N_ix = 0; N_ix <= N_iii; N_ix++)
                                                    {
                                                        clPolyLineAttrTemp2.Add(clPolyLineAttrTemp[N_ix]);
                                                    }
                                                    clPolyLineAttrIgnore.Add(clPolyLineAttrTemp2);
                                                    clPolyLineAttrTemp.RemoveRange(0, N_iii + 1);
                                                    N_iii = -1;
                                                }
                                                else
                                                {
                                                    clPolyLineAttrTemp.RemoveRange(0, N_iii + 1);
                                                    N_iii = -1;
                                                }
                                            }
                                        }
                                        // What is left of the piece becomes a candidate if it
                                        // still has a segment; the reference check stops it being
                                        // added twice when several crossings lead here.
                                        if (clPolyLineAttrTemp.Count > 1 && !clPolyLineAttrIgnore.Contains(clPolyLineAttrTemp)) clPolyLineAttrIgnore.Add(clPolyLineAttrTemp);
                                    }
                                }
                            }
                        }
                    }
                    // Removal is by reference, so it still finds the piece after it was trimmed
                    // above.
                    clPolyLineAttrListIn.Remove(clPolyLineAttrTemp);
                }
            }
            ///********************************
            ///********************************
            ///********************************
            ///********************************
            ///********************************
            ///********************************
            PolyLineAttr clPA = null;
            // Each candidate's points are classed by distance to the source. A point gets 2 when a
            // source vertex is nearer than dHorizDist, and both ends of a segment get 1 when
            // neither end is 2 and the segment passes nearer to a source vertex. All other points
            // stay 0. The factor 0.99999999 keeps points lying exactly at the offset distance from
            // counting as too near.
            while (clPolyLineAttrIgnore.Count > 0)
            {
                clPolyLineAttrTemp = clPolyLineAttrIgnore[0];
                for (int N_x = 0; N_x < clPolyLineAttrTemp.Count; N_x++)
                {
                    clPolyLineAttrTemp[N_x].m_dAttribut = 0;
                    for (int N_xi = 0; N_xi < clPolyPkt.Count; N_xi++)
                    {
                        if (clPolyPkt[N_xi].Distance2D(clPolyLineAttrTemp[N_x].m_clPoint) < dHorizDist * 0.99999999)
                        {
                            clPolyLineAttrTemp[N_x].m_dAttribut = 2;
                            break;
                        }
                    }
                }
                for (int N_x = 0; N_x < clPolyLineAttrTemp.Count - 1; N_x++)
                {
                    if (clPolyLineAttrTemp[N_x].m_dAttribut != 2 && clPolyLineAttrTemp[N_x + 1].m_dAttribut != 2)
                    {
                        for (int N_xi = 0; N_xi < clPolyPkt.Count; N_xi++)
                        {
                            // The pair is marked 1 only when ClosestPointToSegment_2D returns true
                            // and its clPointMin lies nearer to the source vertex than the reduced
                            // distance.
                            if (clPolyPkt[N_xi].ClosestPointToSegment_2D(clPolyLineAttrTemp[N_x].m_clPoint,
                                                                       clPolyLineAttrTemp[N_x + 1].m_clPoint,
                                                                       out Point3D clPointMin))
                            {
                                if (clPolyPkt[N_xi].Distance2D(clPointMin) < dHorizDist * 0.99999999)
                                {
                                    clPolyLineAttrTemp[N_x].m_dAttribut = 1;
                                    clPolyLineAttrTemp[N_x + 1].m_dAttribut = 1;
                                }
                            }
                        }
                    }
                }
                // Runs of 0-points become pieces of clPolyLineAttrListTeilung. A 1-point opens a
                // run only if the next point is 0, and closes an open run while being included in
                // it. A 2-point closes a run without being included. Every stored piece has at
                // least two points, which the joins below rely on. Example: classes 0, 0, 2, 0, 1
                // give [p0, p1] and [p3, p4].
                clPA = null;
                for (int N_x = 0; N_x < clPolyLineAttrTemp.Count; N_x++)
                {
                    if (clPolyLineAttrTemp[N_x].m_dAttribut == 0)
                    {
                        if (clPA == null) clPA = new PolyLineAttr();
                        clPA.Add(clPolyLineAttrTemp[N_x]);
                    }
                    else if (clPolyLineAttrTemp[N_x].m_dAttribut == 1)
                    {
                        if (clPA == null)
                        {
                            if (N_x < clPolyLineAttrTemp.Count - 1 && clPolyLineAttrTemp[N_x + 1].m_dAttribut == 0)
                            {
                                clPA = new PolyLineAttr();
                                clPA.Add(clPolyLineAttrTemp[N_x]);
                            }
                        }
                        else
                        {
                            //aufhören zu schreiben
                            if (clPA.Count >= 1)
                            {
                                clPA.Add(clPolyLineAttrTemp[N_x]);
                                clPolyLineAttrListTeilung.Add(clPA);
                            }
                            clPA = null;
                        }
                    }
                    else
                    {
                        if (clPA != null)
                        {
                            //aufhören zu schreiben
                            if (clPA.Count > 1) clPolyLineAttrListTeilung.Add(clPA);
                            clPA = null;
                        }
                    }
                }
                if (clPA != null)
                {
                    if (clPA.Count > 1) clPolyLineAttrListTeilung.Add(clPA);
                }
                // The candidate leaves the queue once it has been split, so the loop ends after
                // all candidates are processed.
                clPolyLineAttrIgnore.RemoveAt(0);
            }
            ///********************************
            ///********************************
            ///********************************
            ///********************************
            ///********************************
            ///********************************
            PolyLineAttr clPolyLineAttr, clPolyLineAttr1, clPolyLineAttr2;
            clPolyLineAttr = clPolyLineAttr1 = clPolyLineAttr2 = null;
            // clPolyLineAttrIgnore is emptied and reused for pieces rejected where several pieces
            // start at one point.
            clPolyLineAttrIgnore.Clear();
            // For piece N_x, the first later piece starting at its end (clPolyLineAttr1) is
            // compared with each further piece starting there (clPolyLineAttr2). The one with the
            // smaller Brechungswinkel of (second-last point, end point, its second point) is kept.
            // A single follower is left untouched.
            for (int N_x = 0; N_x < clPolyLineAttrListTeilung.Count; N_x++)
            {
                clPolyLineAttr = clPolyLineAttrListTeilung[N_x];
                clPolyLineAttr1 = clPolyLineAttr2 = null;
                Point3D clLetzerPunkt = clPolyLineAttr[clPolyLineAttr.Count - 1].m_clPoint;
                Point3D clVorletzerPunkt = clPolyLineAttr[clPolyLineAttr.Count - 2].m_clPoint;
                Point3D clPunkt1 = null;
                Point3D clPunkt2 = null;
                for (int N_xi = N_x + 1; N_xi < clPolyLineAttrListTeilung.Count; N_xi++)
                {
                    clPolyLineAttr1 = clPolyLineAttrListTeilung[N_xi];
                    if (clPolyLineAttr1[0].m_clPoint.IDENT_2D(clLetzerPunkt))
                    {
                        //Zwei Linien treffen sich. Diejenige mit der kleineren Brechungswinkel behalten.
                        clPunkt1 = clPolyLineAttr1[1].m_clPoint;
                        for (int N_xii = N_xi + 1; N_xii < clPolyLineAttrListTeilung.Count; N_xii++)
                        {
                            clPolyLineAttr2 = clPolyLineAttrListTeilung[N_xii];
                            if (clPolyLineAttr2[0].m_clPoint.IDENT_2D(clLetzerPunkt))
                            {
                                clPunkt2 = clPolyLineAttr2[1].m_clPoint;
                                if (aldenorGeo.Brechungswinkel(clVorletzerPunkt, clLetzerPunkt, clPunkt1)
                                  < aldenorGeo.Brechungswinkel(clVorletzerPunkt, clLetzerPunkt, clPunkt2))
                                {
                                    // The losing piece is removed and the loop index stepped back,
                                    // so the piece that slides into its place is not skipped.
                                    clPolyLineAttrListTeilung.Remove(clPolyLineAttr2);
                                    clPolyLineAttrIgnore.Add(clPolyLineAttr2);
                                    N_xii--;
                                }
                                else
                                {
                                    // When clPolyLineAttr1 loses, clPolyLineAttr2 is still set
                                    // after this break, which ends the search for this N_x too.
                                    clPolyLineAttrListTeilung.Remove(clPolyLineAttr1);
                                    clPolyLineAttrIgnore.Add(clPolyLineAttr1);
                                    N_xi--;
                                    break;
                                }
                            }
                            // Reset after each comparison so that finishing the inner loop without
                            // a decision lets the outer search continue.
                            clPolyLineAttr2 = null;
                        }
                        if (clPolyLineAttr2 != null) break;
                    }
                    clPolyLineAttr1 = null;
                }
            }
            // The remaining pieces are chained. A later piece whose first point equals the chain's
            // end is appended without that shared point and removed, and the scan restarts right
            // after the chain. A single remaining piece skips this and is output below.
            if (clPolyLineAttrListTeilung.Count > 1)
            {
                for (int N_xi = 0; N_xi < clPolyLineAttrListTeilung.Count - 1;)
                {
                    int N_xii = N_xi + 1;
                    clPolyLineAttr = clPolyLineAttrListTeilung[N_xi];
                    bool bChanged = false;
                    Point3D clLetzerPunkt = clPolyLineAttr[clPolyLineAttr.Count - 1].m_clPoint;
                    while (N_xii < clPolyLineAttrListTeilung.Count)
                    {
                        clPolyLineAttr2 = clPolyLineAttrListTeilung[N_xii];
                        // If a later piece does not continue the chain, the chain is checked for a
                        // loop. When its end equals an earlier point, the points before it are
                        // dropped and the chain is flagged closed. Example: A, B, C, D, B becomes
                        // B, C, D, B.
                        if (!clPolyLineAttr2[0].m_clPoint.IDENT_2D(clLetzerPunkt))
                        {
                            //Leinestück endet und nimmt mit einem anderem Linienstück Kontakt auf
                            clLetzerPunkt = clPolyLineAttr[clPolyLineAttr.Count - 1].m_clPoint;
                            for (int N_xiii = 0; N_xiii < clPolyLineAttr.Count - 1; N_xiii++)
                            {
                                if (clPolyLineAttr[N_xiii].m_clPoint.IDENT_2D(clLetzerPunkt))
                                {
                                    clPolyLineAttr.RemoveRange(0, N_xiii);
                                    clPolyLineAttr.Closed = true;
                                    bChanged = true;
                                    break;
                                }
                            }
                            N_xii++;
                            continue;
                        }
                        for (int N_xiii = 1; N_xiii < clPolyLineAttr2.Count; N_xiii++)
                        {
                            clPolyLineAttr.Add(clPolyLineAttr2[N_xiii]);
                        }
                        clPolyLineAttrListTeilung.Remove(clPolyLineAttr2);
                        bChanged = true;
                        clLetzerPunkt = clPolyLineAttr[clPolyLineAttr.Count - 1].m_clPoint;
                        N_xii = N_xi + 1;
                    }
                    // Only chains that were extended or closed are output here. After removal N_xi
                    // stays put because the next piece moves into its place; untouched pieces are
                    // passed over with N_xi++.
                    if (bChanged)
                    {
                        PolyLine3D clPP = new PolyLine3D();
                        for (int N_xiii = 0; N_xiii < clPolyLineAttr.Count; N_xiii++)
                        {
                            clPP.Add(clPolyLineAttr[N_xiii].m_clPoint);
                        }
                        clPolyOffset.Add(clPP);
                        // CheckClosed runs on the output polyline, and a chain flagged as a loop
                        // above is forced closed if CheckClosed left it open.
                        clPP.CheckClosed();
                        if (clPolyLineAttr.Closed && !clPP.Closed) clPP.Closed = true;
                        clPolyLineAttrListTeilung.Remove(clPolyLineAttr);
                    }
                    else
                    {
                        N_xi++;
                    }
                }
            }
            // Any piece starting at the end of a rejected piece is discarded as well, since it
            // continues the branch that lost.
            if (clPolyLineAttrIgnore.Count > 0)
            {
                //Alle die nicht gestimmt haben, werden verworfen
                for (int N_xi = 0; N_xi < clPolyLineAttrIgnore.Count; N_xi++)
                {
                    clPolyLineAttr = clPolyLineAttrIgnore[N_xi];
                    Point3D clLetzerPunkt = clPolyLineAttr[clPolyLineAttr.Count - 1].m_clPoint;
                    for (int N_xii = 0; N_xii < clPolyLineAttrListTeilung.Count;)
                    {
                        clPolyLineAttr2 = clPolyLineAttrListTeilung[N_xii];
                        if (clPolyLineAttr2[0].m_clPoint.IDENT_2D(clLetzerPunkt))
                        {
                            clPolyLineAttrListTeilung.Remove(clPolyLineAttr2);
                        }
                        else
                        {
                            N_xii++;
                        }
                    }
                }
            }
            //Alle die noch bleiben, werden aus den Zwischenergebnissen hinzugefügt
            if (clPolyLineAttrListTeilung.Count > 0)
            {
                // Every piece still left is output as its own polyline without a closed check;
                // removing index 0 on each pass empties the list.
                for (int N_xi = 0; N_xi < clPolyLineAttrListTeilung.Count;)
                {
                    clPolyLineAttr = clPolyLineAttrListTeilung[N_xi];
                    PolyLine3D clPP = new PolyLine3D();
                    for (int N_xii = 0; N_xii < clPolyLineAttr.Count; N_xii++)
                    {
                        clPP.Add(clPolyLineAttr[N_xii].m_clPoint);
                    }
                    clPolyOffset.Add(clPP);
                    clPolyLineAttrListTeilung.Remove(clPolyLineAttr);
                }
            }
            ///********************************
            ///********************************
            ///********************************
            ///********************************
            ///********************************
            ///********************************
            if (!bLinks)
            {
                //umgekehrt zurück
                clPolyPkt.Invers();
                // Reversing the source back restores the caller's direction, and reversing each
                // result makes the offsets run the same way as the source.
                for (int N_x = 0; N_x < clPolyOffset.Count; N_x++)
                {
                    clPolyOffset[N_x].Invers();
                }
            }
            ///********************************
            ///********************************
            ///********************************
            if (dVertDist != 0)
            {
                //Höhendistanz hinzufügen
                for (int N_x = 0; N_x < clPolyOffset.Count; N_x++)
                {
                    // The vertical distance is added only now, after all 2D intersection work, to
                    // every point of every result.
                    for (int N_xi = 0; N_xi < clPolyOffset[N_x].Count; N_xi++)
                    {
                        clPolyOffset[N_x][N_xi].Z = clPolyOffset[N_x][N_xi].Z + dVertDist;
                    }
                }
            }
            // This method has no failing path: it returns true for every input, including a null
            // source.
            return true;
        }

        /// <summary>
        /// Offset eines 3D-Polygons mit Auflösung der Schnitte.
        /// </summary>
        public static bool Poly3D_Offset_EX(vdDocument clVdDocument, PolyLine3D clPolyPkt, out List<PolyLine3D> clPolyOffset, double dHorizDist, double dVertDist, bool bLinks)
        {
            // The second out value is discarded and the internal return value ignored; this
            // overload also always returns true.
            PolyLine3D clPolyOffsetTemp = new PolyLine3D();
            Poly3D_Offset_EX(clVdDocument, clPolyPkt, out clPolyOffset, out clPolyOffsetTemp, dHorizDist, dVertDist, bLinks);
            return true;
        }

        /// <summary>
        /// Erzeugt die Offset-Polylinie gemäß den Parametern im Dokument.
        /// </summary>
        public static vdHandle CreatePoly3D_Offset_EX(vdDocument clVdDocument, CL_aldenorPolyOffsetParameter clParameter, out PolyLine3D clPltPoly, CL_aldenorXData clXData)
        {
            string cs1;
            // The target layer defaults to the document's active layer and is replaced by
            // m_csLayer when that is not empty.
            cs1 = clVdDocument.ActiveLayer.Name;

            vdHandle clRetHandle = null;
            clPltPoly = null;
            List<PolyLine3D> clPolyOffset;
            // Without generalization, clPoly is the parameter's own polyline, so the offset call
            // below runs ClearIdentPoints_2D and CheckClosed on it. With generalization, a new
            // PolyLine3D built from it is generalized with m_dGeneralisierungsRadius instead.
            PolyLine3D clPoly = clParameter.m_clPoly;
            Boolean bRet = false;

            //Eventuelles Generalisieren, d.h. entfernen nichts gerader Punkte
            if (clParameter.m_bGeneralisieren)
            {
                clPoly = new PolyLine3D(clParameter.m_clPoly);
                clPoly.PunkteGeneralisieren(clParameter.m_dGeneralisierungsRadius);
            }
            
            if (clParameter.m_dHorizDist == 0)
            {   //gibt es gar nicht. Nur Höhendelta aufbringen
                // With zero horizontal distance no intersection work is needed: a new polyline is
                // built from the source and only lifted by m_dVertDist.
                clPltPoly = new PolyLine3D(clPoly);
                //sonst am Ende, nach possiblen Schnitten
                if (clParameter.m_dVertDist != 0)
                {
                    for (int iI = 0; iI < clPltPoly.Count; iI++)
                    {
                        clPltPoly[iI].Z += clParameter.m_dVertDist;
                    }
                }
                bRet = true;
            }
            else
            {
                // Poly3D_Offset_EX only sets its second out argument to an empty polyline; the
                // offset is the first polyline of clPolyOffset, as in Poly3D_Versetzen (case 100).
                bRet = Poly3D_Offset_EX(clVdDocument, clPoly, out clPolyOffset, out clPltPoly, clParameter.m_dHorizDist, clParameter.m_dVertDist, clParameter.m_bDoLinksVomPolygon);
                // Any further result polylines are not used. If the list is empty, clPltPoly stays
                // the empty polyline from the out argument, so nothing is drawn and null is
                // returned.
                if (clPolyOffset.Count > 0) clPltPoly = clPolyOffset[0];
            }
            if (bRet)
            {
                if (!string.IsNullOrEmpty(clParameter.m_csLayer)) cs1 = clParameter.m_csLayer;
                // Fewer than two points cannot form a polyline entity, so the handle stays null
                // and the document is not redrawn.
                if (clPltPoly.Count > 1)
                {
                    ///*****************************
                    ///*****************************
                    ///*****************************
                    ///*****************************
                    ///*****************************
                    if (clParameter.m_eAusduennen != CL_aldenorPolyOffsetParameter.eAusduennen.Nein)
                    {
                        // Do_2D uses the 2D angle-based thinning, any other mode the 3D tolerance
                        // routine (as in CreatePoly3DOffset).
                        if (clParameter.m_eAusduennen == CL_aldenorPolyOffsetParameter.eAusduennen.Do_2D)
                        {
                            clPltPoly.PunkteAusduennen_2D(clParameter.m_dMaxWkl);
                        }
                        else
                        {
                            clPltPoly.PunkteAusduennen_3D(clParameter.m_dToleranz);
                        }
                    }
                    ///*****************************
                    ///*****************************
                    ///*****************************
                    clRetHandle = CreatePolyline3D(clVdDocument, clPltPoly, clParameter.m_dPenWidth, cs1, clParameter.m_nColorIndex, clParameter.m_csLineStyle, clParameter.m_dLineScale, clXData);
                    // Highlighting needs a handle, so a failed creation skips it.
                    if(clRetHandle != null && clParameter.m_bAutoHighlight)
                    {
                        HighLightEntity(clVdDocument, clRetHandle, true);
                    }
                    ///*****************************
                    ///*****************************
                    ///*****************************
                    ///*****************************
                    ///*****************************
                    clVdDocument.Redraw(true);
                }
            }
            // The handle is that of the created entity, or null when nothing was drawn; clPltPoly
            // passes the polyline that was used back to the caller.
            return clRetHandle;
        }
    }
}
