/*
 * Intersects a cross line through a reference point with two 3D polylines, interpolates the height
 * at the crossing on each, and reports whether both polylines were crossed.
 */
using aldenor.DGM;
using aldenor.GEO;
using aldenor.TG;

namespace aldenor.DGM
{
    public class CL_melbeVik_CutAndFill
    {
        public static bool Create_PolyOfCutView(PolyLine3D _clPoly1, PolyLine3D _clPoly2, double dAufAbtrag, double dDirectionOfView, Point3D clRefPoint, ref PolyLine3D clNewPoly)
        {
            Point3D vPun1 = new Point3D(clRefPoint);
            Point3D vPun2 = new Point3D(clRefPoint);
            Point3D vPun3 = new Point3D(clRefPoint);
            Point3D vPunHoch = new Point3D(clRefPoint);
            LINE_2D l1 = new LINE_2D();
            LINE_2D l2 = new LINE_2D();
            int nCheck = 0;
            bool bFound = false;
            // The view direction is turned by 100 and wrapped when it exceeds 400, e.g. 350
            // becomes 50.
            double dTest = dDirectionOfView + 100;
            // unteres Dreieck
            if (dTest > 400)
            {
                dTest -= 400;
            }
            // Points offset 100 from the reference point at angles dTest - 200 and dTest form the
            // cross line l1.
            vPun1.AddOffset2D_RiWklGon(dTest - 200, 100);
            vPun2.AddOffset2D_RiWklGon(dTest, 100);
            l1.p1.Set(vPun1);
            l1.p2.Set(vPun2);
            for (int i = 0; i < _clPoly1.Count - 1; i++)
            {
                l2.p1.Set(_clPoly1[i]);
                l2.p2.Set(_clPoly1[i + 1]);

                // Only results with nCheck 0 count; each later crossing overwrites vPun3, so the
                // last crossed segment wins.
                if (CLgtcTG.intersect_ls_where(l1, l2, vPun3, out nCheck))
                {
                    if (nCheck == 0)
                    {
                        bFound = true;
                        // Height is interpolated linearly along X, or along Y when the segment has
                        // no X extent; e.g. X 0 to 10 with Z 5 to 15, crossed at X 4, gives Z 9.
                        double dTA = _clPoly1[i + 1].X - _clPoly1[i].X;
                        double dTB = vPun3.X - _clPoly1[i].X;
                        if (dTA == 0)
                        {
                            dTA = _clPoly1[i + 1].Y - _clPoly1[i].Y;
                            dTB = vPun3.Y - _clPoly1[i].Y;
                        }
                        double dTC = _clPoly1[i + 1].Z - _clPoly1[i].Z;
                        vPun3.Z = _clPoly1[i].Z + dTB * dTC / dTA;
                    }
                }
            }
            if (bFound == false)
            {
                return false;
            }
            bFound = false;
            // oberes Dreieck
            for (int i = 0; i < _clPoly2.Count - 1; i++)
            {
                l2.p1.Set(_clPoly2[i]);
                l2.p2.Set(_clPoly2[i + 1]);

                // The second polyline is searched with the same line, filling vPunHoch the same
                // way.
                if (CLgtcTG.intersect_ls_where(l1, l2, vPunHoch, out nCheck))
                {
                    if (nCheck == 0)
                    {
                        bFound = true;
                        double dTA = _clPoly2[i + 1].X - _clPoly2[i].X;
                        double dTB = vPunHoch.X - _clPoly2[i].X;
                        if (dTA == 0)
                        {
                            dTA = _clPoly2[i + 1].Y - _clPoly2[i].Y;
                            dTB = vPunHoch.Y - _clPoly2[i].Y;
                        }
                        double dTC = _clPoly2[i + 1].Z - _clPoly2[i].Z;
                        vPunHoch.Z = _clPoly2[i].Z + dTB * dTC / dTA;
                    }
                }
            }
            if (bFound == false)
            {
                return false;
            }

            // True only when both polylines were crossed.
            return true;
        }
    }
}
