/*
 * Adds VectorDraw drawing, selection and interactive triangle editing to CL_dorvoVioRAW. The
 * dynamic-test overrides insert point-symbol blocks and draw a fresh CL_dorvoVioRAW onto numbered
 * test layers, and the shared m_nCountLayerDynDGM counter names those layers. DynDGM_Draw picks
 * between a full network redraw and a grid redraw by m_eDynDGM_Algorithmus. The static helpers
 * filter figures by their extended properties to collect layer names or DGM names, or to build a
 * selection of one DGM's entities. SelectInDwg repeats entity picks until a figure carries a DGM
 * name and then loads that model. The public Edit_ methods save plot parameters, set layer flags,
 * run the interactive swap or delete loop and then restore the parameters.
 */
using System;
using System.Collections.Generic;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;

namespace aldenor.DGM_VD
{
    public partial class CL_dorvoVioRAW : aldenor.DGM.CL_melbeVik
    {
        #region Methode


        /// <summary>
        /// Inserts the point symbol at the left, middle and right points of each index from nStart
        /// to nEnde inclusive, all on one layer. For example, nStart 2 and nEnde 4 insert nine
        /// blocks. The three point lists must hold at least nEnde+1 entries.
        /// </summary>
        protected override void iDynDGM_DrawPointsOfActSequence(int nStart, int nEnde)
        {
            // The configured symbol name is first tried as it stands, both as a block already
            // defined in the document and as a file path.
            String sPktSymbolFullName = Application.m_csPktSymbol;
            if (!aldenor.VDRAW.CL_aldenorVDRAW.BlockExist(sPktSymbolFullName, m_clVdDocument) && !System.IO.File.Exists(sPktSymbolFullName))
            {
                // CheckFilePunktsymbol is asked for a resolved name only when neither of those
                // exists. If it fails, nothing is inserted and no redraw happens.
                if (!CheckFilePunktsymbol(Application, Application.m_csPktSymbol, out sPktSymbolFullName))
                {
                    return;
                }
            }

            // The counter is only read here. iDynDGM_Draw uses its current value for its own
            // network layer and then advances it.
            String sLayerPkt = String.Format("melbeVik_DynTest_OrgPKT_{0}", m_nCountLayerDynDGM);
            for (int i = nStart; i <= nEnde; i++)
            {
                // Each index gets three inserts, one for each of the Li, Mi and Re point lists at
                // that same index.
                aldenor.VDRAW.CL_aldenorVDRAW.BlockInsert_HDL(m_clVdDocument, sPktSymbolFullName, m_vclDynDGM_Pkt_Li[i], 0.01, 0, sLayerPkt, null);
                aldenor.VDRAW.CL_aldenorVDRAW.BlockInsert_HDL(m_clVdDocument, sPktSymbolFullName, m_vclDynDGM_Pkt_Mi[i], 0.01, 0, sLayerPkt, null);
                aldenor.VDRAW.CL_aldenorVDRAW.BlockInsert_HDL(m_clVdDocument, sPktSymbolFullName, m_vclDynDGM_Pkt_Re[i], 0.01, 0, sLayerPkt, null);
            }
            // LayerFreeze is called once, after every insert for the range is done. A single full
            // redraw follows.
            aldenor.VDRAW.CL_aldenorVDRAW.LayerFreeze(sLayerPkt, true, m_clVdDocument);

            m_clVdDocument.Redraw(true);
        }
        /// <summary>
        /// The cast comes before the try, so a model that is not a CL_dorvoVioRAW throws out of
        /// this method instead of being swallowed.
        /// </summary>
        protected override void iDynDGM_Draw(DGM.CL_melbeVik _clDGMNew)
        {
            aldenor.DGM_VD.CL_dorvoVioRAW clDGMNew = (aldenor.DGM_VD.CL_dorvoVioRAW)_clDGMNew;
            try
            {
                // The delta attribute flag is cleared on this instance's Application before
                // anything is drawn.
                Application.m_bShowDeltaAttribut = false;

                // This is a post-increment. A counter of 3 gives the layer melbeVik_DynTest_DGM_3
                // and leaves 4 for the next call.
                String sLayerDGM = String.Format("melbeVik_DynTest_DGM_{0}", m_nCountLayerDynDGM++);
                clDGMNew.DrawAsPNetz(0, sLayerDGM);

                // The point scale is set on the new model's Application just before DrawPunkte,
                // the call that draws the points.
                clDGMNew.Application.m_dPktMasstab = 0.001;
                clDGMNew.DrawPunkte();
            }
            catch
            { }
            // This runs whether or not drawing threw, because the catch above swallows every
            // exception.
            m_clVdDocument.Redraw(true);
        }
        /// <summary>
        /// Builds a new CL_dorvoVioRAW bound to the same Application and VectorDraw document,
        /// passes it to the base class V4 insert sequence and returns that result.
        /// </summary>
        protected override bool DynDGM_InsertSequence_UsingDGM_V4(bool bDrawDGM)
        {
            aldenor.DGM_VD.CL_dorvoVioRAW clDGMNew = new CL_dorvoVioRAW(Application, m_clVdDocument);

            return base.iDynDGM_InsertSequence_UsingDGM_V4(clDGMNew, bDrawDGM);
        }
        /// <summary>
        /// Works like the V4 variant, but hands the new model to the base class grid-based V5
        /// sequence.
        /// </summary>
        protected override bool DynDGM_InsertSequence_UsingGrid_V5(bool bDrawDGM)
        {
            aldenor.DGM_VD.CL_dorvoVioRAW clDGMNew = new CL_dorvoVioRAW(Application, m_clVdDocument);

            return base.iDynDGM_InsertSequence_UsingGrid_V5(clDGMNew, bDrawDGM);
        }

        /// <summary>
        /// Redraws the model for the current dynamic algorithm. An enum value other than
        /// UsingDGM_V4 or UsingGrid draws nothing.
        /// </summary>
        public override void DynDGM_Draw(bool bColored)
        {
            // With this local set to false, the V4 case takes the plot-parameter branch. The other
            // branch draws to a layer suffixed with the counter.
            bool bDynTestHelp = false;
            switch (m_eDynDGM_Algorithmus)
            {
                case DGM.eDynDGM_Algorithmus.UsingDGM_V4:
                    {
                        if (bDynTestHelp)
                        {
                            // The current layer name is saved, suffixed with the counter for the
                            // Draw call, and then put back so later drawing uses the original
                            // layer again.
                            string sLayerHelp = CurrentLayerDgm;
                            CurrentLayerDgm = String.Format("{0}_{1}", CurrentLayerDgm, m_nCountLayerDynDGM);
                            Draw();
                            CurrentLayerDgm = sLayerHelp;
                        }
                        else
                        {
                            // Plot settings are saved first and restored after drawing, so the
                            // flag changes below apply only to this redraw.
                            Application.SaveCurrentPlotParameter();

                            Application.m_bDelLayerNetz = true;
                            // Each of these layers is marked for deletion only if it already
                            // exists, and its show flag copies that mark. The redraw therefore
                            // covers the layers that were present before.
                            Application.m_bDelLayerBrk = LayerBrk_Exists;
                            Application.m_bDelLayerRnd = LayerRnd_Exists;
                            Application.m_bDelLayerPkt = LayerPkt_Exists;
                            Application.m_bShowNetz = true;
                            Application.m_bShowMitBrk = Application.m_bDelLayerBrk;
                            Application.m_bShowMitRnd = Application.m_bDelLayerRnd;
                            Application.m_bShowMitPunkten = Application.m_bDelLayerPkt;
                            Application.m_bShowMitFarbe = bColored;
                            Application.m_bShowDeltaAttribut = MitAttributen;

                            // DropDgmInDwg is called before DrawAsPNetz, and both run under the
                            // settings set above.
                            DropDgmInDwg();
                            DrawAsPNetz();

                            Application.RestoreSavedPlotParameter();
                        }
                        break;
                    }
                case DGM.eDynDGM_Algorithmus.UsingGrid:
                    {
                        Application.SaveCurrentPlotParameter();
                        Application.m_bShowMitFarbe = bColored;
                        Application.m_bShowDeltaAttribut = MitAttributen;

                        // The handle returned by DrawGridNet is stored and passed back in as the
                        // last argument on the next grid redraw.
                        m_clVdHndlDynDGM_Grid = DrawGridNet(m_dDynDGM_Grid, CurrentColor, bColored, m_bDynDGM_Grid_CurrentAlphaBlending, Application.ColorScales.ColorScaleToUse, CurrentLayerDgm_DynDgm_Grid, false, m_clVdHndlDynDGM_Grid);

                        Application.RestoreSavedPlotParameter();
                        break;
                    }
            }
        }
        /// <summary>
        /// Collects the distinct layer names of figures in the selection that are not deleted and
        /// that IstDGM_Element accepts. Names keep the order in which they are first seen.
        /// </summary>
        public static List<String> GetListOfLayerNames(vdDocument clVdDocument, vdSelection  VdSelection)
        {
            List<String> lstLayerName = new List<string>();
            try
            {
                for (int i = 0; i < VdSelection.Count; i++)
                {
                    vdFigure clFig = VdSelection[i];
                    if (clFig.Deleted) continue;
                    if (IstDGM_Element(clFig))
                    {
                        string layer = clFig.Layer.Name;
                        // Contains keeps each layer once. The first figure found on a layer fixes
                        // that layer's place in the list.
                        if (!lstLayerName.Contains(layer))
                        {
                            lstLayerName.Add(layer);
                        }
                    }
                }
            }
            catch
            { }
            // If an exception occurred, the names gathered before it are returned, not an empty
            // list.
            return lstLayerName;
        }

        /// <summary>
        /// Returns the distinct DGM names read from the first extended property of each non-deleted
        /// figure that IstDGM accepts. Any exception empties the list, so callers get either every
        /// name or none.
        /// </summary>
        public static List<String> GetDgmsOfSelectionSet(vdDocument clVdDocument, vdSelection VdSelection)
        {
            List<String> lstDgms = new List<string>();
            try
            {
                for (int i = 0; i < VdSelection.Count; i++)
                {
                    vdFigure clFig = VdSelection[i];
                    vdXProperties clVdXProps = clFig.XProperties;
                    if ((!clFig.Deleted) && (clVdXProps != null))
                    {
                        if (IstDGM(clVdXProps))
                        {
                            // The name is read from index 0, which relies on IstDGM having
                            // accepted these properties. A value that is not a string makes the
                            // cast throw, and that clears the whole result.
                            String sDagName = ((string)clVdXProps[0].PropValue);
                            if (!lstDgms.Contains(sDagName))
                            {
                                lstDgms.Add(sDagName);
                            }
                        }
                    }
                }
            }
            catch
            {
                lstDgms.Clear();
            }
            return lstDgms;
        }

        /// <summary>
        /// Lists the DGM names in the document's current selection set. With no selection, or on
        /// any exception, it returns an empty list.
        /// </summary>
        public static List<String> GetSelectedDgmsOfDrawing(vdDocument clVdDocument)
        {
            List<String> lstDgms = new List<string>();
            try
            {
                vdSelection VdSelection_Helper = aldenor.VDRAW.CL_aldenorVDRAW.GetActualSelectionSet(clVdDocument);
                if (VdSelection_Helper != null)
                {
                    lstDgms = GetDgmsOfSelectionSet(clVdDocument, VdSelection_Helper);
                }
            }
            catch
            {
                lstDgms.Clear();
            }
            return lstDgms;
        }

        /// <summary>
        /// Builds a temporary selection of every figure carrying an extended property named
        /// m_csApplicationName. It lists their DGM names, then empties the selection and removes it
        /// from the document.
        /// </summary>
        public static List<String> GetDgmsOfDrawing(vdDocument clVdDocument)
        {
            List<String> lstDgms = new List<string>();
            // The selection is added to the document's collection under the name SelectDGMs. The
            // cleanup below runs on both paths, because the catch does not rethrow.
            vdSelection VdSelection = clVdDocument.Selections.Add("SelectDGMs");
            vdFilterObject clFilterObj = new vdFilterObject();
            clFilterObj.XProperties.AddItem(m_csApplicationName);               //Filtern nach DGM-Elementen

            try
            {
                VdSelection.FilterSelect(clFilterObj);
                lstDgms = GetDgmsOfSelectionSet(clVdDocument, VdSelection);
            }
            catch
            {
                lstDgms.Clear();
            }
            clFilterObj = null;
            // Without removal, the named selection would stay in clVdDocument.Selections after
            // this method returns.
            VdSelection.RemoveAll();
            clVdDocument.Selections.RemoveItem(VdSelection);

            return lstDgms;
        }


        /// <summary>
        /// Returns a selection named SelectDGM that holds the tagged figures IstDGM_Element matches
        /// to csDgmName, or null on any exception. On success the selection stays in
        /// clVdDocument.Selections, so removing it is left to the caller.
        /// </summary>
        public static vdSelection SelectAllEntitiesInDrawing(vdDocument clVdDocument, String csDgmName)
        {
            vdSelection VdSelection = clVdDocument.Selections.Add("SelectDGM");
            vdFilterObject clFilterObj = new vdFilterObject();
            clFilterObj.XProperties.AddItem(m_csApplicationName);               //Filtern nach DGM-Elementen
            try
            {
                VdSelection.FilterSelect(clFilterObj);
                // Iterating backwards keeps the remaining indexes valid while RemoveAt drops
                // entries. With five entries, removing index 3 leaves indexes 0 to 2 unchanged for
                // the steps that follow.
                for (int i = VdSelection.Count - 1; i >= 0; i--)
                {
                    vdFigure clFig = VdSelection[i];
                    vdXProperties clVdXProps = clFig.XProperties;
                    // Figures that are deleted or have no extended properties skip the name test
                    // and are not removed.
                    if ((!clFig.Deleted) && (clVdXProps != null))
                    {
                        if (!IstDGM_Element(clVdXProps, csDgmName))
                        {
                            VdSelection.RemoveAt(i);
                        }
                    }
                }
            }
            catch
            {
                // On failure the selection is emptied and taken out of the document before null is
                // returned.
                clFilterObj = null;
                VdSelection.RemoveAll();
                clVdDocument.Selections.RemoveItem(VdSelection);
                VdSelection = null;
            }
            return VdSelection;
        }

        //! Nach Pick eines gr2-Elements in der Zeichnung Erkennung und Laden des DGM.
        public bool SelectInDwg()
        {
            //Holen des DGM-Dateinamens
            #region DGM-Namen holen
            string csBenutzerDgmName = string.Empty;
            GEO.Point3D clDummy = new GEO.Point3D();
            VectorDraw.Geometry.gPoint vgPnt = new VectorDraw.Geometry.gPoint();
            VectorDraw.Professional.vdPrimaries.vdFigure clFig = null;
            // nRet starts at Cancel, so the pick loop repeats until a figure with a DGM name sets
            // it to Value.
            VectorDraw.Actions.StatusCode nRet = VectorDraw.Actions.StatusCode.Cancel;
            do
            {
                try
                {
                    m_clVdDocument.Prompt(Properties.dorvoVioRes.IDS_DGM_32392);         // " Rechtsklick auf ein DGM-Element ... "
                    // getUserEntity fills both the picked figure and the pick point. Only the
                    // status and the figure are used below.
                    nRet = m_clVdDocument.ActionUtility.getUserEntity(out clFig, out vgPnt);
                    m_clVdDocument.Prompt(null);
                    // A right click ends the method with false. It is the only way to leave the
                    // loop without a DGM name.
                    if (nRet == VectorDraw.Actions.StatusCode.RightClick)
                    {
                        return false;
                    }
                    if (nRet == VectorDraw.Actions.StatusCode.Value)
                    {
                        // Reset to Cancel, so a figure without extended properties or without a
                        // DGM name leads to another pick.
                        nRet = VectorDraw.Actions.StatusCode.Cancel;
                        VectorDraw.Professional.vdCollections.vdXProperties col = clFig.XProperties;
                        if (col != null)
                        {
                            csBenutzerDgmName = string.Empty;
                            if (IstDGM(col))
                            {
                                // The DGM name is the value of the first extended property.
                                csBenutzerDgmName = ((string)col[0].PropValue);
                            }
                            if (string.IsNullOrEmpty(csBenutzerDgmName))
                            {
                                m_clVdDocument.Prompt(string.Format("\r\n{0}", Properties.dorvoVioRes.IDS_DGM_32390));       // " Das ausgewählte Element gehört zu keinem DGM "
                                m_clVdDocument.Prompt(null);
                            }
                            else
                            {
                                nRet = VectorDraw.Actions.StatusCode.Value;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // nRet is never Value at any point where an exception can occur, so after the
                    // message the user is asked to pick again.
                    System.Windows.Forms.MessageBox.Show(Properties.dorvoVioRes.ERR_PickingDGM + e.Message);
                }
            } while (nRet != VectorDraw.Actions.StatusCode.Value);
            #endregion
            // The picked name becomes a file path under DefaultDataPath, with the extension taken
            // from the resources.
            csBenutzerDgmName = System.IO.Path.Combine(Application.DefaultDataPath, csBenutzerDgmName + Properties.dorvoVioRes.FileExt_koo);
            // damit sichergestellt ist, dass die Punktdatei gefunden wird 

            FileName_Pkt = csBenutzerDgmName;
            // Set to true when the DG1 file is missing and the user chooses to go on, or when the
            // existence check itself throws.
            bool bAskFileName = false;
            try
            {
                if (!(System.IO.File.Exists(FileName_Dg1)))
                {
                    // Answering No aborts with false. Yes goes on to the file name query.
                    if (System.Windows.Forms.MessageBox.Show(string.Format(aldenor.Tools.CL_aldenorString.DefLines(Properties.dorvoVioRes.ERR_OpenDG1File1),FileName_Dg1),
                                                                            "melbeVik_CAD", System.Windows.Forms.MessageBoxButtons.YesNo ) ==  System.Windows.Forms.DialogResult.No)
                    {
                        return false;
                    }
                    bAskFileName = true;
                }
            }
            catch
            {
                bAskFileName = true;
            }

            if (bAskFileName)
            {
                m_clVdDocument.Prompt("\r\n" + string.Format(Properties.dorvoVioRes.IDS_DGM_32391, FileName_Dg1)); // " Der Name des zugehörigen DG1-Files wird benötigt "
                m_clVdDocument.Prompt(null);

                // If the file name query does not succeed, the method returns false without
                // loading.
                if (!QueryDateinameForInput(Properties.dorvoVioRes.IDS_DGM_30900, Application.DefaultDataPath))             // "Dateiname eingeben"
                {
                    return false;
                }
            }

            // LoadKomplett(false) does the actual loading, and its result becomes the return
            // value.
            if (!LoadKomplett(false))
            {
                return false;
            }

            return true;
        }
        #endregion

        #region EDIT

            //! Neue Ansicht bzw. neuer Ansichtsausschnitt in Zeichnung
            public bool EditAktViewModified(ref aldenor.VDRAW.CL_VdView clAktView, bool bInitialisieren)
            {
                // Reads the active layout's view into a new object so it can be compared with the
                // caller's stored view.
                aldenor.VDRAW.CL_VdView clNewView = new aldenor.VDRAW.CL_VdView();
                clNewView.GetActiveLayOut(m_clVdDocument);

                // In initialize mode the stored view is always replaced and true is returned,
                // without any comparison.
                if (bInitialisieren)
                {
                    clAktView = clNewView;
                    return true;
                }

                // A view center that differs in 2D per IDENT_2D, or a view size that is not
                // exactly equal, counts as modified. The caller's reference is updated, so the
                // next call compares against this view.
                if ((!clAktView.ViewCenter.IDENT_2D(clNewView.ViewCenter)) ||
                    (clAktView.ViewSize != clNewView.ViewSize))
                {
                    clAktView = clNewView;
                    return true;
                }

                // false means the view is unchanged, and clAktView keeps its previous object.
                return false;
            }

            //! ermittelt den Index eines Punktes in der Liste anhand seiner Koordinaten
            internal int EditGetPunkt(GEO.Point3D clOldPoint)
            {
                // A linear scan returns the first point within m_dPktFangRadius in 3D, or -1 if
                // none is in range. Because the distance includes Z, clOldPoint's height must also
                // be close for a match.
                for (int i = 0; i < Punkte.Count; i++)
                {
                    if (Punkte[i].Koordinaten.Distance3D(clOldPoint) < Application.m_dPktFangRadius)
                    {
                        // The caller's point object is changed in place, so after the call it
                        // carries the stored height of the matched point.
                        clOldPoint.Z = Punkte[i].Koordinaten.Z;
                        return i;
                    }
                }
                return -1;
            }


            //! Zuweisung einer neuen Höhe zum Ausgangspunkt (Kote editieren)
            internal bool EditHoehe(GEO.Point3D clOldPoint, GEO.Point3D clNewPoint, bool bAutoNeuzeich)
            {
                // Unlike EditGetPunkt, every point within the capture radius gets the new Z, not
                // just the first. For example, with radius 0.5, two stored points 0.1 apart near
                // clOldPoint both change.
                bool bGef = false;
                for (int i = 0; i < Punkte.Count; i++)
                {
                    if (Punkte[i].Koordinaten.Distance3D(clOldPoint) < Application.m_dPktFangRadius)
                    {
                        Punkte[i].Koordinaten.Z = clNewPoint.Z;
                        bGef = true;
                    }
                }
                // For bool operands the non-short-circuit & gives the same result as &&. The
                // redraw happens only when a point changed and auto redraw is on.
                if (bGef & bAutoNeuzeich)
                {
                    GrDraw(aldenor.DGM.CL_melbeVik_App.Defaults.EditColor, false);
                }
                return bGef;
            }



            //! Tauschen der Dreiecke innerhalb eines Dreieckspaares
            internal bool iEdit_DreieckeTauschen(ref aldenor.VDRAW.CL_VdView clAktView, bool bAutoNeuzeich, bool bNoConfirmation, bool bRegenDGM)
            {
                // Interactive loop: pick a point in a first triangle, then a point in a
                // neighbouring triangle. If the two share an edge, form a convex pair and that
                // edge is not a break edge, TauscheDreiecke swaps the shared diagonal.
                bool bChg = false;
                GEO.Point3D clPointPick1 = new GEO.Point3D();               //!< gepickter Startpunkt
                GEO.Point3D clPointPick2 = new GEO.Point3D();               //!< gepickter Endpunkt

                #region ...
                DGM.CL_melbeVik_TRIANG screen_Triang1 = null;                 //!< Dreieck, welches den Startpunkt enthält
                DGM.CL_melbeVik_TRIANG screen_Triang2 = null;                 //!< Dreieck, welches den Endpunkt enthält
                // -1 means no triangle has been found yet. A negative search result means the pick
                // hit no triangle.
                int nIndexTriang1 = -1;                                     //!< Dreiecksindex für verarb. Startpunkt
                int nIndexTriang2 = -1;

                int eIndPkt1Triang1;                                        //!< 1. Dreieckspunkt im 1. Dreieck (blau)
                int eIndPkt2Triang1;                                        //!< 2.
                int eIndPkt3Triang1;                                        //!< 3.
                int eIndPkt1Triang2;                                        //!< 1. Dreieckspunkt im 2. Dreieck (gelb)
                int eIndPkt2Triang2;                                        //!< 2.
                int eIndPkt3Triang2;                                        //!< 3.

                // Src and Dst become the two vertices shared by the pair. KomDst is triangle 1's
                // vertex opposite them, and KomSrc is triangle 2's opposite vertex.
                int nIndexNeuDreickSrc = -1;
                int nIndexNeuDreickDst = -1;
                int nIndexNeuDreickKomSrc = -1;
                int nIndexNeuDreickKomDst = -1;

                #endregion
 
                #region Z-Revision 2
                // The first prompt accepts only the exit keyword. The second prompt also accepts
                // the keyword that goes back to the first pick.
                string[] acceptedInput = new string[]  { Properties.dorvoVioRes.KeyWord_eXit };
                string[] acceptedInput2 = new string[] { Properties.dorvoVioRes.KeyWord_First, Properties.dorvoVioRes.KeyWord_eXit };
                VectorDraw.Actions.StatusCode nRet = VectorDraw.Actions.StatusCode.Cancel;
                VectorDraw.Geometry.gPoint point = null;
                #endregion


                for (; ; )
                {
                    // If the view changed since the last check and auto redraw is on, the network
                    // is redrawn before the next prompt.
                    if (EditAktViewModified(ref clAktView, false) && bAutoNeuzeich)
                    {
                        GrDraw(aldenor.DGM.CL_melbeVik_App.Defaults.EditColor, false, bRegenDGM);
                    }

                    m_clVdDocument.Prompt(Properties.dorvoVioRes.IDS_DGM_32395);

                    #region Z-Revision 2
                    m_clVdDocument.ActionUtility.SetAcceptedStringValues(acceptedInput, string.Empty);

                    object val = m_clVdDocument.ActionUtility.getUserPoint();

                    m_clVdDocument.Prompt(null);

                    // A null result from getUserPoint ends the outer loop, as the exit keyword
                    // does.
                    if (val == null)
                    {
                        break; //let's break the while loop
                    }
                    nRet = VectorDraw.Actions.StatusCode.Cancel;
                    // Any other string leaves nRet at Cancel, and the loop asks for the first
                    // point again.
                    if (val is string)
                    {
                        if ((string)val == KeyWord(Properties.dorvoVioRes.KeyWord_eXit))
                        {
                            break;  //let's break the while loop
                        }
                    }

                    if (val is VectorDraw.Geometry.gPoint)
                    {
                        point = (VectorDraw.Geometry.gPoint)val;
                        nRet = VectorDraw.Actions.StatusCode.Value;
                    }
                    #endregion
                    if (nRet == VectorDraw.Actions.StatusCode.Cancel)
                        continue;

                    clPointPick1.Set(point.x, point.y, point.z);

                    // Suchen: Dreieck bzw. Index des Dreiecks
                    nIndexTriang1 = SucheDreieckFuerPkt(clPointPick1, 0);
                    // A negative index skips everything below, and the outer loop prompts again.
                    if (nIndexTriang1 >= 0)
                    {
                        screen_Triang1 = Dreiecke[nIndexTriang1];
                        eIndPkt1Triang1 = screen_Triang1.m_lIndPkt1;
                        eIndPkt2Triang1 = screen_Triang1.m_lIndPkt2;
                        eIndPkt3Triang1 = screen_Triang1.m_lIndPkt3;
                        nIndexTriang2 = -1; // so lange noch kein gültiger 2. Punkt aktiv wird (Mauset), kein Dreieck auswählen
                        // Triangle 1 is highlighted in red, with -1 as the second index while the
                        // second pick is still pending.
                        GrDraw_SelectedTriangles(nIndexTriang1, nIndexTriang2, System.Drawing.Color.Red, false);

                        for (; ; )                                          // Auswahl des 2. Dreiecks - Schleife
                        {
                            if (EditAktViewModified(ref clAktView, false) && bAutoNeuzeich)
                            {
                                GrDraw(aldenor.DGM.CL_melbeVik_App.Defaults.EditColor, false, bRegenDGM);
                                GrDraw_SelectedTriangles(nIndexTriang1, nIndexTriang2, System.Drawing.Color.Red, false);
                            }

                            #region Z-Revision 2
                            m_clVdDocument.Prompt(Properties.dorvoVioRes.IDS_DGM_32398);

                            m_clVdDocument.ActionUtility.SetAcceptedStringValues(acceptedInput2, string.Empty);

                            object val2 = m_clVdDocument.ActionUtility.getUserPoint();

                            m_clVdDocument.Prompt(null);

                            // Null is turned into RightClick here. After the inner loop, that also
                            // ends the outer loop and the whole edit.
                            if (val2 == null)
                            {
                                nRet = VectorDraw.Actions.StatusCode.RightClick;
                                break; //let's break the while loop
                            }
                            nRet = VectorDraw.Actions.StatusCode.Cancel;
                            if (val2 is string)
                            {
                                //re-draw the selection if needed
                                if (EditAktViewModified(ref clAktView, false) && bAutoNeuzeich)
                                {
                                    GrDraw(aldenor.DGM.CL_melbeVik_App.Defaults.EditColor, false, bRegenDGM);
                                    GrDraw_SelectedTriangles(nIndexTriang1, nIndexTriang2, System.Drawing.Color.Red, false);
                                }

                                string strKeyWord = (string)val2;
                                if (strKeyWord == KeyWord(Properties.dorvoVioRes.KeyWord_eXit))
                                {
                                    nRet = VectorDraw.Actions.StatusCode.RightClick;
                                    break;  //let's break the while loop
                                }
                                if (strKeyWord == KeyWord(Properties.dorvoVioRes.KeyWord_First))
                                {
                                    // Cancel with a break does not match RightClick below, so the
                                    // outer loop starts over with a new first pick.
                                    nRet = VectorDraw.Actions.StatusCode.Cancel;
                                    break; //let's break the while loop
                                }
                            }

                            if (val2 is VectorDraw.Geometry.gPoint)
                            {
                                point = (VectorDraw.Geometry.gPoint)val2;
                                nRet = VectorDraw.Actions.StatusCode.Value;
                            }
                            #endregion

                            // wenn ein falscher Punkt angeklickt wurde...
                            if (nRet == VectorDraw.Actions.StatusCode.Cancel)
                                continue;                                   

                            clPointPick2.Set(point.x, point.y, point.z);
                            // nächstes Dreieck auswählen, zum aktuellen Punkt2
                            nRet = VectorDraw.Actions.StatusCode.Cancel;
                            // nRet was reset to Cancel just above, and only the accepted swap path
                            // sets Value. Each rejection keeps Cancel, so the inner loop asks for
                            // another second point.
                            nIndexTriang2 = SucheDreieckFuerPkt(clPointPick2, nIndexTriang1);
                            if (nIndexTriang2 >= 0)
                            {
                                screen_Triang2 = Dreiecke[nIndexTriang2];

                                eIndPkt1Triang2 = screen_Triang2.m_lIndPkt1;
                                eIndPkt2Triang2 = screen_Triang2.m_lIndPkt2;
                                eIndPkt3Triang2 = screen_Triang2.m_lIndPkt3;
                               
                                // These are reset on each attempt, so indexes from an earlier
                                // second pick cannot carry into this check.
                                nIndexNeuDreickSrc = -1;
 			                    nIndexNeuDreickDst = -1;
 			                    nIndexNeuDreickKomSrc = -1;
 			                    nIndexNeuDreickKomDst = -1;

                                // Index des Punktes aus dem 1. Dreieck heraussuchen (TRIANG1), der nicht im 2. Dreieck enthalten ist
                                if ((eIndPkt1Triang1 != eIndPkt1Triang2) &&
                                    (eIndPkt1Triang1 != eIndPkt2Triang2) &&
                                    (eIndPkt1Triang1 != eIndPkt3Triang2))
                                {
                                    // Triangle 1's first vertex does not occur in triangle 2, so
                                    // it becomes KomDst and the other two form the candidate
                                    // shared edge. For example, T1 (4,7,9) and T2 (7,9,12) give
                                    // KomDst 4, Src 7 and Dst 9.
                                    nIndexNeuDreickKomDst = eIndPkt1Triang1;
                                    nIndexNeuDreickSrc = eIndPkt2Triang1;
                                    nIndexNeuDreickDst = eIndPkt3Triang1;
                                }
                                else if ((eIndPkt2Triang1 != eIndPkt1Triang2) &&
                                         (eIndPkt2Triang1 != eIndPkt2Triang2) &&
                                         (eIndPkt2Triang1 != eIndPkt3Triang2))
                                {
                                    // Here the second vertex is the one not in triangle 2. For
                                    // example, T1 (7,4,9) gives KomDst 4, Src 7 and Dst 9.
                                    nIndexNeuDreickKomDst = eIndPkt2Triang1;
                                    nIndexNeuDreickSrc = eIndPkt1Triang1;
                                    nIndexNeuDreickDst = eIndPkt3Triang1;
                                }
                                else if ((eIndPkt3Triang1 != eIndPkt1Triang2) &&
                                         (eIndPkt3Triang1 != eIndPkt2Triang2) &&
                                         (eIndPkt3Triang1 != eIndPkt3Triang2))
                                {
                                    // The third vertex is the one not in triangle 2, and Src and
                                    // Dst take vertices 2 and 1. Their order does not matter,
                                    // because the match below accepts either orientation.
                                    nIndexNeuDreickKomDst = eIndPkt3Triang1;
                                    nIndexNeuDreickSrc = eIndPkt2Triang1;
                                    nIndexNeuDreickDst = eIndPkt1Triang1;
                                }
                                // A negative value means all three vertices of triangle 1 occur in
                                // triangle 2, for example when both picks hit the same triangle. A
                                // message is shown and a new second point is requested.
                                if (nIndexNeuDreickKomDst < 0)
                                {
                                    string csMessage = "\r\n" + Properties.dorvoVioRes.IDS_DGM_32399;
                                    m_clVdDocument.Prompt(csMessage);
                                    m_clVdDocument.Prompt(null);
                                }
                                else
                                {
                                    // Index des Punktes aus dem 2. Dreieck heraussuchen (TRIANG2), der nicht im 1. Dreieck enthalten ist.
                                    if ((eIndPkt1Triang2 != nIndexNeuDreickDst) && (eIndPkt1Triang2 != nIndexNeuDreickSrc))
                                    {
                                        // Triangle 2's first vertex is off the candidate edge, so
                                        // its other two vertices must equal Src and Dst, in either
                                        // order, for the triangles to share that edge.
                                        if (((eIndPkt2Triang2 == nIndexNeuDreickDst) && (eIndPkt3Triang2 == nIndexNeuDreickSrc)) ||
                                            ((eIndPkt2Triang2 == nIndexNeuDreickSrc) && (eIndPkt3Triang2 == nIndexNeuDreickDst)))
                                        {
                                            nIndexNeuDreickKomSrc = eIndPkt1Triang2;
                                        }
                                    }
                                    else if ((eIndPkt2Triang2 != nIndexNeuDreickDst) && (eIndPkt2Triang2 != nIndexNeuDreickSrc))
                                    {
                                        if (((eIndPkt1Triang2 == nIndexNeuDreickDst) && (eIndPkt3Triang2 == nIndexNeuDreickSrc)) ||
                                            ((eIndPkt1Triang2 == nIndexNeuDreickSrc) && (eIndPkt3Triang2 == nIndexNeuDreickDst)))
                                        {
                                            nIndexNeuDreickKomSrc = eIndPkt2Triang2;
                                        }
                                    }
                                    else if ((eIndPkt3Triang2 != nIndexNeuDreickDst) && (eIndPkt3Triang2 != nIndexNeuDreickSrc))
                                    {
                                        if (((eIndPkt1Triang2 == nIndexNeuDreickDst) && (eIndPkt2Triang2 == nIndexNeuDreickSrc)) ||
                                            ((eIndPkt1Triang2 == nIndexNeuDreickSrc) && (eIndPkt2Triang2 == nIndexNeuDreickDst)))
                                        {
                                            // Continuing the example T2 (7,9,12) with Src 7 and
                                            // Dst 9: vertices 1 and 2 lie on the edge, and vertex
                                            // 12 is not on it. So KomSrc becomes 12.
                                            nIndexNeuDreickKomSrc = eIndPkt3Triang2;
                                        }
                                    }
                                    // A negative value means triangle 2 does not contain the edge
                                    // Src-Dst, so the two triangles are not neighbours and the
                                    // swap is refused.
                                    if (nIndexNeuDreickKomSrc < 0)
                                    {
                                        string csMessage = "\r\n" + Properties.dorvoVioRes.IDS_DGM_32400;
                                        m_clVdDocument.Prompt(csMessage);
                                        m_clVdDocument.Prompt(null);
                                    }
                                    // Konvexität prüfen und ggf. ablehnen
                                    else if (!Dreieckspaar_konvex(nIndexNeuDreickDst, nIndexNeuDreickSrc, nIndexNeuDreickKomDst, nIndexNeuDreickKomSrc))
                                    {
                                        // A pair that is not convex is refused. Flipping the
                                        // diagonal of a non-convex quadrilateral would produce
                                        // overlapping triangles.
                                        string csMessage = "\r\n" + Properties.dorvoVioRes.IDS_DGM_32401;
                                        m_clVdDocument.Prompt(csMessage);
                                        m_clVdDocument.Prompt(null);
                                    }
                                    // Bruchkante prüfen und ggf. ablehnen
                                    else if (Punkte.IsBruchkante(nIndexNeuDreickDst, nIndexNeuDreickSrc) != DGM.E_melbeVik_Poly.eKeine)
                                    {
                                        // A shared edge for which IsBruchkante reports anything
                                        // other than eKeine is kept, so break edges survive this
                                        // edit.
                                        string csMessage = "\r\n" + Properties.dorvoVioRes.IDS_DGM_32402;
                                        m_clVdDocument.Prompt(csMessage);
                                        m_clVdDocument.Prompt(null);
                                    }
                                    else
                                    {
                                        // soll Situation getauscht werden?
                                        nRet = VectorDraw.Actions.StatusCode.Value;
                                        // nRet is already Value, so after this attempt the inner
                                        // loop ends whether or not the user confirms. The outer
                                        // loop then asks for a new first point.
                                        if (EditAktViewModified(ref clAktView, false) && bAutoNeuzeich)
                                        {
                                            GrDraw(aldenor.DGM.CL_melbeVik_App.Defaults.EditColor, false, bRegenDGM);
                                        }

                                        GrDraw_SelectedTriangles(nIndexTriang1, nIndexTriang2, System.Drawing.Color.Red, false);
                                        // bNoConfirmation skips the yes/no query. Otherwise only
                                        // Yes leads to the swap.
                                        if (bNoConfirmation ||
                                            aldenor.VDRAW.CL_aldenorVDRAW.QueryYesNo(m_clVdDocument, Properties.dorvoVioRes.IDS_DGM_32416, true) == System.Windows.Forms.DialogResult.Yes)       // "Soll die gepickte Situation getauscht werden?"
                                        {
                                            // After the query, the network and the red pair are
                                            // drawn again before the triangles are swapped.
                                            GrDraw(aldenor.DGM.CL_melbeVik_App.Defaults.EditColor, false, bRegenDGM);
                                            GrDraw_SelectedTriangles(nIndexTriang1, nIndexTriang2, System.Drawing.Color.Red, false);
                                            // wenn TRUE zurückkommt, sind Dreiecke getauscht
                                            if (TauscheDreiecke(screen_Triang1, screen_Triang2, nIndexNeuDreickDst, nIndexNeuDreickSrc, nIndexNeuDreickKomDst, nIndexNeuDreickKomSrc))
                                            {
                                                // bChg records a change only when TauscheDreiecke
                                                // reports that the swap was done.
                                                bChg = true;
                                            }
                                        }
                                    }
                                }
                            }                               
                            // Value (a handled pair) and RightClick (exit) leave the inner loop.
                            // Cancel keeps asking for a second point.
                            if (nRet != VectorDraw.Actions.StatusCode.Cancel)          
                                break;  // break loop for(;;)
                        }  // for(;;) //  Auswahl des 2. Dreiecks

                        // RightClick from the inner loop ends the whole edit. Otherwise the outer
                        // loop prompts for a new first point.
                        if (nRet == VectorDraw.Actions.StatusCode.RightClick)
                            break;

                        // The red highlight is cleared by a normal redraw before the next first
                        // pick.
                        if (bAutoNeuzeich)
                        {
                            GrDraw(aldenor.DGM.CL_melbeVik_App.Defaults.EditColor, false, bRegenDGM);
                        }
                    }
                }

                if (bChg)
                {
                    // If any swap succeeded, a final redraw with true as the third argument runs
                    // once after the loop, regardless of bRegenDGM.
                    GrDraw(aldenor.DGM.CL_melbeVik_App.Defaults.EditColor, false, true);
                }
                
                return bChg;
            }


            /// <summary>
            /// Wraps the interactive swap loop. Plot settings are saved, delete and show flags are
            /// set for the network and for whichever break, border and point layers exist, and the
            /// saved settings are restored once the loop returns.
            /// </summary>
            public bool Edit_DreieckeTauschen(ref aldenor.VDRAW.CL_VdView clAktView, bool bAutoNeuzeich, bool bNoConfirmation, bool bRegenDGM)
            {
                Application.SaveCurrentPlotParameter();

                Application.m_bDelLayerNetz = true;
                Application.m_bDelLayerBrk = LayerBrk_Exists;
                Application.m_bDelLayerRnd = LayerRnd_Exists;
                Application.m_bDelLayerPkt = LayerPkt_Exists;
                Application.m_bShowNetz = true;
                Application.m_bShowMitBrk = Application.m_bDelLayerBrk;
                Application.m_bShowMitRnd = Application.m_bDelLayerRnd;
                Application.m_bShowMitPunkten = Application.m_bDelLayerPkt;

                // With bRegenDGM the network is drawn once before the first prompt.
                if (bRegenDGM)
                {
                    GrDraw(aldenor.DGM.CL_melbeVik_App.Defaults.EditColor, false, bRegenDGM);
                }

                // The result is true only if at least one pair was swapped.
                bool bOK = iEdit_DreieckeTauschen(ref clAktView, bAutoNeuzeich, bNoConfirmation, bRegenDGM);

                Application.RestoreSavedPlotParameter();
                return bOK;
            }




            //! Löschen der Dreiecke 
            public bool iEdit_DreieckeLoeschen(ref aldenor.VDRAW.CL_VdView clAktView, bool bAutoNeuzeich, bool bNoConfirmation, bool bRegenDGM, eDeleteTriangles eMode)
            {
                // Interactive delete loop driven by eMode. A single point deletes the triangle
                // containing it after confirmation, while a line of two points goes to
                // DeleteTrianglesByLine. The loop ends on null input, the exit keyword or an empty
                // string.
                bool bChg = false;
                GEO.Point3D clPointPick = new GEO.Point3D();                //!< gepickter Punkt
                int nIndexTriang = -1;                                      //!< Index für Dreiecke

                #region Z-Revision 2
                VectorDraw.Actions.StatusCode nRet = VectorDraw.Actions.StatusCode.Cancel;
                // ByPointOrLine also accepts the line keyword. The other two modes accept only
                // exit.
                string[] acceptedInput = new string[] { Properties.dorvoVioRes.KeyWord_Line, Properties.dorvoVioRes.KeyWord_eXit };
                string[] acceptedInput2 = new string[] { Properties.dorvoVioRes.KeyWord_eXit };

                VectorDraw.Geometry.gPoint point = null;
                object val=null;
                #endregion

                for (; ; )
                {
                    if (EditAktViewModified(ref clAktView, false) && bAutoNeuzeich)
                    {
                        GrDraw(aldenor.DGM.CL_melbeVik_App.Defaults.EditColor, false, bRegenDGM);
                    }

                    #region Z-Revision 2
                    switch (eMode)
                    {
                        case eDeleteTriangles.ByPointOrLine:
                            m_clVdDocument.Prompt(Properties.dorvoVioRes.IDS_DGM_32417);              // "DREIECKSLÖSCHEN: MODUS, 1.PUNKT \r\nZeigen Sie auf den Dreieckspunkt oder\r\n<L>(Linie) für 2 Punkte oder \r\n<X> zum Programmende: "
                            m_clVdDocument.ActionUtility.SetAcceptedStringValues(acceptedInput, string.Empty);
                            val = m_clVdDocument.ActionUtility.getUserPoint();
                            m_clVdDocument.Prompt(null);
                            break;
                        case eDeleteTriangles.ByPoint:
                            m_clVdDocument.Prompt(Properties.dorvoVioRes.IDS_DGM_32417a);              // "DREIECKSLÖSCHEN: MODUS, 1.PUNKT \r\nZeigen Sie auf den Dreieckspunkt \r\n<X> zum Programmende: "
                            m_clVdDocument.ActionUtility.SetAcceptedStringValues(acceptedInput2, string.Empty);
                            val = m_clVdDocument.ActionUtility.getUserPoint();
                            m_clVdDocument.Prompt(null);
                            break;
                        case eDeleteTriangles.ByLine:
                            m_clVdDocument.Prompt(Properties.dorvoVioRes.IDS_DGM_32424a);              // "DREIECKSLÖSCHEN: MODUS, 1.PUNKT \r\n<X> zum Programmende: "
                            m_clVdDocument.ActionUtility.SetAcceptedStringValues(acceptedInput2, string.Empty);
                            val = m_clVdDocument.ActionUtility.getUserPoint();
                            m_clVdDocument.Prompt(null);
                            break;
                    }
                    #endregion

                    if (val == null)
                    {
                        break; //let's break the for(;;) loop
                    }
                    nRet = VectorDraw.Actions.StatusCode.Cancel;
                    // Any string other than exit or empty leads to line input. In ByLine mode the
                    // picked point itself becomes the line's first point.
                    if (val is string || eMode == eDeleteTriangles.ByLine)
                    {
                        if (val is string)
                        {
                            string csHelp = (string)val;
                            if (csHelp == KeyWord(Properties.dorvoVioRes.KeyWord_eXit) || string.IsNullOrEmpty(csHelp))
                            {
                                break;  //let's break the for(;;) loop
                            }
                        }

                        // Only when a keyword led here is an extra point requested to start the
                        // line.
                        if (eMode != eDeleteTriangles.ByLine)
                        {
                            m_clVdDocument.Prompt(Properties.dorvoVioRes.IDS_DGM_32424);          // "DREIECKSLÖSCHEN: MODUS, 2.PUNKT \r\nZeigen Sie auf den zweiten Linienpunkt (<X> zum Abbrechen): "
                            val = m_clVdDocument.ActionUtility.getUserPoint();
                            m_clVdDocument.Prompt(null);
                        }
                        if (val is VectorDraw.Geometry.gPoint)
                        {
                            point = (VectorDraw.Geometry.gPoint)val;
                            GEO.Point3D clPointPick1 = aldenor.VDRAW.CL_aldenorVDRAW.New_Point3D(point);
                            m_clVdDocument.Prompt(Properties.dorvoVioRes.IDS_DGM_32425);              // "DREIECKSLÖSCHEN: MODUS, 2.PUNKT \r\nZeigen Sie auf den zweiten gewünschten Linienpunkt: "
                            // The first point is passed as reference for picking the second point
                            // of the line.
                            val = m_clVdDocument.ActionUtility.getUserRefPoint(point);
                            m_clVdDocument.Prompt(null);
                            if (val is VectorDraw.Geometry.gPoint)
                            {
                                point = (VectorDraw.Geometry.gPoint)val;
                                GEO.Point3D clPointPick2 = aldenor.VDRAW.CL_aldenorVDRAW.New_Point3D(point);

                                // The |= keeps bChg true once any deletion happened, whatever
                                // later calls return.
                                bChg |= DeleteTrianglesByLine(clPointPick1, clPointPick2);

                                if (bAutoNeuzeich)
                                {
                                    GrDraw(aldenor.DGM.CL_melbeVik_App.Defaults.EditColor, false, bRegenDGM);
                                }
                            }
                        }
                    }
                    else if (val is VectorDraw.Geometry.gPoint)
                    {
                        point = (VectorDraw.Geometry.gPoint)val;
                        nRet = VectorDraw.Actions.StatusCode.Value;
                    }

                    // After line handling nRet is still Cancel, so the single-point delete below
                    // is skipped and the loop prompts again.
                    if (nRet == VectorDraw.Actions.StatusCode.Cancel)
                        continue;                                   // DREIECKSLÖSCHEN: Modus

                    clPointPick.Set(point.x, point.y, point.z);

                    // Suchen: Dreieck bzw. Index des Dreiecks
                    nIndexTriang = SucheDreieckFuerPkt(clPointPick, 0);

                    // If no triangle contains the point, nothing is deleted. The network is
                    // redrawn only when the view changed.
                    if (nIndexTriang >= 0)
                    {
                        // Abfrage für Löschbefehl (Mausklick links)
                        if (EditAktViewModified(ref clAktView, false) && bAutoNeuzeich)
                        {
                            GrDraw(aldenor.DGM.CL_melbeVik_App.Defaults.EditColor, false, bRegenDGM);
                        }

                        // The picked triangle is drawn highlighted before the query, so the user
                        // can see which one would be removed.
                        GrDraw_Triang(nIndexTriang, 1, false);

                        // bNoConfirmation skips the query. Otherwise only Yes deletes the
                        // triangle.
                        if (bNoConfirmation || 
                            aldenor.VDRAW.CL_aldenorVDRAW.QueryYesNo(m_clVdDocument, Properties.dorvoVioRes.IDS_DGM_32418, true) == System.Windows.Forms.DialogResult.Yes)       //*** "DREIECKSLÖSCHEN:\r\nSoll das gewählte Dreieck gelöscht werden?"
                        {
                            // Deletion goes through UpdateBrksAndDelTriang. KomprimiereDGM runs
                            // only once, after the loop, and only if something changed.
                            UpdateBrksAndDelTriang(nIndexTriang);
                            bChg = true;
                        }

                        if (bAutoNeuzeich)
                        {
                            GrDraw(aldenor.DGM.CL_melbeVik_App.Defaults.EditColor, false, bRegenDGM);
                        }
                    }
                    else
                    {
                        if (EditAktViewModified(ref clAktView, false) && bAutoNeuzeich)
                        {
                            GrDraw(aldenor.DGM.CL_melbeVik_App.Defaults.EditColor, false, bRegenDGM);
                        }
                    }
                }
                // for

                if (bChg)
                {
                    // Runs after all deletions, single-point and line-based alike, and is followed
                    // by one redraw.
                    KomprimiereDGM(true);
                    GrDraw(aldenor.DGM.CL_melbeVik_App.Defaults.EditColor, false, bRegenDGM);
                }
                return bChg;
            }

            //! Löschen der Dreiecke 
            public bool Edit_DreieckeLoeschen(ref aldenor.VDRAW.CL_VdView clAktView, bool bAutoNeuzeich, bool bNoConfirmation, bool bRegenDGM, eDeleteTriangles eMode)
            {
                // Uses the same settings wrapper as Edit_DreieckeTauschen, around the delete loop
                // with eMode passed through unchanged.
                Application.SaveCurrentPlotParameter();

                Application.m_bDelLayerNetz = true;
                Application.m_bDelLayerBrk = LayerBrk_Exists;
                Application.m_bDelLayerRnd = LayerRnd_Exists;
                Application.m_bDelLayerPkt = LayerPkt_Exists;
                Application.m_bShowNetz = true;
                Application.m_bShowMitBrk = Application.m_bDelLayerBrk;
                Application.m_bShowMitRnd = Application.m_bDelLayerRnd;
                Application.m_bShowMitPunkten = Application.m_bDelLayerPkt;

                // With bRegenDGM the network is drawn once before the first delete prompt.
                if (bRegenDGM)
                {
                    GrDraw(aldenor.DGM.CL_melbeVik_App.Defaults.EditColor, false, bRegenDGM);
                }

                // The result is true if any triangle was deleted, whether by a single point or by
                // a line.
                bool bOK = iEdit_DreieckeLoeschen(ref clAktView, bAutoNeuzeich, bNoConfirmation, bRegenDGM, eMode);

                Application.RestoreSavedPlotParameter();
                return bOK;
            }

        #endregion

    }
}
