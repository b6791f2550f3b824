/*
 * Turns a regular grid over the terrain model into height arrays and into drawing entities in the
 * VectorDraw document. Heights come either from InterpolPktHoehe at grid nodes, falling back to
 * the grid's NullValue, or from values already held in the grid or passed in as arrays.
 * GetMidPointDataArray yields one value per cell in the Count_RX by Count_HY [column, row] shape
 * that FillGridNet and the midpoint DrawGridNet overload index. FillGridNet draws a solid-filled
 * closed polyline per cell. The DrawGridNet overloads build a single vdPolyface: first every
 * vertex row after row, then quadrilateral faces that address those vertices by one-based index,
 * before the entity is added and the document redrawn.
 */
#region using


using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.Constants;


using VectorDraw.Geometry;
using VectorDraw.Render;

using System.Drawing;
using System.Windows.Forms;
using VectorDraw.Professional.ActionUtilities;

using aldenor.DGM;
using aldenor.VDRAW;
#endregion using 

namespace aldenor.DGM_VD
{
    public partial class CL_dorvoVioRAW : CL_melbeVik
    {
        /// <summary>
        /// Returns one value per grid cell: the mean height of the cell's four corner points. The
        /// array is Count_RX by Count_HY.
        /// </summary>
        public double[,] GetMidPointDataArray(GEO.aldenorGridNet clGridNet)
        {
            // One point object is reused for every corner query; each PunktKoordinaten call
            // refills it and the height step overwrites Z before it is read.
            GEO.Point3D refPunkt = new GEO.Point3D();
            double[,] vdData = new double[clGridNet.Count_RX, clGridNet.Count_HY];
            // Passed by ref to every InterpolPktHoehe call, so whatever value one query leaves
            // behind is handed to the next; -1 is its starting value for the whole pass.
            int instHintFlaeche = -1; 
            double rPoint0, rPoint1, rPoint2, rPoint3;
            for (int Zeilen = 0; Zeilen < clGridNet.Count_HY; Zeilen++)
            {
                for (int Spalten = 0; Spalten < clGridNet.Count_RX; Spalten++)
                {
                    double dMean = 0;

                    // Node indices run one past the cell index, so the grid is asked for nodes up
                    // to column Count_RX and row Count_HY. The corner order does not matter for
                    // the mean.
                    clGridNet.PunktKoordinaten(refPunkt, Spalten, Zeilen);
                    // A failed interpolation leaves the corner at NullValue, and that value then
                    // enters the mean like a real height.
                    if (!this.InterpolPktHoehe(refPunkt, ref instHintFlaeche))
                        refPunkt.Z = clGridNet.NullValue;
                    rPoint0 = refPunkt.Z;

                    clGridNet.PunktKoordinaten(refPunkt, Spalten + 1, Zeilen);
                    if (!this.InterpolPktHoehe(refPunkt, ref instHintFlaeche))
                        refPunkt.Z = clGridNet.NullValue;
                    rPoint1 = refPunkt.Z;

                    clGridNet.PunktKoordinaten(refPunkt, Spalten, Zeilen + 1);
                    if (!this.InterpolPktHoehe(refPunkt, ref instHintFlaeche))
                        refPunkt.Z = clGridNet.NullValue;
                    rPoint2 = refPunkt.Z;

                    clGridNet.PunktKoordinaten(refPunkt, Spalten + 1, Zeilen + 1);
                    if (!this.InterpolPktHoehe(refPunkt, ref instHintFlaeche))
                        refPunkt.Z = clGridNet.NullValue;
                    rPoint3 = refPunkt.Z;

                    // Example: corners 10, 12, 14 and 16 give (10+12+14+16)*0.25 = 13. With
                    // NullValue 0 and the last corner failing, the result is (10+12+14+0)*0.25 =
                    // 9.
                    dMean = rPoint0;
                    dMean += rPoint1;
                    dMean += rPoint2;
                    dMean += rPoint3;
                    dMean *= 0.25;
                    // Indexed [column, row], matching the Count_RX by Count_HY shape of the array.
                    vdData[Spalten, Zeilen] = dMean;
                }
            }
            return vdData;
        }

        /// <summary>
        /// Samples the interpolated height at node (column, row) for column below Count_RX and row
        /// below Count_HY, one node per cell at its (column, row) corner; nodes with index Count_RX
        /// or Count_HY are not sampled. Failed interpolations store NullValue. The result has the
        /// same [column, row] shape as GetMidPointDataArray.
        /// </summary>
        public double[,] GetPointDataArray(GEO.aldenorGridNet clGridNet)
        {
            GEO.Point3D refPunkt = new GEO.Point3D();
            double[,] vdData = new double[clGridNet.Count_RX, clGridNet.Count_HY];
            // Same carried value as in GetMidPointDataArray, restarted at -1 for this pass.
            int instHintFlaeche = -1;
            for (int Zeilen = 0; Zeilen < clGridNet.Count_HY; Zeilen++)
            {
                for (int Spalten = 0; Spalten < clGridNet.Count_RX; Spalten++)
                {
                    clGridNet.PunktKoordinaten(refPunkt, Spalten, Zeilen);
                    if (!this.InterpolPktHoehe(refPunkt, ref instHintFlaeche))
                        refPunkt.Z = clGridNet.NullValue;

                    vdData[Spalten, Zeilen] = refPunkt.Z; 
                }
            }
            return vdData;
        }

        /// <summary>
        /// Forwards to the full overload with bDrawOrderToBack false, so no draw-order change is
        /// made.
        /// </summary>
        public void FillGridNet(GEO.aldenorGridNet clGridNet, double[,] vdDataMidPoint, double dNiveau, DGM.CL_melbeVik_ColorScale clColorScales, int nSolidFillTransparency, bool bShowBoundary, string strLayerRas)
        {
            FillGridNet(clGridNet, vdDataMidPoint, dNiveau, clColorScales, nSolidFillTransparency, bShowBoundary, strLayerRas, false);
        }

        /// <summary>
        /// Draws one solid-filled closed polyline per grid cell, coloured by that cell's value in
        /// vdDataMidPoint. vdDataMidPoint must cover Count_RX by Count_HY entries.
        /// </summary>
        public void FillGridNet(GEO.aldenorGridNet clGridNet, double[,] vdDataMidPoint, double dNiveau, DGM.CL_melbeVik_ColorScale clColorScales, int nSolidFillTransparency, bool bShowBoundary, string strLayerRas, bool bDrawOrderToBack)
        {
            // The corners are filled in ring order (col,row), (col,row+1), (col+1,row+1),
            // (col+1,row), so the closed polyline runs round the cell without crossing itself.
            GEO.Point3D refPunkt0 = new GEO.Point3D();
            GEO.Point3D refPunkt1 = new GEO.Point3D();
            GEO.Point3D refPunkt2 = new GEO.Point3D();
            GEO.Point3D refPunkt3 = new GEO.Point3D();
            // Used here only as a progress counter: it is reset to -1 below, counted up once per
            // drawn cell and never passed to InterpolPktHoehe.
            int instHintFlaeche = 0;
            int nAnzahlDr = 0;



            double prozent = 0;
            Color clColor = Color.White;



            // A null or empty layer name skips layer creation; the later FindName lookup still
            // uses that same name.
            if (!string.IsNullOrEmpty(strLayerRas))
            {
                CL_aldenorVDRAW.AddNewLayer(strLayerRas, m_clVdDocument);
            }


            m_clVdDocument.MeterProgress.start("", 100);
            m_clVdDocument.MeterProgress.SetProgressBarPercent(prozent);

            instHintFlaeche = -1;
            // The progress denominator counts grid nodes, (Count_HY+1)*(Count_RX+1), not cells, so
            // the bar ends below 100: for a 10 by 10 grid it is 121, and the hundredth drawn cell
            // reports 99*100/121, about 81.8 percent.
            nAnzahlDr = (clGridNet.Count_HY + 1) * (clGridNet.Count_RX + 1);
            for (int Zeilen = 0; Zeilen < clGridNet.Count_HY; Zeilen++)
            {
                for (int Spalten = 0; Spalten < clGridNet.Count_RX; Spalten++)
                {
                    // Cells whose value is NaN are left empty and do not advance the progress
                    // counter.
                    if (double.IsNaN(vdDataMidPoint[Spalten, Zeilen]))
                    {
                        continue;
                    }

                    clGridNet.PunktKoordinaten(refPunkt0, Spalten, Zeilen);
                    clGridNet.PunktKoordinaten(refPunkt1, Spalten, Zeilen + 1);
                    clGridNet.PunktKoordinaten(refPunkt2, Spalten + 1, Zeilen + 1);
                    clGridNet.PunktKoordinaten(refPunkt3, Spalten + 1, Zeilen);

                    // A non-NaN level flattens the cell to that height; NaN keeps whatever Z
                    // PunktKoordinaten put into the corners.
                    if (!double.IsNaN(dNiveau))
                    {
                        refPunkt0.Z = dNiveau;
                        refPunkt1.Z = dNiveau;
                        refPunkt2.Z = dNiveau;
                        refPunkt3.Z = dNiveau;
                    }

                    // Colour follows the cell value, independent of the Z used for the geometry.
                    clColor = clColorScales.GetColor(vdDataMidPoint[Spalten, Zeilen]);

                    // Attached to the document and given its defaults before the cell-specific
                    // vertices, layer, colour and hatch are set.
                    vdPolyline figPolyline = new vdPolyline();
                    figPolyline.SetUnRegisterDocument(m_clVdDocument);
                    figPolyline.setDocumentDefaults();

                    // Every vertex takes refPunkt0.Z, so each polygon is flat at its first
                    // corner's height even when dNiveau is NaN.
                    figPolyline.AppendVertex(new Vertex(refPunkt0.X, refPunkt0.Y, refPunkt0.Z));
                    figPolyline.AppendVertex(new Vertex(refPunkt1.X, refPunkt1.Y, refPunkt0.Z));
                    figPolyline.AppendVertex(new Vertex(refPunkt2.X, refPunkt2.Y, refPunkt0.Z));
                    figPolyline.AppendVertex(new Vertex(refPunkt3.X, refPunkt3.Y, refPunkt0.Z));
                    figPolyline.Flag = VdConstPlineFlag.PlFlagCLOSE;

                    figPolyline.Layer = m_clVdDocument.Layers.FindName(strLayerRas);
                    figPolyline.PenColor.FromSystemColor(clColor);

                    // A new hatch object per polyline gives a solid fill; DrawBoundary decides
                    // whether the outline is drawn as well. The transparency is cast to byte, so
                    // only values 0 to 255 carry over unchanged.
                    figPolyline.HatchProperties = new vdHatchProperties();
                    figPolyline.HatchProperties.DrawBoundary = bShowBoundary;
                    figPolyline.HatchProperties.FillMode = VdConstFill.VdFillModeSolid;
                    figPolyline.HatchProperties.Solid2dTransparency = (byte)nSolidFillTransparency;


                    CL_aldenorVDRAW.AddToActiveLayoutEntities(m_clVdDocument, figPolyline);

                    // For a split layout the polyline is reordered in the model entity list,
                    // otherwise in the active layout's own list; true is passed in both cases.
                    if (bDrawOrderToBack)
                    {
                        if (m_clVdDocument.ActiveLayOut is vdLayoutSplit)
                            m_clVdDocument.Model.Entities.ChangeOrder(figPolyline, true);
                        else
                            m_clVdDocument.ActiveLayOut.Entities.ChangeOrder(figPolyline, true);
                    }

                    // The counter starts at -1, so the first drawn cell reports 0 percent.
                    instHintFlaeche++;
                    prozent = instHintFlaeche * 100.0 / nAnzahlDr;

                    m_clVdDocument.MeterProgress.SetProgressBarPercent(prozent);
                }
            }

            // The meter is stopped and the view redrawn once, after all cells, rather than per
            // polyline.
            m_clVdDocument.MeterProgress.stop();
            m_clVdDocument.Redraw(true);

        }

        /// <summary>
        /// Outlines the whole grid with one closed blue polyline through nodes (0,0), (Count_RX,0),
        /// (Count_RX,Count_HY) and (0,Count_HY) after calling AddNewLayer for LayerRas. All four
        /// vertices use the Z of node (0,0), so the frame is flat; no heights are interpolated.
        /// </summary>
        public void DrawGridBorder(GEO.aldenorGridNet clGridNet)
        {
            CL_aldenorVDRAW.AddNewLayer(LayerRas, m_clVdDocument);

            GEO.Point3D punktUL = new GEO.Point3D(), punktOR = new GEO.Point3D(), punktUR = new GEO.Point3D(), punktOL = new GEO.Point3D();
            clGridNet.PunktKoordinaten(punktUL, 0, 0);
            clGridNet.PunktKoordinaten(punktOR, clGridNet.Count_RX, 0);
            clGridNet.PunktKoordinaten(punktUR, clGridNet.Count_RX, clGridNet.Count_HY);
            clGridNet.PunktKoordinaten(punktOL, 0, clGridNet.Count_HY);




            vdPolyline figPolyline = new vdPolyline();
            figPolyline.SetUnRegisterDocument(m_clVdDocument);
            figPolyline.setDocumentDefaults();

            figPolyline.AppendVertex(new Vertex(punktUL.X, punktUL.Y, punktUL.Z));
            figPolyline.AppendVertex(new Vertex(punktOR.X, punktOR.Y, punktUL.Z));
            figPolyline.AppendVertex(new Vertex(punktUR.X, punktUR.Y, punktUL.Z));
            figPolyline.AppendVertex(new Vertex(punktOL.X, punktOL.Y, punktUL.Z));
            figPolyline.Layer = m_clVdDocument.Layers.FindName(LayerRas);
            figPolyline.PenColor.SystemColor = Color.Blue;
            figPolyline.Flag = VdConstPlineFlag.PlFlagCLOSE;
            CL_aldenorVDRAW.AddToActiveLayoutEntities(m_clVdDocument, figPolyline);

            m_clVdDocument.Redraw(true);

        }

        /// <summary>
        /// Builds a grid over the R_min..R_max by H_min..H_max extent at Z 0, lets the user adjust
        /// it in the raster dialog and draws it only if Dlg_DelGridLayer also returns OK. Returns
        /// false only when the raster dialog is not confirmed; declining the second dialog still
        /// returns true without drawing.
        /// </summary>
        public bool Action_CreateGrid(string csLayer)
        {
            GEO.aldenorGridNet clGridNet = new GEO.aldenorGridNet();
            // Z_min becomes the fallback height for nodes where interpolation fails in the drawing
            // step.
            clGridNet.NullValue = Z_min;
            clGridNet.Set_PointUL(R_min, H_min, 0.0);
            clGridNet.Set_PointOR(R_max, H_max, 0.0);

            // Runs after both corner points are set and before the dialog receives the grid.
            clGridNet.ElementeErmitteln();

            // The same grid instance given to the dialog is the one drawn afterwards.
            Frm_melbeVik_DefineRaster clForm = new Frm_melbeVik_DefineRaster(this, clGridNet, true, true, true);
            if (clForm.ShowDialog() != DialogResult.OK)
                return false;

            if (Dlg_DelGridLayer() == DialogResult.OK)
                DrawGridNet(clGridNet);

            return true;
        }

        /// <summary>
        /// Builds one polyface over every grid node with interpolated heights, scaled and offset,
        /// adds one quadrilateral face per cell and tags it with the DGM_XDKZ_RAS XData. The
        /// polyface's own Layer property is not assigned in this overload.
        /// </summary>
        public void DrawGridNet(GEO.aldenorGridNet3D clGridNet)
        {
            CL_aldenorVDRAW.AddNewLayer(LayerRas, m_clVdDocument);

            GEO.Point3D refPunkt = new GEO.Point3D();
            int instHintFlaeche = -1;

            int nStep = 0;
            int nStepSum = 0;
            // Index 7 is used for every face when colouring is off; when colouring is on, each
            // face sets its own index.
            int nColorIndex = 7;
            double prozent = 0;

            m_clVdDocument.MeterProgress.start("", 100);
            m_clVdDocument.MeterProgress.SetProgressBarPercent(prozent);

            vdPolyface clPolyface = new vdPolyface();
            clPolyface.SetUnRegisterDocument(m_clVdDocument);
            clPolyface.setDocumentDefaults();


            /////1.Auflösung: Alle 3D-Eckpunkte für statisches Netz definieren

            for (int Zeilen = 0; Zeilen <= clGridNet.Count_HY; Zeilen++)
            {
                // Both loops include Count_HY and Count_RX, giving (Count_HY+1)*(Count_RX+1)
                // vertices stored row after row with the column running fastest; the face indices
                // below rely on that order.
                for (int Spalten = 0; Spalten <= clGridNet.Count_RX; Spalten++)
                {
                    clGridNet.PunktKoordinaten(refPunkt, Spalten, Zeilen, 0);
                    if (!this.InterpolPktHoehe(refPunkt, ref instHintFlaeche))
                        refPunkt.Z = clGridNet.NullValue;

                    // Vertical exaggeration about the grid's bottom-left Z, then a shift: with
                    // base 100, height 110, ScaleZ 2 and OffsetZ 5 the vertex Z is 100 +
                    // (110-100)*2 + 5 = 125. The scaling block is skipped when ScaleZ is 1, where
                    // it would not change the value.
                    if (clGridNet.ScaleZ != 1)
                    {
                        refPunkt.Z -= clGridNet.Point_BottomLeft.Z;
                        refPunkt.Z *= clGridNet.ScaleZ;
                        refPunkt.Z += clGridNet.Point_BottomLeft.Z;
                    }
                    refPunkt.Z += clGridNet.OffsetZ;

                    clPolyface.VertexList.Add(new gPoint(refPunkt.X, refPunkt.Y, refPunkt.Z));
                }
                prozent = nStep * 100.0 / nStepSum / 2;
                m_clVdDocument.MeterProgress.SetProgressBarPercent(prozent);

            }

            nStep = -1;
            // For the second half of the bar nStep starts at -1 and counts faces, so (nStep +
            // nStepSum)/nStepSum/2 runs from about 50 to just under 100 percent; for 100 cells the
            // last row reports (99+100)*100/100/2 = 99.5.
            nStepSum = clGridNet.Count_HY * clGridNet.Count_RX;

            /////1.Auflösung alle Flächen aufbauen
            /////    Achtung: bei einem Polyface-Mesh wird über alle Zellen hinweg geschrieben: immer von unten links nach oben rechts! vgl auch http://www.acadwiki.de/index.php/AutoCAD_Polyface_Mesh
            for (int Zeilen = 0; Zeilen < clGridNet.Count_HY; Zeilen++)
            {
                for (int Spalten = 0; Spalten < clGridNet.Count_RX; Spalten++)
                {
                    // One-based vertex indices with Count_RX+1 vertices per row: I1 is (row,col),
                    // I2 (row,col+1), I3 (row+1,col+1), I4 (row+1,col). Example with Count_RX 3,
                    // so four vertices per row, cell (0,0): 1, 2, 6, 5.
                    int nPointI1 = Zeilen * (clGridNet.Count_RX + 1) + (Spalten) + 1;
                    int nPointI2 = Zeilen * (clGridNet.Count_RX + 1) + (Spalten + 1) + 1;
                    int nPointI3 = (Zeilen + 1) * (clGridNet.Count_RX + 1) + (Spalten + 1) + 1;
                    int nPointI4 = (Zeilen + 1) * (clGridNet.Count_RX + 1) + (Spalten + 1) - 1 + 1;

                    // The colour uses the mean of freshly interpolated corner heights, taken
                    // before ScaleZ and OffsetZ, so the colour scale is read against the unscaled
                    // heights while the geometry may be exaggerated.
                    if (Application.m_bShowMitFarbe)
                    {
                        double HoeheAnMitte = 0;
                        clGridNet.PunktKoordinaten(refPunkt, Spalten, Zeilen, 0);
                        if (!this.InterpolPktHoehe(refPunkt, ref instHintFlaeche))
                            refPunkt.Z = clGridNet.NullValue;
                        HoeheAnMitte += refPunkt.Z;

                        clGridNet.PunktKoordinaten(refPunkt, Spalten + 1, Zeilen, 0);
                        if (!this.InterpolPktHoehe(refPunkt, ref instHintFlaeche))
                            refPunkt.Z = clGridNet.NullValue;
                        HoeheAnMitte += refPunkt.Z;

                        clGridNet.PunktKoordinaten(refPunkt, Spalten, Zeilen + 1, 0);
                        if (!this.InterpolPktHoehe(refPunkt, ref instHintFlaeche))
                            refPunkt.Z = clGridNet.NullValue;
                        HoeheAnMitte += refPunkt.Z;

                        clGridNet.PunktKoordinaten(refPunkt, Spalten + 1, Zeilen + 1, 0);
                        if (!this.InterpolPktHoehe(refPunkt, ref instHintFlaeche))
                            refPunkt.Z = clGridNet.NullValue;
                        HoeheAnMitte += refPunkt.Z;

                        HoeheAnMitte *= 0.25;

                        // The mean height is mapped to a colour index that is stored with this
                        // face.
                        nColorIndex = Application.ColorScales.GetColorIndex(HoeheAnMitte);
                    }

                    nStep++;
                    clPolyface.AddFaceItem(nPointI1, nPointI2, nPointI3, nPointI4, nColorIndex);
                }
                prozent = (nStep + nStepSum) * 100.0 / nStepSum / 2;
                m_clVdDocument.MeterProgress.SetProgressBarPercent(prozent);
            }


            // Tags the polyface with the standard XData under DGM_XDKZ_RAS before it is added to
            // the layout.
            Add_XData_Standard(clPolyface, DGM_XDKZ_RAS);

            CL_aldenorVDRAW.AddToActiveLayoutEntities(m_clVdDocument, clPolyface);


            m_clVdDocument.MeterProgress.stop();

            m_clVdDocument.Redraw(true);
        }

        /// <summary>
        /// Graduale Farbdarstellung von Rasterdaten.
        /// Als Abstufung dient die klassefizierung ColorScale-Klasssifizierung.
        /// </summary>
        /// <param name="clGridNet"></param>
        /// <param name="clColorScales"></param>
        /// <param name="strLayerRas"></param>
        public VectorDraw.Professional.vdObjects.vdHandle DrawGridNet(GEO.aldenorGridNetExtended clGridNet, Color clStandardColor, bool bShowMitFarbe, byte sAlphaBlending, DGM.CL_melbeVik_ColorScale clColorScales, string strLayerRas, bool bMeterProgress, vdHandle vdHdleGrid = null)
        {

            // Heights here come from the grid's stored Data, not from interpolation; the method
            // returns the new polyface's handle, or null when nothing is drawn.
            GEO.Point3D refPunkt = new GEO.Point3D();
            int nStep = 0;
            int nStepSum = 0;
            double prozent = 0;

            // When a handle from an earlier call is passed, that polyface is marked deleted and
            // the erase list cleared before anything new is built, so calling again with the
            // returned handle replaces the mesh.
            vdPolyface clPolyface = null;
            if (vdHdleGrid != null)
            {
                clPolyface = (vdPolyface)m_clVdDocument.FindFromHandle(vdHdleGrid, typeof(vdPolyface));
                clPolyface.Deleted = true;
                clPolyface = null;
                m_clVdDocument.ClearEraseItems();
            }
            // Alpha 0 ends here with null after any old mesh has been removed, so it removes the
            // mesh without drawing a new one.
            if (sAlphaBlending == 0)
                return null;


            CL_aldenorVDRAW.AddNewLayer(strLayerRas, m_clVdDocument);


            // The meter is started, updated and stopped only when bMeterProgress is set.
            if (bMeterProgress)
            {
                m_clVdDocument.MeterProgress.start("", 100);
                m_clVdDocument.MeterProgress.SetProgressBarPercent(prozent);
            }

            clPolyface = new vdPolyface(m_clVdDocument);
            clPolyface.Layer = m_clVdDocument.Layers.FindName(strLayerRas);


            /////1.Auflösung: Alle 3D-Eckpunkte für statisches Netz definieren

            nStep = 0;
            nStepSum = clGridNet.Count_HY * clGridNet.Count_RX;


            // Vertices are the Count_RX by Count_HY nodes themselves, without an extra row or
            // column, stored row after row with the column fastest; Data is indexed [column][row].
            for (int Zeilen = 0; Zeilen < clGridNet.Count_HY; Zeilen++)
            {
                for (int Spalten = 0; Spalten < clGridNet.Count_RX; Spalten++)
                {
                    clGridNet.PunktKoordinaten(refPunkt, Spalten, Zeilen);

                    refPunkt.Z = clGridNet.Data[Spalten][Zeilen].Value;


                    if (clGridNet.ScaleZ != 1)
                    {
                        refPunkt.Z -= clGridNet.Point_BottomLeft.Z;
                        refPunkt.Z *= clGridNet.ScaleZ;
                        refPunkt.Z += clGridNet.Point_BottomLeft.Z;
                    }
                    refPunkt.Z += clGridNet.OffsetZ;

                    // Here nStep counts vertices from 0, so the first half of the bar reaches
                    // exactly 50 percent.
                    nStep++;
                    clPolyface.VertexList.Add(new gPoint(refPunkt.X, refPunkt.Y, refPunkt.Z));
                }

                if (bMeterProgress)
                {
                    prozent = nStep * 100.0 / nStepSum / 2;
                    m_clVdDocument.MeterProgress.SetProgressBarPercent(prozent);
                }
            }

            nStep = -1;
            nStepSum = clGridNet.Count_HY * clGridNet.Count_RX;

            int nColorIndex = -1;

            /////1.Auflösung alle Flächen aufbauen
            for (int Zeilen = 0; Zeilen < clGridNet.Count_HY - 1; Zeilen++)
            {
                // Faces stop one short in each direction because the last row and column of
                // vertices have no neighbour beyond them, giving (Count_HY-1)*(Count_RX-1) faces.
                for (int Spalten = 0; Spalten < clGridNet.Count_RX - 1; Spalten++)
                {
                    // One-based indices with Count_RX vertices per row; with Count_RX 4, cell
                    // (0,0) uses 1, 2, 6, 5 and row 1, column 2 uses 7, 8, 12, 11.
                    int nPointI1 = Zeilen * clGridNet.Count_RX + Spalten + 1;
                    int nPointI2 = Zeilen * clGridNet.Count_RX + Spalten + 1 + 1;
                    int nPointI3 = (Zeilen + 1) * clGridNet.Count_RX + Spalten + 1 + 1;
                    int nPointI4 = (Zeilen + 1) * clGridNet.Count_RX + Spalten + 1;


                    int nShow = 1;
                    // Delta colouring: each face gets the mean of Data minus ValueZ at its four
                    // corners, mapped through the colour scale to a system colour and then to a
                    // document colour index. Without it nColorIndex stays -1 for every face.
                    if (bShowMitFarbe && Application.m_bShowDeltaAttribut)
                    {
                        var H1 = clGridNet.Data[Spalten][Zeilen].Value - clGridNet.ValueZ[Spalten][Zeilen].Value;
                        var H2 = clGridNet.Data[Spalten][Zeilen + 1].Value - clGridNet.ValueZ[Spalten][Zeilen + 1].Value;
                        var H3 = clGridNet.Data[Spalten + 1][Zeilen].Value - clGridNet.ValueZ[Spalten + 1][Zeilen].Value;
                        var H4 = clGridNet.Data[Spalten + 1][Zeilen + 1].Value - clGridNet.ValueZ[Spalten + 1][Zeilen + 1].Value;
                        // Example: corner differences 2, 4, 6 and 8 give a mean of 5 for the scale
                        // lookup.
                        var nHoeheAnMitte = (H1 + H2 + H3 + H4) / 4;

                        nColorIndex = CL_aldenorVDRAW.SysColorToColorIndex(m_clVdDocument, clColorScales.GetColor(nHoeheAnMitte));
                    }

                    nStep++;
                    if (nShow != 0)
                        clPolyface.AddFaceItem(nPointI1, nPointI2, nPointI3, nPointI4, nColorIndex);

                }
                if (bMeterProgress)
                {
                    prozent = (nStep + nStepSum) * 100.0 / nStepSum / 2;
                    m_clVdDocument.MeterProgress.SetProgressBarPercent(prozent);
                }
            }
            // Pen colour, alpha and transparency apply to the whole polyface; sAlphaBlending is
            // non-zero here because zero returned earlier.
            clPolyface.PenColor.SystemColor = clStandardColor;
            clPolyface.PenColor.AlphaBlending = sAlphaBlending;
            clPolyface.TransparencyMethod = vdFigure.TransparencyMethodEnum.TransparentOrder;




            // Height colouring, the non-delta case, uses a gradient instead of per-face indices:
            // each colour-scale entry adds its value as an elevation and binds its colour to it.
            // Per-face delta colours and this gradient are never set together.
            if (bShowMitFarbe && !Application.m_bShowDeltaAttribut)
            {
                ElevatedGradientColors clGradient = new ElevatedGradientColors();
                for (int i = 0; i < clColorScales.Count; i++)
                {
                    clGradient.Elevations.Add(clColorScales[i].Value);
                    clGradient.SetAt(clColorScales[i].Value, clColorScales[i].Color.SysColor);
                }
                clPolyface.GradientColors = clGradient;
            }


            // Unlike the other polyface overloads, no XData tag is added before the entity joins
            // the layout.
            CL_aldenorVDRAW.AddToActiveLayoutEntities(m_clVdDocument, clPolyface);


            if (bMeterProgress)
                m_clVdDocument.MeterProgress.stop();

            m_clVdDocument.Redraw(true);

            // This handle is what a later call passes back as vdHdleGrid to replace the mesh.
            return clPolyface.Handle;
        }

        /// <summary>
        /// Einfügen des Meshs Gundrisszeichnung (Standardroutine) 
        /// </summary>
        /// <param name="clGridNet">Raster</param>
        /// <param name="clStandardColor">Sonstige Farbe</param>
        /// <param name="bShowMitFarbe">mit Farbe</param>
        /// <param name="clColorScales">Bedarfsweise Farbskalierung</param>
        /// <param name="strLayerRas"></param>
        public void DrawGridNet(GEO.aldenorGridNet3D clGridNet, double[,] vdData, Color clStandardColor, bool bShowMitFarbe, DGM.CL_melbeVik_ColorScale clColorScales, string strLayerRas)
        {
            // Vertices sit at the cell midpoints from MidPoint with Z taken from vdData[column,
            // row], the shape GetMidPointDataArray returns; faces therefore join neighbouring cell
            // centres, (Count_HY-1)*(Count_RX-1) of them.
            GEO.Point3D refPunkt = new GEO.Point3D();
            int nStep = 0;
            int nStepSum = 0;
            double prozent = 0;

            CL_aldenorVDRAW.AddNewLayer(strLayerRas, m_clVdDocument);

            m_clVdDocument.MeterProgress.start("", 100);
            m_clVdDocument.MeterProgress.SetProgressBarPercent(prozent);



            vdPolyface clPolyface = new vdPolyface();
            clPolyface.SetUnRegisterDocument(m_clVdDocument);
            clPolyface.setDocumentDefaults();
            clPolyface.Layer = m_clVdDocument.Layers.FindName(strLayerRas);


            /////1.Auflösung: Alle 3D-Eckpunkte für statisches Netz definieren

            nStep = -1;
            // nStep starts at -1 here, so the first half of the bar ends just short of 50 percent.
            nStepSum = clGridNet.Count_HY * clGridNet.Count_RX;

            for (int Zeilen = 0; Zeilen < clGridNet.Count_HY; Zeilen++)
            {
                for (int Spalten = 0; Spalten < clGridNet.Count_RX; Spalten++)
                {
                    clGridNet.MidPoint(refPunkt, Spalten, Zeilen, 0);

                    refPunkt.Z = vdData[Spalten, Zeilen];

                    if (clGridNet.ScaleZ != 1)
                    {
                        refPunkt.Z -= clGridNet.Point_BottomLeft.Z;
                        refPunkt.Z *= clGridNet.ScaleZ;
                        refPunkt.Z += clGridNet.Point_BottomLeft.Z;
                    }
                    refPunkt.Z += clGridNet.OffsetZ;

                    nStep++;
                    clPolyface.VertexList.Add(new gPoint(refPunkt.X, refPunkt.Y, refPunkt.Z));
                }
                prozent = nStep * 100.0 / nStepSum / 2;
                m_clVdDocument.MeterProgress.SetProgressBarPercent(prozent);
            }

            nStep = -1;
            nStepSum = clGridNet.Count_HY * clGridNet.Count_RX;

            /////2.Auflösung alle Flächen aufbauen
            for (int Zeilen = 0; Zeilen < clGridNet.Count_HY - 1; Zeilen++)
            {
                for (int Spalten = 0; Spalten < clGridNet.Count_RX - 1; Spalten++)
                {
                    // Same one-based numbering with Count_RX vertices per row as the stored-data
                    // overload.
                    int nPointI1 = Zeilen * clGridNet.Count_RX + Spalten + 1;
                    int nPointI2 = Zeilen * clGridNet.Count_RX + Spalten + 1 + 1;
                    int nPointI3 = (Zeilen + 1) * clGridNet.Count_RX + Spalten + 1 + 1;
                    int nPointI4 = (Zeilen + 1) * clGridNet.Count_RX + Spalten + 1;
                    // Every face gets index -1, so colour comes from the pen colour or the
                    // gradient set below.
                    int nColorIndex = -1;

                    nStep++;
                    clPolyface.AddFaceItem(nPointI1, nPointI2, nPointI3, nPointI4, nColorIndex);
                }
                prozent = (nStep + nStepSum) * 100.0 / nStepSum / 2;
                m_clVdDocument.MeterProgress.SetProgressBarPercent(prozent);
            }
            clPolyface.PenColor.SystemColor = clStandardColor;
            // Each colour-scale entry contributes its value as an elevation and its colour at that
            // elevation.
            if (bShowMitFarbe)
            {
                ElevatedGradientColors clGradient = new ElevatedGradientColors();
                for (int i = 0; i < clColorScales.Count; i++)
                {
                    clGradient.Elevations.Add(clColorScales[i].Value);
                    clGradient.SetAt(clColorScales[i].Value, clColorScales[i].Color.SysColor);
                }
                clPolyface.GradientColors = clGradient;

            }

            // Tags the polyface with the standard XData under DGM_XDKZ_RAS before it is added to
            // the layout.
            Add_XData_Standard(clPolyface, DGM_XDKZ_RAS);

            CL_aldenorVDRAW.AddToActiveLayoutEntities(m_clVdDocument, clPolyface);

            m_clVdDocument.MeterProgress.stop();

            m_clVdDocument.Redraw(true);
        }

        /// <summary>
        /// Shorthand with black as the standard pen colour.
        /// </summary>
        public void DrawGridNet(GEO.aldenorGridNet3D clGridNet, double[,] vdData, bool bShowMitFarbe, DGM.CL_melbeVik_ColorScale clColorScales, string strLayerRas)
        {
            DrawGridNet(clGridNet, vdData, Color.Black, bShowMitFarbe, clColorScales, strLayerRas);
        }


        /// <summary>
        /// Same mesh as the double[,] overload, but each height is vdData[column, row,
        /// nHorizont].Value, so nHorizont selects one slice of the three-dimensional data and must
        /// be a valid third index.
        /// </summary>
        public void DrawGridNet(GEO.aldenorGridNet3D clGridNet, GEO.aldenorGridNet_DataItem[,,] vdData, int nHorizont, Color clStandardColor, bool bShowMitFarbe, DGM.CL_melbeVik_ColorScale clColorScales, string strLayerRas)
        {
            GEO.Point3D refPunkt = new GEO.Point3D();
            int nStep = 0;
            int nStepSum = 0;
            double prozent = 0;

            CL_aldenorVDRAW.AddNewLayer(strLayerRas, m_clVdDocument);

            m_clVdDocument.MeterProgress.start("", 100);
            m_clVdDocument.MeterProgress.SetProgressBarPercent(prozent);



            vdPolyface clPolyface = new vdPolyface();
            clPolyface.SetUnRegisterDocument(m_clVdDocument);
            clPolyface.setDocumentDefaults();
            clPolyface.Layer = m_clVdDocument.Layers.FindName(strLayerRas);


            /////1.Auflösung: Alle 3D-Eckpunkte für statisches Netz definieren

            nStep = -1;
            nStepSum = clGridNet.Count_HY * clGridNet.Count_RX;

            for (int Zeilen = 0; Zeilen < clGridNet.Count_HY; Zeilen++)
            {
                for (int Spalten = 0; Spalten < clGridNet.Count_RX; Spalten++)
                {
                    clGridNet.MidPoint(refPunkt, Spalten, Zeilen, 0);

                    refPunkt.Z = vdData[Spalten, Zeilen, nHorizont].Value;

                    if (clGridNet.ScaleZ != 1)
                    {
                        refPunkt.Z -= clGridNet.Point_BottomLeft.Z;
                        refPunkt.Z *= clGridNet.ScaleZ;
                        refPunkt.Z += clGridNet.Point_BottomLeft.Z;
                    }
                    refPunkt.Z += clGridNet.OffsetZ;

                    nStep++;
                    clPolyface.VertexList.Add(new gPoint(refPunkt.X, refPunkt.Y, refPunkt.Z));
                }
                prozent = nStep * 100.0 / nStepSum / 2;
                m_clVdDocument.MeterProgress.SetProgressBarPercent(prozent);
            }

            nStep = -1;
            nStepSum = clGridNet.Count_HY * clGridNet.Count_RX;

            /////2.Auflösung alle Flächen aufbauen
            for (int Zeilen = 0; Zeilen < clGridNet.Count_HY - 1; Zeilen++)
            {
                for (int Spalten = 0; Spalten < clGridNet.Count_RX - 1; Spalten++)
                {
                    // Same one-based numbering with Count_RX vertices per row; every face gets
                    // index -1.
                    int nPointI1 = Zeilen * clGridNet.Count_RX + Spalten + 1;
                    int nPointI2 = Zeilen * clGridNet.Count_RX + Spalten + 1 + 1;
                    int nPointI3 = (Zeilen + 1) * clGridNet.Count_RX + Spalten + 1 + 1;
                    int nPointI4 = (Zeilen + 1) * clGridNet.Count_RX + Spalten + 1;
                    int nColorIndex = -1;

                    nStep++;
                    clPolyface.AddFaceItem(nPointI1, nPointI2, nPointI3, nPointI4, nColorIndex);
                }
                prozent = (nStep + nStepSum) * 100.0 / nStepSum / 2;
                m_clVdDocument.MeterProgress.SetProgressBarPercent(prozent);
            }
            clPolyface.PenColor.SystemColor = clStandardColor;

            // Gradient built the same way as in the double[,] overload, one elevation and colour
            // per scale entry.
            if (bShowMitFarbe)
            {
                ElevatedGradientColors clGradient = new ElevatedGradientColors();
                for (int i = 0; i < clColorScales.Count; i++)
                {
                    clGradient.Elevations.Add(clColorScales[i].Value);
                    clGradient.SetAt(clColorScales[i].Value, clColorScales[i].Color.SysColor);
                }
                clPolyface.GradientColors = clGradient;

            }

            Add_XData_Standard(clPolyface, DGM_XDKZ_RAS);

            CL_aldenorVDRAW.AddToActiveLayoutEntities(m_clVdDocument, clPolyface);

            m_clVdDocument.MeterProgress.stop();
            m_clVdDocument.Redraw(true);
        }

        /// <summary>
        /// Shorthand with black as the standard pen colour.
        /// </summary>
        public void DrawGridNet(GEO.aldenorGridNet3D clGridNet, GEO.aldenorGridNet_DataItem[,,] vdData, int nHorizont, bool bShowMitFarbe, DGM.CL_melbeVik_ColorScale clColorScales, string strLayerRas)
        {
            DrawGridNet(clGridNet, vdData, nHorizont, Color.Black, bShowMitFarbe, clColorScales, strLayerRas);
        }


        /// <summary>
        /// Forwards the three-dimensional grid to the general FillGridNet with bDrawOrderToBack
        /// false.
        /// </summary>
        public void FillGridNet(GEO.aldenorGridNet3D clGridNet, double[,] vdDataMidPoint, double dNiveau, DGM.CL_melbeVik_ColorScale clColorScales, int nSolidFillTransparency, bool bShowBoundary, string strLayerRas)
        {
            FillGridNet(clGridNet, vdDataMidPoint, dNiveau, clColorScales, nSolidFillTransparency, bShowBoundary, strLayerRas, false);
        }
    }
}
