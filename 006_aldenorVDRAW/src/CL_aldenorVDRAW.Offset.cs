/*
 * Offsets a 3D polyline sideways by a horizontal distance, raises it by a vertical distance, and
 * draws the result into a VectorDraw document. CreatePoly3DOffset passes a
 * CL_aldenorPolyOffsetParameter to Poly3D_Versetzen. That method optionally generalizes a copy of
 * the input, handles a zero horizontal distance itself, and otherwise hands the work to
 * Poly3D_Versetzen_V6. The resulting polyline is then optionally thinned, added on the chosen
 * layer, highlighted and redrawn. Poly3D_Versetzen_V1 builds per-vertex offset edges from
 * direction and break angles, GetSideOfPoly tells which side of a polyline a point lies on, and
 * ChangeSidePoly3DOffset flips the side flag stored in the parameter object before creating the
 * offset again.
 */
using aldenor.GEO;
using System.Collections.Generic;
using VectorDraw.Actions;
using VectorDraw.Geometry;
using VectorDraw.Professional.ActionUtilities;
using VectorDraw.Professional.ConstantCollection;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.GUICollection;
using VectorDraw.Professional.Utilities;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdOptions;
using VectorDraw.Render;
using VectorDraw.Serialize;

namespace aldenor.VDRAW
{
    public partial class CL_aldenorVDRAW
    {
        /// <summary>
        /// Builds one or more edge lines per vertex: each Line3D starts at the vertex and ends at a
        /// point dHorizDist to the left of the travel direction, which is then raised by dVertDist.
        /// Angles are handled on a 400-unit (gon) circle, and the Sin/Cos use shows they are
        /// measured clockwise from the +Y axis. Right-side offsets reuse the left-side construction
        /// on the reversed polyline.
        /// </summary>
        public static bool Poly3D_Versetzen_V1(aldenor.GEO.PolyLine3D clPolyPkt, out List<aldenor.GEO.Line3D> clPktKante, double dStep, double dHorizDist, double dVertDist, bool bLinks)
        {

            int j = 0, k = 0;
            int nZaehlerStart = 0, nZaehlerEnde = 0;

            double dRichtung = 0, dR = 0;
            double dWinkelGon = 0, dBrechungsWinkel = 0;
            double dZ;

            // Holds the result of each Intersect test in the trimming loops; a walk backwards
            // continues only while it stays true.
            bool bAbgesetzt = false;
            // True for vertices whose break angle is below 150 gon; there the new edge is trimmed
            // against several earlier edges instead of only the previous one.
            bool bKompliziert = false;

            // Receives intersection points from Intersect; in the simple trimming case it is used
            // to reject hits at an edge's start point.
            Point3D clPkt0 = new();
            Point3D clPkt1 = new();
            Point3D clPkt2 = new();
            Ebene clEbene = null;

            clPktKante = new List<Line3D>();

            // A null polyline is not treated as failure: the caller gets true and an empty edge
            // list.
            if (clPolyPkt == null)
            {
                return true;
            }

            // For a right offset the vertex order is reversed here and reversed back at the end,
            // so the left-side construction below serves both sides.
            if (bLinks == false)
            {
                clPolyPkt.Invers();
            }


            // Densification is called on the passed polyline itself, not on a copy, and only for a
            // positive step.
            if (dStep > 0)
            {
                clPolyPkt.PunktVerdichtung(dStep, true);
            }

            clPktKante.Clear();

            // Removes vertices that coincide in 2D within 1e-07 before any direction is taken,
            // since a zero-length segment has no direction.
            clPolyPkt.ClearIdentPoints_2D(1e-07);
            // Closed is read after this call to decide whether the first and last vertex wrap
            // around to each other.
            clPolyPkt.CheckClosed();


            // Each vertex emits one edge per counter value from nZaehlerStart to nZaehlerEnde-1.
            // The values mean 0 = normal of the incoming segment, 1 = corner bisector, and 2 =
            // normal of the outgoing segment. The default range 0..2 gives a fan of all three.
            for (int n_PolyIndex = 0; n_PolyIndex < clPolyPkt.Count; n_PolyIndex++)
            {
                nZaehlerStart = 0;
                nZaehlerEnde = 3;

                // An open polyline has no incoming segment at its first vertex, so only case 2
                // runs there (start 2, end 3).
                if (n_PolyIndex == 0 && !clPolyPkt.Closed)
                {
                    nZaehlerStart = 2;
                }

                // Likewise, the last vertex of an open polyline only gets case 0 (start 0, end 1).
                if (n_PolyIndex == clPolyPkt.Count - 1 && !clPolyPkt.Closed)
                {
                    nZaehlerEnde = 1;
                }

                bKompliziert = false;

                // Vertices with two neighbours choose their cases from the break angle. These are
                // every vertex of a closed polyline and the inner ones of an open one; j and k
                // wrap around for a closed one.
                if (n_PolyIndex == 0 && clPolyPkt.Closed ||
                    n_PolyIndex == clPolyPkt.Count - 1 && clPolyPkt.Closed ||
                    n_PolyIndex > 0 && n_PolyIndex < clPolyPkt.Count - 1)
                {
                    j = n_PolyIndex == 0 ? clPolyPkt.Count - 1 : n_PolyIndex - 1;
                    k = n_PolyIndex == clPolyPkt.Count - 1 ? 0 : n_PolyIndex + 1;

                    dWinkelGon = aldenorGeo.Brechungswinkel(clPolyPkt[j], clPolyPkt[n_PolyIndex], clPolyPkt[k]);

                    // Below 200 gon only the bisector edge (case 1) is made; for example, 180 gon
                    // gives start 1, end 2.
                    if (dWinkelGon < 200)
                    {
                        nZaehlerStart = 1;
                        nZaehlerEnde = 2;

                        if (dWinkelGon < 150)
                        {
                            // Under 150 gon the new edge may cross several earlier edges, so the
                            // backward trimming loop is used for this vertex.
                            bKompliziert = true;
                        }
                    }
                    else if (dWinkelGon - 200 < 5)
                    {
                        // Between 200 and 205 gon only the incoming normal (case 0) is made; a
                        // straight run at exactly 200 falls here. From 205 gon on, the defaults
                        // 0..2 stay and all three edges are made.
                        nZaehlerStart = 0;
                        nZaehlerEnde = 1;
                    }

                }

                for (int n_Zaehler = nZaehlerStart; n_Zaehler < nZaehlerEnde; n_Zaehler++)
                {

                    clEbene = null;
                    // The bisector case replaces this radius; the two normal cases use dHorizDist
                    // directly.
                    dR = dHorizDist;

                    // The offset point keeps the vertex height; the vertical shift is added only
                    // after all edges are trimmed.
                    dZ = clPolyPkt[n_PolyIndex].Z;

                    switch (n_Zaehler)
                    {
                        case 0:
                            j = n_PolyIndex == 0 ? clPolyPkt.Count - 1 : n_PolyIndex - 1;
                            dRichtung = aldenorGeo.Richtungswinkel(clPolyPkt[j], clPolyPkt[n_PolyIndex]);
                            // Subtracting 100 gon turns the incoming direction a quarter turn to
                            // the left; adding 400 keeps it in 0..400, so 30 - 100 = -70 becomes
                            // 330.
                            dRichtung -= 100;

                            if (dRichtung < 0)
                            {
                                dRichtung += 400;
                            }
                            break;
                        case 1:
                            j = n_PolyIndex == 0 ? clPolyPkt.Count - 1 : n_PolyIndex - 1;
                            k = n_PolyIndex == clPolyPkt.Count - 1 ? 0 : n_PolyIndex + 1;

                            // Both directions point from the vertex to its neighbours and are
                            // rounded to 5 decimals. If the next direction is smaller, 400 is
                            // added so the mean lies on the side swept clockwise from previous to
                            // next, which is the left of travel. For example, previous 200 and
                            // next 0 become 200 and 400, and the mean 300 points along -X for a
                            // northward run.
                            double dRichtungV = System.Math.Round(aldenorGeo.Richtungswinkel(clPolyPkt[n_PolyIndex], clPolyPkt[j]), 5);
                            double dRichtungN = System.Math.Round(aldenorGeo.Richtungswinkel(clPolyPkt[n_PolyIndex], clPolyPkt[k]), 5);



                            if (dRichtungN < dRichtungV)
                            {
                                dRichtungN += 400;
                            }
                            dRichtung = (dRichtungV + dRichtungN) * 0.5;


                            dBrechungsWinkel = aldenorGeo.Brechungswinkel(clPolyPkt[j], clPolyPkt[n_PolyIndex], clPolyPkt[k]);
                            // Half the break angle, divided by Rho into the radians Math.Sin
                            // expects, sets the bisector length so both adjacent segments end up
                            // dHorizDist away. A 100 gon corner gives 50 gon, sin 0.7071, so
                            // dHorizDist 2 becomes dR 2.83; at 200 gon the sine is 1 and dR equals
                            // dHorizDist.
                            dBrechungsWinkel *= 0.5;
                            dR = dHorizDist / System.Math.Sin(dBrechungsWinkel / aldenorGeo.Rho);
                            break;
                        case 2:
                            k = n_PolyIndex == clPolyPkt.Count - 1 ? 0 : n_PolyIndex + 1;
                            dRichtung = aldenorGeo.Richtungswinkel(clPolyPkt[n_PolyIndex], clPolyPkt[k]);
                            // Same left quarter turn as case 0, taken on the outgoing segment.
                            dRichtung -= 100;

                            if (dRichtung < 0)
                            {
                                dRichtung += 400;
                            }
                            break;
                    }

                    dRichtung = dRichtung / aldenorGeo.Rho;

                    clPkt1.Set(clPolyPkt[n_PolyIndex]);


                    // Sin goes to X and Cos to Y, so direction 0 points along +Y and 100 gon along
                    // +X; dR 2 at 300 gon gives X - 2 with Y unchanged.
                    clPkt2.Set(clPkt1.X + dR * System.Math.Sin(dRichtung), clPkt1.Y + dR * System.Math.Cos(dRichtung), dZ);

                    if (clEbene != null)
                    {
                        dZ = clEbene.Height(clPkt2);
                        clPkt2.Z = dZ;
                    }

                    Line3D clLine1 = new(clPkt1, clPkt2);

                    clPktKante.Add(clLine1);

                    // j is the edge made just before this one, which can belong to the previous
                    // vertex, so trimming works across vertex boundaries.
                    j = clPktKante.Count - 2;
                    if (j >= 0)
                    {
                        if (bKompliziert == false)
                        {
                            // Simple corners: if the new edge crosses the previous one, its end is
                            // moved onto the previous edge's end. Edges fanned from the same
                            // vertex share their start point, so an intersection at either start
                            // point is ignored.
                            if (clPktKante[clPktKante.Count - 1].Intersect(clPktKante[j], clPkt0))
                            {
                                if (!clPkt0.IDENT_2D(clPktKante[clPktKante.Count - 1].Pkt0) && !clPkt0.IDENT_2D(clPktKante[j].Pkt0))
                                {
                                    clPktKante[clPktKante.Count - 1].Pkt1.Set(clPktKante[j].Pkt1);
                                }
                            }
                        }
                        else
                        {
                            // Sharp corners: walk back over earlier edges while each still crosses
                            // the new edge, pulling their ends onto the new edge's end. The walk
                            // stops at the first edge that does not cross, or after edge 0; here
                            // hits at a start point are not excluded.
                            do
                            {
                                bAbgesetzt = clPktKante[clPktKante.Count - 1].Intersect(clPktKante[j], clPkt0);
                                if (bAbgesetzt)
                                {
                                    clPktKante[j].Pkt1.Set(clPktKante[clPktKante.Count - 1].Pkt1);
                                }
                                j--;
                            } while (j >= 0 & bAbgesetzt);
                        }
                    }
                }
            }



            // Closing pass, run for open polylines too: the first edge is tested against edges
            // from the last one backwards, and each crossing edge's end is pulled onto the first
            // edge's end until one does not cross. Edge 0 is never tested against itself, because
            // the loop requires j > 0.
            j = clPktKante.Count - 1;
            do
            {
                bAbgesetzt = clPktKante[0].Intersect(clPktKante[j], clPkt0);
                if (bAbgesetzt)
                {
                    clPktKante[j].Pkt1.Set(clPktKante[0].Pkt1);
                }
                j--;
            } while (j > 0 & bAbgesetzt);





            // The vertical offset applies only to the end points; start points stay on the
            // original vertices.
            for (int n_Index = 0; n_Index < clPktKante.Count; n_Index++)
            {
                clPktKante[n_Index].Pkt1.Z += dVertDist;
            }



            // Restores the caller's vertex order and reverses the edges so they follow the
            // original direction.
            if (bLinks == false)
            {
                clPolyPkt.Invers();
                clPktKante.Reverse();
            }


            return true;
        }

        /// <summary>
        /// Reads the offset settings from clParameter, optionally generalizes a copy of the input,
        /// and computes the offset polyline through the method number below. clPktKanten is filled
        /// only by the chosen routine; the zero-distance path leaves it null.
        /// </summary>
        public static bool Poly3D_Versetzen(aldenor.GEO.PolyLine3D clPolyPkt, out aldenor.GEO.PolyLine3D clNewPolyPkt, out List<aldenor.GEO.Line3D> clPktKanten, CL_aldenorPolyOffsetParameter clParameter)
        {
            double dStep = clParameter.m_dStep;
            double dHorizDist = clParameter.m_dHorizDist;
            double dVertDist = clParameter.m_dVertDist;
            bool bLinks = clParameter.m_bDoLinksVomPolygon;

            // Without generalization the caller's polyline itself is passed on; with it, only the
            // copy is generalized.
            aldenor.GEO.PolyLine3D clPoly_true = clPolyPkt;

            clNewPolyPkt = new aldenor.GEO.PolyLine3D();
            clPktKanten = null;

            if (clParameter.m_bGeneralisieren == true)
            {
                clPoly_true = new aldenor.GEO.PolyLine3D(clPolyPkt);
                clPoly_true.PunkteGeneralisieren(clParameter.m_dGeneralisierungsRadius);
            }

            // A zero horizontal distance needs no geometry: the result is a copy raised by
            // dVertDist, so a vertex at Z 100 with dVertDist 2 ends at Z 102, and true is
            // returned.
            if (dHorizDist == 0)
            {
                clNewPolyPkt = new aldenor.GEO.PolyLine3D(clPoly_true);
                if (dVertDist != 0)
                {
                    for (int n_Index = 0; n_Index < clNewPolyPkt.Count; n_Index++)
                    {
                        clNewPolyPkt[n_Index].Z += dVertDist;
                    }
                }
                return true;
            }

            // Fixed at 6, so Poly3D_Versetzen_V6 computes the result and its return value goes to
            // the caller.
            int nMethode = 6;
            bool bResult = false;
            switch (nMethode)
            {
                case 1:
                    break;
                case 2:
                    bResult = Poly3D_Versetzen_V2(clPoly_true, out clNewPolyPkt, out clPktKanten, dStep, dHorizDist, dVertDist, bLinks);
                    break;
                case 3:
                    bResult = Poly3D_Versetzen_V3(clPoly_true, out clNewPolyPkt, out clPktKanten, dStep, dHorizDist, dVertDist, bLinks);
                    break;
                case 4:
                    bResult = Poly3D_Versetzen_V4(clPoly_true, out clNewPolyPkt, out clPktKanten, dStep, dHorizDist, dVertDist, bLinks);
                    break;
                case 5:
                    bResult = Poly3D_Versetzen_V5(clPoly_true, out clNewPolyPkt, out clPktKanten, dStep, dHorizDist, dVertDist, bLinks);
                    break;
                case 6:
                    bResult = Poly3D_Versetzen_V6(clPoly_true, out clNewPolyPkt, out clPktKanten, dStep, dHorizDist, dVertDist, bLinks);
                    break;
                case 100:
                    List<PolyLine3D> clPolyList;
                    PolyLine3D clKonturLinie;

                    bResult = Poly3D_Offset_EX(null, clPoly_true, out clPolyList, out clKonturLinie, dHorizDist, dVertDist, bLinks);

                    if (clPolyList.Count > 0)
                    {
                        clNewPolyPkt = clPolyList[0];
                    }

                    break;
            }

            return bResult;
        }

        /// <summary>
        /// Convenience overload for callers that need only the edge lines; the offset polyline is
        /// discarded.
        /// </summary>
        public static bool Poly3D_Versetzen(aldenor.GEO.PolyLine3D clPolyPkt, out List<aldenor.GEO.Line3D> clPktKanten, CL_aldenorPolyOffsetParameter clParameter)
        {
            aldenor.GEO.PolyLine3D clNewPolyPkt;
            return Poly3D_Versetzen(clPolyPkt, out clNewPolyPkt, out clPktKanten, clParameter);
        }

        /// <summary>
        /// Sets bLinks to whether clPoint lies left of the polyline's direction; it stays true when
        /// the polyline has fewer than two points.
        /// </summary>
        public static void GetSideOfPoly(Point3D clPoint, PolyLine3D clPolyPkt, out bool bLinks)
        {
            bLinks = true;



            if (clPolyPkt.Count < 2)
            {
                return;
            }

            double dWinkelGon;
            double dA;

            // With two points, the point's direction from the first vertex minus the line's
            // direction is wrapped to 0..400, and above 200 means left. For example, a line along
            // +Y (0 gon) with the point at 300 gon on the -X side gives 300 > 200, which is left.
            if (clPolyPkt.Count == 2)
            {
                dWinkelGon = aldenorGeo.Richtungswinkel(clPolyPkt[0], clPolyPkt[1]);
                dA = aldenorGeo.Richtungswinkel(clPolyPkt[0], clPoint);
                dWinkelGon = dA - dWinkelGon;
                if (dWinkelGon < 0)
                {
                    dWinkelGon += 400;
                }

                if (dWinkelGon > 200)
                {
                    bLinks = true;
                    return;
                }
                else
                {
                    bLinks = false;
                    return;
                }
            }

            int i_Index_FromClPoint = 0;

            double dDistanceFromClPoint = clPoint.Distance2D(clPolyPkt[0]);
            double dTempDistance;


            int i_IndexANext = 0, i_IndexA = 0, i_IndexAPrev = 0;


            // zunächst Index vom Polygon der am nächsten liegt ermitteln
            for (int i = 1; i < clPolyPkt.Count; i++)
            {
                dTempDistance = clPoint.Distance2D(clPolyPkt[i]);
                // The strict comparison keeps the first of several equally near vertices.
                if (dTempDistance < dDistanceFromClPoint)
                {
                    i_Index_FromClPoint = i;
                    dDistanceFromClPoint = dTempDistance;
                }

            }

            // The nearest vertex A is judged together with its neighbours; a closed polyline wraps
            // the indices at both ends.
            i_IndexAPrev = i_Index_FromClPoint - 1;
            i_IndexA = i_Index_FromClPoint;
            i_IndexANext = i_Index_FromClPoint + 1;

            if (clPolyPkt.Closed == true)
            {
                if (i_Index_FromClPoint == 0)
                {
                    i_IndexAPrev = clPolyPkt.Count - 1;
                }

                if (i_Index_FromClPoint == clPolyPkt.Count - 1)
                {
                    i_IndexANext = 0;
                }
            }
            else
            {
                // At the ends of an open polyline the index triple is shifted inward to vertices
                // 0,1,2 or to the last three, because an end vertex lacks a neighbour; Count is at
                // least 3 here.
                if (i_Index_FromClPoint == 0)
                {
                    i_IndexAPrev = 0;
                    i_IndexA = 1;
                    i_IndexANext = 2;
                }
                if (i_Index_FromClPoint == clPolyPkt.Count - 1)
                {
                    i_IndexAPrev = i_Index_FromClPoint - 2;
                    i_IndexA = i_Index_FromClPoint - 1;
                    i_IndexANext = i_Index_FromClPoint;
                }
            }


            // Compares the polyline's break angle at A with the angle from the previous vertex
            // through A to the point; a larger polyline angle gives left, otherwise right.
            dWinkelGon = aldenorGeo.Brechungswinkel(clPolyPkt[i_IndexAPrev], clPolyPkt[i_IndexA], clPolyPkt[i_IndexANext]);
            dA = aldenorGeo.Brechungswinkel(clPolyPkt[i_IndexAPrev], clPolyPkt[i_IndexA], clPoint);

            if (dWinkelGon > dA)
            {
                bLinks = true;
                return;
            }
            else
            {
                bLinks = false;
                return;
            }
        }


        /// <summary>
        /// Flips the side flag on the passed parameter object itself, so it stays flipped for later
        /// calls, then creates a new offset entity; no existing entity is removed here.
        /// </summary>
        public static VectorDraw.Professional.vdObjects.vdHandle ChangeSidePoly3DOffset(vdDocument clVdDocument, CL_aldenorPolyOffsetParameter clParameter, out aldenor.GEO.PolyLine3D clPltPoly, CL_aldenorXData clXData)
        {
            clParameter.m_bDoLinksVomPolygon = !clParameter.m_bDoLinksVomPolygon;

            return CreatePoly3DOffset(clVdDocument, clParameter, out clPltPoly);
        }

        public static VectorDraw.Professional.vdObjects.vdHandle ChangeSidePoly3DOffset(vdDocument clVdDocument, CL_aldenorPolyOffsetParameter clParameter, out aldenor.GEO.PolyLine3D clPltPoly)
        {
            return ChangeSidePoly3DOffset(clVdDocument, clParameter, out clPltPoly, null);
        }

        /// <summary>
        /// Variant of CreatePoly3DOffset that repeats the generalization and zero-distance handling
        /// itself and calls Poly3D_Versetzen_V2 directly. Returns the new entity's handle, or null
        /// when nothing was drawn.
        /// </summary>
        public static vdHandle CreatePoly3DOffset_V2(vdDocument clVdDocument, CL_aldenorPolyOffsetParameter clParameter, out aldenor.GEO.PolyLine3D clPltPoly, CL_aldenorXData clXData)
        {
            List<aldenor.GEO.Line3D> clPktKante = new List<aldenor.GEO.Line3D>();

            // The active layer is only the fallback; since m_csLayer defaults to "0", it is used
            // only when m_csLayer was set to null or empty.
            string csLayerName = clVdDocument.ActiveLayer.Name;
            vdHandle clLastCreated = null;

            clPltPoly = null;

            bool bSucceeded = false;

            aldenor.GEO.PolyLine3D clTempPoly = clParameter.m_clPoly;

            if (clParameter.m_bGeneralisieren == true)
            {
                clTempPoly = new aldenor.GEO.PolyLine3D(clParameter.m_clPoly);
                clTempPoly.PunkteGeneralisieren(clParameter.m_dGeneralisierungsRadius);
            }

            if (clParameter.m_dHorizDist == 0)
            {
                clPltPoly = new aldenor.GEO.PolyLine3D(clTempPoly);
                if (clParameter.m_dVertDist != 0)
                {
                    for (int n_Index = 0; n_Index < clPltPoly.Count; n_Index++)
                    {
                        clPltPoly[n_Index].Z += clParameter.m_dVertDist;
                    }
                }
                bSucceeded = true;
            }
            else
            {
                bSucceeded = Poly3D_Versetzen_V2(clTempPoly, out clPltPoly, out clPktKante, clParameter.m_dStep, clParameter.m_dHorizDist, clParameter.m_dVertDist, clParameter.m_bDoLinksVomPolygon);
            }

            if (bSucceeded == true)
            {
                if (string.IsNullOrEmpty(clParameter.m_csLayer) == false)
                {
                    csLayerName = clParameter.m_csLayer;
                }

                // A result with fewer than two points draws nothing, skips the redraw, and returns
                // null.
                if (clPltPoly.Count > 1)
                {
                    // Thinning changes the result before drawing: Do_2D uses the angle limit
                    // m_dMaxWkl, and any other non-None value uses the tolerance m_dToleranz in
                    // 3D.
                    if (clParameter.m_eAusduennen != CL_aldenorPolyOffsetParameter.eAusduennen.None)
                    {
                        if (clParameter.m_eAusduennen == CL_aldenorPolyOffsetParameter.eAusduennen.Do_2D)
                        {
                            clPltPoly.PunkteAusduennen_2D(clParameter.m_dMaxWkl);
                        }
                        else
                        {
                            clPltPoly.PunkteAusduennen_3D(clParameter.m_dToleranz);
                        }
                    }

                    // The entity gets the parameter's pen width, color index, line style and
                    // scale; highlighting happens only when a handle came back and
                    // m_bAutoHighlight is set.
                    clLastCreated = CreatePolyline3D(clVdDocument, clPltPoly, clParameter.m_dPenWidth, csLayerName, clParameter.m_nColorIndex, clParameter.m_csLineStyle, clParameter.m_dLineScale, clXData);

                    if (clLastCreated != null & clParameter.m_bAutoHighlight == true)
                    {
                        HighLightEntity(clVdDocument, clLastCreated, true);
                    }

                    clVdDocument.Redraw(true);
                }
            }
            return clLastCreated;
        }


        /// <summary>
        /// Main entry: offsets m_clPoly through Poly3D_Versetzen with the same parameter object,
        /// then thins, draws, highlights and redraws the result like the V2 variant.
        /// </summary>
        public static vdHandle CreatePoly3DOffset(vdDocument clVdDocument, CL_aldenorPolyOffsetParameter clParameter, out aldenor.GEO.PolyLine3D clPltPoly, CL_aldenorXData clXData)
        {
            List<aldenor.GEO.Line3D> clPktKante = new List<aldenor.GEO.Line3D>();

            string csLayerName = clVdDocument.ActiveLayer.Name;
            vdHandle clLastCreated = null;

            clPltPoly = null;


            // m_clPoly is passed as is; any generalization works on a copy inside
            // Poly3D_Versetzen.
            if (Poly3D_Versetzen(clParameter.m_clPoly, out clPltPoly, out clPktKante, clParameter))
            {
                if (string.IsNullOrEmpty(clParameter.m_csLayer) == false)
                {
                    csLayerName = clParameter.m_csLayer;
                }

                if (clPltPoly.Count > 1)
                {
                    if (clParameter.m_eAusduennen != CL_aldenorPolyOffsetParameter.eAusduennen.None)
                    {
                        if (clParameter.m_eAusduennen == CL_aldenorPolyOffsetParameter.eAusduennen.Do_2D)
                        {
                            clPltPoly.PunkteAusduennen_2D(clParameter.m_dMaxWkl);
                        }
                        else
                        {
                            clPltPoly.PunkteAusduennen_3D(clParameter.m_dToleranz);
                        }
                    }

                    clLastCreated = CreatePolyline3D(clVdDocument, clPltPoly, clParameter.m_dPenWidth, csLayerName, clParameter.m_nColorIndex, clParameter.m_csLineStyle, clParameter.m_dLineScale, clXData);

                    if (clLastCreated != null && clParameter.m_bAutoHighlight == true)
                    {
                        HighLightEntity(clVdDocument, clLastCreated, true);
                    }

                    clVdDocument.Redraw(true);
                }
            }
            return clLastCreated;
        }

        /// <summary>
        /// Overload without extended data.
        /// </summary>
        public static vdHandle CreatePoly3DOffset(vdDocument clVdDocument, CL_aldenorPolyOffsetParameter clParameter, out aldenor.GEO.PolyLine3D clPltPoly)
        {
            return CreatePoly3DOffset(clVdDocument, clParameter, out clPltPoly, null);
        }
    }

    /// <summary>
    /// Settings for one offset run plus the drawing attributes of the result; the same object is
    /// read by Poly3D_Versetzen and the Create methods, and ChangeSidePoly3DOffset changes it.
    /// </summary>
    public class CL_aldenorPolyOffsetParameter
    {
        public string m_csLayer = "0";
        public int m_nColorIndex = 4;
        public double m_dPenWidth = 0;
        public string m_csLineStyle = "SOLID";
        public double m_dLineScale = 1;


        public bool m_bAutoHighlight = false;
        /// <summary>
        /// True offsets to the left of the vertex order; false makes the offset routine reverse the
        /// polyline first.
        /// </summary>
        public bool m_bDoLinksVomPolygon = true;
        /// <summary>
        /// Passed on as the densification step; Poly3D_Versetzen_V1 densifies only when it is above
        /// zero.
        /// </summary>
        public double m_dStep = 5;
        /// <summary>
        /// Horizontal offset distance; 0 skips the geometry and only raises Z by m_dVertDist.
        /// </summary>
        public double m_dHorizDist = 2;
        public double m_dVertDist = 2;

        /// <summary>
        /// Several alias names map onto the three values, so Winkel equals Do_2D and Weg equals
        /// Do_3D.
        /// </summary>
        public enum eAusduennen { None = 0, Do_2D = 1, Do_3D = 2, Nein = None, NONE = None, Aus = None, _2D = Do_2D, Winkel = Do_2D, _3D = Do_3D, Weg = Do_3D, PTK_AUSDUENNEN_JA = Do_3D };

        public eAusduennen m_eAusduennen = eAusduennen.None;

        /// <summary>
        /// Angle limit for 2D thinning; only used when m_eAusduennen is Do_2D.
        /// </summary>
        public double m_dMaxWkl = 0.5;
        /// <summary>
        /// Tolerance for 3D thinning; only used for non-None values other than Do_2D.
        /// </summary>
        public double m_dToleranz = 0.000_010;

        /// <summary>
        /// Input polyline; null by default and in the result of CloneWithoutPolyline.
        /// </summary>
        public aldenor.GEO.PolyLine3D m_clPoly = null;

        /// <summary>
        /// When set, the input is generalized with m_dGeneralisierungsRadius on a copy before
        /// offsetting.
        /// </summary>
        public bool m_bGeneralisieren = false;
        public double m_dGeneralisierungsRadius = 0.01;

        public CL_aldenorPolyOffsetParameter()
        {
        }

        /// <summary>
        /// Full copy whose polyline is a separate PolyLine3D object built from m_clPoly.
        /// </summary>
        public CL_aldenorPolyOffsetParameter Clone()
        {
            CL_aldenorPolyOffsetParameter clClone = new CL_aldenorPolyOffsetParameter() { m_csLayer = m_csLayer, m_nColorIndex = m_nColorIndex, m_dPenWidth = m_dPenWidth, m_csLineStyle = m_csLineStyle, m_dLineScale = m_dLineScale, m_bAutoHighlight = m_bAutoHighlight, m_bDoLinksVomPolygon = m_bDoLinksVomPolygon, m_dStep = m_dStep, m_dHorizDist = m_dHorizDist, m_dVertDist = m_dVertDist, m_eAusduennen = m_eAusduennen, m_dMaxWkl = m_dMaxWkl, m_dToleranz = m_dToleranz, m_clPoly = new PolyLine3D(m_clPoly), m_bGeneralisieren = m_bGeneralisieren, m_dGeneralisierungsRadius = m_dGeneralisierungsRadius };
            return clClone;
        }

        public CL_aldenorPolyOffsetParameter CloneWithoutPolyline()
        {
            CL_aldenorPolyOffsetParameter clClone = new CL_aldenorPolyOffsetParameter() { m_csLayer = m_csLayer, m_nColorIndex = m_nColorIndex, m_dPenWidth = m_dPenWidth, m_csLineStyle = m_csLineStyle, m_dLineScale = m_dLineScale, m_bAutoHighlight = m_bAutoHighlight, m_bDoLinksVomPolygon = m_bDoLinksVomPolygon, m_dStep = m_dStep, m_dHorizDist = m_dHorizDist, m_dVertDist = m_dVertDist, m_eAusduennen = m_eAusduennen, m_dMaxWkl = m_dMaxWkl, m_dToleranz = m_dToleranz, m_clPoly = null, m_bGeneralisieren = m_bGeneralisieren, m_dGeneralisierungsRadius = m_dGeneralisierungsRadius };
            return clClone;
        }

        /// <summary>
        /// Overwrites every setting of the target; the polyline is copied into a new PolyLine3D
        /// when present and set to null otherwise.
        /// </summary>
        public void CopyTo(CL_aldenorPolyOffsetParameter clTargetItem)
        {
            clTargetItem.m_csLayer = m_csLayer;
            clTargetItem.m_nColorIndex = m_nColorIndex;
            clTargetItem.m_dPenWidth = m_dPenWidth;
            clTargetItem.m_csLineStyle = m_csLineStyle;
            clTargetItem.m_dLineScale = m_dLineScale;
            clTargetItem.m_bAutoHighlight = m_bAutoHighlight;
            clTargetItem.m_bDoLinksVomPolygon = m_bDoLinksVomPolygon;
            clTargetItem.m_dStep = m_dStep;
            clTargetItem.m_dHorizDist = m_dHorizDist;
            clTargetItem.m_dVertDist = m_dVertDist;
            clTargetItem.m_eAusduennen = m_eAusduennen;
            clTargetItem.m_dMaxWkl = m_dMaxWkl;
            clTargetItem.m_dToleranz = m_dToleranz;
            clTargetItem.m_clPoly = m_clPoly == null ? null : new PolyLine3D(m_clPoly);
            clTargetItem.m_bGeneralisieren = m_bGeneralisieren;
            clTargetItem.m_dGeneralisierungsRadius = m_dGeneralisierungsRadius;
        }

        /// <summary>
        /// Same as CopyTo, but the target's own m_clPoly is left as it was.
        /// </summary>
        public void CopyTo_ExceptPolyline(CL_aldenorPolyOffsetParameter clTargetItem)
        {
            clTargetItem.m_csLayer = m_csLayer;
            clTargetItem.m_nColorIndex = m_nColorIndex;
            clTargetItem.m_dPenWidth = m_dPenWidth;
            clTargetItem.m_csLineStyle = m_csLineStyle;
            clTargetItem.m_dLineScale = m_dLineScale;
            clTargetItem.m_bAutoHighlight = m_bAutoHighlight;
            clTargetItem.m_bDoLinksVomPolygon = m_bDoLinksVomPolygon;
            clTargetItem.m_dStep = m_dStep;
            clTargetItem.m_dHorizDist = m_dHorizDist;
            clTargetItem.m_dVertDist = m_dVertDist;
            clTargetItem.m_eAusduennen = m_eAusduennen;
            clTargetItem.m_dMaxWkl = m_dMaxWkl;
            clTargetItem.m_dToleranz = m_dToleranz;
            clTargetItem.m_bGeneralisieren = m_bGeneralisieren;
            clTargetItem.m_dGeneralisierungsRadius = m_dGeneralisierungsRadius;
        }
    }
}
