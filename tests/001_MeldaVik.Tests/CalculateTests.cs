using CommunityToolkit.Mvvm.Messaging;
using MeldaVik.Model;
using MeldaVik.Tests.Helpers;
using MeldaVik.Utilities;
using MeldaVik.ViewModel;
using MeldaVik.ViewModel.Messages;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdPrimaries;
using Xunit;

namespace MeldaVik.Tests
{
    public class CalculateTests : Drawing
    {
        [Fact]
        public void Distance_and_area_of_a_rectangle()
        {
            // the diagonal of a 30 x 40 m rectangle, rising 120 m: 50 m across, 130 m in space
            var distance = new DistanceVM(Vd);
            Answer(new gPoint(0, 0, 10), new gPoint(30, 40, 130));
            Assert.True(distance.Measure());
            Assert.Equal(new[] { 50.0, 130.0, 30.0, 40.0, 120.0 },
                new[] { distance.Distance2D, distance.Distance3D, distance.Dx, distance.Dy, distance.Dz }.Select(d => Math.Round(d, 9)));

            var rectangle = Vd.DrawPolyline(new gPoints { new(0, 0), new(30, 0), new(30, 40), new(0, 40) }, "0", true, false);
            var area = new AreaVM(Vd);
            Answer(rectangle);
            Assert.True(area.Calculate());
            Assert.Equal(140.0, area.Length, 9);
            Assert.Equal(1200.0, area.Area, 9);
        }

        private int GridLines() => Figures.OfType<vdPolyline>().Count(f => f.Layer.Name == Volumen.Layers.Grid);

        [Fact]
        public void Volume_between_two_models_and_recalculated_with_new_settings()
        {
            // 20 x 20 m: planned flat at 100 m, actual z = 99.5 + 0.1 x, so it is above the plan for x > 5:
            // excavation 20 * integral of (0.1 x - 0.5) over 5..20 = 225 m3, fill 20 * integral of (0.5 - 0.1 x) over 0..5 = 25 m3
            string planned = BuildDgm(InsertPoints(Grid((x, y) => 100)), "plan");
            string actual = BuildDgm(InsertPoints(Grid((x, y) => 99.5 + 0.1 * x)), "ist");
            Volumen.CalculateVolumes(planned, actual);
            Assert.Equal(225.0, Volumen.Info.Excavation, 3);
            Assert.Equal(25.0, Volumen.Info.Embankment, 3);
            Assert.Equal(400.0, Volumen.Info.Area, 3);
            Assert.Equal(6, GridLines());   // at 0, 10, 20 m each way

            // the settings dialog's Ok with a 5 m grid, on which the main window recalculates (MainWindowVM.Receive):
            // the same volumes, grid lines every 5 m
            WeakReferenceMessenger.Default.Register<VolumenSettingsApplyMessage>(this, (_, m) =>
            {
                if (m.Value && Volumen.PlannedDGM != null && Volumen.ActualDGM != null)
                    Volumen.RecalculateVolumes();
            });
            var settings = new VolumenSettingsVM(Volumen.VolumenSettings) { ResWidth = 5, ResHeight = 5 };
            settings.OkCommand.Execute(null);
            WeakReferenceMessenger.Default.UnregisterAll(this);
            Assert.Equal(5.0, App.Current.Settings.Volumen.ResWidth);
            Assert.Equal(10, GridLines());
            Assert.Equal(225.0, Volumen.Info.Excavation, 3);
            Assert.Equal(25.0, Volumen.Info.Embankment, 3);
        }

        [Fact]
        public void Georeferencing_a_plan_with_origin_and_two_points()
        {
            Doc.CommandAction.CmdPolyLine(new[] { new gPoint(0, 0), new gPoint(40, 0), new gPoint(40, 30), new gPoint(0, 30) });
            Assert.True(Vd.SaveDocument(new DalteDex.Utilities.FileInfo { Path = File("plan.vdml"), Version = "VDML" }));
            Vd.NewDocument();

            // the dialog (GeoReferencingVM): the plan opened in its own drawing, the origin at the view centre, R1 and R2
            // picked at the plan's corners (0,0) and (40,0); Ok makes the block
            var dialog = NewContainer();
            Assert.True(dialog.OpenDocument(File("plan.vdml")));
            dialog.AddReferenceSymbol(InitStyle.RefPointsLayer);
            var origin = new gPoint(dialog.ViewCenter.x, dialog.ViewCenter.y, 0);
            dialog.Document.ActionUtility.Answer(new gPoint(0, 0), new gPoint(40, 0));
            foreach (string name in new[] { "R1", "R2" })
            {
                Assert.True(dialog.GetUserPoint(out gPoint p, ""));
                dialog.InsertReferencePoint(name, p, InitStyle.RefPointsLayer, 1.0);
            }
            dialog.MakeBlockFromDocument(InitStyle.TempGeoRefBlock, origin);
            var block = (vdBlock)dialog.Document.Blocks.Last;

            // MainWindowVM.CalculateGeoRef: the block placed anywhere, R1 -> (1000,2000), R2 -> (1000,2080):
            // scale 2, turned by 90 degrees, so the corner (40,30) goes to (1000 - 2 * 30, 2000 + 2 * 40)
            Vd.RemoveBlock(block.Name);
            Vd.CloneAndAddBlock(block);
            Answer(new gPoint(500, 500), new gPoint(1000, 2000), new gPoint(1000, 2080));
            vdInsert insert = Vd.InsertBlock(block.Name, 1.0);
            List<RefPoint> refPoints = Vd.GetRefPointsFromLayerWithinBlock(insert, InitStyle.RefPointsLayer);
            Vd.AddReferenceSymbol(InitStyle.RefPointsLayer);
            var targets = refPoints.Select(r => new RefPoint(r.Name)).ToList();
            foreach (RefPoint target in targets)
            {
                Assert.True(Vd.GetUserPoint(out target.InsertionPoint, target.Name));
                target.Handle = Vd.InsertReferencePoint(target.Name, target.InsertionPoint, InitStyle.RefPointsLayer, 1.0);
            }
            var identical = Tools.GetIdenticalPoints(refPoints, targets);
            var helmert = new Helmert2D(identical.Item1, identical.Item2);
            double[] insertion = helmert.Calculate(insert.InsertionPoint.x, insert.InsertionPoint.y);
            Vd.TransformBlock(insert, helmert.Scale, helmert.Rotation, helmert.X0, helmert.Y0, insertion[0], insertion[1]);
            Vd.ExplodeBlock(insert);

            Assert.Equal(2.0, helmert.Scale, 9);
            Assert.Equal(Math.PI / 2, helmert.Rotation, 9);
            var plan = Assert.Single(Figures.OfType<vdPolyline>());
            Assert.Equal(new[] { "1000 2000", "1000 2080", "940 2080", "940 2000" },
                plan.VertexList.Select(v => FormattableString.Invariant($"{Math.Round(v.x, 6)} {Math.Round(v.y, 6)}")));
        }
    }
}
