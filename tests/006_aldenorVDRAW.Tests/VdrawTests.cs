/*
 * Checks the bridge between the geometry types and VectorDraw documents. Each fact builds entities
 * in a new in-memory vdDocument, through CL_aldenorVDRAW or the diagram and axis classes, then
 * reads them back by handle. The checks cover layers, vertices, block attributes, extended data,
 * views and layer groups. The Fig helper turns a handle into a typed figure, and points are
 * compared with IDENT_3D, given a 1e-9 tolerance where offsets produce irrational coordinates. The
 * offset facts run on plain PolyLine3D values with CL_aldenorPolyOffsetParameter and check the
 * chosen side, corner joins and the trimming of crossings. Facts that write files delete them in
 * finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using aldenor.Achse;
using aldenor.GEO;
using aldenor.VDRAW;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using Xunit;

namespace aldenor.VDRAW.Tests
{
    public class VdrawTests
    {
        /// <summary>
        /// Looks the handle up as a vdFigure and casts it to T. A figure of another kind throws an
        /// InvalidCastException, so a wrong entity type fails the calling test at once.
        /// </summary>
        private static T Fig<T>(vdDocument doc, vdHandle h) where T : vdFigure
        {
            return (T)doc.FindFromHandle(h, typeof(vdFigure));
        }

        [Fact]
        public void Polyline3D_ToEntityAndBack()
        {
            var doc = new vdDocument();
            var clPoly = new PolyLine3D();
            clPoly.Add(new Point3D(0, 0, 1));
            clPoly.Add(new Point3D(10, 0, 2));
            clPoly.Add(new Point3D(10, 5, 3));
            vdHandle h = CL_aldenorVDRAW.CreatePolyline3D(doc, clPoly, "L1", 3, null);

            vdPolyline clVd = Fig<vdPolyline>(doc, h);
            Assert.Equal("L1", clVd.Layer.Name);
            Assert.True(CL_aldenorVDRAW.Is3DLineObject(clVd));
            // All three vertices must match in X, Y and Z, so heights survive the round trip
            // vertex by vertex.
            PolyLine3D clBack = CL_aldenorVDRAW.GetPolyVekFromEntity(doc, h, false);
            Assert.Equal(3, clBack.Count);
            for (int i = 0; i < 3; i++)
                Assert.True(clBack[i].IDENT_3D(clPoly[i]));

            // a line comes back as its two end points
            vdHandle hLine = CL_aldenorVDRAW.CreateLine(doc, new Point3D(1, 1, 0), new Point3D(4, 5, 0), "L1", (short)1, 0.0, null);
            // A line comes back as two points, and (1,1) to (4,5) has offsets of 3 and 4, so its
            // plan length is 5.
            Assert.Equal(5.0, CL_aldenorVDRAW.GetPolyVekFromEntity(doc, hLine, false).Length2D(), 9);
        }

        [Fact]
        public void GetPolyVekFromEntity_ClosedOutlinesKeepNoDuplicateEndPoint()
        {
            var doc = new vdDocument();
            var clSquare = new PolyLine3D { new Point3D(0, 0, 1), new Point3D(10, 0, 1), new Point3D(10, 10, 1), new Point3D(0, 10, 1), new Point3D(0, 0, 1) };
            // The closed square is given with its first point repeated as a fifth vertex. It must
            // come back as four points with Closed set instead.
            PolyLine3D clPoly = CL_aldenorVDRAW.GetPolyVekFromEntity(doc, CL_aldenorVDRAW.CreatePolyline3D(doc, clSquare, "L1", 3, null), false);
            Assert.Equal(4, clPoly.Count);
            Assert.True(clPoly.Closed);

            var clCircle = new vdCircle(doc, new gPoint(0, 0, 0), 10.0);
            doc.Model.Entities.AddItem(clCircle);
            PolyLine3D clRing = CL_aldenorVDRAW.GetPolyVekFromEntity(doc, clCircle.Handle, false);
            // The circle is returned as points along its outline, and the last one must not repeat
            // the first.
            Assert.False(clRing.First().IDENT_3D(clRing.Last()));
        }

        [Fact]
        public void BlockInsert_FromSymbolFileWithAttribute()
        {
            var clSrc = new vdDocument();
            clSrc.Model.Entities.AddItem(new vdCircle(clSrc, new gPoint(0, 0, 0), 1.0));
            clSrc.Model.Entities.AddItem(new vdAttrib { TagString = "PNR" });
            // A GUID in the name keeps parallel or repeated runs from sharing the symbol file.
            string csFile = Path.Combine(Path.GetTempPath(), "PS_006_" + System.Guid.NewGuid().ToString("N") + ".vdf");
            Assert.True(clSrc.SaveAs(csFile));
            try
            {
                var doc = new vdDocument();
                // The symbol is found from its folder and its name without the extension, and the
                // full path it returns must equal the saved file.
                Assert.True(CL_aldenorVDRAW.CheckFilePunktsymbol(Path.GetDirectoryName(csFile), Path.GetFileNameWithoutExtension(csFile), out string csFound));
                Assert.Equal(csFile, csFound);
                // The block is named after the file, "SYM" becomes the layer and "P17" becomes the
                // value of the first attribute, the PNR tag saved in the symbol file.
                vdHandle h = CL_aldenorVDRAW.BlockInsert_HDL(doc, csFile, new Point3D(5, 6, 7), 2.0, 0.0, "SYM", "P17", (CL_aldenorXData)null);

                vdInsert clIns = Fig<vdInsert>(doc, h);
                Assert.Equal(Path.GetFileNameWithoutExtension(csFile), clIns.Block.Name);
                Assert.Equal("P17", clIns.Attributes[0].ValueString);
                Assert.Equal("SYM", clIns.Layer.Name);
                Assert.True(CL_aldenorVDRAW.IsBlockRefObject(clIns));
                Assert.True(CL_aldenorVDRAW.GetBlockRefInsertPosition(clIns, out Point3D clPos));
                Assert.True(clPos.IDENT_3D(new Point3D(5, 6, 7)));
                // unknown file and unknown block: nothing inserted
                Assert.Null(CL_aldenorVDRAW.BlockInsert_HDL(doc, csFile + ".x.vdf", new Point3D(), 1.0, 0.0, "SYM", "P1", (CL_aldenorXData)null));
            }
            finally { File.Delete(csFile); }
        }

        [Fact]
        public void ReplaceBlocksymbol_UnknownNewSymbolKeepsTheOldInserts()
        {
            var doc = new vdDocument();
            doc.Blocks.Add("Alt").Entities.AddItem(new vdCircle(doc, new gPoint(0, 0, 0), 1.0));
            Assert.True(CL_aldenorVDRAW.BlockInsert(doc, "Alt", new Point3D(1, 2, 0), 1.0, 0.0, "SYM", (CL_aldenorXData)null));
            Assert.True(CL_aldenorVDRAW.BlockInsert(doc, "Alt", new Point3D(3, 4, 0), 1.0, 0.0, "SYM", (CL_aldenorXData)null));

            // "Neu" is neither a block in the document nor a file, so both inserts of "Alt" must
            // stay undeleted.
            CL_aldenorVDRAW.ReplaceBlocksymbol(doc, "Alt", "Neu", true, 1.0, true, "");
            Assert.Equal(2, doc.Model.Entities.OfType<vdInsert>().Count(f => !f.Deleted));
        }

        [Fact]
        public void Poly3D_Versetzen_LeftAndUp()
        {
            var clPoly = new PolyLine3D();
            clPoly.Add(new Point3D(0, 0, 10));
            clPoly.Add(new Point3D(10, 0, 10));
            clPoly.Add(new Point3D(10, 10, 10));
            // The parameters ask for an offset of 2 m to the left and 1 m up, so every vertex
            // should end at Z = 11.
            var clPar = new CL_aldenorPolyOffsetParameter { m_dHorizDist = 2, m_dVertDist = 1, m_bDoLinksVomPolygon = true };

            Assert.True(CL_aldenorVDRAW.Poly3D_Versetzen(clPoly, out PolyLine3D clNew, out List<Line3D> clKanten, clPar));
            // The first segment runs east, and its left side is +Y, so the start moves to (0,2).
            // The last segment runs north along X = 10, and its left side is −X, so the end moves
            // to (8,10). The two offsets meet at the corner (8,2).
            Assert.True(clNew.First().IDENT_3D(new Point3D(0, 2, 11), 1e-9));
            Assert.True(clNew.Last().IDENT_3D(new Point3D(8, 10, 11), 1e-9));
            Assert.Contains(clNew, p => p.IDENT_3D(new Point3D(8, 2, 11), 1e-9));
            Assert.All(clNew, p => Assert.Equal(11.0, p.Z, 9));

            // right side: the mirror image
            clPar.m_bDoLinksVomPolygon = false;
            Assert.True(CL_aldenorVDRAW.Poly3D_Versetzen(clPoly, out clNew, out clKanten, clPar));
            // To the right, the first segment shifts to −Y and the last one to X = 12.
            Assert.True(clNew.First().IDENT_3D(new Point3D(0, -2, 11), 1e-9));
            Assert.True(clNew.Last().IDENT_3D(new Point3D(12, 10, 11), 1e-9));
        }

        [Fact]
        public void Poly3D_Versetzen_InsideBendCuttingEarlierSegment()
        {
            // the offset of the last segment crosses the first one, not the last one tested
            var clPoly = new PolyLine3D { new Point3D(0, 0, 10), new Point3D(10, 0, 10), new Point3D(10, 10, 10), new Point3D(5, 1, 10), new Point3D(0, 10, 10) };
            var clPar = new CL_aldenorPolyOffsetParameter { m_dHorizDist = 2, m_dVertDist = 0, m_bDoLinksVomPolygon = true };

            Assert.True(CL_aldenorVDRAW.Poly3D_Versetzen(clPoly, out PolyLine3D clNew, out List<Line3D> _, clPar));
            // The cut with the first segment's offset trims the loop away, so only three points
            // remain.
            Assert.Equal(3, clNew.Count);
            Assert.True(clNew.First().IDENT_3D(new Point3D(0, 2, 10), 1e-9));
            // The last segment runs from (5,1) to (0,10), with direction (−5,9) and length √106.
            // Its left normal is (−9,−5)/√106, and twice that added to (0,10) gives the expected
            // end point.
            double dN = 2 / Math.Sqrt(106);
            Assert.True(clNew.Last().IDENT_3D(new Point3D(-9 * dN, 10 - 5 * dN, 10), 1e-9));
        }

        [Fact]
        public void Poly3D_Versetzen_ClosedSquareGivesInnerSquare()
        {
            var clPoly = new PolyLine3D { new Point3D(0, 0, 10), new Point3D(10, 0, 10), new Point3D(10, 10, 10), new Point3D(0, 10, 10) };
            clPoly.Closed = true;
            var clPar = new CL_aldenorPolyOffsetParameter { m_dHorizDist = 2, m_dVertDist = 0, m_bDoLinksVomPolygon = true };

            // every vertex on the inner square 2..8, none left on the outer one
            Assert.True(CL_aldenorVDRAW.Poly3D_Versetzen(clPoly, out PolyLine3D clNew, out List<Line3D> _, clPar));
            Assert.True(clNew.Closed);
            // Inward by 2, the square 0..10 becomes 2..8, so every vertex lies 3 from the centre
            // (5,5) in its larger coordinate offset.
            Assert.All(clNew, p => Assert.Equal(3, Math.Max(Math.Abs(p.X - 5), Math.Abs(p.Y - 5)), 9));
        }

        [Fact]
        public void XData_WriteAndReadBack()
        {
            var doc = new vdDocument();
            // The application name, theme and key are set in the constructor, and one double value
            // follows them.
            var clXData = new CL_aldenorXData("APP", "Band", 42);
            clXData.Add(1.5);
            vdHandle h = CL_aldenorVDRAW.CreateLine(doc, new Point3D(0, 0, 0), new Point3D(1, 0, 0), "X", (short)1, 0.0, clXData);
            CL_aldenorXData clRead = CL_aldenorXData.Decode_XPropertiesWithDefaultHeading(Fig<vdFigure>(doc, h), "APP");
            Assert.Equal("Band", clRead.Theme);
            Assert.Equal(42, clRead.ObjectKey);
            // The added value sits at index 2, after the two heading entries for theme and key.
            Assert.Equal(1.5, clRead[2].Value);
            // Asking for another application name returns null, not an empty set.
            Assert.Null(CL_aldenorXData.Decode_XProperties(Fig<vdFigure>(doc, h), "OTHER"));

            // grouped heading "{", theme, key ... "}": closed once, even when used for two entities
            var clGrp = new CL_aldenorXData("APP") { UsesAcadGrouping = true, Theme = "Grp", ObjectKey = 7 };
            clGrp.Create_DefaultHeading();
            clGrp.Add("v");
            // The same grouped object is written to two lines, so the closing "}" must not be
            // added a second time.
            CL_aldenorVDRAW.CreateLine(doc, new Point3D(0, 0, 0), new Point3D(1, 0, 0), "X", (short)1, 0.0, clGrp);
            h = CL_aldenorVDRAW.CreateLine(doc, new Point3D(0, 1, 0), new Point3D(1, 1, 0), "X", (short)1, 0.0, clGrp);
            clRead = CL_aldenorXData.Decode_XPropertiesWithDefaultHeading(Fig<vdFigure>(doc, h), "APP");
            Assert.True(clRead.UsesAcadGrouping);
            Assert.Equal("Grp", clRead.Theme);
            Assert.Equal(7, clRead.ObjectKey);
            // The values read back are the grouped heading "{", theme and key, then the payload,
            // then exactly one "}".
            Assert.Equal(new object[] { "{", "Grp", 7, "v", "}" }, Enumerable.Range(0, clRead.Count).Select(i => clRead[i].Value));
        }

        [Fact]
        public void LayerGroup_PrefixMatchAndDelete()
        {
            var doc = new vdDocument();
            vdHandle hA = CL_aldenorVDRAW.CreateLine(doc, new Point3D(0, 0, 0), new Point3D(1, 0, 0), "PRF_A", (short)1, 0.0, null);
            vdHandle hB = CL_aldenorVDRAW.CreateLine(doc, new Point3D(0, 0, 0), new Point3D(1, 0, 0), "PRF_B", (short)1, 0.0, null);
            vdHandle hX = CL_aldenorVDRAW.CreateLine(doc, new Point3D(0, 0, 0), new Point3D(1, 0, 0), "X", (short)1, 0.0, null);

            // A trailing * matches by prefix, so PRF_A and PRF_B both belong to the group, and
            // "ABC*" matches no layer.
            Assert.True(CL_aldenorVDRAW.LayerGroupExist("PRF_*", doc));
            Assert.False(CL_aldenorVDRAW.LayerGroupExist("ABC*", doc));
            // Deleting the entities leaves the layers in place, so the group still exists until
            // DeleteAllLayersOfGroup removes it.
            Assert.True(CL_aldenorVDRAW.DeleteAllEntitiesOfLayerGroup("PRF_*", doc));
            Assert.True(Fig<vdFigure>(doc, hA).Deleted);
            Assert.True(Fig<vdFigure>(doc, hB).Deleted);
            Assert.False(Fig<vdFigure>(doc, hX).Deleted);
            Assert.True(CL_aldenorVDRAW.DeleteAllLayersOfGroup("PRF_*", doc));
            Assert.False(CL_aldenorVDRAW.LayerGroupExist("PRF_*", doc));
            Assert.True(CL_aldenorVDRAW.LayerExist("X", doc));
        }

        [Fact]
        public void QueryYesNo_KeywordFromResource()
        {
            var doc = new vdDocument();
            // The two prepared answers are taken in order by the next two queries. The flag passed
            // to each query does not change which answer is used.
            doc.ActionUtility.Answer("Nein", "Ja");
            Assert.Equal(DialogResult.No, CL_aldenorVDRAW.QueryYesNo(doc, "?", true));
            Assert.Equal(DialogResult.Yes, CL_aldenorVDRAW.QueryYesNo(doc, "?", false));
            // cancelled: no
            Assert.Equal(DialogResult.No, CL_aldenorVDRAW.QueryYesNo(doc, "?", true));
        }

        [Fact]
        public void Diagramm_DrawPickBackAndDelete()
        {
            var doc = new vdDocument();
            var clSpur = new CL_aldenorProfilePoly();
            double[] dZ = { 100.0, 104.0, 102.0 };
            for (int i = 0; i < 3; i++)
                clSpur.Add(new aldenorPointCut3D { m_csPunktnr = "P" + i, m_clPoint = new Point3D(i * 50.0, 0, 0), m_dZinterpoliert = dZ[i], m_bOrgPkt = true });

            var clDia = new aldenorDiagramm(eAchsTyp.AT_XZ, eAchsTyp.AT_XZ);
            clDia.SetApplikation("APP", -1, -1, -1);
            clDia.SetNewId(doc);
            clDia.SetLayer("PRF");
            clDia.AxisXR.MinValue = 0; clDia.AxisXR.MaxValue = 100;
            clDia.AxisXR.StepTicksValue = 10; clDia.AxisXR.StepTextValue = 50;
            clDia.AxisYH.MinValue = 95; clDia.AxisYH.MaxValue = 110;
            clDia.AxisYH.StepTicksValue = 5; clDia.AxisYH.StepTextValue = 5;
            clDia.AxisYH.Massstab = 2.0;
            clDia.SetBasePoint(new Point3D(1000, 2000, 0));
            clDia.DrawProfil(doc, clSpur, 1, true, false, 0.0);
            // DrawLine puts the profile line on layer PRF as the last polyline in the document,
            // which is the one read below.
            clDia.DrawLine(doc, clSpur, -999.0, 1, 0.0, "PRF");

            // the profile line: station 50, height 104 -> (1050, 2000 + 9 * 2)
            vdPolyline clLine = doc.Model.Entities.OfType<vdPolyline>().Last();
            Assert.Equal(1050.0, clLine.VertexList[1].x, 9);
            Assert.Equal(2018.0, clLine.VertexList[1].y, 9);

            // pick any element: both axes come back from the drawing
            vdFigure clPicked = doc.Model.Entities.OfType<vdLine>().First();
            var clRead = new aldenorDiagramm(eAchsTyp.eLinear, eAchsTyp.eLinear);
            clRead.SetApplikation("APP", -1, -1, -1);
            Assert.Equal(eAchsTyp.eLinear, clRead.GetExtDataTyp(clPicked));
            Assert.True(clRead.GetExtData(doc, clPicked, true));
            Assert.Equal(eAchsAusrichtung.Hochwert, clRead.Ausrichtung);
            Assert.Equal(110.0, clRead.AxisYH.MaxValue);
            Assert.Equal(2.0, clRead.AxisYH.Massstab);
            Assert.Equal(100.0, clRead.AxisXR.MaxValue);
            Assert.True(clRead.BasePoint.IDENT_3D(new Point3D(1000, 2000, 0)));
            // A plain new line without extended data yields Unknown.
            Assert.Equal(eAchsTyp.Unknown, clRead.GetExtDataTyp(new vdLine(doc)));

            // Delete removes every entity of the diagram and its group, leaving every figure in
            // the model flagged as deleted.
            Assert.True(clRead.Delete(doc, bOperationMoveCopy: false, bAndTag: true));
            Assert.All(doc.Model.Entities.Cast<vdFigure>(), f => Assert.True(f.Deleted));
            Assert.False(CL_aldenorVDRAW.ExistGroup(doc, "ALDENOR_DIAGRAMM0"));
        }

        [Fact]
        public void OffsetEX_DrawsTheOffsetLine()
        {
            var doc = new vdDocument();
            var clPoly = new PolyLine3D();
            clPoly.Add(new Point3D(0, 0, 100));
            clPoly.Add(new Point3D(10, 0, 100));
            clPoly.Add(new Point3D(10, 10, 100));
            // The parameters ask for 2 m to the right and 1 m up from a line at height 100.
            var clPar = new CL_aldenorPolyOffsetParameter { m_clPoly = clPoly, m_dHorizDist = 2, m_dVertDist = 1, m_bDoLinksVomPolygon = false };

            vdHandle h = CL_aldenorVDRAW.CreatePoly3D_Offset_EX(doc, clPar, out PolyLine3D clPlt);

            // 2 m to the right of the line, 1 m higher: (0,-2) (12,-2) (12,10)
            Assert.NotNull(h);
            vdPolyline clVd = Fig<vdPolyline>(doc, h);
            Assert.Equal(new[] { "0 -2 101", "12 -2 101", "12 10 101" },
                Enumerable.Range(0, clVd.VertexList.Count).Select(i => $"{Math.Round(clVd.VertexList[i].x, 6)} {Math.Round(clVd.VertexList[i].y, 6)} {Math.Round(clVd.VertexList[i].z, 6)}"));
            // The returned polyline must hold the same number of points as the drawn entity.
            Assert.Equal(clVd.VertexList.Count, clPlt.Count);
        }

        [Fact]
        public void Poly3D_Offset_EX_PiecesCrossingTheSource()
        {
            // a narrow U, offset inwards wider than it is: each piece is given once, 1 m higher
            var clU = new PolyLine3D { new Point3D(0, 0, 0), new Point3D(10, 0, 0), new Point3D(10, 1, 0), new Point3D(0, 1, 0) };
            // The U is 1 m wide, so an inward offset of 2 crosses the source line and breaks into
            // pieces.
            Assert.True(CL_aldenorVDRAW.Poly3D_Offset_EX(null, clU, out List<PolyLine3D> clRes, 2, 1, true));
            var liLines = clRes.Select(r => string.Join(" ", r.Select(p => $"{p.X:0.###} {p.Y:0.###} {p.Z:0.###}"))).ToList();
            // Comparing the list with its distinct form fails if any piece is reported twice.
            Assert.Equal(liLines.Distinct(), liLines);
            Assert.All(clRes.SelectMany(r => r), p => Assert.Equal(1.0, p.Z, 9));

            // a closed triangle offset inwards by more than fits: one piece segment crosses two
            // sides, and both crossings cut it, so no stray line is left outside the triangle
            var clTri = new PolyLine3D { new Point3D(0, 0, 0), new Point3D(10, 0, 0), new Point3D(0, 10, 0) };
            clTri.Closed = true;
            // The triangle's inscribed radius is (10 + 10 − √200)/2, about 2.93, so an offset of 6
            // cannot fit, and every piece must be trimmed away.
            Assert.True(CL_aldenorVDRAW.Poly3D_Offset_EX(null, clTri, out clRes, 6, 0, true));
            Assert.Empty(clRes);
        }

        [Fact]
        public void DateAxis_LabelsStepInTheirOwnUnit()
        {
            var doc = new vdDocument();
            var clAchse = new aldenorAchse(eAchsTyp.Date, eAchsRichtung.Horizontal) { Layer = "ACH", Legende = "" };
            clAchse.SetApplikation("APP", -1, -1, -1);
            clAchse.MinDate = new DateTime(2007, 1, 1);
            clAchse.MaxDate = new DateTime(2007, 4, 1);
            // Ticks fall every 10 days, and labels every month.
            clAchse.StepTicksDate = 10; clAchse.DoStepTicksDate = eTicksEvery.Day;
            clAchse.StepTextDate = 1; clAchse.DoStepTextDate = eTicksEvery.Month;
            clAchse.Draw(doc);

            // one label on the first of each month, at its day from the start (scale 1)
            var liTexte = doc.Model.Entities.OfType<vdText>().Where(t => !t.Deleted).ToList();
            Assert.Equal(new[] { "01.01.2007", "01.02.2007", "01.03.2007", "01.04.2007" }, liTexte.Select(t => t.TextString));
            // At scale 1, a label's X is its day count from the start. January has 31 days and
            // February 28 in that year, so the positions are 0, 31, 59 and 90.
            Assert.Equal(new[] { 0.0, 31, 59, 90 }, liTexte.Select(t => t.InsertionPoint.x));
        }

        [Fact]
        public void View_SaveChangeRestore()
        {
            var doc = new vdDocument();
            // The window 100..300 by 200..400 has its centre at (200,300) and a height of 200,
            // which becomes the view size.
            CL_aldenorVDRAW.ZoomWindow(doc, new Point3D(100, 200, 0), new Point3D(300, 400, 0));
            var clViews = new CL_VdViewCollection();
            clViews.SaveActualView("V1", doc);
            CL_VdView clView = clViews.Find("V1");
            Assert.True(clView.ViewCenter.IDENT_3D(new Point3D(200, 300, 0), 1e-9));
            Assert.Equal(200.0, clView.ViewSize, 9);

            CL_aldenorVDRAW.ZoomWindow(doc, new Point3D(0, 0, 0), new Point3D(10, 10, 0));
            // Restoring the saved view must undo the second zoom and bring back the centre and
            // size.
            clView.SetActiveLayOut(doc);
            Assert.Equal(200.0, doc.ActiveLayOut.ViewCenter.x, 9);
            Assert.Equal(200.0, doc.ActiveLayOut.ViewSize, 9);

            string csFile = Path.GetTempFileName();
            try
            {
                clView.Serialize(csFile);
                // The file is read back with a plain XmlSerializer, so Serialize must write
                // ordinary XML of the CL_VdView type.
                var clLoaded = (CL_VdView)new System.Xml.Serialization.XmlSerializer(typeof(CL_VdView)).Deserialize(new StringReader(File.ReadAllText(csFile)));
                Assert.Equal("V1", clLoaded.ViewName);
                Assert.Equal(1, clLoaded.LoadedVersion);
                Assert.True(clLoaded.ViewCenter.IDENT_3D(clView.ViewCenter, 1e-9));
            }
            finally { File.Delete(csFile); }
        }
    }
}
