using aldenor.GEO;
using MeldaVik.Tests.Helpers;
using OBMENO_Files.Utilities;
using obmeno.PaL;
using obmeno.Util;
using VectorDraw.Professional.vdFigures;
using Xunit;

namespace MeldaVik.Tests
{
    public class PointsAndLinesTests : Drawing
    {
        [Fact]
        public void A_csv_set_is_drawn_with_the_point_numbers()
        {
            // PALManagementVM.LoadPoints: the file is read as a new set and added under the chosen name
            string csv = File("punkte.csv");
            // Each row is number;x;y;z with a decimal point.
            System.IO.File.WriteAllLines(csv, new[] { "101;1000.0;2000.0;50.0", "102;1010.0;2000.0;51.0", "103;1010.0;2015.5;52.5" });
            var set = new CL_obmenoPointsAndLines(csv);
            Assert.True(set.ReadCsv_Auto(csv, eDateMode.New));
            Assert.True(Pal.AddPAL(set, "Aufmass"));

            // Sorting by x + y gives 3000, 3010 and 3025.5, so the inserts come in the order 101,
            // 102, 103.
            var points = Figures.OfType<vdInsert>().OrderBy(i => i.InsertionPoint.x + i.InsertionPoint.y).ToList();
            // Invariant formatting keeps "2015.5" with a dot whatever the test culture; whole
            // values such as 1000.0 print as "1000".
            Assert.Equal(new[] { "101 1000 2000 50", "102 1010 2000 51", "103 1010 2015.5 52.5" },
                points.Select(i => FormattableString.Invariant($"{i.Attributes.Cast<vdAttrib>().Single(a => a.TagString == "NR").ValueString} {i.InsertionPoint.x} {i.InsertionPoint.y} {i.InsertionPoint.z}")));
            // a picked point shows its set's point (the info panel)
            string media = null;
            // points[1] is point 102 because of the x + y order above. media is passed by
            // reference and starts as null.
            Assert.Equal("102", Pal.FindObmenoPoint(points[1].Handle, ref media).Attributes.PointNo);
        }

        [Fact]
        public void A_set_imported_three_times_and_merged_keeps_each_point_and_line_once()
        {
            // a set exported (SavePAL) and imported (ImportPAL) from three folders: each point and line three times,
            // dates alike
            string csv = File("punkte.csv");
            System.IO.File.WriteAllLines(csv, new[] { "101;1000.0;2000.0;50.0", "102;1010.0;2000.0;51.0" });
            var set = new CL_obmenoPointsAndLines(csv);
            Assert.True(set.ReadCsv_Auto(csv, eDateMode.New));
            set.Add(new CL_obmenoLine { Polyline = new PolyLine3D { new Point3D(1000, 2000, 50), new Point3D(1010, 2000, 51) } });
            Assert.True(Pal.AddPAL(set, "Aufmass"));
            foreach (string name in new[] { "A", "B", "C" })
            {
                System.IO.Directory.CreateDirectory(File(name));
                // SavePAL writes PointsAndLines.xml into the given folder, which is the file read
                // back below.
                Pal.SavePAL("Aufmass", File(name));
            }
            Pal.SetVisibility("Aufmass", false);
            foreach (string name in new[] { "A", "B", "C" })
            {
                var copy = Xml.Deserialize<CL_obmenoPointsAndLines>(System.IO.Path.Combine(File(name), "PointsAndLines.xml"));
                // The copy gets the path of the file it was read from, as the csv set got its path
                // through the constructor.
                copy.FullFileName = System.IO.Path.Combine(File(name), "PointsAndLines.xml");
                Assert.True(Pal.AddPAL(copy, name));
            }

            // Merge, identical objects removed
            Assert.Equal(6, Pal.MergeActivePALs("Alle", File("alle.xml"), true));
            CL_obmenoPointsAndLines merged = Pal.PointsAndLines["Alle"].ObmenoPointsAndLines;
            // Dictionary values have no order to rely on, so the point numbers are sorted before
            // they are compared.
            Assert.Equal(new[] { "101", "102" }, merged.Points.PointEntries.Values.Select(p => p.Attributes.PointNo).OrderBy(n => n));
            // Three copies of one line must leave a single line after the merge.
            Assert.Single(merged.Lines.LineEntries);
        }
    }
}
