/*
 * Extends profile traces (CL_aldenorProfilePoly) with the points where they cross this mesh's
 * triangle edges, gives trace points interpolated or difference heights, and sets up the dynamic
 * DGM state. SchnittspurErweitern chooses between the polyline routine and the two-point routine.
 * Both routines hand the trace's extrema to BoxTestKanten2D before intersecting and call
 * ClearIgnoreFlagKanten when they finish. The SchnittspurInterpolieren variants then fill
 * m_dZinterpoliert. DynDGM_Init resets the three point lists and either saves current heights or
 * builds m_dDynDGM_Grid, loading it from FileName_Dg4x or sampling the TIN at each node;
 * DynDGM_ConvertDg4xToDg1 later rebuilds Punkte and Dreiecke from that grid.
 */
using System;
using System.IO;
using System.Collections.Generic;

using MigraDocCore.DocumentObjectModel;
using MigraDocCore.Rendering;

using aldenor;
using aldenor.GEO;
using aldenor.TG;


namespace aldenor.DGM
{
    public partial class CL_melbeVik
    {
        /// <summary>
        /// Walks the polyline one segment at a time, lets KantenSchnitt (with bNurBrks passed
        /// through) collect the crossings of each segment and inserts them before the segment's end
        /// vertex, so clSpur grows in place. Example: [A,B,C] with cuts c1, c2 on A–B and none on
        /// B–C becomes [A,CUT_1,CUT_2,B,C]. Returns false for fewer than two points, on a user
        /// break or when KantenSchnitt fails.
        /// </summary>
        internal bool iSchnittspurErweitern(CL_aldenorProfilePoly clSpur, bool bNurBrks)
        {
            int i, j, k;
            Point3D clP1, clP2;
            List<Point3D> pCut = new List<Point3D>();

            if (clSpur.Count < 2)
                return false;

            clSpur.Extrema(out clP1, out clP2, 0);
            m_clPunkte.BoxTestKanten2D(clP1, clP2);

            clP1 = new Point3D(clSpur[0].m_clPoint);
            clP2 = new Point3D();
            // k numbers the inserted cuts across the whole trace; j is the index of the current
            // segment's end vertex and clP1 holds its start.
            k = 0;
            j = 1;
            // Count is read again on each pass because insertions lengthen the list inside the
            // loop.
            while (j < clSpur.Count)
            {
                if (this.CheckUserBreak()) return false;
                clP2.Set(clSpur[j].m_clPoint);
                if (!KantenSchnitt(clP1, clP2, pCut, bNurBrks))
                {
                    m_clPunkte.ClearIgnoreFlagKanten();
                    return false;
                }

                // No crossing: the end vertex becomes the next start and j moves on to the
                // following vertex.
                if (pCut.Count == 0)
                {
                    clP1.Set(clSpur[j].m_clPoint);
                    ++j;
                    pCut.Clear();
                }
                else
                {
                    // Each cut goes in at j and j steps past it, so the cuts keep the order
                    // KantenSchnitt gave them and j lands on the original end vertex again.
                    for (i = 0; i < pCut.Count; i++)
                    {
                        ++k;
                        aldenorPointCut3D pCut3D = new aldenorPointCut3D(pCut[i], pCut[i].Z, false);
                        pCut3D.m_csPunktnr = "CUT_" + k.ToString();
                        clSpur.Insert(j, pCut3D);
                        j++;
                    }
                    pCut.Clear();
                    // clSpur[j] is the original end vertex, shifted right by the insertions; it
                    // starts the next segment and the increment moves j past it.
                    clP1.Set(clSpur[j].m_clPoint);
                    j++;
                }
            }
            m_clPunkte.ClearIgnoreFlagKanten();
            return true;
        }

        /// <summary>
        /// Two-point variant: intersects the segment clSpur[0]–clSpur[1] with every edge whose
        /// m_bTempIgnore is not set (only edges with m_eBruchkante != 0 when bNurBrks), gives each
        /// crossing an interpolated height and sorts the crossings. It then moves end points onto
        /// border crossings or inserts crossings between the ends. Returns false only for fewer
        /// than two points; with no crossing, clSpur stays unchanged and the result is true.
        /// </summary>
        public bool GeradeSchnittspurErweitern(CL_aldenorProfilePoly clSpur, bool bNurBrks)
        {
            Point3D clP1, clP2, ePg1, ePg2;
            Point3D clP3, clP4;
            double dW, dA, dZs;
            LINE_2D c2DK1 = new LINE_2D();
            LINE_2D c2DK2 = new LINE_2D();
            Point3D ePCut = new Point3D();
            CL_melbeVik_Kante pKante;
            aldenorPointAttr clPAtr;
            List<aldenorPointAttr> clcPAtr = new List<aldenorPointAttr>();
            int n;

            if (clSpur.Count < 2) return false;
            clSpur.Extrema(out clP3, out clP4, 0);
            m_clPunkte.BoxTestKanten2D(clP3, clP4);

            clP1 = new Point3D(clSpur[0].m_clPoint);
            clP2 = new Point3D(clSpur[1].m_clPoint);
            c2DK1.p1.Set(clSpur[0].m_clPoint);
            c2DK1.p2.Set(clSpur[1].m_clPoint);
            // Each point's edge list is tested, with ePg1 as the owning point and ePg2 as the
            // point at m_lIndPkt2.
            for (int nPkt = 0; nPkt < m_clPunkte.Count; nPkt++)
            {
                CL_melbeVik_Punkt pPkt = m_clPunkte[nPkt];
                ePg1 = pPkt.Koordinaten;
                for (int i = 0; i < pPkt.AnzKanten; i++)
                {
                    pKante = pPkt.Kanten[i];
                    if (!pKante.m_bTempIgnore)
                    {
                        if (!bNurBrks || pKante.m_eBruchkante != 0)
                        {
                            ePg2 = new Point3D(m_clPunkte[pKante.m_lIndPkt2].Koordinaten);
                            c2DK2.p1.Set(ePg1);
                            c2DK2.p2.Set(ePg2);

                            // Only results with n == 0 count, and a crossing within 1e-9 in X and
                            // Y of either trace end is skipped so that an end point lying on an
                            // edge is not added twice.
                            if (CLgtcTG.intersect_ls_where(c2DK1, c2DK2, ePCut, out n))
                            {
                                if (n != 0) continue;
                                if (Math.Abs(ePCut.X - clP1.X) < 1e-9 && Math.Abs(ePCut.Y - clP1.Y) < 1e-9) continue;
                                if (Math.Abs(ePCut.X - clP2.X) < 1e-9 && Math.Abs(ePCut.Y - clP2.Y) < 1e-9) continue;

                                clPAtr = new aldenorPointAttr(ePCut);
                                // The attribute stores the 2D distance from clSpur[0]; after
                                // sorting, the first entry is treated as the crossing at the start
                                // of the trace and the last as the crossing at its end.
                                clPAtr.m_dAttribut = clPAtr.m_clPoint.Distance2D(clP1);
                                // Flag 2 marks a crossing with an outer-border edge or with an
                                // edge lacking a second triangle; only flagged crossings may
                                // replace an end point below.
                                if (pKante.m_eBruchkante == E_melbeVik_Poly.AUSSENRAND || pKante.Dreieck2 == null)
                                    clPAtr.m_nFlag = 2; // AUF DER KANTE

                                // Z is interpolated linearly along the edge by X offset, or by Y
                                // offset when the edge has no X extent. Example: ePg1 = (0,0,10),
                                // ePg2 = (4,0,18) and a crossing at X = 1 give dW = 4, dA = 1, dZs
                                // = 8 and Z = 10 + 1·8/4 = 12.
                                dW = ePg2.X - ePg1.X;
                                dA = clPAtr.m_clPoint.X - ePg1.X;
                                if (dW == 0)
                                {
                                    dW = ePg2.Y - ePg1.Y;
                                    dA = clPAtr.m_clPoint.Y - ePg1.Y;
                                }
                                dZs = ePg2.Z - ePg1.Z;
                                clPAtr.m_clPoint.Z = ePg1.Z + dA * dZs / dW;
                                clcPAtr.Add(clPAtr);
                            }
                        }
                    }
                }
            }
            if (clcPAtr.Count > 0)
                {
                if (clcPAtr.Count > 1) clcPAtr.Sort(new CL_aldenorPointAttr_Comparer());
                // Single border crossing: if a triangle is found for clSpur[0] (n >= 0), clSpur[1]
                // moves onto the crossing, otherwise clSpur[0] does. The moved point gets
                // m_bOrgPkt = false and the crossing's Z, so SchnittspurInterpolieren leaves it
                // alone.
                if (clcPAtr.Count == 1 && clcPAtr[0].m_nFlag > 0)
                {//Kante innerhalb eines Dreiecks
                    n = m_clDreieck.IndexFirstTriang();
                    n = SucheDreieckFuerPkt(clSpur[0].m_clPoint, n);
                    int nEnde = ((n >= 0) ? 1 : 0);        // immer intern, falls ermittelt
                    clSpur[nEnde].m_clPoint.Set(clcPAtr[0].m_clPoint);
                    clSpur[nEnde].m_bOrgPkt = false;
                    clSpur[nEnde].m_dZinterpoliert = clcPAtr[0].m_clPoint.Z;
                }
                else
                {
                    // nI and nA bound the crossings still to insert, because a flagged crossing at
                    // either end of the sorted list replaces that end point instead. Example:
                    // flags 2, 0, 2 move both ends and insert only the middle crossing, giving
                    // [c1, c2, c3].
                    int nI = 0;                              // Einfuegeindex
                    int nA = clcPAtr.Count;                       // hier einfuegen
                    if (clcPAtr[nI].m_nFlag > 0)
                    {
                        clSpur[0].m_clPoint.Set(clcPAtr[nI].m_clPoint);
                        clSpur[0].m_bOrgPkt = false;
                        clSpur[0].m_dZinterpoliert = clcPAtr[nI].m_clPoint.Z;
                        nI++;
                    }
                    if (clcPAtr[nA - 1].m_nFlag > 0)
                    {
                        clSpur[1].m_clPoint.Set(clcPAtr[nA - 1].m_clPoint);
                        clSpur[1].m_bOrgPkt = false;
                        clSpur[1].m_dZinterpoliert = clcPAtr[nA - 1].m_clPoint.Z;
                        nA--;
                    }
                    // Inserting at Count - 1 puts each crossing just before the last point, which
                    // keeps the sorted order.
                    for (int i = nI; i < nA; i++)
                        clSpur.Insert(clSpur.Count - 1, new aldenorPointCut3D(clcPAtr[i].m_clPoint, clcPAtr[i].m_clPoint.Z, false));
                }
            }
            m_clPunkte.ClearIgnoreFlagKanten();
            return true;
        }

        /// <summary>
        /// Traces with more than two points use the segment-wise routine and all others the
        /// straight one; both return false for fewer than two points.
        /// </summary>
        public bool SchnittspurErweitern(CL_aldenorProfilePoly clSpur, bool bNurBrks)
        {
            bool bRetvalue = false;

            if (clSpur.Count > 2)
                bRetvalue = iSchnittspurErweitern(clSpur, bNurBrks);
            else
                bRetvalue = GeradeSchnittspurErweitern(clSpur, bNurBrks);

            return bRetvalue;
        }

        /// <summary>
        /// Sets m_dZinterpoliert from this mesh for points still marked m_bOrgPkt, and points where
        /// InterpolPktHoehe fails get dNotInterpoliert. Points with m_bOrgPkt false keep their
        /// value. Always returns true.
        /// </summary>
        public bool SchnittspurInterpolieren(CL_aldenorProfilePoly clSpur, double dNotInterpoliert)
        {
            int i;
            Point3D pP = new Point3D();

            for (i = 0; i < clSpur.Count; i++)
            {
                if (clSpur[i].m_bOrgPkt)
                {
                    pP.Set(clSpur[i].m_clPoint);
                    // The field m_nIndTriang_Cut is passed by ref, so the triangle hint carries
                    // over between points and between calls.
                    if (!this.InterpolPktHoehe(pP, ref m_nIndTriang_Cut))
                        clSpur[i].m_dZinterpoliert = dNotInterpoliert;
                    else
                        clSpur[i].m_dZinterpoliert = pP.Z;
                }
            }
            return true;
        }

        /// <summary>
        /// Same as the overload above, but the interpolation runs in clSubsetTriang over this
        /// mesh's points, and each call starts with a fresh hint of -1.
        /// </summary>
        public bool SchnittspurInterpolieren(CL_aldenorProfilePoly clSpur, double dNotInterpoliert, CL_melbeVik_TRIANGS clSubsetTriang)
        {
            int i;
            int nIndTriang_Cut = -1;
            Point3D pP = new Point3D();

            for (i = 0; i < clSpur.Count; i++)
            {
                if (clSpur[i].m_bOrgPkt)
                {
                    pP.Set(clSpur[i].m_clPoint);
                    if (!clSubsetTriang.InterpolPktHoehe(pP, this.m_clPunkte, ref nIndTriang_Cut))
                        clSpur[i].m_dZinterpoliert = dNotInterpoliert;
                    else
                        clSpur[i].m_dZinterpoliert = pP.Z;
                }
            }
            return true;
        }

        /// <summary>
        /// Stores this mesh's height minus clNetz2's height at every trace point, whatever its
        /// m_bOrgPkt. If either mesh yields no height, the point gets dNotInterpoliert. Example:
        /// 105.2 here and 103.0 in clNetz2 give 2.2. Each mesh keeps its own triangle hint.
        /// </summary>
        public bool SchnittspurInterpolierenDelta(CL_melbeVik clNetz2, CL_aldenorProfilePoly clSpur, double dNotInterpoliert)
        {
            int i;
            int nIndTriang_Cut = -1, nIndTriang_CutN = -1;
            Point3D pP = new Point3D();

            for (i = 0; i < clSpur.Count; i++)
            {
                pP.Set(clSpur[i].m_clPoint);
                if (!this.InterpolPktHoehe(pP, ref nIndTriang_Cut))
                    clSpur[i].m_dZinterpoliert = dNotInterpoliert;
                else
                {
                    clSpur[i].m_dZinterpoliert = pP.Z;
                    // pP keeps X and Y, so the second interpolation takes place at the same spot,
                    // and its Z is subtracted from the first result.
                    if (!clNetz2.InterpolPktHoehe(pP, ref nIndTriang_CutN))
                        clSpur[i].m_dZinterpoliert = dNotInterpoliert;
                    else
                        clSpur[i].m_dZinterpoliert -= pP.Z;
                }
            }
            return true;
        }

        /// <summary>
        /// Loads m_dDynDGM_Grid from FileName_Dg4x, calls Update_NaN, switches to Using_Grid2D and
        /// recomputes the Z range. If the file is missing, it returns false and changes nothing.
        /// </summary>
        public bool Load_Dg4xFile()
        {
            if (!File.Exists(this.FileName_Dg4x))//initial file available???
                return false;

            m_dDynDGM_Grid = aldenorGridNetExtended.Deserialize(this.FileName_Dg4x);
            m_dDynDGM_Grid.Update_NaN();
            m_eDynDGM_Algorithmus = eDynDGM_Algorithmus.Using_Grid2D;

            this.FindMaxAndMinZ();
            return true;
        }

        /// <summary>
        /// Writes to the same FileName_Dg4x that Load_Dg4xFile reads; m_dDynDGM_Grid is used
        /// without a null check, so DynDGM_Init or Load_Dg4xFile must run first.
        /// </summary>
        public DGM_Result SaveGridExtendedToFile()
        {
            DGM_Result retval = DGM_Result.OK;
            string csFileName;

            csFileName = this.FileName_Dg4x;

            if (!m_dDynDGM_Grid.Serialize(csFileName))
                retval = DGM_Result.ERR_WritingFile;

            return retval;
        }

        /// <summary>
        /// The drawing hooks are empty here for derived classes to override; DynDGM_Init calls
        /// DynDGM_Draw when bRedrawDGM is set.
        /// </summary>
        protected virtual void iDynDGM_DrawPointsOfActSequence(int nStart, int nEnde) { }

        protected virtual void iDynDGM_Draw(CL_melbeVik _clDGMNew) { }

        public virtual void DynDGM_Draw(bool bColored) { }

        /// <summary>
        /// Using_DGM copies each point's Z into Attribut only when bSaveAktHoehen is set and
        /// IsDynDGM is still false, so a repeated call keeps the heights saved first. Using_Grid2D
        /// loads FileName_Dg4x if it exists and otherwise samples the TIN onto a new grid of
        /// spacing dStep. IsDynDGM and the -1 markers are set before EbenenParameterBerechnen, and
        /// they stay set when that step fails.
        /// </summary>
        public DGM_Result DynDGM_Init(bool bRedrawDGM, bool bColored, bool bSaveAktHoehen, eDynDGM_Algorithmus eVersion = eDynDGM_Algorithmus.Using_DGM, double dStep = 0.25, Point3D clMidPoint = null, double dStartWidth = 30.0)
        {
            if (m_vclDynDGM_Pkt_Li != null)
                m_vclDynDGM_Pkt_Li.Clear();
            else
                m_vclDynDGM_Pkt_Li = new List<Point3D>();

            if (m_vclDynDGM_Pkt_Mi != null)
                m_vclDynDGM_Pkt_Mi.Clear();
            else
                m_vclDynDGM_Pkt_Mi = new List<Point3D>();

            if (m_vclDynDGM_Pkt_Re != null)
                m_vclDynDGM_Pkt_Re.Clear();
            else
                m_vclDynDGM_Pkt_Re = new List<Point3D>();

            if (m_dDynDGM_Grid != null)
                m_dDynDGM_Grid.InitData();
            else
                m_dDynDGM_Grid = new aldenorGridNetExtended();

            m_eDynDGM_Algorithmus = eVersion;

            switch (m_eDynDGM_Algorithmus)
            {
                case eDynDGM_Algorithmus.Using_DGM:
                    if (!this.IsDynDGM & bSaveAktHoehen)
                    {
                        this.MitAttributen = true;
                        for (int i = 0; i < this.Punkte.Count; i++)
                        {
                            this.Punkte[i].Attribut = this.Punkte[i].Koordinaten.Z;
                        }
                    }
                    break;

                case eDynDGM_Algorithmus.Using_Grid2D:
                    if (bSaveAktHoehen) this.MitAttributen = true;
                    // Load_Dg4xFile replaces m_dDynDGM_Grid, so dStep, clMidPoint and dStartWidth
                    // have no effect in this branch.
                    if (File.Exists(this.FileName_Dg4x))//initial file available???
                        this.Load_Dg4xFile();
                    else//no initial file, start with generating the new DGM-grid
                    {
                        // Nodes without a height get the lowest point Z of the mesh.
                        m_dDynDGM_Grid.NullValue = this.Punkte.m_dZ_min;
                        m_dDynDGM_Grid.Step_RX = dStep;
                        m_dDynDGM_Grid.Step_HY = dStep;
                        // Around clMidPoint a square of side 2·dStartWidth is used, with its
                        // lower-left corner cut to a multiple of dStep by the long cast, which
                        // truncates toward zero. Example: X = 1234.6, width 30, step 0.25:
                        // 1204.6/0.25 = 4818.4 → 4818 → 1204.5, so the upper X is 1264.5.
                        if (clMidPoint != null)
                        {
                            double dXstart = ((long)((clMidPoint.X - dStartWidth) / dStep)) * dStep;
                            double dHstart = ((long)((clMidPoint.Y - dStartWidth) / dStep)) * dStep;
                            m_dDynDGM_Grid.Set_PointUL(dXstart, dHstart, 0.0);
                            m_dDynDGM_Grid.Set_PointOR(dXstart + dStartWidth * 2, dHstart + dStartWidth * 2, 0.0);
                        }
                        else
                        {
                            m_dDynDGM_Grid.Set_PointUL(this.Punkte.m_dR_min, this.Punkte.m_dH_min, 0.0);
                            m_dDynDGM_Grid.Set_PointOR(this.Punkte.m_dR_max, this.Punkte.m_dH_max, 0.0);
                        }
                        m_dDynDGM_Grid.ElementeErmitteln();
                        m_dDynDGM_Grid.Init_ValueZ();
                        m_dDynDGM_Grid.InitData();

                        int nStart = -1;
                        Point3D pKoor = new Point3D();
                        for (int rx = 0; rx < m_dDynDGM_Grid.Count_RX; rx++)
                            for (int hy = 0; hy < m_dDynDGM_Grid.Count_HY; hy++)
                            {
                                m_dDynDGM_Grid.PunktKoordinaten(pKoor, rx, hy);
                                // For each node, ValueZ and Data receive the same value and
                                // Defined flag: the interpolated Z when InterpolPktHoehe succeeds,
                                // otherwise NullValue with Defined = false. nStart carries the
                                // triangle hint from node to node.
                                if (this.InterpolPktHoehe(pKoor, ref nStart))
                                    {//value available
                                    m_dDynDGM_Grid.ValueZ[rx][hy].Value = pKoor.Z;
                                    m_dDynDGM_Grid.ValueZ[rx][hy].Defined = true;

                                    m_dDynDGM_Grid.Data[rx][hy].Value = pKoor.Z;
                                    m_dDynDGM_Grid.Data[rx][hy].Defined = true;
                                    }
                                else
                                    {//no value available
                                    m_dDynDGM_Grid.ValueZ[rx][hy].Value = m_dDynDGM_Grid.NullValue;
                                    m_dDynDGM_Grid.ValueZ[rx][hy].Defined = false;

                                    m_dDynDGM_Grid.Data[rx][hy].Value = m_dDynDGM_Grid.NullValue;
                                    m_dDynDGM_Grid.Data[rx][hy].Defined = false;
                                }
                            }
                    }
                    break;
            }
            // DynDGM_FindStartOfSequence_UsingDGM_V2 later sets start and status again.
            this.IsDynDGM = true;
            m_nDynDGM_Status = -1;
            m_nDynDGM_Start = -1;
            m_nDynDGM_End = -1;

            if (!this.EbenenParameterBerechnen())
                return DGM_Result.ERR_DynDGM_EbenenParameterBerechnen;

            if (bRedrawDGM)
                this.DynDGM_Draw(bColored);

            return DGM_Result.OK;
        }

        /// <summary>
        /// Shorthand that does not save current heights and uses Using_DGM with the default step,
        /// midpoint and start width.
        /// </summary>
        public DGM_Result DynDGM_Init(bool bRedrawDGM, bool bColored)
        {
            return DynDGM_Init(bRedrawDGM, bColored, false);
        }

        /// <summary>
        /// Replaces Punkte and Dreiecke with a TIN built from m_dDynDGM_Grid.Data, adding one point
        /// per defined node and then triangles per grid cell. Only allowed with Using_Grid2D;
        /// existing points and triangles are cleared first.
        /// </summary>
        public DGM_Result DynDGM_ConvertDg4xToDg1()
        {
            if (m_eDynDGM_Algorithmus != eDynDGM_Algorithmus.Using_Grid2D)
                return DGM_Result.ERR_DynDGM_IsNotUsing_Grid2D;

            DGM_Result retValue = DGM_Result.Canceled;

            this.Punkte.Clear();
            this.Dreiecke.Clear();

            // Maps each node, indexed [hy, rx], to its new point index, or to -1 when the node is
            // undefined.
            int[,] nIndPktArr = new int[m_dDynDGM_Grid.Count_HY, m_dDynDGM_Grid.Count_RX];
            if (nIndPktArr == null)
                return retValue;


            int nIndex_New_Pkt = -1;
            double zz_L;
            double zz_O;
            double zz_R;
            double zz_U;
            bool bFall1;

            for (int hy = 0; hy < m_dDynDGM_Grid.Count_HY; hy++)
            {
                for (int rx = 0; rx < m_dDynDGM_Grid.Count_RX; rx++)
                {
                    nIndPktArr[hy, rx] = -1;

                    if (m_dDynDGM_Grid.Data[rx][hy].Defined)
                    {
                        Point3D pKoor = m_dDynDGM_Grid.PunktKoordinaten(rx, hy);
                        pKoor.Z = m_dDynDGM_Grid.Data[rx][hy].Value;
                        this.Punkte.AddNewPunkt(pKoor, null, out nIndex_New_Pkt);
                        nIndPktArr[hy, rx] = nIndex_New_Pkt;
                    }
                }
            }

            // Each defined node (hy, rx) is the base corner of the cell it forms with (hy, rx+1),
            // (hy+1, rx) and (hy+1, rx+1). The loops stop one short of the last row and column so
            // that all four nodes exist.
            for (int hy = 0; hy < m_dDynDGM_Grid.Count_HY - 1; hy++)
            {
                for (int rx = 0; rx < m_dDynDGM_Grid.Count_RX - 1; rx++)
                {
                    //eins Zeile unten

                    if (nIndPktArr[hy, rx] != -1)
                    {
                        // The left cell's base node is undefined, so that cell is skipped in its
                        // own pass; its remaining triangle (hy, rx), (hy+1, rx), (hy+1, rx-1) is
                        // added here.
                        if (rx > 0 && nIndPktArr[hy, rx - 1] == -1 && nIndPktArr[hy + 1, rx - 1] >= 0 && nIndPktArr[hy + 1, rx] >= 0)
                        {
                            this.AddDreieck(nIndPktArr[hy, rx], nIndPktArr[hy + 1, rx], nIndPktArr[hy + 1, rx - 1]);
                        }

                        // With one corner missing, the triangle of the other three is added if
                        // they exist; the missing corner is looked for in the order (hy, rx+1),
                        // (hy+1, rx), (hy+1, rx+1).
                        if (nIndPktArr[hy, rx + 1] == -1)
                        {
                            if (nIndPktArr[hy + 1, rx + 1] >= 0 && nIndPktArr[hy + 1, rx] >= 0)
                                this.AddDreieck(nIndPktArr[hy, rx], nIndPktArr[hy + 1, rx + 1], nIndPktArr[hy + 1, rx]);
                        }
                        else if (nIndPktArr[hy + 1, rx] == -1)
                        {
                            if (nIndPktArr[hy + 1, rx + 1] >= 0)
                                this.AddDreieck(nIndPktArr[hy, rx], nIndPktArr[hy, rx + 1], nIndPktArr[hy + 1, rx + 1]);
                        }
                        else if (nIndPktArr[hy + 1, rx + 1] == -1)
                        {
                            this.AddDreieck(nIndPktArr[hy, rx], nIndPktArr[hy, rx + 1], nIndPktArr[hy + 1, rx]);
                        }

                        // Rechteck vorhanden
                        else
                        {
                            // zz_L is at (hy, rx), zz_O at (hy, rx+1), zz_R at (hy+1, rx) and zz_U
                            // at (hy+1, rx+1).
                            zz_L = this.Punkte[nIndPktArr[hy, rx]].Koordinaten.Z;
                            zz_O = this.Punkte[nIndPktArr[hy, rx + 1]].Koordinaten.Z;
                            zz_R = this.Punkte[nIndPktArr[hy + 1, rx]].Koordinaten.Z;
                            zz_U = this.Punkte[nIndPktArr[hy + 1, rx + 1]].Koordinaten.Z;

                            if (zz_L == zz_R && zz_L == zz_O && zz_O == zz_U)
                            {
                                bFall1 = true;
                            }
                            else if (zz_L == zz_R && zz_L == zz_O)
                            {
                                // Three corners equal zz_L, which lies between the other two. Up
                                // to five defined neighbours on the rx-1 / hy-1 side are counted
                                // with that height, and more than one keeps zz_L, zz_O, zz_R as a
                                // flat triangle.
                                int i = 0;
                                if (rx > 0)
                                {
                                    if (nIndPktArr[hy + 1, rx - 1] != -1 && this.Punkte[nIndPktArr[hy + 1, rx - 1]].Koordinaten.Z == zz_L) i++;
                                    if (nIndPktArr[hy, rx - 1] != -1 && this.Punkte[nIndPktArr[hy, rx - 1]].Koordinaten.Z == zz_L) i++;
                                    if (hy > 0 && nIndPktArr[hy - 1, rx - 1] != -1 && this.Punkte[nIndPktArr[hy - 1, rx - 1]].Koordinaten.Z == zz_L) i++;
                                }
                                if (hy > 0)
                                {
                                    if (nIndPktArr[hy - 1, rx] != -1 && this.Punkte[nIndPktArr[hy - 1, rx]].Koordinaten.Z == zz_L) i++;
                                    if (nIndPktArr[hy - 1, rx + 1] != -1 && this.Punkte[nIndPktArr[hy - 1, rx + 1]].Koordinaten.Z == zz_L) i++;
                                }
                                if (i > 1)
                                    bFall1 = false;
                                else
                                    bFall1 = true;
                            }
                            else if (zz_R == zz_U && zz_R == zz_O)
                            {
                                // Same rule with zz_U in the middle and neighbours on the hy+2 /
                                // rx+2 side; more than one match keeps zz_O, zz_U, zz_R flat.
                                int i = 0;
                                if (hy < m_dDynDGM_Grid.Count_HY - 2)
                                {
                                    if (nIndPktArr[hy + 2, rx] != -1 && this.Punkte[nIndPktArr[hy + 2, rx]].Koordinaten.Z == zz_R) i++;
                                    if (nIndPktArr[hy + 2, rx + 1] != -1 && this.Punkte[nIndPktArr[hy + 2, rx + 1]].Koordinaten.Z == zz_R) i++;
                                    if (rx < m_dDynDGM_Grid.Count_RX - 2 && nIndPktArr[hy + 2, rx + 2] != -1 && this.Punkte[nIndPktArr[hy + 2, rx + 2]].Koordinaten.Z == zz_R)
                                        i++;
                                }
                                if (rx < m_dDynDGM_Grid.Count_RX - 2)
                                {
                                    if (nIndPktArr[hy + 1, rx + 2] != -1 && this.Punkte[nIndPktArr[hy + 1, rx + 2]].Koordinaten.Z == zz_R) i++;
                                    if (nIndPktArr[hy, rx + 2] != -1 && this.Punkte[nIndPktArr[hy, rx + 2]].Koordinaten.Z == zz_R) i++;
                                }
                                if (i > 1)
                                    bFall1 = false;
                                else
                                    bFall1 = true;
                            }
                            else if (zz_L == zz_U && zz_L == zz_O)
                            {
                                // Middle corner zz_O, neighbours on the hy-1 / rx+2 side; more
                                // than one match keeps zz_L, zz_O, zz_U flat.
                                int i = 0;
                                if (hy > 0)
                                {
                                    if (nIndPktArr[hy - 1, rx] != -1 && this.Punkte[nIndPktArr[hy - 1, rx]].Koordinaten.Z == zz_L) i++;
                                    if (nIndPktArr[hy - 1, rx + 1] != -1 && this.Punkte[nIndPktArr[hy - 1, rx + 1]].Koordinaten.Z == zz_L) i++;
                                    if (rx < m_dDynDGM_Grid.Count_RX - 2 && nIndPktArr[hy - 1, rx + 2] != -1 && this.Punkte[nIndPktArr[hy - 1, rx + 2]].Koordinaten.Z ==
                                        zz_L)
                                        i++;
                                }

                                if (rx < m_dDynDGM_Grid.Count_RX - 2)
                                {
                                    if (nIndPktArr[hy, rx + 2] != -1 && this.Punkte[nIndPktArr[hy, rx + 2]].Koordinaten.Z == zz_L) i++;
                                    if (nIndPktArr[hy + 1, rx + 2] != -1 && this.Punkte[nIndPktArr[hy + 1, rx + 2]].Koordinaten.Z == zz_L) i++;
                                }

                                if (i > 1)
                                    bFall1 = true;
                                else
                                    bFall1 = false;
                            }
                            else if (zz_R == zz_U && zz_R == zz_L)
                            {
                                // Middle corner zz_R, neighbours on the hy+2 / rx-1 side; more
                                // than one match keeps zz_U, zz_R, zz_L flat.
                                int i = 0;
                                if (hy < m_dDynDGM_Grid.Count_HY - 2)
                                {
                                    if (nIndPktArr[hy + 2, rx + 1] != -1 && this.Punkte[nIndPktArr[hy + 2, rx + 1]].Koordinaten.Z == zz_L) i++;
                                    if (nIndPktArr[hy + 2, rx] != -1 && this.Punkte[nIndPktArr[hy + 2, rx]].Koordinaten.Z == zz_L) i++;
                                    if (rx > 0 && nIndPktArr[hy + 2, rx - 1] != -1 && this.Punkte[nIndPktArr[hy + 2, rx - 1]].Koordinaten.Z == zz_L)
                                        i++;
                                }

                                if (rx > 0)
                                {
                                    if (nIndPktArr[hy + 1, rx - 1] != -1 && this.Punkte[nIndPktArr[hy + 1, rx - 1]].Koordinaten.Z == zz_L) i++;
                                    if (nIndPktArr[hy, rx - 1] != -1 && this.Punkte[nIndPktArr[hy, rx - 1]].Koordinaten.Z == zz_L) i++;
                                }

                                if (i > 1)
                                    bFall1 = true;
                                else
                                    bFall1 = false;
                            }
                            else if (zz_L == zz_U)
                            {
                                // zz_L equals zz_U: when zz_R and zz_O are both below it or both
                                // above it, the cell is split along zz_O–zz_R; otherwise it is
                                // split along the equal pair.
                                if (zz_R < zz_L && zz_O < zz_L || zz_R > zz_L && zz_O > zz_L)
                                {
                                    bFall1 = false;
                                }
                                else
                                {
                                    bFall1 = true;
                                }
                            }
                            else if (zz_R == zz_O)
                            {
                                // zz_R equals zz_O: when zz_L and zz_U lie on the same side of it,
                                // the cell is split along zz_L–zz_U; otherwise along the equal
                                // pair.
                                if (zz_L < zz_R && zz_U < zz_R || zz_L > zz_R && zz_U > zz_R)
                                {
                                    bFall1 = true;
                                }
                                else
                                {
                                    bFall1 = false;
                                }
                            }
                            else
                            {
                                Point3D[] clPArr = new Point3D[4];
                                double dStrei = 0, dEinf = 0, dQuali = 0;
                                double dEinf1 = 0, dEinf2 = 0, dFall1 = 0;
                                double dEinf3 = 0, dEinf4 = 0, dFall2 = 0;
                                //gFall1
                                double dStrei1H = 0;
                                double dStrei1G = 0;

                                //gFall2
                                double dStrei2H = 0;
                                double dStrei2G = 0;

                                double dStrDiff = 0;

                                clPArr[0] = this.Punkte[nIndPktArr[hy, rx]].Koordinaten;
                                clPArr[1] = this.Punkte[nIndPktArr[hy + 1, rx]].Koordinaten;
                                clPArr[2] = this.Punkte[nIndPktArr[hy, rx + 1]].Koordinaten;
                                clPArr[3] = this.Punkte[nIndPktArr[hy + 1, rx + 1]].Koordinaten;

                                // Neither diagonal pair is equal. dStrei from all four corners is
                                // compared with the two triangles' strike values of each split,
                                // and the split with the smaller sum of MinAbsDiffWinkel wins. A
                                // tie, or a non-zero return from EinfallenStreichen, selects
                                // zz_L–zz_U.
                                if (aldenorGeo.EinfallenStreichen(clPArr, 4, ref dEinf, ref dStrei, ref dQuali) == 0)
                                {
                                    this.Punkte.Einfallen(nIndPktArr[hy + 1, rx], nIndPktArr[hy, rx], nIndPktArr[hy, rx + 1], true, ref dEinf1, ref dStrei1G, ref dFall1);
                                    this.Punkte.Einfallen(nIndPktArr[hy + 1, rx], nIndPktArr[hy + 1, rx + 1], nIndPktArr[hy, rx + 1], true, ref dEinf2, ref dStrei1H, ref dFall2);

                                    dStrDiff = aldenorGeo.MinAbsDiffWinkel(dStrei, dStrei1G);
                                    dStrDiff += aldenorGeo.MinAbsDiffWinkel(dStrei, dStrei1H);

                                    this.Punkte.Einfallen(nIndPktArr[hy, rx], nIndPktArr[hy + 1, rx], nIndPktArr[hy + 1, rx + 1], true, ref dEinf3, ref dStrei2H, ref dFall1);
                                    this.Punkte.Einfallen(nIndPktArr[hy, rx], nIndPktArr[hy, rx + 1], nIndPktArr[hy + 1, rx + 1], true, ref dEinf4, ref dStrei2G, ref dFall2);

                                    double dStr2 = aldenorGeo.MinAbsDiffWinkel(dStrei, dStrei2H) + aldenorGeo.MinAbsDiffWinkel(dStrei, dStrei2G);

                                    if (dStrDiff < dStr2)
                                        bFall1 = false;
                                    else
                                        bFall1 = true;
                                }
                                else
                                {
                                    bFall1 = true;
                                }
                            }

                            // True splits the cell along (hy, rx)–(hy+1, rx+1), false along (hy,
                            // rx+1)–(hy+1, rx).
                            if (bFall1)
                            {
                                this.AddDreieck(nIndPktArr[hy, rx], nIndPktArr[hy, rx + 1], nIndPktArr[hy + 1, rx + 1]);
                                this.AddDreieck(nIndPktArr[hy + 1, rx + 1], nIndPktArr[hy + 1, rx], nIndPktArr[hy, rx]);
                            }
                            else
                            {
                                this.AddDreieck(nIndPktArr[hy, rx], nIndPktArr[hy, rx + 1], nIndPktArr[hy + 1, rx]);
                                this.AddDreieck(nIndPktArr[hy, rx + 1], nIndPktArr[hy + 1, rx + 1], nIndPktArr[hy + 1, rx]);
                            }
                        }
                    }
                }
            }

            return DGM_Result.OK;
        }

        #region Testversionen

        /// <summary>
        /// Looks for the first i, up to Li.Count - 2, where PunktUnterhalbVomDGM returns true for
        /// any of the three lists' points; Mi and Re must be at least as long as Li. At i = 0, the
        /// points not flagged take the height it returned; later, the points at i - 1 are
        /// interpolated and become the start. Without a hit, the first entries are dropped when Li
        /// holds more than two and false is returned; otherwise m_nDynDGM_Status becomes 1.
        /// </summary>
        private bool DynDGM_FindStartOfSequence_UsingDGM_V2()
        {
            double zz_L;
            double zz_M;
            double zz_R;
            bool b1;
            bool b2;
            bool b3;
            int nIndex = m_vclDynDGM_Pkt_Li.Count;
            int nIndexTri = -1;

            m_nDynDGM_Start = -1;
            m_nDynDGM_End = -1;

            for (int i = 0; i < nIndex - 1; i++)
            {
                b1 = PunktUnterhalbVomDGM(m_vclDynDGM_Pkt_Li[i], out zz_L);
                b2 = PunktUnterhalbVomDGM(m_vclDynDGM_Pkt_Mi[i], out zz_M);
                b3 = PunktUnterhalbVomDGM(m_vclDynDGM_Pkt_Re[i], out zz_R);

                if (b1 || b2 || b3)
                {
                    if (i == 0)
                    {
                        if (!b1) m_vclDynDGM_Pkt_Li[i].Z = zz_L;
                        if (!b2) m_vclDynDGM_Pkt_Mi[i].Z = zz_M;
                        if (!b3) m_vclDynDGM_Pkt_Re[i].Z = zz_R;
                        m_nDynDGM_Start = i;
                        break;
                    }
                    else
                    {
                        // The three points share the triangle hint nIndexTri.
                        this.InterpolPktHoehe(m_vclDynDGM_Pkt_Li[i - 1], ref nIndexTri);
                        this.InterpolPktHoehe(m_vclDynDGM_Pkt_Mi[i - 1], ref nIndexTri);
                        this.InterpolPktHoehe(m_vclDynDGM_Pkt_Re[i - 1], ref nIndexTri);
                        m_nDynDGM_Start = i - 1;
                        break;
                    }
                }
            }

            if (m_nDynDGM_Start < 0) //no point in the End-DGM underneath the starting Laser Scan profile
            {
                if (m_vclDynDGM_Pkt_Li.Count > 2)
                {
                    m_vclDynDGM_Pkt_Li.RemoveAt(0);
                    m_vclDynDGM_Pkt_Mi.RemoveAt(0);
                    m_vclDynDGM_Pkt_Re.RemoveAt(0);
                }

                return false;
            }

            m_nDynDGM_Status = 1;
            return true;
        }

        #endregion Testversionen
    }
}  // end of namespace
