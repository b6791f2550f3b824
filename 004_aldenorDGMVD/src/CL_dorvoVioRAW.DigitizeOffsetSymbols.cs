/*
 * Command-line digitizing and editing commands for a VectorDraw document. CmdLineDlg_Digitize is a
 * keyword menu that runs one digitizing mode at a time, including a combined 3D polygon built from
 * picked block insertion points and 3D lines, with checks on its end heights. Other methods offset
 * a picked polyline to a side chosen by a click, place a point-symbol block at selected points,
 * and replace one block symbol by another. They share the document in m_clVdDocument and the
 * current digitizing settings m_csAktDigiLayer, m_csAktDigiPktSymbol, m_dAktDigiMassstab and
 * m_dAktDigiHoehe. Each prompt text is set before a user call and cleared with Prompt(null)
 * afterwards.
 */
using System;
using System.Collections.Generic;

using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.Constants;

using VectorDraw.Geometry;
using VectorDraw.Actions;

using aldenor.VDRAW;
using aldenor.GEO;
using aldenor.DGM;
using System.Windows.Forms;

namespace aldenor.DGM_VD
{
    public partial class CL_dorvoVioRAW : CL_melbeVik
    {
        /// <summary>
        /// Builds a 3D polygon in two phases. First the user picks one entity. Then further
        /// entities are picked by clicking, and keywords are accepted. The first and last heights
        /// are checked against a range entered up front, heights between them are filled through
        /// InterpoliereUndefHoehen, and the result is drawn on m_csAktDigiLayer. The outer do loop
        /// runs the whole command again each time the user answers Yes at the end.
        /// </summary>
        internal void CmdLineDlg_DigitizeKombiPolygon()
        {
            // Holds the result of the latest prompt; after the first pick loop it decides whether
            // a polygon was started at all.
            VectorDraw.Actions.StatusCode status = StatusCode.cmdFail;
            double dMin = 0.0;
            double dMax = 0.0;

            // Both bounds must be entered; escaping either prompt returns before anything is
            // highlighted or drawn. The range is inclusive, so a height equal to dMin or dMax
            // passes the checks below.
            m_clVdDocument.Prompt(Properties.dorvoVioRes.IDS_DGM_32169);      
            status = m_clVdDocument.ActionUtility.getUserDouble(out dMin);      
            m_clVdDocument.Prompt(null);

            if (status != StatusCode.cmdOk) return;

            m_clVdDocument.Prompt(Properties.dorvoVioRes.IDS_DGM_32170);       
            status = m_clVdDocument.ActionUtility.getUserDouble(out dMax);      
            m_clVdDocument.Prompt(null);

            if (status != StatusCode.cmdOk) return;

            bool bNeu = true;

            // Every picked entity is recorded so the cleanup under Ende can switch all highlights
            // off with one call.
            List<vdHandle> HighlightList = new List<vdHandle>();

            // Pkt3D collects the polygon vertices. PolylineForCalc, declared below, is the handle
            // of the preview drawn from them, which is deleted and recreated after each change.
            PolyLine3D Pkt3D = new PolyLine3D();            
            string csMessagString = Properties.dorvoVioRes.IDS_DGM_32171;

            DialogResult eDlgRes = DialogResult.Cancel;

            vdHandle PolylineForCalc = null;

            gPoint gPkt = null;
            vdFigure Figure = null;

            // Keywords accepted in the second phase instead of a point: height, close and back.
            string[] ReadKeys = { Properties.dorvoVioRes.KeyWord_Hoehe, Properties.dorvoVioRes.KeyWord_Schliessen, Properties.dorvoVioRes.KeyWord_Zurueck };

            do
            {
                bNeu = true;

                // Repeats the entity prompt until a usable block or line has been added or the
                // prompt fails. An entity of any other type, or a block without an insertion
                // position, just leads to the prompt again.
                while (bNeu == true)
                {
                    m_clVdDocument.Prompt(csMessagString);
                    status = m_clVdDocument.ActionUtility.getUserEntity(out Figure, out gPkt);
                    m_clVdDocument.Prompt(null);

                    if (status == StatusCode.cmdOk)
                    {
                        // A block reference adds only its insertion point. No preview is drawn for
                        // this first single vertex.
                        if (CL_aldenorVDRAW.IsBlockRefObject(Figure))
                        {
                            Point3D Pkt;
                            if (CL_aldenorVDRAW.GetBlockRefInsertPosition(Figure, out Pkt))
                            {
                                CL_aldenorVDRAW.HighLightEntity(m_clVdDocument, Figure.Handle, true);
                                Pkt3D.Add(Pkt);
                                HighlightList.Add(Figure.Handle);
                                bNeu = false;
                            }
                        }
                        else if (CL_aldenorVDRAW.Is3DLineObject(Figure))
                        {
                            PolyLine3D polyline = CL_aldenorVDRAW.GetPolyVekFromEntity(Figure, false);
                            if (polyline != null)
                            {
                            
                                // Osnap is forced to END so the second click lands on an end of
                                // the picked line, and it is restored whatever that prompt
                                // returns.
                                OsnapMode clSave = m_clVdDocument.osnapMode;
                                m_clVdDocument.osnapMode = OsnapMode.END;
                                    
                                m_clVdDocument.Prompt(Properties.dorvoVioRes.IDS_DGM_32173);      
                                status = m_clVdDocument.ActionUtility.getUserPoint(out gPkt);     
                                m_clVdDocument.Prompt(null);

                                m_clVdDocument.osnapMode = clSave;

                                // If the end-point prompt fails, bNeu stays true and the entity
                                // prompt starts over with nothing added.
                                if (status == StatusCode.cmdOk)
                                {
                                    Point3D Pkt = new Point3D(gPkt.x, gPkt.y, gPkt.z);

                                    // The clicked end becomes the start of the polygon. For a line
                                    // A→B clicked at B, the vertices are reversed to B→A. A click
                                    // that does not match the last vertex under IDENT_3D keeps the
                                    // stored direction.
                                    if (Pkt.IDENT_3D(polyline[polyline.Count - 1]))
                                        polyline.Invers();

                                    Pkt3D.Append(polyline);
                                    CL_aldenorVDRAW.HighLightEntity(m_clVdDocument, Figure.Handle, true);
                                    HighlightList.Add(Figure.Handle);

                                    PolylineForCalc = CL_aldenorVDRAW.CreatePolyline3D(m_clVdDocument, Pkt3D, m_csAktDigiLayer, 0, null);

                                    bNeu = false;
                                }
                            }
                        }
                    }
                    else
                    {
                        // A failed entity prompt leaves status not OK, which skips the rest of the
                        // pass and ends the outer loop through the else branch below.
                        bNeu = false;
                    }
                }

                if (status == StatusCode.cmdOk)
                {                                     
                    // Pkt3D[0] exists here because the first phase ends with OK only right after
                    // Add or Append.
                    csMessagString = string.Format(System.Globalization.CultureInfo.InvariantCulture, Properties.dorvoVioRes.IDS_DGM_32175, Pkt3D[0].Z);
                    m_clVdDocument.Prompt("\r\n" + csMessagString);
                    m_clVdDocument.Prompt(null);
				    
					// An out-of-range first height is replaced by a value from
					// CmdLineDlg_DigiGetHoehe. That method edits m_dAktDigiHoehe by ref, so the
					// entry also becomes the shared current height. The inner do runs once and
					// does not check the new value against the range. Cancel jumps to Ende, which
					// discards the preview and highlights without drawing a polygon.
					if ((Pkt3D[0].Z < dMin) || (Pkt3D[0].Z > dMax)) {

                        bNeu = true;
                        do
                        {
                            status = CmdLineDlg_DigiGetHoehe(Properties.dorvoVioRes.IDS_DGM_32179, ref m_dAktDigiHoehe);
                            if (status == StatusCode.cmdCancel) goto Ende;

                            Pkt3D[0].Z = m_dAktDigiHoehe;
                            bNeu = false;
                            csMessagString = string.Format(System.Globalization.CultureInfo.InvariantCulture, Properties.dorvoVioRes.IDS_DGM_32175, Pkt3D[0].Z);
                            m_clVdDocument.Prompt("\r\n" + csMessagString);
                            m_clVdDocument.Prompt(null);
                        } while (bNeu == true);
                    }

                    // Second phase. The loop is left only through the close keyword's break, so
                    // picks, height edits and back steps can follow in any order until then.
                    bNeu = true;
                    do
                    {
                        csMessagString = string.Format(System.Globalization.CultureInfo.InvariantCulture, Properties.dorvoVioRes.IDS_DGM_32174, Pkt3D[Pkt3D.Count - 1].Z);
                        m_clVdDocument.Prompt(csMessagString);
                        // Keywords are set before each getUserPoint so typed input comes back as a
                        // string and a click as a gPoint.
                        m_clVdDocument.ActionUtility.SetAcceptedStringValues(ReadKeys, null);
                        object UserSelObject = m_clVdDocument.ActionUtility.getUserPoint(); 
                        m_clVdDocument.Prompt(null);

                        if (UserSelObject is string)
                        {
                            string csKeyWord = (string)UserSelObject;

                            if (csKeyWord.Equals(KeyWord(Properties.dorvoVioRes.KeyWord_Hoehe)))
                            {                               
                                // Changes the Z of the last vertex only. The preview is not
                                // redrawn here, so it shows the new height after the next change.
                                status = CmdLineDlg_DigiGetHoehe(Properties.dorvoVioRes.IDS_DGM_32180, ref m_dAktDigiHoehe);
                                
                                if (status == StatusCode.cmdOk)
                                    Pkt3D[Pkt3D.Count - 1].Z = m_dAktDigiHoehe;
                            }
                            else if (csKeyWord.Equals(KeyWord(Properties.dorvoVioRes.KeyWord_Schliessen)))
                            {
                                // Closing swaps the preview for a closed one and leaves its handle
                                // set; that preview is deleted again just before the final
                                // polyline is created.
                                if (PolylineForCalc != null) CL_aldenorVDRAW.DeleteEntity(m_clVdDocument, PolylineForCalc); 
                                Pkt3D.Closed = true;
                                bNeu = false;
                                PolylineForCalc = CL_aldenorVDRAW.CreatePolyline3D(m_clVdDocument, Pkt3D, m_csAktDigiLayer, 0, null);
                                status = StatusCode.cmdCancel;
                                m_clVdDocument.Redraw(true);
                                break;
                            }
                            else if (csKeyWord.Equals(KeyWord(Properties.dorvoVioRes.KeyWord_Zurueck)) && (Pkt3D.Count > 1))
                            {
                                // The guard Count > 1 keeps the first vertex, so Pkt3D[0] stays
                                // valid. Only one vertex is removed even when the last pick
                                // appended a whole line, and that entity's highlight stays until
                                // Ende.
                                if (PolylineForCalc != null) CL_aldenorVDRAW.DeleteEntity(m_clVdDocument, PolylineForCalc);
                                Pkt3D.RemoveAt(Pkt3D.Count - 1);
                                PolylineForCalc = CL_aldenorVDRAW.CreatePolyline3D(m_clVdDocument, Pkt3D, m_csAktDigiLayer, 0, null);
                                m_clVdDocument.Redraw(true);
                            }
                        }
                        else if (UserSelObject is gPoint)
                        {
                            gPkt = (gPoint)UserSelObject;
                            // A click becomes a crossing selection at that single point. It counts
                            // only when exactly one entity is hit; zero or several hits are
                            // ignored and the prompt repeats.
                            gPoints probePoints = new gPoints();
                            probePoints.Add(gPkt);
                            vdSelection selection = new vdSelection();
                            selection.SetUnRegisterDocument(m_clVdDocument);
                            selection.RemoveAll();
                            selection.Select(VectorDraw.Render.RenderSelect.SelectingMode.Crossing, probePoints);
                            if (selection.Count == 1)
                            {
                                Figure = selection[0];
                                if (CL_aldenorVDRAW.IsBlockRefObject(Figure))
                                {
                                    Point3D Pkt;
                                    if (CL_aldenorVDRAW.GetBlockRefInsertPosition(Figure, out Pkt))
                                    {
                                        if (PolylineForCalc != null) CL_aldenorVDRAW.DeleteEntity(m_clVdDocument, PolylineForCalc);
                                        CL_aldenorVDRAW.HighLightEntity(m_clVdDocument, Figure.Handle, true);
                                        Pkt3D.Add(Pkt);
                                        HighlightList.Add(Figure.Handle);
                                        PolylineForCalc = CL_aldenorVDRAW.CreatePolyline3D(m_clVdDocument, Pkt3D, m_csAktDigiLayer, 0, null);
                                    }
                                }
                                else if (CL_aldenorVDRAW.Is3DLineObject(Figure))
                                {
                                    PolyLine3D polyline = CL_aldenorVDRAW.GetPolyVekFromEntity(Figure, false);
                                    if (polyline != null)
                                    {
                                        if (PolylineForCalc != null) CL_aldenorVDRAW.DeleteEntity(m_clVdDocument, PolylineForCalc);                                        

                                        // The line is turned so that its end nearer in 2D to the
                                        // current last vertex comes first. With last vertex (0,0)
                                        // and a line from (10,0) to (5,0), the distances are 5 to
                                        // its end and 10 to its start, so it is reversed and (5,0)
                                        // follows (0,0).
                                        if ((Pkt3D[Pkt3D.Count - 1].Distance2D(polyline[polyline.Count - 1])) <
                                           (Pkt3D[Pkt3D.Count - 1].Distance2D(polyline[0])))
                                            polyline.Invers();

                                        Pkt3D.Append(polyline);
                                        CL_aldenorVDRAW.HighLightEntity(m_clVdDocument, Figure.Handle, true);
                                        HighlightList.Add(Figure.Handle);

                                        PolylineForCalc = CL_aldenorVDRAW.CreatePolyline3D(m_clVdDocument, Pkt3D, m_csAktDigiLayer, 0, null);                                        
                                    }
                                }
                            }
                        }
                    } while (bNeu == true);

                    // Reports the last height and applies the same inclusive range check as for
                    // the first vertex. Cancel here also jumps to Ende.
                    csMessagString = string.Format(System.Globalization.CultureInfo.InvariantCulture, Properties.dorvoVioRes.IDS_DGM_32176, Pkt3D[Pkt3D.Count - 1].Z);
                    m_clVdDocument.Prompt("\r\n" + csMessagString);
                    m_clVdDocument.Prompt(null);

                    if ((Pkt3D[Pkt3D.Count - 1].Z < dMin) || (Pkt3D[Pkt3D.Count - 1].Z > dMax))
                    {
                        
                        bNeu = true;
                        do
                        {
                            status = CmdLineDlg_DigiGetHoehe(Properties.dorvoVioRes.IDS_DGM_32181, ref m_dAktDigiHoehe);
                            if (status == StatusCode.cmdCancel) goto Ende;

                            Pkt3D[Pkt3D.Count - 1].Z = m_dAktDigiHoehe;
                            bNeu = false;
                            csMessagString = string.Format(System.Globalization.CultureInfo.InvariantCulture, Properties.dorvoVioRes.IDS_DGM_32176, Pkt3D[Pkt3D.Count - 1].Z);
                            m_clVdDocument.Prompt("\r\n" + csMessagString);
                            m_clVdDocument.Prompt(null);
                        } while (bNeu == true);
                    }

                    // Reached only after both end heights are inside the range or replaced by a
                    // user entry; the whole vertex list and the range are passed on.
                    InterpoliereUndefHoehen(Pkt3D, dMin, dMax);

                    // This polyline is the final result and replaces the preview. Clearing the
                    // handle keeps the cleanup under Ende from deleting it. Only an unfinished
                    // preview reaches Ende with a non-null handle.
                    if (PolylineForCalc != null) CL_aldenorVDRAW.DeleteEntity(m_clVdDocument, PolylineForCalc);
                    PolylineForCalc = CL_aldenorVDRAW.CreatePolyline3D(m_clVdDocument, Pkt3D, m_csAktDigiLayer, 0, null);

                    PolylineForCalc = null;

                Ende:
                    if (PolylineForCalc != null) CL_aldenorVDRAW.DeleteEntity(m_clVdDocument, PolylineForCalc);

                    CL_aldenorVDRAW.HighLightEntities(m_clVdDocument, HighlightList, false);
                    HighlightList.Clear();
                    Pkt3D = new PolyLine3D();
                    csMessagString = Properties.dorvoVioRes.IDS_DGM_32171;

                    // Reached both after a finished polygon and after a cancelled height entry. Yes
                    // starts another polygon; any other answer ends the command.
                    eDlgRes = CL_aldenorVDRAW.QueryYesNo(m_clVdDocument, Properties.dorvoVioRes.IDS_DGM_32182, true);
                }
                else
                {
                    // The first pick was cancelled, so the command ends without asking for another
                    // polygon.
                    eDlgRes = DialogResult.Cancel;
                }

            } while (eDlgRes == DialogResult.Yes);
        }

        /// <summary>
        /// Top-level digitizing menu. Each chosen mode runs to its own end and then the menu is
        /// shown again. A null from getUserString or the exit keyword ends the loop. Input matching
        /// no branch, including the KeyWord_SOnstige value passed with the keyword list, leaves
        /// status OK and repeats the menu.
        /// </summary>
        public void CmdLineDlg_Digitize()
        {
            string csInput = string.Empty;
            StatusCode status = StatusCode.cmdFail;
            
            string[] ReadKeys = {    Properties.dorvoVioRes.KeyWord_PUnkt,
                                    Properties.dorvoVioRes.KeyWord_POlygon,
                                    Properties.dorvoVioRes.KeyWord_Kpoly,
                                    Properties.dorvoVioRes.KeyWord_Verbinde,
                                    Properties.dorvoVioRes.KeyWord_eXit};

            do
            {
                m_clVdDocument.Prompt(Properties.dorvoVioRes.IDS_DGM_32148);         
                m_clVdDocument.ActionUtility.SetAcceptedStringValues(ReadKeys, KeyWord(Properties.dorvoVioRes.KeyWord_SOnstige));

                csInput = m_clVdDocument.ActionUtility.getUserString();
                m_clVdDocument.Prompt(null);

                // A null input ends the menu without the message that the exit keyword prints.
                if (csInput == null) break;

                status = StatusCode.cmdOk;

                if (csInput.Equals(KeyWord(Properties.dorvoVioRes.KeyWord_eXit)))
                {
                    m_clVdDocument.Prompt("\r\n" + Properties.dorvoVioRes.IDS_DGM_30203);
                    m_clVdDocument.Prompt(null);
                    status = StatusCode.cmdCancel;
                }

                else if (csInput.Equals(KeyWord(Properties.dorvoVioRes.KeyWord_PUnkt)))
                {
                    CmdLineDlg_DigitizePoints();
                    status = StatusCode.cmdOk;
                }
                else if (csInput.Equals(KeyWord(Properties.dorvoVioRes.KeyWord_POlygon)))
                {
                    CmdLineDlg_DigitizePolygon();
                    status = StatusCode.cmdOk;
                }
                else if (csInput.Equals(KeyWord(Properties.dorvoVioRes.KeyWord_Kpoly)))
                {
                    CmdLineDlg_DigitizeKombiPolygon();
                    status = StatusCode.cmdOk;
                }
                else if (csInput.Equals(KeyWord(Properties.dorvoVioRes.KeyWord_Verbinde)))
                {
                    CmdLineDlg_Poly3D_Combine();
                    status = StatusCode.cmdOk;
                }

            } while (status == StatusCode.cmdOk);
        }
        /// <summary>
        /// Asks for one point and lets GetSideOfPoly set bLinks from the side of clPolyPkt on which
        /// the point lies. A null prompt result returns Cancel with bLinks left true; any other
        /// result returns OK. The method is static and works only on the document passed in.
        /// </summary>
        internal static System.Windows.Forms.DialogResult CmdLineDlg_GetSeiteVonPoly(vdDocument clVdDocument, PolyLine3D clPolyPkt, out bool bLinks)
        {
            bLinks = true;

            clVdDocument.Prompt(Properties.dorvoVioRes.IDS_DGM_32127);      
            object selObj = clVdDocument.ActionUtility.getUserPoint();      
            clVdDocument.Prompt(null);

            if (selObj == null) return System.Windows.Forms.DialogResult.Cancel;

            VectorDraw.Geometry.gPoint g = (VectorDraw.Geometry.gPoint)selObj;
            CL_aldenorVDRAW.GetSideOfPoly(new Point3D(g.x, g.y, g.z), clPolyPkt, out bLinks);
            return System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// Copies layer, side and step from a BoeschParameter into a new offset parameter. Colour
        /// comes from m_nFarbe and the horizontal distance from m_dBreite. Vertical distance and
        /// pen width are zero, thinning is off, and angle, tolerance and generalisation radius get
        /// fixed values with no polyline attached.
        /// </summary>
        private CL_aldenorPolyOffsetParameter CreateOffsetParameterFrom(CL_melbeVik_BoeschParameter clFromItem)
        {
            CL_aldenorPolyOffsetParameter offsetParameter = new CL_aldenorPolyOffsetParameter();
            offsetParameter.m_csLayer = clFromItem.m_csLayer;
            offsetParameter.m_nColorIndex = clFromItem.m_nFarbe;
            offsetParameter.m_dPenWidth = 0.0;
            offsetParameter.m_bDoLinksVomPolygon = clFromItem.m_bDoLinksVomPolygon;
            offsetParameter.m_dStep = clFromItem.m_dStep;
            offsetParameter.m_dHorizDist = clFromItem.m_dBreite;
            offsetParameter.m_dVertDist = 0.0;
            offsetParameter.m_eAusduennen = CL_aldenorPolyOffsetParameter.eAusduennen.Aus;
            offsetParameter.m_dMaxWkl = 0.5;
            offsetParameter.m_dToleranz = 0.00001;
            offsetParameter.m_clPoly = null;
            offsetParameter.m_bGeneralisieren = false;
            offsetParameter.m_dGeneralisierungsRadius = 0.01;
            return offsetParameter;
        }

        /// <summary>
        /// Each pass picks a polyline, asks for the side with a click, lets the dialog edit the
        /// parameters, computes the offset with Poly3D_Versetzen and draws the results. The loop
        /// ends when GetPolygon_LineArc returns null. A pick with fewer than two vertices, or a
        /// cancelled side prompt, returns from the whole command, not just the pass.
        /// </summary>
        public void melbeVik_Poly3D_Versetzen(CL_aldenorPolyOffsetParameter clOffsetParameter)
        {
            vdHandle polyHandle = null;
            // Starts as the active layer. Once a pass sets a non-empty parameter layer, later
            // passes keep that layer even if their own parameter layer is empty.
            string originalLayer = m_clVdDocument.ActiveLayer.Name;

            while ((polyHandle = CL_aldenorVDRAW.GetPolygon_LineArc(m_clVdDocument, Properties.dorvoVioRes.IDS_DGM_32117)) != null)
            {      
                // extract user given object as polyline
                PolyLine3D poly = CL_aldenorVDRAW.GetPolyVekFromEntity(m_clVdDocument, polyHandle, false);
                if (poly == null || poly.Count < 2)
                {
                    CL_aldenorVDRAW.HighLightEntity(m_clVdDocument, polyHandle, false);
                    m_clVdDocument.Prompt("\r\n" + Properties.dorvoVioRes.IDS_DGM_32363);
                    m_clVdDocument.Prompt(null);
                    return;                    
                }

                // if polygon is a polyline select left or right bank
                bool bLinks = true;
                if (CmdLineDlg_GetSeiteVonPoly(m_clVdDocument, poly, out bLinks) != System.Windows.Forms.DialogResult.OK)
                {
                    CL_aldenorVDRAW.HighLightEntity(m_clVdDocument, polyHandle, false);
                    m_clVdDocument.Prompt("\r\n" + Properties.dorvoVioRes.IDS_DGM_30203);
                    m_clVdDocument.Prompt(null);
                    return;
                }
                // The clicked side overrides the parameter before the dialog opens, so the dialog
                // shows it.
                clOffsetParameter.m_bDoLinksVomPolygon = bLinks;

                // show
                Frm_melbeVik_Poly3D_Versetzen dlg = new Frm_melbeVik_Poly3D_Versetzen(this, clOffsetParameter);

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // The dialog's parameters replace clOffsetParameter and are handed to the
                    // dialog in the next pass.
                    clOffsetParameter = dlg.OffsetParameter;
                    List<Line3D> clHilfsLine = new List<Line3D>();

                    // Forced after the dialog. The tolerance of 1e-9 is the one used by the Weg
                    // thinning below, so a tolerance set in the dialog does not reach it.
                    clOffsetParameter.m_dGeneralisierungsRadius = 0.01;
                    clOffsetParameter.m_dToleranz = 0.000000001;

                    PolyLine3D myPoly;
                    if (CL_aldenorVDRAW.Poly3D_Versetzen(poly, out myPoly, out clHilfsLine,  
                                                      clOffsetParameter))
                    {
                        // Opened only after a successful offset; all entities created until
                        // Undo("end") form one undo step.
                        m_clVdDocument.CommandAction.Undo("begin");

                        if (!string.IsNullOrEmpty(clOffsetParameter.m_csLayer))
                            originalLayer = clOffsetParameter.m_csLayer;
                        
                        if ((dlg.PlotHilfslinien == true) && (clHilfsLine.Count > 0)) {
                            for (int i = 0; i < clHilfsLine.Count; i++)
                            {
                                // Zero-length helper lines are skipped; the others are drawn from
                                // Pkt1 to Pkt0 with the result layer and colour.
                                if (!clHilfsLine[i].Pkt0.IDENT_3D(clHilfsLine[i].Pkt1))
                                    CL_aldenorVDRAW.CreatePolyline3D(m_clVdDocument, clHilfsLine[i].Pkt1, clHilfsLine[i].Pkt0, 
                                                                 originalLayer, clOffsetParameter.m_nColorIndex, null);
                            }
                        }

                        // if input was polyline keep it
                        if ((dlg.PlotPolygon) && (poly.Count > 1)) {
                            string OtherLayer;
                            int iColor;                   
                            CL_aldenorVDRAW.GetLayerAndColor(m_clVdDocument, polyHandle, out OtherLayer, out iColor);
                            CL_aldenorVDRAW.DeleteEntity(m_clVdDocument, polyHandle);
                            polyHandle = null;
                            CL_aldenorVDRAW.CreatePolyline3D(m_clVdDocument, poly, OtherLayer, iColor, null);
                        }

                        if (myPoly.Count > 1)
                        {
                            // Coordinates are rounded to five decimals before thinning. Aus keeps
                            // all points, Winkel thins in 2D by the angle m_dMaxWkl, and Weg thins
                            // in 3D by the tolerance.
                            myPoly.RoundPoints(5);

                            switch (clOffsetParameter.m_eAusduennen)
                            {
                            case CL_aldenorPolyOffsetParameter.eAusduennen.Aus:              
                                    break;
                            case CL_aldenorPolyOffsetParameter.eAusduennen.Winkel:       
                                    myPoly.PunkteAusduennen_2D(clOffsetParameter.m_dMaxWkl);
                                    break;
                            case CL_aldenorPolyOffsetParameter.eAusduennen.Weg:         
                                    myPoly.PunkteAusduennen_3D(clOffsetParameter.m_dToleranz);
                                    break;
                            }
                            CL_aldenorVDRAW.CreatePolyline3D(m_clVdDocument, myPoly, originalLayer, clOffsetParameter.m_nColorIndex,  null);
                        }
                        
                        m_clVdDocument.CommandAction.Undo("end");
                        m_clVdDocument.Redraw(true);
                    }                    
                }

                // Also reached after a cancelled dialog or a failed offset, so the picked entity
                // is always unhighlighted unless it was replaced above.
                if (polyHandle != null)
                    CL_aldenorVDRAW.HighLightEntity(m_clVdDocument, polyHandle, false);
            }
        }

        /// <summary>
        /// Like melbeVik_Poly3D_Versetzen, but the offset is computed with Poly3D_Offset_EX,
        /// which can return several polylines, from the horizontal and vertical distances.
        /// </summary>
        public void melbeVik_Poly3D_Offset(CL_aldenorPolyOffsetParameter clOffsetParameter)
        {
            // The pass ends and returns in the same cases as in melbeVik_Poly3D_Versetzen. No
            // helper lines are drawn, no values are forced after the dialog, and the results are
            // neither rounded nor thinned.
            vdHandle polyHandle = null;
            string originalLayer = m_clVdDocument.ActiveLayer.Name;
            
            while ((polyHandle = CL_aldenorVDRAW.GetPolygon_LineArc(m_clVdDocument, Properties.dorvoVioRes.IDS_DGM_32117)) != null)
            {
                // extract user given object as polyline
                PolyLine3D poly = CL_aldenorVDRAW.GetPolyVekFromEntity(m_clVdDocument, polyHandle, false);
                if (poly == null || poly.Count < 2)
                {
                    CL_aldenorVDRAW.HighLightEntity(m_clVdDocument, polyHandle, false);
                    m_clVdDocument.Prompt("\r\n" + Properties.dorvoVioRes.IDS_DGM_32363);
                    m_clVdDocument.Prompt(null);
                    return;
                }

                // if polygon is a polyline select left or right bank
                bool bLinks = true;
                if (CmdLineDlg_GetSeiteVonPoly(m_clVdDocument, poly, out bLinks) != System.Windows.Forms.DialogResult.OK)
                {
                    CL_aldenorVDRAW.HighLightEntity(m_clVdDocument, polyHandle, false);
                    m_clVdDocument.Prompt("\r\n" + Properties.dorvoVioRes.IDS_DGM_30203);
                    m_clVdDocument.Prompt(null);                    
                    return;
                }
                clOffsetParameter.m_bDoLinksVomPolygon = bLinks;

                // show
                Frm_melbeVik_Poly3D_Versetzen dlg = new Frm_melbeVik_Poly3D_Versetzen(this, clOffsetParameter);

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    clOffsetParameter = dlg.OffsetParameter;
                    List<PolyLine3D> myPolys;
                    if (CL_aldenorVDRAW.Poly3D_Offset_EX(    m_clVdDocument,
                                                         poly,
                                                         out myPolys,
                                                         clOffsetParameter.m_dHorizDist, clOffsetParameter.m_dVertDist,
                                                         clOffsetParameter.m_bDoLinksVomPolygon))
                    {
                        // Thinning runs after the offset has been computed, so it changes only the
                        // source polyline redrawn under PlotPolygon, not the offset results.
                        poly.PunkteAusduennen_3D(0.00001);
                        m_clVdDocument.CommandAction.Undo("begin");

                        if (!string.IsNullOrEmpty(clOffsetParameter.m_csLayer))
                            originalLayer = clOffsetParameter.m_csLayer;

                        // if input was polyline keep it
                        if ((dlg.PlotPolygon) && (poly.Count > 1))
                        {
                            string OtherLayer;
                            int iColor;
                            CL_aldenorVDRAW.GetLayerAndColor(m_clVdDocument, polyHandle, out OtherLayer, out iColor);
                            CL_aldenorVDRAW.DeleteEntity(m_clVdDocument, polyHandle);
                            polyHandle = null;
                            CL_aldenorVDRAW.CreatePolyline3D(m_clVdDocument, poly, OtherLayer, iColor, null);
                        }

                        // Every returned polyline is drawn with the same layer and colour inside
                        // the one undo group.
                        for (int i = 0; i < myPolys.Count; i++)
                            CL_aldenorVDRAW.CreatePolyline3D(m_clVdDocument, myPolys[i], originalLayer, clOffsetParameter.m_nColorIndex, null);                    

                        m_clVdDocument.CommandAction.Undo("end");
                        m_clVdDocument.Redraw(true);
                    }

                }

                if (polyHandle != null)
                    CL_aldenorVDRAW.HighLightEntity(m_clVdDocument, polyHandle, false);

            }
        }

        /// <summary>
        /// Inserts the current point symbol at each vdPoint in a selection and repeats until the
        /// selection prompt returns null. The layer defaults to "0". When no symbol is set, the
        /// resource default is assigned and Dlg_QueryPunktsymbol runs before the first selection.
        /// </summary>
        internal void melbeVik_PointToSymbol()
        {
            if (string.IsNullOrEmpty(m_csAktDigiLayer))
                m_csAktDigiLayer = "0";

            if (string.IsNullOrEmpty(m_csAktDigiPktSymbol))
            {
                m_csAktDigiPktSymbol = Properties.dorvoVioRes.IDS_FIL_31102;
                Dlg_QueryPunktsymbol();
            }

            VectorDraw.Actions.StatusCode status = StatusCode.cmdFail;
            Point3D startPoint = new Point3D();
            do
            {
                m_clVdDocument.Prompt(Properties.dorvoVioRes.IDS_DGM_32301);
                vdSelection selectionSet = m_clVdDocument.ActionUtility.getUserSelection();
                m_clVdDocument.Prompt(null);
                status = StatusCode.cmdCancel;

                if (selectionSet != null)
                {
                    foreach (vdFigure fig in selectionSet)
                    {
                        // Entities other than vdPoint are skipped. The one startPoint is reset
                        // with Set before each insertion.
                        if (CL_aldenorVDRAW.IsTypeOf(fig, typeof(vdPoint)))
                        {
                            vdPoint pkt = (vdPoint)fig;
                            startPoint.Set(pkt.InsertionPoint.x, pkt.InsertionPoint.y, pkt.InsertionPoint.z);
                            // Uses the shared scale m_dAktDigiMassstab and layer m_csAktDigiLayer,
                            // with 0.0 passed as the fifth argument.
                            CL_aldenorVDRAW.BlockInsert(m_clVdDocument, m_csAktDigiPktSymbol, startPoint, m_dAktDigiMassstab,
                                                    0.0, m_csAktDigiLayer, null);
                        }
                    }
                    m_clVdDocument.Redraw(true);
                    // Any non-null selection, even one without points, keeps the loop going.
                    status = StatusCode.cmdOk;
                }

            } while (status == StatusCode.cmdOk);
        }

        public void CmdLineDlg_ReplacePunktsymbol()
        {
            // The dialog opens with the current digitizing settings. On OK they are written back
            // to the fields, so later commands use them. m_dAktDigiHoehe takes the dialog's text
            // height and is the same field the combined polygon uses as its current height.
            // ReplaceBlocksymbol then swaps OldSymbolName for the new symbol, and the two flags
            // keep the original scale and layer instead of the new ones. Cancel changes nothing.
            Frm_melbeVik_ReplacePunktSymbol dlg = new Frm_melbeVik_ReplacePunktSymbol( m_clVdDocument, 
                                                                                              base.Application,
                                                                                              string.Empty,
                                                                                              m_csAktDigiLayer,
                                                                                              m_csAktDigiPktSymbol,
                                                                                              m_dAktDigiMassstab,
                                                                                              m_dAktDigiHoehe); 
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                m_csAktDigiLayer = dlg.Layer;
                m_csAktDigiPktSymbol = dlg.SymbolName;
                m_dAktDigiMassstab = dlg.Masstab;
                m_dAktDigiHoehe = dlg.TextHoehe;

                bool bOrgScale = dlg.UseOriginalMasstab;
                bool bOrgLayer = dlg.UseOriginalLayer;

                CL_aldenorVDRAW.ReplaceBlocksymbol(m_clVdDocument, dlg.OldSymbolName, m_csAktDigiPktSymbol, 
                                        bOrgScale, m_dAktDigiMassstab,
                                        bOrgLayer, m_csAktDigiLayer);

                m_clVdDocument.Redraw(true);
            }
        }
    }
}
