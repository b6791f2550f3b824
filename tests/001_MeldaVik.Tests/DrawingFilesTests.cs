/*
 * Saves a line as one drawing and a circle as another in the temp folder, then opens the first in
 * a fresh drawing, imports the second as a plan and exports only the gripped circle. The steps
 * depend on their order: the circle is Figures[1] only because it is imported after the line is
 * opened and is put back by Redo.
 */
using DalteDex.Utilities;
using MeldaVik.Model;
using MeldaVik.Tests.Helpers;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using Xunit;

namespace MeldaVik.Tests
{
    public class DrawingFilesTests : Drawing
    {
        [Fact]
        public void New_save_open_import_and_export_of_the_selected_objects()
        {
            // a line 30 x 40 (50 m) saved as the drawing, a circle r 2 as a plan
            Doc.CommandAction.CmdLine(new gPoint(0, 0), new gPoint(30, 40));
            Assert.True(Vd.SaveDocument(new FileInfo { Path = File("a.vdml"), Version = "VDML" }));
            // Clearing the drawing leaves the circle alone in the plan file.
            Vd.NewDocument();
            Doc.CommandAction.CmdCircle(new gPoint(100, 100), 2.0);
            Assert.True(Vd.SaveDocument(new FileInfo { Path = File("plan.vdml"), Version = "VDML" }));

            Vd.NewDocument();
            Assert.Empty(Figures);
            Assert.True(Vd.OpenDocument(File("a.vdml")));
            // From (0,0) to (30,40): sqrt(900 + 1600) = 50 m.
            Assert.Equal(50.0, Assert.IsType<vdLine>(Assert.Single(Figures)).Length(), 9);
            // the plan's circle comes in as one undo step
            Assert.True(Vd.ImportPlan(File("plan.vdml")));
            Assert.Equal(2, Figures.Count);
            Vd.UndoHistory.Undo(string.Empty);
            Assert.Single(Figures);
            // Redo puts the circle back so it can be gripped at index 1.
            Vd.UndoHistory.Redo();

            // only the gripped circle goes to the export
            Doc.GetGripSelection().AddItem(Figures[1], true);
            Assert.True(Vd.ExportPlan(new FileInfo { Path = File("export.vdml"), Version = "VDML" }, EExpSelection.Selected));
            var exported = new vdDocument();
            // Reading the export into its own vdDocument shows only what the file holds.
            Assert.True(exported.Open(File("export.vdml")));
            Assert.Equal(2.0, Assert.IsType<vdCircle>(Assert.Single(exported.Model.Entities)).Radius, 9);
        }
    }
}
