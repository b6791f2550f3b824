/*
 * Draws a terrain model into a VectorDraw document. For each elevation from the contour settings'
 * minimum to maximum, the base class's IsolinienBerechnen fills ContourLines; touching segments
 * are then chained into polylines and optionally smoothed. When the matching style asks for
 * labels, a gap is cut into each line and the elevation text is placed in it. Every created entity
 * carries XData from XData_Standard, whose code DeleteDgmEntities hands to IstDGM to pick entities
 * by kind. Action_CreateContourLines runs the settings dialog, an optional clean-up of existing
 * contour layers, the drawing and a repeat prompt, while DrawGridNet turns the point grid into one
 * polyface mesh.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Concurrent;


using VectorDraw.Geometry;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;


using aldenor.DGM;
using aldenor.GEO;
using aldenor.TG;
using aldenor.VDRAW;

using aldenor.DGM_VD.Properties;


namespace aldenor.DGM_VD
{
    /// <summary>
    /// Adds VectorDraw output to the computation inherited from CL_melbeVik_IsoGrid; ContourLines,
    /// Punkte, CountXR, CountYH, GetIndex, BaseName and Application are not declared here and come
    /// from the base class.
    /// </summary>
    public class CL_melbeVik_IsoGrid_VDRAW : CL_melbeVik_IsoGrid
    {
        /// <summary>
        /// Target document for every selection, layer, entity, progress meter and redraw in this
        /// class. The parameterless constructor leaves it null, so drawing needs the two-argument
        /// constructor or a later assignment.
        /// </summary>
        internal VectorDraw.Professional.vdObjects.vdDocument m_clVdDocument;

        // ================================================================
        // Variablen  
        // ================================================================
        private const string m_csApplicationName = "CYNETO_DGM_AACHEN_KAISERPLATZ";
        /// <summary>
        /// Identification codes written as the last number in the XData of created entities;
        /// DeleteDgmEntities hands the same code to IstDGM. Of these, only DGM_XDKZ_ISO for contour
        /// polylines and DGM_XDKZ_ISOTXT for contour labels are used in this class.
        /// </summary>
        public const Int32 DGM_XDKZ_ACHSLINIE = 9000;
        public const Int32 DGM_XDKZ_ACHSE_0 = 9001;
        public const Int32 DGM_XDKZ_PNETZ = 9010;
        public const Int32 DGM_XDKZ_3DFLAECHE = 9011;
        public const Int32 DGM_XDKZ_BRK = 9012;
        public const Int32 DGM_XDKZ_RND = 9013;
        public const Int32 DGM_XDKZ_PUNKT = 9014;
        public const Int32 DGM_XDKZ_LEGENDE = 9015;

        public const Int32 DGM_XDKZ_ISO = 9020;
        public const Int32 DGM_XDKZ_ISOTXT = 9021;
        public const Int32 DGM_XDKZ_RAS = 9030;
        public const Int32 DGM_XDKZ_RASVONRAS = 9031;

        public const Int32 DGM_XDKZ_MAS_FL = 9040;
        public const Int32 DGM_XDKZ_MAS_GRID = 9041;
        public const Int32 DGM_XDKZ_MAS_TXT = 9042;

        public const Int32 DGM_XDKZ_BLOCK = 9050;
        public const Int32 DGM_XDKZ_BLOCK_VOL = 9051;
        public const Int32 DGM_XDKZ_BLOCK_ATT = 9052;
        public const Int32 DGM_XDKZ_BLOCK_VTXT = 9053;
        public const Int32 DGM_XDKZ_BLOCK_ATXT = 9054;
        public const Int32 DGM_XDKZ_BLOCK_RAND = 9055;


        public CL_melbeVik_IsoGrid_VDRAW() : base() { }

        /// <summary>
        /// Passes the application object to the base class and keeps the document that all later
        /// output goes into.
        /// </summary>
        public CL_melbeVik_IsoGrid_VDRAW(CL_melbeVik_App clApp, VectorDraw.Professional.vdObjects.vdDocument clVdDocument) : base(clApp)
        {
            this.m_clVdDocument = clVdDocument;
        }

        // ================================================================
        // Funktionen  
        // ================================================================

        // ================================================================
        // XData-Standard  
        // ================================================================
        internal CL_aldenorXData XData_Standard(Int32 nKennung)
        {
            // The XData is keyed by the application name and holds, in order, that name, an
            // opening brace, BaseName, the code nKennung and a closing brace; every polyline and
            // text drawn here gets a fresh instance.
            CL_aldenorXData xdata = new CL_aldenorXData(m_csApplicationName);
            xdata.Add(m_csApplicationName);
            xdata.Add("{");
            xdata.Add(BaseName);
            xdata.Add(nKennung);
            xdata.Add("}");
            return xdata;
        }//XData_Standard

        internal void DeleteDgmEntities(string csLayer, Int32 nKennung)
        {
            // A temporary named selection filtered on the layer gathers the candidates; it is
            // emptied and taken out of the document's selections at the end, so each call starts
            // from a new one.
            vdSelection clSelection = m_clVdDocument.Selections.Add("DelLayer");
            VectorDraw.Professional.vdObjects.vdFilterObject filterObject = new VectorDraw.Professional.vdObjects.vdFilterObject();
            filterObject.Layers.AddItem(csLayer);

            clSelection.FilterSelect(filterObject);

            // Matching entities are only flagged Deleted, updated and invalidated, not taken out
            // of the selection, so the index stays valid while looping; entities on the layer for
            // which IstDGM fails with nKennung are left untouched.
            for (int i = 0; i < clSelection.Count; i++)
            {
                VectorDraw.Professional.vdPrimaries.vdFigure EntTemp = clSelection[i];
                if (CL_dorvoVioRAW.IstDGM(EntTemp, nKennung))
                {
                    ((VectorDraw.Professional.vdObjects.vdPrimary)EntTemp).Deleted = true;
                    ((VectorDraw.Professional.vdObjects.vdPrimary)EntTemp).Update();
                    EntTemp.Invalidate();
                }//if
            }//for

            clSelection.RemoveAll();
            m_clVdDocument.Selections.RemoveItem(clSelection);
        }//DeleteDgmEntities

        internal void DropOnLayer(string csLayer, Int32 nKennung, eDgmDelLayerItems eWhatToDo)
        {
            // OnlyDGM removes just the entities matching nKennung, All clears the whole layer
            // whatever drew it; any other enum value does nothing.
            switch (eWhatToDo)
            {
                case eDgmDelLayerItems.OnlyDGM: DeleteDgmEntities(csLayer, nKennung); break;
                case eDgmDelLayerItems.All: CL_aldenorVDRAW.DeleteAllEntitiesOfLayer(csLayer, m_clVdDocument); break;
            }//switch
        }//DropOnLayer     



        internal void CutKante(Point3D Pkt1, Point3D Pkt2, Point3D Pkt, double dLaenge)
        {
            // Places Pkt at distance dLaenge from Pkt1 towards Pkt2, measured in plan but
            // interpolated in all three coordinates, so Z follows the slope. Example: Pkt1
            // (0,0,10), Pkt2 (3,4,20), dLaenge 2.5 gives ratio 2.5 / 5 = 0.5 and Pkt (1.5,2,15).
            // Pkt is changed in place, and a distance beyond the segment extrapolates along it.
            double dLen = dLaenge / Pkt1.Distance2D(Pkt2);
            double dXDiff;

            dXDiff = Pkt2.X - Pkt1.X;
            Pkt.X = Pkt1.X + dXDiff * dLen;

            dXDiff = Pkt2.Y - Pkt1.Y;
            Pkt.Y = Pkt1.Y + dXDiff * dLen;

            dXDiff = Pkt2.Z - Pkt1.Z;
            Pkt.Z = Pkt1.Z + dXDiff * dLen;
        }//CutKante

        /// <summary>
        /// Searches PolyPkt forward from index ia for a place to put a label of length dTxtLaenge.
        /// On true, PktAnfang and WeiterAbPkt hold the text start and end, and ie and it bracket
        /// the stretch of polyline the text spans. PolyPkt[ie] is replaced during a pass, but every
        /// return writes the original back.
        /// </summary>
        internal bool BeschriftungMoeglich(Point3D[] PolyPkt, int nPolyPkt, int ia, ref int ie, ref int it, bool bIstIsoAnfang, Point3D PktAnfang, Point3D WeiterAbPkt, double dTxtLaenge, double dIsoStepText)
        {
            double dZwischenLaenge, dLaenge, dLen, dModSeg1, dModSeg2;

            Point3D ptTemp = new Point3D();               
            Point3D ptTemp1 = new Point3D();              
            Point3D Pkt1 = new Point3D();              
            CIRCLE_2D tc_1 = new CIRCLE_2D();           
            int np;    


            // -------------------------------------------------
            // Start-Segment und danach Direkt weitersuchen
            // -------------------------------------------------
            if (bIstIsoAnfang)
            {
                // On the first label of a line the sum starts at 90% of the spacing, so the first
                // text comes after only a tenth of dIsoStepText; later labels need the full
                // spacing from ia.
                dLaenge = dIsoStepText * 0.9;
            }
            else
            {
                dLaenge = 0.0;
            }
            int nStart = ia + 1;

            // Adds whole segment lengths in plan until the sum reaches dIsoStepText; nStart ends
            // one past the end vertex of the segment that crossed the spacing.
            for (; (dLaenge < dIsoStepText) && nStart < nPolyPkt; dLaenge += PolyPkt[nStart - 1].Distance2D(PolyPkt[nStart]), nStart++) { }
            // The polyline ends before the spacing is exceeded, so no label fits; the caller reads
            // ie == nPolyPkt as the signal to draw the rest without a label.
            if (nStart >= nPolyPkt && dLaenge <= dIsoStepText)
            {
                ie = nPolyPkt;
                return false;
            }
            // -------------------------------------------------
            // wenn es ein Polygon-Segment gibt, das gross genug ist, dann wird
            // es bestimmt einen Anfang geben der noch passt !
            // -------------------------------------------------


            ie = nStart - 2;

            // -------------------------------------------------
            // es wird ein Punkt auf dem ersten gefundenen Segment gesucht,
            // der noch auf der Isolinie liegt, aber knapp vor dem Ende des Segments
            // -------------------------------------------------      
            dLen = PolyPkt[ie].Distance2D(PolyPkt[ie + 1]);

            // Backs out the crossing segment to get the distance up to PolyPkt[ie]; the remainder
            // to the spacing is then measured into that segment. Example: spacing 10, not first,
            // segments of length 4, 4, 4 from ia = 0: the sum reaches 12 with nStart = 4, so ie =
            // 2, the distance to vertex 2 is 8 and the text starts 2 units into segment 2 to 3.
            dLaenge = dLaenge - dLen;

            dZwischenLaenge = dIsoStepText - dLaenge;

            // -------------------------------------------------
            // der Anfangspunkt des Textes
            // -------------------------------------------------          
            CutKante(PolyPkt[ie], PolyPkt[ie + 1], PktAnfang, dZwischenLaenge);

            // -------------------------------------------------
            // ein Umlauf = Vorwaertssuchen einer Polygon-Beschriftbarkeit
            // -------------------------------------------------
            do
            {
                // Each pass tries to fit the text from PktAnfang and walks forward over the
                // following vertices.
                it = ie + 1;

                // PolyPkt[ie] is swapped for the text start so the distances below are measured
                // from there; the original waits in ptTemp and is written back on every way out of
                // the pass.
                ptTemp.Set(PolyPkt[ie]);          // letzten Punkt merken
                PolyPkt[ie].Set(PktAnfang);     // letzten Punkt ersetzen

                // -----------------------------------------
                // eine Vorwaertssuche
                // -----------------------------------------      
                dZwischenLaenge = 0.0;

                while (true)
                {
                    // dZwischenLaenge is the path length from the text start to PolyPkt[it], and
                    // dLaenge the straight distance. The text fits only when both exceed
                    // dTxtLaenge, so a line that folds back does not count.
                    dZwischenLaenge += PolyPkt[it - 1].Distance2D(PolyPkt[it]);

                    dLaenge = PolyPkt[ie].Distance2D(PolyPkt[it]);

                    // -----------------------------------------
                    // die ersetzte Polylinie ist lang genug
                    // -----------------------------------------      
                    if (dZwischenLaenge > dTxtLaenge && dLaenge > dTxtLaenge)
                    {
                        // When the text ends within the first segment, the end point is simply
                        // measured along that segment.
                        if (ie == it - 1)
                        {
                            CutKante(PolyPkt[ie], PolyPkt[it], WeiterAbPkt, dTxtLaenge);
                        }
                        else
                        {
                            // Otherwise the end is where a circle of radius dTxtLaenge around the
                            // text start cuts the last segment, so the straight distance from
                            // start to end equals dTxtLaenge in plan.
                            tc_1.rad = dTxtLaenge;

                            tc_1.cp.Set(PolyPkt[ie]);

                            // Wenn es keinen Schnittpunkt gibt wird das Ende des gefundenen Segmentes als Weitersucheinpunkt genommen
                            bool iret = CLgtcTG.intcircleln_ls(tc_1, PolyPkt[it - 1], PolyPkt[it], Pkt1, ptTemp1, out np);
                            // Without an intersection, the end point is taken at dTxtLaenge along
                            // the straight line from the text start to PolyPkt[it].
                            if (!iret)
                            {
                                CutKante(PolyPkt[ie], PolyPkt[it], WeiterAbPkt, dTxtLaenge);
                            }
                            else
                            {
                                // The intersection gets the text start's Z, so both ends of the
                                // label lie at one height.
                                WeiterAbPkt.Set(Pkt1);
                                WeiterAbPkt.Z = PolyPkt[ie].Z;
                            }
                        }
                        // -----------------------------------------
                        // der ersetzte Linienzug muss zuruck gesetzt werden
                        // -----------------------------------------      
                        PolyPkt[ie].Set(ptTemp);
                        return true;// zurueck mit Wert = ein Text ist gesetzt worden in dieser Polyline
                    }

                    // Reaching the last vertex without room for the text ends the search for this
                    // polyline.
                    if (it == nPolyPkt - 1)
                    {
                        // -----------------------------------------
                        // die ersetzte Polylinie wird zuruck gesetzt
                        // -----------------------------------------                  
                        PolyPkt[ie].Set(ptTemp);
                        ie = nPolyPkt;
                        return false;  // am Ende und keine Seite passt
                    }

                    // Compares the direction from the text start to PolyPkt[ie + 1] with that to
                    // PolyPkt[it + 1]. Once the absolute difference from DiffRichtungswinkel
                    // reaches Defaults.IsoDiffWinkel, straight text could no longer follow the
                    // line, so this start is given up.
                    double dModTemp = aldenorGeo.Richtungswinkel(PolyPkt[ie], PolyPkt[ie + 1]);
                    dModSeg1 = dModTemp;

                    dModTemp = aldenorGeo.Richtungswinkel(PolyPkt[ie], PolyPkt[it + 1]);
                    dModSeg2 = dModTemp;

                    if (!(Math.Abs(aldenorGeo.DiffRichtungswinkel(dModSeg1, dModSeg2)) < CL_melbeVik_App.Defaults.IsoDiffWinkel))
                    {
                        break;
                    }
                    else
                    {
                        it = it + 1;
                    }//if
                }//while

                // -----------------------------------------
                // die ersetzte Polylinie wird zuruck gesetzt für die Rueckwaertssuchen
                // -----------------------------------------        
                PolyPkt[ie].Set(ptTemp);
                // Retries from the next vertex; later passes start the text exactly at a vertex
                // instead of at the spacing distance.
                ie = ie + 1;

                PktAnfang.Set(PolyPkt[ie]);
            }
            while (ie < nPolyPkt); // wenn also ich gar nicht mehr kann, dann abbruch

            // Every false return leaves ie at nPolyPkt, which the caller uses as its stop
            // condition.
            ie = nPolyPkt;
            return false;// am Ende und keine Seite passt
        }//BeschriftungMoeglich      

        /// <summary>
        /// Draws all contour segments of one elevation in one style. dZ is the elevation when Add_Z
        /// is set; otherwise the lines lie at 0. Returns true on every path.
        /// </summary>
        private bool DrawContourLinesAs(double dZaktuell, CL_melbeVik_ContourStyle clContourStyle)
        {
            bool bDoSpline = false;
            string csText = "";
            double dDiffH = 0.0;


            double dZ = (clContourStyle.Add_Z) ? dZaktuell : 0.0;
            Point3D[] PolyPkt = null;


            if (ContourLines.Count < 1) return true;

            // When DoSpline is set, StepSpline selects the smoothing: below 0 the polylines get
            // the quadratic flag, at 0 the fitting flag, and above 0 the points are resampled by a
            // cubic spline here and drawn as standard polylines.
            bDoSpline = clContourStyle.DoSpline && clContourStyle.StepSpline < 0;

            if (clContourStyle.WithText)
            {
                // The format is "F0" followed by CountDezimal, so CountDezimal 1 gives "F01" and
                // 123.456 becomes 123.5, with the current culture's separator; CountDezimal 0
                // gives "F00" and no decimals.
                csText = dZaktuell.ToString("F0" + clContourStyle.CountDezimal.ToString());
                // Estimated label length is one text height per character plus one; for example,
                // height 2.5 and "123.5" give 2.5 * 6 = 15.
                dDiffH = clContourStyle.TextHeight * (csText.Length + 1);
                // The label spacing is raised to at least twice that length (30 in the example)
                // and written back into the style, so the raised value stays for later calls with
                // that style.
                if (dDiffH * 2.0 >= clContourStyle.DistanceText)
                {
                    clContourStyle.DistanceText = dDiffH * 2.0;
                }//if

            }//if

            // ------------------------------------------------------
            // nur ein einzelnes Segment gefunden
            // ------------------------ ------------------------------      
            if (ContourLines.Count == 1 && !clContourStyle.WithText)
            {
                // A lone segment without a label becomes one two-point polyline; a lone segment
                // with a label goes through the general path below.
                CL_aldenorVDRAW.CreatePolyline2D(m_clVdDocument,
                                             ContourLines[0].Pkt0,
                                             ContourLines[0].Pkt1,
                                             dZ,
                                             clContourStyle.LineWidth,
                                             clContourStyle.FullLayer,
                                             clContourStyle.Color.ColorIndex,
                                             XData_Standard(DGM_XDKZ_ISO)
                                             );
                return true;
            }//if
            // ------------------------------------------------------
            // viel Segmente gefunden
            // ------------------------------------------------------      


            Int32 nPolyPkt = 0; int nLinieBis; Int32 nLinieAb = 0;

            // Splits ContourLines into runs of consecutive entries whose start coincides in plan
            // (IDENT_2D) with the previous end. Only neighbouring entries are joined, so the list
            // order decides the chains. nLinieBis is the first segment of a run, and nLinieAb one
            // past its last.
            do
            {
                nLinieBis = nLinieAb;
                nLinieAb++;


                if (nLinieAb < ContourLines.Count)
                {
                    while (ContourLines[nLinieAb].Pkt0.IDENT_2D(ContourLines[nLinieAb - 1].Pkt1))
                    {
                        nLinieAb++;
                        if (nLinieAb == ContourLines.Count) break;
                    }//while
                }//if

                // A run of n segments gives n + 1 points: the first start followed by every
                // segment end. Example: with segments 0 to 2 chained and segment 3 not, nLinieBis
                // is 0, nLinieAb is 3 and there are four points.
                nPolyPkt = nLinieAb - nLinieBis + 1;
                PolyPkt = new Point3D[nPolyPkt];

                PolyPkt[0] = new Point3D(ContourLines[nLinieBis].Pkt0);
                for (int j = nLinieBis; j < nLinieAb; j++)
                {
                    PolyPkt[j - nLinieBis + 1] = new Point3D(ContourLines[j].Pkt1);
                }//for

                if (clContourStyle.DoSpline && clContourStyle.StepSpline > 0.0)
                {
                    CL_aldenorGeo_Spline clSpline = new CL_aldenorGeo_Spline();
                    Point3D[] ptNewD = null;
                    Int32 anzNewD = 0;

                    // When CubicSpline returns true, its resampled points replace the chain;
                    // otherwise the unsmoothed points are kept.
                    bool err = clSpline.CubicSpline(PolyPkt, nPolyPkt, out ptNewD, out anzNewD, false, clContourStyle.StepSpline);
                    if (err)
                    {
                        PolyPkt = null; PolyPkt = ptNewD;
                        nPolyPkt = anzNewD;

                        ptNewD = null;
                        anzNewD = 0;
                    }//if
                }//if


                // ------------------------------------------------------
                // ohne Text
                // ------------------------------------------------------      
                if (!clContourStyle.WithText)
                {
                    // Without labels, each chain becomes exactly one polyline with the flag chosen
                    // from StepSpline.
                    if (clContourStyle.DoSpline && clContourStyle.StepSpline == 0.0)
                    {
                        VdConstSplineFlag sF = VdConstSplineFlag.SFlagFITTING;
                        CL_aldenorVDRAW.CreatePolyline2D(m_clVdDocument,
                                                     PolyPkt, nPolyPkt,
                                                     dZ,
                                                     sF,
                                                     clContourStyle.LineWidth,
                                                     clContourStyle.FullLayer,
                                                     clContourStyle.Color.ColorIndex,
                                                     XData_Standard(DGM_XDKZ_ISO)
                                                     );
                    }
                    else
                    {
                        VdConstSplineFlag sF = (bDoSpline) ? VdConstSplineFlag.SFlagQUADRATIC : VdConstSplineFlag.SFlagSTANDARD;
                        CL_aldenorVDRAW.CreatePolyline2D(m_clVdDocument,
                                                     PolyPkt, nPolyPkt,
                                                     dZ,
                                                     sF,
                                                     clContourStyle.LineWidth,
                                                     clContourStyle.FullLayer,
                                                     clContourStyle.Color.ColorIndex,
                                                     XData_Standard(DGM_XDKZ_ISO)
                                                     );
                    }//if
                }
                else
                {
                    // ------------------------------------------------------
                    // meine Variablen zum BeschriftungMoeglich 
                    // ------------------------------------------------------      
                    Point3D WeiterAbPkt = new Point3D();
                    Point3D PktAnfang = new Point3D();
                    Point3D Pkt1 = new Point3D();
                    Int32 nLstIndex = 0;
                    Int32 nNear = 0;
                    Int32 nFar = 0;
                    // ------------------------------------------------------
                    // Jetzt traue ich mich
                    // ------------------------------------------------------      
                    bool bIstIsoAn = true;
                    double dAng = 0.0;

                    // Alternates drawing and labelling: nLstIndex is where the next drawn piece
                    // starts, nNear and nFar come back from BeschriftungMoeglich, and Pkt1 and
                    // WeiterAbPkt receive the text start and end.
                    do
                    {
                        if (BeschriftungMoeglich(PolyPkt, nPolyPkt, nLstIndex, ref nNear, ref nFar, bIstIsoAn, Pkt1, WeiterAbPkt, dDiffH, clContourStyle.DistanceText))
                        {
                            bIstIsoAn = false;
                            // PolyPkt[nNear + 1] is briefly replaced by the text start, so the
                            // piece drawn below runs from nLstIndex through nNear and stops at the
                            // label. The count nNear - nLstIndex + 2 covers those points plus the
                            // replaced one, and the vertex is restored right after.
                            PktAnfang.Set(PolyPkt[nNear + 1]);       // letzten Punkt merken
                            PolyPkt[nNear + 1].Set(Pkt1);                 // letzten Punkt ersetzen

                            if (clContourStyle.DoSpline && clContourStyle.StepSpline == 0.0)
                            {
                                VdConstSplineFlag sF = VdConstSplineFlag.SFlagFITTING;

                                CL_aldenorVDRAW.CreatePolyline2D(m_clVdDocument,
                                                             PolyPkt, nLstIndex,
                                                             nNear - nLstIndex + 2,
                                                             dZ,
                                                             sF,
                                                             clContourStyle.LineWidth,
                                                             clContourStyle.FullLayer,
                                                             clContourStyle.Color.ColorIndex,                   
                                                             XData_Standard(DGM_XDKZ_ISO)
                                                             );
                            }
                            else
                            {
                                VdConstSplineFlag sF = (bDoSpline) ? VdConstSplineFlag.SFlagQUADRATIC : VdConstSplineFlag.SFlagSTANDARD;
                                CL_aldenorVDRAW.CreatePolyline2D(m_clVdDocument,
                                                             PolyPkt, nLstIndex,
                                                             nNear - nLstIndex + 2,
                                                             dZ,
                                                             sF,
                                                             clContourStyle.LineWidth,
                                                             clContourStyle.FullLayer,
                                                             clContourStyle.Color.ColorIndex,
                                                             XData_Standard(DGM_XDKZ_ISO)
                                                             );
                            }//if

                    
                            // putting back the polyline
                            PolyPkt[nNear + 1].Set(PktAnfang);

                            // Berechnung des Winkels für eine Verbindunglinie

                            dAng = Math.Atan2(WeiterAbPkt.Y - Pkt1.Y, WeiterAbPkt.X - Pkt1.X);
                            // The label sits at the midpoint of text start and end, rotated along
                            // the chord between them, at height dZ.
                            PktAnfang.X = (WeiterAbPkt.X + Pkt1.X) * .5;
                            PktAnfang.Y = (WeiterAbPkt.Y + Pkt1.Y) * .5;
                            PktAnfang.Z = PolyPkt[nLstIndex].Z;
                            PktAnfang.Z = dZ;

                            // Unless DrawIsoTextNorm is set, the angle is brought into [0, 2π) and
                            // turned by π when it lies in (π/2, 3π/2], so text never reads upside
                            // down. Example: -2.5 becomes 3.78, is turned to 6.92 and wrapped to
                            // 0.64.
                            if (!CL_melbeVik_App.Defaults.DrawIsoTextNorm)
                            {
                                // ------------------------------------------------------
                                //   Winkel nicht kleiner als 0
                                // ------------------------------------------------------
                                while (dAng < 0.0) dAng += 2.0 * Math.PI;

                                // ------------------------------------------------------
                                //   um 180 Grad drehen, damit der Text nicht auf dem Kopf steht
                                // ------------------------------------------------------
                                if (dAng > Math.PI * .5 && dAng <= Math.PI * 1.5)
                                {
                                    dAng += Math.PI;
                                }

                                while (dAng >= 2.0 * Math.PI) dAng -= 2.0 * Math.PI;

                       
                            }//if


                            // ------------------------------------------------------
                            // entweder die Isolinie mit Zahl beschriften
                            // ------------------------------------------------------      
                            CL_aldenorVDRAW.CreateText(m_clVdDocument,
                                                   PktAnfang, csText, (VdConstVerJust)100, (VdConstHorJust)6,
                                                   clContourStyle.TextHeight, dAng, clContourStyle.FullLayer, clContourStyle.Color.ColorIndex,
                                                   XData_Standard(DGM_XDKZ_ISOTXT)
                                                   );
                            // The vertex before nFar is overwritten with the text end, so the next
                            // drawn piece starts where the label ends and the label stays in a
                            // gap. nNear, still below nPolyPkt, keeps the loop going.
                            nLstIndex = nFar - 1;

                            PolyPkt[nLstIndex].Set(WeiterAbPkt);
                            nNear = nLstIndex; // da ist der letzte ermittelte Vorwaertspunkt, der wird hier gebracht sozusagen Nahbereich fertig zeichnen

                        }
                        else
                        {
                            // No further label fits: BeschriftungMoeglich set nNear to nPolyPkt,
                            // so nNear - nLstIndex points cover every remaining point and the loop
                            // ends.
                            if (clContourStyle.DoSpline && clContourStyle.StepSpline == 0.0)
                            {
                                VdConstSplineFlag sF = VdConstSplineFlag.SFlagFITTING;

                                CL_aldenorVDRAW.CreatePolyline2D(m_clVdDocument,
                                                             PolyPkt, nLstIndex,
                                                             nNear - nLstIndex,
                                                             dZ,
                                                             sF,
                                                             clContourStyle.LineWidth,
                                                             clContourStyle.FullLayer,
                                                             clContourStyle.Color.ColorIndex,
                                                             XData_Standard(DGM_XDKZ_ISO)
                                                             );
                            }
                            else
                            {                        
                                VdConstSplineFlag sF = (bDoSpline) ? VdConstSplineFlag.SFlagQUADRATIC : VdConstSplineFlag.SFlagSTANDARD;

                                CL_aldenorVDRAW.CreatePolyline2D(m_clVdDocument,
                                                             PolyPkt, nLstIndex,
                                                             nNear - nLstIndex,
                                                             dZ,
                                                             sF,
                                                             clContourStyle.LineWidth,
                                                             clContourStyle.FullLayer,
                                                             clContourStyle.Color.ColorIndex,
                                                             XData_Standard(DGM_XDKZ_ISO)
                                                             );
                            }//if
                        }//if
                    }
                    while (nNear < nPolyPkt);
                }//if


                PolyPkt = null;
                nPolyPkt = 0;
            }
            while (nLinieAb < ContourLines.Count);
            
            return true;
        }//DrawContourLinesAs

        internal bool DrawContourLines(double dZaktuell, CL_melbeVik_Contours clContourStyles)
        {
            // A missing style set, no segments or no style for this elevation each skip drawing
            // but report success, so CreateContourLines continues with the next elevation.
            if (clContourStyles == null) return true;
            if (ContourLines.Count < 1) return true;

            CL_melbeVik_ContourStyle clContourStyle = clContourStyles.GetStyle(dZaktuell);
            if (clContourStyle == null) return true;

            return DrawContourLinesAs(dZaktuell, clContourStyle);
        }

        // ------------------------------------------------------
        // wird von einer IGL eingehangen ! 
        // ------------------------------------------------------      

        public void CreateContourLines()
        {
            double dZaktuell;
            bool bOK;

            // Steps from MinContour to MaxContour inclusive. Rounding each new value to 6 decimals
            // stops floating-point drift, so with Step 0.1 the values stay 0.1, 0.2, 0.3 rather
            // than 0.30000000000000004, and a MaxContour on the grid is not overshot.
            for (dZaktuell = Application.Contours.MinContour; dZaktuell <= Application.Contours.MaxContour; dZaktuell = Math.Round(dZaktuell + Application.Contours.Step, 6))
            {
                // IsolinienBerechnen refills ContourLines for this elevation, and the drawing
                // methods then read it; a false draw result ends the sweep.
                IsolinienBerechnen(dZaktuell);

                if (ContourLines.Count != 0)
                {
                    bOK = DrawContourLines(dZaktuell, Application.Contours);
                    if (!bOK)
                    {
                        break;
                    }
                }
            }
        }//CreateContourLines

        internal void Prepare_ContourLayerName()
        {
            // All contour layers share a base name built from a resource string and BaseName, and
            // each style appends its LayerExtension. This must run before FullLayer is read;
            // Prepare_DelIsoLayer calls it first.
            string csLay = CL_aldenorVDRAW.CreateLayerName(dorvoVioRes.IDS_LAY_31207, BaseName); // Isolinien 


            for (int i = 0; i < Application.Contours.Count; i++)
            {
                Application.Contours[i].FullLayer = CL_aldenorVDRAW.CreateLayerName(csLay, Application.Contours[i].LayerExtension);
            }//for                         

        }//Prepare_ContourLayerName

        /// <summary>
        /// Returns None when no contour styles exist, Yes when at least one style's layer is
        /// already in the document (marking its DelLayer), and No otherwise. It also refreshes
        /// every FullLayer.
        /// </summary>
        internal DialogResult Prepare_DelIsoLayer()
        {
            if (Application.Contours.Count == 0)
            {
                return DialogResult.None;
            }//if

            bool bLayerDel = false;

            Prepare_ContourLayerName();

            for (int i = 0; i < Application.Contours.Count; i++)
            {
                Application.Contours[i].DelLayer = CL_aldenorVDRAW.LayerExist(Application.Contours[i].FullLayer, m_clVdDocument);

                if (Application.Contours[i].DelLayer)
                {
                    bLayerDel = true;
                }//if                
            }//for     

            if (!bLayerDel)
            {
                return DialogResult.No;
            }

            return DialogResult.Yes;
        }//Prepare_DelIsoLayer

        /// <summary>
        /// Works on the layers marked by the DelLayer flags from Prepare_DelIsoLayer and clears
        /// those flags.
        /// </summary>
        internal void DelIsoLayer(eDgmDelLayer eWhichLayer, eDgmDelLayerItems eWhatToDelete)
        {
            double dZ;

            switch (eWhichLayer)
            {
                case eDgmDelLayer.All:
                    for (int i = 0; i < Application.Contours.Count; i++)
                    {
                        if (Application.Contours[i].DelLayer)
                        {
                            // With OnlyDGM the layer is searched twice, for tagged polylines and
                            // for tagged labels; with All the first call already empties the
                            // layer.
                            DropOnLayer(Application.Contours[i].FullLayer, DGM_XDKZ_ISO, eWhatToDelete);

                            if (eWhatToDelete == eDgmDelLayerItems.OnlyDGM) DropOnLayer(Application.Contours[i].FullLayer, DGM_XDKZ_ISOTXT, eWhatToDelete);

                            Application.Contours[i].DelLayer = false;

                            // Later styles that share this layer are unmarked, so each layer is
                            // cleared once.
                            for (int j = i + 1; j < Application.Contours.Count; j++)
                            {
                                if (Application.Contours[j].FullLayer.Equals(Application.Contours[i].FullLayer)) Application.Contours[j].DelLayer = false;
                            }//for
                        }//if
                    }//if
                    break;

                // Row visits only the styles that GetStyle returns for elevations from MinContour
                // to MaxContour in Step increments; flags of styles reached by no elevation are
                // left as they are.
                case eDgmDelLayer.Row:
                    dZ = Application.Contours.MinContour;
                    while (dZ <= Application.Contours.MaxContour)
                    {
                        var clContourStyle = Application.Contours.GetStyle(dZ);
                        if (clContourStyle != null)
                        {
                            if (clContourStyle.DelLayer)
                            {
                                DropOnLayer(clContourStyle.FullLayer, DGM_XDKZ_ISO, eWhatToDelete);

                                if (eWhatToDelete == eDgmDelLayerItems.OnlyDGM) DropOnLayer(clContourStyle.FullLayer, DGM_XDKZ_ISOTXT, eWhatToDelete);

                                clContourStyle.DelLayer = false;

                                for (int j = 0; j < Application.Contours.Count; j++)
                                {
                                    if (Application.Contours[j].FullLayer.Equals(clContourStyle.FullLayer)) Application.Contours[j].DelLayer = false;
                                }//for
                            }//if
                        }//if

                        dZ += Application.Contours.Step;
                    }//while

                    break;
                // Keeps every existing entity and only resets the flags.
                case eDgmDelLayer.OnlyFile_NoDeleted:
                    for (int i = 0; i < Application.Contours.Count; i++)
                    {
                        Application.Contours[i].DelLayer = false;
                    }//for
                    break;
            }//switch
        }//DelIsoLayer

        /// <summary>
        /// Maps the check result to the caller's flow: no styles gives Cancel, and nothing to
        /// delete gives OK without a dialog. Otherwise the user picks what to delete, and
        /// cancelling that dialog gives Cancel.
        /// </summary>
        public DialogResult Dlg_DelIsoLayer()
        {
            DialogResult eLayerDel = Prepare_DelIsoLayer();
            if (eLayerDel == DialogResult.None)
            {
                return DialogResult.Cancel;
            }//if

            if (eLayerDel == DialogResult.No)
            {
                return DialogResult.OK;
            }//if

            Frm_melbeVik_DelLayerIso clDlg = new Frm_melbeVik_DelLayerIso();
            if (clDlg.ShowDialog() != DialogResult.OK) return DialogResult.Cancel;

            DelIsoLayer(clDlg.DelLayer, clDlg.DelLayerItems);

            return DialogResult.OK;
        }//Dlg_DelIsoLayer

        /// <summary>
        /// Runs the contour command as a loop of settings dialog, clean-up of existing contour
        /// layers, drawing, and a yes/no question whether to run again. Cancelling either dialog,
        /// or having no contour styles, leaves the loop without drawing. Returns true in every
        /// case.
        /// </summary>
        public bool Action_CreateContourLines(string csLayer)
        {
            DialogResult eResult;

            // The dialog receives the lowest and highest point heights and is reused on every pass
            // of the loop.
            Frm_melbeVik_Isolinien clDlg = new Frm_melbeVik_Isolinien(m_clVdDocument, Application, E_melbeVik_DlgColor.ShowBoth, Punkte.m_dZ_min, Punkte.m_dZ_max);


            // ------------------------------------------------------
            // Hier der Schleifenstart
            // ------------------------------------------------------      
            eResult = DialogResult.OK;
            do
            {
                if (clDlg.ShowDialog() != DialogResult.OK) break;

                eResult = Dlg_DelIsoLayer();
                if (eResult == DialogResult.Cancel) break;

                CreateContourLines();

                eResult = MessageBox.Show(dorvoVioRes.IDS_DGM_32460, dorvoVioRes.IDS_DGM_30102, MessageBoxButtons.YesNo);

                // DlgResult = yes, Dialog aufmachen und verschiedene Isolinien rechnen
                // DlgResult = no, aus der Isolinien Funktion rausspringen
            } while (eResult == DialogResult.Yes);

            return true;
        }//Action_CreateContourLines


        /// <summary>
        /// Builds one polyface over the grid, with vertices row by row and one quad per cell.
        /// Points not to be considered get dNullValue as height.
        /// </summary>
        public void DrawGridNet(string csLayer, double dNullValue, double dScaleZ)
        {
            int a, b, c, d;
            Point3D Pkt = new Point3D();
            int nPktIdx = -1;
            int nOldInd = 255;
            int i = 0;
            int nAnz = 0;
            double dProg = 0.0;



            // A grid whose (CountYH + 1) * (CountXR + 1) reaches 32767 is refused with an error
            // message and nothing is drawn; 180 × 180 points give 181 * 181 = 32761 and pass.
            if ((CountYH + 1) * (CountXR + 1) >= 32767)
            {
                CL_aldenorVDRAW.MsgErrCommand(m_clVdDocument, dorvoVioRes.IDS_DGM_32297, null);
                return;
            }//if     


            CL_aldenorVDRAW.AddNewLayer(csLayer, m_clVdDocument);


            // ------------------------------------------------------
            // Start Meter Progress
            // ------------------------------------------------------       
            m_clVdDocument.MeterProgress.start(String.Empty, 100);
            m_clVdDocument.MeterProgress.SetProgressBarPercent(dProg);

            // The mesh is prepared with the document's defaults and added to the active layout
            // only at the end, after all vertices and faces are in.
            vdPolyface clPF = new vdPolyface();
            clPF.SetUnRegisterDocument(m_clVdDocument);
            clPF.setDocumentDefaults();

            // Vertices are appended row by row, so grid point (k, j) becomes vertex j * CountXR +
            // k; the face numbers below rely on that order.
            for (int j = 0; j < CountYH; ++j)
            {
                for (int k = 0; k < CountXR; ++k)
                {
                    nPktIdx = GetIndex(k, j);

                    Pkt.Set(Punkte[nPktIdx].Koordinaten);

                    if (Punkte[nPktIdx].Beruecksichtigen == false)
                    {
                        Pkt.Z = dNullValue;
                    }//if

                    Pkt.Z *= dScaleZ;
                    clPF.VertexList.Add(new gPoint(Pkt.X, Pkt.Y, Pkt.Z));

                }//for

                dProg = i * 100.0 / nAnz / 2.0;
                m_clVdDocument.MeterProgress.SetProgressBarPercent(dProg);

                System.Windows.Forms.Application.DoEvents();
            }//for

            i = -1;
            // The second half of the progress bar counts faces and starts at 50%.
            nAnz = CountYH * CountXR;

            for (int m = 0; m < CountYH - 1; ++m)
            {
                for (int n = 0; n < CountXR - 1; ++n)
                {
                    // Face corners are 1-based vertex numbers in the order (n, m), (n + 1, m), (n
                    // + 1, m + 1), (n, m + 1). Example: CountXR 3 and cell m = 0, n = 0 give 1, 2,
                    // 5, 4, which are vertices 0, 1, 4, 3.
                    a = m * CountXR + n + 1;
                    b = m * CountXR + n + 1 + 1;
                    c = (m + 1) * CountXR + n + 1 + 1;
                    d = (m + 1) * CountXR + n + 1;


                    // With colouring on, the cell colour comes from ColorScales for the mean of
                    // the four unscaled corner heights, with excluded corners counting as
                    // dNullValue; 10, 12, 14 and one excluded corner with dNullValue 0 give 9.
                    // With colouring off, every face keeps colour index 255.
                    if (Application.m_bShowMitFarbe)
                    {
                        double dColVal = 0.0;
                        double dColValTemp = 0.0;

                        // ------------------------------------------------------
                        // LeftBottom
                        // ------------------------------------------------------      
                        nPktIdx = GetIndex(n, m);
                        dColValTemp = Punkte[nPktIdx].Koordinaten.Z;
                        if (Punkte[nPktIdx].Beruecksichtigen == false)
                        {
                            dColValTemp = dNullValue;
                        }
                        dColVal += dColValTemp;
                        // ------------------------------------------------------
                        // RightBottom
                        // ------------------------------------------------------      
                        nPktIdx = GetIndex(n + 1, m);
                        dColValTemp = Punkte[nPktIdx].Koordinaten.Z;
                        if (Punkte[nPktIdx].Beruecksichtigen == false)
                        {
                            dColValTemp = dNullValue;
                        }
                        dColVal += dColValTemp;
                        // ------------------------------------------------------
                        // LeftTop
                        // ------------------------------------------------------      
                        nPktIdx = GetIndex(n, m + 1);
                        dColValTemp = Punkte[nPktIdx].Koordinaten.Z;
                        if (Punkte[nPktIdx].Beruecksichtigen == false)
                        {
                            dColValTemp = dNullValue;
                        }
                        dColVal += dColValTemp;
                        // ------------------------------------------------------
                        // RightTop
                        // ------------------------------------------------------      
                        nPktIdx = GetIndex(n + 1, m + 1);
                        dColValTemp = Punkte[nPktIdx].Koordinaten.Z;
                        if (Punkte[nPktIdx].Beruecksichtigen == false)
                        {
                            dColValTemp = dNullValue;
                        }
                        dColVal += dColValTemp;


                        dColVal *= 0.25;

                        nOldInd = Application.ColorScales.GetColorIndex(dColVal);
                    }//if

                    i++;
                    clPF.AddFaceItem(a,
                                     b,
                                     c,
                                     d,
                                     nOldInd);
                }//for

                dProg = (nAnz + i) * 100.0 / nAnz / 2.0;
                m_clVdDocument.MeterProgress.SetProgressBarPercent(dProg);
            }//for

            // ------------------------------------------------------
            // Stop Meter Progress
            // ------------------------------------------------------      
            m_clVdDocument.MeterProgress.stop();

            // The layer added at the start is looked up by name and assigned before the mesh goes
            // into the active layout and the view is redrawn.
            clPF.Layer = m_clVdDocument.Layers.FindName(csLayer);
            CL_aldenorVDRAW.AddToActiveLayoutEntities(m_clVdDocument, clPF);

            m_clVdDocument.Redraw(true);
        }//DrawGridNet
    }//class
}//namespace
