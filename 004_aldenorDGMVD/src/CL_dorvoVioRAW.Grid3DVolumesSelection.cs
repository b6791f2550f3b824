/*
 * Adds drawing, cut-and-fill and point-capture work to a terrain-model class that draws into a
 * VectorDraw document. FillGridNet and DrawGridBorder turn a grid net into closed polylines: one
 * solid-filled cell per non-NaN value, or one blue outline around the whole grid. The
 * Massenberechnung family clips two models to an optional polygon, lets a dialog set the
 * parameters, clears old result layers, and then has the base class compute cut and fill volumes,
 * which are printed to the prompt and drawn as per-cell labels. The selection members keep every
 * chosen entity handle in exactly one of three sets (points, break lines, outer edge);
 * SaveSelectedEntities converts these sets into points and polygons and writes them to the point
 * database file.
 */
using aldenor.DGM_VD.Properties;
using aldenor.GEO;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdFigures;
using aldenor.VDRAW;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.vdPrimaries;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using System.IO;
using VectorDraw.Render;

namespace aldenor.DGM_VD
{
    /// <summary>
    /// Berechnung von Geländemodellen für VDRAW/VDMF als DR.NET-Anwendung
    /// </summary>
    public partial class CL_dorvoVioRAW : DGM.CL_melbeVik
    {
        #region private class global variables


        #endregion

        #region public/internal class properties


        #endregion

        #region public/internal class methods

        /// <summary>
        /// Erstellung Rastervektor
        /// </summary>
        /// <param name="clGridNet">GridNet</param>
        /// <param name="vdDataMidPoint">Flächenwerte</param>
        /// <param name="dNiveau">Niveau</param>
        /// <param name="clColorScales">Colorscale</param>
        /// <param name="nSolidFillTransparency">Solid Fill Transparency</param>
        /// <param name="bShowBoundary">Hatch Show Boundary</param>
        /// <param name="strLayerRas">Layer-Name</param>
        /// <param name="bDrawOrderToBack">Draworder to back</param>
        public void FillGridNet(GEO.aldenorGridNet3D clGridNet, double[,] vdDataMidPoint, double dNiveau,
                                 DGM.CL_melbeVik_ColorScale clColorScales, int nSolidFillTransparency, bool bShowBoundary, string strLayerRas, bool bDrawOrderToBack)
        {
            // The four corner points are created once and refilled by PunktKoordinaten for every
            // cell, so no point objects are allocated inside the loop.
            Point3D clPtUl = new Point3D(), clPtLl = new Point3D(), clPtLr = new Point3D(), clPtUr = new Point3D();
            int nAnz;
            double dPrzComplete = 0;
            System.Drawing.Color clColor = Color.White;

            // The layer is created only when a name is given; each polyline is still assigned the
            // result of FindName for strLayerRas further down.
            if (!string.IsNullOrEmpty(strLayerRas))
            {
                CL_aldenorVDRAW.AddNewLayer(strLayerRas, m_clVdDocument);
            }

            // The meter is started with a range of 100 because percentages are passed to it, not
            // cell counts.
            m_clVdDocument.MeterProgress.start(string.Empty, 100);
            m_clVdDocument.MeterProgress.SetProgressBarPercent(dPrzComplete);
            // Starts at -1, so the first drawn cell reports 0 percent and the counter lags one
            // cell behind the number of polylines drawn.
            int nfillcount = -1;
            // nAnz counts (HY+1)*(RX+1) grid nodes, while the loop fills at most HY*RX
            // cells, so the bar never reaches 100 percent. With a 10 by 10 grid, at most 100 of 121
            // is reached, about 82 percent.
            nAnz = (clGridNet.Count_HY + 1) * (clGridNet.Count_RX + 1);
            // Both loops visit every cell from 0 to Count-1. The data array is indexed [nRx, nHy] and
            // has to be at least that large.
            for (int nHy = 0; nHy < clGridNet.Count_HY; nHy++)
            {
                for (int nRx = 0; nRx < clGridNet.Count_RX; nRx++)
                {
                    // NaN marks a cell without a value: it gets no polyline and does not advance
                    // the progress counter.
                    if (double.IsNaN(vdDataMidPoint[nRx, nHy]))
                    {
                        continue;
                    }

                    // Corner order Ul (nRx,nHy), Ll (nRx,nHy+1), Lr (nRx+1,nHy+1), Ur (nRx+1,nHy)
                    // walks around the cell, so the closed polyline does not cross itself. Node
                    // indices reach Count_RX and Count_HY, one past the last cell index.
                    clGridNet.PunktKoordinaten(clPtUl, nRx, nHy, 0);
                    clGridNet.PunktKoordinaten(clPtLl, nRx, nHy + 1, 0);
                    clGridNet.PunktKoordinaten(clPtLr, nRx + 1, nHy + 1, 0);
                    clGridNet.PunktKoordinaten(clPtUr, nRx + 1, nHy, 0);

                    // A NaN level keeps the Z values that PunktKoordinaten delivered; any other
                    // value flattens all four corners onto that height.
                    if (!double.IsNaN(dNiveau))
                    {
                        clPtUl.Z = dNiveau;
                        clPtLl.Z = dNiveau;
                        clPtLr.Z = dNiveau;
                        clPtUr.Z = dNiveau;
                    }

                    // The cell value is mapped to a fill color through the color scale, so the
                    // same value always gets the same color.
                    clColor = clColorScales.GetColor(vdDataMidPoint[nRx, nHy]);

                    vdPolyline clDrPolyLine = new vdPolyline();

                    clDrPolyLine.SetUnRegisterDocument(m_clVdDocument);
                    clDrPolyLine.setDocumentDefaults();
                    // All four vertices take the Z of the upper-left corner, so each cell is drawn
                    // as a flat quad even when the corner heights differ.
                    clDrPolyLine.AppendVertex(new Vertex(clPtUl.X, clPtUl.Y, clPtUl.Z));
                    clDrPolyLine.AppendVertex(new Vertex(clPtLl.X, clPtLl.Y, clPtUl.Z));
                    clDrPolyLine.AppendVertex(new Vertex(clPtLr.X, clPtLr.Y, clPtUl.Z));
                    clDrPolyLine.AppendVertex(new Vertex(clPtUr.X, clPtUr.Y, clPtUl.Z));
                    clDrPolyLine.Flag = VdConstPlineFlag.PlFlagCLOSE;
                    clDrPolyLine.Layer = m_clVdDocument.Layers.FindName(strLayerRas);
                    clDrPolyLine.PenColor.FromSystemColor(clColor);
                    // The pen alpha is fixed at 100, while both fill colors take the caller's
                    // transparency. The int is cast to byte unchecked, so values above 255 wrap
                    // around: 300 becomes 44.
                    clDrPolyLine.PenColor.AlphaBlending = (byte) 100;
                    clDrPolyLine.HatchProperties = new vdHatchProperties();
                    clDrPolyLine.HatchProperties.FillMode = VdConstFill.VdFillModeSolid;
                    clDrPolyLine.HatchProperties.FillBkColor.FromSystemColor(clColor);
                    // FillBkColor and FillColor are given the same color and alpha, so the solid
                    // fill looks the same whichever of the two the renderer uses.
                    clDrPolyLine.HatchProperties.FillBkColor.AlphaBlending = (byte) nSolidFillTransparency;
                    clDrPolyLine.HatchProperties.FillColor.FromSystemColor(clColor);
                    clDrPolyLine.HatchProperties.FillColor.AlphaBlending = (byte) nSolidFillTransparency;
                    clDrPolyLine.HatchProperties.DrawBoundary = bShowBoundary;
                    CL_aldenorVDRAW.AddToActiveLayoutEntities(m_clVdDocument, clDrPolyLine);

                    // Moving each cell to the back as it is added keeps the grid behind entities
                    // that already exist.
                    if (bDrawOrderToBack)
                    {
                        // With a split layout the entity is reordered in the model's entity list,
                        // otherwise in the active layout's list.
                        if (m_clVdDocument.ActiveLayOut is vdLayoutSplit)
                        {
                            m_clVdDocument.Model.Entities.ChangeOrder(clDrPolyLine, true);

                        }
                        else
                        {
                            m_clVdDocument.ActiveLayOut.Entities.ChangeOrder(clDrPolyLine, true);

                        }
                    }
                    // Example: with 2 cells filled in a 10 by 10 grid, nfillcount is 1 and the bar
                    // shows 1*100/121, about 0.83 percent.
                    nfillcount++;
                    dPrzComplete = (nfillcount * 100.0) / nAnz;
                    m_clVdDocument.MeterProgress.SetProgressBarPercent(dPrzComplete);
                }
            }
            // The document is redrawn once after all cells have been added, not once per cell.
            m_clVdDocument.MeterProgress.stop();
            m_clVdDocument.Redraw(true);
        }


        /// <summary>
        /// Zeichnet den Grid Border
        /// </summary>
        /// <param name="clGridNet">GridNet</param>
        public void DrawGridBorder(GEO.aldenorGridNet3D clGridNet)
        {
            // The border always goes on the LayerRas layer, which is created first so that
            // FindName below can find it.
            CL_aldenorVDRAW.AddNewLayer(LayerRas, m_clVdDocument);


            Point3D clPtUl = new Point3D(), clPtLl = new Point3D(), clPtLr = new Point3D(), clPtUr = new Point3D();
            // The corners are the outer grid nodes from (0,0) to (Count_RX,Count_HY), so the
            // outline encloses every cell that FillGridNet can draw.
            clGridNet.PunktKoordinaten(clPtUl, 0, 0, 0);
            clGridNet.PunktKoordinaten(clPtLl, clGridNet.Count_RX, 0, 0);
            clGridNet.PunktKoordinaten(clPtLr, clGridNet.Count_RX, clGridNet.Count_HY, 0);
            clGridNet.PunktKoordinaten(clPtUr, 0, clGridNet.Count_HY, 0);

            vdPolyline clDrPolyLine = new vdPolyline();

            clDrPolyLine.SetUnRegisterDocument(m_clVdDocument);
            clDrPolyLine.setDocumentDefaults();
            // As in FillGridNet, every vertex uses the first corner's Z, so the border lies flat
            // at that height.
            clDrPolyLine.AppendVertex(new Vertex(clPtUl.X, clPtUl.Y, clPtUl.Z));
            clDrPolyLine.AppendVertex(new Vertex(clPtLl.X, clPtLl.Y, clPtUl.Z));
            clDrPolyLine.AppendVertex(new Vertex(clPtLr.X, clPtLr.Y, clPtUl.Z));
            clDrPolyLine.AppendVertex(new Vertex(clPtUr.X, clPtUr.Y, clPtUl.Z));
            clDrPolyLine.Layer = m_clVdDocument.Layers.FindName(LayerRas);
            clDrPolyLine.PenColor.SystemColor = Color.Blue;
            clDrPolyLine.Flag = VdConstPlineFlag.PlFlagCLOSE;
            CL_aldenorVDRAW.AddToActiveLayoutEntities(m_clVdDocument, clDrPolyLine);
            m_clVdDocument.Redraw(true);
        }

        /// <summary>
        /// Auswertung von Differenzvolumina und Grundflächen; wenn das Differenzraster aktiv ist; dann wird das Raster gefüllt;
        /// Die Ergebnisse der Massenauswertung werden in 3D-Profilen (Schraffuren) visualisiert
        /// </summary>
        /// <param name="clDgm2">Geländemodell 2</param>
        /// <param name="clParamMassen">Parameter der Massen-Auswertung</param>
        /// <param name="csLayer1">Schraffur-Layer</param>
        /// <param name="csLayer2">Layer der 3D-Profile</param>
        /// <param name="dSummeAuftrag">Auftrag gesamt</param>
        /// <param name="dSummeAbtrag">Abtrag gesamt</param>
        /// <param name="dGrundflaecheAuftrag">Grundfläche Auftrag</param>
        /// <param name="dGrundflaecheAbtrag">Grundfläche Abtrag</param>
        /// <returns>true --> ok</returns>
        public bool Massenberechnung(CL_dorvoVioRAW clDgm2, DGM.CL_melbeVik_Parameter_Massen clParamMassen,
                                     string csLayer1, string csLayer2, out double dSummeAuftrag, out double dSummeAbtrag,
                                     out double dGrundflaecheAuftrag, out double dGrundflaecheAbtrag)
        {
            // The base class fills clAufAbtrag with per-cell fill and cut values; the grid summing
            // and labelling below read from it.
            DGM.CL_melbeVik_AufAbtragRaster clAufAbtrag = null;
            double dStepX, dStepY, dGridAngle;
            Point3D ptP1, ptP0;


            // When the base balance fails, no prompt is written and nothing is drawn; the out
            // values are whatever Massenbilanz left in them.
            if (!base.Massenbilanz(clDgm2, clParamMassen, ref clAufAbtrag, out dSummeAuftrag, out dSummeAbtrag,
                                   out dGrundflaecheAuftrag, out dGrundflaecheAbtrag)) return false;

            // Each resource string is prefixed with a line break and filled with fill and cut
            // totals; the second message also receives the sum of both base areas as its third
            // argument.
            m_clVdDocument.Prompt(string.Format("\r\n" + dorvoVioRes.IDS_DGM_32282, dSummeAuftrag,  dSummeAbtrag));
            m_clVdDocument.Prompt(null);

            m_clVdDocument.Prompt(string.Format("\r\n" + dorvoVioRes.IDS_DGM_32284, dGrundflaecheAuftrag, dGrundflaecheAbtrag,  dGrundflaecheAuftrag + dGrundflaecheAbtrag));
            m_clVdDocument.Prompt(null);

            // With a raster the totals are recomputed as per-cell sums of the grid, and these sums
            // overwrite the totals from Massenbilanz that the caller receives.
            if (clParamMassen.m_bMitRaster)
            {
                // Both totals are reset to zero first, because otherwise the base totals would be
                // counted twice.
                dSummeAuftrag = 0;
                dSummeAbtrag = 0;
                // Cells are visited with indices 0 to Count-1 on both axes, as in FillGridNet.
                for (int nHy = 0; nHy < clParamMassen.m_clGridNet.Count_HY; nHy++)
                {
                    for (int nRx = 0; nRx < clParamMassen.m_clGridNet.Count_RX; nRx++)
                    {
                        dSummeAuftrag += clAufAbtrag.Auftrag(nRx, nHy);
                        dSummeAbtrag += clAufAbtrag.Abtrag(nRx, nHy);
                    }
                }
                m_clVdDocument.Prompt(string.Format("\r\n" + dorvoVioRes.IDS_DGM_32283, dSummeAuftrag, dSummeAbtrag));
                m_clVdDocument.Prompt(null);
            }

            // The second model's DG3 data is drawn on the fill layer. When the parameters do not
            // ask for a DG3 file, the file is deleted again after drawing.
            if (clParamMassen.m_bDrawAufAbtrag)
            {
                clDgm2.DrawDg3(csLayer1);

                if (!clParamMassen.m_bCreateDG3)
                {
                    if (File.Exists(clDgm2.FileName_Dg3)) File.Delete(clDgm2.FileName_Dg3);
                }
            }
            // Labels are drawn only when both the raster and its drawing are enabled, because
            // clAufAbtrag holds per-cell values only for a raster run.
            if (clParamMassen.m_bMitRaster && clParamMassen.m_bDrawRaster)
            {
                DrawFlatGridNet(clParamMassen.m_clGridNet, DGM_XDKZ_MAS_GRID, DGM_XDKZ_MAS_TXT, clParamMassen.m_dTextHoehe, csLayer2);
                // The text angle follows the grid's X axis, from node (0,0) to node (1,0).
                // Example: if node (1,0) lies 10 right and 10 up of node (0,0), Atan2(10,10) gives
                // π/4, so the labels are rotated by 45 degrees.
                ptP0 = clParamMassen.m_clGridNet.PunktKoordinaten(0, 0);
                ptP1 = clParamMassen.m_clGridNet.PunktKoordinaten(1, 0);
                dGridAngle = Math.Atan2(ptP1.Y - ptP0.Y, ptP1.X - ptP0.X);

                double dVal1, dVal2;

                var clPositiveColor = Color.Green;
                var clNegativeColor = Color.Red;

                // In render mode with fill/cut drawing switched on, darker greens and reds are
                // used for the labels.
                if(m_clVdDocument.RenderMode == vdRender.Mode.Render && clParamMassen.m_bDrawAufAbtrag)
                {
                    clPositiveColor = Color.DarkGreen;
                    clNegativeColor = Color.DarkRed;
                }

                for (int nHy = 0; nHy < clParamMassen.m_clGridNet.Count_HY; nHy++)
                {
                    for (int nRx = 0; nRx < clParamMassen.m_clGridNet.Count_RX; nRx++)
                    {
                        // Create a the text postion
                        ptP0 = clParamMassen.m_clGridNet.PunktKoordinaten(nRx, nHy + 1);
                        // ptP0 is node (nRx,nHy+1) and ptP1 is node (nRx,nHy), the two ends of the
                        // cell's left edge. The fill label is anchored at one end and the cut
                        // label at the other.
                        ptP1 = clParamMassen.m_clGridNet.PunktKoordinaten(nRx, nHy);
                        // The node difference divided by the step gives a unit direction for an
                        // evenly spaced grid, scaled by half the text height. Example: an
                        // axis-aligned grid with Step_HY 10 and text height 0.5 gives dStepX 0 and
                        // dStepY 1*0.25 = 0.25, so ptP0 moves 0.25 toward ptP1 and ptP1 moves 0.25
                        // toward ptP0.
                        dStepX = ((ptP0.X - ptP1.X) / clParamMassen.m_clGridNet.Step_RX) * clParamMassen.m_dTextHoehe / 2;
                        dStepY = ((ptP0.Y - ptP1.Y) / clParamMassen.m_clGridNet.Step_HY) * clParamMassen.m_dTextHoehe / 2;
                        ptP0.X -= dStepX;
                        ptP0.Y -= dStepY;
                        ptP1.X += dStepX;
                        ptP1.Y += dStepY;

                        // Values are rounded to three decimals before the zero test, so a cell
                        // with 0.0004 fill gets no label.
                        dVal1 = Math.Round(clAufAbtrag.Auftrag(nRx, nHy), 3);
                        dVal2 = Math.Round(clAufAbtrag.Abtrag(nRx, nHy), 3);

                        // The fill text is attached bottom-right at ptP0 and the cut text top-left
                        // at ptP1, so the two labels sit at opposite ends of the edge. The
                        // invariant culture always uses a decimal point.
                        if (dVal1 != 0)
                        {
                            string csText = string.Format(CultureInfo.InvariantCulture, " {0:F3}", dVal1);

                            CL_aldenorVDRAW.CreateMText(m_clVdDocument, ptP0, csText,
                                                     aldenorVDraw_MTEXT_POS.AttachBottomRight, clParamMassen.m_dTextHoehe, 
                                                     dGridAngle, string.Empty, csLayer2, clPositiveColor,
                                                     new CL_aldenorXData(m_csApplicationName, BaseName, DGM_XDKZ_MAS_TXT));
                        }

                        // Cut labels use the negative color and carry the same XData marker as
                        // fill labels, so DropOnLayer can remove both by that marker.
                        if (dVal2 != 0)
                        {
                            string csText = string.Format(CultureInfo.InvariantCulture, " {0:F3}", dVal2);

                            CL_aldenorVDRAW.CreateMText(m_clVdDocument, ptP1, csText,
                                                     aldenorVDraw_MTEXT_POS.AttachTopLeft, clParamMassen.m_dTextHoehe,
                                                     dGridAngle, string.Empty, csLayer2, clNegativeColor,
                                                     new CL_aldenorXData(m_csApplicationName, BaseName, DGM_XDKZ_MAS_TXT));
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Builds two layer names by chaining CreateLayerName: the mass prefix, then "1_" or "2_",
        /// then this model's BaseName, "_" and the second model's BaseName. The first name is for
        /// fill and cut drawing, the second for texts and grid. The "0" defaults are always
        /// overwritten.
        /// </summary>
        public void CreateLayerNamen_Massenberechnung(CL_dorvoVioRAW clDgm2, out string csNewLayer1,
            out string csNewLayer2)
        {
            string csLayername = string.Empty;
            csNewLayer1 = "0";
            csNewLayer2 = "0";
            // Each CreateLayerName result becomes the base for the next call, so the order of the
            // parts decides the final name.
            csLayername = CL_aldenorVDRAW.CreateLayerName(Application.PraefixLayerMAS, "1_");
            csNewLayer1 = CL_aldenorVDRAW.CreateLayerName(csLayername, BaseName);
            csLayername = CL_aldenorVDRAW.CreateLayerName(csNewLayer1, "_");
            csNewLayer1 = CL_aldenorVDRAW.CreateLayerName(csLayername, clDgm2.BaseName);

            // The second name follows the same steps as the first with "2_" in place of "1_", so
            // the two names differ only in that part.
            csLayername = CL_aldenorVDRAW.CreateLayerName(Application.PraefixLayerMAS, "2_");
            csNewLayer2 = CL_aldenorVDRAW.CreateLayerName(csLayername, BaseName);
            csLayername = CL_aldenorVDRAW.CreateLayerName(csNewLayer2, "_");
            csNewLayer2 = CL_aldenorVDRAW.CreateLayerName(csLayername, clDgm2.BaseName);
        }

        /// <summary>
        /// Vorbereitung der Massenberechnung
        /// </summary>
        /// <param name="clDgm2">Geländemodell 2</param>
        /// <param name="clPoly">Poylgon (Abgrenzung des gewünschten Geländemodell-Bereichs)</param>
        /// <param name="clParamMassen">Parameter der Massen-Auswertung</param>
        /// <param name="bDefaultGrid">>true --> Gridnetz auf Basis der Polygon-Abgrenzung</param>
        /// <returns>
        /// - DGM_RESULT.DGM_OK
        /// - DGM_RESULT.DGM_EMPTY_POLY  (keine überlappende Fläche gefunden)
        /// </returns>
        public DGM.DGM_Result Prepare_Massenberechnung(CL_dorvoVioRAW clDgm2, PolyLine3D clPoly, 
            DGM.CL_melbeVik_Parameter_Massen clParamMassen, bool bDefaultGrid)
        {
            // A null polygon skips clipping, and both models are used in full.
            if (clPoly is not null)
            {
                // The result of clipping this model is ignored; only the second model's result
                // decides whether the polygon covers anything.
                this.DelTriangsOutOfPolygon(clPoly);
                // Returns DGM_PolyValue_concerns_Nothing when clipping the second model returns
                // false. This model has already been clipped at that point and stays clipped.
                if (!clDgm2.DelTriangsOutOfPolygon(clPoly))
                    return DGM.DGM_Result.DGM_PolyValue_concerns_Nothing; //polygon leer     
            }

            // The default grid is derived from both models after clipping, so it fits the clipped
            // area.
            if (bDefaultGrid)
            {
                clParamMassen.DefineDefaultGrid(this, clDgm2); //GridNetz auf Basis des Polygon-Abgrenzung
            }

            return DGM.DGM_Result.DGM_RESULT_OK;
        }

        /// <summary>
        /// Vorbereitung der Massenberechnung
        /// </summary>
        /// <param name="clDgm2">Geländemodell 2</param>
        /// <param name="clPoly">Poylgon (Abgrenzung des gewünschten Geländemodell-Bereichs)</param>
        /// <param name="clParamMassen">Parameter der Massen-Auswertung</param>
        /// <returns>
        /// - DGM_RESULT.DGM_OK
        /// - DGM_RESULT.DGM_EMPTY_POLY  (keine überlappende Fläche gefunden)
        /// </returns>
        public DGM.DGM_Result Prepare_Massenberechnung(CL_dorvoVioRAW clDgm2, PolyLine3D clPoly, 
            DGM.CL_melbeVik_Parameter_Massen clParamMassen)
        {
            return this.Prepare_Massenberechnung(clDgm2, clPoly, clParamMassen, true);    
        }

        /// <summary>
        /// Stores the dialog's result when the dialog closes. This ends the waiting loop in
        /// Action_Massenberechnung, which polls m_DlgDefineMassenDialogResult.
        /// </summary>
        internal void DlgDefineMassen_Closed(object sender, EventArgs e)
        {
            this.m_DlgDefineMassenDialogResult = this.m_DlgDefineMassen.DialogResult;
        }

        /// <summary>
        /// Ausführung der Massenberechnung
        /// </summary>
        /// <param name="clDgm2">Geländemodell 2</param>
        /// <param name="clParamMassen">Parameter der Massen-Auswertung</param>
        /// <param name="bDefaultGrid">>true --> Gridnetz auf Basis der Polygon-Abgrenzung</param>
        /// <returns>
        /// - DGM_RESULT.DGM_OK
        /// - DGM_RESULT.DGM_ABORT
        /// - DGM_RESULT.DGM_NEW_ERROR
        /// </returns>
        public DGM.DGM_Result Action_Massenberechnung(CL_dorvoVioRAW clDgm2, ref DGM.CL_melbeVik_Parameter_Massen clParamMassen, bool bDefaultGrid)
        {
            // The layers stay "0" unless drawing or the raster is requested, and these names are
            // what Massenberechnung receives.
            string csLayerAA, csLayerAT;
            double dSummeAuftrag, dSummeAbtrag, dGrundflaecheAuftrag, dGrundflaecheAbtrag;
            csLayerAA = "0";
            csLayerAT = "0";

            // The default grid is set before the dialog opens, so the dialog starts with the grid
            // built from both models.
            if (bDefaultGrid)
            {
                clParamMassen.DefineDefaultGrid(this, clDgm2); //GridNetz auf Basis des Polygon-Abgrenzung
            }

            //parameterdialog
            m_DlgDefineMassen = new Frm_melbeVik_Massenberechnung(this, clParamMassen);
            // The dialog is shown modeless; the Closed handler and the flag reset to None must be
            // set up before Show, or the loop below could not see the result.
            m_DlgDefineMassen.Closed += this.DlgDefineMassen_Closed;
            this.m_DlgDefineMassenDialogResult = DialogResult.None;
            this.m_DlgDefineMassen.Show();
            // verhindert, dass die GeländeModelldaten mehrfach geöffnet werden
            while (this.m_DlgDefineMassenDialogResult == DialogResult.None)
            {
                // DoEvents keeps the dialog responsive while this method waits. Exceptions from
                // the message pump are swallowed so that the wait goes on.
                try
                {
                    System.Windows.Forms.Application.DoEvents();
                }
                catch
                {
                }
            }
            // The finally block drops the dialog reference on abort and on OK alike, so a later
            // call always creates a new dialog.
            try
            {
                if (this.m_DlgDefineMassenDialogResult != DialogResult.OK)
                {
                    return DGM.DGM_Result.DGM_ABORT;
                }

                // Through the ref parameter, the caller's parameter object is replaced by the one
                // edited in the dialog.
                clParamMassen = this.m_DlgDefineMassen.DefinedParameter;
            }
            finally
            {
                this.m_DlgDefineMassen = null;
            }

            // Old result layers are checked only when something will be drawn on them.
            if (clParamMassen.m_bDrawAufAbtrag || clParamMassen.m_bMitRaster)
            {
                this.CreateLayerNamen_Massenberechnung(clDgm2, out csLayerAA, out csLayerAT);

                bool bL1Ex = CL_aldenorVDRAW.LayerExist(csLayerAA, m_clVdDocument);
                bool bL2Ex = CL_aldenorVDRAW.LayerExist(csLayerAT, m_clVdDocument);

                // One delete dialog covers both layers. Cancel aborts the whole calculation before
                // anything is computed.
                if (bL1Ex | bL2Ex)
                {
                    string csLayername1 = (bL1Ex ? csLayerAT : csLayerAA);

                    // Nix means keep the existing items; any other choice is passed to DropOnLayer
                    // for each layer that exists.
                    DGM.eDgmDelLayerItems eAlleLoeschen = DGM.eDgmDelLayerItems.Both;
                    Frm_melbeVik_DelLayer clDgDelLayerDlg = new Frm_melbeVik_DelLayer(csLayername1);
                    if (clDgDelLayerDlg.ShowDialog() != DialogResult.OK)
                    {
                        return DGM.DGM_Result.DGM_ABORT;
                    }

                    eAlleLoeschen = clDgDelLayerDlg.DelLayerItems;

                    // The fill layer is cleared of items with the DGM_XDKZ_MAS_FL marker and the
                    // text layer of items with DGM_XDKZ_MAS_TXT, so each layer loses only its own
                    // kind of result.
                    if (eAlleLoeschen != DGM.eDgmDelLayerItems.Nix)
                    {
                        if (bL1Ex)
                        {
                            DropOnLayer(csLayerAA, DGM_XDKZ_MAS_FL, eAlleLoeschen);
                        }

                        if (bL2Ex)
                        {
                            DropOnLayer(csLayerAT, DGM_XDKZ_MAS_TXT, eAlleLoeschen);
                        }
                    }
                }
            } // if (Par.bDrawAufAbtrag)

            // und nun die Massenberechnung
            clParamMassen.m_bCreateREB22 = true; //immer !!!!
            // A failed mass calculation maps to DGM_New_Error; dialog aborts have already returned
            // DGM_ABORT above.
            if (!this.Massenberechnung(clDgm2, clParamMassen, csLayerAA, csLayerAT, out dSummeAuftrag, out dSummeAbtrag,
                                       out dGrundflaecheAuftrag, out dGrundflaecheAbtrag))
                return DGM.DGM_Result.DGM_New_Error;
            return DGM.DGM_Result.DGM_RESULT_OK;
        }

        /// <summary>
        /// Ausführung der Massenberechnung
        /// </summary>
        /// <param name="clDgm2">Geländemodell 2</param>
        /// <param name="clParamMassen">Parameter der Massen-Auswertung</param>
        /// <returns>
        /// - DGM_RESULT.DGM_OK
        /// - DGM_RESULT.DGM_ABORT
        /// - DGM_RESULT.DGM_NEW_ERROR
        /// </returns>
        public DGM.DGM_Result Action_Massenberechnung(CL_dorvoVioRAW clDgm2, ref DGM.CL_melbeVik_Parameter_Massen clParamMassen)
        {
            // Same as the overload with a flag, but always starts from a default grid built from
            // both models.
            return this.Action_Massenberechnung(clDgm2, ref clParamMassen, true);
        }

        /// <summary>
        /// Vorbereitung + Ausführung der Massenberechnung
        /// </summary>
        /// <param name="clDgm2">Geländemodell 2</param>
        /// <param name="clParamMassen">Parameter der Massen-Auswertung</param>
        /// <returns>
        /// - DGM_RESULT.DGM_OK
        /// - DGM_RESULT.DGM_ABORT
        /// - DGM_RESULT.DGM_NEW_ERROR
        /// </returns>
        public DGM.DGM_Result Action_Massenberechnung(CL_dorvoVioRAW clDgm2, PolyLine3D clPoly, 
            ref DGM.CL_melbeVik_Parameter_Massen clParamMassen, bool bDefaultGrid)
        {
            DGM.DGM_Result eResult;

            // Clipping and grid definition run first; any result other than OK, such as an empty
            // polygon, is returned without opening the dialog.
            eResult = Prepare_Massenberechnung(clDgm2, clPoly, clParamMassen, bDefaultGrid);
            if (eResult != DGM.DGM_Result.DGM_RESULT_OK) return eResult;
            // bDefaultGrid is passed on, so with true the default grid is defined again after
            // clipping, before the dialog opens.
            return this.Action_Massenberechnung(clDgm2, ref clParamMassen, bDefaultGrid);
        }

        /// <summary>
        /// Vorbereitung + Ausführung der Massenberechnung
        /// </summary>
        /// <param name="clDgm2">Geländemodell 2</param>
        /// <param name="clParamMassen">Parameter der Massen-Auswertung</param>
        /// <returns>
        /// - DGM_RESULT.DGM_OK
        /// - DGM_RESULT.DGM_ABORT
        /// - DGM_RESULT.DGM_NEW_ERROR
        /// </returns>
        public DGM.DGM_Result Action_Massenberechnung(CL_dorvoVioRAW clDgm2, PolyLine3D clPoly, ref DGM.CL_melbeVik_Parameter_Massen clParamMassen)
        {
            // Shortcut that always uses the default grid after clipping to clPoly.
            return this.Action_Massenberechnung(clDgm2, clPoly, ref clParamMassen, true);
        }

        /// <summary>
        /// Ausführung der Massenberechnung (mit Cutfill-Ergebnisfeldern)
        /// </summary>
        /// <param name="clDgm2">Geländemodell 2</param>
        /// <param name="clParamMassen">Parameter der Massen-Auswertung</param>
        /// <returns>
        /// - DGM_RESULT.DGM_OK
        /// - DGM_RESULT.DGM_ABORT
        /// - DGM_RESULT.DGM_NEW_ERROR
        /// </returns>
        public DGM.DGM_Result Action_MassenberechnungEX(CL_dorvoVioRAW clDgm2, DGM.CL_melbeVik_Parameter_Massen clParamMassen, 
            out double dAuftrag, out double dAbtrag, out double dGrundflaecheAuftrag, out double dGrundflaecheAbtrag)
        {
            // Runs the calculation directly with the given parameters: no dialog, no check for
            // existing layers and no forced m_bCreateREB22.
            string csLayerAA, csLayerAT;
            // The outs are zeroed before the call, but Massenberechnung always assigns them, so
            // the caller receives its values even on failure.
            dAuftrag = 0;
            dAbtrag = 0;
            dGrundflaecheAuftrag = 0;
            dGrundflaecheAbtrag = 0;            

            // und nun die Massenberechnung
            this.CreateLayerNamen_Massenberechnung(clDgm2, out csLayerAA, out csLayerAT);
            // Layer names are always built here, whatever the drawing flags, so results go to the
            // mass layers and not to layer "0".
            if (!this.Massenberechnung(clDgm2, clParamMassen, csLayerAA, csLayerAT, out dAuftrag, out dAbtrag,
                                       out dGrundflaecheAuftrag, out dGrundflaecheAbtrag))
                return DGM.DGM_Result.DGM_New_Error;
            return DGM.DGM_Result.DGM_RESULT_OK;
        }

        /// <summary>
        /// Erzeugt Höhenlinien der Massenbilanz; wird auf Nachfrage wiederholt
        /// </summary>
        public void Action_ContourLinesMassenBilanz()
        {
            // The dialog object is created once and reused on every pass, so settings made in one
            // pass are shown again in the next.
            Frm_melbeVik_Isolinien clDlgIsolinien = new Frm_melbeVik_Isolinien(this, E_melbeVik_DlgColor.ShowBoth);
            DialogResult eResult = DialogResult.OK;
            do
            {
                // Leaving the settings dialog with anything but OK ends the loop without drawing.
                if (clDlgIsolinien.ShowDialog() != DialogResult.OK) break;

                // Cancel in the layer-delete step ends the loop; other answers go on to draw
                // contour lines.
                eResult = Dlg_DelIsoLayer();
                if (eResult == DialogResult.Cancel) break;

                CreateContourLines();
                // Yes repeats the dialog and drawing; No ends the loop after the lines of this
                // pass are drawn.
                eResult = MessageBox.Show(dorvoVioRes.IDS_DGM_32460, dorvoVioRes.FrmHeader_Query, MessageBoxButtons.YesNo);
            } while (eResult == DialogResult.Yes);
        }

        /// <summary>
        /// Berechnet Durchdringungslinie
        /// </summary>
        /// <param name="clDgm2">Geländemodell 2</param>
        public  void Action_Durchdringungslinien(CL_dorvoVioRAW clDgm2)
        {
            // The base method leaves its result in ContourLines; nothing is drawn or asked when it
            // finds no line.
            base.Durchdringungslinien(clDgm2);
            if (base.ContourLines.Count > 0)
            {
                // Layer name is the DLINE prefix, this model's BaseName, "_" and the second
                // model's BaseName, so each pair of models gets its own layer.
                string csLayername = CL_aldenorVDRAW.CreateLayerName(Application.PraefixLayerDLINE, BaseName);
                csLayername = CL_aldenorVDRAW.CreateLayerName(CL_aldenorVDRAW.CreateLayerName(csLayername, "_"), clDgm2.BaseName);
                DGM.eDgmDelLayerItems eAlleLoeschen = DGM.eDgmDelLayerItems.Both;
                // Only after OK are old items with the DGM_XDKZ_RAS marker removed (unless Nix is
                // chosen) and the new lines drawn in red.
                if (Dlg_CheckLayerExist(csLayername, out eAlleLoeschen) == DialogResult.OK)
                {
                    if (eAlleLoeschen != DGM.eDgmDelLayerItems.Nix) DropOnLayer(csLayername, DGM_XDKZ_RAS, eAlleLoeschen);

                    DrawContourLines(csLayername, Color.Red);
                }
            }
        }
        #endregion


        #region add symbols, points and polygons to database 

        /// <summary>
        /// Schreibt Nachricht zu den gewählten DGM-Entities in den Commandbereich
        /// </summary>
        void WriteMessageOfSelectedItems()
        {
            // The first number is the total over all three sets, followed by break-line and edge
            // counts. The point count is not passed on its own.
            string csMessage = "\r\n" + string.Format(dorvoVioRes.IDS_DGM_32324, this.m_SS_Rand.Count + this.m_SS_Bruch.Count + this.m_SS_Sonst.Count, 
                                                                               this.m_SS_Bruch.Count, this.m_SS_Rand.Count);

            this.m_clVdDocument.Prompt(csMessage);
            this.m_clVdDocument.Prompt(null);

        }

        /// <summary>
        /// Fügt die vdObject (kann Punkt, Symbol, Bruch-, Randlinie sein) dem passenden EntitiesSet hinzu
        /// und highlighted die vdObject im VDRAW-Window
        /// </summary>
        /// <param name="vdNewHandle">vdObject (vdHandle)</param>
        /// <param name="eSelType">Typ des EntitiesSets dem das vdObject gehört</param>
        /// <param name="bDoMsg">Nachricht mit Anzahl der selektierten EntitiesSets im Commandbereich ausgeben</param>
        void AddEntityToSelection(vdHandle vdNewHandle, CL_dorvoVioRAW.SelectionType eSelType, bool bDoMsg)
        {
            // A handle is kept in at most one of the three sets: each case first removes it from
            // the other two, then adds it to its own set.
            switch (eSelType)
            {
                // The handle is highlighted only when it is newly added. A handle already in the
                // target set changes nothing, and a handle moved from another set keeps its
                // earlier highlight.
                case SelectionType.SEL_SONST:
                    if (m_SS_Bruch.Contains(vdNewHandle)) m_SS_Bruch.Remove(vdNewHandle);
                    if (m_SS_Rand.Contains(vdNewHandle)) m_SS_Rand.Remove(vdNewHandle);

                    if (!m_SS_Sonst.Contains(vdNewHandle))
                    {
                        m_SS_Sonst.Add(vdNewHandle);
                        CL_aldenorVDRAW.HighLightEntity(this.m_clVdDocument, vdNewHandle, true);
                    }
                    break;

                case SelectionType.SEL_RAND:
                    if (m_SS_Bruch.Contains(vdNewHandle)) m_SS_Bruch.Remove(vdNewHandle);
                    if (m_SS_Sonst.Contains(vdNewHandle)) m_SS_Sonst.Remove(vdNewHandle);

                    if (!m_SS_Rand.Contains(vdNewHandle))
                    {
                        m_SS_Rand.Add(vdNewHandle);
                        CL_aldenorVDRAW.HighLightEntity(this.m_clVdDocument, vdNewHandle, true);
                    }
                    break;

                case SelectionType.SEL_BRUCH:
                    if (m_SS_Rand.Contains(vdNewHandle)) m_SS_Rand.Remove(vdNewHandle);
                    if (m_SS_Sonst.Contains(vdNewHandle)) m_SS_Sonst.Remove(vdNewHandle);

                    if (!m_SS_Bruch.Contains(vdNewHandle))
                    {
                        m_SS_Bruch.Add(vdNewHandle);
                        CL_aldenorVDRAW.HighLightEntity(this.m_clVdDocument, vdNewHandle, true);
                    }
                    break;           
            }

            // Callers adding many entities can pass false and print the counts once at the end.
            if (bDoMsg)
            {
                WriteMessageOfSelectedItems();
            }
        }

        /// <summary>
        /// Prüft ob die Eingenschaften des Punktsymbols zutreffen.
        /// </summary>
        /// <param name="vdObjHandle">Entity ID of the selectedObject</param>
        /// <param name="clPoint">The point with the attributes</param>
        /// <returns>boolean with the true/false</returns>
        internal bool GetSymbolsKoordPktNr(vdHandle vdObjHandle, out GEO.aldenorPointAttr clPoint)
        {         
            // clPoint is always a new object, even on a false return, so callers never get null
            // back.
            clPoint = new GEO.aldenorPointAttr();
            // A null handle returns false before the document is searched.
            if (vdObjHandle == null) return false;
            try
            {
                // If the handle does not resolve to a vdInsert, the cast or the member access
                // below throws. The catch turns this into a false result.
                vdInsert Insert = (vdInsert)this.m_clVdDocument.FindFromHandle(vdObjHandle, typeof(vdInsert));
                clPoint.m_clPoint.Set(Insert.InsertionPoint.x, Insert.InsertionPoint.y, Insert.InsertionPoint.z);

                //this doesn't have support for non-attdef attributes.
                if (Insert.Attributes.Count > 0)
                {
                    // Only the first attribute is read as the point number. Without attributes the
                    // number keeps whatever value the new aldenorPointAttr started with.
                    clPoint.m_csPunktnr = Insert.Attributes[0].ValueString; //get the attribute (number of point)
                }

                // true means the insertion point was read; a point number is not required for it.
                return true;
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Selektiert alle Punkte, Sybole und Polylines in der m_SS_Sonst
        /// </summary>
        void AddSelectedPunkte()
        {
            // The two passes over m_SS_Sonst depend on order. Numbered symbols are entered first,
            // so when PunktExistiert is called for an unnumbered symbol, point or vertex in the
            // second pass, those points are already in the list.
            GEO.aldenorPointAttr clPointAttr = null;
            GEO.Point3D clPoint = null;
            int nInsIndex = -1;

            //get only symbols with valid Point number attribute
            foreach(vdHandle vdObjHandle in this.m_SS_Sonst)
            {
                // Only block references can carry a point number, so the first pass ignores points
                // and polylines.
                if (CL_aldenorVDRAW.IsBlockRefObject(this.m_clVdDocument, vdObjHandle))
                {
                    // Symbols whose insertion point cannot be read are skipped in both passes.
                    if (GetSymbolsKoordPktNr(vdObjHandle, out clPointAttr))
                    {
                        nInsIndex = -1;
                        if (clPointAttr.m_csPunktnr != null)
                        {
                            //symbols with valid name
                            if (!this.Punkte.PunktExistiert(clPointAttr.m_clPoint, 0, out nInsIndex))
                            {
                                this.Punkte.AddNewPunkt(clPointAttr.m_clPoint, clPointAttr.m_csPunktnr, out nInsIndex);
                            }
                        }
                    }
                }
            }

            //get symbols without valid Point number attribute
            foreach (vdHandle vdObjHandle in this.m_SS_Sonst)
            {
                // The second pass takes the remaining items: unnumbered symbols, plain points and
                // the vertices of 3D lines.
                if (CL_aldenorVDRAW.IsBlockRefObject(this.m_clVdDocument, vdObjHandle))
                {
                    if (GetSymbolsKoordPktNr(vdObjHandle, out clPointAttr))
                    {
                        nInsIndex = -1;
                        if (clPointAttr.m_csPunktnr == null)
                        {
                            // symbols without valid name
                            if (!this.Punkte.PunktExistiert(clPointAttr.m_clPoint, 0, out nInsIndex))
                            {
                                this.Punkte.AddNewPunkt(clPointAttr.m_clPoint, clPointAttr.m_csPunktnr, out nInsIndex);
                            }
                        }
                    }
                }
                else if (CL_aldenorVDRAW.IsVDrawPoint(this.m_clVdDocument, vdObjHandle))
                {
                    // Plain points have no number, so null is passed as the point name.
                    if (CL_aldenorVDRAW.GetVDrawPointPosition(this.m_clVdDocument, vdObjHandle, out clPoint))
                    {
                        nInsIndex = -1;
                        // Point Entity
                        if (!this.Punkte.PunktExistiert(clPoint, 0, out nInsIndex))
                        {
                            this.Punkte.AddNewPunkt(clPoint, null, out nInsIndex);
                        }
                    }
                }
                else if (CL_aldenorVDRAW.Is3DLineObject(this.m_clVdDocument, vdObjHandle))
                {
                    //PolyLine
                    nInsIndex = -1;
                    // Every vertex of a 3D line is added as its own unnamed point unless
                    // PunktExistiert already finds it; the vertices are not kept as a line here.
                    GEO.PolyLine3D clPolyLine = CL_aldenorVDRAW.GetPolyVekFromEntity(this.m_clVdDocument, vdObjHandle, false);

                    // nInsIndex is overwritten by each call and read nowhere in this method.
                    for(int vertIndex = 0; vertIndex < clPolyLine.Count; vertIndex++)
                    {
                        if (!this.Punkte.PunktExistiert(clPolyLine[vertIndex], 0, out nInsIndex))
                        {
                            this.Punkte.AddNewPunkt(clPolyLine[vertIndex], null, out nInsIndex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Selektiert die Polygonflächen in m_SS_Bruch und m_SS_Rand
        /// und fügt sie der Datenbank hinzu
        /// </summary>
        void AddSelectedPolygone()
        {
            // Every 3D line in the break set becomes a break polygon tied to this.Punkte; other
            // entity types in the set are ignored.
            foreach (vdHandle vdObjHandle in this.m_SS_Bruch)
            {
                if (CL_aldenorVDRAW.Is3DLineObject(this.m_clVdDocument, vdObjHandle))
                {
                    //get the verticies and their points
                    GEO.PolyLine3D clPolyLine = CL_aldenorVDRAW.GetPolyVekFromEntity(this.m_clVdDocument, vdObjHandle, false);
                    // CheckClosed lets the line decide on its own whether it is closed, unlike the
                    // outer edge below, which is forced closed.
                    clPolyLine.CheckClosed();

                    DGM.CL_melbeVik_POLYGON clBpolygon = new DGM.CL_melbeVik_POLYGON(clPolyLine,
                                                                                  DGM.E_melbeVik_Poly.Break, this.Punkte, 0);
                    // MitBruchkanten is set after each addition, so it stays false only when no
                    // break set entry is a 3D line.
                    this.Bruchkanten.Add(clBpolygon);
                    this.MitBruchkanten = (this.Bruchkanten.Count > 0);

                }
            }

            //Aussenrand, there must be only one
            if (this.m_SS_Rand.Count > 0)
            {
                // Only the first handle of the edge set is used, and it replaces any earlier Rand.
                vdHandle vdObjHandle = this.m_SS_Rand[0];
                if (CL_aldenorVDRAW.Is3DLineObject(this.m_clVdDocument, vdObjHandle))
                {
                    //get the verticies and their points
                    PolyLine3D clPolyLine = CL_aldenorVDRAW.GetPolyVekFromEntity(this.m_clVdDocument, vdObjHandle, false);
                    // The outer edge is always treated as closed, whether or not its first and
                    // last vertices meet.
                    clPolyLine.Closed = true;

                    DGM.CL_melbeVik_POLYGON clBpolygon = new DGM.CL_melbeVik_POLYGON(clPolyLine,
                                                                             DGM.E_melbeVik_Poly.Edge, this.Punkte, 0);
                    // MitAussenrand follows the vertex count of the new polygon, so an edge
                    // without vertices switches the flag off.
                    this.Rand = clBpolygon;
                    this.MitAussenrand = (this.Rand.Count > 0);
                }
            }
        }

        /// <summary>
        /// Speichert m_SS_Sonst, m_SS_Bruch und m_SS_Rand in der DG3-Datenbank
        /// </summary>
        /// <param name="csFileName"></param>
        void SaveSelectedEntities(string csFileName)
        {
            //remove all previous stored symbols and polygons
            this.RemoveFiles(csFileName, 1044);

            // Points must be added before polygons, because the polygons are built against
            // this.Punkte.
            if(m_SS_Sonst.Count > 0)
            {
                AddSelectedPunkte();
            }

            // Polygons are built if either the break set or the edge set has entries.
            if(m_SS_Bruch.Count > 0 || m_SS_Rand.Count > 0)
            {
                AddSelectedPolygone();
            }

            // The file name must be set before SaveKooBrkRnd, which writes to the point database
            // file.
            this.FileName_Pkt = csFileName; //file name of database     
            this.SaveKooBrkRnd();           //write
        }

        /// <summary>
        /// Öffnet FileDialog zum Speichern der an die GE geliefert Kartierungsdaten
        /// </summary>
        void SaveSelectedEntities()
        {
            //Dateinamen ermitteln
            if (!this.QueryKooDateinameForOutput(dorvoVioRes.IDS_DGM_30954, this.Application.DefaultDataPath)) return;

            // SetDefaultPath uses the file name that QueryKooDateinameForOutput has just stored in
            // FileName_Pkt.
            this.Application.SetDefaultPath(this.FileName_Pkt);
            SaveSelectedEntities(this.FileName_Pkt);
        }
        #endregion

        #region static methods

        /// <summary>
        /// Returns the text before the first semicolon: "ABC;Description" gives "ABC", a string
        /// without a semicolon is returned whole, and ";x" gives an empty string.
        /// </summary>
        public static string KeyWord(string csKeywordString)
        {
            // Null and empty input both give an empty string instead of an exception.
            if (string.IsNullOrEmpty(csKeywordString)) return string.Empty;
            // Split always returns at least one element, so index 0 exists for any non-empty
            // input.
            return csKeywordString.Split(';')[0];
        }

        #endregion
    }
}
