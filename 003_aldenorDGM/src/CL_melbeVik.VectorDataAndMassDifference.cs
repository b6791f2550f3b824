/*
 * Loads points, breaklines and boundaries into the terrain model and compares two triangulated
 * surfaces. Loading runs in a fixed order: points, the identical-point check, the edges, then
 * duplicate removal, with the consistency check as a separate step. Durchdringungslinien tests
 * every triangle of this model against every triangle of a second model and collects the segments
 * where they meet. The Massendifferenz overloads work on one pair of triangles at a time. Each
 * clips the pair, fans the overlap into triangles and adds their fill or cut volume and their plan
 * and surface areas. Optionally they also spread the volumes onto a raster and record per-point
 * heights in a third model.
 */
using aldenor.DGM.Properties;
using aldenor.GEO;
using aldenor.TG;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace aldenor.DGM
{
    public partial class CL_melbeVik
    {
        /// <summary>
        /// Parameterless entry point; what the true argument selects is defined by the overload it
        /// forwards to.
        /// </summary>
        public bool PrepareData()
        {
            return PrepareData(true);
        }

        /// <summary>
        /// Each step returns false at its first failure, and the work of earlier steps stays in the
        /// model. Boundary polygons are loaded before breaklines when both flags are set. Duplicate
        /// removal runs last, after all edges are loaded.
        /// </summary>
        public bool LoadDataVektor(List<aldenorPointAttr> liPunkte, List<string> liBrk, List<string> liRnd)
        {
            if (!PunktVektorLaden(liPunkte)) return false;

            // Logging is optional; nothing is written while no error file is open, and the message
            // receives the number of loaded points.
            if (m_ErrorDatei != null) m_ErrorDatei.WriteLine(melbeVikRes.IDS_DGMLIB_34001, m_clPunkte.Count);

            // Identical points are searched within the application's catch radius, and the count
            // found ends up in m_lAnzPktIdent, which decides below whether duplicates are deleted.
            bool bRes = CheckIdentPkt(m_clApp.m_dPktFangRadius);
            if (!bRes) return bRes;
            if (m_ErrorDatei != null) m_ErrorDatei.WriteLine(melbeVikRes.IDS_DGMLIB_34002, m_clPunkte.m_lAnzPktIdent);

            // Bruchkanten laden
            if (m_bMit_Bruchkanten || m_bMit_Aussenrand)
            {
                if (m_bMit_Aussenrand)
                {
                    bRes = LadeRandPolygoneVektor(liRnd, true);
                    if (!bRes) return bRes;
                }
                if (m_bMit_Bruchkanten)
                {
                    bRes = LadeBruchkantenVektor(liBrk, true);
                    if (!bRes) return bRes;
                }
            }


            // Duplicate removal is skipped entirely when the identical-point check counted none.
            if (m_clPunkte.m_lAnzPktIdent > 0)
            {
                bRes = m_clPunkte.DelDoppeltePunkte();
                if (!bRes) return bRes;
            }
            return true;
        }

        /// <summary>
        /// Returns true without any work unless the data check flag is set and at least one of
        /// breaklines, outer boundary or inner boundary is enabled.
        /// </summary>
        public bool PrepareDataVektor()
        {
            // Datenkonsistenz prüfen/herstellen
            if (m_bMit_Datencheck)
            {
                if (m_bMit_Bruchkanten || m_bMit_Aussenrand || m_bMit_Innenrand) if (!DatenKonsistenz()) return false;
            }

            return true;
        }


        /// <summary>
        /// Ladevorgang für 3D Implementierung
        /// </summary>
        public bool LoadAndPrepareDataVektor(List<Point3D> liPunkte, List<PolyLine3D> liBruchkanten, PolyLine3D clDgmRand, out string csErrorMessage)
        {
            // Initialize runs before anything is loaded; the plugin overload below loads without
            // calling it.
            Initialize();

            csErrorMessage = string.Empty;

            // Punkte laden
            if (liPunkte != null && !PunktVektorLaden(liPunkte))
            {
                // Only a non-null point list can fail here; a null list is skipped and loading
                // continues with the polylines.
                csErrorMessage = "Error loading points";
                return false;
            }

            // Polylinien laden.

            if (liBruchkanten != null)
            {
                // Breaklines are loaded one at a time, and the first failure stops the loop. The
                // message carries the zero-based index, so a failure on the third breakline
                // reports "no. 2". Here breaklines come before the boundary, the reverse of
                // LoadDataVektor.
                for (int i = 0; i < liBruchkanten.Count; i++)
                {
                    if (!PolygonLaden(liBruchkanten[i]))
                    {
                        csErrorMessage = string.Format("Error loading breakline no. {0}", i);
                        return false;
                    }
                }
            }

            // A null boundary is not an error; the model is then prepared without one.
            if (clDgmRand != null)
            {
                if (!RandpolygonLaden(clDgmRand))
                {
                    csErrorMessage = "Error loading boundary line";
                    return false;
                }
            }

            // Daten prüfen
            if (!PrepareDataVektor())
            {
                // Reached only when PrepareDataVektor ran its consistency check and that check
                // failed.
                csErrorMessage = "Error checking data";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Ladevorgang für DGM-Plugin
        /// </summary>
        public bool LoadAndPrepareDataVektor(List<aldenorPointAttr> liPunkte, List<string> liBrk, List<string> liRnd)
        {
            // Punktliste laden
            if (!LoadDataVektor(liPunkte, liBrk, liRnd))
            {
                // Unlike the 3D overload, this path reports failure only through the return value
                // and has no message text.
                return false;
            }

            // Daten prüfen
            if (!PrepareDataVektor())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Acts only on DG3 models with attributes. For each point marked Beruecksichtigen it
        /// replaces Z with Attribut minus Z and rebuilds the Z range from those points alone.
        /// Example: attribute 105.2 and Z 100.0 give Z 5.2. Points not marked keep their Z and do
        /// not affect the range. If no point is marked, the minimum stays at double.MaxValue and
        /// the maximum at double.MinValue.
        /// </summary>
        public void SetDeltaHoehe_DG3()
        {
            if (!IsDG3 || !MitAttributen) return;
            CL_melbeVik_Punkt clPunkt = null;
            // The range is reset before the loop so it reflects only the new Z values, not the
            // heights held before the call.
            m_clPunkte.m_dZ_min = double.MaxValue;
            m_clPunkte.m_dZ_max = double.MinValue;
            for (int i = 0; i < m_clPunkte.Count; i++)
            {
                clPunkt = m_clPunkte[i];
                if (clPunkt.Beruecksichtigen)
                {
                    clPunkt.Koordinaten.Z = clPunkt.m_dAttribut - clPunkt.Koordinaten.Z;
                    if (m_clPunkte.m_dZ_min > clPunkt.Koordinaten.Z) m_clPunkte.m_dZ_min = clPunkt.Koordinaten.Z;
                    if (m_clPunkte.m_dZ_max < clPunkt.Koordinaten.Z) m_clPunkte.m_dZ_max = clPunkt.Koordinaten.Z;
                }
            }
        }

        public void ResetDeltaHoehe_DG3()
        {
            // Applying Attribut minus Z a second time restores the original Z: 105.2 − 5.2 =
            // 100.0. This holds only while the attributes and the set of marked points are
            // unchanged since the previous call.
            SetDeltaHoehe_DG3();
        }

        /// <summary>
        /// Compares every triangle of this model with every triangle of clDgm2, so the work grows
        /// with the product of both triangle counts. For each overlapping pair, the points found on
        /// the cut region become one segment in m_clContourLines. The global georoundoff tolerance
        /// is set to 1E-13 for the run and put back on each return path. A user break returns false
        /// and leaves the segments collected so far in the list.
        /// </summary>
        public bool Durchdringungslinien(CL_melbeVik clDgm2)
        {
            // georoundoff is static and shared with other code, so its old value is saved here to
            // be restored before returning.
            double old_dBoundingBox = CLgtcTG.georoundoff;
            CLgtcTG.georoundoff = 1E-13;
            int PtInd1, PtInd2, PtInd3;
            CL_melbeVik_VolTriang T1 = new CL_melbeVik_VolTriang();
            CL_melbeVik_VolTriang T2 = new CL_melbeVik_VolTriang();
            CL_melbeVik_VolFlaeche D = new CL_melbeVik_VolFlaeche();

            // Cleared first so that segments from an earlier call are not mixed with this run.
            m_clContourLines.Clear();

            for (int i1 = 0; i1 < m_clDreieck.Count; i1++)
            {
                if (CheckUserBreak())
                {
                    CLgtcTG.georoundoff = old_dBoundingBox;
                    return false;
                }
                CL_melbeVik_TRIANG clDreieck = m_clDreieck[i1];

                PtInd1 = clDreieck.m_lIndPkt1;
                PtInd2 = clDreieck.m_lIndPkt2;
                PtInd3 = clDreieck.m_lIndPkt3;
                // T1 is built once per outer triangle and reused for every triangle of the second
                // model.
                T1.Set(m_clPunkte[PtInd1].m_dKoord, m_clPunkte[PtInd2].m_dKoord, m_clPunkte[PtInd3].m_dKoord);

                for (int i2 = 0; i2 < clDgm2.m_clDreieck.Count; i2++)
                {
                    CL_melbeVik_TRIANG clDreieck2 = clDgm2.m_clDreieck[i2];

                    PtInd1 = clDreieck2.m_lIndPkt1;
                    PtInd2 = clDreieck2.m_lIndPkt2;
                    PtInd3 = clDreieck2.m_lIndPkt3;
                    T2.Set(clDgm2.m_clPunkte[PtInd1].m_dKoord, clDgm2.m_clPunkte[PtInd2].m_dKoord, clDgm2.m_clPunkte[PtInd3].m_dKoord);

                    // The empty branch skips pairs whose bounding boxes are apart or only touch,
                    // for example T1.m_dXmax = 10 and T2.m_dXmin = 10. Only pairs whose boxes
                    // truly overlap reach Cut2Triangs.
                    if (T1.m_dXmin >= T2.m_dXmax ||
                        T1.m_dXmax <= T2.m_dXmin ||
                        T1.m_dYmin >= T2.m_dYmax ||
                        T1.m_dYmax <= T2.m_dYmin)
                    {
                    }
                    else
                    {
                        D.Cut2Triangs(T1, T2);
                        if (D.m_nAnzPkt != 0)
                        {
                            if (D.FindPktDLine(out PtInd1, out PtInd2))
                            {
                                // The endpoint heights are taken from m_dZD1L, the height list
                                // Cut2Triangs fills alongside the points, and not from the Z the
                                // points already carry.
                                D.m_Pkt[PtInd1].Z = D.m_dZD1L[PtInd1];
                                D.m_Pkt[PtInd2].Z = D.m_dZD1L[PtInd2];
                                // Rounding to 6 decimals makes endpoints computed from different
                                // triangle pairs identical whenever they agree to that precision.
                                D.m_Pkt[PtInd1].Round(6);
                                D.m_Pkt[PtInd2].Round(6);
                                // Any exception from Add ends the whole run with false after the
                                // tolerance is restored. The list keeps the segments added before
                                // the failure.
                                try
                                {
                                    m_clContourLines.Add(D.m_Pkt[PtInd1], D.m_Pkt[PtInd2]);
                                }
                                catch
                                {
                                    CLgtcTG.georoundoff = old_dBoundingBox;
                                    return false;
                                }
                            }
                        }
                    }
                }
            }
            // The segments are sorted once at the end, and only when at least one was found.
            if (m_clContourLines.Count > 0) m_clContourLines.Sort();
            CLgtcTG.georoundoff = old_dBoundingBox;
            return true;
        }

        /// <summary>
        /// Spreads the height difference between Dreieck1 and Dreieck2 onto raster cells. Each cell
        /// inside Dreieck1's bounding box is split into two triangles, and their corners get
        /// heights interpolated on Dreieck2. Each half is clipped against Dreieck1 and the overlap
        /// is fanned into triangles. Each fan triangle's volume goes to cell (i1, i2), as Auftrag
        /// when positive and otherwise as Abtrag.
        /// </summary>
        internal void RasterMassendifferenz(CL_melbeVik_VolTriang Dreieck1, CL_melbeVik_VolTriang Dreieck2, aldenorGridNet clGridNet, CL_melbeVik_AufAbtragRaster clAufAbtragRaster, double dZReferenz)
        {
            int i1, i2;
            int iJMin, iJMax, iIMin, iIMax;
            double xMin, yMin, xMax, yMax;
            CL_melbeVik_VolFlaeche clOverlapRegion = new CL_melbeVik_VolFlaeche();

            CL_melbeVik_VolTriang clRasterDreieck = new CL_melbeVik_VolTriang();
            CL_melbeVik_VolTriang clOverlapDreieck = new CL_melbeVik_VolTriang();
            double[] ZArray1 = new double[3];
            double[] ZArray2 = new double[3];
            Point3D[] PtArray = new Point3D[3];
            double[] IntHeight = new double[3];

            Point3D ptBase = new Point3D();
            Point3D pt3 = new Point3D();

            // Coordinates are made relative to the grid's bottom-left corner, so dividing by the
            // step size gives a cell index directly.
            clGridNet.GkToRaster(ptBase, clGridNet.Point_BottomLeft);
            clGridNet.GkToRaster(pt3, Dreieck1.m_Koordinaten[0]);
            xMin = pt3.X - ptBase.X;
            yMin = pt3.Y - ptBase.Y;
            xMax = xMin; yMax = yMin;
            for (int i = 1; i < 3; i++)
            {
                clGridNet.GkToRaster(pt3, Dreieck1.m_Koordinaten[i]);
                xMin = Math.Min(pt3.X - ptBase.X, xMin);
                yMin = Math.Min(pt3.Y - ptBase.Y, yMin);
                xMax = Math.Max(pt3.X - ptBase.X, xMax);
                yMax = Math.Max(pt3.Y - ptBase.Y, yMax);
            }
            // Example: xMin 12.5, xMax 23 and Step_RX 5 give iJMin 2 and iJMax 4. Since 4 × 5 <
            // 23, iJMax becomes 5, so the loop covers columns 2 to 4. The upper index is exclusive
            // and capped at Count_RX, because cell i1 also reads grid point i1 + 1.
            iJMin = (int)(xMin / clGridNet.Step_RX);
            iIMin = (int)(yMin / clGridNet.Step_HY);
            iJMax = (int)(xMax / clGridNet.Step_RX);
            iIMax = (int)(yMax / clGridNet.Step_HY);
            // Parts of the triangle left of or below the grid origin are clamped away, so they
            // never reach a cell.
            if (iJMin < 0) iJMin = 0;
            if (iIMin < 0) iIMin = 0;
            if (iJMax * clGridNet.Step_RX < xMax) iJMax++;
            if (iJMax > clGridNet.Count_RX) iJMax = clGridNet.Count_RX;
            if (iIMax * clGridNet.Step_HY < yMax) iIMax++;
            if (iIMax > clGridNet.Count_HY) iIMax = clGridNet.Count_HY;

            for (i2 = iIMin; i2 < iIMax; i2++)
            {
                for (i1 = iJMin; i1 < iJMax; i1++)
                {
                    // The two halves share the diagonal from (i1+1, i2) to (i1, i2+1). ih 0 is the
                    // half with corner (i1, i2), and ih 1 is the half with corner (i1+1, i2+1).
                    for (int ih = 0; ih < 2; ih++)
                    {
                        if (ih == 0)
                        {
                            PtArray[0] = clGridNet.PunktKoordinaten(i1, i2);
                            PtArray[1] = clGridNet.PunktKoordinaten(i1 + 1, i2);
                            PtArray[2] = clGridNet.PunktKoordinaten(i1, i2 + 1);
                        }
                        else
                        {
                            PtArray[0] = clGridNet.PunktKoordinaten(i1, i2 + 1);
                            PtArray[1] = clGridNet.PunktKoordinaten(i1 + 1, i2 + 1);
                            PtArray[2] = clGridNet.PunktKoordinaten(i1 + 1, i2);
                        }
                        // A failed interpolation leaves the ih loop. The other half of this cell
                        // is then not processed, and work continues with the next cell.
                        if (!Dreieck2.Interpoliere(PtArray, 3, IntHeight)) break;
                        PtArray[0].Z = IntHeight[0];
                        PtArray[1].Z = IntHeight[1];
                        PtArray[2].Z = IntHeight[2];
                        clRasterDreieck.Set(PtArray[0], PtArray[1], PtArray[2]);
                        // Same bounding-box test as above, including the touching-only case. A
                        // rejected half moves straight on to the next half or cell.
                        if (Dreieck1.m_dXmin >= clRasterDreieck.m_dXmax ||
                            Dreieck1.m_dXmax <= clRasterDreieck.m_dXmin ||
                            Dreieck1.m_dYmin >= clRasterDreieck.m_dYmax ||
                            Dreieck1.m_dYmax <= clRasterDreieck.m_dYmin) continue;
                        clOverlapRegion.Cut2Triangs(Dreieck1, clRasterDreieck);
                        if (clOverlapRegion.m_nAnzPkt == 0) continue;
                        // The overlap polygon is fanned around its vertex 0, so n points give n −
                        // 2 triangles; a pentagon gives (0,1,2), (0,2,3) and (0,3,4). Only X and Y
                        // are copied, while the two surface heights travel in ZArray1 and ZArray2.
                        // With fewer than three points the inner loop does not run.
                        clOverlapDreieck.m_Koordinaten[0].X = clOverlapRegion.m_Pkt[0].X;
                        clOverlapDreieck.m_Koordinaten[0].Y = clOverlapRegion.m_Pkt[0].Y;
                        ZArray1[0] = clOverlapRegion.m_dZD1L[0];
                        ZArray2[0] = clOverlapRegion.m_dZD2H[0];
                        for (int i3 = 1; i3 < clOverlapRegion.m_nAnzPkt - 1; i3++)
                        {
                            clOverlapDreieck.m_Koordinaten[1].X = clOverlapRegion.m_Pkt[i3].X;
                            clOverlapDreieck.m_Koordinaten[1].Y = clOverlapRegion.m_Pkt[i3].Y;
                            clOverlapDreieck.m_Koordinaten[2].X = clOverlapRegion.m_Pkt[i3 + 1].X;
                            clOverlapDreieck.m_Koordinaten[2].Y = clOverlapRegion.m_Pkt[i3 + 1].Y;
                            ZArray1[1] = clOverlapRegion.m_dZD1L[i3];
                            ZArray1[2] = clOverlapRegion.m_dZD1L[i3 + 1];
                            ZArray2[1] = clOverlapRegion.m_dZD2H[i3];
                            ZArray2[2] = clOverlapRegion.m_dZD2H[i3 + 1];

                            // The sign of the result picks the bucket: positive goes to Auftrag,
                            // and zero or negative goes to Abtrag.
                            double dMKoteDreieck = clOverlapDreieck.DeltaVolumen(ZArray1, ZArray2, dZReferenz, out double dGrundflDreieck);

                            if (dMKoteDreieck > 0.0)
                            {
                                clAufAbtragRaster.AddAuftrag(i1, i2, dMKoteDreieck, dGrundflDreieck);
                            }
                            else
                            {
                                // The negative value is negated, so AddAbtrag always receives a
                                // non-negative amount.
                                clAufAbtragRaster.AddAbtrag(i1, i2, -dMKoteDreieck, dGrundflDreieck);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Convenience overload that runs the full version and discards the plan and surface area
        /// totals.
        /// </summary>
        internal void Massendifferenz(CL_melbeVik clDgm2,
                                      CL_melbeVik_VolTriang clDreieck1,
                                      CL_melbeVik_VolTriang clDreieck2,
                                      bool bMitRaster,
                                      aldenorGridNet clGridNet,
                                      CL_melbeVik_AufAbtragRaster clAufAbtragRaster,
                                      out double dAuftrag,
                                      out double dAbtrag,
                                      CL_melbeVik clDgm3)
        {
            double dGrundflaecheAuftrag = 0.0D;
            double dGrundflaecheAbtrag = 0.0D;
            double dOberflaecheAuftrag1 = 0.0D;
            double dOberflaecheAbtrag1 = 0.0D;
            double dOberflaecheAuftrag2 = 0.0D;
            double dOberflaecheAbtrag2 = 0.0D;
            Massendifferenz(clDgm2,
                            clDreieck1,
                            clDreieck2,
                            bMitRaster,
                            clGridNet,
                            clAufAbtragRaster,
                            out dAuftrag,
                            out dAbtrag,
                            out dGrundflaecheAuftrag,
                            out dGrundflaecheAbtrag,
                            out dOberflaecheAuftrag1,
                            out dOberflaecheAbtrag1,
                            out dOberflaecheAuftrag2,
                            out dOberflaecheAbtrag2,
                            clDgm3);
        }

        /// <summary>
        /// Handles one triangle of this model against one of clDgm2. All outputs are set to zero at
        /// the start, so a caller summing over many pairs must do its own accumulation. Pairs whose
        /// bounding boxes do not overlap, or whose clipped overlap is empty, return with all zeros.
        /// The first overlap area is processed when at least one remains after TestDurchdringung; a
        /// second area in m_Fl2 is processed the same way when the count is exactly two.
        /// </summary>
        internal void Massendifferenz(CL_melbeVik clDgm2,
                                      CL_melbeVik_VolTriang clDreieck1,
                                      CL_melbeVik_VolTriang clDreieck2,
                                      bool bMitRaster,
                                      aldenorGridNet clGridNet,
                                      CL_melbeVik_AufAbtragRaster clAufAbtragRaster,
                                      out double dAuftrag,
                                      out double dAbtrag,
                                      out double dGrundflaecheAuftrag,
                                      out double dGrundflaecheAbtrag,
                                      out double dOberflaecheAuftrag1,
                                      out double dOberflaecheAbtrag1,
                                      out double dOberflaecheAuftrag2,
                                      out double dOberflaecheAbtrag2,
                                      CL_melbeVik clDgm3)
        {
            CL_melbeVik_Vol2Triang OverlapRegion = new CL_melbeVik_Vol2Triang();
            CL_melbeVik_VolTriang t1 = new CL_melbeVik_VolTriang();
            CL_melbeVik_VolTriang t2 = new CL_melbeVik_VolTriang();
            CL_melbeVik_VolTriang clRasterDreieck = new CL_melbeVik_VolTriang();
            double[] ZArray1 = new double[3];
            double[] ZArray2 = new double[3];

            // Marked as having attributes because every vertex added to clDgm3 below stores the
            // second surface height in Attribut.
            if (clDgm3 != null) clDgm3.MitAttributen = true;

            dAuftrag = 0.0D;
            dAbtrag = 0.0D;
            dGrundflaecheAuftrag = 0.0D;
            dGrundflaecheAbtrag = 0.0D;
            dOberflaecheAuftrag1 = 0.0D;
            dOberflaecheAbtrag1 = 0.0D;
            dOberflaecheAuftrag2 = 0.0D;
            dOberflaecheAbtrag2 = 0.0D;

            if (clDreieck1.m_dXmin >= clDreieck2.m_dXmax ||
                clDreieck1.m_dXmax <= clDreieck2.m_dXmin ||
                clDreieck1.m_dYmin >= clDreieck2.m_dYmax ||
                clDreieck1.m_dYmax <= clDreieck2.m_dYmin) return;
            // Reference height is the larger Z_max of the two models, rounded to whole units, plus
            // 10. For example, a maximum of 123.4 gives 133.
            double dZReferenz = System.Math.Round(System.Math.Max(Z_max, clDgm2.Z_max), 0) + 10.0D;
            OverlapRegion.m_nAnzFlaechen = 0;
            OverlapRegion.m_Fl2.m_nAnzPkt = 0;
            OverlapRegion.m_Fl1.Cut2Triangs(clDreieck1, clDreieck2);
            if (OverlapRegion.m_Fl1.m_nAnzPkt == 0) return;
            OverlapRegion.m_nAnzFlaechen = 1;
            OverlapRegion.TestDurchdringung();
            if (OverlapRegion.m_nAnzFlaechen >= 1)
            {
                t2.m_Koordinaten[0].X = OverlapRegion.m_Fl1.m_Pkt[0].X;
                t2.m_Koordinaten[0].Y = OverlapRegion.m_Fl1.m_Pkt[0].Y;
                ZArray1[0] = OverlapRegion.m_Fl1.m_dZD1L[0];
                ZArray2[0] = OverlapRegion.m_Fl1.m_dZD2H[0];
                for (int i = 1; i < OverlapRegion.m_Fl1.m_nAnzPkt - 1; i++)
                {
                    t2.m_Koordinaten[1].X = OverlapRegion.m_Fl1.m_Pkt[i].X;
                    t2.m_Koordinaten[1].Y = OverlapRegion.m_Fl1.m_Pkt[i].Y;
                    t2.m_Koordinaten[2].X = OverlapRegion.m_Fl1.m_Pkt[i + 1].X;
                    t2.m_Koordinaten[2].Y = OverlapRegion.m_Fl1.m_Pkt[i + 1].Y;
                    ZArray1[1] = OverlapRegion.m_Fl1.m_dZD1L[i];
                    ZArray1[2] = OverlapRegion.m_Fl1.m_dZD1L[i + 1];
                    ZArray2[1] = OverlapRegion.m_Fl1.m_dZD2H[i];
                    ZArray2[2] = OverlapRegion.m_Fl1.m_dZD2H[i + 1];

                    // The plan area from DeltaVolumen is overwritten by the two Flaechen calls
                    // that follow, so the summed plan area is the one from the second call.
                    double dMKoteDreieck = t2.DeltaVolumen(ZArray1, ZArray2, dZReferenz, out double dGrundflDreieck);

                    // t2 is given the first surface's heights to get its surface area, then the
                    // second surface's heights, reusing the same X and Y.
                    t2.m_Koordinaten[0].Z = OverlapRegion.m_Fl1.m_dZD1L[0];
                    t2.m_Koordinaten[1].Z = OverlapRegion.m_Fl1.m_dZD1L[i];
                    t2.m_Koordinaten[2].Z = OverlapRegion.m_Fl1.m_dZD1L[i + 1];
                    CL_melbeVik_TRIANG.Flaechen(t2.m_Koordinaten[0], t2.m_Koordinaten[1], t2.m_Koordinaten[2], out dGrundflDreieck, out double dOberflaecheA1);
                    t2.m_Koordinaten[0].Z = OverlapRegion.m_Fl1.m_dZD2H[0];
                    t2.m_Koordinaten[1].Z = OverlapRegion.m_Fl1.m_dZD2H[i];
                    t2.m_Koordinaten[2].Z = OverlapRegion.m_Fl1.m_dZD2H[i + 1];
                    CL_melbeVik_TRIANG.Flaechen(t2.m_Koordinaten[0], t2.m_Koordinaten[1], t2.m_Koordinaten[2], out dGrundflDreieck, out double dOberflaecheA2);

                    // A zero volume falls into the cut branch, which adds 0 to dAbtrag but still
                    // adds its areas to the cut totals.
                    if (dMKoteDreieck > 0.0)
                    {
                        dAuftrag += dMKoteDreieck;
                        dGrundflaecheAuftrag += dGrundflDreieck;
                        dOberflaecheAuftrag1 += dOberflaecheA1;
                        dOberflaecheAuftrag2 += dOberflaecheA2;
                    }
                    else
                    {
                        dAbtrag -= dMKoteDreieck;
                        dGrundflaecheAbtrag += dGrundflDreieck;
                        dOberflaecheAbtrag1 += dOberflaecheA1;
                        dOberflaecheAbtrag2 += dOberflaecheA2;
                    }

                    // t2's Z becomes the height difference, second minus first; for example, 102.5
                    // − 100.0 gives 2.5. These vertices are what the point lookup in clDgm3
                    // receives.
                    for (int j = 0; j < 3; j++)
                    {
                        t2.m_Koordinaten[j].Z = ZArray2[j] - ZArray1[j];
                    }

                    // Vertices are rounded to 6 decimals and reused when PunktExistiert finds them
                    // with tolerance 0. New vertices store the first height as Z and the second as
                    // Attribut, the pairing SetDeltaHoehe_DG3 turns into Attribut minus Z. If
                    // AddNewPunkt returns a negative index, the triangle is not added, but
                    // vertices added before it in the loop remain.
                    if (clDgm3 != null)
                    {
                        var ii = -1;
                        var PtInd = new int[3];
                        var bOk = true;
                        for (int j = 0; j < 3; j++)
                        {
                            var ptVol = new Point3D(t2.m_Koordinaten[j]);
                            ptVol.Round(6);
                            if (!clDgm3.m_clPunkte.PunktExistiert(ptVol, 0.0D, out ii))
                            {
                                clDgm3.m_clPunkte.AddNewPunkt(ptVol, null, out ii);
                                if (ii >= 0)
                                {
                                    clDgm3.m_clPunkte[ii].Koordinaten.Z = Math.Round(ZArray1[j], 6);
                                    clDgm3.m_clPunkte[ii].Attribut = Math.Round(ZArray2[j], 6);
                                }
                                else
                                {
                                    bOk = false;
                                    break;
                                }
                            }
                            PtInd[j] = ii;
                        }
                        if (bOk)
                        {
                            clDgm3.AddDreieck(PtInd[0], PtInd[1], PtInd[2]);
                        }
                    }

                    // t1 carries the first surface's heights and clRasterDreieck the second's.
                    // RasterMassendifferenz interpolates the raster corners on clRasterDreieck and
                    // clips them against t1.
                    if (bMitRaster)
                    {
                        t2.m_Koordinaten[0].Z = ZArray1[0];
                        t2.m_Koordinaten[1].Z = ZArray1[1];
                        t2.m_Koordinaten[2].Z = ZArray1[2];
                        t1.Set(t2.m_Koordinaten[0], t2.m_Koordinaten[1], t2.m_Koordinaten[2]);
                        t2.m_Koordinaten[0].Z = ZArray2[0];
                        t2.m_Koordinaten[1].Z = ZArray2[1];
                        t2.m_Koordinaten[2].Z = ZArray2[2];
                        clRasterDreieck.Set(t2.m_Koordinaten[0], t2.m_Koordinaten[1], t2.m_Koordinaten[2]);
                        RasterMassendifferenz(t1, clRasterDreieck, clGridNet, clAufAbtragRaster, dZReferenz);
                    }
                }
            }

            // Second overlap area, handled exactly like the first: same fan, volume and area sums,
            // clDgm3 triangles and raster spreading.
            if (OverlapRegion.m_nAnzFlaechen == 2)
            {
                t2.m_Koordinaten[0].X = OverlapRegion.m_Fl2.m_Pkt[0].X;
                t2.m_Koordinaten[0].Y = OverlapRegion.m_Fl2.m_Pkt[0].Y;
                ZArray1[0] = OverlapRegion.m_Fl2.m_dZD1L[0];
                ZArray2[0] = OverlapRegion.m_Fl2.m_dZD2H[0];

                for (int i = 1; i < OverlapRegion.m_Fl2.m_nAnzPkt - 1; i++)
                {
                    t2.m_Koordinaten[1].X = OverlapRegion.m_Fl2.m_Pkt[i].X;
                    t2.m_Koordinaten[1].Y = OverlapRegion.m_Fl2.m_Pkt[i].Y;
                    t2.m_Koordinaten[2].X = OverlapRegion.m_Fl2.m_Pkt[i + 1].X;
                    t2.m_Koordinaten[2].Y = OverlapRegion.m_Fl2.m_Pkt[i + 1].Y;
                    ZArray1[1] = OverlapRegion.m_Fl2.m_dZD1L[i];
                    ZArray1[2] = OverlapRegion.m_Fl2.m_dZD1L[i + 1];
                    ZArray2[1] = OverlapRegion.m_Fl2.m_dZD2H[i];
                    ZArray2[2] = OverlapRegion.m_Fl2.m_dZD2H[i + 1];

                    double dMKoteDreieck = t2.DeltaVolumen(ZArray1, ZArray2, dZReferenz, out double dGrundflDreieck);

                    t2.m_Koordinaten[0].Z = OverlapRegion.m_Fl2.m_dZD1L[0];
                    t2.m_Koordinaten[1].Z = OverlapRegion.m_Fl2.m_dZD1L[i];
                    t2.m_Koordinaten[2].Z = OverlapRegion.m_Fl2.m_dZD1L[i + 1];
                    CL_melbeVik_TRIANG.Flaechen(t2.m_Koordinaten[0], t2.m_Koordinaten[1], t2.m_Koordinaten[2], out dGrundflDreieck, out double dOberflaecheA1);
                    t2.m_Koordinaten[0].Z = OverlapRegion.m_Fl2.m_dZD2H[0];
                    t2.m_Koordinaten[1].Z = OverlapRegion.m_Fl2.m_dZD2H[i];
                    t2.m_Koordinaten[2].Z = OverlapRegion.m_Fl2.m_dZD2H[i + 1];
                    CL_melbeVik_TRIANG.Flaechen(t2.m_Koordinaten[0], t2.m_Koordinaten[1], t2.m_Koordinaten[2], out dGrundflDreieck, out double dOberflaecheA2);

                    if (dMKoteDreieck > 0.0)
                    {
                        dAuftrag += dMKoteDreieck;
                        dGrundflaecheAuftrag += dGrundflDreieck;
                        dOberflaecheAuftrag1 += dOberflaecheA1;
                        dOberflaecheAuftrag2 += dOberflaecheA2;
                    }
                    else
                    {
                        dAbtrag -= dMKoteDreieck;
                        dGrundflaecheAbtrag += dGrundflDreieck;
                        dOberflaecheAbtrag1 += dOberflaecheA1;
                        dOberflaecheAbtrag2 += dOberflaecheA2;
                    }

                    for (int j = 0; j < 3; j++)
                    {
                        t2.m_Koordinaten[j].Z = ZArray2[j] - ZArray1[j];
                    }

                    if (clDgm3 != null)
                    {
                        var ii = -1;
                        var PtInd = new int[3];
                        var bOk = true;
                        for (int j = 0; j < 3; j++)
                        {
                            var ptVol = new Point3D(t2.m_Koordinaten[j]);
                            ptVol.Round(6);
                            if (!clDgm3.m_clPunkte.PunktExistiert(ptVol, 0.0D, out ii))
                            {
                                clDgm3.m_clPunkte.AddNewPunkt(ptVol, null, out ii);
                                if (ii >= 0)
                                {
                                    clDgm3.m_clPunkte[ii].Koordinaten.Z = Math.Round(ZArray1[j], 6);
                                    clDgm3.m_clPunkte[ii].Attribut = Math.Round(ZArray2[j], 6);
                                }
                                else
                                {
                                    bOk = false;
                                    break;
                                }
                            }
                            PtInd[j] = ii;
                        }
                        if (bOk)
                        {
                            clDgm3.AddDreieck(PtInd[0], PtInd[1], PtInd[2]);
                        }
                    }

                    if (bMitRaster)
                    {
                        t2.m_Koordinaten[0].Z = ZArray1[0];
                        t2.m_Koordinaten[1].Z = ZArray1[1];
                        t2.m_Koordinaten[2].Z = ZArray1[2];
                        t1.Set(t2.m_Koordinaten[0], t2.m_Koordinaten[1], t2.m_Koordinaten[2]);
                        t2.m_Koordinaten[0].Z = ZArray2[0];
                        t2.m_Koordinaten[1].Z = ZArray2[1];
                        t2.m_Koordinaten[2].Z = ZArray2[2];
                        clRasterDreieck.Set(t2.m_Koordinaten[0], t2.m_Koordinaten[1], t2.m_Koordinaten[2]);
                        RasterMassendifferenz(t1, clRasterDreieck, clGridNet, clAufAbtragRaster, dZReferenz);
                    }
                }
            }
        }

        /// <summary>
        /// Works on a single DG3 model whose points hold one height in Z and the other in the
        /// attribute. Each triangle's volume against the reference height is added to fill when
        /// positive, otherwise to cut, together with its areas. A user break returns false and
        /// leaves the partial totals in the outputs.
        /// </summary>
        public bool Massendifferenz(out double dAuftrag, out double dAbtrag,
                                     out double dGrundflaecheAuftrag, out double dGrundflaecheAbtrag,
                                     out double dOberflaecheAuftrag1, out double dOberflaecheAbtrag1,
                                     out double dOberflaecheAuftrag2, out double dOberflaecheAbtrag2)
        {
            dAuftrag = 0.0D;
            dAbtrag = 0.0D;
            dGrundflaecheAuftrag = 0.0D;
            dGrundflaecheAbtrag = 0.0D;
            dOberflaecheAuftrag1 = 0.0D;
            dOberflaecheAbtrag1 = 0.0D;
            dOberflaecheAuftrag2 = 0.0D;
            dOberflaecheAbtrag2 = 0.0D;

            double dMKote;
            // Same reference formula as the pairwise version, but using this model's Z and
            // attribute maxima. For example, Z_max 98.6 and Attribute_max 101.2 give 101 + 10 =
            // 111.
            double dZReferenz = System.Math.Round(System.Math.Max(Z_max, Attribute_max), 0) + 10.0D;

            for (int i = 0; i < m_clDreieck.Count; i++)
            {
                if (CheckUserBreak()) return false;

                CL_melbeVik_TRIANG clDreieck = m_clDreieck[i];

                dMKote = clDreieck.DeltaVolumen_DG3(m_clPunkte, dZReferenz, out double dGrundfl, out double dOberflaecheA1, out double dOberflaecheA2);

                if (dMKote > 0.0D)
                {
                    dAuftrag += dMKote;
                    dGrundflaecheAuftrag += dGrundfl;
                    dOberflaecheAuftrag1 += dOberflaecheA1;
                    dOberflaecheAuftrag2 += dOberflaecheA2;
                }
                else
                {
                    dAbtrag -= dMKote;
                    dGrundflaecheAbtrag += dGrundfl;
                    dOberflaecheAbtrag1 += dOberflaecheA1;
                    dOberflaecheAbtrag2 += dOberflaecheA2;
                }
            }

            return true;
        }

        /// <summary>
        /// Overload that forwards to the version with plan-area outputs and discards those two
        /// values.
        /// </summary>
        public bool Massenbilanz(CL_melbeVik clDgm2, CL_melbeVik_Parameter_Massen clParamMassen,
                                   ref CL_melbeVik_AufAbtragRaster clAufAbtragRaster, out double dAuftrag, out double dAbtrag)
        {
            double dGrundflaecheAbsch1 = 0.0D, dGrundflaecheAbsch2 = 0.0D;
            return Massenbilanz(clDgm2, clParamMassen, ref clAufAbtragRaster, out dAuftrag, out dAbtrag, out dGrundflaecheAbsch1, out dGrundflaecheAbsch2);
        }
    }
}
