/*
 * Tests the points-and-lines data set with xUnit: saving it to XML and CSV, reading CSV and KOO
 * coordinate files, drawing points, lines and terrain models into a VectorDraw document, point
 * numbering, and the point symbol table. xUnit builds a new instance for each test, so each test
 * gets its own temporary folder. The constructor defines the standard symbol table in that folder
 * and copies the shipped symbol drawings into it, and Dispose deletes the folder. NewSet builds
 * two points and one two-point line that many tests start from and then save, draw or edit. Tests
 * that draw make their own vdDocument and find figures again through their handles.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using aldenor.GEO;
using obmeno.PaL;
using obmeno.PaL.VDTools;
using obmeno.Util;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using Xunit;

namespace obmeno.PaL.Tests
{
    public class PaLTests : IDisposable
    {
        /// <summary>
        /// A new Guid for each instance gives every test a folder no other test writes to.
        /// </summary>
        private readonly string m_csDir = Path.Combine(Path.GetTempPath(), "PaL008_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Filled in the constructor by DefineStandard. Tests look symbols up in it by button name,
        /// and Draw resolves codes through it.
        /// </summary>
        private readonly CL_obmenoPointSymbolCollection m_Symbols = new CL_obmenoPointSymbolCollection();

        public PaLTests()
        {
            Directory.CreateDirectory(Path.Combine(m_csDir, "SystemDrawings"));
            // The temporary folder is passed as the base, so FullFilename below and the symbol
            // paths the tests use resolve under it.
            m_Symbols.DefineStandard(m_csDir);
            // the shipped drawings (copied beside the tests as beside the program), under the names the table
            // gives them: a Windows path, where here the backslash stays in the file name
            foreach (string csFile in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SystemDrawings")))
                File.Copy(csFile, m_Symbols.FullFilename(@"SystemDrawings\" + Path.GetFileName(csFile)));
        }

        /// <summary>
        /// Recursive delete, so the files each test writes (XML, CSV, KOO, symbol tables) go with
        /// the folder.
        /// </summary>
        public void Dispose()
        {
            Directory.Delete(m_csDir, true);
        }

        /// <summary>
        /// Writes each string as one line into the temporary folder and returns the full path. An
        /// empty string gives an empty line, as in the German CSV test.
        /// </summary>
        private string WriteFile(string csName, params string[] lines)
        {
            string csFile = Path.Combine(m_csDir, csName);
            File.WriteAllLines(csFile, lines);
            return csFile;
        }

        /// <summary>
        /// The set is bound to Projekt.xml in the temporary folder, so Save writes there. Points
        /// come from the manager, so they get the numbers "1" and "2". The manager is handed out so
        /// that tests can add further control points numbered by the same manager. Every entry uses
        /// the button_pkt01 symbol, which the tests expect on layer OBMENO_PointsRingGreen with
        /// block PS_greenRing.
        /// </summary>
        private CL_obmenoPointsAndLines NewSet(out CL_obmenoPointManager clManager)
        {
            var clPaL = new CL_obmenoPointsAndLines(Path.Combine(m_csDir, "Projekt.xml"));
            clManager = new CL_obmenoPointManager();
            CL_obmenoPointSymbol clSymbol = m_Symbols.GetSymbolByButton("button_pkt01");
            // The extra decimals test rounding: the saved files hold 5432101.235, 5801234.568 and
            // 101.234.
            clPaL.Add(clManager.GetNew_obmenoPoint(new Point3D(5432101.23456, 5801234.5678, 101.2344), clSymbol, "0.02", "GNSS", new WGS84Point()));
            clPaL.Add(clManager.GetNew_obmenoPoint(new Point3D(5432111.0, 5801234.5, 102.0), clSymbol, "0.02", "GNSS", new WGS84Point()));
            var clLine = new CL_obmenoLine();
            // The second argument of AddPoint is the index in the line, here 0 and then 1.
            clLine.AddPoint(clManager.GetNew_ControlPoint(new Point3D(5432100.0, 5801230.0, 100.0), clSymbol, "", "", new WGS84Point()), 0);
            clLine.AddPoint(clManager.GetNew_ControlPoint(new Point3D(5432120.0, 5801240.0, 100.5), clSymbol, "", "", new WGS84Point()), 1);
            clPaL.Add(clLine);
            return clPaL;
        }

        [Fact]
        public void DataSet_SaveWritesXmlAndCsv_BothReadBack()
        {
            CL_obmenoPointsAndLines clPaL = NewSet(out _);
            clPaL.Points.GetValue(1).Attributes.SetHandle(17);   // drawn: the CAD handle is not part of the file
            clPaL.Save();

            // The CSV lands next to the XML under the same base name, with five fields
            // number;X;Y;Z;layer and three decimals. Trailing zeros are dropped, so 5432111.0 is
            // written as 5432111 and 102.0 as 102.
            string csCsv = Path.Combine(m_csDir, "Projekt.csv");
            Assert.Equal(new[] { "1;5432101.235;5801234.568;101.234;OBMENO_PointsRingGreen", "2;5432111;5801234.5;102;OBMENO_PointsRingGreen" },
                File.ReadAllLines(csCsv));
            // MediaPath is the Medien subfolder of the project file's folder.
            Assert.Equal(Path.Combine(m_csDir, "Medien"), clPaL.MediaPath);

            CL_obmenoPointsAndLines clXml;
            // A plain XmlSerializer reads the file, so the saved XML must stay deserializable as
            // CL_obmenoPointsAndLines on its own.
            using (var clReader = new StreamReader(clPaL.FullFileName))
                clXml = (CL_obmenoPointsAndLines)new XmlSerializer(typeof(CL_obmenoPointsAndLines)).Deserialize(clReader);
            Assert.Equal(2, clXml.Points.PointEntries.Count);
            Assert.Equal("2", clXml.Points.GetValue(2).Attributes.PointNo);
            // The XML keeps the rounded height too: 101.2344 comes back as 101.234.
            Assert.Equal(101.234, clXml.Points.GetValue(1).obmenoPoint.Z);
            // Handle 17 was set before Save, yet the reloaded point has no handle.
            Assert.Null(clXml.Points.GetValue(1).Attributes.VdrawHandle);
            Assert.Equal(eOBMENO_XDataID.Line, clXml.Lines.GetValue(1).Attributes.obmenoXDataID);
            Assert.Equal(2, clXml.Lines.GetValue(1).Polyline.Count);

            // the CSV copy comes back as points with number and layer (5 columns: "long" layout)
            var clCsv = new CL_obmenoPointsAndLines();
            // eDateMode.New reads into the empty set. A true return means the file was read.
            Assert.True(clCsv.ReadCsv_Points(csCsv, eDateMode.New));
            CL_obmenoPoint clPoint = clCsv.Points.PointEntries.Values.Last();
            Assert.Equal("2", clPoint.Attributes.PointNo);
            Assert.Equal("OBMENO_PointsRingGreen", clPoint.Attributes.Layername);
            // 5432111/5801234.5/102 survive the three-decimal CSV unchanged, so the coordinates
            // compare equal.
            Assert.True(clPoint.obmenoPoint.IDENT_3D(new Point3D(5432111.0, 5801234.5, 102.0)));
        }

        [Fact]
        public void DataSet_DrawsPointsAndLinesAndFindsThemByHandle()
        {
            // The fixture's own manager is discarded. Drawing uses a fresh one so the test can
            // check which numbers Draw registers in it.
            CL_obmenoPointsAndLines clPaL = NewSet(out _);
            var clDoc = new vdDocument();

            var clManager = new CL_obmenoPointManager();
            clPaL.Points.Draw(clDoc, clManager, m_Symbols, "OBMENO-PAL", "PointsAndLines");
            // Set before Lines.Draw, so the drawn polyline carries this time in its XData for
            // GetAttributes to read back below.
            clPaL.Lines.GetValue(1).Attributes.CreatedAt = new DateTime(2024, 5, 17, 8, 30, 0);
            clPaL.Lines.Draw(clDoc, "OBMENO-PAL", "PointsAndLines");
            // Removes the inserts of the line's control points. Deleted figures stay in the entity
            // list, so the counts filter on Deleted.
            clPaL.Lines.DropAllMeasuredPoints(clDoc);
            // one block per point; the measured points of the line are gone again
            Assert.Equal(2, clDoc.Model.Entities.OfType<vdInsert>().Count(f => !f.Deleted));

            CL_obmenoPoint clPoint = clPaL.Points.GetValue(1);
            var clInsert = (vdInsert)clPoint.Attributes.VdrawFigure(clDoc);
            Assert.Equal("NR", clInsert.Attributes[0].TagString);   // the tag 001 reads the number from
            Assert.Equal("1", clInsert.Attributes[0].ValueString);
            Assert.Equal("OBMENO_PointsRingGreen", clInsert.Layer.Name);
            // GetValue also takes a CAD handle and returns the same object the set holds, not a
            // copy.
            Assert.Same(clPoint, clPaL.Points.GetValue(clInsert.Handle));
            // the drawn numbers are taken: the next new number is 3
            Assert.Equal("3", clManager.NewPointNo);

            CL_obmenoLine clLine = clPaL.Lines.GetValue(1);
            var clPolyline = (vdPolyline)clLine.Attributes.VdrawFigure(clDoc);
            Assert.Equal(2, clPolyline.VertexList.Count);
            Assert.Same(clLine, clPaL.Lines.GetValue(clPolyline.Handle));

            // the XData of the drawn line give its attributes back
            CL_PaL_BaseAttributes clRead = clPaL.GetAttributes(clPolyline, "OBMENO-PAL", "PointsAndLines", out bool bIsLine);
            Assert.True(bIsLine);
            Assert.Equal(new DateTime(2024, 5, 17, 8, 30, 0), clRead.CreatedAt);
        }

        [Fact]
        public void DataSet_DrawSkipsAndDropsAnEmptyEntry()
        {
            CL_obmenoPointsAndLines clPaL = NewSet(out _);
            // Puts a null entry under key 9 beside the two real points.
            clPaL.Points.SetValue(9, null);
            var clDoc = new vdDocument();
            clPaL.Points.Draw(clDoc, new CL_obmenoPointManager(), m_Symbols, "OBMENO-PAL", "PointsAndLines");
            // Only the two real points are drawn, and the null entry is gone from the set
            // afterwards.
            Assert.Equal(2, clDoc.Model.Entities.OfType<vdInsert>().Count());
            Assert.Equal(2, clPaL.Points.PointEntries.Count);
        }

        [Fact]
        public void Dgm_DrawnAgainMovesItsSymbol()
        {
            var clDgm = new CL_obmenoDgm("Gelaende") { obmenoPoint = new Point3D(10, 20, 100) };
            clDgm.Attributes.Code = "DGM";
            var clDoc = new vdDocument();
            // The first Draw inserts the symbol at x 10. The second, after the point has moved,
            // must leave exactly one live insert, now at x 15. Single would throw if the first
            // insert were still live.
            clDgm.Draw(clDoc, m_Symbols, "OBMENO-PAL", "PointsAndLines");
            clDgm.obmenoPoint = new Point3D(15, 25, 101);
            clDgm.Draw(clDoc, m_Symbols, "OBMENO-PAL", "PointsAndLines");
            Assert.Equal(15.0, clDoc.Model.Entities.OfType<vdInsert>().Single(f => !f.Deleted).InsertionPoint.x);
        }

        [Fact]
        public void DataSet_PointWithUnknownCodeDrawnWithDefaultSymbol()
        {
            var clPaL = new CL_obmenoPointsAndLines();
            // The point carries its own symbol object, but Draw looks the code up in m_Symbols.
            // The test expects the PS_Default block there, with the number "7" still in the first
            // attribute.
            clPaL.Add(new CL_obmenoPoint(new Point3D(1, 2, 3), "7", new CL_obmenoPointSymbol("Eiche", @"SystemDrawings\PS_Eiche.vdcl", 0.5, "Baeume", null)));
            var clDoc = new vdDocument();
            clPaL.Points.Draw(clDoc, new CL_obmenoPointManager(), m_Symbols, "OBMENO-PAL", "PointsAndLines");
            var clInsert = (vdInsert)clPaL.Points.GetValue(1).Attributes.VdrawFigure(clDoc);
            Assert.EndsWith("PS_Default", clInsert.Block.Name);
            Assert.Equal("7", clInsert.Attributes[0].ValueString);
        }

        [Fact]
        public void CsvExportWithAllItems_ReadsBackWithSymbolAndScale()
        {
            CL_obmenoPointsAndLines clPaL = NewSet(out _);
            // Only the code changes to Eiche. The symbol file, scale and layer of button_pkt01
            // stay on the point.
            clPaL.Points.GetValue(1).Attributes.Code = "Eiche";
            string csCsv = Path.Combine(m_csDir, "Alle.csv");
            // The export with all items writes the long layout with layer, symbol file and scale.
            // The read-back below depends on those columns.
            Assert.True(clPaL.WriteToCsvWithAllItems(csCsv));

            var clRead = new CL_obmenoPointsAndLines();
            Assert.True(clRead.ReadCsv_Points(csCsv, eDateMode.New));
            CL_obmenoPoint clPoint = clRead.Points.GetValue(1);
            // 0.25 is the scale of the RingGreen row in the symbol table, as the table file test
            // shows.
            Assert.Equal(0.25, clPoint.Attributes.Scale);
            var clDoc = new vdDocument();
            clRead.Points.Draw(clDoc, new CL_obmenoPointManager(), m_Symbols, "OBMENO-PAL", "PointsAndLines");
            var clInsert = (vdInsert)clPoint.Attributes.VdrawFigure(clDoc);
            // The symbol file column wins over the Eiche code, so the block is still PS_greenRing.
            Assert.EndsWith("PS_greenRing", clInsert.Block.Name);
            Assert.Equal("OBMENO_PointsRingGreen", clInsert.Layer.Name);
        }

        [Fact]
        public void PointNumbers_AutoAndByName_SkipTakenNumbers()
        {
            var clManager = new CL_obmenoPointManager();
            // Marks "2" as taken, so the first automatic number is the lowest free one, "1".
            clManager.AddPointNo("2");
            Assert.Equal("1", clManager.NewPointNo);
            // With 1 and 2 taken the preview shows "3" without taking it: the next NewPointNo
            // still returns "3".
            Assert.Equal("3", clManager.PreviewOfNextPointNo);
            Assert.Equal("3", clManager.NewPointNo);

            // In name mode, numbers are PointName plus "_" and a counter. Mauer_1 is taken, so
            // Mauer_2 comes next.
            clManager.PunktNo_Auto = false;
            clManager.PointName = "Mauer";
            clManager.AddPointNo("Mauer_1");
            Assert.Equal("Mauer_2", clManager.NewPointNo);
            int nStart = 2;
            // Mauer_2 was just handed out, so a check starting at 2 fails and moves nStart on to
            // the next candidate, 3.
            Assert.False(clManager.VerifyPointNo("Mauer", ref nStart));
            Assert.Equal(3, nStart);
        }

        [Fact]
        public void CsvImport_DetectsSeparatorLayoutAndDecimalComma()
        {
            var clPaL = new CL_obmenoPointsAndLines();
            // semicolon and decimal comma: German numbers, 4 fields = number;X;Y;Z
            Assert.True(clPaL.ReadCsv_Points(WriteFile("de.csv", "", "P1;10,5;20,25;3,125", "P2;11;21;4"), eDateMode.New));
            Assert.Equal(2, clPaL.Points.PointEntries.Count);
            CL_obmenoPoint clP1 = clPaL.Points.GetValue(1);
            Assert.Equal("P1", clP1.Attributes.PointNo);
            Assert.True(clP1.obmenoPoint.IDENT_3D(new Point3D(10.5, 20.25, 3.125)));
            // Four-field rows carry no layer, so imported points get OBMENO_ImportFromCSV.
            Assert.Equal("OBMENO_ImportFromCSV", clP1.Attributes.Layername);

            // tab separated, 7 fields: layer, symbol and scale of each point; appended
            Assert.True(clPaL.ReadCsv_Points(WriteFile("all.csv", "P3\t1.5\t2.5\t3.5\tMyLayer\tSystemDrawings\\PS_gulli.vdcl\t0.75"), eDateMode.Append));
            CL_obmenoPoint clP3 = clPaL.Points.PointEntries.Values.Last();
            Assert.Equal(3, clPaL.Points.PointEntries.Count);
            Assert.Equal("MyLayer", clP3.Attributes.Layername);
            Assert.Equal(0.75, clP3.Attributes.Scale);
        }

        [Fact]
        public void KooImport_InsertsSymbolsAndStopsAtBadLine()
        {
            var clDoc = new vdDocument();
            // With the decimal-comma flag set, the file mixes a blank-separated row with decimal
            // points and a semicolon row with decimal commas and the code Gully. Both rows load:
            // "11,5" becomes 11.5, and the code picks the PS_gulli block.
            string csKoo = WriteFile("a.koo", "1 10.5 20.5 1.0", "2;11,5;21,5;2,0;Gully");
            Assert.Equal(obmenoResult.Success, CL_obmenoVDRAW.LoadKooFileIntoDrawing(clDoc, csKoo, true, m_Symbols));
            vdInsert[] clInserts = clDoc.Model.Entities.OfType<vdInsert>().ToArray();
            Assert.Equal(2, clInserts.Length);
            Assert.EndsWith("PS_Default", clInserts[0].Block.Name);   // no code: the default symbol
            Assert.EndsWith("PS_gulli", clInserts[1].Block.Name);
            Assert.Equal(11.5, clInserts[1].InsertionPoint.x);

            // A row of only three fields, number and two coordinates, makes the load fail with
            // ErrorFileFormat.
            Assert.Equal(obmenoResult.ErrorFileFormat, CL_obmenoVDRAW.LoadKooFileIntoDrawing(clDoc, WriteFile("b.koo", "3 1 2"), false, m_Symbols));
            // A file that does not exist gives FileNotFound.
            Assert.Equal(obmenoResult.FileNotFound, CL_obmenoVDRAW.LoadKooFileIntoDrawing(clDoc, csKoo + ".x", false, m_Symbols));
        }

        [Theory]
        [InlineData("1;4510,125;5800,5;101,25;Gully", true)]
        [InlineData("1, 4510.125, 5800.5, 101.25, Gully", false)]
        public void CsvToKoo_KeepsDecimalCommas_SeparatesAtCommaAndBlank(string csLine, bool bDecimalComma)
        {
            string csKoo = Path.Combine(m_csDir, "p.koo");
            // The first row uses semicolons and decimal commas, and the converted KOO keeps the
            // commas, so it is loaded with the flag true. The second uses comma plus blank with
            // decimal points and is loaded with false. Both must yield exactly one insert at x
            // 4510.125 with the gully block.
            Assert.True(new CL_obmenoFixAndStakeOutPoints(m_csDir).ConvertCsvtoKoo(WriteFile("p.csv", csLine), csKoo));
            var clDoc = new vdDocument();
            Assert.Equal(obmenoResult.Success, CL_obmenoVDRAW.LoadKooFileIntoDrawing(clDoc, csKoo, bDecimalComma, m_Symbols));
            vdInsert clInsert = clDoc.Model.Entities.OfType<vdInsert>().Single();
            Assert.Equal(4510.125, clInsert.InsertionPoint.x);
            Assert.EndsWith("PS_gulli", clInsert.Block.Name);
        }

        [Fact]
        public void ReferencePoints_ReadFromCsvAndDrawnWithTheirSymbol()
        {
            var clFix = new CL_obmenoFixAndStakeOutPoints(m_csDir);
            // The rows are read as reference points, which go into FixPoints.
            Assert.True(clFix.ReadCsv(WriteFile("fp.csv", "R1;4510.125;5800.5;101.25"), eDateMode.New, eOBMENO_XDataID.ReferencePoint));
            var clDoc = new vdDocument();
            // Drawing as reference points uses the PS_Festpunkt block and writes the number R1
            // into the first attribute.
            clFix.Draw(clDoc, eOBMENO_XDataID.ReferencePoint, "OBMENO-PAL");
            var clInsert = (vdInsert)clFix.FixPoints.GetValue(1).Attributes.VdrawFigure(clDoc);
            Assert.EndsWith("PS_Festpunkt", clInsert.Block.Name);
            Assert.Equal("R1", clInsert.Attributes[0].ValueString);
        }

        [Theory]
        [InlineData("R1;4510,125;5800,5;101,25;Festpunkte")]              // long layout
        [InlineData("R1;4510,125;5800,5;101,25;Festpunkte;FP;Grenzstein")]  // PaL layout
        public void ReferencePoints_SemicolonCsvWithDecimalCommas_ReadInLongAndPaLLayout(string csLine)
        {
            var clFix = new CL_obmenoFixAndStakeOutPoints(m_csDir);
            // Five-field and seven-field rows with decimal commas must both give the same
            // coordinates.
            Assert.True(clFix.ReadCsv(WriteFile("fp.csv", csLine), eDateMode.New, eOBMENO_XDataID.ReferencePoint));
            Assert.True(clFix.FixPoints.GetValue(1).obmenoPoint.IDENT_3D(new Point3D(4510.125, 5800.5, 101.25)));
        }

        [Fact]
        public void CsvImport_LongLayoutWithDecimalCommas_PointsLineAndAutoReadGermanNumbers()
        {
            string csCsv = WriteFile("long.csv", "P1;10,5;20,25;3,125;Mauer", "P2;11,5;21,25;4,125;Mauer");
            var clPoints = new CL_obmenoPointsAndLines();
            // The same long-layout file is read three ways: as points, with ReadCsv_Auto, and as
            // one line.
            Assert.True(clPoints.ReadCsv_Points(csCsv, eDateMode.New));
            Assert.True(clPoints.Points.GetValue(1).obmenoPoint.IDENT_3D(new Point3D(10.5, 20.25, 3.125)));

            var clAuto = new CL_obmenoPointsAndLines();
            Assert.True(clAuto.ReadCsv_Auto(csCsv, eDateMode.New));
            Assert.True(clAuto.Points.GetValue(1).obmenoPoint.IDENT_3D(new Point3D(10.5, 20.25, 3.125)));

            var clLine = new CL_obmenoPointsAndLines();
            Assert.True(clLine.ReadCsv_Line(csCsv, eDateMode.New));
            // ReadCsv_Line stores its line under key 0, unlike the key 1 NewSet's line has, and
            // keeps the rows in order, so vertex 1 is the P2 row.
            Assert.True(clLine.Lines.GetValue(0).Polyline[1].IDENT_3D(new Point3D(11.5, 21.25, 4.125)));
        }

        [Fact]
        public void Line_ClosedOpenedAndMadeAreaAgain_KeepsTheUsersDescription()
        {
            CL_obmenoPointsAndLines clPaL = NewSet(out CL_obmenoPointManager clManager);
            CL_obmenoLine clLine = clPaL.Lines.GetValue(1);
            // The third point at index 2 makes the line a triangle that can be closed and turned
            // into an area.
            clLine.AddPoint(clManager.GetNew_ControlPoint(new Point3D(5432110.0, 5801250.0, 100.0), m_Symbols.GetSymbolByButton("button_pkt01"), "", "", new WGS84Point()), 2);
            var clDoc = new vdDocument();
            clPaL.Lines.Draw(clDoc, "OBMENO-PAL", "PointsAndLines");
            // Set after drawing. Each change below rebuilds the text from this user part plus the
            // current measure.
            clLine.Attributes.Description = "Zaun am Weg";

            clLine.LineClose(clDoc, true);
            clLine.LineClose(clDoc, false);
            // The suffix is a space, the 3D length with two decimals, and "m". Closing and
            // reopening must not stack suffixes on the user's text.
            Assert.Equal("Zaun am Weg " + clLine.Polyline.Length3D().ToString("F2") + "m", clLine.Attributes.Description);

            clLine.ChangeToArea(clDoc);
            // As an area, the text holds the length and then an area figure ending in m².
            Assert.StartsWith("Zaun am Weg " + clLine.Polyline.Length3D().ToString("F2") + "m ", clLine.Attributes.Description);
            Assert.EndsWith("m²", clLine.Attributes.Description);
            // the area runs anticlockwise; the line keeps the point order of its drawn polyline
            var clDrawn = (vdPolyline)clDoc.FindFromHandle(clLine.Attributes.VdrawHandle, typeof(vdPolyline));
            Assert.Equal(clDrawn.VertexList[0].x, clLine.Polyline[0].X);
            clLine.TurnOffArea(clDoc);
            // Turning the area off gives back the length-only text computed from the current
            // polyline.
            Assert.Equal("Zaun am Weg " + clLine.Polyline.Length3D().ToString("F2") + "m", clLine.Attributes.Description);
        }

        [Fact]
        public void Line_PointsRemoved_KeepsTheUsersDescription()
        {
            CL_obmenoPointsAndLines clPaL = NewSet(out CL_obmenoPointManager clManager);
            CL_obmenoLine clLine = clPaL.Lines.GetValue(1);
            CL_obmenoPointSymbol clSymbol = m_Symbols.GetSymbolByButton("button_pkt01");
            clLine.AddPoint(clManager.GetNew_ControlPoint(new Point3D(5432110.0, 5801250.0, 100.0), clSymbol, "", "", new WGS84Point()), 2);
            clLine.AddPoint(clManager.GetNew_ControlPoint(new Point3D(5432100.0, 5801250.0, 100.0), clSymbol, "", "", new WGS84Point()), 3);
            var clDoc = new vdDocument();
            clPaL.Lines.Draw(clDoc, "OBMENO-PAL", "PointsAndLines");
            clLine.Attributes.Description = "Zaun am Weg";

            // Removing index 3 first keeps index 2 valid for the second removal. Two points
            // remain, and the suffix shows the new, shorter length.
            clLine.RemovePoint(3, clDoc);
            clLine.RemovePoint(2, clDoc);
            Assert.Equal(2, clLine.Polyline.Count);
            Assert.Equal("Zaun am Weg " + clLine.Polyline.Length3D().ToString("F2") + "m", clLine.Attributes.Description);
        }

        [Fact]
        public void AreaWithSymbol_DrawnForCadTwice_LeavesOneHatchAndOneOutline()
        {
            CL_obmenoPointsAndLines clPaL = NewSet(out CL_obmenoPointManager clManager);
            CL_obmenoLine clLine = clPaL.Lines.GetValue(1);
            clLine.AddPoint(clManager.GetNew_ControlPoint(new Point3D(5432110.0, 5801250.0, 100.0), m_Symbols.GetSymbolByButton("button_pkt01"), "", "", new WGS84Point()), 2);
            clLine.Attributes.IsArea = true;
            clLine.Attributes.Symbol = "DASHED";
            var clDoc = new vdDocument();
            // The last argument true draws for CAD. The second call must replace the figures of
            // the first rather than add to them, which leaves two live polylines.
            clPaL.Lines.Draw(clDoc, "OBMENO-PAL", "PointsAndLines", true);
            clPaL.Lines.Draw(clDoc, "OBMENO-PAL", "PointsAndLines", true);
            Assert.Equal(2, clDoc.Model.Entities.OfType<vdPolyline>().Count(f => !f.Deleted));
        }

        [Fact]
        public void PointSymbolTable_SavedAndLoadedAsUserTable()
        {
            string csTable = Path.Combine(m_csDir, "Symbole.csv");
            Assert.True(m_Symbols.SavePointTableToFile(csTable));
            // Rows are name;file;empty field;scale;layer. The first row is the RingGreen symbol,
            // scale 0.25.
            Assert.Equal("RingGreen;SystemDrawings\\PS_greenRing.vdcl;;0.25;OBMENO_PointsRingGreen", File.ReadLines(csTable).First());

            var clUser = new CL_obmenoPointSymbolCollection();
            clUser.DefineStandard(m_csDir);
            // Loaded into a collection that already has the standard table. The rows land in a
            // separate user table keyed by button_pkt_User names.
            clUser.LoadUserSymbolTableFromFile(csTable, m_csDir);
            Assert.True(clUser.UserSymbolTableExists);
            CL_obmenoPointSymbol clGully = clUser.UserSymbolTable.Items["button_pkt_User04"];
            Assert.Equal("Gully", clGully.Code);
            Assert.Equal(0.5, clGully.Scale);
            Assert.Equal("OBMENO_PointsGully", clGully.Layername);
        }
    }
}
