/*
 * Builds the plan-view overlap polygon of two triangles in fixed arrays, with two values per point
 * in m_dZD1L and m_dZD2H. FlaechenSchnittTriang maps the second triangle into the unit-triangle
 * frame of the first and clips it against x = 0, y = 0 and x + y = 1. It then prunes points and
 * maps the result back, and OutOfNormDreieck rejects polygons that fall outside the frame after
 * each clip. Cut2Triangs adds both triangles' values at the points, and FindPktDLine then finds
 * where those values become equal. m_nAnzPkt counts the valid entries, and slots beyond it keep
 * old data.
 */
using System;
/*
Reference Point3D from aldenorGEO
*/

namespace aldenor.DGM
{
    /// <summary>
    /// General operations for volume polygons.
    /// </summary>
    public class CL_melbeVik_VolFlaeche
    {
        internal const int MAX_PKT_VOLFLAECHE = 15;    //max 15 points
        internal int m_nAnzPkt;
        internal aldenor.GEO.Point3D[] m_Pkt = new aldenor.GEO.Point3D[MAX_PKT_VOLFLAECHE];
        /// <summary>
        /// m_dZD1L and m_dZD2H run parallel to m_Pkt, with entry i of each belonging to point i.
        /// Once values are filled, any shift of points must shift all three arrays together.
        /// </summary>
        internal double[] m_dZD1L = new double[MAX_PKT_VOLFLAECHE], m_dZD2H = new double[MAX_PKT_VOLFLAECHE];

        public CL_melbeVik_VolFlaeche()
        {
            m_nAnzPkt = 0;
            for (int i = 0; i < MAX_PKT_VOLFLAECHE; i++)
            {
                m_Pkt[i] = new aldenor.GEO.Point3D();
                m_dZD1L[i] = m_dZD2H[i] = 0.0;
            }
        }

        public aldenor.GEO.Point3D[] Points { get { return m_Pkt; } }

        public int Count { get { return m_nAnzPkt; } }


        /// <summary>
        /// Out of norm triangle.
        /// Test if volume plane is out of plumb area.
        /// </summary>
        /// <returns>true, if out of normal triangle.</returns>
        internal bool OutOfNormDreieck()
        {
            // Works in the frame where the first triangle is (0,0), (1,0), (0,1). Returns true
            // when the bounding box lies wholly at or beyond one of x = 0, x = 1, y = 0 or y = 1,
            // or when every point is on or above x + y = 1. A polygon that only touches the
            // boundary counts as outside, and an empty polygon returns true.
            double xmin, xmax, ymin, ymax;

            xmin = m_Pkt[0].X;
            xmax = m_Pkt[0].X;
            for (int i = 1; i < m_nAnzPkt; i++)
            {
                xmin = Math.Min(m_Pkt[i].X, xmin);
                xmax = Math.Max(m_Pkt[i].X, xmax);
            }
            if (xmin >= 1.0) return true;
            if (xmax <= 0) return true;

            ymin = m_Pkt[0].Y;
            ymax = m_Pkt[0].Y;
            for (int i = 1; i < m_nAnzPkt; i++)
            {
                ymin = Math.Min(m_Pkt[i].Y, ymin);
                ymax = Math.Max(m_Pkt[i].Y, ymax);
            }
            if (ymin >= 1.0) return true;
            if (ymax <= 0) return true;

            int n = 0;
            for (int i = 0; i < m_nAnzPkt; i++)
            {
                // Example: (0.6, 0.5) counts here, since 0.5 >= 1 - 0.6 = 0.4.
                if (m_Pkt[i].Y >= (1.0 - m_Pkt[i].X)) n++;
            }
            if (n == m_nAnzPkt) return true;

            return false;
        }

        /// <summary>
        /// Result points go to m_Pkt in world X and Y. m_nAnzPkt ends at 0 when triangle 1 is
        /// degenerate, when no area is shared, or when fewer than three distinct points remain.
        /// Each clip rewrites m_Pkt in place, using n as the working count.
        /// </summary>
        public void FlaechenSchnittTriang(CL_melbeVik_VolTriang clDreieck1, CL_melbeVik_VolTriang clDreieck2)
        {

            int i, j, k, n, nSu = 0, nI = 0, nL = 0;
            int nPS, nPUm;
            double det, d, a, b, c, d3, d4;
            aldenor.GEO.Point3D ptDS = new aldenor.GEO.Point3D();
            aldenor.GEO.Point3D ptUm = new aldenor.GEO.Point3D();
            aldenor.GEO.Point3D pt0 = new aldenor.GEO.Point3D(), pt1 = new aldenor.GEO.Point3D();
            aldenor.GEO.Point3D ptSpalte = new aldenor.GEO.Point3D();
            aldenor.GEO.Point3D ptZeile = new aldenor.GEO.Point3D();
            aldenor.GEO.Point3D ptS = new aldenor.GEO.Point3D();

            m_nAnzPkt = 0;
            // When TriangInTriang reports one triangle within the other, the inner triangle's
            // vertices are the result and no clipping is done.
            if (clDreieck1.TriangInTriang(clDreieck2))
            {
                for (i = 0; i < 3; i++)
                {
                    m_Pkt[i].Set(clDreieck1.m_Koordinaten[i]);
                }
                m_nAnzPkt = 3; return;
            }
            if (clDreieck2.TriangInTriang(clDreieck1))
            {
                for (i = 0; i < 3; i++)
                {
                    m_Pkt[i].Set(clDreieck2.m_Koordinaten[i]);
                }
                m_nAnzPkt = 3; return;
            }

            /*
             * Trafo auf normiertes Dreieck ((0,0),(1,0),(0,1)):
             * x2 = x0+ (x3-x1)*t1 + (x4-x1)*t2
             * y2 = y0+ (y3-y1)*t1 + (y4-y1)*t2
             * t1 = ((y0-y2)*(x4-x1)+(x2-x0)(y4-y1))/((x3-x1)*(y4-y1) - (x4-x1)*(y3-y1))
             * t2 = ((y0-y2)*(x1-x3)+(x2-x0)(y1-y3))/((x3-x1)*(y4-y1) - (x4-x1)*(y3-y1))
             */


            c = clDreieck1.m_Koordinaten[1].X - clDreieck1.m_Koordinaten[2].X;
            // Vertex 2 of triangle 1 becomes the origin, edge (a, b) to vertex 0 the x-axis and
            // edge (c, d) to vertex 1 the y-axis, so triangle 1 maps to (1,0), (0,1), (0,0).
            d = clDreieck1.m_Koordinaten[1].Y - clDreieck1.m_Koordinaten[2].Y;
            a = clDreieck1.m_Koordinaten[0].X - clDreieck1.m_Koordinaten[2].X;
            b = clDreieck1.m_Koordinaten[0].Y - clDreieck1.m_Koordinaten[2].Y;
            det = a * d - c * b;
            // det is the cross product of the two edges. Zero means triangle 1's vertices are
            // collinear and no frame exists, so the result stays empty.
            if (det == 0.0) return;

            for (i = 0; i < 3; i++)
            {
                d3 = clDreieck2.m_Koordinaten[i].X - clDreieck1.m_Koordinaten[2].X;
                d4 = clDreieck2.m_Koordinaten[i].Y - clDreieck1.m_Koordinaten[2].Y;
                // Solves d3 = a*x + c*y and d4 = b*x + d*y by Cramer's rule. Example: triangle 1
                // (2,0), (0,2), (0,0) gives a 2, b 0, c 0, d 2 and det 4, so point (1,1) maps to
                // (0.5, 0.5).
                m_Pkt[i].X = (d * d3 - c * d4) / det;
                m_Pkt[i].Y = (a * d4 - b * d3) / det;
                m_Pkt[i].Z = 0.0;
            }
            n = 3;

            /*
             * Test auf Schnitt des Dreiecks 2 mit der y-Achse (Unstetigkeit)
             */
            double xmin, xmax, ymin, ymax;
            // The clip against x = 0 runs only when points lie strictly on both sides of it.
            xmin = m_Pkt[0].X;
            xmax = m_Pkt[0].X;
            for (i = 1; i < n; i++)
            {
                xmin = Math.Min(m_Pkt[i].X, xmin);
                xmax = Math.Max(m_Pkt[i].X, xmax);
            }
            if ((xmin < 0.0) && (xmax > 0.0))
            {
                /* Spalte muesste nur falls: */
                for (i = 0; i < n; i++)
                {
                    // Finds the edge from a point with x <= 0 to one with x > 0; nSu is that
                    // positive point.
                    nSu = (i + 1) % n;
                    if ((m_Pkt[i].X <= 0.0) && (m_Pkt[nSu].X > 0.0)) break;
                }
                // Rotating left nSu times moves that positive point to index 0. For a convex
                // polygon, the positive points then form a run at the start.
                for (i = 0; i < nSu; i++)
                {/* Zaehler mod ist nicht effektiv!*/
                    ptDS.Set(m_Pkt[0]);
                    for (k = 0; k < n - 1; k++)
                    {
                        m_Pkt[k].Set(m_Pkt[k + 1]);
                    }
                    m_Pkt[n - 1].Set(ptDS);
                }
                /* x=0 faellt dann zwischen pt.p.nPS und p.p.nPS+1, man suche das negative(times 0) */
                for (i = 0; i < n; i++)
                {
                    if (m_Pkt[i].X <= 0.0) break;
                }
                // nPS is the last point with x > 0 and nPUm the first with x <= 0; index 0 is
                // positive after the rotation, so nPS is at least 0.
                nPS = i - 1;
                nPUm = i;
                ptDS.X = 0.0;
                ptDS.Z = 0.0;
                if (m_Pkt[nPUm].X == 0.0)
                {
                    ptDS.Y = m_Pkt[nPUm].Y;
                }
                else if (m_Pkt[nPS].Y == m_Pkt[nPUm].Y)
                {
                    ptDS.Y = m_Pkt[nPS].Y;
                }
                else
                {
                    // Interpolates y at x = 0 along edge nPS to nPUm. The two earlier branches
                    // give the exact y for a point already on the line and for a horizontal edge.
                    ptDS.Y = m_Pkt[nPS].Y - (m_Pkt[nPUm].Y - m_Pkt[nPS].Y) * m_Pkt[nPS].X / (m_Pkt[nPUm].X - m_Pkt[nPS].X);
                }
                ptUm.X = -1.0;
                // nSu is the next positive point after nPUm, and nL, the point before it, is the
                // last non-positive one, so edge nL to nSu crosses back over x = 0.
                for (j = (nPUm + 1) % n; j != nPUm; j = (j + 1) % n)
                {
                    /* Suche naechsten positiven Punkt */

                    if (m_Pkt[j].X > 0.0) break;
                }
                nSu = j;
                if (j == 0)
                {
                    nL = n - 1;
                }
                else
                {
                    nL = j - 1;
                }
                // A second cut point ptUm is built unless the non-positive run is the single point
                // nPUm lying exactly on x = 0, which ptDS already covers. ptUm.X staying -1 marks
                // that no second point exists.
                if ((nL != nPUm) || (m_Pkt[nL].X != 0.0))
                {
                    /* es gibt Fläche */
                    ptUm.X = 0.0;
                    ptUm.Z = 0.0;
                    if (m_Pkt[nL].X == 0.0)
                    {
                        ptUm.Y = m_Pkt[nL].Y;
                    }
                    else if (m_Pkt[nL].Y == m_Pkt[nSu].Y)
                    {
                        ptUm.Y = m_Pkt[nL].Y;
                    }
                    else
                    {
                        ptUm.Y = m_Pkt[nL].Y - (m_Pkt[nSu].Y - m_Pkt[nL].Y) * m_Pkt[nL].X / (m_Pkt[nSu].X - m_Pkt[nL].X);
                    }
                }
                // The polygon becomes the positive run plus ptDS and possibly ptUm, and n is cut
                // there. Example: (0.5,0.2), (-0.5,0.2), (-0.5,0.6) needs no rotation, gives ptDS
                // (0,0.2) and ptUm (0,0.4), and ends as (0.5,0.2), (0,0.2), (0,0.4).
                m_Pkt[nPUm].Set(ptDS);
                j = nPUm;
                if (ptUm.X >= 0.0)
                {
                    j++;
                    m_Pkt[j].Set(ptUm);
                    n = j + 1;
                }
                m_nAnzPkt = n;
                // A clipped polygon that misses or only touches the unit triangle is rejected at
                // once.
                if (OutOfNormDreieck())
                {
                    m_nAnzPkt = 0; return;
                }
            }
            /*
             * Test auf Schnitt des Dreiecks 2 mit der x-Achse (y=0) (Unstetigkeit)
             */
            ymin = m_Pkt[0].Y;
            // Same clip as above against y = 0, with the roles of x and y swapped.
            ymax = m_Pkt[0].Y;
            for (i = 1; i < n; i++)
            {
                ymin = Math.Min(m_Pkt[i].Y, ymin);
                ymax = Math.Max(m_Pkt[i].Y, ymax);
            }
            if ((ymin < 0.0) && (ymax > 0.0))
            {
                /* Spalte muesste nur falls: */
                for (i = 0; i < n; i++)
                {
                    nSu = (i + 1) % n;
                    if ((m_Pkt[i].Y <= 0.0) && (m_Pkt[nSu].Y > 0.0)) break;
                }
                for (j = 0; j < nSu; j++)
                {/* Zaehler mod ist nicht effektiv!*/
                    ptDS.Set(m_Pkt[0]);
                    for (k = 0; k < n - 1; k++)
                    {
                        m_Pkt[k].Set(m_Pkt[k + 1]);
                    }
                    m_Pkt[n - 1].Set(ptDS);
                }
                /* y=0 faellt dann zwischen pt.p.nPS und p.p.nPS+1, man suche das negative(times 0) */
                for (i = 0; i < n; i++)
                {
                    if (m_Pkt[i].Y <= 0.0) break;
                }
                nPS = i - 1;
                nPUm = i;
                ptDS.Y = 0.0;
                ptDS.Z = 0.0;
                if (m_Pkt[nPUm].Y == 0.0)
                {
                    ptDS.X = m_Pkt[nPUm].X;
                }
                else if (m_Pkt[nPS].X == m_Pkt[nPUm].X)
                {
                    ptDS.X = m_Pkt[nPS].X;
                }
                else
                {
                    ptDS.X = m_Pkt[nPS].X - (m_Pkt[nPUm].X - m_Pkt[nPS].X) * m_Pkt[nPS].Y / (m_Pkt[nPUm].Y - m_Pkt[nPS].Y);
                }
                ptUm.Y = -1.0;
                for (j = (nPUm + 1) % n; j != nPUm; j = (j + 1) % n)
                {
                    /* Suche naechsten positiven Punkt */

                    if (m_Pkt[j].Y > 0.0) break;
                }
                nSu = j;
                if (j == 0)
                {
                    nL = n - 1;
                }
                else
                {
                    nL = j - 1;
                }
                if ((nL != nPUm) || (m_Pkt[nL].Y != 0.0))
                {
                    /* es gibt Fläche */
                    ptUm.Y = 0.0;
                    ptUm.Z = 0.0;
                    if (m_Pkt[nL].Y == 0.0)
                    {
                        ptUm.X = m_Pkt[nL].X;
                    }
                    else if (m_Pkt[nL].X == m_Pkt[nSu].X)
                    {
                        ptUm.X = m_Pkt[nL].X;
                    }
                    else
                    {
                        ptUm.X = m_Pkt[nL].X - (m_Pkt[nSu].X - m_Pkt[nL].X) * m_Pkt[nL].Y / (m_Pkt[nSu].Y - m_Pkt[nL].Y);
                    }
                }
                m_Pkt[nPUm].Set(ptDS);
                j = nPUm;
                if (ptUm.Y >= 0.0)
                {
                    j++;
                    m_Pkt[j].Set(ptUm);
                    n = j + 1;
                }
                m_nAnzPkt = n;
                if (OutOfNormDreieck())
                {
                    m_nAnzPkt = 0; return;
                }
            }
            /*
             * Test auf Schnitt des Dreiecks 2 mit der Hypotenuse x+y=1 (Unstetigkeit)
                        unstetig, wenn 1 Punkt ober x+y=1 UND MINDESTENS 1 PUNKT unter x+y=1
             * Dieser Test schaut nur nach EINER solchen Verletzung, das genuegt aber nach Tests.
             */
            nPS = -1;
            // Searches for an edge from a point above x + y = 1 to one on or below it. nPS stays
            // -1 when there is no such edge, and no clip happens.
            j = 0;
            do
            {
                nSu = (j + 1) % n;
                if ((m_Pkt[j].Y > 1.0 - m_Pkt[j].X) && (m_Pkt[nSu].Y <= 1.0 - m_Pkt[nSu].X))
                {
                    nPS = nSu;
                    break;
                }
                j++;
            } while (j < n);
            if (nPS >= 0)
            {

                // Rotates that first on-or-below point to index 0, so the points inside the line
                // form a run from the start.
                for (j = 0; j < nPS; j++)
                {/* Zaehler mod ist nicht effektiv!*/
                    ptDS.Set(m_Pkt[0]);
                    for (k = 0; k < n - 1; k++)
                    {
                        m_Pkt[k].Set(m_Pkt[k + 1]);
                    }
                    m_Pkt[n - 1].Set(ptDS);
                }
                /* Faelle Punkte mit x+y>1 bleiben uebrig.
                 *Gibt es das, beschreiben Sie eine Strecke auf x+y=1, man suche nach dem Endpunkt auf einer Strecke
                 * mit x+y>1, falls dieser nicht sowieso gefunden wird. (Keiner, beide oder ein Punkt in der Ecke!)
                 */
                nPS = -1;
                // nPS becomes the last point of that run, the one before the first point above the
                // line. If no later point lies above, nPS stays -1 and the polygon is kept.
                for (j = 0; j < n - 1; j++)
                {
                    k = j + 1;
                    if (m_Pkt[k].Y > 1.0 - m_Pkt[k].X)
                    {
                        nPS = j;
                        break;
                    }
                }
                /* Falls OK schaue nach Schnitt des entstehenden Liniensegmentes mit einer potentiellen Diagonalen!
                 * y=x+1, y=(x-1)/2
                 */
                if (nPS >= 0)
                {
                    /* Berechne pt1 und pt0. Punkte, die das inte Dreieck unterteilen!   */
                    ptSpalte.X = 1.0;
                    // ptSpalte (1,0) and ptZeile (0,1) define the hypotenuse that Schnittpunkt_2D
                    // meets with polygon edges.
                    ptSpalte.Y = 0.0;
                    ptZeile.X = 0.0;
                    ptZeile.Y = 1.0;
                    nSu = nPS + 1;
                    // pt1 is where edge nPS to nSu leaves the triangle. An edge on y = 0 meets the
                    // hypotenuse at corner (1,0), unless nPS already is that corner. X = -1 marks
                    // no point, as it also does after a false Schnittpunkt_2D result.
                    if ((m_Pkt[nPS].Y == 0) && (m_Pkt[nSu].Y == 0))
                    {
                        pt1.X = 1.0;
                        pt1.Y = 0.0;
                        if (m_Pkt[nPS].X == 1) pt1.X = -1;
                    }
                    else
                    {
                        if (!aldenor.TG.CLgtcTG.Schnittpunkt_2D(pt1, ptSpalte, ptZeile, m_Pkt[nPS], m_Pkt[nSu]))
                            pt1.X = -1.0;

                    }
                    nL = n - 1;
                    nI = 0;
                    // pt0 is where the closing edge from the last point back to index 0 re-enters
                    // the triangle. An edge on x = 0 uses corner (0,1), which is skipped when
                    // point 0 already is that corner.
                    if ((m_Pkt[nL].X == 0) && (m_Pkt[nI].X == 0))
                    {
                        pt0.X = 0.0;
                        pt0.Y = 1.0;
                        if (m_Pkt[nI].Y == 1) pt0.X = -1;
                    }
                    else
                    {
                        if (!aldenor.TG.CLgtcTG.Schnittpunkt_2D(pt0, ptSpalte, ptZeile, m_Pkt[nL], m_Pkt[nI]))
                            pt0.X = -1.0;
                    }

                    // pt1 overwrites the first point above the line and the polygon is cut after
                    // it, dropping the rest of the points above the line.
                    if (pt1.X != -1.0)
                    {
                        if ((pt1.X == pt0.X) && (pt1.Y == pt0.Y)) pt0.X = -1.0;
                        m_Pkt[nSu].Set(pt1);
                        nSu++;
                        n = nSu;
                        m_nAnzPkt = n;
                    }
                    // pt0 follows pt1, or takes the slot of the first point above the line when
                    // pt1 is absent.
                    if (pt0.X != -1.0)
                    {
                        m_Pkt[nSu].Set(pt0);
                        n = nSu + 1;
                        m_nAnzPkt = n;
                    }
                    if (OutOfNormDreieck())
                    {
                        m_nAnzPkt = 0; return;
                    }

                }

            }

            // m_Pkt is still 0 here when no clip step ran, so a result remains only when at least
            // one clip set the count to three or more.
            if (m_nAnzPkt < 3)
            {
                m_nAnzPkt = 0;
                return;
            }
            n = m_nAnzPkt;




            /* Suche Punkt im oder auf dem Rand des Dreiecks, falls einige Flaeche! */
            for (j = 0; j < n;)
            {
                // Drops points outside the unit square rather than the triangle. Removal shifts
                // later points down and leaves j unchanged, so the shifted point is tested next.
                if ((m_Pkt[j].X > 1.0) || (m_Pkt[j].Y > 1.0) ||
                   (m_Pkt[j].X < 0.0) || (m_Pkt[j].Y < 0.0))
                {
                    for (k = j; k < n - 1; k++)
                    {
                        m_Pkt[k].Set(m_Pkt[k + 1]);
                    }
                    n--;
                    m_nAnzPkt = n;
                    if (n < 3)
                    {
                        m_nAnzPkt = 0;
                        return;
                    }
                }
                else
                {
                    j++;
                }
            }
            n = m_nAnzPkt;
            /* Ziehe rebundante Punktkoordinaten aus! */
            for (j = 0; j < n;)
            {
                // Compares each point with the next one cyclically, so the last and first points
                // are checked too. A repeat is removed, and j only advances when nothing was
                // removed.
                k = (j + 1) % n;
                if ((m_Pkt[j].X == m_Pkt[k].X) && (m_Pkt[j].Y == m_Pkt[k].Y))
                {
                    for (int l = k; l < n - 1; l++)
                    {
                        m_Pkt[l].Set(m_Pkt[l + 1]);
                    }
                    n--;
                    m_nAnzPkt = n;
                    if (n < 3)
                    {
                        m_nAnzPkt = 0;
                        return;
                    }
                }
                else
                {
                    j++;
                }
            }
            for (i = 0; i < n; i++)
            {
                ptS.Set(m_Pkt[i]);
                // Inverts the mapping as origin plus x times edge (a, b) plus y times edge (c, d).
                // In the example frame, (0.5, 0.5) returns to (1,1).
                m_Pkt[i].X = clDreieck1.m_Koordinaten[2].X + a * ptS.X + c * ptS.Y;
                m_Pkt[i].Y = clDreieck1.m_Koordinaten[2].Y + b * ptS.X + d * ptS.Y;
            }


        } //method

        /// <summary>
        /// Overlap plus heights of both surfaces; the return values of Interpoliere are ignored
        /// here, unlike in CL_melbeVik_Vol2Triang.Cut2Triangs.
        /// </summary>
        internal void Cut2Triangs(CL_melbeVik_VolTriang clDreieck1, CL_melbeVik_VolTriang clDreieck2)
        {
            /* Schnittflaeche der beiden Flaechen ermitteln*/
            FlaechenSchnittTriang(clDreieck1, clDreieck2);

            /* interpoliere HDVs! */
            if (m_nAnzPkt > 0)
            {
                // Values of clDreieck1 go to m_dZD1L and values of clDreieck2 to m_dZD2H, the pair
                // that FindPktDLine compares.
                clDreieck1.Interpoliere(m_Pkt, m_nAnzPkt, m_dZD1L);
                clDreieck2.Interpoliere(m_Pkt, m_nAnzPkt, m_dZD2H);
            }

        }
        /// <summary>
        /// Returns the indices of two boundary points where m_dZD1L and m_dZD2H become equal,
        /// inserting an interpolated vertex on each edge whose difference changes sign strictly. On
        /// a false return, inserted vertices stay in the polygon and nIndP1 may already be set.
        /// </summary>
        internal bool FindPktDLine(out int nIndP1, out int nIndP2)
        {
            nIndP1 = -1; nIndP2 = -1;
            int j, k;

            int nFlag = 0;
            for (int i = 0; i < m_nAnzPkt; i++)
            {
                j = aldenor.Tools.CL_aldenorTools.PRED(i, m_nAnzPkt);
                k = aldenor.Tools.CL_aldenorTools.SUCC(i, m_nAnzPkt);

                // An edge with equal values at both ends, entered from a point with unequal
                // values, is itself the dividing line, so the search ends at once with i and its
                // successor k.
                if ((m_dZD1L[i] == m_dZD2H[i]) && (m_dZD1L[k] == m_dZD2H[k]) &&
                    (m_dZD1L[j] != m_dZD2H[j]))
                {
                    nIndP1 = i;
                    nIndP2 = k;
                    nFlag = 2; break;
                }

                // Uses the same crossing tests and interpolation as TestDurchdringung, with j as
                // predecessor and k as successor.
                if (((m_dZD1L[i] < m_dZD2H[i]) && (m_dZD1L[k] > m_dZD2H[k])) ||
                    ((m_dZD1L[i] > m_dZD2H[i]) && (m_dZD1L[k] < m_dZD2H[k])) ||
                    ((m_dZD1L[i] == m_dZD2H[i]) && (m_dZD1L[j] < m_dZD2H[j]) && (m_dZD1L[k] > m_dZD2H[k])) ||
                    ((m_dZD1L[i] == m_dZD2H[i]) && (m_dZD1L[j] > m_dZD2H[j]) && (m_dZD1L[k] < m_dZD2H[k])))
                {

                    if (m_dZD1L[i] != m_dZD2H[i])
                    {
                        /* Berechne Schnittpunkt!   */
                        double dDX = m_Pkt[k].X - m_Pkt[i].X;
                        double dDY = m_Pkt[k].Y - m_Pkt[i].Y;
                        double dDZ = m_dZD1L[k] - m_dZD1L[i];
                        double dDZ2 = m_dZD2H[k] - m_dZD2H[i];
                        double dT = (m_dZD2H[i] - m_dZD1L[i]) / (dDZ - dDZ2);


                        nFlag++;
                        if (k == 0) k = m_nAnzPkt;
                        for (int l = m_nAnzPkt; l > k; l--)
                        {
                            m_Pkt[l].X = m_Pkt[l - 1].X;
                            m_Pkt[l].Y = m_Pkt[l - 1].Y;
                            m_dZD1L[l] = m_dZD1L[l - 1];
                            m_dZD2H[l] = m_dZD2H[l - 1];
                        }
                        m_Pkt[k].X = m_Pkt[i].X + dDX * dT;
                        m_Pkt[k].Y = m_Pkt[i].Y + dDY * dT;
                        m_dZD1L[k] = m_dZD1L[i] + dDZ * dT;
                        m_dZD2H[k] = m_dZD1L[k];

                        if (nFlag == 1) nIndP1 = k;
                        else nIndP2 = k;
                        m_nAnzPkt++;
                        // The loop stops right after the second insertion, so the i++ below only
                        // steps over the first inserted vertex.
                        if (nFlag == 2) break;
                        i++;
                    }
                    else
                    {
                        nFlag++;
                        if (nFlag == 1) nIndP1 = i;
                        else nIndP2 = i;
                    }

                } /* Diskontinuität */
                if (nFlag == 2) break;

            } /* endfor i... */

            /* Punkte d Linie nicht vorhanden */
            if (nFlag < 2) return false;
            return true;
        }



    }




}
