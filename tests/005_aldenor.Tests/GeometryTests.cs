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
            Assert.Equal(30.0, clPoly.Length2D(), 9);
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
            Assert.Equal(50.0, aldenorGeo.Richtungswinkel(clFrom, new Point3D(110, 110, 0)), 9);
            Assert.Equal(5.0, aldenorGeo.Distance2D(clFrom, new Point3D(103, 104, 9)), 9);
        }

        [Fact]
        public void SegmentIntersectionPosition()
        {
            var clCut = new Point3D();
            Assert.True(CLgtcTG.intersect_ls_where(new Point3D(0, 0, 0), new Point3D(10, 10, 0),
                new Point3D(0, 10, 0), new Point3D(10, 0, 0), clCut, out int nWhere));
            Assert.Equal(0, nWhere);
            Assert.Equal(5.0, clCut.X, 9);
            Assert.Equal(5.0, clCut.Y, 9);
            // The second segment ends before the crossing.
            CLgtcTG.intersect_ls_where(new Point3D(0, 0, 0), new Point3D(10, 10, 0),
                new Point3D(0, 10, 0), new Point3D(2, 8, 0), clCut, out nWhere);
            Assert.Equal((int)CLgtcTG.aldenorIntersectionPosition.OnLine1BehindL2, nWhere);
            // Parallel lines do not cut.
            Assert.False(CLgtcTG.intersect_ls_where(new Point3D(0, 0, 0), new Point3D(10, 0, 0),
                new Point3D(0, 1, 0), new Point3D(10, 1, 0), clCut, out nWhere));
        }

        [Fact]
        public void PointInPolygon()
        {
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
            var clEbene = new Ebene();
            Assert.True(clEbene.EbeneAusgleichen(liPoints));
            Assert.Equal(-4.0, clEbene.Height(4, 7), 6);
            Assert.Equal(50.0, clEbene.Einfallen(eAldenorUnitAngle.Grad), 6);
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
            Assert.True(clProfil.Save(csFile, true, CultureInfo.InvariantCulture));

            var clRead = new CL_aldenorProfilePoly();
            Assert.True(clRead.LoadFile(csFile, CultureInfo.InvariantCulture));
            Assert.Equal(2, clRead.Count);
            Assert.Equal("A2", clRead[1].m_csPunktnr);
            Assert.Equal(8.0, clRead[1].m_clPoint.Z, 9);
            Assert.Equal(5.0, clRead.GesamtLaenge(), 9);
            File.Delete(csFile);
        }

        [Fact]
        public void GaussSolvesLinearSystem()
        {
            double[,] mat = { { 2, 1 }, { 1, 3 } };
            double[] x = new double[2];
            int nResult = CL_aldenorMatrix.Gauss(0, 2, mat, new double[2, 2], new int[2], new double[] { 5, 10 }, x, out int signd);
            Assert.Equal(0, nResult);
            Assert.Equal(1.0, x[0], 9);
            Assert.Equal(3.0, x[1], 9);
        }
    }
}
