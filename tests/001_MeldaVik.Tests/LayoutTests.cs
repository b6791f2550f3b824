using MeldaVik.Model;
using MeldaVik.Tests.Helpers;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using Xunit;

namespace MeldaVik.Tests
{
    public class LayoutTests : Drawing
    {
        [Fact]
        public void A_layout_is_added_and_printed()
        {
            // LayoutExportVM.AddLayout: A4 landscape, 2 m of the drawing per mm, 10 mm from the edge; the sheet placed at (0,0)
            var printDef = new PrintDef { PaperFormat = EPaperFormat.A4, Landscape = true, Scale = 2, FrameOffset = 10, TitleBlockFilePath = Paths.TitleBlockFilePath };
            Assert.False(Vd.LayoutExists("Blatt 1"));
            Vd.RegisterOnPrintArea(printDef);
            Answer(new gPoint(0, 0));
            Assert.True(Vd.GetUserPoint(out printDef.InsertionPoint, ""));
            Vd.DeregisterOnPrintArea();
            Vd.AddLayout("Blatt 1", printDef);

            // LayoutPrintVM: the active layout's paper, printed to a file
            Assert.Equal("Blatt 1", Vd.ActiveLayoutName);
            PrintDefBase paper = Vd.GetPaperInfo();
            Assert.Equal(EPaperFormat.A4, paper.PaperFormat);
            Assert.True(paper.Landscape);
            Assert.True(Vd.PrintActiveLayout(File("Blatt 1.pdf"), 600, false));

            // the sheet: the frame 297 - 2 * 10 by 210 - 2 * 10 mm, the view in it 2 * 277 by 2 * 190 m of the model
            var page = new vdDocument();
            Assert.True(page.Open(File("Blatt 1.pdf")));
            var frame = Assert.Single(page.Model.Entities.OfType<vdRect>());
            Assert.Equal((277.0, 190.0), (frame.Width, frame.Height));
            var view = Assert.Single(page.Model.Entities.OfType<vdViewport>());
            Assert.Equal((554.0, 380.0, 2.0), (view.Width, view.Height, view.ViewportScale));
        }
    }
}
