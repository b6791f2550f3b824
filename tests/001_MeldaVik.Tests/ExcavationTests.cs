using MeldaVik.Model;
using MeldaVik.Tests.Helpers;
using MeldaVik.Utilities;
using VectorDraw.Geometry;
using Xunit;

namespace MeldaVik.Tests
{
    public class ExcavationTests : Drawing
    {
        [Fact]
        public void An_estimated_pit_drawn_either_way_round_gives_the_prismoid_volume()
        {
            // form 10 x 20 m at 100 m, 1 m workspace, 3 m deep, slopes at 45 degrees: floor 12 x 22, top 18 x 28,
            // middle 15 x 25; prismoid 3 / 6 * (264 + 4 * 375 + 504) = 1134 m3, less the form's 10 * 20 * 3 = 600 m3
            // gives 534 m3 to fill again
            var corners = new[] { new gPoint(0, 0), new gPoint(10, 0), new gPoint(10, 20), new gPoint(0, 20) };
            var results = new List<string>();
            foreach (var form in new[] { corners, Enumerable.Reverse(corners).ToArray() })
            {
                // a new drawing gets a new assistant (MainWindowVM.NewFile); made as Loaded makes it behind the licence check
                Vd.NewDocument();
                var assistent = new BaugrubenAssistent(Doc, Paths.TempDirPath);
                assistent.ActualBaugrube.SetDefaultLayers();
                var slope = new SlopeAngle(45, EAngle.Grad);

                // BaugrubeVM: the form selected, the model drawn, then the pit against an estimated flat terrain
                Assert.True(assistent.SetInitForm(Vd.DrawPolyline(new gPoints(form), "0", true, false)));
                assistent.DrawGrubenForm(100);
                assistent.DrawModel(1, slope, 3);
                assistent.UpdateGrubenForm(100);
                assistent.DrawModel(1, slope, 3);
                Assert.True(assistent.ModelCompleted);
                assistent.DrawEstimatedBaugrube(3, slope, 0);
                Assert.True(assistent.CalculateVolumes());

                BaugrubeVolumes volumes = assistent.ActualBaugrube.Volumes;
                results.Add(FormattableString.Invariant($"floor {volumes.BottomArea:F1} excavation {volumes.Trench:F1} fill {volumes.Backfill:F1}"));
            }
            Assert.Equal(Enumerable.Repeat("floor 264.0 excavation 1134.0 fill 534.0", 2), results);
        }
    }
}
