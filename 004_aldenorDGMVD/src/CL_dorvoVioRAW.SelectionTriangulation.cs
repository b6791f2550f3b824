/*
 * Lets a user, or a caller passing a selection set, sort drawing entities into three handle lists
 * (m_SS_Rand, m_SS_Bruch, m_SS_Sonst) and then save them or triangulate them. CmdLineDlg_Selection
 * is a keyword loop on the command line: each keyword adds picked entities to a list, removes
 * them, clears the lists, changes the point-symbol match pattern or saves the lists. The
 * TriangulationOfSelectionSet overloads classify a given set, write it as a ".koo" file in the
 * data path, clear the lists and then run Triangulation, DrawDialog, CloseErrorDatei and
 * RemoveFiles. The lists must be filled before SaveSelectedEntities, because the saved file is
 * built from them. Application.m_csDGMMatchPS is shared with other code, so the batch overloads
 * set it only for the classification and save steps and then put the old value back.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Collections.Generic;

using aldenor.DGM;
using aldenor.VDRAW;

using VectorDraw.Actions;
using VectorDraw.Geometry;
using VectorDraw.Professional.Actions;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Professional.Utilities;
using VectorDraw.Professional.ObjContainers;
using VectorDraw.PoolObjects;
using VectorDraw.Render;
using VectorDraw.SpatialPartition;
using VectorDraw.Rasters;
using VectorDraw.Serialize;
using VectorDraw.FileIO;
using VectorDraw.Generics;

using aldenor.DGM.Properties;
using aldenor.DGM_VD.Properties;

/*******************************************************************************
 * Lib         : melbeVik_AP
 * AppClass    : CL_melbeVik_AP
 * Modul       : aldenorAV_DGMMAIN.CS
 * Function    : AUFMASS-Programme
 * Projekt-Nr. : 
 * File-Name   : GTCAV_DGMMAIN.CS
 * Function    : AUFMASS-Programme
 * Date        : 02.12.2014
 * Rev.-Date   : 02.12.2014
 * Parts       : 
 ******************************************************************************/

namespace aldenor.DGM_VD
{    
    /**************************************************************************
     * Class    : CL_dorvoVioRAW
     * RuleClass: 
     * ----------------------------------------------------------------
     * Funktion:
     * 
     ****ALDENOR_CLASS-HEADER-END*****************************************************/
    public partial class CL_dorvoVioRAW:CL_melbeVik
    {
        #region Globale Membervariable

            /// <summary>
            /// The category each selection path passes to AddEntityToSelection along with the
            /// entity handle.
            /// </summary>
            private enum SelectionType
            {
                SEL_RAND,
                SEL_BRUCH,
                SEL_SONST,
            }

            /// <summary>
            /// ByPointOrLine is the bitwise union of the other two values: 1 | 2 = 3.
            /// </summary>
            public enum eDeleteTriangles
            {
                ByPoint = 1,
                ByLine = 2,
                ByPointOrLine = 3,
            }

            internal enum eEDIT_Cmd
            {
                EXIT,
                HOEHE,
                MOVEZ,
                SCALEZ,
                TAUSCHEN,
                LOESCHEN,
                ADDPUNKT,
                NEUZ,
                AUTONEUZ,
                ABBRECHEN,
                SICHERN,
            }
            
            //-------------------------------------------------------------------
            
        #endregion
        
        #region BearbeitungsDIALOG
        //;******************************************* CmdLineDlg_Selection ******
        //;*                                                                modif***
        //;*  Function     CL_dorvoVioRAW.CmdLineDlg_Selection                                  modif***
        //;*  Creation-Date 30.11.2014                                                     modif***
        //;*  Last-Modif.  30.11.2014                                                     modif***
        //;*************************************************************************modif***
        //;*  Aufgabe : AutomatPunkte fuer CAD-Symbole verarbeiten  (on Prev. ss)   modif***
        //;*            Um Linksakt. in VDRAW zu bekommen Prompt === temporaer !!!! modif***
        //;*************************************************************************modif***
        public void CmdLineDlg_Selection()
        {
            // The handle of this figure is what goes into the lists. The figure object itself is
            // never stored.
            vdFigure        clVdFigure = null;
            string          csUserInput = String.Empty;
            StatusCode      nRetVal   = StatusCode.Error;        
            // These are the only keywords the menu prompt accepts. Each branch below compares the
            // user's answer with KeyWord(...) of one of these entries.
            string[]        acsIn = { dorvoVioRes.KeyWord_Bruchkante, 
                                      dorvoVioRes.KeyWord_Rand,
                                      dorvoVioRes.KeyWord_CPoly, 
                                      dorvoVioRes.KeyWord_WPoly, 
                                      dorvoVioRes.KeyWord_SOnstige,
                                      dorvoVioRes.KeyWord_Del, 
                                      dorvoVioRes.KeyWord_PSmuster,
                                      dorvoVioRes.KeyWord_SIchern,                                      
                                      dorvoVioRes.KeyWord_Neu, 
                                      dorvoVioRes.KeyWord_eXit 
                                    };

            // The three lists are created fresh each time the dialog is opened, so a new session
            // starts empty even if the lists were filled earlier.
            m_SS_Sonst = new List<vdHandle>();
            m_SS_Bruch = new List<vdHandle>();
            m_SS_Rand = new List<vdHandle>();


            // Fuer 2D- und DTM-2D-Triangulation --------------------------------
            do
            {
                m_clVdDocument.Prompt(dorvoVioRes.IDS_DGM_32320);

                // The Sonstige keyword is passed as the default answer, so confirming the prompt
                // without typing opens the loop that picks other entities.
                m_clVdDocument.ActionUtility.SetAcceptedStringValues(acsIn, KeyWord(dorvoVioRes.KeyWord_SOnstige));
                csUserInput = m_clVdDocument.ActionUtility.getUserString();
                m_clVdDocument.Prompt(null);

                // A null answer leaves the menu right away. The un-highlighting after the loop
                // still runs.
                if (csUserInput == null)
                {
                    break;
                }

                // Every branch starts from Success. Only eXit sets Cancel, so any other accepted
                // keyword brings the menu back.
                nRetVal = StatusCode.Success;

                // zuruecksetzen 1.2.11


                if (csUserInput.Equals(KeyWord(dorvoVioRes.KeyWord_eXit)))
                {
                    nRetVal = StatusCode.Cancel;
                }
                else if (csUserInput.Equals(KeyWord(dorvoVioRes.KeyWord_Neu)))
                {
                    // Highlighting is removed before the lists are cleared, because once they are
                    // cleared the handles needed to un-highlight are gone.
                    CL_aldenorVDRAW.HighLightEntities(m_clVdDocument, m_SS_Sonst, false);
                    CL_aldenorVDRAW.HighLightEntities(m_clVdDocument, m_SS_Bruch, false);
                    CL_aldenorVDRAW.HighLightEntities(m_clVdDocument, m_SS_Rand, false);

                    m_SS_Sonst.Clear();
                    m_SS_Bruch.Clear();
                    m_SS_Rand.Clear();
                    nRetVal = StatusCode.Success;
                }
                else if (csUserInput.Equals(KeyWord(dorvoVioRes.KeyWord_SIchern)))
                {
                    // Saving does not end the dialog. nRetVal stays Success, so the menu is shown
                    // again with the lists unchanged.
                    SaveSelectedEntities();
                }
                else if (csUserInput.Equals(KeyWord(dorvoVioRes.KeyWord_PSmuster)))
                {
                    // The current pattern is shown first, then a new one is asked for. A null or
                    // empty answer keeps the old pattern. Any other answer is trimmed and replaces
                    // it for every later IsPunktSymbol check.
                    m_clVdDocument.Prompt("\r\n" + dorvoVioRes.IDS_DGM_32440 + Application.m_csDGMMatchPS);
                    m_clVdDocument.Prompt(null);

                    m_clVdDocument.Prompt(dorvoVioRes.IDS_DGM_32441);
                    string csPattern = m_clVdDocument.ActionUtility.getUserString();
                    m_clVdDocument.Prompt(null);
                    if (!String.IsNullOrEmpty(csPattern))
                    {
                        Application.m_csDGMMatchPS = csPattern.Trim();
                    }

                    nRetVal = StatusCode.Success;
                }
                else if (csUserInput.Equals(KeyWord(dorvoVioRes.KeyWord_Bruchkante)))
                {
                    // Picks repeat until getUserEntity returns anything other than Success.
                    // Figures that are not 3D line objects are skipped with no message.
                    do
                    {
                        m_clVdDocument.Prompt(dorvoVioRes.IDS_DGM_32302);
                        nRetVal = m_clVdDocument.ActionUtility.getUserEntity(out clVdFigure, out _);
                        m_clVdDocument.Prompt(null);

                        if (nRetVal == StatusCode.Success && CL_aldenorVDRAW.Is3DLineObject(clVdFigure))
                        {
                            // The interactive paths pass true as the third argument. The batch
                            // overloads below pass false.
                            AddEntityToSelection(clVdFigure.Handle, SelectionType.SEL_BRUCH, true);
                        }
                    }
                    while (nRetVal == StatusCode.Success);

                    // Ending the picks is not a cancel. The status is reset so the outer menu loop
                    // keeps running.
                    nRetVal = StatusCode.Success;
                }
                else if (csUserInput.Equals(KeyWord(dorvoVioRes.KeyWord_Rand)))
                {
                    // The boundary is picked once, not in a loop. A failed pick shows the
                    // IDS_DGM_32323 message and then returns to the menu.
                    m_clVdDocument.Prompt(dorvoVioRes.IDS_DGM_32303);
                    nRetVal = m_clVdDocument.ActionUtility.getUserEntity(out clVdFigure, out _);
                    m_clVdDocument.Prompt(null);

                    if (nRetVal == StatusCode.Success)
                    {
                        if (CL_aldenorVDRAW.Is3DLineObject(clVdFigure))
                        {
                            AddEntityToSelection(clVdFigure.Handle, SelectionType.SEL_RAND, true);
                        }
                    }
                    else
                    {
                        m_clVdDocument.Prompt("\r\n" + dorvoVioRes.IDS_DGM_32323);
                        m_clVdDocument.Prompt(null);
                    }
                    nRetVal = StatusCode.Success;
                }
                else if (csUserInput.Equals(KeyWord(dorvoVioRes.KeyWord_SOnstige)))
                {
                    // Unlike the boundary branch, this loop shows the IDS_DGM_32323 message after
                    // the failed pick that ends it, and only then stops.
                    do
                    {
                        m_clVdDocument.Prompt(dorvoVioRes.IDS_DGM_32301);
                        nRetVal = m_clVdDocument.ActionUtility.getUserEntity(out clVdFigure, out _);
                        m_clVdDocument.Prompt(null);

                        if (nRetVal == StatusCode.Success)
                        {
                            if (CL_aldenorVDRAW.Is3DLineObject(clVdFigure))
                            {
                                AddEntityToSelection(clVdFigure.Handle, SelectionType.SEL_SONST, true);
                            }

                            // Not an else: an entity that is both a 3D line and a matching point
                            // symbol is added twice. Any effect of a duplicate depends on
                            // AddEntityToSelection.
                            if (CL_aldenorVDRAW.IsPunktSymbol(m_clVdDocument, clVdFigure.Handle, Application.m_csDGMMatchPS))
                            {
                                AddEntityToSelection(clVdFigure.Handle, SelectionType.SEL_SONST, true);
                            }
                        }
                        else
                        {
                            m_clVdDocument.Prompt("\r\n" + dorvoVioRes.IDS_DGM_32323);
                            m_clVdDocument.Prompt(null);
                        }
                    }
                    while (nRetVal == StatusCode.Success);

                    nRetVal = StatusCode.Success;
                }
                else if (csUserInput.Equals(KeyWord(dorvoVioRes.KeyWord_CPoly)) ||
                         csUserInput.Equals(KeyWord(dorvoVioRes.KeyWord_WPoly)))
                {
                    // The CPoly keyword passes "USERcp" to CmdSelect and the WPoly keyword passes
                    // "USERwp". Both share the rest of this branch.
                    string csPolygonKey = (csUserInput.Equals(KeyWord(dorvoVioRes.KeyWord_CPoly))) ? "USERcp" : "USERwp";

                    m_clVdDocument.Prompt(dorvoVioRes.IDS_DGM_32301);
                    m_clVdDocument.CommandAction.CmdSelect(csPolygonKey);
                    // The entities picked through CmdSelect are not returned by the call. They are
                    // read afterwards from the document's selection named "VDRAW_PREVIOUS_SELSET".
                    // If no selection has that name, nothing is added.
                    VectorDraw.Professional.vdCollections.vdSelection clPreVdObjs = m_clVdDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");
                    m_clVdDocument.Prompt(null);

                    if (clPreVdObjs != null)
                    {
                        for (int i = 0; i < clPreVdObjs.Count; i++)
                        {
                            clVdFigure = clPreVdObjs[i];

                            if (CL_aldenorVDRAW.Is3DLineObject(clVdFigure))
                            {
                                // Here 3D lines go to the Bruch list. A single pick through the
                                // Sonstige keyword puts them in the Sonst list instead.
                                AddEntityToSelection(clVdFigure.Handle, SelectionType.SEL_BRUCH, true);
                            }

                            if (CL_aldenorVDRAW.IsPunktSymbol(m_clVdDocument, clVdFigure.Handle, Application.m_csDGMMatchPS))
                            {
                                AddEntityToSelection(clVdFigure.Handle, SelectionType.SEL_SONST, true);
                            }
                        }
                    }

                    nRetVal = StatusCode.Success;
                }
                else if (csUserInput.Equals(KeyWord(dorvoVioRes.KeyWord_Del)))
                {
                    // Removes picked entities from the lists until a pick returns a non-Success
                    // status.
                    do              // Aendern einer Kante
                    {
                        m_clVdDocument.Prompt(dorvoVioRes.IDS_DGM_32304);
                        nRetVal = m_clVdDocument.ActionUtility.getUserEntity(out clVdFigure, out _);
                        m_clVdDocument.Prompt(null);

                        if (nRetVal == StatusCode.Success)
                        {
                            // try PolyRand ----------------------------------------
                            if (m_SS_Rand.Contains(clVdFigure.Handle))
                            {
                                m_SS_Rand.Remove(clVdFigure.Handle);
                                CL_aldenorVDRAW.HighLightEntity(m_clVdDocument, clVdFigure.Handle, false);
                            }
                            else if (m_SS_Bruch.Contains(clVdFigure.Handle))
                            {
                                m_SS_Bruch.Remove(clVdFigure.Handle);
                                CL_aldenorVDRAW.HighLightEntity(m_clVdDocument, clVdFigure.Handle, false);
                            }
                            else if (m_SS_Sonst.Contains(clVdFigure.Handle))
                            {
                                m_SS_Sonst.Remove(clVdFigure.Handle);

                                CL_aldenorVDRAW.HighLightEntity(m_clVdDocument, clVdFigure.Handle, false);
                            }
                            // The message runs after every successful pick, even when the handle
                            // was in none of the lists.
                            WriteMessageOfSelectedItems();
                        }
                        else
                        {
                            m_clVdDocument.Prompt("\r\n" + dorvoVioRes.IDS_DGM_32323);
                            m_clVdDocument.Prompt(null);
                        }
                    }
                    while (nRetVal == StatusCode.Success);

                    nRetVal = StatusCode.Success;
                }
            }
            while (nRetVal == StatusCode.Success);



            // On exit all three lists lose their highlighting but keep their contents, so the
            // fields still hold the final selection after the method returns.
            CL_aldenorVDRAW.HighLightEntities(m_clVdDocument, m_SS_Sonst, false);
            CL_aldenorVDRAW.HighLightEntities(m_clVdDocument, m_SS_Bruch, false);
            CL_aldenorVDRAW.HighLightEntities(m_clVdDocument, m_SS_Rand, false);
        }

        #endregion
        
        #region Triangulation

        //;***********************************************************************modif***
        //;*  Function     CL_dorvoVioRAW.TriangulationOfSelectionSet        modif***
        //;*  Creation-Date 26.07.2018                                        modif***
        //;*  Last-Modif.  26.07.2018 CopyThema im XML-File eintragen         modif***
        //;*  Parameter: vdSelection clSelSet,                                modif***
        //;*             string      csPattern,  vdSel aus clSel koo Patternmodif***
        //;*             string      csDgmName                               modif***
        //;*  Return :                                                        modif***
        //;*  Aufgabe : SelektionSetKoo aus clSelSet bestimmmen und Triang    modif***
        //;*    !!  benutzt clSelKoo temporär und gibt ev. verändert zurück   modif***
        //;*    csName muss im Projekt sein -> Projektinfos                    modif***
        //;*    Projektkoo checken                                             modif***
        //;*    Typinf copieren, test                                          modif***
        //;***********************************************************************modif***
        public void TriangulationOfSelectionSet(vdSelection clSelSet, string csPattern, string csDgmName)
        {
            // A null or empty set returns before the lists or the shared match pattern are
            // touched.
            if (clSelSet == null)
            {
                return;
            }

            if (clSelSet.Count <= 0)
            {
                return;
            }

            // Clear() runs before the three list fields are given new, empty lists.
            Clear();    // Alle Listen löschen
            vdFigure clVdFigure = null;
            // The global pattern is saved here so it can be restored once the .koo file has been
            // written.
            string csMatchPSSav = Application.m_csDGMMatchPS;

            m_SS_Sonst = new List<vdHandle>();
            m_SS_Bruch = new List<vdHandle>();
            m_SS_Rand = new List<vdHandle>();

            // A null or empty csPattern keeps the current global pattern for the IsPunktSymbol
            // checks below.
            if (!String.IsNullOrEmpty(csPattern))
            {
                Application.m_csDGMMatchPS = csPattern.Trim();
            }

            // clSelSet aufbereiten -----------------------------------------
            for (int i = 0; i < clSelSet.Count; i++)
            {
                clVdFigure = clSelSet[i];

                if (CL_aldenorVDRAW.Is3DLineObject(clVdFigure))
                {
                    AddEntityToSelection(clVdFigure.Handle, SelectionType.SEL_BRUCH, false);
                }

                if (CL_aldenorVDRAW.IsPunktSymbol(m_clVdDocument, clVdFigure.Handle, Application.m_csDGMMatchPS))
                {
                    AddEntityToSelection(clVdFigure.Handle, SelectionType.SEL_SONST, false);
                }

                if (CL_aldenorVDRAW.IsVDrawPoint(m_clVdDocument, clVdFigure.Handle))
                {
                    AddEntityToSelection(clVdFigure.Handle, SelectionType.SEL_SONST, false);
                }
            }

            // Highlighting is turned off for every listed entity before the file is written and
            // the triangulation starts.
            CL_aldenorVDRAW.HighLightEntities(m_clVdDocument, m_SS_Sonst, false);
            CL_aldenorVDRAW.HighLightEntities(m_clVdDocument, m_SS_Bruch, false);
            CL_aldenorVDRAW.HighLightEntities(m_clVdDocument, m_SS_Rand, false);
           
            // Koordinatenfile in Datapath Sichern
            string csKooFile = Path.Combine(Application.DefaultDataPath, Path.GetFileName(csDgmName));
            csKooFile = Path.ChangeExtension(csKooFile, "koo");
            // This call uses the lists filled above. It has to come before the Clear() below.
            SaveSelectedEntities( csKooFile);                                       // in %datadir% speichern

            Application.m_csDGMMatchPS = csMatchPSSav;

            // The lists are cleared after the file is written. The triangulation then works on the
            // data prepared under the "Convert_SelectionSet" label, not on these lists.
            Clear(); // SelliSTen löschen
            try  //---------------------  Triangulation(2D) ------------------
            {
                // DrawDialog runs only when Triangulation returns true.
                if (Triangulation("Convert_SelectionSet"))
                {
                    DrawDialog();
                }
            }
            catch (Exception)
            {
            }

            // Fehlerprotkokall, falls Meldungen da sind ---------------------
            CloseErrorDatei("TriangulationOfSelectionSet");

            // Koo-File und XLS,BGI und stat löschen  ------------------------
            RemoveFiles(csKooFile, 1044); 
        }

        //;***********************************************************************modif***
        //;*  Function     CL_dorvoVioRAW.TriangulationOfSelectionSet        modif***
        //;*  Creation-Date 26.07.2018                                        modif***
        //;*  Last-Modif.  26.07.2018 CopyThema im XML-File eintragen         modif***
        //;*  Parameter: vdSelection clSelSet,                                modif***
        //;*             string      csPattern,  vdSel aus clSel koo Patternmodif***
        //;*             string      csDgmName                               modif***
        //;*  Return :                                                        modif***
        //;*  Aufgabe : SelektionSetKoo aus clSelSet bestimmmen und Triang    modif***
        //;*    !!  benutzt clSelKoo temporär und gibt ev. verändert zurück   modif***
        //;*    csName muss im Projekt sein -> Projektinfos                    modif***
        //;*    Projektkoo checken                                             modif***
        //;*    Typinf copieren, test                                          modif***
        //;***********************************************************************modif***
        public void TriangulationOfSelectionSet(vdSelection clSelSet, string csPattern)
        {
            // Path.GetRandomFileName gives a name such as "abcdefgh.xyz". The three-argument
            // overload turns it into "abcdefgh.koo" in the data path, so each call gets its own
            // scratch file name.
            string csDgmName = Path.GetRandomFileName();
            TriangulationOfSelectionSet( clSelSet, csPattern, csDgmName);
        }

        //;***********************************************************************modif***
        //;*  Function     CL_dorvoVioRAW.TriangulationOfSelectionSet        modif***
        //;*  Creation-Date 26.07.2018                                        modif***
        //;*  Last-Modif.  26.07.2018 CopyThema im XML-File eintragen         modif***
        //;*  Parameter: vdSelection clSelSet,                                modif***
        //;*             string      csPattern,  vdSel aus clSel koo Patternmodif***
        //;*             string      csDgmName                               modif***
        //;*  Return :                                                        modif***
        //;*  Aufgabe : SelektionSetKoo aus clSelSet bestimmmen und Triang    modif***
        //;*        clHdl Rand ge ignoriert                                  modif***
        //;*    !!  benutzt clSelKoo temporär und gibt ev. verändert zurück   modif***
        //;*    csName muss im Projekt sein -> Projektinfos                    modif***
        //;*    Projektkoo checken                                             modif***
        //;*    Typinf copieren, test                                          modif***
        //;***********************************************************************modif***
        public void TriangulationOfSelectionSet(vdSelection clSelSet, vdHandle clHdlPolyRand, string csPattern, string csDgmName)
        {
            // Works like the three-argument overload. The difference is that the handle
            // clHdlPolyRand is left out of the classification loop and becomes the only entry in
            // the Rand list.
            if (clSelSet == null)
            {
                return;
            }

            if (clSelSet.Count <= 0)
            {
                return;
            }
            Clear();    // Alle Listen löschen
            vdFigure clVdFigure = null;
            string csMatchPSSav = Application.m_csDGMMatchPS;

            m_SS_Sonst = new List<vdHandle>();
            m_SS_Bruch = new List<vdHandle>();
            m_SS_Rand = new List<vdHandle>();

            if (!String.IsNullOrEmpty(csPattern))
            {
                Application.m_csDGMMatchPS = csPattern.Trim();
            }

            // clSelSet aufbereiten -----------------------------------------
            for (int i = 0; i < clSelSet.Count; i++)
            {
                clVdFigure = clSelSet[i];

                // Skipping the boundary here keeps it out of the Bruch and Sonst lists, even
                // though it may be a 3D line or match the pattern.
                if (clVdFigure.Handle == clHdlPolyRand)  //  ----- PolyRand nicht übernehmen
                {
                    continue;
                }

                if (CL_aldenorVDRAW.Is3DLineObject(clVdFigure))
                {
                    AddEntityToSelection(clVdFigure.Handle, SelectionType.SEL_BRUCH, false);
                }

                if (CL_aldenorVDRAW.IsPunktSymbol(m_clVdDocument, clVdFigure.Handle, Application.m_csDGMMatchPS))
                {
                    AddEntityToSelection(clVdFigure.Handle, SelectionType.SEL_SONST, false);
                }

                if (CL_aldenorVDRAW.IsVDrawPoint(m_clVdDocument, clVdFigure.Handle))
                {
                    AddEntityToSelection(clVdFigure.Handle, SelectionType.SEL_SONST, false);
                }
            }

            // temporär verwendet, um Reihenfolge bei HiLite zu erhalten
            if (clHdlPolyRand != null)										// 1. muss rand verwendet werden
            {
                AddEntityToSelection(clHdlPolyRand, SelectionType.SEL_RAND, false);
            }

            CL_aldenorVDRAW.HighLightEntities(m_clVdDocument, m_SS_Sonst, false);
            CL_aldenorVDRAW.HighLightEntities(m_clVdDocument, m_SS_Bruch, false);
            CL_aldenorVDRAW.HighLightEntities(m_clVdDocument, m_SS_Rand, false);

            // Koordinatenfile in Datapath Sichern
            string csKooFile = Path.Combine(Application.DefaultDataPath, Path.GetFileName(csDgmName));
            csKooFile = Path.ChangeExtension(csKooFile, "koo");
            // As in the other overload, this has to run before the list-clearing Clear() below,
            // because the file is built from the filled lists.
            SaveSelectedEntities(csKooFile);                                     // in %datadir% speichern

            Application.m_csDGMMatchPS = csMatchPSSav;

            Clear(); // SelLIsten löschen
            try  //---------------------  Triangulation(2D) ------------------
            {
                // The same pipeline as the three-argument overload. The result is drawn only when
                // Triangulation returns true. Exceptions are swallowed, then the error file is
                // closed and the scratch files are removed.
                if (Triangulation("Convert_SelectionSet"))
                {
                    DrawDialog();
                }
            }
            catch (Exception)
            {
            }

            // Fehlerprotkokall, falls Meldungen da sind ---------------------
            CloseErrorDatei("TriangulationOfSelectionSet");

            // Koo-File und XLS,BGI und stat löschen  ------------------------
            RemoveFiles(csKooFile, 1044);
        }

        #endregion
    }
}
