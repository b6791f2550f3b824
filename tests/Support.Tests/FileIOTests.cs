/*
 * Saves a revision to a temporary file through FileIO.SaveRevision, loads it back with
 * FileIO.LoadRevision and checks that every part survives the round trip. The parts checked are
 * the drawing bytes and the stream position, the name, flags and file path of each
 * points-and-lines set, and the point and line handles.
 */
using System.Collections.Generic;
using System.IO;
using obmeno.PaL;
using OBMENO_Files.Model;
using OBMENO_Files.Utilities;
using Xunit;

namespace Support.Tests
{
    public class FileIOTests
    {
        [Fact]
        public void SaveRevision_WritesARevisionThatLoadRevisionReadsBack()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".obmeno-rev");
            var drawing = new MemoryStream(new byte[] { 1, 2, 3, 250 });
            // Position 4 equals the stream length, so a save that copied only from the current
            // position would write no drawing bytes at all.
            drawing.Position = 4;
            var sets = new List<PointsAndLines>
            {
                new PointsAndLines(new CL_obmenoPointsAndLines(@"C:\Baustelle\Set1\Set1.xml"), new PALInfoBase("Set1") { Cleaned = true, Merged = true }),
                new PointsAndLines(new CL_obmenoPointsAndLines(@"C:\Baustelle\Set2\Set2.xml"), new PALInfoBase("Set2") { Active = false })
            };
            var handles = new List<Handles>
            {
                new Handles { Points = { 11UL, 12UL }, Lines = { 13UL } },
                new Handles()
            };
            try
            {
                FileIO.SaveRevision(path, new Revision(drawing, sets, handles));
                Revision read = FileIO.LoadRevision(path);

                // The whole drawing stream comes back, though the saved stream stood at its end.
                Assert.Equal(new byte[] { 1, 2, 3, 250 }, read.VectorDrawStream.ToArray());
                // The loaded stream must be rewound so that its reader starts at the first byte.
                Assert.Equal(0, read.VectorDrawStream.Position);
                Assert.Equal(new[] { "Set1", "Set2" }, read.PALsInfo.PointsAndLines.ConvertAll(x => x.Info.Name));
                Assert.True(read.PALsInfo.PointsAndLines[0].Info.Cleaned && read.PALsInfo.PointsAndLines[0].Info.Merged && read.PALsInfo.PointsAndLines[0].Info.Active);
                Assert.False(read.PALsInfo.PointsAndLines[1].Info.Active);
                Assert.Equal(@"C:\Baustelle\Set2\Set2.xml", read.PALsInfo.PointsAndLines[1].ObmenoPointsAndLines.FullFileName);
                Assert.Equal(new[] { 11UL, 12UL }, read.PALsInfo.Handles[0].Points);
                Assert.Equal(new[] { 13UL }, read.PALsInfo.Handles[0].Lines);
                Assert.Empty(read.PALsInfo.Handles[1].Points);
            }
            finally
            {
                // Runs even when an assertion fails, so no temporary file is left behind.
                File.Delete(path);
            }
        }
    }
}
