/*
 * Checks the geometry, matrix and triangulation helpers with xUnit facts. Each fact builds small
 * inputs whose answers can be worked out by hand, and most compare results to nine or six decimal
 * places. Several facts start from the shared Square helper, which feeds the length, area,
 * point-in-polygon and clockwise-ordering checks. Bearings, dips and strikes are expected in gon,
 * with 0 along +Y and values growing clockwise, so many expected numbers depend on that
 * convention. The facts share no state, and the profile round trip writes its own temporary file
 * and deletes it at the end.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using aldenor.GEO;
using aldenor.Matrix;
using aldenor.TG;
using Xunit;

namespace aldenor.Tests
{
    public class GeometryTests
    {
        /// <summary>
        /// Builds a new open polyline on every call, so a fact that reverses or wraps it cannot
        /// disturb another. The corners (0,0), (10,0), (10,10), (0,10) run counter-clockwise around
        /// a 10 m square.
        /// </summary>
        private static PolyLine3D Square()
        {
            var clPoly = new PolyLine3D();
            clPoly.Add(new Point3D(0, 0, 0));
            clPoly.Add(new Point3D(10, 0, 0));
            clPoly.Add(new Point3D(10, 10, 0));
            clPoly.Add(new Point3D(0, 10, 0));
            return clPoly;
        }

        [Fact]
        public void PolylineAreaAndLength()
        {
            var clPoly = Square();
            // The expected length is 30, the three drawn sides (10 + 10 + 10), so the edge back to
            // the origin is not counted for an open line.
            Assert.Equal(30.0, clPoly.Length2D(), 9);
            // The area is compared as an absolute value because its sign follows the winding. 10 ×
            // 10 = 100 needs the closing edge, so the area treats the ring as closed even though
            // the length does not.
            Assert.Equal(100.0, System.Math.Abs(clPoly.Area), 9);
            // Reversed winding gives the opposite sign.
            var clInv = Square();
            clInv.Invers();
            Assert.Equal(-clPoly.Area, clInv.Area, 9);
        }

        [Fact]
        public void BearingIsGonClockwiseFromNorthAndDistance()
        {
            var clFrom = new Point3D(100, 100, 0);
            // Y (Hochwert) is north: Y+ is 0 gon, X+ 100 gon, Y- 200 gon, X- 300 gon.
            Assert.Equal(0.0, aldenorGeo.Richtungswinkel(clFrom, new Point3D(100, 110, 0)), 9);
            Assert.Equal(100.0, aldenorGeo.Richtungswinkel(clFrom, new Point3D(110, 100, 0)), 9);
            Assert.Equal(300.0, aldenorGeo.Richtungswinkel(clFrom, new Point3D(90, 100, 0)), 9);
            // (110,110) lies as far north as east of (100,100), halfway between 0 and 100 gon,
            // which gives 50.
            Assert.Equal(50.0, aldenorGeo.Richtungswinkel(clFrom, new Point3D(110, 110, 0)), 9);
            // Offsets of 3 and 4 give 5, and the Z of 9 has no effect because Distance2D works
            // only in the plane.
            Assert.Equal(5.0, aldenorGeo.Distance2D(clFrom, new Point3D(103, 104, 9)), 9);
        }

        [Fact]
        public void SegmentIntersectionPosition()
        {
            // intersect_ls_where writes the crossing into this point and reports its position
            // through nWhere. The two diagonals of the 10 m square cross inside both segments at
            // (5,5), and for that case 0 is expected.
            var clCut = new Point3D();
            Assert.True(CLgtcTG.intersect_ls_where(new Point3D(0, 0, 0), new Point3D(10, 10, 0),
                new Point3D(0, 10, 0), new Point3D(10, 0, 0), clCut, out int nWhere));
            Assert.Equal(0, nWhere);
            Assert.Equal(5.0, clCut.X, 9);
            Assert.Equal(5.0, clCut.Y, 9);
            // The second segment ends before the crossing.
            CLgtcTG.intersect_ls_where(new Point3D(0, 0, 0), new Point3D(10, 10, 0),
                new Point3D(0, 10, 0), new Point3D(2, 8, 0), clCut, out nWhere);
            // The segment (0,10)-(2,8) would reach (5,5) only if it were extended, so the crossing
            // lies on the first segment but past the end of the second one.
            Assert.Equal((int)CLgtcTG.aldenorIntersectionPosition.OnLine1BehindL2, nWhere);
            // Parallel lines do not cut.
            Assert.False(CLgtcTG.intersect_ls_where(new Point3D(0, 0, 0), new Point3D(10, 0, 0),
                new Point3D(0, 1, 0), new Point3D(10, 1, 0), clCut, out nWhere));
        }

        [Fact]
        public void PointInPolygon()
        {
            // The corner (10,10) counts as inside, so vertices on the boundary are taken as
            // contained. (5,10.5) lies only half a metre above the top edge and is outside.
            var liPoly = new List<Point3D>(Square());
            Assert.True(aldenorGeo.PunktInPolygon(new Point3D(5, 5, 0), liPoly));
            Assert.True(aldenorGeo.PunktInPolygon(new Point3D(10, 10, 0), liPoly));
            Assert.False(aldenorGeo.PunktInPolygon(new Point3D(15, 5, 0), liPoly));
            Assert.False(aldenorGeo.PunktInPolygon(new Point3D(5, 10.5, 0), liPoly));
        }

        [Fact]
        public void FittedPlaneHeightDipAndStrike()
        {
            // Z = -X: the plane falls towards north (X+), so it dips 50 gon towards 0 gon.
            var liPoints = new List<Point3D> { new Point3D(0, 0, 0), new Point3D(10, 0, -10), new Point3D(0, 10, 0), new Point3D(10, 10, -10) };
            // Four points lie exactly on Z = −X, so the least-squares fit must return that plane
            // with no residual.
            var clEbene = new Ebene();
            Assert.True(clEbene.EbeneAusgleichen(liPoints));
            // Height(4,7) evaluates the fitted plane at X = 4, Y = 7. Y does not appear in Z = −X,
            // so the result is −4.
            Assert.Equal(-4.0, clEbene.Height(4, 7), 6);
            // A drop of 1 m per metre is 45 degrees, which is 50 gon.
            Assert.Equal(50.0, clEbene.Einfallen(eAldenorUnitAngle.Grad), 6);
            // Strike and dip direction are only checked to lie within 0..400 gon here.
            Assert.InRange(clEbene.Streichen(eAldenorUnitAngle.Grad), 0.0, 400.0);
            Assert.InRange(clEbene.RichtungEinfallen(eAldenorUnitAngle.Grad), 0.0, 400.0);
        }

        [Fact]
        public void ProfileFileRoundTrip()
        {
            string csFile = Path.GetTempFileName();
            var clProfil = new CL_aldenorProfilePoly();
            clProfil.Add(new aldenorPointCut3D(new Point3D(1, 2, 3), true) { m_csPunktnr = "A1" });
            clProfil.Add(new aldenorPointCut3D(new Point3D(4, 6, 8), true) { m_csPunktnr = "A2" });
            // Both points are written with the invariant culture, so the decimal separator in the
            // file does not depend on the machine's settings.
            Assert.True(clProfil.Save(csFile, true, CultureInfo.InvariantCulture));

            var clRead = new CL_aldenorProfilePoly();
            Assert.True(clRead.LoadFile(csFile, CultureInfo.InvariantCulture));
            Assert.Equal(2, clRead.Count);
            Assert.Equal("A2", clRead[1].m_csPunktnr);
            Assert.Equal(8.0, clRead[1].m_clPoint.Z, 9);
            // GesamtLaenge is expected to be 5, the plan distance from (1,2) to (4,6) with offsets
            // 3 and 4. The 3D length would be √50, about 7.07, so heights do not count towards the
            // total.
            Assert.Equal(5.0, clRead.GesamtLaenge(), 9);
            File.Delete(csFile);
        }

        [Fact]
        public void GaussSolvesLinearSystem()
        {
            // The system is 2x + y = 5 and x + 3y = 10. Substituting y = 5 − 2x gives x + 15 − 6x
            // = 10, so x = 1 and y = 3.
            double[,] mat = { { 2, 1 }, { 1, 3 } };
            double[] x = new double[2];
            // A new 2×2 double array and an int array of length 2 are passed next to the matrix.
            // The solution lands in x, and a return value of 0 means success.
            int nResult = CL_aldenorMatrix.Gauss(0, 2, mat, new double[2, 2], new int[2], new double[] { 5, 10 }, x, out int signd);
            Assert.Equal(0, nResult);
            Assert.Equal(1.0, x[0], 9);
            Assert.Equal(3.0, x[1], 9);
        }

        [Fact]
        public void PivotInvertsAndReportsResidualAndCondition()
        {
            // The inverse of [[2,1],[1,3]] is [[0.6,-0.2],[-0.2,0.4]]; the largest row sums 4 and 0.8 give 3.2.
            var clMatrix = new CL_aldenorMatrix(2, 2) { [0, 0] = 2, [0, 1] = 1, [1, 0] = 1, [1, 1] = 3 };
            var clInverse = new CL_aldenorMatrix(2, 2);
            // s and cond start as NaN, so the assertions below also prove that Pivot writes both
            // values.
            double s = double.NaN, cond = double.NaN;
            Assert.Equal(0, clMatrix.Pivot(clInverse, ref s, ref cond));
            // The determinant is 2·3 − 1·1 = 5, so the inverse is [[3,−1],[−1,2]]/5, and its
            // top-right entry is −1/5.
            Assert.Equal(-0.2, clInverse[0, 1], 9);
            Assert.Equal(0.0, s, 9);
            Assert.Equal(3.2, cond, 9);
        }

        [Fact]
        public void PolylineLevelPointsSideAndThinning()
        {
            // The last segment of an open line rises through 15 m: the point is inserted there.
            var clPoly = new PolyLine3D { new Point3D(0, 0, 10), new Point3D(10, 0, 10), new Point3D(20, 0, 20) };
            // The segment (10,0,10)-(20,0,20) reaches 15 at (15 − 10)/(20 − 10) = 0.5 of its
            // length, at X = 15. The level first segment at 10 adds no point, so the count goes
            // from 3 to 4 and the new point is index 2.
            clPoly.InsertPointsOfNiveau(15.0);
            Assert.Equal(4, clPoly.Count);
            Assert.Equal(15.0, clPoly[2].X, 9);

            // Segment bearing 300 gon: a point north of it lies on its right, the distance is positive.
            var clWest = new PolyLine3D { new Point3D(10, 0, 0), new Point3D(0, 0, 0) };
            // clLot is passed by reference and starts as null, so both distance methods must
            // supply the foot point themselves.
            Point3D clLot = null;
            // The foot of (5,3) on the segment from (10,0) to (0,0) is (5,0), so the distance is
            // the Y offset of 3. The EX variant must return the same value.
            Assert.Equal(3.0, clWest.Distance2D(new Point3D(5, 3, 0), ref clLot, out int _), 9);
            Assert.Equal(3.0, clWest.Distance2D_EX(new Point3D(5, 3, 0), ref clLot, out int _, out bool _), 9);

            // (5,0) is collinear and goes; the reflex corner (5,5) stays.
            var clRing = new PolyLine3D { new Point3D(0, 0, 0), new Point3D(5, 0, 0), new Point3D(10, 0, 0),
                new Point3D(10, 10, 0), new Point3D(5, 5, 0), new Point3D(0, 10, 0) };
            clRing.Closed = true;
            // 0.001 is the tolerance for dropping points. The count goes from six to five, so only
            // the collinear point is removed.
            clRing.PunkteAusduennen_3D(0.001);
            Assert.Equal(5, clRing.Count);
            Assert.Contains(clRing, p => p.X == 5 && p.Y == 5);
        }

        [Fact]
        public void PointOnSegmentWithinMetricTolerance()
        {
            // 2 cm off a 100 m segment with 5 cm tolerance is on it; a collinear point beyond the end is not.
            Assert.True(new Point3D(50, 0.02, 0).PunktOnLine(new Point3D(0, 0, 0), new Point3D(100, 0, 0), 0.05));
            // (120,0) lies on the line's extension, 20 m past its end, far beyond 0.05. The test
            // therefore bounds the check to the segment and not to the infinite line.
            Assert.False(new Point3D(120, 0, 0).PunktOnLine(new Point3D(0, 0, 0), new Point3D(100, 0, 0), 0.05));
        }

        [Fact]
        public void Poly2DIsOrderedClockwise()
        {
            // Element 0 is not read; the closed square is given counter-clockwise.
            link_list_hdr clPoly = CLgtcTG.CreatePoly2D(new List<Point3D>(Square()) { new Point3D(0, 0, 0) });
            var liPts = new List<POLY_2D>();
            // The linked list is walked from its head, and the current pointer moves one node
            // after each item, for as many steps as ll_get_list_count reports.
            clPoly.ll_set_list_currpntr(link_loc.TG_HEAD);
            for (int i = 0; i < clPoly.ll_get_list_count(); i++, clPoly.ll_set_list_currpntr(link_loc.TG_AFTER))
                liPts.Add((POLY_2D)clPoly.ll_get_list_data());
            // The shoelace sum gives twice the signed area. A counter-clockwise 10 m square gives
            // +200, so −200 shows that the stored points run clockwise.
            double dArea2 = 0.0;
            for (int i = 0; i < liPts.Count; i++)
                dArea2 += liPts[i].X * liPts[(i + 1) % liPts.Count].Y - liPts[(i + 1) % liPts.Count].X * liPts[i].Y;
            Assert.Equal(-200.0, dArea2, 9);
        }

        [Fact]
        public void IdenticalCirclesHaveNoIntersection()
        {
            var clCircle = new CIRCLE_2D { rad = 5.0 };
            clCircle.cp.Set(3.0, 4.0, 0.0);
            // Both arguments are the same circle, radius 5 at (3,4). The coincident case must
            // report 0 and a count of 0 rather than any cut point.
            Assert.Equal(0, CLgtcTG.intcircles(clCircle, clCircle, new Point3D(), new Point3D(), out int nCount));
            Assert.Equal(0, nCount);
        }

        [Fact]
        public void SplineRefitAndTensionWeight()
        {
            Point3D[] vclA = { new Point3D(0, 0, 0), new Point3D(3, 4, 0), new Point3D(7, 5, 0), new Point3D(10, 9, 0) };
            Point3D[] vclB = { new Point3D(0, 0, 0), new Point3D(4, 3, 0), new Point3D(5, 7, 0), new Point3D(9, 10, 0), new Point3D(12, 8, 0) };

            // A second fit on the same instance equals a fit on a new one.
            var clSpline = new CL_aldenorGeo_Spline();
            Assert.True(clSpline.CubicSpline(vclA, 4, out Point3D[] _, out int _, false, 1.0));
            Assert.True(clSpline.CubicSpline(vclB, 5, out Point3D[] vclAgain, out int nAgain, false, 1.0));
            new CL_aldenorGeo_Spline().CubicSpline(vclB, 5, out Point3D[] vclFresh, out int nFresh, false, 1.0);
            // The same count and the same fourth point as a fresh instance show that nothing from
            // the fit of vclA carries over into the fit of vclB.
            Assert.Equal(nFresh, nAgain);
            Assert.Equal(vclFresh[3].X, vclAgain[3].X, 9);

            // With weight 2, swapping X and Y of the input swaps them in the curve.
            new CL_aldenorGeo_Spline().CubicSpline2(vclA, 4, out Point3D[] vclXY, out int nXY, false, 1.0, 2.0);
            Point3D[] vclSwap = Array.ConvertAll(vclA, p => new Point3D(p.Y, p.X, 0));
            new CL_aldenorGeo_Spline().CubicSpline2(vclSwap, 4, out Point3D[] vclYX, out int _, false, 1.0, 2.0);
            // Only nXY points are compared, and the point count of the swapped run is discarded.
            for (int i = 0; i < nXY; i++)
                Assert.Equal(vclXY[i].X, vclYX[i].Y, 9);
        }

        [Fact]
        public void CartesianToLatitudeConverges()
        {
            // The iterated tangent of this point alternates between two neighbouring doubles.
            var clEarth = new CL_aldenorEarth();
            clEarth.SetEllipsoid(eEARTH_ELLIPSOIDS.WGS_84, 0.0);
            var clPolar = new CL_aldenorPolarPoint();
            // The point lies in the XZ plane, at longitude 0. The expected latitude and a height
            // about 302 m below the ellipsoid show that the iteration settles despite the
            // oscillation.
            clEarth.ConvertCartesian2Polar(new Point3D(5793000, 0, 2659000), clPolar);
            Assert.Equal(24.8014620, clPolar.m_dUpDownAngleInDegrees, 6);
            Assert.Equal(-301.756, clPolar.m_dDistanceFromSurfaceInMeters, 3);
        }

        [Fact]
        public void CircleFitOnAnInclinedPlane()
        {
            // Radius 5 around (100, 200) in the plane Z = X / 2 + 10.
            var liPoints = new List<Point3D>();
            for (int i = 0; i < 12; i++)
            {
                // The 12 samples are 30 degrees apart. The X offset is divided by √1.25, and half
                // of it is added to Z, so the 3D distance from (100,200,60) stays 5, because dU² +
                // (dU/2)² = 1.25·dU² = 25·cos².
                double dU = 5 * Math.Cos(i * Math.PI / 6) / Math.Sqrt(1.25);
                liPoints.Add(new Point3D(100 + dU, 200 + 5 * Math.Sin(i * Math.PI / 6), 60 + dU / 2));
            }
            var clCircle = new aldenorEllipse();
            // A return value of 0 means the fit succeeded, and m_dA holds the fitted radius.
            Assert.Equal(0, clCircle.Ausgleichung_3D(liPoints, false));
            Assert.Equal(5.0, clCircle.m_dA, 6);
        }

        [Fact]
        public void RotationAboutALineAndDeterminant22()
        {
            // A quarter turn about the horizontal line (10,20,5)-(13,24,5) takes the point 3 m above its start to the right of it.
            var clPoint = new Point3D();
            // The axis direction (3,4,0) has the unit vector (0.6,0.8,0), and its right-hand
            // horizontal normal is (0.8,−0.6). Three metres along that normal from (10,20) gives
            // (12.4,18.2) at the axis height of 5. Both matrix builders must agree.
            foreach (var clMatrix in new[] { CL_aldenorMatrix.RotationLine_3D(new Point3D(10, 20, 5), new Point3D(13, 24, 5), Math.PI / 2),
                CL_aldenorMatrix.RotationLine_3D_2(new Point3D(10, 20, 5), new Point3D(13, 24, 5), Math.PI / 2) })
            {
                clMatrix.TransformPt(new Point3D(10, 20, 8), clPoint);
                Assert.Equal(12.4, clPoint.X, 9);
                Assert.Equal(18.2, clPoint.Y, 9);
                Assert.Equal(5.0, clPoint.Z, 9);
            }
            var clM22 = new CL_aldenorMatrix(2, 2) { [0, 0] = 2, [0, 1] = 1, [1, 0] = 1, [1, 1] = 3 };
            // 2·3 − 1·1 = 5.
            Assert.Equal(5.0, clM22.Determinat22(), 9);
        }

        [Fact]
        public void TerrainSlopeLineShowsSlopes()
        {
            var clLine = new aldenorPunktLinie();
            using (var clReader = new StreamReader(new MemoryStream(System.Text.Encoding.ASCII.GetBytes("1 0 0 100 0\n2 10 0 101 0\n3 20 0 101 0\n"))))
                Assert.True(clLine.CreateFromFile(clReader, eAldenorBWG.GELAENDE_NEIGUNG, false, false));
            // 1 m rise over 10 m is 10 %, then flat.
            Assert.Equal(10.0, clLine[0].m_dH, 9);
            // Each slope is stored on the point that starts its segment: index 0 covers 0..10 m
            // and index 1 covers 10..20 m, where both heights are 101.
            Assert.Equal(0.0, clLine[1].m_dH, 9);
        }

        [Fact]
        public void PlaneThroughThreePointsGivesDipAndStrikeInTheAskedUnit()
        {
            // Z = -X falls towards east (X+, 100 gon) by 50 gon; its strike is 200 gon.
            var liPoints = new List<Point3D> { new Point3D(0, 0, 0), new Point3D(10, 0, -10), new Point3D(0, 10, 0) };
            var clOrg = new Ebene();
            clOrg.Calculate_3Points_Org(liPoints);
            // The constructor taking the point list and Calculate_3Points_Org must give the same
            // results in every unit.
            foreach (var clEbene in new[] { new Ebene(liPoints), clOrg })
            {
                // A slope of 1 is 50 gon, 45 degrees or π/4 radians.
                Assert.Equal(50.0, clEbene.Einfallen(eAldenorUnitAngle.Grad), 9);
                Assert.Equal(45.0, clEbene.Einfallen(eAldenorUnitAngle.Degree), 9);
                Assert.Equal(Math.PI / 4, clEbene.Einfallen(eAldenorUnitAngle.Radian), 9);
                // The dip points east, at 100 gon. The strike lies a quarter turn away, at 200
                // gon, which is 180 degrees.
                Assert.Equal(100.0, clEbene.RichtungEinfallen(eAldenorUnitAngle.Grad), 9);
                Assert.Equal(180.0, clEbene.Streichen(eAldenorUnitAngle.Degree), 9);
            }
            // A level plane has the strike of a new plane, 100 gon.
            var clLevel = new Ebene(new Point3D(0, 0, 5), new Point3D(10, 0, 5), new Point3D(0, 10, 5));
            Assert.Equal(100.0, clLevel.Streichen(eAldenorUnitAngle.Grad), 9);
        }

        [Fact]
        public void GridLineHitInOneCellAndInTheLastCells()
        {
            // Nodes 0..40 m in 10 m steps on the level 0. The first segment stays in one cell, the
            // second runs from cell 2 into the last cell 3 and falls through the level there.
            var clGrid = new aldenorGridNet { Count_RX = 5, Count_HY = 5, Step_RX = 10, Step_HY = 10 };
            var clHit = new Point3D();
            // Z goes from 5 to −5 and passes 0 halfway, at (3,4), inside the first cell.
            Assert.True(clGrid.IntLineGrid(new Point3D(2, 3, 5), new Point3D(4, 5, -5), clHit, false));
            Assert.Equal(3.0, clHit.X, 9);
            Assert.Equal(4.0, clHit.Y, 9);
            // Z goes from 5 to −3 and reaches 0 at t = 5/8, so 22 + 16·5/8 = 32 in both X and Y,
            // inside the last cell.
            Assert.True(clGrid.IntLineGrid(new Point3D(22, 22, 5), new Point3D(38, 38, -3), clHit, false));
            Assert.Equal(32.0, clHit.X, 9);
            Assert.Equal(32.0, clHit.Y, 9);
        }

        [Fact]
        public void GridDirectionFromTwoPointsTurnsTheNodes()
        {
            // A grid pointing east (100 gon) has its R axis running south.
            var clGrid = new aldenorGridNet { Step_RX = 10, Step_HY = 10 };
            // Two points due east set the grid's direction to 100 gon, which turns the node
            // coordinates relative to the unturned grid.
            clGrid.GetRichtung(new Point3D(0, 0, 0), new Point3D(5, 0, 0));
            // One R step of 10 m, turned to the south, puts node (1,0) at (0,−10).
            Point3D clNode = clGrid.PunktKoordinaten(1, 0);
            Assert.Equal(0.0, clNode.X, 9);
            Assert.Equal(-10.0, clNode.Y, 9);
            var clGrid3D = new aldenorGridNet3D();
            clGrid3D.GetRichtung(new Point3D(0, 0, 0), new Point3D(5, 0, 0));
            // No step is set on the 3D grid, so the expected −25 comes from its own default R
            // step.
            clNode = clGrid3D.PunktKoordinaten(1, 0, 0);
            Assert.Equal(0.0, clNode.X, 9);
            Assert.Equal(-25.0, clNode.Y, 9);
        }

        [Fact]
        public void Grid3DCloneKeepsItsOwnData()
        {
            var clGrid = new aldenorGridNet3D();
            Assert.True(clGrid.InitData());
            clGrid.Data[1, 2, 0].Value = 12.0;
            clGrid.Data[1, 2, 0].CountValues = 3;

            var clCopy = clGrid.Clone();
            // Only the copy is averaged: 12 over 3 values gives 4.
            clCopy.DataToMidVal();
            Assert.Equal(4.0, clCopy.Data[1, 2, 0].Value, 9);
            // The original keeps 12, and clearing the copy leaves its count at 3, so the clone
            // holds its own data array.
            Assert.Equal(12.0, clGrid.Data[1, 2, 0].Value, 9);
            clCopy.ClearData();
            Assert.Equal(3, clGrid.Data[1, 2, 0].CountValues);
        }

        [Fact]
        public void GridCloneKeepsItsOwnHeights()
        {
            var clGrid = new aldenorGridNet();
            Assert.True(clGrid.Init_ValueZ());
            clGrid.ValueZ[1][2].Value = 12.0;
            clGrid.ValueZ[1][2].Defined = true;

            var clCopy = clGrid.Clone();
            clCopy.ValueZ[1][2].Value = 7.0;
            clCopy.Clear_ValueZ();
            // The original keeps its value and Defined flag after the copy is edited and cleared.
            // The copy reads 0 after clearing.
            Assert.Equal(12.0, clGrid.ValueZ[1][2].Value, 9);
            Assert.True(clGrid.ValueZ[1][2].Defined);
            Assert.Equal(0.0, clCopy.ValueZ[1][2].Value, 9);
        }
    }
}
