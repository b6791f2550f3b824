using System.IO;
using MeldaVik.Model;
using MeldaVik.Tests.Helpers;
using MeldaVik.Utilities;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdPrimaries;
using Xunit;
using aldenor.GEO;

namespace MeldaVik.Tests
{
    public class TerrainModelTests : Drawing
    {
        [Fact]
        public void A_model_built_from_points_is_exported_and_read_back_with_its_faces_and_heights()
        {
            // 3 x 3 points 10 m apart on the plane z = 100 + 0.1 x + 0.2 y: 8 triangles
            string name = BuildDgm(InsertPoints(Grid((x, y) => 100 + 0.1 * x + 0.2 * y)));

            // File menu, export a terrain model: picked in the drawing, written as DXF
            var export = new DGMWrapper(Doc, Paths.TempDirPath);
            Assert.True(export.LoadFromDrawing(name));
            Assert.True(export.ExportToFile(File("gelaende.dxf"), "DXF2013"));

            // and imported again, under the file's name
            Vd.NewDocument();
            var import = new DGMWrapper(Doc, Paths.TempDirPath);
            Assert.True(import.LoadFromFile(File("gelaende.dxf")));
            import.CreateLoadedDgm(new DgmInfo { Name = "gelaende" });
            var mesh = Assert.IsType<vdPolyface>(Assert.Single(Figures.OfType<vdPolyface>()));
            Assert.Equal(8 * 5, mesh.FaceList.Count);
            Assert.Equal(100.0, import.MinHeight, 6);
            Assert.Equal(106.0, import.MaxHeight, 6);
            var point = new Point3D(15, 5, 0);
            Assert.True(import.InterpolatePointHeight(point));
            Assert.Equal(102.5, point.Z, 6);
        }

        /// <summary>The model as a tool command loads it from the drawing (MainWindowVM.LoadPickedDgm).</summary>
        private DGMWrapper Picked(string name)
        {
            var dgm = new DGMWrapper(Doc, Paths.TempDirPath);
            Assert.True(dgm.LoadFromDrawing(name));
            return dgm;
        }

        /// <summary>The height of the model at (x, y), NaN outside it.</summary>
        private static double Height(DGMWrapper dgm, double x, double y)
        {
            var point = new Point3D(x, y, 0);
            return dgm.InterpolatePointHeight(point) ? Math.Round(point.Z, 6) : double.NaN;
        }

        [Fact]
        public void Tools_swap_a_diagonal_and_back_remove_a_triangle_and_offset_the_model()
        {
            // the parallelogram A(0,0) B(10,0) C(12,10) D(2,10), all at 100 m but D at 106 m, gets the shorter
            // diagonal BD; at (4,4): in ABD z = 100 + 0.6 y = 102.4, in ACD z = 100 - 0.6 x + 0.72 y = 100.48
            string name = BuildDgm(InsertPoints(new[] { new gPoint(0, 0, 100), new gPoint(10, 0, 100), new gPoint(12, 10, 100), new gPoint(2, 10, 106) }));
            Assert.Equal(102.4, Height(Picked(name), 4, 4));

            // TriangleIcon: a pick in each triangle of the pair swaps their diagonal, twice
            Answer(new gPoint(4, 4), new gPoint(9, 7), null);
            Assert.True(Picked(name).ChangeTriangles(true, true, false, "", "", ""));
            Assert.Equal(100.48, Height(Picked(name), 4, 4));
            Answer(new gPoint(4, 4), new gPoint(9, 5), null);
            Assert.True(Picked(name).ChangeTriangles(true, true, false, "", "", ""));
            Assert.Equal(102.4, Height(Picked(name), 4, 4));

            // DeleteTriangleIcon: a pick in BCD removes it
            Answer(new gPoint(9, 7), null);
            Assert.True(Picked(name).RemoveTriangles(true, true, true, EDeleteTriangles.ByPointOrLine, "", "", ""));
            Assert.Equal(double.NaN, Height(Picked(name), 9, 7));
            Assert.Equal(102.4, Height(Picked(name), 4, 4));

            // OffsetDgmIcon: 2.5 m up, drawn again in place of the old mesh
            Picked(name).Offset(2.5);
            Assert.Equal(104.9, Height(Picked(name), 4, 4));
            Assert.Single(Figures.OfType<vdPolyface>());
        }

        /// <summary>The drawn polylines tagged with the id.</summary>
        private List<vdPolyline> Tagged(int id) =>
            Figures.OfType<vdPolyline>().Where(f => f.XProperties.Count > 1 && (int)f.XProperties[1].PropValue == id).ToList();

        [Fact]
        public void The_lines_of_a_border_within_the_model_run_from_corner_to_corner()
        {
            // the border lies inside the 3 x 3 grid; its last side, from (5,5.4) back to (5,5), is 0.4 m short
            var dgm = Picked(BuildDgm(InsertPoints(Grid((x, y) => 100))));
            var border = new vdPolyline(Doc, new Vertexes { new gPoint(5, 5), new gPoint(15, 5), new gPoint(15, 15), new gPoint(5, 15), new gPoint(5, 5.4) });
            var lines = dgm.FindLinesWithinDGM(border, 10).Select(l => FormattableString.Invariant($"{l[0].x:F1},{l[0].y:F1}-{l[1].x:F1},{l[1].y:F1}"));
            Assert.Equal(new[] { "5.0,5.0-15.0,5.0", "15.0,5.0-15.0,15.0", "15.0,15.0-5.0,15.0", "5.0,15.0-5.0,5.4", "5.0,5.4-5.0,5.0" }, lines);
        }

        [Fact]
        public void A_breakline_without_height_is_loaded_again_from_the_drawing_and_kept_when_the_model_is_redrawn()
        {
            // the 3 x 3 grid at 100 m gets the closed square (5,5)-(15,5)-(15,15)-(5,15) at 100 m: a closed line
            // added to a model is a breakline without height; the model is saved as .dg1
            var dgmInfo = new DgmInfo { Name = "innen", MeshColor = Vd.ActivePenColor };
            Answer(InsertPoints(Grid((x, y) => 100)));
            Assert.True(Vd.SelectEntities(out dgmInfo.Selection, dgmInfo.DgmInputObjects, "USER", "", ""));
            var dgm = new DGMWrapper(Doc, Paths.TempDirPath);
            dgm.CreateAndSaveDGM(dgmInfo, Paths.TempDirPath);
            var square = Vd.DrawPolyline(new gPoints { new(5, 5, 100), new(15, 5, 100), new(15, 15, 100), new(5, 15, 100) }, "0", true, false);
            Answer(new List<vdFigure> { square });
            Assert.True(Vd.SelectEntities(out dgmInfo.Selection, dgmInfo.DgmInputObjects, "USER", "", ""));
            dgm.ExtendDgm();
            Assert.True(dgm.ExportToFile(File("innen.dg1"), ""));

            // opened in a new drawing with its border edges shown: the square is drawn with tag 9016
            Vd.NewDocument();
            var import = new DGMWrapper(Doc, Paths.TempDirPath);
            Assert.True(import.LoadFromFile(File("innen.dg1")));
            import.CreateLoadedDgm(new DgmInfo { Name = "innen", MeshColor = Vd.ActivePenColor, ShowBorderEdge = true });
            Assert.Single(Tagged(9016));

            // OffsetDgmIcon loads the model from the drawing and draws it again 2.5 m up, the square with it
            Picked("innen").Offset(2.5);
            var line = Assert.Single(Tagged(9016));
            Assert.Equal(4, line.VertexList.Count);
            Assert.All(line.VertexList, v => Assert.Equal(102.5, v.z, 6));
        }
    }
}
