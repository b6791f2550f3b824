/*
 * Stores a triangle as three corner points plus the axis-aligned bounds of those corners, and
 * provides plan-view geometry for volume work. Set recomputes the bounds, so any change to the
 * corners must go through it. TriangInTriang tests whether this triangle lies inside another in
 * XY. Interpoliere evaluates the plane through the corners at given XY positions. DeltaVolumen
 * turns two sets of heights and a reference height into a volume difference.
 */
using System;

using aldenor.GEO;
using aldenor.Tools;

namespace aldenor.DGM
{
    public class CL_melbeVik_VolTriang
    {
        internal Point3D[] m_Koordinaten = new Point3D[3];
        internal double m_dXmin;
        internal double m_dXmax;
        internal double m_dYmin;
        internal double m_dYmax;
        internal double m_dZmin;
        internal double m_dZmax;

        public CL_melbeVik_VolTriang()
        {
            m_Koordinaten[0] = new Point3D();
            m_Koordinaten[1] = new Point3D();
            m_Koordinaten[2] = new Point3D();
            m_dXmin = 0.0;
            m_dXmax = 0.0;
            m_dYmin = 0.0;
            m_dYmax = 0.0;
            m_dZmin = 0.0;
            m_dZmax = 0.0;
        }
        internal CL_melbeVik_VolTriang(Point3D Pkt1, Point3D Pkt2, Point3D Pkt3)
        {
            m_Koordinaten[0] = new Point3D();
            m_Koordinaten[1] = new Point3D();
            m_Koordinaten[2] = new Point3D();
            Set(Pkt1, Pkt2, Pkt3);
        }
        /// <summary>
        /// The bounds are the minimum and maximum on each axis over the three corners: (0,5,1),
        /// (3,2,4) and (1,1,0) give X 0..3, Y 1..5 and Z 0..4.
        /// </summary>
        public void Set(Point3D Pkt1, Point3D Pkt2, Point3D Pkt3)
        {
            m_Koordinaten[0].Set(Pkt1);
            m_Koordinaten[1].Set(Pkt2);
            m_Koordinaten[2].Set(Pkt3);
            m_dXmin = m_Koordinaten[0].X;
            m_dXmax = m_Koordinaten[0].X;
            m_dYmin = m_Koordinaten[0].Y;
            m_dYmax = m_Koordinaten[0].Y;
            m_dZmin = m_Koordinaten[0].Z;
            m_dZmax = m_Koordinaten[0].Z;
            for (int i = 1; i < 3; i++)
            {
                m_dXmin = Math.Min(m_Koordinaten[i].X, m_dXmin);
                m_dXmax = Math.Max(m_Koordinaten[i].X, m_dXmax);
                m_dYmin = Math.Min(m_Koordinaten[i].Y, m_dYmin);
                m_dYmax = Math.Max(m_Koordinaten[i].Y, m_dYmax);
                m_dZmin = Math.Min(m_Koordinaten[i].Z, m_dZmin);
                m_dZmax = Math.Max(m_Koordinaten[i].Z, m_dZmax);
            }
        }
        /// <summary>
        /// Writes each corner of this triangle as a*(P0-P2) + b*(P1-P2) over Dreieck2's corners and
        /// solves for a and b by Cramer's rule, with dNenner as the determinant. A corner is inside
        /// when a and b lie in [0, 1] and a + b &lt;= 1; points on the edges count as inside, and Z
        /// is ignored. For Dreieck2 (0,0), (1,0), (0,1), the point (0.25, 0.25) gives a = 0.5 and b
        /// = 0.25. A zero determinant answers false.
        /// </summary>
        internal bool TriangInTriang(CL_melbeVik_VolTriang Dreieck2)
        {
            double dNenner;
            double x11 = Dreieck2.m_Koordinaten[1].X - Dreieck2.m_Koordinaten[2].X;
            double y11 = Dreieck2.m_Koordinaten[1].Y - Dreieck2.m_Koordinaten[2].Y;

            double x12 = Dreieck2.m_Koordinaten[0].X - Dreieck2.m_Koordinaten[2].X;
            double y12 = Dreieck2.m_Koordinaten[0].Y - Dreieck2.m_Koordinaten[2].Y;

            dNenner = (x12 * y11) - (x11 * y12);
            if (dNenner == 0.0) // Fall nicht berücksichtigen
            {
                return false;
            }
            for (int i = 0; i < 3; ++i)
            {
                double x = m_Koordinaten[i].X - Dreieck2.m_Koordinaten[2].X;
                double y = m_Koordinaten[i].Y - Dreieck2.m_Koordinaten[2].Y;
                double dGewicht1 = (y11 * x - x11 * y) / dNenner;
                double dGewicht2 = (x12 * y - y12 * x) / dNenner;
                if ((dGewicht1 < 0.0) || (dGewicht1 > 1.0))
                {
                    return false;
                }
                if ((dGewicht2 < 0.0) || (dGewicht2 > 1.0))
                {
                    return false;
                }
                if (dGewicht2 > (1.0 - dGewicht1))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// f1, f2 and f3 each equal twice the signed plan area, so a zero returns false and leaves
        /// dZ unwritten. Each height blends the corner Z values by barycentric weight, which is the
        /// plane through the corners, and points outside the triangle are extrapolated. Corners
        /// (0,0,0), (1,0,3) and (0,1,6) give 4.5 at (0.5, 0.5). koord and dZ need at least nAnzPkt
        /// entries.
        /// </summary>
        internal bool Interpoliere(Point3D[] koord, int nAnzPkt, double[] dZ)
        {
            double xa, xb, xc, ya, yb, yc;
            double dx1 = m_Koordinaten[1].X - m_Koordinaten[0].X;
            double dy1 = m_Koordinaten[1].Y - m_Koordinaten[0].Y;
            double dx2 = m_Koordinaten[2].X - m_Koordinaten[1].X;
            double dy2 = m_Koordinaten[2].Y - m_Koordinaten[1].Y;
            double dx3 = m_Koordinaten[0].X - m_Koordinaten[2].X;
            double dy3 = m_Koordinaten[0].Y - m_Koordinaten[2].Y;
            double f1 = (dx1 * dy2) - (dy1 * dx2);
            double f2 = (dx2 * dy3) - (dy2 * dx3);
            double f3 = (dx3 * dy1) - (dy3 * dx1);
            if ((f1 == 0.0) || (f2 == 0.0) || (f3 == 0.0))
            {
                return false;
            }
            for (int i = 0; i < nAnzPkt; i++)
            {
                double dZPkt;
                xa = m_Koordinaten[0].X - koord[i].X;
                xb = m_Koordinaten[1].X - koord[i].X;
                xc = m_Koordinaten[2].X - koord[i].X;
                ya = m_Koordinaten[0].Y - koord[i].Y;
                yb = m_Koordinaten[1].Y - koord[i].Y;
                yc = m_Koordinaten[2].Y - koord[i].Y;
                dZPkt = ((xb * dy2) - (yb * dx2)) / f1 * m_Koordinaten[0].Z;
                dZPkt += ((xc * dy3) - (yc * dx3)) / f2 * m_Koordinaten[1].Z;
                dZPkt += ((xa * dy1) - (ya * dx1)) / f3 * m_Koordinaten[2].Z;
                dZ[i] = dZPkt;
            }
            return true;
        }
        internal double DeltaVolumen(double[] dZF1, double[] dZF2, double dZReferenz, out double dFlaeche)
        {
            int nIndex_Succ;
            double dVolumen1 = 0.0;
            double dVolumen2 = 0.0;
            dFlaeche = 0.0;
            // Fläche des Dreiecks berechnen
            for (int i = 0; i < 3; ++i)
            {
                // Shoelace sum over the edges from each corner to the index SUCC returns. For
                // (0,0), (2,0) and (0,2) the terms are 0, 4 and 0, which gives area 2 after
                // halving the absolute value.
                nIndex_Succ = CL_aldenorTools.SUCC(i, 3);
                dFlaeche += (m_Koordinaten[i].X - m_Koordinaten[nIndex_Succ].X) * (m_Koordinaten[i].Y + m_Koordinaten[nIndex_Succ].Y);
            }
            dFlaeche = Math.Abs(dFlaeche) * 0.5;
            // Each depth is the reference height minus the mean of the first three heights. With
            // area 2 and reference 10, F1 heights 4, 5, 6 give a volume of 10 and F2 heights 7, 7,
            // 7 give 6, so the result is 4.
            double dMittelwertF1 = dZReferenz - (dZF1[0] + dZF1[1] + dZF1[2]) / 3.0;
            double dMittelwertF2 = dZReferenz - (dZF2[0] + dZF2[1] + dZF2[2]) / 3.0;
            dVolumen1 = dFlaeche * dMittelwertF1;
            dVolumen2 = dFlaeche * dMittelwertF2;
            return (Math.Round(dVolumen1 - dVolumen2, 6));
        }
    }
}
