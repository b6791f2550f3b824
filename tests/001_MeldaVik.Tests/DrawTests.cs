using MeldaVik.Model;
using MeldaVik.Tests.Helpers;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdPrimaries;
using Xunit;

namespace MeldaVik.Tests
{
    public class DrawTests : Drawing
    {
        private static void AssertPoint(double x, double y, double z, gPoint p)
        {
            Assert.Equal(x, p.x, 6);
            Assert.Equal(y, p.y, 6);
            Assert.Equal(z, p.z, 6);
        }

        [Fact]
        public void An_arc_through_three_picks_and_a_line_trimmed_between_two_edges()
        {
            // start (0,0) at 0 m, end (10,0) at 2 m, a point on the arc (5,5): a half circle about (5,0), r 5,
            // length 15.71 m, divided into 8 pieces of at most 2 m, heights rising from start to end
            Answer(new gPoint(0, 0, 0), new gPoint(10, 0, 2), new gPoint(5, 5, 0));
            Assert.True(Vd.DrawArc(null, "", "", ""));
            var arc = Assert.IsType<vdPolyline>(Assert.Single(Figures));
            Assert.Equal(9, arc.VertexList.Count);
            Assert.All(arc.VertexList, v => Assert.Equal(5.0, v.Distance2D(new gPoint(5, 0)), 6));
            AssertPoint(10, 0, 2, arc.VertexList[0]);
            AssertPoint(5, 5, 1, arc.VertexList[4]);
            AssertPoint(0, 0, 0, arc.VertexList[8]);

            // the edges x = 0 and x = 10 gripped, the line at y = 20 picked between them and cut there
            Vd.NewDocument();
            Doc.CommandAction.CmdLine(new gPoint(0, 15), new gPoint(0, 25));
            Doc.CommandAction.CmdLine(new gPoint(10, 15), new gPoint(10, 25));
            Doc.CommandAction.CmdLine(new gPoint(-5, 20), new gPoint(15, 20));
            Doc.GetGripSelection().AddItem(Figures[0], true);
            Doc.GetGripSelection().AddItem(Figures[1], true);
            Answer("5,20", "5,20");
            Assert.True(Vd.SelectFigure(out vdFigure line, ""));
            Assert.True(Vd.Trim(null, line));
            var parts = Figures.OfType<vdLine>().Skip(2).OrderBy(l => l.StartPoint.x).ToList();
            Assert.Equal(2, parts.Count);
            AssertPoint(-5, 20, 0, parts[0].StartPoint);
            AssertPoint(0, 20, 0, parts[0].EndPoint);
            AssertPoint(10, 20, 0, parts[1].StartPoint);
            AssertPoint(15, 20, 0, parts[1].EndPoint);

            // one Undo gives the whole line back
            Vd.UndoHistory.Undo(string.Empty);
            var whole = Assert.Single(Figures.OfType<vdLine>().Skip(2));
            Assert.Equal(20.0, whole.Length(), 6);
        }

        [Fact]
        public void An_offset_of_zero_makes_nothing_and_leaves_the_figures_alone()
        {
            // OffsetIcon: a line on layer "Bestand" picked, 0 m typed, a side picked; the active layer is "0"
            var line = Vd.DrawPolyline(new gPoints { new(0, 0), new(10, 0) }, "Bestand", false, false);
            Assert.False(Vd.DrawOffset(new OffsetDef { Figure = line, HorizontalOffset = 0, SidePoint = new gPoint(5, 5) }));
            Assert.Equal("Bestand", Assert.Single(Figures).Layer.Name);
        }
    }
}
