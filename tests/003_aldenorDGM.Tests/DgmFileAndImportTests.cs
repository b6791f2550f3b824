/*
 * Exercises the terrain-model class CL_melbeVik and its companions through file round trips,
 * format imports, import dialogs, geostatistics, a user coordinate system, settings files and a
 * berm construction. Each test instance gets its own temporary folder: the constructor creates it
 * and Dispose deletes it with everything the test wrote. Helpers write input files, build a model
 * tied to a point-file path, and build a two-triangle square whose corners lie on the plane Ebene.
 * Because that plane is linear, interpolation inside either triangle must reproduce Ebene exactly,
 * so heights are checked to 6 decimals instead of against stored numbers.
 */
using System;
using System.IO;
using System.Linq;
using aldenor.DGM;
using aldenor.GEO;
using Xunit;

namespace aldenorDGM.Tests
{
    public class DgmFileAndImportTests : IDisposable
    {
        /// <summary>
        /// Format "N" gives 32 hex digits without hyphens. xUnit creates a new instance for every
        /// test, so each test writes into a fresh folder.
        /// </summary>
        private readonly string m_csDir = Path.Combine(Path.GetTempPath(), "dgm003_" + Guid.NewGuid().ToString("N"));

        public DgmFileAndImportTests() { Directory.CreateDirectory(m_csDir); }
        /// <summary>
        /// The recursive delete also removes side files the code under test creates next to its
        /// inputs, such as .dg1, .dg4x-style grids and .csv exports.
        /// </summary>
        public void Dispose() { Directory.Delete(m_csDir, true); }

        /// <summary>
        /// Writes the text exactly as given. Every input here uses bare "\n" line endings, so the
        /// readers must accept LF-only files.
        /// </summary>
        private string Datei(string csName, string csInhalt)
        {
            string csFile = Path.Combine(m_csDir, csName);
            File.WriteAllText(csFile, csInhalt);
            return csFile;
        }

        /// <summary>
        /// Only FileName_Pkt is set. The tests then use FileName_Dg1 and FileName_Dg4x of the same
        /// object, which assumes those names follow from it. A null name is passed where the model
        /// is filled by an import that takes its own path.
        /// </summary>
        private static CL_melbeVik NeuesDgm(string csPktFile)
        {
            CL_melbeVik clDgm = new CL_melbeVik(new CL_melbeVik_App());
            clDgm.FileName_Pkt = csPktFile;
            return clDgm;
        }

        // z = 100 + 0.1 x + 0.2 y over the square (0,0)-(10,10), two triangles
        private static double Ebene(double x, double y) => 100.0 + 0.1 * x + 0.2 * y;

        /// <summary>
        /// Corners get indices 0..3 in insertion order, and the triangles 0-1-2 and 0-2-3 split the
        /// square along the diagonal (0,0)-(10,10). Tests probe (7,2) below the diagonal and (2,7)
        /// above it, so both triangles are used: Ebene(7,2) = 100 + 0.7 + 0.4 = 101.1 and
        /// Ebene(2,7) = 100 + 0.2 + 1.4 = 101.6.
        /// </summary>
        private static CL_melbeVik QuadratDgm(string csPktFile)
        {
            CL_melbeVik clDgm = NeuesDgm(csPktFile);
            double[,] dEcken = { { 0, 0 }, { 10, 0 }, { 10, 10 }, { 0, 10 } };
            for (int i = 0; i < 4; i++)
                clDgm.Punkte.AddNewPunkt(new Point3D(dEcken[i, 0], dEcken[i, 1], Ebene(dEcken[i, 0], dEcken[i, 1])), "P" + i, out _);
            clDgm.AddDreieck(0, 1, 2);
            clDgm.AddDreieck(0, 2, 3);
            return clDgm;
        }

        /// <summary>
        /// InterpolPktHoehe writes the height into clPkt.Z. The assertion fails the test when the
        /// point finds no triangle. nInd is passed by ref and not read afterwards.
        /// </summary>
        private static double Hoehe(CL_melbeVik clDgm, double x, double y)
        {
            int nInd = -1;
            Point3D clPkt = new Point3D(x, y, 0.0);
            Assert.True(clDgm.InterpolPktHoehe(clPkt, ref nInd));
            return clPkt.Z;
        }

        [Fact]
        public void UserAsciiFormat_FromIni_ReadsSwappedColumnsAndSymbol()
        {
            // [DGM] / Dateiformate / count / Name SymTab Typ FF Kopf SpX SpY SpZ SpNr LenNr SpSym Zundef SpPoly MitPoly InclKoo KzNewLine
            string csIni = Datei("aldenor.ini",
                "[DGM]\nDateiformate\n1\nVermessung sym.syt 0 0 1 3 2 4 1 0 5 -9999 0 0 0 X\n[**ENDE**]\n");
            // With SpNr=1, SpY=2, SpX=3, SpZ=4 and SpSym=5, field 2 of the sample line goes to Y
            // and field 3 to X. That is why the asserted X is the third value and Y the second.
            CL_melbeVik_FileFormatList clList = new CL_melbeVik_FileFormatList();
            clList.LoadFromIniFile(csIni);

            // The count line "1" announces a single format, and the [**ENDE**] line closes the
            // section.
            Assert.Single(clList);
            Assert.True(clList[0].ScanLine("P17;5412345.12;4512345.67;123.4;BAUM", out aldenorPointAttr clPkt, out string csSym, out _));
            Assert.Equal("P17", clPkt.m_csPunktnr);
            Assert.Equal(4512345.67, clPkt.m_clPoint.X, 6);
            Assert.Equal(5412345.12, clPkt.m_clPoint.Y, 6);
            Assert.Equal(123.4, clPkt.m_clPoint.Z, 6);
            Assert.Equal("BAUM", csSym);
        }

        [Fact]
        public void CompactFormatDialog_StandardFormat_ReadsTabSeparatedLine()
        {
            // Without any user choice, the dialog's selected format reads tab-separated number, X,
            // Y, Z. The third field 5412345.12 must therefore arrive as Y. The form is disposed by
            // the using block.
            using (var clDlg = new FRM_melbeVik_DateiFormatKompakt(new CL_melbeVik_App(), false, "", ""))
            {
                Assert.True(clDlg.SelectedFormat.ScanLine("P17\t4512345.67\t5412345.12\t123.4", out aldenorPointAttr clPkt, out _, out _));
                Assert.Equal("P17", clPkt.m_csPunktnr);
                Assert.Equal(5412345.12, clPkt.m_clPoint.Y, 6);
            }
        }

        [Fact]
        public void Dg1_SavedAndLoaded_InterpolatesHeight()
        {
            CL_melbeVik clDgm = QuadratDgm(Path.Combine(m_csDir, "gelaende.koo"));
            // Saving writes the model files beside gelaende.koo. A second, fresh object is then
            // pointed at the same .koo so that loading really reads from disk.
            Assert.Equal(DGM_Result.OK, clDgm.SaveDgmToFile());

            CL_melbeVik clGeladen = NeuesDgm(Path.Combine(m_csDir, "gelaende.koo"));
            // GetFileVersion reads the version stored in the freshly written .dg1, and the test
            // expects 6.
            Assert.Equal(6, clGeladen.GetFileVersion(clGeladen.FileName_Dg1));
            Assert.True(clGeladen.LoadKomplett(true));
            Assert.Equal(Ebene(7, 2), Hoehe(clGeladen, 7, 2), 6);
            Assert.Equal(Ebene(2, 7), Hoehe(clGeladen, 2, 7), 6);
        }

        [Fact]
        public void PointCsvExport_LeavesThePointFileReadable()
        {
            // Only points, no triangles. The export must not rewrite the .koo it was read from.
            string csKoo = Datei("gelaende.koo", "P0 0 0 100\nP1 10 0 101\nP2 10 10 103\n");
            CL_melbeVik clDgm = NeuesDgm(csKoo);
            Assert.True(clDgm.LoadAndPrepareData());
            string csVorher = File.ReadAllText(csKoo);

            clDgm.SavePunktCsv();
            Assert.Equal(csVorher, File.ReadAllText(csKoo));
            // The .csv takes the .koo's name. Index 2 is the third line and holds P2, so the
            // export has no header line and keeps file order.
            Assert.StartsWith("P2", File.ReadAllLines(Path.ChangeExtension(csKoo, ".csv"))[2]);
        }

        [Fact]
        public void RebDa45WithTriangles_LoadedAsTin()
        {
            // DA45: 45 | number (7) | blank | X, Y, Z (10 each, 1/1000); 58: horizon, number, three points
            string csReb = Datei("gelaende.reb",
                "00 Kopfzeile\n" +
                "45      1          0         0    100000\n" +
                "45      2      10000         0    101000\n" +
                "45      3      10000     10000    103000\n" +
                "45      4          0     10000    102000\n" +
                "58 01 1 1 2 3\n58 01 2 1 3 4\n99\n");
            // At 1/1000 m, 10000 is 10 m and 101000 is 101 m. Points 1..4 are therefore the
            // corners of the square on Ebene, and the two 58 records are the same triangles as in
            // QuadratDgm.
            CL_melbeVik clDgm = NeuesDgm(csReb);

            Assert.True(clDgm.Load_REBfile(csReb, "", ""));
            Assert.Equal(4, clDgm.Punkte.Count);
            Assert.Equal(Ebene(7, 2), Hoehe(clDgm, 7, 2), 6);
        }

        [Fact]
        public void GeoStatTargetPoints_ReadAsWritten_ExportedIntoEmptyList()
        {
            // Only the target-point file is set here, and GesPunkteLesen reads it without any
            // support points.
            CL_melbeVik_GeoStat clGeoStat = new CL_melbeVik_GeoStat(new CL_melbeVik_App());
            clGeoStat.FileName_GesPkt = Datei("soll.pkt", "S1 4510.125 5800.5 101.25\n");

            Assert.True(clGeoStat.GesPunkteLesen());
            Assert.Equal(4510.125, clGeoStat.GesPunkte[0].Koordinaten.X, 6);
            Assert.Equal(101.25, clGeoStat.GesPunkte[0].Koordinaten.Z, 6);

            // exported into fresh lists, the second one with the heights clamped to at most 100
            CL_melbeVik_Punkte clExport = new CL_melbeVik_Punkte(), clBegrenzt = new CL_melbeVik_Punkte();
            Assert.True(clGeoStat.ExportGesPkt(clExport));
            // The extra arguments make the second export bound heights to 0.0..100.0. 101.25
            // therefore becomes 100.0, while the first export keeps 101.25.
            Assert.True(clGeoStat.ExportGesPkt(clBegrenzt, false, true, 0.0, 100.0));
            // Comparing a tuple checks number and height in one assertion.
            Assert.Equal(("S1", 101.25), (clExport[0].PunktNr, clExport[0].Koordinaten.Z));
            Assert.Equal(100.0, clBegrenzt[0].Koordinaten.Z);
        }

        [Fact]
        public void RebDa58Quadrilateral_SplitAlongDiagonal13()
        {
            // one 4-corner record around the square: triangles 1-2-3 and 1-3-4 cover it
            string csReb = Datei("viereck.reb",
                "45      1          0         0    100000\n45      2      10000         0    101000\n" +
                "45      3      10000     10000    103000\n45      4          0     10000    102000\n58 01 1 1 2 3 4\n99\n");
            // The single five-index 58 record must yield two triangles. Point (2,7) lies in 1-3-4,
            // so its height of 101.6 shows the split runs along 1-3.
            CL_melbeVik clDgm = NeuesDgm(csReb);

            Assert.True(clDgm.Load_REBfile(csReb, "", ""));
            Assert.Equal(2, clDgm.Dreiecke.Count);
            Assert.Equal(Ebene(2, 7), Hoehe(clDgm, 2, 7), 6);
        }

        [Fact]
        public void TinAndUcdImport_LeaveTheDg1OfTheSameNameAlone()
        {
            // the loaders only read: a .dg1 beside the file (the model it was exported from) stays
            string csTin = Datei("tin.tin", "TIN\nBEGT\nVERT 4\n0 0 100 0\n10 0 101 0\n10 10 103 0\n0 10 102 0\nTRI 2\n1 2 3\n1 3 4\nENDT\n");
            string csUcd = Datei("ucd.ucd", "4 1 0 0 0\n1 0 0 100\n2 10 0 101\n3 10 10 103\n4 0 10 102\n1 0 quad 1 2 3 4\n");
            // Neither model has a point file. The loaders take the TIN/UCD path directly, and the
            // final check shows they wrote no .dg1 into the folder.
            CL_melbeVik clTin = NeuesDgm(null), clUcd = NeuesDgm(null);
            Assert.Equal(DGM_Result.OK, clTin.eLoad_TIN_File(csTin));
            Assert.Equal(DGM_Result.OK, clUcd.eLoad_UCD_File(csUcd));

            Assert.Equal(Ebene(2, 7), Hoehe(clTin, 2, 7), 6);
            Assert.Equal(Ebene(2, 7), Hoehe(clUcd, 2, 7), 6);
            Assert.Empty(Directory.GetFiles(m_csDir, "*.dg1"));
        }

        [Fact]
        public void LandXmlSurface_ChosenByIndex_LoadedAsTin()
        {
            // LandXML points are "northing easting elevation"; the second surface is loaded
            string csXml = Datei("gelaende.xml",
                "<LandXML><Surfaces><Surface name=\"Leer\"><Definition surfType=\"TIN\"/></Surface>" +
                "<Surface name=\"Gelaende\"><Definition surfType=\"TIN\"><Pnts>" +
                "<P id=\"1\">0 0 100</P><P id=\"2\">0 10 101</P><P id=\"3\">10 10 103</P><P id=\"4\">10 0 102</P>" +
                "</Pnts><Faces><F>1 2 3</F><F>1 3 4</F><F i=\"1\">2 3 4</F></Faces></Definition></Surface></Surfaces></LandXML>");
            // With northing first, P id 2 "0 10 101" becomes x=10, y=0. The four points are thus
            // the same square corners on Ebene. Faces 1-2-3 and 1-3-4 cover it, and (7,2) lies in
            // 1-2-3.
            CL_melbeVik clDgm = NeuesDgm(csXml);

            // The index is 0-based, so 1 selects "Gelaende". Index 2 names no surface and the load
            // reports false.
            Assert.True(clDgm.Load_LandXML(csXml, 1));
            Assert.Equal(4, clDgm.Punkte.Count);
            Assert.Equal(Ebene(7, 2), Hoehe(clDgm, 7, 2), 6);
            Assert.False(clDgm.Load_LandXML(csXml, 2));
        }

        [Theory]
        [InlineData("leer.xml", "<LandXML><Surfaces><Surface name=\"Leer\"><Definition surfType=\"TIN\"><Pnts/></Definition></Surface></Surfaces></LandXML>", false)]
        [InlineData("leer.reb", "00 Kopfzeile\n99\n", false)]
        [InlineData("hang.reb", "45      1          0         0    100000\n45      2      10000         0    101000\n45      3      10000     10000    103000\n58 01 1 1 2 3\n99\n", true)]
        public void ImportDialog_Ok_ReportsImportOnlyWhenTheModelWasLoaded(string csName, string csInhalt, bool bGeladen)
        {
            // The three data rows are an empty LandXML surface, a REB file holding only a header
            // and an end record, and a REB file with three points and one triangle. Only the last
            // yields a model.
            string csFile = Datei(csName, csInhalt);
            CL_melbeVik clDgm = NeuesDgm(null);
            using (System.Windows.Forms.Form clDlg = csName.EndsWith(".xml")
                ? (System.Windows.Forms.Form)new FRM_melbeVik_Import_LandXML(clDgm, m_csDir, false) { LandXML_FileName = csFile }
                : new FRM_melbeVik_Import_REB(clDgm, m_csDir, false) { REB_FileName = csFile })
            {
                // Button.PerformClick raises Click only when the button can be selected, which
                // requires the form to be visible.
                clDlg.Show();
                ((System.Windows.Forms.Button)clDlg.Controls.Find("BUT_Ok", true)[0]).PerformClick();
                Assert.Equal(bGeladen, clDlg.DialogResult == System.Windows.Forms.DialogResult.OK);
            }
        }

        [Fact]
        public void DynDgmGrid_SavedAsDg4x_InterpolatesWorkedHeights()
        {
            // The grid spans (0,0)-(15,15) with 5 m steps in both directions. ElementeErmitteln,
            // Init_ValueZ and InitData are called before the node loops fill ValueZ and Data.
            aldenorGridNetExtended clGrid = new aldenorGridNetExtended();
            clGrid.Set_PointUL(0, 0, 0);
            clGrid.Set_PointOR(15, 15, 0);
            clGrid.Step_RX = 5;
            clGrid.Step_HY = 5;
            clGrid.ElementeErmitteln();
            clGrid.Init_ValueZ();
            clGrid.InitData();
            // One Point3D is reused. PunktKoordinaten overwrites it with the position of node i,j
            // before that node's plane height is stored in Data.
            Point3D clKnoten = new Point3D();
            for (int i = 0; i < clGrid.Count_RX; i++)
                for (int j = 0; j < clGrid.Count_HY; j++)
                {
                    clGrid.PunktKoordinaten(clKnoten, i, j);
                    clGrid.ValueZ[i][j].Value = 50.0;
                    clGrid.Data[i][j].Value = Ebene(clKnoten.X, clKnoten.Y);
                }
            CL_melbeVik clDgm = NeuesDgm(Path.Combine(m_csDir, "dyn.koo"));
            Assert.True(clGrid.Serialize(clDgm.FileName_Dg4x));

            // The model reads the grid back from its FileName_Dg4x. Interpolating at (7,2) must
            // give Ebene(7,2) = 101.1 from the node heights.
            Assert.True(clDgm.Load_Dg4xFile());
            Point3D clPkt = new Point3D(7, 2, 0);
            Assert.True(clDgm.DynDGM_InterpolPktHoehe(clPkt));
            Assert.Equal(Ebene(7, 2), clPkt.Z, 6);
            // The test expects (12,2) to return false even though it lies inside the grid's
            // extent.
            Assert.False(clDgm.DynDGM_InterpolPktHoehe(new Point3D(12, 2, 0)));
        }

        [Fact]
        public void DynDgm_SequenceNotSaved_ReportsFailure()
        {
            // cross sections at x = 2, 4, 6 under the surface, at x = 8 above it: the 4th closes the sequence
            string csOrdner = Directory.CreateDirectory(Path.Combine(m_csDir, "dyn")).FullName;
            // The point file sits in the subfolder, so the dynamic model's files go there too.
            // Deleting that subfolder makes the later writes fail.
            CL_melbeVik clDgm = QuadratDgm(Path.Combine(csOrdner, "dyn.koo"));
            Assert.Equal(DGM_Result.OK, clDgm.DynDGM_Init(false, false));
            DGM_Result eResult = DGM_Result.OK;
            // Only the result of the last call is kept. The three earlier sections must simply not
            // throw. At x=2 the section height is Ebene(2,5) - 1 = 100.2, and at x=8 it is
            // Ebene(8,5) + 1 = 102.8.
            foreach (double x in new[] { 2.0, 4.0, 6.0, 8.0 })
            {
                if (x == 8.0) Directory.Delete(csOrdner, true);   // e.g. a network folder that went away
                double dZ = Ebene(x, 5) + (x == 8.0 ? 1.0 : -1.0);
                eResult = clDgm.DynDGM_Add_Points(new Point3D(x, 3, dZ), new Point3D(x, 5, dZ), new Point3D(x, 7, dZ), false, false);
            }
            Assert.NotEqual(DGM_Result.OK, eResult);
        }

        [Fact]
        public void KooWithBreaklineFileEndingInBlankLine_Triangulates()
        {
            string csKoo = Datei("leer.koo", "P0 0 0 100\nP1 10 0 101\nP2 10 10 103\nP3 0 10 102\nP4 5 5 101.5\n");
            // The breakline runs P0-P4-P2 along the diagonal. The trailing empty line must not
            // become an extra breakline or an unknown point number.
            Datei("leer.brk", "P0\nP4\nP2\n\n");
            CL_melbeVik clDgm = NeuesDgm(csKoo);
            // Called before LoadAndPrepareData so the .brk beside leer.koo is found and read with
            // the points.
            clDgm.ExistRndBrkFiles();

            Assert.True(clDgm.LoadAndPrepareData());
            Assert.True(clDgm.DoTriangulation(false));
            Assert.Equal(Ebene(7, 2), Hoehe(clDgm, 7, 2), 6);
        }

        [Fact]
        public void OldDg0Dg1ModelWithoutDg2_Loads()
        {
            // format 0: points in .dg0 (count, then 11-char number and X, Y, Z), triangles in .dg1 (count, then 4 ints)
            using (var w = new BinaryWriter(File.Create(Path.Combine(m_csDir, "alt.dg0"))))
            {
                w.Write(4);
                double[,] dEcken = { { 0, 0 }, { 10, 0 }, { 10, 10 }, { 0, 10 } };
                for (int i = 0; i < 4; i++)
                {
                    // BinaryWriter writes these ASCII chars as one byte each. Every number takes
                    // exactly 11 bytes, padded with zero chars.
                    w.Write(("P" + i).PadRight(11, '\0').ToCharArray());
                    w.Write(dEcken[i, 0]); w.Write(dEcken[i, 1]); w.Write(Ebene(dEcken[i, 0], dEcken[i, 1]));
                }
            }
            using (var w = new BinaryWriter(File.Create(Path.Combine(m_csDir, "alt.dg1"))))
                foreach (int n in new[] { 2, 0, 1, 2, 0, 0, 2, 3, 0 }) w.Write(n);
            CL_melbeVik clDgm = NeuesDgm(null);

            // The .koo itself does not exist. Loading goes by name to alt.dg0 and alt.dg1.
            Assert.True(clDgm.LoadKomplett(Path.Combine(m_csDir, "alt.koo"), false));
            Assert.Equal(Ebene(2, 7), Hoehe(clDgm, 2, 7), 6);
        }

        // --- geostatistics, coordinate system, benches ---

        // 25 support points 10 m apart, z = 100 + x with a small wobble; one target point
        [Theory]
        [InlineData(1, 0, 500, 15, 15)]   // simulation (20 or more points): heights transformed back
        [InlineData(3, 1, 500, 80, 3)]    // kriging with a tilted trend plane, target beyond the points
        [InlineData(3, 0, 100, 15, 2)]    // kriging with ranges 500 (max) and 100 (min)
        public void GeoStat_Target_FollowsTheSupportPoints(int nVerf, int nTrend, double dRwMin, double x, double dTol)
        {
            CL_melbeVik_GeoStat clGeoStat = new CL_melbeVik_GeoStat(new CL_melbeVik_App());
            // Point n sits at x = 10*(n%5), y = 1000 + 10*(n/5), and z is 100 + x plus a wobble
            // ((7n)%5 - 2)*0.1 between -0.2 and 0.2. For example, n=2 gives x=20, (14%5-2)*0.1 =
            // 0.2, so z = 120.2. Invariant formatting keeps decimal points under any culture.
            clGeoStat.FileName_Pkt = Datei("geg.koo", string.Concat(Enumerable.Range(0, 25).Select(n => FormattableString.Invariant(
                $"{n + 1} {10 * (n % 5)} {1000 + 10 * (n / 5)} {100 + 10 * (n % 5) + ((n * 7) % 5 - 2) * 0.1}\n"))));
            clGeoStat.FileName_GesPkt = Datei("soll.pkt", FormattableString.Invariant($"S1 {x} 1020 0\n"));
            Assert.True(clGeoStat.PunkteLesen() && clGeoStat.GesPunkteLesen());
            clGeoStat.Parameter.Verfahren = nVerf;
            clGeoStat.Parameter.ReichweitenMin[0] = dRwMin;
            clGeoStat.Trend.Ordnung = nTrend;
            // Trend_Sch is called only when a trend order is set, and must succeed.
            Assert.True(nTrend == 0 || clGeoStat.Trend_Sch());

            Assert.True(clGeoStat.Calculate(false));
            // The target lies at y=1020, the middle row, so the expected height is 100 + x within
            // the per-case tolerance dTol.
            Assert.InRange(clGeoStat.GesPunkte[0].Koordinaten.Z, 100 + x - dTol, 100 + x + dTol);
        }

        [Fact]
        public void Ucs_LoadedWithDotDecimals_ShiftsLikeItsClone()
        {
            CL_melbeVik_UCS clUcs = new CL_melbeVik_UCS();
            // The 16 values read as four rows: unit rotation with shifts 1000.5, 2000.25 and 0.5,
            // and a last row of 0 0 0 1. (1,2,3) therefore maps to (1001.5, 2002.25, 3.5), all
            // exactly representable, so exact equality is used.
            Assert.True(clUcs.Load(Datei("g.ucs", "1\n0\n0\n1000.5\n0\n1\n0\n2000.25\n0\n0\n1\n0.5\n0\n0\n0\n1\n")));
            foreach (CL_melbeVik_UCS clBks in new[] { clUcs, clUcs.Clone() })
            {
                Point3D clWcs = new Point3D();
                clBks.PktUcsToWcs(clWcs, new Point3D(1, 2, 3));
                Assert.Equal((1001.5, 2002.25, 3.5), (clWcs.X, clWcs.Y, clWcs.Z));
            }
            // A file with only two values must make Load return false instead of producing a
            // partial system.
            Assert.False(new CL_melbeVik_UCS().Load(Datei("kurz.ucs", "1\n0\n")));
        }

        // --- settings: environments ---

        private CL_melbeVik_App StartMitUmgebung(params CL_melbeVik_EnvItem[] clItems)
        {
            // Writes the environment list as melbeVik.enx into the temp folder. The app created
            // afterwards with that folder reads its settings from there.
            CL_melbeVik_Enviroment clEnv = new CL_melbeVik_Enviroment();
            foreach (CL_melbeVik_EnvItem clItem in clItems) clEnv.Add(clItem);
            clEnv.Serialize(Path.Combine(m_csDir, "melbeVik.enx"));
            return new CL_melbeVik_App(Path.Combine(m_csDir, "melbeVik.exe"), m_csDir);
        }

        [Fact]
        public void Enviroment_DataFolderMissingAtStart_StaysConfiguredAndSaved()
        {
            string csDaten = Path.Combine(m_csDir, "daten");   // e.g. a drive not yet connected
            CL_melbeVik_App clApp = StartMitUmgebung(new CL_melbeVik_EnvItem { Name = "Projekt", Path = csDaten, IsActual = true });
            Assert.NotEqual(csDaten, clApp.DefaultDataPath);   // the fallback folder is used meanwhile

            // saved again (environment dialog), then the folder is there at the next start
            clApp.Enviroment.Clone().Serialize(Path.Combine(m_csDir, "melbeVik.enx"));
            Directory.CreateDirectory(csDaten);
            // The configured path survives in memory even though another folder was used while the
            // configured one was missing.
            Assert.Equal(csDaten, clApp.Enviroment.ActEnviroment.Path);
            Assert.Equal(csDaten, new CL_melbeVik_App(Path.Combine(m_csDir, "melbeVik.exe"), m_csDir).DefaultDataPath);
        }

        [Fact]
        public void Enviroment_ChangedOnTheDialogsCopy_OriginalUnchangedUntilSaved()
        {
            string csA = Directory.CreateDirectory(Path.Combine(m_csDir, "a")).FullName, csB = Directory.CreateDirectory(Path.Combine(m_csDir, "b")).FullName;
            CL_melbeVik_App clApp = StartMitUmgebung(new CL_melbeVik_EnvItem { Name = "A", Path = csA, IsActual = true },
                                                     new CL_melbeVik_EnvItem { Name = "B", Path = csB });

            // the environment dialog edits a copy: B made current, A's path changed, then cancelled
            CL_melbeVik_Enviroment clKopie = clApp.Enviroment.Clone();
            // SetAktuell returns the index it made current.
            Assert.Equal(1, clKopie.SetAktuell(1));
            clKopie[0].Path = csB;

            Assert.Equal("A", clApp.Enviroment.ActEnviroment.Name);
            Assert.Equal(csA, clApp.Enviroment.ActEnviroment.Path);
            Assert.False(clApp.Enviroment[1].IsActual);
        }

        [Fact]
        public void SettingsFiles_SavedIntoMissingFolder_ReportFailure()
        {
            // Each saver must return false, not throw, when the target folder is missing. It must
            // return true for an existing folder. All of them write the same file name in turn,
            // each overwriting the last.
            CL_melbeVik_App clApp = new CL_melbeVik_App();
            Func<string, bool>[] clSpeichern =
            {
                f => clApp.ColorScales.Serialize(f), f => clApp.Contours.Serialize(f), f => clApp.Enviroment.Serialize(f),
                f => new CL_melbeVik_PointSymbolContainer().Serialize(f), f => new CL_melbeVik_FileFormatList().Serialize(f),
                f => CL_melbeVik_App.Defaults.Serialize(f),
            };
            foreach (Func<string, bool> fSpeichern in clSpeichern)
            {
                Assert.False(fSpeichern(Path.Combine(m_csDir, "fehlt", "melbeVik.xml")));
                Assert.True(fSpeichern(Path.Combine(m_csDir, "melbeVik.xml")));
            }
        }

        [Fact]
        public void ColorScales_SavedWithSecondActive_LoadedWithSecondActive()
        {
            CL_melbeVik_ColorScaleContainer clSkalen = new CL_melbeVik_ColorScaleContainer();
            // The bool argument is true only for "Wasser". After the app loads melbeVik.csx from
            // m_csDir, that scale must be the one in use.
            clSkalen.CreateNew("Gelaende", false, 0, 100, 10, System.Drawing.Color.Green, System.Drawing.Color.Brown);
            clSkalen.CreateNew("Wasser", true, 0, 10, 1, System.Drawing.Color.White, System.Drawing.Color.Blue);
            Assert.True(clSkalen.Serialize(Path.Combine(m_csDir, "melbeVik.csx")));

            CL_melbeVik_App clApp = new CL_melbeVik_App(Path.Combine(m_csDir, "melbeVik.exe"), m_csDir);
            Assert.Equal("Wasser", clApp.ColorScales.ColorScaleToUse.Name);
        }

        [Fact]
        public void Berme_OfClosedRing_IsClosedRing()
        {
            // The ring is a 20 x 20 square at height 100. A 2 m berm at the same level gives the
            // inner square from (2,2) to (18,18), with corners compared after rounding to 6
            // decimals.
            PolyLine3D clRing = new PolyLine3D { new Point3D(0, 0, 100), new Point3D(20, 0, 100), new Point3D(20, 20, 100), new Point3D(0, 20, 100) };
            clRing.Closed = true;
            PolyLine3D clBerme = null, clHilfe = null;
            Assert.True(CL_melbeVik_Boeschung.Create_Berme(clRing, new CL_melbeVik_BoeschParameter { m_dNiveau = 100, m_dBreite = 2, m_dStep = 0 }, ref clBerme, ref clHilfe));

            Assert.True(clBerme.Closed);
            Assert.Equal(new[] { (2.0, 2.0), (18.0, 2.0), (18.0, 18.0), (2.0, 18.0) }, clBerme.Select(p => (Math.Round(p.X, 6), Math.Round(p.Y, 6))));
        }
    }
}
