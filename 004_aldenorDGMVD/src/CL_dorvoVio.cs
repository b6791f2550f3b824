/*
 * Runs the melbeVik terrain-model commands against a VectorDraw document. Each public CMD_ or
 * DGM_CMD_ method carries out one interactive command through command-line prompts, entity picks
 * and Windows Forms dialogs. Most commands build a new CL_dorvoVioRAW from the shared
 * CL_melbeVik_App and the current vdDocument, then load or select a model and run one operation on
 * it. Where a result is shown, they set the app's four m_bShow flags, open Frm_melbeVik_Show, and
 * call DropDgmInDwg and Draw after OK. State carried between commands lives in the parameter
 * fields, which dialogs return and later calls reuse, and in the static environment path; three
 * commands show modeless dialogs and pump Application.DoEvents until a Closed handler clears the
 * dialog field.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Globalization;

using VectorDraw.Actions;
using VectorDraw.Geometry;
using VectorDraw.Render;
using VectorDraw.Professional.ActionUtilities;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Serialize;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Professional.Constants;

using aldenor.VDRAW;
using aldenor.GEO;
using aldenor.Achse;
using aldenor.DGM;
using aldenor.DGM_VD.Properties;

namespace aldenor.DGM_VD 
{
    /// <summary>
    /// Digitalen Geländemodellen (DGM) in VectorDraw VDRAw
    /// Klasse für VDRAW-Darstellungen und -Aktionen 
    /// </summary>
    public class CL_dorvoVio
    {
        #region "Members"

        // <summary>
        // Hauptklasse auf Funktionsebene
        // </summary>
        internal CL_melbeVik_App m_clDgmApp;

        /// <summary>
        /// VectorDraw Dokument
        /// </summary>
        internal vdDocument m_clVdDocument;

        /// <summary>
        /// Parameter für den Dialog und für die Interpolation in einem polygonalen Höhenversprung
        /// </summary>
        internal CL_melbeVik_Parameter_InterPolPoly m_clParamInterpolPoly = new CL_melbeVik_Parameter_InterPolPoly();

        /// <summary>
        /// Parameter für den Dialog und für die Massenberechnung
        /// </summary>
        internal CL_melbeVik_Parameter_Massen m_clParamMassen = new CL_melbeVik_Parameter_Massen();

        /// <summary>
        /// Parameter für den Dialog und für die Profilberechnung
        /// </summary>
        internal CL_melbeVik_Parameter_Profil m_clParamProfil = new CL_melbeVik_Parameter_Profil();

        /// <summary>
        /// Parameter für die Einstellungen beim Anlegen der Böschung
        /// </summary>
        internal CL_melbeVik_BoeschParameter m_clParamBoeschung = new CL_melbeVik_BoeschParameter();

        /// <summary>
        /// Parameter für die Einstellungen beim Versetzen der Polylinie
        /// </summary>
        internal CL_aldenorPolyOffsetParameter m_clOffsetParameter = new CL_aldenorPolyOffsetParameter();

        /// <summary>
        /// das gtCAD Dgm-Dialogfenster für die Rasterdarstellung
        /// </summary>
        internal Frm_melbeVik_DefineRaster m_DlgDefineGrid;

        /// <summary>
        /// das Ergebnis des gtCAD Dgm-Dialogfenster für die Rasterdarstellung nach
        /// Rückkehr aus dem non-modal Dlg
        /// </summary>
        internal DialogResult m_DefineGridDialogResult;

        /// <summary>
        /// das gtCAD Dgm-Dialogfenster für Geostatistische Berechnungen
        /// </summary>
        internal FRM_VD_melbeVik_GeoStat m_DlgGeoStat;

        /// <summary>
        /// das Ergebnis des gtCAD Dgm-Dialogfenster für die Geostatistsche Aktion nach
        /// Rückkehr aus dem non-modal Dlg
        /// </summary>
        internal DialogResult m_GeoStatDialogResult;

        /// <summary>
        /// Versionsangabe des Kommunikationspakets
        /// </summary>
        private static string m_csVersion = "1.22.26.6023";

        /// <summary>
        /// Erstelldatum des Kommunikationspakets
        /// </summary>
        private static string m_csDGMDate = "09.03.2015";

        /// <summary>
        /// Pfad der aktuellen Umgebung
        /// </summary>
        private static string m_csAktEnvPath = "";

        #endregion "Members"

        #region "Konstruktoren"

        /// <summary>
        /// Konstruktor der Klasse
        /// </summary>
        /// <param name="clVdDocument">VectorDraw Dokument</param>
        /// <param name="bDebugMode">Flag, ob DEBUG_OUTPUT aktiv ist</param>
        public CL_dorvoVio(vdDocument clVdDocument, bool bDebugMode)
        {
            // Each instance owns one CL_melbeVik_App. Every command below passes this same object
            // to the helpers it creates, so values one command writes to it stay for the next:
            // show flags, current command name and alpha blending.
            this.m_clDgmApp = new CL_melbeVik_App();
            // The debug flag is read by the triangle-deletion, model-insertion and break-line
            // commands. When it is set, they show the result dialog even after a failed run.
            this.m_clDgmApp.m_bALDENOR_DEBUG = bDebugMode;

            #region "Pfad-Verzeichnisse einrichten"

            // The executing assembly is this library, so AppFileName points at the library file
            // rather than at the host executable.
            System.Reflection.Assembly myAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            this.m_clDgmApp.AppFileName = myAssembly.Location;
            // HelpFile is static on CL_melbeVik_App, so the most recently constructed instance
            // sets it for all of them. The name is joined to AppPath by plain concatenation with a
            // backslash.
            CL_melbeVik_App.HelpFile = this.m_clDgmApp.AppPath + @"\" + "melbeVik.chm";

            #endregion "Pfad-Verzeichnisse einrichten"

            // The document is stored before the message hook is installed and before
            // Load_Ini_LastUsed runs. A message sent through the hook during that call therefore
            // finds m_clVdDocument already set.
            this.m_clVdDocument = clVdDocument;
            // Messages the app sends through m_AppMsgFkt appear at the document's command-line
            // prompt through VD_Message.
            this.m_clDgmApp.m_AppMsgFkt = VD_Message;
            this.m_clDgmApp.Load_Ini_LastUsed();

            // m_csAktEnvPath is static, so this assignment changes the start folder of the file
            // queries for every CL_dorvoVio instance. It is read only after Load_Ini_LastUsed has
            // run.
            m_csAktEnvPath = this.m_clDgmApp.Enviroment.ActEnviroment.Path;
        }

        /// <summary>
        /// Standard-Message-Routine mit Prompt für melbeVik
        /// </summary>
        public void VD_Message(string csMsg)
        {
            // Every prompt in this class is followed by Prompt(null). VD_Message keeps the same
            // pairing, so app messages behave like the commands' own prompt lines.
            this.m_clVdDocument.Prompt(csMsg);
            this.m_clVdDocument.Prompt(null);
        }

        #endregion "Konstruktoren"

        #region "Properties"

        /// <summary>
        /// CL_melbeVik_App ist die Kernklasse des Digitalen Geändemodells
        /// (wird im Konstruktor instanziert),
        /// Basisklasse für verschiedene Ausgabeformate
        /// </summary>
        public CL_melbeVik_App DgmApplikation { get { return this.m_clDgmApp; } }

        /// <summary>
        /// VectorDraw Dokument
        /// </summary>
        public vdDocument VdDocument { get { return this.m_clVdDocument; } set { this.m_clVdDocument = value; } }

        #endregion "Properties"

        #region "Kommandofunktionen melbeVik allgemein"

        /// <summary>
        /// melbeVik : Version aus dem statischen Element
        /// </summary>
        public void CMD_melbeVik_Version()
        {
            // Writes the static version text on a new line of the command prompt.
            m_clVdDocument.Prompt(string.Format("\r\n*** melbeVik Version: {0}", m_csVersion));
            m_clVdDocument.Prompt(null);
        }

        /// <summary>
        /// melbeVik : Ausgabe aller Kommandos beim Aufrufen des Kommunikationspakets für Vectordraw
        /// (the public CMD_ methods of this class, one a line)
        /// </summary>
        public void CMD_melbeVik_Commands()
        {
            m_clVdDocument.Prompt("\r\n*** melbeVik Kommandos:");
            m_clVdDocument.Prompt(null);
            // GetMethods returns the public methods, inherited ones included, in an order that
            // .NET does not fix. Because the test is Contains rather than StartsWith, names such
            // as DGM_CMD_DeleteTriangsInPoly are listed too. Public helpers without "CMD_" in
            // their name are left out.
            foreach (System.Reflection.MethodInfo clCmd in GetType().GetMethods())
                if (clCmd.Name.Contains("CMD_"))
                {
                    // Each name goes on its own line, followed by the usual Prompt(null).
                    m_clVdDocument.Prompt("\r\n" + clCmd.Name);
                    m_clVdDocument.Prompt(null);
                }
        }

        /// <summary>
        /// Einstellungen der Umgebung wählen bzw. erstellen
        /// </summary>
        public void CMD_melbeVik_Enviroment()
        {
            // The environment dialog runs modally. The static path is re-read afterwards whatever
            // the dialog returned, so a cancelled dialog still picks up the current environment.
            new Frm_melbeVik_Enviroment(m_clDgmApp).ShowDialog();
            m_csAktEnvPath = m_clDgmApp.Enviroment.ActEnviroment.Path;
        }

        #endregion "Kommandofunktionen melbeVik allgemein"

        #region "Kommandofunktionen melbeVik für das Erzeugen, Bearbeiten von Punkten"

        /// <summary>
        /// melbeVik : Konvertiert alle VD Symbole in aldenor-Symbole
        /// </summary>
        public void CMD_melbeVik_ConvertVdPoints()
        {
            // Like the other point commands, this wraps a single call on a new CL_dorvoVioRAW
            // built from the shared app and document. All prompting happens inside that call.
            var vdDgm = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);
            vdDgm.melbeVik_PointToSymbol();
        }

        /// <summary>
        /// DGM aus Zeichnung entnehmen (digitalisieren)
        /// DialogBox mit Layerauswahl anzeigen
        /// alle Punkte aus der Zeichnung herauslesen
        /// die Z-Werte der Punkte ausgeben
        /// </summary>
        public void CMD_melbeVik_Digitize()
        {
            var vdDgm = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);
            // The layer dialog, point reading and Z output all run inside CmdLineDlg_Digitize;
            // this method only supplies the app and the document.
            vdDgm.CmdLineDlg_Digitize();
        }

        /// <summary>
        /// Punktsymbolkoordinaten aus der Zeichnung herauslesen
        /// alle Punkte, die ein aldenorPointSymbol sind, in die aktuelle Zeichnungsschicht kopieren
        /// und mit dem ausgewählten aldenorPointSymbol neu erzeugen. Das Originalsymbol wird gelöscht.
        /// </summary>
        public void CMD_melbeVik_ReplacePunktsymbol()
        {
            var vdDgm = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);
            // Symbol replacement runs entirely inside CmdLineDlg_ReplacePunktsymbol, on the same
            // fresh-helper pattern.
            vdDgm.CmdLineDlg_ReplacePunktsymbol();
        }

        /// <summary>
        /// gelber Punkt neben dem Punktsymbol hin und herschaufeln
        /// um Punkte und andere Objekte zu markieren
        /// </summary>
        public void CMD_melbeVik_SelectItems()
        {
            var vdDgm = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);
            // Selection runs inside CmdLineDlg_Selection; nothing is kept here after it returns.
            vdDgm.CmdLineDlg_Selection();
        }

        #endregion "Kommandofunktionen melbeVik für das Erzeugen, Bearbeiten von Punkten"

        #region "Kommandofunktionen melbeVik zu Polylinien3D"

        /// <summary>
        /// Kommando : Polylinie 3D versetzen und erhalten,
        /// Die Polylinie wird im Modus 1 parallel versetzt im Abstand des Parameters Entfernung erzeugt
        /// Die Bemaßung wird im Modus 1 (HPP) nicht versetzt
        /// </summary>
        public void CMD_melbeVik_Poly3D_Versetzen()
        {
            var vdDgm = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);
            // m_clOffsetParameter is a field, so each call starts with the offset settings left by
            // the previous one. The Offset command below shares the same object.
            vdDgm.melbeVik_Poly3D_Versetzen(m_clOffsetParameter);
        }

        /// <summary>
        /// Kommando : Polylinie 3D versetzen und erzeugen,
        /// Die Polylinie wird im Modus 1 parallel versetzt im Abstand des Parameters Entfernung erzeugt
        /// Die Bemaßung wird im Modus 1 (HPP) auch versetzt
        /// </summary>
        public void CMD_melbeVik_Poly3D_Offset()
        {
            var vdDgm = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);
            // Uses the same parameter object as Poly3D_Versetzen, so a distance changed in either
            // command is the starting value for both.
            vdDgm.melbeVik_Poly3D_Offset(m_clOffsetParameter);
        }

        /// <summary>
        /// Kommando : Polylinie brechen
        /// Visuelle Darstellung bleibt erhalten
        /// </summary>
        public void CMD_melbeVik_Poly3D_Brechen()
        {
            m_clVdDocument.Prompt("Welche Polylinie soll gebrochen werden:");
            vdFigure clPicked;
            gPoint clPoint;
            // getUserEntity returns both the picked figure and the pick point. clPoint is then
            // reused for the two break points asked for below.
            StatusCode nResult = m_clVdDocument.ActionUtility.getUserEntity(out clPicked, out clPoint);
            // The guard that follows relies on || short-circuiting: clPicked's type is read only
            // after a successful pick. The exact-type comparison lets only plain vdPolyline
            // figures through, not derived types.
            m_clVdDocument.Prompt(null);

            // Abbruch, wenn kein Objekt selektiert wurde
            if (nResult != StatusCode.Success || clPicked.GetType() != typeof(vdPolyline))
                return;

            vdPolyline clPolyline = (vdPolyline)clPicked;
            // Grips are switched on so the vertices are visible while the user picks the break
            // points. They are switched off at the end of the method on every path that gets past
            // the guard.
            clPolyline.ShowGrips = true;
            clPolyline.DrawGrips(m_clVdDocument.ActiveLayOut.ActiveActionRender);

            m_clVdDocument.Prompt("erster Punkt:");
            StatusCode nRes = m_clVdDocument.ActionUtility.getUserPoint(out clPoint);
            m_clVdDocument.Prompt(null);
            if (nRes == StatusCode.Success)
            {
                // A picked point need not lie on the polyline. getClosestPointTo projects it onto
                // the line, so a click beside the line breaks at the nearest point on it.
                gPoint clBreakPoint1 = clPolyline.getClosestPointTo(clPoint);
                m_clVdDocument.Prompt("zweiter Punkt:");
                StatusCode nRes2 = m_clVdDocument.ActionUtility.getUserPoint(out clPoint);
                m_clVdDocument.Prompt(null);
                if (nRes2 == StatusCode.Success)
                {
                    vdFigure clFigureCut;
                    // Both projected points go to Break, which splits the polyline between them.
                    gPoint clBreakPoint2 = clPolyline.getClosestPointTo(clPoint);
                    // The part after the second point comes back as a new figure (none for a closed polyline).
                    if (clPolyline.Break(clBreakPoint1, clBreakPoint2, out clFigureCut) && clFigureCut != null)
                        CL_aldenorVDRAW.AddToActiveLayoutEntities(m_clVdDocument, clFigureCut);
                }
            }
            // Runs whether or not the points were picked or the break worked, so the grips never
            // stay on. clPicked and clPolyline refer to the same figure here.
            clPicked.ShowGrips = false;
        }

        /// <summary>
        /// Kommando : Generalisierung einer Polylinie mit einem Radius
        /// Das Ergebnis wird als neue Polylinie auf dem Layer "0" gezeichnet
        /// </summary>
        public void CMD_melbeVik_Poly3D_Generalisieren()
        {
            // Defaultwert
            double m_dRadius = 0.01;

            // Benutzereingabe
            double dEingabe;
            // The loop repeats once per picked polygon and ends when GetPolygon returns null, for
            // instance after the user cancels the pick.
            vdHandle clHandle = null;
            while ((clHandle = CL_aldenorVDRAW.GetPolygon(m_clVdDocument, dorvoVioRes.IDS_DGM_32117)) != null) 
            {
                var clPoly3D = CL_aldenorVDRAW.GetPolyVekFromEntity(m_clVdDocument, clHandle, false);
                // A null or one-point polyline ends the whole command, not just this pass, after
                // its highlight is removed.
                if (clPoly3D == null || clPoly3D.Count < 2)
                {
                    CL_aldenorVDRAW.HighLightEntity(m_clVdDocument, clHandle, false);
                    m_clVdDocument.Prompt("\r\n" + dorvoVioRes.IDS_DGM_32363);
                    m_clVdDocument.Prompt(null);
                    return;
                }

                // The radius is a local variable, not a field, so each new call starts from 0.01.
                // Within one call, the value entered for one polyline is offered for the next:
                // after entering 0.5 the next prompt reads "Radius [0.500]:" (with the current
                // culture's decimal sign).
                m_clVdDocument.Prompt(string.Format("Radius [{0:F3}]:", m_dRadius));
                StatusCode nRes = m_clVdDocument.ActionUtility.getUserDouble(out dEingabe);
                m_clVdDocument.Prompt(null);
                // If the input is cancelled or invalid, the previous radius stays and
                // generalisation still runs with it.
                if (nRes == StatusCode.Success) m_dRadius = dEingabe;

                // The generalisation works on the point list taken from the entity; its result is
                // what gets drawn.
                clPoly3D.PunkteGeneralisieren(m_dRadius);

                // The result becomes a new polyline on layer "0" with colour 4. The picked entity
                // is only unhighlighted, not deleted.
                CL_aldenorVDRAW.CreatePolyline3D(m_clVdDocument,
                    clPoly3D, "0", 4, null);
                CL_aldenorVDRAW.HighLightEntity(m_clVdDocument, clHandle, false);
            }
        }
        #endregion "Kommandofunktionen melbeVik zu Polylinien3D"

        #region "Kommandofunktionen melbeVik für das Einlesen von Datenformaten"

        /// <summary>
        /// melbeVik : aus der Zeichnung ins aldenor->CAD-Format
        /// Liste oder Hintergrundliste laden
        /// </summary>
        public void CMD_melbeVik_LoadIntoDrawing()
        {
            // Loads a finished model file completely, asks for display options and places the
            // model in the drawing. A cancelled file query or a failed LoadKomplett ends the
            // command silently.
            var vdDgm = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);

            // Dateinamen im Dialog abfragen
            if (!vdDgm.QueryDateinameForInput(
                dorvoVioRes.IDS_DGM_30900, m_csAktEnvPath))
                return;

            // Dateiliste in Collection laden
            if (!vdDgm.LoadKomplett(false)) return;

            // Break lines are shown when the model has any, and boundaries when it has an outer or
            // inner one. Points and colour stay off for a finished model.
            m_clDgmApp.m_bShowMitBrk = vdDgm.MitBruchkanten;
            m_clDgmApp.m_bShowMitRnd = vdDgm.MitAussenrand || vdDgm.MitInnenrand;
            m_clDgmApp.m_bShowMitPunkten = false;
            m_clDgmApp.m_bShowMitFarbe = false;

            // The four flags are written to the shared app just before the dialog is created, the
            // same order every command that shows a model uses.
            var clDlg = new Frm_melbeVik_Show(vdDgm, false, true);
            if (clDlg.ShowDialog() == DialogResult.OK)
            {
                // Only OK puts the model into the drawing. In every command that shows a model,
                // DropDgmInDwg runs before Draw.
                vdDgm.DropDgmInDwg();
                vdDgm.Draw();
            }
        }
        /// <summary>
        /// melbeVik : aus der Zeichnung ins aldenor->CAD-Format
        /// Liste (3D-Punkte) und *.brk, *.rnd jeweils laden
        /// </summary>
        public void CMD_melbeVik_LoadOrgData()
        {
            // Reads raw coordinate data together with its break-line and boundary files rather
            // than a finished model. QueryKooDateinameForInput asks for the coordinate file.
            var vdDgm = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);

            // Dateinamen im Dialog abfragen
            if (!vdDgm.QueryKooDateinameForInput(
                dorvoVioRes.IDS_DGM_30901, m_csAktEnvPath))
                return;

            // ExistRndBrkFiles is called between choosing the coordinate file and loading.
            // Datencheck and Triangulation keep the same order.
            vdDgm.ExistRndBrkFiles();

            // Dateiliste und Kanten in Collection laden
            if (!vdDgm.LoadData()) return;

            m_clDgmApp.m_bShowMitBrk = vdDgm.MitBruchkanten;
            m_clDgmApp.m_bShowMitRnd = vdDgm.MitAussenrand || vdDgm.MitInnenrand;
            // Raw data is shown with its points switched on; this is the only command in the class
            // that does so.
            m_clDgmApp.m_bShowMitPunkten = true;
            m_clDgmApp.m_bShowMitFarbe = false;

            var clDlg = new Frm_melbeVik_Show(vdDgm, true, false);
            if (clDlg.ShowDialog() == DialogResult.OK)
            {
                vdDgm.DropDgmInDwg();
                vdDgm.Draw();
            }
        }

        /// <summary>
        /// melbeVik : Import aus REB-Format
        /// </summary>
        public void CMD_melbeVik_Import_REB()
        {
            // Here the import dialog receives the helper and does the reading itself. After OK the
            // helper holds the imported data, whose point count is reported.
            var clDgmVD = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);
            var clDlgDxf = new FRM_melbeVik_Import_REB(clDgmVD, m_csAktEnvPath, true);
            if (clDlgDxf.ShowDialog() != DialogResult.OK) return;

            // IDS_DGM_32366 receives the line break as argument 0 and the point count as argument
            // 1. All import commands in this class report in the same way.
            m_clVdDocument.Prompt(string.Format(dorvoVioRes.IDS_DGM_32366, 
                "\r\n", clDgmVD.Punkte.Count));
            m_clVdDocument.Prompt(null);


            m_clDgmApp.m_bShowMitBrk = clDgmVD.MitBruchkanten;
            m_clDgmApp.m_bShowMitRnd = clDgmVD.MitAussenrand || clDgmVD.MitInnenrand;
            m_clDgmApp.m_bShowMitPunkten = false;
            m_clDgmApp.m_bShowMitFarbe = false;
            var clDlg = new Frm_melbeVik_Show(clDgmVD, false, false);
            if (clDlg.ShowDialog() == DialogResult.OK)
            {
                clDgmVD.DropDgmInDwg();
                clDgmVD.Draw();
            }
        }
        /// <summary>
        /// melbeVik : Export für das REB-Format
        /// </summary>
        public void CMD_melbeVik_Export_REB()
        {
            // Export needs a model already in the drawing, so SelectInDwg must succeed first. A
            // failed selection prints the same message as a cancelled save dialog.
            var clDgmVD = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);

            // DGM in der Zeichnung wählen
            if (!clDgmVD.SelectInDwg())
            {
                m_clVdDocument.Prompt("\r\n" + dorvoVioRes.IDS_DGM_30203);
                m_clVdDocument.Prompt(null);
                return;
            }
            var csDlg = new SaveFileDialog();
            csDlg.Title = "Export in REB-Format";
            csDlg.CheckFileExists = false;
            csDlg.AddExtension = true;
            csDlg.DefaultExt = ".dat";
            csDlg.Filter = "REB-Dateien (*.dat)|*.dat";
            csDlg.InitialDirectory = clDgmVD.Application.DefaultDataPath;
            // The suggested name is the model's point file with its extension swapped, so
            // "gelaende.dg1" is offered as "gelaende.dat".
            csDlg.FileName = Path.ChangeExtension(clDgmVD.FileName_Pkt, ".dat");
            if (csDlg.ShowDialog() != DialogResult.OK)
            {
                m_clVdDocument.Prompt("\r\n" + dorvoVioRes.IDS_DGM_30203);
                m_clVdDocument.Prompt(null);
                return;
            }
            // AddExtension with DefaultExt gives a typed name without an extension ".dat". The
            // conversion itself is done by ExportToREBfile.
            clDgmVD.ExportToREBfile(csDlg.FileName);
        }

        /// <summary>
        /// melbeVik : Import aus LandXML-Format (https://landxml.org/Schema/LandXML-1.2/) 
        /// </summary>
        public void CMD_melbeVik_Import_LandXML()
        {
            // LandXML import mirrors REB import: the dialog loads into clDgmVD, and the count and
            // display steps run only after OK.
            var clDgmVD = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);

            var clDlg = new FRM_melbeVik_Import_LandXML(clDgmVD, m_csAktEnvPath, true);
            if (clDlg.ShowDialog() != DialogResult.OK) return;

            m_clVdDocument.Prompt(string.Format(dorvoVioRes.IDS_DGM_32366,
                "\r\n", clDgmVD.Punkte.Count));
            m_clVdDocument.Prompt(null);

            m_clDgmApp.m_bShowMitBrk = clDgmVD.MitBruchkanten;
            m_clDgmApp.m_bShowMitRnd = clDgmVD.MitAussenrand || clDgmVD.MitInnenrand;
            m_clDgmApp.m_bShowMitPunkten = false;
            m_clDgmApp.m_bShowMitFarbe = false;
            var clDlg2 = new Frm_melbeVik_Show(clDgmVD, false, false);
            if (clDlg2.ShowDialog() == DialogResult.OK)
            {
                clDgmVD.DropDgmInDwg();
                clDgmVD.Draw();
            }
        }

        /// <summary>
        /// melbeVik : Export für das LandXML-Format (https://landxml.org/Schema/LandXML-1.2/)
        /// </summary>
        public void CMD_melbeVik_Export_LandXML()
        {
            var clDgmVD = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);

            // DGM in der Zeichnung wählen
            if (!clDgmVD.SelectInDwg())
            {
                m_clVdDocument.Prompt("\r\n" + dorvoVioRes.IDS_DGM_30203);
                m_clVdDocument.Prompt(null);
                return;
            }
            var csDlg = new SaveFileDialog();
            csDlg.Title = "Export in LandXML-Format";
            csDlg.CheckFileExists = false;
            csDlg.AddExtension = true;
            csDlg.DefaultExt = ".xml";
            csDlg.Filter = "XML-Dateien (*.xml)|*.xml";
            csDlg.InitialDirectory = clDgmVD.Application.DefaultDataPath;
            // Same naming rule as the REB export, so "gelaende.dg1" is offered as "gelaende.xml".
            csDlg.FileName = Path.ChangeExtension(clDgmVD.FileName_Pkt, ".xml");
            if (csDlg.ShowDialog() != DialogResult.OK)
            {
                m_clVdDocument.Prompt("\r\n" + dorvoVioRes.IDS_DGM_30203);
                m_clVdDocument.Prompt(null);
                return;
            }
            // ExportToLandXML writes to the name confirmed in the dialog.
            clDgmVD.ExportToLandXML(csDlg.FileName);
        }

        /// <summary>
        /// melbeVik : Import aus TIN-Format
        /// </summary>
        public void CMD_melbeVik_Import_TIN()
        {
            // The TIN file is asked for before any helper exists, so cancelling here ends the
            // command at once. Extension and filter come from resources.
            var csDlg = new OpenFileDialog();
            csDlg.Title = "TIN-Datei öffnen...";
            csDlg.Multiselect = false;
            csDlg.AddExtension = true;
            csDlg.DefaultExt = dorvoVioRes.IDS_EXT_31015;
            csDlg.Filter = dorvoVioRes.IDS_EXT_31016;
            csDlg.InitialDirectory = m_clDgmApp.DefaultDataPath;
            csDlg.FileName = string.Empty;
            if (csDlg.ShowDialog() != DialogResult.OK) return;

            var clDgmVD = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);

            // Dateiliste in Collection laden
            if (clDgmVD.eLoad_TIN_File(csDlg.FileName) != DGM_Result.Succeeded || !SaveImportedDgm(clDgmVD, csDlg.FileName)) return;

            // Reached only when the TIN load returned Succeeded and the model was then saved as a
            // .dg1. Because of the || short-circuit, SaveImportedDgm is not called at all after a
            // failed load.
            m_clVdDocument.Prompt(string.Format(dorvoVioRes.IDS_DGM_32366,
                "\r\n", clDgmVD.Punkte.Count));
            m_clVdDocument.Prompt(null);


            // The display steps are the same as for the other imports; the model shown is the one
            // just saved.
            m_clDgmApp.m_bShowMitBrk = clDgmVD.MitBruchkanten;
            m_clDgmApp.m_bShowMitRnd = clDgmVD.MitAussenrand || clDgmVD.MitInnenrand;
            m_clDgmApp.m_bShowMitPunkten = false;
            m_clDgmApp.m_bShowMitFarbe = false;
            var clDlg = new Frm_melbeVik_Show(clDgmVD, false, false);
            if (clDlg.ShowDialog() == DialogResult.OK)
            {
                clDgmVD.DropDgmInDwg();
                clDgmVD.Draw();
            }
        }
        /// <summary>
        /// melbeVik : das importierte DGM unter einem gewählten Namen als .dg1 speichern (vorgeschlagen: der Name der Eingabedatei)
        /// </summary>
        private bool SaveImportedDgm(CL_dorvoVioRAW clDgmVD, string csInputFile)
        {
            // Cancelling this dialog prints the cancel message and returns false, which stops the
            // import before anything is displayed. An imported model is therefore only shown after
            // it has been written to a .dg1 file.
            var csDlg = new SaveFileDialog();
            csDlg.Title = "DGM speichern unter...";
            csDlg.CheckFileExists = false;
            csDlg.AddExtension = true;
            csDlg.DefaultExt = ".dg1";
            csDlg.Filter = "DGM-Dateien (*.dg1)|*.dg1";
            csDlg.InitialDirectory = m_clDgmApp.DefaultDataPath;
            // The suggestion keeps the input's folder and name with a new extension, so "hang.tin"
            // is offered as "hang.dg1".
            csDlg.FileName = Path.ChangeExtension(csInputFile, ".dg1");
            if (csDlg.ShowDialog() != DialogResult.OK)
            {
                m_clVdDocument.Prompt("\r\n" + dorvoVioRes.IDS_DGM_30203);
                m_clVdDocument.Prompt(null);
                return false;
            }
            // SaveDgmToFile takes no file name, so FileName_Pkt is set first. Later exports
            // through this helper then propose names based on the .dg1.
            clDgmVD.FileName_Pkt = csDlg.FileName;
            // Success means DGM_Result.OK from the save, which the calling import combines with
            // its own load result.
            return clDgmVD.SaveDgmToFile() == DGM_Result.OK;
        }

        /// <summary>
        /// melbeVik : Export für das TIN-Format
        /// </summary>
        public void CMD_melbeVik_Export_TIN()
        {
            // TIN export follows the REB export step for step, with the TIN extension and filter
            // from resources.
            var clDgmVD = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);

            // DGM in der Zeichnung wählen
            if (!clDgmVD.SelectInDwg())
            {
                m_clVdDocument.Prompt("\r\n" + dorvoVioRes.IDS_DGM_30203);
                m_clVdDocument.Prompt(null);
                return;
            }
            var csDlg = new SaveFileDialog();
            csDlg.Title = "Export in TIN-Format";
            csDlg.CheckFileExists = false;
            csDlg.AddExtension = true;
            csDlg.DefaultExt = dorvoVioRes.IDS_EXT_31015;
            csDlg.Filter = dorvoVioRes.IDS_EXT_31016;
            csDlg.InitialDirectory = clDgmVD.Application.DefaultDataPath;
            // The suggested name swaps the extension for ".tin", so "gelaende.dg1" is offered as
            // "gelaende.tin".
            csDlg.FileName = Path.ChangeExtension(clDgmVD.FileName_Pkt, ".tin");
            if (csDlg.ShowDialog() != DialogResult.OK)
            {
                m_clVdDocument.Prompt("\r\n" + dorvoVioRes.IDS_DGM_30203);
                m_clVdDocument.Prompt(null);
                return;
            }
            // ExportToTINfile writes to the name confirmed in the dialog.
            clDgmVD.ExportToTINfile(csDlg.FileName);
        }

        /// <summary>
        /// melbeVik : Import aus UCD-Format
        /// </summary>
        public void CMD_melbeVik_Import_UCD()
        {
            // UCD import follows the TIN import step for step: file query, load, forced .dg1 save,
            // report, display.
            var csDlg = new OpenFileDialog();
            csDlg.Title = "UCD-Datei öffnen...";
            csDlg.Multiselect = false;
            csDlg.AddExtension = true;
            csDlg.DefaultExt = dorvoVioRes.IDS_EXT_31017;
            csDlg.Filter = dorvoVioRes.IDS_EXT_31018;
            csDlg.InitialDirectory = m_clDgmApp.DefaultDataPath;
            csDlg.FileName = string.Empty;
            if (csDlg.ShowDialog() != DialogResult.OK) return;

            var clDgmVD = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);

            // Dateiliste in Collection laden
            if (clDgmVD.eLoad_UCD_File(csDlg.FileName) != DGM_Result.Succeeded || !SaveImportedDgm(clDgmVD, csDlg.FileName)) return;

            // As with TIN, this is reached only after both the load and the .dg1 save succeeded.
            m_clVdDocument.Prompt(string.Format(dorvoVioRes.IDS_DGM_32366,
                "\r\n", clDgmVD.Punkte.Count));
            m_clVdDocument.Prompt(null);


            m_clDgmApp.m_bShowMitBrk = clDgmVD.MitBruchkanten;
            m_clDgmApp.m_bShowMitRnd = clDgmVD.MitAussenrand || clDgmVD.MitInnenrand;
            m_clDgmApp.m_bShowMitPunkten = false;
            m_clDgmApp.m_bShowMitFarbe = false;
            var clDlg = new Frm_melbeVik_Show(clDgmVD, false, false);
            if (clDlg.ShowDialog() == DialogResult.OK)
            {
                clDgmVD.DropDgmInDwg();
                clDgmVD.Draw();
            }
        }
        /// <summary>
        /// melbeVik : Export für das Ucd-Format
        /// </summary>
        public void CMD_melbeVik_Export_UCD()
        {
            // UCD export follows the REB export pattern; the model must first be selected in the
            // drawing.
            var clDgmVD = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);

            // DGM in der Zeichnung wählen
            if (!clDgmVD.SelectInDwg())
            {
                m_clVdDocument.Prompt("\r\n" + dorvoVioRes.IDS_DGM_30203);
                m_clVdDocument.Prompt(null);
                return;
            }
            var csDlg = new SaveFileDialog();
            csDlg.Title = "Export in UCD-Format";
            csDlg.CheckFileExists = false;
            csDlg.AddExtension = true;
            csDlg.DefaultExt = dorvoVioRes.IDS_EXT_31017;
            csDlg.Filter = dorvoVioRes.IDS_EXT_31018;
            csDlg.InitialDirectory = clDgmVD.Application.DefaultDataPath;
            // The suggested name swaps the extension for ".ucd", so "gelaende.dg1" is offered as
            // "gelaende.ucd".
            csDlg.FileName = Path.ChangeExtension(clDgmVD.FileName_Pkt, ".ucd");
            if (csDlg.ShowDialog() != DialogResult.OK)
            {
                m_clVdDocument.Prompt("\r\n" + dorvoVioRes.IDS_DGM_30203);
                m_clVdDocument.Prompt(null);
                return;
            }
            clDgmVD.ExportToUCDfile(csDlg.FileName);
        }

        /// <summary>
        /// melbeVik : Import Flächen aus VectorDraw-3DFace-Entities
        /// </summary>
        public void CMD_melbeVik_Import_3DFaces()
        {
            // Flächen in Collection laden
            var clDgmVD = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);

            // Faces are read from 3DFace entities of the drawing. No result of this call is
            // checked, so the count report and the display dialog always follow.
            clDgmVD.Load_3DFaces(m_csAktEnvPath);

            m_clVdDocument.Prompt(string.Format(dorvoVioRes.IDS_DGM_32366,
                "\r\n", clDgmVD.Punkte.Count));
            m_clVdDocument.Prompt(null);

            m_clDgmApp.m_bShowMitBrk = clDgmVD.MitBruchkanten;
            m_clDgmApp.m_bShowMitRnd = clDgmVD.MitAussenrand || clDgmVD.MitInnenrand;
            m_clDgmApp.m_bShowMitPunkten = false;
            m_clDgmApp.m_bShowMitFarbe = false;

            var clDlg = new Frm_melbeVik_Show(clDgmVD, false, false);
            if (clDlg.ShowDialog() == DialogResult.OK)
            {
                clDgmVD.DropDgmInDwg();
                clDgmVD.Draw();
            }
        }

        /// <summary>
        /// melbeVik : Import Flächen aus VectorDraw-PolyfaceMesh-Entities
        /// </summary>
        public void CMD_melbeVik_Import_Polyfaces()
        {
            // Flächen in Collection laden
            var clDgmVD = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);

            // Same flow as the 3DFace import, reading PolyfaceMesh entities instead; again nothing
            // is checked before the report.
            clDgmVD.Load_Polyfaces(m_csAktEnvPath);

            m_clVdDocument.Prompt(string.Format(dorvoVioRes.IDS_DGM_32366,
                "\r\n", clDgmVD.Punkte.Count));
            m_clVdDocument.Prompt(null);

            m_clDgmApp.m_bShowMitBrk = clDgmVD.MitBruchkanten;
            m_clDgmApp.m_bShowMitRnd = clDgmVD.MitAussenrand || clDgmVD.MitInnenrand;
            m_clDgmApp.m_bShowMitPunkten = false;
            m_clDgmApp.m_bShowMitFarbe = false;

            var clDlg = new Frm_melbeVik_Show(clDgmVD, false, false);
            if (clDlg.ShowDialog() == DialogResult.OK)
            {
                clDgmVD.DropDgmInDwg();
                clDgmVD.Draw();
            }
        }

        /// <summary>
        /// melbeVik : aus der Zeichnung die Punktsymbole entsprechend der Textdatenliste erzeugen
        /// DialogBox mit Dateinamensauswahl und Textformatauswahl anzeigen
        /// Pkt-Datei ohne Höhenangaben
        /// PktNummer-Syt-Datei, ungruppierte Datei, mit Höhenangaben, ggf. mit oder ohne Höhe
        /// </summary>
        public void CMD_melbeVik_Import_Textfile()
        {
            // Dialog, der die verschiedenen Formate anzeigt
            var clDlg = new FRM_melbeVik_DateiFormat(m_clDgmApp, false);
            // Cancelling the format dialog ends the command before any helper is built.
            if (clDlg.ShowDialog() != DialogResult.OK) return;

            CL_melbeVik_FileFormat clInputFormat = clDlg.SelectedFormat;

            // Daten einlesen
            var vdDgm = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);
            // The chosen format object controls how melbeVik_LoadPktSymbole reads the text file
            // and places the point symbols.
            vdDgm.melbeVik_LoadPktSymbole(clInputFormat);
        }

        /// <summary>
        /// melbeVik : aus der Zeichnung die Punktsymbole entsprechend der Textdatenliste erzeugen
        /// DialogBox mit Dateinamensauswahl und Textformatauswahl anzeigen
        /// Pkt-Datei ohne Höhenangaben
        /// PktNummer-Syt-Datei, ungruppierte Datei, mit Höhenangaben, ggf. mit oder ohne Höhe
        /// </summary>
        public void CMD_melbeVik_Import_TextfileKompakt()
        {
            // Dialog, der die verschiedenen Formate anzeigt
            var csInitPath = string.Empty;
            // The symbol table file is looked for in the user ini folder. Path.Combine adds the
            // separator when UserIniPath lacks one. The compact dialog starts with an empty
            // initial path.
            var csSytFile = Path.Combine(m_clDgmApp.UserIniPath, "aldenor_sym.syt");
            var clDlg = new FRM_melbeVik_DateiFormatKompakt(m_clDgmApp, false, csInitPath, csSytFile);
            if (clDlg.ShowDialog() != DialogResult.OK) return;

            CL_melbeVik_FileFormat clInputFormat = clDlg.SelectedFormat;

            // Daten einlesen
            var vdDgm = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);
            vdDgm.melbeVik_LoadPktSymbole(clInputFormat);
        }

        #endregion "Kommandofunktionen melbeVik für das Einlesen von Datenformaten"

        #region "Kommandofunktionen melbeVik ; Aktionsfunktionen"

        /// <summary>
        /// melbeVik : Datencheck vornehmen
        /// </summary>
        public void CMD_melbeVik_Datencheck()
        {
            // Uses the same file query and edge-file step as LoadOrgData, then runs PrepareOrgData
            // under the name "melbeVik_PrepareData", which also labels the error report.
            var vdDgm = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);

            // Dateinamen im Dialog abfragen
            if (!vdDgm.QueryKooDateinameForInput(
                dorvoVioRes.IDS_DGM_30901, m_csAktEnvPath))
                return;

            vdDgm.ExistRndBrkFiles();

            string csErrorCmdName = "melbeVik_PrepareData";
            // PrepareOrgData signals failure through its return value, while warnings are kept in
            // ErrorLevel. That is why the report below tests both.
            bool bSucceeded = vdDgm.PrepareOrgData(csErrorCmdName);

            if (bSucceeded)
            {
                // Dateiliste und Kanten in Collection laden und in Ausgaberoutine des melbeVik 
                // ins DRG, sobald der neue Layer angemeldet wurde
                m_clDgmApp.m_bShowMitBrk = vdDgm.MitBruchkanten;
                m_clDgmApp.m_bShowMitRnd = vdDgm.MitAussenrand || vdDgm.MitInnenrand;
                m_clDgmApp.m_bShowMitPunkten = false;
                m_clDgmApp.m_bShowMitFarbe = false;

                // The result is shown with the same dialog flags as LoadOrgData, since it is still
                // prepared raw data.
                var clDlg = new Frm_melbeVik_Show(vdDgm, true, false);
                if (clDlg.ShowDialog() == DialogResult.OK)
                {
                    vdDgm.DropDgmInDwg();
                    vdDgm.Draw();
                }
            }

            // The report runs after a failure, or whenever ErrorLevel is above zero, so a
            // successful run with warnings still prints it. WARNING selects one text; any other
            // level or a plain failure selects the other.
            if (!bSucceeded || vdDgm.ErrorLevel > 0)
            {
                if (vdDgm.ErrorLevel == DGM_ErrorLevel.WARNING)
                    m_clVdDocument.Prompt(string.Format("\r\n" + dorvoVioRes.IDS_DGM_32432, csErrorCmdName));
                else
                    m_clVdDocument.Prompt(string.Format("\r\n" + dorvoVioRes.IDS_DGM_32433, csErrorCmdName));
                m_clVdDocument.Prompt(null);
                // The second line is indented by as many spaces as the command name has
                // characters, 20 for "melbeVik_PrepareData". It names FileName_Err, the helper's
                // error file.
                m_clVdDocument.Prompt(string.Format(dorvoVioRes.IDS_DGM_32434, "\r\n" + new String(' ', csErrorCmdName.Length), vdDgm.FileName_Err));
                m_clVdDocument.Prompt(null);
            }
        }

        /// <summary>
        /// melbeVik : Punkte triangulieren
        /// </summary>
        public void CMD_melbeVik_Triangulation()
        {
            // Follows Datencheck, with the triangulation settings dialog placed between the
            // edge-file check and the computation. Cancelling that dialog ends the command without
            // an error report.
            var vdDgm = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);

            // Dateinamen im Dialog abfragen
            if (!vdDgm.QueryKooDateinameForInput(
                dorvoVioRes.IDS_DGM_30901, m_csAktEnvPath))
                return;

            vdDgm.ExistRndBrkFiles();

            var clSwHlfDlg = new Frm_melbeVik_Triangulation(vdDgm);
            if (clSwHlfDlg.ShowDialog() != DialogResult.OK) return;


            string csErrorCmdName = "melbeVik_Triangulation";
            // Success and ErrorLevel are handled as in Datencheck; "melbeVik_Triangulation" is the
            // error label.
            bool bSucceeded = vdDgm.Triangulation(csErrorCmdName);

            if (bSucceeded)
            {
                // Dateiliste und Kanten in Collection laden und in Ausgaberoutine des melbeVik 
                // ins DRG, sobald der neue Layer angemeldet wurde
                m_clDgmApp.m_bShowMitBrk = vdDgm.MitBruchkanten;
                m_clDgmApp.m_bShowMitRnd = vdDgm.MitAussenrand || vdDgm.MitInnenrand;
                m_clDgmApp.m_bShowMitPunkten = false;
                m_clDgmApp.m_bShowMitFarbe = false;

                var clDlg = new Frm_melbeVik_Show(vdDgm, false, false);
                if (clDlg.ShowDialog() == DialogResult.OK)
                {
                    vdDgm.DropDgmInDwg();
                    vdDgm.Draw();
                }
            }

            if (!bSucceeded || vdDgm.ErrorLevel > 0)
            {
                if (vdDgm.ErrorLevel == DGM_ErrorLevel.WARNING)
                    m_clVdDocument.Prompt(string.Format("\r\n" + dorvoVioRes.IDS_DGM_32432, csErrorCmdName));
                else
                    m_clVdDocument.Prompt(string.Format("\r\n" + dorvoVioRes.IDS_DGM_32433, csErrorCmdName));
                m_clVdDocument.Prompt(null);
                // Here the indent is 22 spaces, the length of "melbeVik_Triangulation".
                m_clVdDocument.Prompt(string.Format(dorvoVioRes.IDS_DGM_32434, "\r\n" + new String(' ', csErrorCmdName.Length), vdDgm.FileName_Err));
                m_clVdDocument.Prompt(null);
            }
        }

        /// <summary>
        /// melbeVik : Dreiecke innerhalb der Polylinie löschen
        /// </summary>
        public void DGM_CMD_DeleteTriangsInPoly()
        {
            // Deletes the triangles inside a picked polygon. The model comes from the drawing or a
            // .dg1 file; the changed model can be saved, its point, break-line and boundary data
            // updated, and the result shown.
            var vdDgm = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);

            string csErrorCmdName = "melbeVik_DeloutofPoly";
            vdHandle clHandle = null;

            // Dateinamen im Dialog abfragen
            if (!vdDgm.QueryAndLoad_FromDrawingOrFile(
                dorvoVioRes.IDS_DGM_30900, m_csAktEnvPath, csErrorCmdName, false, eSelectDGM.FromDrawingOrDg1))
                return;

            bool bSuccessfull = false;
            // Cancelling the polygon pick closes the error file and prints the cancel message
            // before any triangle is touched.
            if ((clHandle = CL_aldenorVDRAW.GetPolygon(m_clVdDocument, dorvoVioRes.IDS_DGM_32117)) == null)
            {
                vdDgm.CloseErrorDatei(m_clDgmApp.m_csAktCmdName);
                m_clVdDocument.Prompt("\r\n" + dorvoVioRes.IDS_DGM_30203);
                m_clVdDocument.Prompt(null);
                return;
            }

            // Polylinie für das Dreieck, das gelöscht werden soll
            PolyLine3D clLinie = CL_aldenorVDRAW.GetPolyVekFromEntity(m_clVdDocument, clHandle, false);
            // An area needs at least three vertices. A null or shorter polyline skips the deletion
            // and leaves bSuccessfull false, which leads to the error report below.
            if (clLinie != null && clLinie.Count >= 3) {
                CL_aldenorVDRAW.HighLightEntity(m_clVdDocument, clHandle, true);
                // After CheckClosed, the polygon is marked closed whatever it reported. An open
                // polyline is thus treated as if its last vertex joined its first.
                clLinie.CheckClosed();
                if (!clLinie.Closed)
                    clLinie.Closed = true;

                // Polygon löschen
                bSuccessfull = vdDgm.DelTriangsInPolygon(clLinie);
                vdDgm.CloseErrorDatei(m_clDgmApp.m_csAktCmdName);

                if (bSuccessfull)
                {
                    // Saving is optional: the model is written and UpdateKooBrkRnd runs only if
                    // the user gives an output name. Cancelling still lets the changed model be
                    // shown below.
                    if (vdDgm.QueryDateinameForOutput(
                        dorvoVioRes.IDS_DGM_30950, m_csAktEnvPath))
                    {
                        // Daten ändern und in Datei ausgeben
                        vdDgm.SaveDgmToFile();

                        // Daten aus DGM aktualisieren, .brk, .rnd 
                        vdDgm.UpdateKooBrkRnd();
                    }
                }
                // The polygon's highlight is removed whether or not the deletion worked.
                CL_aldenorVDRAW.HighLightEntity(m_clVdDocument, clHandle, false);
            }
            vdDgm.CloseErrorDatei(m_clDgmApp.m_csAktCmdName);
            if (!bSuccessfull)
            {
                // The error report uses the app's current command name, not csErrorCmdName, both
                // in the text and for the indent width.
                m_clVdDocument.Prompt(string.Format("\r\n" + dorvoVioRes.IDS_DGM_32433, m_clDgmApp.m_csAktCmdName));
                m_clVdDocument.Prompt(null);
                m_clVdDocument.Prompt(string.Format("\r\n" + dorvoVioRes.IDS_DGM_32434, new String(' ', m_clDgmApp.m_csAktCmdName.Length), vdDgm.FileName_Err));
                m_clVdDocument.Prompt(null);
            }

            // The result dialog opens after a success, and in debug mode also after a failure, so
            // the state of the model can be looked at.
            if (bSuccessfull || m_clDgmApp.m_bALDENOR_DEBUG)
            {
                // Dateiliste und Kanten in Collection laden und in Ausgaberoutine des melbeVik 
                // ins DRG, sobald der neue Layer angemeldet wurde
                m_clDgmApp.m_bShowMitBrk = vdDgm.MitBruchkanten;
                m_clDgmApp.m_bShowMitRnd = vdDgm.MitAussenrand || vdDgm.MitInnenrand;
                m_clDgmApp.m_bShowMitPunkten = false;
                m_clDgmApp.m_bShowMitFarbe = false;

                var clDlg = new Frm_melbeVik_Show(vdDgm, false, false);
                if (clDlg.ShowDialog() == DialogResult.OK)
                {
                    vdDgm.DropDgmInDwg();
                    vdDgm.Draw();
                }
            }
        }

        /// <summary>
        /// melbeVik : Dreiecke außerhalb des gewählten Polygon löschen
        /// </summary>
        public void DGM_CMD_DeleteTriangsOutOfPoly()
        {
            // Mirrors the in-polygon command, but keeps only the triangles inside the picked
            // polygon. Loading, saving, error report and display are the same.
            var vdDgm = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);

            string csErrorCmdName = "melbeVik_DeloutofPoly";
            vdHandle clHandle = null;

            // Dateinamen im Dialog abfragen
            if (!vdDgm.QueryAndLoad_FromDrawingOrFile(
                dorvoVioRes.IDS_DGM_30900, m_csAktEnvPath, csErrorCmdName, false, eSelectDGM.FromDrawingOrDg1))
                return;

            bool bSuccessfull = false;
            if ((clHandle = CL_aldenorVDRAW.GetPolygon(m_clVdDocument, dorvoVioRes.IDS_DGM_32117)) == null)
            {
                vdDgm.CloseErrorDatei(m_clDgmApp.m_csAktCmdName);
                m_clVdDocument.Prompt("\r\n" + dorvoVioRes.IDS_DGM_30203);
                m_clVdDocument.Prompt(null);
                return;
            }

            // Polylinie als Begrenzung der zu erhaltenden Dreiecke
            PolyLine3D clLinie = CL_aldenorVDRAW.GetPolyVekFromEntity(m_clVdDocument, clHandle, false);
            // The same three-vertex rule applies as for deleting inside a polygon.
            if (clLinie != null && clLinie.Count >= 3)
            {
                CL_aldenorVDRAW.HighLightEntity(m_clVdDocument, clHandle, true);
                clLinie.CheckClosed();
                if (!clLinie.Closed)
                    clLinie.Closed = true;

                // Dreiecke außerhalb des Polygons löschen
                bSuccessfull = vdDgm.DelTriangsOutOfPolygon(clLinie);
                vdDgm.CloseErrorDatei(m_clDgmApp.m_csAktCmdName);

                if (bSuccessfull)
                {
                    if (vdDgm.QueryDateinameForOutput(
                        dorvoVioRes.IDS_DGM_30950, m_csAktEnvPath))
                    {
                        // Daten ändern und in Datei ausgeben
                        vdDgm.SaveDgmToFile();

                        // Daten aus DGM aktualisieren, .brk, .rnd 
                        vdDgm.UpdateKooBrkRnd();
                    }
                }
                CL_aldenorVDRAW.HighLightEntity(m_clVdDocument, clHandle, false);
            }
            vdDgm.CloseErrorDatei(m_clDgmApp.m_csAktCmdName);
            if (!bSuccessfull)
            {
                m_clVdDocument.Prompt(string.Format("\r\n" + dorvoVioRes.IDS_DGM_32433, m_clDgmApp.m_csAktCmdName));
                m_clVdDocument.Prompt(null);
                m_clVdDocument.Prompt(string.Format("\r\n" + dorvoVioRes.IDS_DGM_32434, new String(' ', m_clDgmApp.m_csAktCmdName.Length), vdDgm.FileName_Err));
                m_clVdDocument.Prompt(null);
            }

            if (bSuccessfull || m_clDgmApp.m_bALDENOR_DEBUG)
            {
                // Dateiliste und Kanten in Collection laden und in Ausgaberoutine des melbeVik 
                // ins DRG, sobald der neue Layer angemeldet wurde
                m_clDgmApp.m_bShowMitBrk = vdDgm.MitBruchkanten;
                m_clDgmApp.m_bShowMitRnd = vdDgm.MitAussenrand || vdDgm.MitInnenrand;
                m_clDgmApp.m_bShowMitPunkten = false;
                m_clDgmApp.m_bShowMitFarbe = false;

                var clDlg = new Frm_melbeVik_Show(vdDgm, false, false);
                if (clDlg.ShowDialog() == DialogResult.OK)
                {
                    vdDgm.DropDgmInDwg();
                    vdDgm.Draw();
                }
            }
        }

        /// <summary>
        /// melbeVik : DGM2 in ein DGM1 hineinschneiden - Außenränder anpassen
        /// </summary>
        public void DGM_CMD_InsertDgm2IntoDgm1()
        {
            // Two helpers share the same app and document. The first receives the cut-in and is
            // saved and shown; the second supplies the model and its outer boundary.
            var vdDgm1 = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);
            var vdDgm2 = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);

            string csErrorCmdName = "melbeVik_Verschneide";
            string csBaseNameOrg = "";

            // Dateinamen im Dialog abfragen
            if (!vdDgm1.QueryAndLoad_FromDrawingOrFile(
                dorvoVioRes.IDS_DGM_30902, m_csAktEnvPath, csErrorCmdName, false, eSelectDGM.FromDrawingOrDg1))
                return;

            // The first model's base name is read right after loading, ahead of the output query,
            // and printed as the source model.
            csBaseNameOrg = vdDgm1.BaseName;

            if (!vdDgm2.QueryAndLoad_FromDrawingOrFile(
                dorvoVioRes.IDS_DGM_30902, m_csAktEnvPath, csErrorCmdName, false, eSelectDGM.FromDrawingOrDg1))
                return;

            // The second model must have an outer boundary; otherwise the command ends without a
            // message.
            if (!vdDgm2.MitAussenrand) return;


            // The output name is asked for before the insertion runs, so a cancel here leaves both
            // models unchanged.
            if (!vdDgm1.QueryDateinameForOutput(
                dorvoVioRes.IDS_DGM_30951, m_csAktEnvPath))
                return;

            vdDgm1.PrintMessage(dorvoVioRes.IDS_DGM_32145, csBaseNameOrg);
            vdDgm1.PrintMessage(dorvoVioRes.IDS_DGM_32146, vdDgm2.BaseName);

            // Only a successful InsertDgm2 is saved, under the name just queried. The error file
            // is closed in either case.
            bool bSuccessfull = vdDgm1.InsertDgm2(vdDgm2);

            if (bSuccessfull)
            {
                // Daten ändern und in Datei ausgeben
                vdDgm1.SaveDgmToFile();
            }
            vdDgm1.CloseErrorDatei(csErrorCmdName);

            // Display follows the same success-or-debug rule as the triangle-deletion commands.
            if (bSuccessfull || m_clDgmApp.m_bALDENOR_DEBUG)
            {
                // Dateiliste und Kanten in Collection laden und in Ausgaberoutine des melbeVik 
                // ins DRG, sobald der neue Layer angemeldet wurde
                m_clDgmApp.m_bShowMitBrk = vdDgm1.MitBruchkanten;
                m_clDgmApp.m_bShowMitRnd = vdDgm1.MitAussenrand || vdDgm1.MitInnenrand;
                m_clDgmApp.m_bShowMitPunkten = false;
                m_clDgmApp.m_bShowMitFarbe = false;

                var clDlg = new Frm_melbeVik_Show(vdDgm1, false, false);
                if (clDlg.ShowDialog() == DialogResult.OK)
                {
                    vdDgm1.DropDgmInDwg();
                    vdDgm1.Draw();
                }
            }
        }

        #endregion "Kommandofunktionen melbeVik ; Aktionsfunktionen"

        #region "Kommandofunktionen melbeVik für die DGM-Zeichnung"

        /// <summary>
        /// melbeVik : Bruchkanten und freie Polylinien bilden
        /// </summary>
        public void DGM_CMD_InsertBrk(bool bInterpolierePunkte)
        {
            // InsertBrk takes the picked polyline as a break line. bInterpolierePunkte is passed
            // through unchanged from the caller.
            var vdDgm = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);

            string csErrorCmdName = "melbeVik_InsertBrk";
            vdHandle clHandle = null;

            // Dateinamen im Dialog abfragen
            if (!vdDgm.QueryAndLoad_FromDrawingOrFile(
                dorvoVioRes.IDS_DGM_30900, m_csAktEnvPath, csErrorCmdName, false, eSelectDGM.FromDrawingOrDg1))
                return;

            bool bSuccessfull = false;
            if ((clHandle = CL_aldenorVDRAW.GetPolygon(m_clVdDocument, dorvoVioRes.IDS_DGM_32117)) == null)
            {
                vdDgm.CloseErrorDatei(m_clDgmApp.m_csAktCmdName);
                m_clVdDocument.Prompt("\r\n" + dorvoVioRes.IDS_DGM_30203);
                m_clVdDocument.Prompt(null);
                return;
            }

            PolyLine3D clLinieLV = CL_aldenorVDRAW.GetPolyVekFromEntity(m_clVdDocument, clHandle, false);
            // Two vertices are enough for a break line, unlike the three required by the polygon
            // commands; no closing is applied.
            if (clLinieLV != null && clLinieLV.Count >= 2) {
                CL_aldenorVDRAW.HighLightEntity(m_clVdDocument, clHandle, true);

                CL_melbeVik_POLYGON clPolygon;
                bSuccessfull = vdDgm.InsertBrk(
                    clLinieLV, bInterpolierePunkte, out clPolygon);
                vdDgm.CloseErrorDatei(m_clDgmApp.m_csAktCmdName);

                if (bSuccessfull)
                {
                    // As with the deletions, saving and updating the coordinate and edge data need
                    // an output name.
                    if (vdDgm.QueryDateinameForOutput(
                        dorvoVioRes.IDS_DGM_30950, m_csAktEnvPath))
                    {
                        // Daten ändern und in Datei ausgeben
                        vdDgm.SaveDgmToFile();

                        // Daten aus DGM aktualisieren, .brk, .rnd 
                        vdDgm.UpdateKooBrkRnd();
                    }
                }
                CL_aldenorVDRAW.HighLightEntity(m_clVdDocument, clHandle, false);
            }
            vdDgm.CloseErrorDatei(m_clDgmApp.m_csAktCmdName);
            if (!bSuccessfull)
            {
                m_clVdDocument.Prompt(string.Format("\r\n" + dorvoVioRes.IDS_DGM_32433, m_clDgmApp.m_csAktCmdName));
                m_clVdDocument.Prompt(null);
                m_clVdDocument.Prompt(string.Format("\r\n" + dorvoVioRes.IDS_DGM_32434, new String(' ', m_clDgmApp.m_csAktCmdName.Length), vdDgm.FileName_Err));
                m_clVdDocument.Prompt(null);
            }

            if (bSuccessfull || m_clDgmApp.m_bALDENOR_DEBUG)
            {
                // Dateiliste und Kanten in Collection laden und in Ausgaberoutine des melbeVik 
                // ins DRG, sobald der neue Layer angemeldet wurde
                m_clDgmApp.m_bShowMitBrk = vdDgm.MitBruchkanten;
                m_clDgmApp.m_bShowMitRnd = vdDgm.MitAussenrand || vdDgm.MitInnenrand;
                m_clDgmApp.m_bShowMitPunkten = false;
                m_clDgmApp.m_bShowMitFarbe = false;

                var clDlg = new Frm_melbeVik_Show(vdDgm, false, false);
                if (clDlg.ShowDialog() == DialogResult.OK)
                {
                    vdDgm.DropDgmInDwg();
                    vdDgm.Draw();
                }
            }
        }

        /// <summary>
        /// Editieren eines Digitalen Geländemodells, teilweise interaktiv
        /// </summary>
        public void CMD_melbeVik_Edit()
        {
            // Passes empty prompt and path strings and the app's current command name. A failed
            // load or a cancel prints the cancel message.
            var vdDgm = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);

            // Dateinamen im Dialog abfragen
            if (!vdDgm.QueryAndLoad_FromDrawingOrFile(
                "", "", m_clDgmApp.m_csAktCmdName, false, eSelectDGM.FromDrawingOrDg1))
            {
                m_clVdDocument.Prompt("\r\n" + dorvoVioRes.IDS_DGM_30203);
                m_clVdDocument.Prompt(null);
                return;
            }

            // All further editing runs interactively inside Edit.
            vdDgm.Edit();

        }

        #endregion "Kommandofunktionen melbeVik für die DGM-Zeichnung"

        #region "Kommandofunktionen melbeVik für die Höhendarstellungen"

        /// <summary>
        /// melbeVik : Höhenlinien im CAD
        /// </summary>
        public void CMD_melbeVik_ContourLines()
        {
            // Draws contour lines from a model taken from the drawing or a .dg1 file, in rounds
            // until the user declines another.
            var vdDgm = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);

            string csErrorCmdName = "melbeVik_Isolinien";

            // Dateinamen im Dialog abfragen
            if (!vdDgm.QueryAndLoad_FromDrawingOrFile(
                dorvoVioRes.IDS_DGM_30902, m_csAktEnvPath, csErrorCmdName, false, eSelectDGM.FromDrawingOrDg1))
                return;

            // The dialog is built once and shown again each round, so the settings from the
            // previous round are kept.
            var clDlgHDiff = new Frm_melbeVik_Isolinien(vdDgm,
                E_melbeVik_DlgColor.ShowBoth);

            DialogResult nRes = DialogResult.OK;
            // Each round shows the settings dialog, where cancel ends the loop. Dlg_DelIsoLayer
            // then asks about the layer, and only Cancel ends the loop; any other answer goes on
            // to drawing. A Yes/No question follows, where only Yes starts another round.
            do
            {
                if (clDlgHDiff.ShowDialog() != DialogResult.OK) break;

                nRes = vdDgm.Dlg_DelIsoLayer();
                if (nRes == DialogResult.Cancel) break;

                // Aktion durchführen
                vdDgm.CreateContourLines();

                // The answer replaces nRes, so the while condition tests this question alone.
                nRes = MessageBox.Show(
                    dorvoVioRes.IDS_DGM_32460,
                    dorvoVioRes.IDS_DGM_30102,
                    MessageBoxButtons.YesNo);

            } while (nRes == DialogResult.Yes);
        }

        /// <summary>
        /// melbeVik : Höhenlinien und Massenbilanz aus einem DG3
        /// </summary>
        public void CMD_melbeVik_ContourLinesDG3()
        {
            var vdDgm = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);

            // The command name is set on the shared app and then passed to QueryAndLoad_DG3 as the
            // error label.
            m_clDgmApp.m_csAktCmdName = "melbeVik_IsoMassen";

            // Dateiliste laden
            if (!vdDgm.QueryAndLoad_DG3(
                dorvoVioRes.IDS_DGM_30900, m_csAktEnvPath,
                m_clDgmApp.m_csAktCmdName, false, false))
                return;

            // Only a DG3 with attributes gets its height differences set. Any other model goes
            // into the contour and mass action with its heights as loaded.
            if (vdDgm.IsDG3 && vdDgm.MitAttributen)
                vdDgm.SetDeltaHoehe_DG3();

            vdDgm.Action_ContourLinesMassenBilanz();
        }

        #endregion "Kommandofunktionen melbeVik für die Höhendarstellungen"

        #region "Kommandofunktionen melbeVik für die Arbeitsabschnitte oder Analysen"

        /// <summary>
        /// melbeVik : Durchdringungslinien zweier DGM
        /// </summary>
        public void CMD_melbeVik_Durchdringungslinie()
        {
            var clDgm1VD = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);
            var clDgm2VD = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);
            // The command name is set on the shared app first. It is formatted into both query
            // texts and passed as the error label to both loads.
            m_clDgmApp.m_csAktCmdName = "melbeVik_DLinien";

            // The two query texts differ only by "1. " and "2. ". The formatted string fills the
            // first argument of the loader, the slot other commands fill with a resource text.
            string csErrorCmdName = string.Format(
                dorvoVioRes.IDS_DGM_30911, m_clDgmApp.m_csAktCmdName, "1. ");
            if (!clDgm1VD.QueryAndLoad_FromDrawingOrFile(
                csErrorCmdName, m_csAktEnvPath,
                m_clDgmApp.m_csAktCmdName, false, eSelectDGM.FromDrawingOrDg1))
                return;

            csErrorCmdName = string.Format(
                dorvoVioRes.IDS_DGM_30911, m_clDgmApp.m_csAktCmdName, "2. ");
            if (!clDgm2VD.QueryAndLoad_FromDrawingOrFile(
                csErrorCmdName, m_csAktEnvPath,
                m_clDgmApp.m_csAktCmdName, false, eSelectDGM.FromDrawingOrDg1))
                return;

            // The second model is brought into the first one's coordinate system before the
            // intersection lines are computed on the first model, with the second as partner.
            clDgm2VD.SetToSameUcs(clDgm1VD);
            clDgm1VD.Action_Durchdringungslinien(clDgm2VD);

        }

        /// <summary>
        /// melbeVik : Punkte linear interpolieren
        /// Polylinien als innere und äußere Richtung, Punkte im Polygon gesucht  
        /// </summary>
        public void CMD_melbeVik_Intpol_Polyline()
        {
            // Interpolates heights along picked polylines against a loaded model, one polyline
            // after another until the pick is cancelled.
            var clDgm = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);

            string csErrorCmdName = "melbeVik_Intpol_Polyline";

            // Dateinamen im Dialog abfragen
            if (!clDgm.QueryAndLoad_FromDrawingOrFile(
                dorvoVioRes.IDS_DGM_30900, m_csAktEnvPath, csErrorCmdName, false, eSelectDGM.FromDrawingOrDg1))
                return;

            // The dialog receives the model's height range and the last used parameters.
            var clIntPolyDlg = new FRM_melbeVik_InterpolPolygon(m_clDgmApp,
                clDgm.Z_min, clDgm.Z_max, m_clParamInterpolPoly);
            if (clIntPolyDlg.ShowDialog() != DialogResult.OK) return;

            // On OK the returned parameters replace the field and become the starting values of
            // the next call.
            m_clParamInterpolPoly = clIntPolyDlg.InterpolationsParameter;

            bool bSuccessfull = false;

            vdHandle clHandle = null;
            // The only way out of this loop is a cancelled polygon pick, so even a normal finish
            // closes the error file and prints the cancel message.
            while (true)
            {
                if ((clHandle = CL_aldenorVDRAW.GetPolygon(m_clVdDocument, dorvoVioRes.IDS_DGM_32117)) == null)
                {
                    // Dateiarbeit abschließen
                    clDgm.CloseErrorDatei(m_clDgmApp.m_csAktCmdName);
                    m_clVdDocument.Prompt("\r\n" + dorvoVioRes.IDS_DGM_30203);
                    m_clVdDocument.Prompt(null);
                    return;
                }

                // ------------------------------------------------------------
                // Liste mit 3D-Punkten aus Polyline-Objekt
                PolyLine3D clLinie = CL_aldenorVDRAW.GetPolyVekFromEntity(m_clVdDocument, clHandle, false);
                // A null or one-point polyline is skipped without a message, and the next pick
                // follows.
                if (clLinie != null)
                {
                    if (clLinie.Count >= 2)
                    {
                        // Each entry of the profile polyline holds a point and an interpolated
                        // height; both are used below.
                        var clProfilePoly = new CL_aldenorProfilePoly(clLinie);
                        bool bDelPoly = false;
                        CL_aldenorVDRAW.HighLightEntity(m_clVdDocument, clHandle, bHighlight: true);

                        // In STEP mode the polyline is first extended at m_dStep intervals. If
                        // Extend fails, the error text is printed and nothing is interpolated or
                        // drawn for this pick. The && short-circuit means Extend is called only in
                        // STEP mode.
                        if (m_clParamInterpolPoly.m_eExtendPoints == eExtendProfilePoly.STEP &&
                            !clProfilePoly.Extend(m_clParamInterpolPoly.m_dStep, true))
                        {
                            m_clVdDocument.Prompt(string.Format("\r\n" + dorvoVioRes.IDS_DGM_32433, csErrorCmdName));
                            m_clVdDocument.Prompt(null);
                        }
                        else
                        {
                            // --- Zeiterfassung
                            System.DateTime clZeitgeber = System.DateTime.Now;
                            // ------------------------------------------------------------
                            // interpoliere neue Punkte im Polygon
                            bSuccessfull = true;
                            // In RADIUS mode the trace is widened against the model. A polyline
                            // with more than two points uses SchnittspurErweitern, a two-point
                            // line GeradeSchnittspurErweitern. Other modes leave bSuccessfull true
                            // and go straight on.
                            if (m_clParamInterpolPoly.m_eExtendPoints == eExtendProfilePoly.RADIUS)
                            {
                                m_clVdDocument.Prompt("\r\n" + dorvoVioRes.IDS_DGM_32344);
                                m_clVdDocument.Prompt(null);
                                if (clProfilePoly.Count > 2)
                                    bSuccessfull = clDgm.SchnittspurErweitern(clProfilePoly, false);
                                else
                                    bSuccessfull = clDgm.GeradeSchnittspurErweitern(clProfilePoly, false);
                            }
                            // --- Zeiterfassung
                            TimeSpan clZeitSpanne = System.DateTime.Now - clZeitgeber;
                            // Both timings are measured from the same start, so the second
                            // includes the first. For example, 120 ms followed by 450 ms means the
                            // interpolation took 330 ms.
                            m_clVdDocument.Prompt("\r\nDauer: " + clZeitSpanne.TotalMilliseconds.ToString());
                            m_clVdDocument.Prompt(null);

                            if (bSuccessfull)
                            {
                                // For BERME and DITCH the interpolated values are set up from the
                                // original Z values before SchnittspurInterpolieren runs. After
                                // it, they are turned into offsets on Z.
                                if (m_clParamInterpolPoly.m_eInterpolieren == eInterpolieren.BERME ||
                                    m_clParamInterpolPoly.m_eInterpolieren == eInterpolieren.DITCH)
                                {
                                    clProfilePoly.SetIntpolAsZ();
                                    clProfilePoly.IntpolExtentsOrgZ();
                                }
                                // The parameter m_dZundef fills the second argument, the slot the
                                // profile command fills with a height above the whole model.
                                bSuccessfull = clDgm.SchnittspurInterpolieren(
                                    clProfilePoly, m_clParamInterpolPoly.m_dZundef);
                            }
                            // --- Zeiterfassung
                            TimeSpan clZeitSpanne1 = System.DateTime.Now - clZeitgeber;
                            m_clVdDocument.Prompt("\r\nDauer: " + clZeitSpanne1.TotalMilliseconds.ToString());
                            m_clVdDocument.Prompt(null);


                            // ------------------------------------------------------------
                            // zu löschende Polylinie löschen oder nicht löschen
                            m_clParamInterpolPoly.m_bDeleteOrgPoly = true;            // erster Wurf 
                            // m_bDeleteOrgPoly is set to true just before this, so after every
                            // successful interpolation the picked polyline is replaced by the new
                            // one.
                            if (bSuccessfull)
                            {
                                string csLayerName;
                                int nFarbe;

                                switch (m_clParamInterpolPoly.m_eInterpolieren)
                                {
                                    case eInterpolieren.BERME:
                                        // BERME raises each point by its interpolated value times
                                        // m_dScale. For example, Z 100, value 2 and scale 0.5 give
                                        // 101.
                                        for (int i = 0; i < clProfilePoly.Count; i++)
                                            clProfilePoly[i].m_dZinterpoliert = clProfilePoly[i].m_clPoint.Z + (clProfilePoly[i].m_dZinterpoliert * m_clParamInterpolPoly.m_dScale);
                                        break;

                                    case eInterpolieren.DITCH:
                                        // DITCH lowers by the same product, so the same numbers
                                        // give 99. Other interpolation modes keep the values as
                                        // SchnittspurInterpolieren left them.
                                        for (int i = 0; i < clProfilePoly.Count; i++)
                                            clProfilePoly[i].m_dZinterpoliert = clProfilePoly[i].m_clPoint.Z - (clProfilePoly[i].m_dZinterpoliert * m_clParamInterpolPoly.m_dScale);
                                        break;
                                }


                                // Farbe und Layername der zu löschenden Polylinie ermitteln
                                CL_aldenorVDRAW.GetLayerAndColor(m_clVdDocument, clHandle, out csLayerName, out nFarbe);

                                // neue Polylinie generieren
                                CL_aldenorVDRAW.CreatePolyline3D(
                                    m_clVdDocument, clProfilePoly,
                                    false, csLayerName, nFarbe, null);

                                // nun den Orignal löschen
                                if (m_clParamInterpolPoly.m_bDeleteOrgPoly)
                                {
                                    // The original is deleted only after the new polyline has been
                                    // drawn on its layer with its colour.
                                    CL_aldenorVDRAW.DeleteEntity(m_clVdDocument, clHandle);
                                    bDelPoly = true;
                                }
                            }
                            // A deleted entity is not unhighlighted. A kept one, including after a
                            // failed interpolation, has its highlight removed.
                            if (!bDelPoly)
                                CL_aldenorVDRAW.HighLightEntity(m_clVdDocument, clHandle, bHighlight: false);
                        }
                    }
                }
            }
        }
        #endregion "Kommandofunktionen melbeVik für die Arbeitsabschnitte oder Analysen"

        #region "Kommandofunktionen aldenorEntsorgung Rastermodell-Darstellung"

        /// <summary>
        /// Closed handler for the modeless raster dialog. It copies the dialog's result into a
        /// field and clears m_DlgDefineGrid, which ends the waiting loop in both grid commands.
        /// </summary>
        internal void DefineGridDialog_Closed(object sender, EventArgs e)
        {
            m_DefineGridDialogResult = this.m_DlgDefineGrid.DialogResult;
            this.m_DlgDefineGrid = null;
        }

        /// <summary>
        /// Anzeigen des gtCAD Dgm-Dialogfenster für die Rasterdarstellung
        /// </summary>
        public void CMD_melbeVik_CreateGrid(Form clParentForm)
        {
            // Both grid commands load a saved model file, size the grid to the model's extents and
            // leave the rest to the raster dialog.
            var clDgm = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);
            var clGridNet = new aldenorGridNet();

            // Dateinamen im Dialog abfragen
            if (!clDgm.QueryDateinameForInput(
                dorvoVioRes.IDS_DGM_30900, m_csAktEnvPath))
                return;

            if (!clDgm.LoadKomplett(false)) return;

            // X runs from R_min to R_max and Y from H_min to H_max, with Z_min as the null value.
            // ElementeErmitteln is called only after all four corner values are set.
            clGridNet.NullValue = clDgm.Z_min;
            clGridNet.Point_BottomLeft.X = clDgm.R_min;
            clGridNet.Point_BottomLeft.Y = clDgm.H_min;
            clGridNet.Point_TopRight.X = clDgm.R_max;
            clGridNet.Point_TopRight.Y = clDgm.H_max;
            clGridNet.ElementeErmitteln();

            m_DlgDefineGrid = new Frm_melbeVik_DefineRaster(clDgm,
                clGridNet, true, true, true);
            // The Closed handler is attached before Show, so the close cannot be missed.
            m_DlgDefineGrid.Closed += DefineGridDialog_Closed;
            m_DlgDefineGrid.Show((IWin32Window)clParentForm);

            // DoEvents keeps the UI and the modeless dialog working while this method waits. The
            // loop ends only when the Closed handler sets the field to null.
            while (m_DlgDefineGrid != null)
                Application.DoEvents();

            // Drawing needs OK from the raster dialog and OK from the layer question. Because of
            // &&, the layer question is asked only after the raster dialog returned OK.
            if (m_DefineGridDialogResult == DialogResult.OK &&
                clDgm.Dlg_DelGridLayer() == DialogResult.OK)
            {
                clDgm.DrawGridNet(clGridNet);
            }
        }

        /// <summary>
        /// Anzeigen des gtCAD Dgm-Dialogfenster für die farbige Rasterdarstellung
        /// </summary>
        public void CMD_melbeVik_CreateColoredGrid(Form clParentForm)
        {
            var clDgm = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);
            var clGridNet = new aldenorGridNet();

            // Dateinamen im Dialog abfragen
            if (!clDgm.QueryDateinameForInput(
                dorvoVioRes.IDS_DGM_30900, m_csAktEnvPath))
                return;

            if (!clDgm.LoadKomplett(false)) return;

            clGridNet.NullValue = clDgm.Z_min;
            clGridNet.Point_BottomLeft.X = clDgm.R_min;
            clGridNet.Point_BottomLeft.Y = clDgm.H_min;
            clGridNet.Point_TopRight.X = clDgm.R_max;
            clGridNet.Point_TopRight.Y = clDgm.H_max;
            clGridNet.ElementeErmitteln();

            // The coloured variant passes false as the second flag and then fills the cells itself
            // instead of calling DrawGridNet.
            m_DlgDefineGrid = new Frm_melbeVik_DefineRaster(clDgm,
                clGridNet, true, false, true);
            m_DlgDefineGrid.Closed += DefineGridDialog_Closed;
            m_DlgDefineGrid.Show((IWin32Window)clParentForm);

            while (m_DlgDefineGrid != null)
                Application.DoEvents();

            if (m_DefineGridDialogResult == DialogResult.OK &&
                clDgm.Dlg_DelGridLayer() == DialogResult.OK)
            {
                // Ggf. einem anderen Wert auffüllen            
                bool bDoNull = true;

                // Rechennetzelemente befüllen
                double[,] dGridHeights = new double[clGridNet.Count_RX, clGridNet.Count_HY];
                // The array is indexed [column, row], with Count_RX columns and Count_HY rows.
                // Each cell gets the model height at its midpoint.
                var clPoint = new Point3D();
                // nLastItem starts at -1 and is passed by reference to every InterpolPktHoehe
                // call, so whatever one cell leaves in it is handed to the next.
                int nLastItem = -1;
                for (int row = 0; row < clGridNet.Count_HY; row++)
                {
                    for (int col = 0; col < clGridNet.Count_RX; col++)
                    {
                        // MidPoint writes the centre of cell (col, row) into the reused clPoint.
                        clGridNet.MidPoint(clPoint, col, row);
                        // Where no height can be interpolated, the cell gets NullValue, which was
                        // set to Z_min above.
                        if (!clDgm.InterpolPktHoehe(clPoint, ref nLastItem))
                            clPoint.Z = clGridNet.NullValue;

                        dGridHeights[col, row] = clPoint.Z;
                    }
                }

                // A scale wholly beside the model's heights (the default one) would give every cell
                // one colour: it gets the model's range, from its first to its last colour.
                CL_melbeVik_ColorScale clScale = clDgm.Application.ColorScales.ColorScaleToUse;
                // For example, with model heights 100 to 150 and a scale from 0 to 50, the last
                // value 50 is at or below 100. The scale is then rebuilt from 100 to 150 in steps
                // of (150 − 100) / 10 = 5, keeping its first and last colour. An empty scale or a
                // flat model with Z_max equal to Z_min is left unchanged.
                if (clScale.Count > 0 && clDgm.Z_max > clDgm.Z_min && (clScale[0].Value >= clDgm.Z_max || clScale[clScale.Count - 1].Value <= clDgm.Z_min))
                    clScale.Update(clDgm.Z_min, clDgm.Z_max, (clDgm.Z_max - clDgm.Z_min) / 10, clScale[0].Color.SysColor, clScale[clScale.Count - 1].Color.SysColor);

                // Rastermodell farbig darstellen
                clDgm.FillGridNet(
                    clGridNet, dGridHeights, clDgm.Punkte.m_dZ_min,
                    clScale,
                    100, bDoNull, clDgm.LayerRas);
            }
        }

        #endregion

        #region "Kommandofunktionen melbeVik für die Geostatistsche Berechnungen"

        /// <summary>
        /// Same pattern as the raster dialog: stores the result and clears the field the
        /// geostatistics command waits on.
        /// </summary>
        internal void GeoStatDialog_Closed(object sender, EventArgs e)
        {
            m_GeoStatDialogResult = this.m_DlgGeoStat.DialogResult;
            this.m_DlgGeoStat = null;
        }

        /// <summary>
        /// Anzeigen des gtCAD Dgm-Dialogfenster für Geostatistische Berechnungen
        /// </summary>
        public void CMD_melbeVik_Geostatistik(Form clParentForm)
        {
            // The geostatistics dialog receives the app and the document and does its own work.
            // This method only shows it modeless and waits until it closes.
            m_DlgGeoStat = new FRM_VD_melbeVik_GeoStat(m_clDgmApp, m_clVdDocument);
            m_DlgGeoStat.Closed += GeoStatDialog_Closed;
            m_DlgGeoStat.Show((IWin32Window)clParentForm);

            while (m_DlgGeoStat != null)
                Application.DoEvents();
        }

        #endregion

        #region "Kommandofunktionen melbeVik für die Massenberechnungen"

        /// <summary>
        /// melbeVik : Volumen bezüglich einer Referenzhöhe innerhalb eines äußeren Rand
        /// </summary>
        public void CMD_melbeVik_Volumen()
        {

            // Computes the volume relative to a reference height entered in a dialog. The model
            // comes from the drawing or a .dg1 file.
            var clDgm = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);
            double dVol = 0.0;
            double dRefHoehe = 0.0;

            m_clDgmApp.m_csAktCmdName = "melbeVik_Volumen";

            // Dateinamen im Dialog abfragen
            if (!clDgm.QueryAndLoad_FromDrawingOrFile(
                dorvoVioRes.IDS_DGM_30900, m_csAktEnvPath,
                m_clDgmApp.m_csAktCmdName, false, eSelectDGM.FromDrawingOrDg1))
                return;

            var dlgInput = new aldenor.DGM.Frm_melbeVik_Volumen(clDgm);
            if (dlgInput.ShowDialog() != DialogResult.OK) return;

            // The reference height comes from the dialog only after OK; a cancel ends the command
            // before any computation.
            dRefHoehe = dlgInput.ReferenzHoehe;

            // do it now
            dVol = clDgm.Volumen(dRefHoehe);

            // The first line names the model and the reference height, the second gives the
            // volume; both pass "\r\n" as format argument 0.
            m_clVdDocument.Prompt(string.Format(dorvoVioRes.IDS_DGM_32378,
                "\r\n", clDgm.BaseName, dRefHoehe));
            m_clVdDocument.Prompt(null);
            m_clVdDocument.Prompt(string.Format(dorvoVioRes.IDS_DGM_32379,
                "\r\n", dVol));
            m_clVdDocument.Prompt(null);

        }

        /// <summary>
        /// melbeVik : 2D-Fläche und geneigte Fläche innerhalb eines äußeren Rand
        /// </summary>
        public void CMD_melbeVik_Flaechen()
        {

            // Both areas come from a single Flaechen call on a model from the drawing or a .dg1
            // file.
            var clDgm = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);
            double dArea2D = 0.0;
            double dAreaSlope = 0.0;

            m_clDgmApp.m_csAktCmdName = "melbeVik_Flächen";

            // Dateinamen im Dialog abfragen
            if (!clDgm.QueryAndLoad_FromDrawingOrFile(
                dorvoVioRes.IDS_DGM_30900, m_csAktEnvPath,
                m_clDgmApp.m_csAktCmdName, false, eSelectDGM.FromDrawingOrDg1))
                return;

            // do it now
            clDgm.Flaechen(out dArea2D, out dAreaSlope);

            // Three lines follow: model name, 2D area and sloped area.
            m_clVdDocument.Prompt(string.Format(dorvoVioRes.IDS_DGM_32380,
                "\r\n", clDgm.BaseName));
            m_clVdDocument.Prompt(null);
            m_clVdDocument.Prompt(string.Format(dorvoVioRes.IDS_DGM_32381,
                "\r\n", dArea2D));
            m_clVdDocument.Prompt(null);
            m_clVdDocument.Prompt(string.Format(dorvoVioRes.IDS_DGM_32382,
                "\r\n", dAreaSlope));
            m_clVdDocument.Prompt(null);

        }

        /// <summary>
        /// Computes the mass balance for a DG3 model with attributes, or else the plain 2D area of
        /// the loaded model, and prints the result at the prompt.
        /// </summary>
        public void CMD_melbeVik_GrundflaecheDG3()
        {
            var clDgm = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);

            m_clDgmApp.m_csAktCmdName = "melbeVik_GrundflaecheDG3";

            // Dateiliste laden
            if (!clDgm.QueryAndLoad_DG3(
                dorvoVioRes.IDS_DGM_30900, m_csAktEnvPath,
                m_clDgmApp.m_csAktCmdName, false, false))
                return;

            // The branch depends on the loaded file: only a DG3 with attributes gets the mass
            // balance.
            if (clDgm.IsDG3 && clDgm.MitAttributen)
            {
                // melbeVik : MASSENBILANZ BERECHNEN ------------------------
                double dVolAbtrag = 0, dVolAuftrag = 0;
                double dFlaeche2DUmringAbtrag = 0;
                double dFlaco2DUmringAbtrag = 0;
                double dFlaecheMantelAbtrag = 0;
                double dFlacoMantelAbtrag = 0;
                double dFlaecheSohleAbtrag = 0;
                double dFlacoSohleAbtrag = 0;
                clDgm.Massendifferenz(
                                out dVolAbtrag, out dVolAuftrag,
                                out dFlaeche2DUmringAbtrag, out dFlaco2DUmringAbtrag,
                                out dFlaecheMantelAbtrag, out dFlacoMantelAbtrag,
                                out dFlaecheSohleAbtrag, out dFlacoSohleAbtrag);

                // Cut and fill volumes are printed. Of the eight outputs, only the base (Sohle)
                // pair is also printed, together with its sum; for example, 120 and 30 give 150.
                m_clVdDocument.Prompt(string.Format("\r\n" + dorvoVioRes.IDS_DGM_32282,
                    dVolAbtrag, dVolAuftrag));
                m_clVdDocument.Prompt(null);
                m_clVdDocument.Prompt(string.Format("\r\n" + dorvoVioRes.IDS_DGM_32284,
                    dFlaecheSohleAbtrag, dFlacoSohleAbtrag, dFlaecheSohleAbtrag + dFlacoSohleAbtrag));
                m_clVdDocument.Prompt(null);
                // --------------------------------------------------------
            }
            else
            {
                // melbeVik : DGM-FLAECHENBERECHNUNG --------------------
                double dArea2D, dSlope;
                // Flaechen returns the sloped area too, but only the 2D area is printed in this
                // branch.
                clDgm.Flaechen(out dArea2D, out dSlope);

                m_clVdDocument.Prompt(string.Format(dorvoVioRes.IDS_DGM_32380,
                    "\r\n", clDgm.BaseName));
                m_clVdDocument.Prompt(null);
                m_clVdDocument.Prompt(string.Format(dorvoVioRes.IDS_DGM_32381,
                    "\r\n", dArea2D));
                m_clVdDocument.Prompt(null);
                // ----------------------------------------------------
            }
        }

        /// <summary>
        /// melbeVik : MASSENBERECHNUNG ZWEIER DGM - Zweit-DGM OHNE
        /// Fangprisma darstellen
        /// </summary>
        /// <param name="bSelectPoly">optional: der erste DGM bestimmt den Polygonrand</param>
        public void CMD_melbeVik_Massenberechnung(bool bSelectPoly)
        {
            // The first model is the base of the mass computation and the second its partner. An
            // optional picked polygon limits the area.
            var clDgm1VD = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);
            var clDgm2VD = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);

            // Dateinamen im Dialog abfragen
            string csErrorCmdName = "melbeVik_Massen";
            vdHandle clHandle = null;
            PolyLine3D clPoly3D = null;

            if (!clDgm1VD.QueryAndLoad_FromDrawingOrFile(dorvoVioRes.IDS_DGM_30912,
                m_csAktEnvPath, csErrorCmdName, false, eSelectDGM.FromDrawingOrDg1))
                return;

            if (!clDgm2VD.QueryAndLoad_FromDrawingOrFile(dorvoVioRes.IDS_DGM_30913,
                m_csAktEnvPath, csErrorCmdName, false, eSelectDGM.FromDrawingOrDg1))
                return;

            if (bSelectPoly)
            {
                // Cancelling the polygon pick ends the command without a message. With bSelectPoly
                // false, clPoly3D stays null and is passed on as null.
                if ((clHandle = CL_aldenorVDRAW.GetPolygon(
                    m_clVdDocument, dorvoVioRes.IDS_DGM_32117)) == null)
                    return;

                // Polylinie als Begrenzung der Massenberechnung
                clPoly3D = CL_aldenorVDRAW.GetPolyVekFromEntity(m_clVdDocument, clHandle, false);
                // A null or one-point polyline ends the command with a message. Otherwise the
                // polygon is marked closed whatever CheckClosed reports, then highlighted.
                if (clPoly3D == null || clPoly3D.Count < 2)
                {
                    m_clVdDocument.Prompt("\r\n" + dorvoVioRes.IDS_DGM_32363);
                    m_clVdDocument.Prompt(null);
                    return;
                }
                clPoly3D.CheckClosed();
                if (!clPoly3D.Closed)
                    clPoly3D.Closed = true;
                CL_aldenorVDRAW.HighLightEntity(m_clVdDocument, clHandle, true);
            }

            // As in the intersection-line command, the second model is aligned to the first one's
            // coordinate system before computing.
            clDgm2VD.SetToSameUcs(clDgm1VD);

            // Alpha-Blending temporär auf 100 stellen, so daß der RX-Satelit bei der
            // Massenberechnung nicht dargestellt wird
            byte bSatelBlending = clDgm2VD.Application.m_sDgmAlphaBlending;
            // The previous blending value is saved on the line above and written back right after
            // the computation.
            clDgm2VD.Application.m_sDgmAlphaBlending = 100;
            // m_clParamMassen is passed by ref, so any change made during the computation stays in
            // the field for the next call.
            clDgm1VD.Action_Massenberechnung(clDgm2VD, clPoly3D, ref m_clParamMassen);
            clDgm2VD.Application.m_sDgmAlphaBlending = bSatelBlending;

            // Only a picked polygon was highlighted, so only then is the highlight removed.
            if (bSelectPoly) CL_aldenorVDRAW.HighLightEntity(m_clVdDocument, clHandle, false);

        }

        #endregion "Kommandofunktionen melbeVik für die Massenberechnungen"

        #region "Kommandofunktionen melbeVik für das Exportieren"

        /// <summary>
        /// melbeVik : DGM laden und als Koordinaten-, Bruchkanten- und Randdateien exportieren
        /// </summary>
        public void CMD_melbeVik_ExportFromDG1()
        {
            // Loads a saved model and writes its coordinate, break-line and boundary files under
            // names from QueryKooDateinameForOutput. A cancel at either query ends the command
            // without output.
            var clDgm = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);
            string csErrorCmdName = "melbeVik_Export_DG1";

            // Dateinamen im Dialog abfragen
            if (!clDgm.QueryAndLoad(dorvoVioRes.IDS_DGM_30900,
                m_csAktEnvPath, csErrorCmdName, false, false))
                return;

            if (clDgm.QueryKooDateinameForOutput(
                dorvoVioRes.IDS_DGM_30951, m_csAktEnvPath))
                clDgm.SaveKooBrkRnd();

        }

        /// <summary>
        /// melbeVik : Export der Daten in einem DGM aus der Zeichnung in ein DG1
        /// </summary>
        public void CMD_melbeVik_ExportFromDrawing()
        {
            var clDgm = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);

            // Exports a model selected in the drawing. After an output name is given, the .dg1 is
            // written first and then the coordinate, break-line and boundary files.
            if (clDgm.SelectAndLoadDGM_FromDrawing(m_csAktEnvPath, false))
            {
                if (clDgm.QueryDateinameForOutput(
                    dorvoVioRes.IDS_DGM_30951, m_csAktEnvPath))
                {
                    // Daten ändern und in Datei ausgeben
                    clDgm.SaveDgmToFile();
                    clDgm.SaveKooBrkRnd();
                }
            }
        }
        #endregion "Kommandofunktionen melbeVik für das Exportieren"

        #region "Kommandofunktionen zur Bemaßung 3d"

        /// <summary>
        /// Kommando : Bemaßung der Neigung mit 2 Angaben,
        /// mit angegebenem Höhenunterschied und 1 Punkt
        /// </summary>
        public void CMD_melbeVik_Line_CreateByNeigung()
        {
            // The model is loaded only to compute the plane parameters; the drawn lines come from
            // the picked points and the slope alone.
            var clDgm = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);
            m_clDgmApp.m_csAktCmdName = "melbeVik_Line_CreateByNeigung";

            // Dateinamen im Dialog abfragen
            if (!clDgm.QueryAndLoad(dorvoVioRes.IDS_DGM_30900,
                m_csAktEnvPath, m_clDgmApp.m_csAktCmdName, false, false))
                return;

            // die Parameter der Schleppliniendgl. berechnen
            if (!clDgm.EbenenParameterBerechnen()) return;

            // Defaultwerte
            double dNeig = 3.0;
            // The default slope of 1:3 gives atan(1/3) ≈ 0.3218 rad. dGon is that arc converted
            // with aldenorGeo.Rho.
            double dArc = System.Math.Atan(1.0 / dNeig);
            double dGon = dArc * aldenorGeo.Rho;
            string csPromt = string.Empty;
            // The two keywords let the user enter either the slope ratio or the angle before
            // picking a point; each updates all three values.
            string[] KeyWordList = new string[] { dorvoVioRes.KeyWord_Neigung, dorvoVioRes.KeyWord_Winkel };

            // Benutzereingabe
            double dEingabe = 0.0;
            // The loop runs until getUserPoint returns null. Each pass takes either a keyword that
            // changes the slope or a first point that starts a line.
            do
            {
                m_clVdDocument.Prompt(dorvoVioRes.IDS_DGM_32123);
                // With accepted keywords set, getUserPoint can return a string as well as a point.
                // The branches below compare that string with CL_dorvoVioRAW.KeyWord of each
                // resource value.
                m_clVdDocument.ActionUtility.SetAcceptedStringValues(KeyWordList, string.Empty);
                object it = m_clVdDocument.ActionUtility.getUserPoint();
                m_clVdDocument.Prompt(null);

                if (it == null)
                    //Bei Abbruch ;-)
                    return;

                if (it is string)
                {
                    string s_it = (string)it;
                    if (s_it.Equals(CL_dorvoVioRAW.KeyWord(dorvoVioRes.KeyWord_Neigung)))
                    {
                        // The current slope is shown with the invariant culture, so a decimal
                        // point appears whatever the system language.
                        csPromt = string.Format(CultureInfo.InvariantCulture,
                            dorvoVioRes.IDS_DGM_32124, dNeig);
                        m_clVdDocument.Prompt(csPromt);

                        StatusCode nRes = m_clVdDocument.ActionUtility.getUserDouble(out dEingabe);
                        m_clVdDocument.Prompt(null);
                        if (nRes == StatusCode.Success)
                        {
                            dNeig = dEingabe;
                            // Zero is handled separately so 1/0 is never computed. A slope of 0
                            // therefore means dArc 0, a horizontal line. A slope of 2 gives dArc =
                            // atan(0.5) ≈ 0.4636.
                            if (dNeig == 0)
                            {
                                dArc = 0.0;
                                dGon = 0.0;
                            }
                            else
                            {
                                dArc = System.Math.Atan(1.0 / dNeig);
                                dGon = dArc * aldenorGeo.Rho;
                            }
                        }
                    }
                    else if (s_it.Equals(CL_dorvoVioRAW.KeyWord(dorvoVioRes.KeyWord_Winkel)))
                    {
                        csPromt = string.Format(CultureInfo.InvariantCulture,
                            dorvoVioRes.IDS_DGM_32125, dGon);
                        m_clVdDocument.Prompt(csPromt);

                        StatusCode nRes = m_clVdDocument.ActionUtility.getUserDouble(out dEingabe);
                        m_clVdDocument.Prompt(null);
                        if (nRes == StatusCode.Success)
                        {
                            // dArc = dGon / Rho undoes dGon = dArc * Rho, and dNeig = 1 /
                            // tan(dArc) undoes dArc = atan(1 / dNeig), so either input keeps the
                            // three values consistent. An angle of 0 again gives a horizontal
                            // line.
                            dGon = dEingabe;
                            if (dGon == 0)
                            {
                                dArc = 0.0;
                                dNeig = 0.0;
                            }
                            else
                            {
                                dArc = dGon / aldenorGeo.Rho;
                                dNeig = 1.0 / System.Math.Tan(dArc);
                            }
                        }
                    }
                }
                else if (it is gPoint)
                {
                    // The first point keeps its picked Z. The second is picked with a rubber line
                    // from it.
                    Point3D clPoint1 = CL_aldenorVDRAW.New_Point3D((gPoint)it);
                    m_clVdDocument.Prompt(dorvoVioRes.IDS_DGM_32126);
                    it = m_clVdDocument.ActionUtility.getUserRefPointLine((gPoint)it);
                    m_clVdDocument.Prompt(null);
                    if (it is gPoint)
                    {
                        Point3D clPoint2 = CL_aldenorVDRAW.New_Point3D((gPoint)it);
                        // Distance2D ignores the Z of both points.
                        double dHoriz = clPoint1.Distance2D(clPoint2);

                        // Only the horizontal distance counts. For example, points 30 apart at
                        // slope 3 give Z2 = Z1 + 30 × 1/3 = Z1 + 10, whatever Z the second pick
                        // had.
                        clPoint2.Z = clPoint1.Z + (dHoriz * System.Math.Tan(dArc));

                        // regelmäßig Polylinie mit den oben abgefragten Eckpunkten erzeugen
                        CL_aldenorVDRAW.CreatePolyline3D(m_clVdDocument, clPoint1, clPoint2,
                            null, 256, null);
                        // The line goes on the default layer (null) with colour 256, and the view
                        // is redrawn at once before the next input.
                        m_clVdDocument.Redraw(true);
                    }
                }
            } while (true);
        }

        /// <summary>
        /// melbeVik : Neigungsbestimmung des Schnittpunkts 2er Linien3d
        /// </summary>
        public void CMD_melbeVik_Durchstosspunkt()
        {

            // Uses the same input loop as the slope command, but the line ends where
            // Get_IntersectionPoint finds the intersection instead of at a computed height.
            var clDgm = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);
            m_clDgmApp.m_csAktCmdName = "melbeVik_Durchstosspunkt";

            // Dateinamen im Dialog abfragen
            if (!clDgm.QueryAndLoad_FromDrawingOrFile(
                dorvoVioRes.IDS_DGM_30900, m_csAktEnvPath,
                m_clDgmApp.m_csAktCmdName, false, eSelectDGM.FromDrawingOrDg1))
                return;

            // die Parameter der Schleppliniendgl. berechnen
            if (!clDgm.EbenenParameterBerechnen()) return;

            // Defaultwerte
            double dNeig = 3.0;
            // The default slope of 3 and its conversion are the same as in the slope command.
            double dArc = System.Math.Atan(1.0 / dNeig);
            double dGon = dArc * aldenorGeo.Rho;
            string csPromt = string.Empty;
            string[] KeyWordList = { dorvoVioRes.KeyWord_Neigung, dorvoVioRes.KeyWord_Winkel };

            // Benutzereingabe
            double dEingabe = 0.0;
            do
            {
                m_clVdDocument.Prompt(dorvoVioRes.IDS_DGM_32123);
                m_clVdDocument.ActionUtility.SetAcceptedStringValues(KeyWordList, string.Empty);
                object it = m_clVdDocument.ActionUtility.getUserPoint();
                m_clVdDocument.Prompt(null);

                if (it == null)
                    //Bei Abbruch ;-)
                    return;

                if (it is string)
                {
                    string s_it = (string)it;
                    if (s_it.Equals(CL_dorvoVioRAW.KeyWord(dorvoVioRes.KeyWord_Neigung)))
                    {
                        csPromt = string.Format(CultureInfo.InvariantCulture,
                            dorvoVioRes.IDS_DGM_32124, dNeig);
                        m_clVdDocument.Prompt(csPromt);

                        StatusCode nRes = m_clVdDocument.ActionUtility.getUserDouble(out dEingabe);
                        m_clVdDocument.Prompt(null);
                        if (nRes == StatusCode.Success)
                        {
                            dNeig = dEingabe;
                            if (dNeig == 0)
                            {
                                dArc = 0.0;
                                dGon = 0.0;
                            }
                            else
                            {
                                dArc = System.Math.Atan(1.0 / dNeig);
                                dGon = dArc * aldenorGeo.Rho;
                            }
                        }
                    }
                    else if (s_it.Equals(CL_dorvoVioRAW.KeyWord(dorvoVioRes.KeyWord_Winkel)))
                    {
                        csPromt = string.Format(CultureInfo.InvariantCulture,
                            dorvoVioRes.IDS_DGM_32125, dGon);
                        m_clVdDocument.Prompt(csPromt);

                        StatusCode nRes = m_clVdDocument.ActionUtility.getUserDouble(out dEingabe);
                        m_clVdDocument.Prompt(null);
                        if (nRes == StatusCode.Success)
                        {
                            dGon = dEingabe;
                            if (dGon == 0)
                            {
                                dArc = 0.0;
                                dNeig = 0.0;
                            }
                            else
                            {
                                dArc = dGon / aldenorGeo.Rho;
                                dNeig = 1.0 / System.Math.Tan(dArc);
                            }
                        }
                    }
                }
                else if (it is gPoint)
                {
                    Point3D clPoint1 = CL_aldenorVDRAW.New_Point3D((gPoint)it);
                    m_clVdDocument.Prompt(dorvoVioRes.IDS_DGM_32126);
                    it = m_clVdDocument.ActionUtility.getUserRefPointLine((gPoint)it);
                    m_clVdDocument.Prompt(null);
                    if (it is gPoint)
                    {
                        Point3D clPoint2 = CL_aldenorVDRAW.New_Point3D((gPoint)it),
                                clPoint3 = new Point3D();

                        // Get_IntersectionPoint receives the angle value dGon, not dArc or the
                        // slope. If it fails, a message is printed and the loop goes on.
                        if (clDgm.Get_IntersectionPoint(clPoint1, clPoint2, dGon, out clPoint3))
                        {
                            // regelmäßig Polylinie mit den oben abgefragten Eckpunkten erzeugen
                            CL_aldenorVDRAW.CreatePolyline3D(m_clVdDocument, clPoint1, clPoint3,
                                null, 256, null);
                            m_clVdDocument.Redraw(true);
                        }
                        else
                        {
                            m_clVdDocument.Prompt("\r\n" + string.Format(dorvoVioRes.IDS_DGM_32470, m_clDgmApp.m_csAktCmdName));
                            m_clVdDocument.Prompt(null);
                        }
                    }
                }
            } while (true);
        }

        #endregion  "Kommandofunktionen zur Bemaßung 3d"

        #region "Kommandofunktionen Bodenmodell-Darstellung Profil"

        /// <summary>
        /// melbeVik : Böschung erzeugen - aus Polylinie
        /// Dialog für die Parameter der Böschungsmodellierung
        /// </summary>
        public void CMD_melbeVik_BoeschungFromPoly()
        {
            // Builds an embankment from a picked polyline against a model loaded from the drawing
            // or a .dg1 file.
            var clDgm = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);
            m_clDgmApp.m_csAktCmdName = "melbeVik_BoeschungFromPoly";

            // Dateinamen im Dialog abfragen
            if (!clDgm.QueryAndLoad_FromDrawingOrFile(
                dorvoVioRes.IDS_DGM_30900, m_csAktEnvPath,
                m_clDgmApp.m_csAktCmdName, false, eSelectDGM.FromDrawingOrDg1))
                return;

            // Polylinie picken und einladen
            vdHandle clHandle = CL_aldenorVDRAW.GetPolygon(m_clVdDocument, dorvoVioRes.IDS_DGM_32117);
            // interessiert nur dieser Handle, 3D-Polylinie
            if (clHandle == null) return;
            // The highlight set here is removed at the end on every path after a successful pick.
            CL_aldenorVDRAW.HighLightEntity(m_clVdDocument, clHandle, true);
            PolyLine3D clLinieVek = CL_aldenorVDRAW.GetPolyVekFromEntity(m_clVdDocument, clHandle, false);

            // A null or one-point polyline does nothing apart from unhighlighting.
            if (clLinieVek != null && clLinieVek.Count >= 2)
            {
                if (clLinieVek != null && clLinieVek.Count >= 2)
                {
                    // Polygonposition links / rechts?
                    if (CL_dorvoVioRAW.CmdLineDlg_GetSeiteVonPoly(
                        m_clVdDocument, clLinieVek, out m_clParamBoeschung.m_bDoLinksVomPolygon) == DialogResult.OK)
                    {
                        // die Einstellungen für die Modellierung in einer neuen Zeichnung...
                        var clBoeschDlg = new Frm_melbeVik_Boeschung(m_clVdDocument, m_clParamBoeschung,
                            melbeVik_DlgParamBoeschung.eFromPoly);
                        // The side chosen on the command line is written straight into
                        // m_clParamBoeschung, which the dialog then receives. On OK the dialog's
                        // parameters replace the field and carry over to the next embankment
                        // command.
                        if (clBoeschDlg.ShowDialog() == DialogResult.OK)
                        {
                            m_clParamBoeschung = clBoeschDlg.BoeschParameter;
                            // The picked polyline is deleted only when creation succeeds,
                            // m_bPlotPolygon is set and it has more than one point.
                            if (clDgm.Create_BoeschungFromPoly(clLinieVek, m_clParamBoeschung))
                            {
                                // ggf. das Polygon wegsschmeißen
                                if (m_clParamBoeschung.m_bPlotPolygon && clLinieVek.Count > 1)
                                    CL_aldenorVDRAW.DeleteEntity(m_clVdDocument, clHandle);
                            }
                        }
                    }
                }
            }
            // Runs even when the entity was deleted above.
            CL_aldenorVDRAW.HighLightEntity(m_clVdDocument, clHandle, bHighlight: false);
        }

        /// <summary>
        /// melbeVik : Böschung erzeugen - kotierten Ausgangsbasislinie bis zu einem Horizont
        /// Dialog für die Parameter der Böschungsmodellierung
        /// </summary>
        public void CMD_melbeVik_BoeschungToHorizont()
        {
            // bHighlight records whether the picked entity still exists, so the highlight is
            // removed only if it was not deleted.
            bool bHighlight = true;

            // Polylinie als Ausgangsbasis
            vdHandle clHandle = CL_aldenorVDRAW.GetPolygon(m_clVdDocument, dorvoVioRes.IDS_DGM_32117);
            if (clHandle == null) return;
            CL_aldenorVDRAW.HighLightEntity(m_clVdDocument, clHandle, true);

            PolyLine3D clLinieVek = CL_aldenorVDRAW.GetPolyVekFromEntity(m_clVdDocument, clHandle, false);
            if (clLinieVek != null && clLinieVek.Count >= 2)
            {
                if (clLinieVek != null && clLinieVek.Count >= 2)
                {
                    // Polygonposition links / rechts?
                    if (CL_dorvoVioRAW.CmdLineDlg_GetSeiteVonPoly(
                        m_clVdDocument, clLinieVek, out m_clParamBoeschung.m_bDoLinksVomPolygon)
                        == DialogResult.OK)
                    {
                        // die Einstellungen für die Modellierung in einer neuen Zeichnung...
                        var clBoeschDlg = new Frm_melbeVik_Boeschung(m_clVdDocument, m_clParamBoeschung,
                            melbeVik_DlgParamBoeschung.eToHorizont);
                        if (clBoeschDlg.ShowDialog() == DialogResult.OK)
                        {
                            m_clParamBoeschung = clBoeschDlg.BoeschParameter;
                            // No model is loaded here. The helper is built only after OK and
                            // receives just the polyline and the parameters.
                            CL_dorvoVioRAW clDgm = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);
                            if (clDgm.Create_BoeschungToHorizont(clLinieVek, m_clParamBoeschung))
                            {
                                // ggf. das Polygon wegsschmeißen
                                if (m_clParamBoeschung.m_bPlotPolygon && clLinieVek.Count > 1)
                                {
                                    CL_aldenorVDRAW.DeleteEntity(m_clVdDocument, clHandle);
                                    bHighlight = false;
                                }
                            }
                        }
                    }
                }
            }
            if (bHighlight)
                CL_aldenorVDRAW.HighLightEntity(m_clVdDocument, clHandle, bHighlight: false);
        }

        /// <summary>
        /// melbeVik : Bermen erzeugen - angefangene Böschung wird direkt in Horizont gezogen
        /// Dialog für die Parameter der Böschungsmodellierung
        /// </summary>
        public void CMD_melbeVik_BermeInHorizont()
        {
            // Stays empty unless the parameters name a layer.
            string csLayerName = string.Empty;
            bool bHighlight = true;

            // Polylinie als Ausgangsbasis
            vdHandle clHandle = CL_aldenorVDRAW.GetPolygon(m_clVdDocument, dorvoVioRes.IDS_DGM_32117);
            if (clHandle == null) return;
            CL_aldenorVDRAW.HighLightEntity(m_clVdDocument, clHandle, true);

            PolyLine3D clLinieVek = CL_aldenorVDRAW.GetPolyVekFromEntity(m_clVdDocument, clHandle, false);
            if (clLinieVek != null && clLinieVek.Count >= 2)
            {
                if (clLinieVek != null && clLinieVek.Count >= 2)
                {
                    // Polygonposition links / rechts?
                    if (CL_dorvoVioRAW.CmdLineDlg_GetSeiteVonPoly(
                        m_clVdDocument, clLinieVek, out m_clParamBoeschung.m_bDoLinksVomPolygon)
                        == DialogResult.OK)
                    {
                        // die Einstellungen für die Modellierung in einer neuen Zeichnung...
                        var clBoeschDlg = new Frm_melbeVik_Boeschung(m_clVdDocument, m_clParamBoeschung,
                            melbeVik_DlgParamBoeschung.eBermeInHorizont);
                        if (clBoeschDlg.ShowDialog() == DialogResult.OK)
                        {
                            m_clParamBoeschung = clBoeschDlg.BoeschParameter;
                            PolyLine3D clPolyVekLinks = null;
                            PolyLine3D clPolyVekRechts = null;
                            // Create_Berme is static and fills the left and right point lists from
                            // the polyline and the parameters; no model is involved.
                            if (CL_melbeVik_Boeschung.Create_Berme(clLinieVek, m_clParamBoeschung,
                                ref clPolyVekLinks, ref clPolyVekRechts))
                            {
                                // A non-empty layer in the parameters is used for every polyline
                                // drawn below; otherwise the empty string is passed.
                                if (m_clParamBoeschung.m_csLayer.Length > 0)
                                    csLayerName = m_clParamBoeschung.m_csLayer;

                                // ggf. die Hilfslinien zeichnen
                                if (m_clParamBoeschung.m_bPlotHilfslinien && clPolyVekLinks.Count > 1)
                                {
                                    // Each help line joins right point i to left point i, so the
                                    // right list must hold at least as many points as the left.
                                    // Pairs that coincide in 3D are skipped.
                                    for (int i = 0; i < clPolyVekLinks.Count; i++)
                                    {
                                        if (!clPolyVekLinks[i].IDENT_3D(clPolyVekRechts[i]))
                                            CL_aldenorVDRAW.CreatePolyline3D(m_clVdDocument,
                                                clPolyVekRechts[i], clPolyVekLinks[i],
                                                csLayerName, m_clParamBoeschung.m_nFarbe, null);
                                    }
                                }

                                // ggf. das Polygon wegsschmeißen
                                if (m_clParamBoeschung.m_bPlotPolygon && clLinieVek.Count > 1)
                                {
                                    // The original is deleted and redrawn from the same points on
                                    // the embankment layer and colour.
                                    CL_aldenorVDRAW.DeleteEntity(m_clVdDocument, clHandle);
                                    bHighlight = false;


                                    // die Ausgangslinie neu zeichnen
                                    CL_aldenorVDRAW.CreatePolyline3D(m_clVdDocument,
                                    clLinieVek, csLayerName, m_clParamBoeschung.m_nFarbe, null);
                                }

                                // The left edge is drawn only if it has two or more points. In
                                // this method the right list serves only the help lines.
                                if (clPolyVekLinks.Count > 1)
                                {
                                    // die linke Polylinie zeichnen
                                    CL_aldenorVDRAW.CreatePolyline3D(m_clVdDocument,
                                    clPolyVekLinks, csLayerName, m_clParamBoeschung.m_nFarbe, null);
                                }
                            }
                        } // if( clBoeschDlg.ShowDialog() == DialogResult.OK)
                    }
                }
            }
            if (bHighlight)
                CL_aldenorVDRAW.HighLightEntity(m_clVdDocument, clHandle, bHighlight: false);
        }


        /// <summary>
        /// Loops picking an entity until it is a 3D line whose extended data describes a linear
        /// axis, then reads that data into clDiagramm and, if asked, a new base point. Returns OK
        /// when done and Cancel when the entity pick or the base-point input is cancelled.
        /// </summary>
        internal DialogResult melbeVik_CmdLineDlg_GetProfil(aldenorDiagramm clDiagramm, bool bWithBasePoint)
        {
            bool bDone = false;

            var clPoint = new Point3D();

            // das Überschreiben des Syx, wenn sich die Werte geändert haben, sollte
            // erst vor dem "Wegwerfen" mit Delete stattfinden
            clDiagramm.SetApplikation(CL_dorvoVioRAW.melbeVikApplikationName, -1, -1, -1);

            // A continue in this do-while jumps to the condition, which is still false, so a
            // rejected pick or a caught exception asks again. The break at the end of the body
            // leaves after success or after a cancelled entity pick.
            do
            {
                gPoint clGPoint = new gPoint();
                vdFigure clPicked = null;
                try
                {
                    m_clVdDocument.Prompt(dorvoVioRes.IDS_DGM_32340);
                    StatusCode nRes = m_clVdDocument.ActionUtility.getUserEntity(out clPicked, out clGPoint);
                    m_clVdDocument.Prompt(null);
                    if (nRes == StatusCode.Success)
                    {
                        // Three checks follow, each with its own message: line type, linear axis
                        // type, and readable extended data.
                        if (!CL_aldenorVDRAW.Is3DLineObject(clPicked))
                        {
                            m_clVdDocument.Prompt("\r\n" + dorvoVioRes.IDS_MSG_10113);
                            m_clVdDocument.Prompt(null);
                            continue;
                        }

                        if (clDiagramm.GetExtDataTyp(clPicked) != eAchsTyp.eLinear)
                        {
                            m_clVdDocument.Prompt("\r\n" + dorvoVioRes.ERR_NoValueAxis);
                            m_clVdDocument.Prompt(null);
                            continue;
                        }

                        if (!clDiagramm.GetExtData(m_clVdDocument, clPicked, true))
                        {
                            m_clVdDocument.Prompt("\r\n" + dorvoVioRes.ERR_PickedAxis);
                            m_clVdDocument.Prompt(null);
                            continue;
                        }

                        if (bWithBasePoint)
                        {
                            gPoint clBasePoint = new gPoint(clDiagramm.BasePoint.X, clDiagramm.BasePoint.Y, clDiagramm.BasePoint.Z);

                            // Object snap is limited to end and insertion points for the base
                            // point, then restored before the result is checked.
                            var m_clVdDocument_osnapMode = m_clVdDocument.osnapMode;
                            m_clVdDocument.osnapMode = OsnapMode.END | OsnapMode.INS;
                            m_clVdDocument.Prompt(dorvoVioRes.PROMPT_BasePointAchse);
                            StatusCode nRes1 = m_clVdDocument.ActionUtility.getUserPoint(out clBasePoint);
                            m_clVdDocument.Prompt(null);
                            m_clVdDocument.osnapMode = m_clVdDocument_osnapMode;

                            // A cancelled base point leaves the loop with bDone false, so the call
                            // returns Cancel even though the axis data was read.
                            if (nRes1 != StatusCode.Success) break;

                            var clBasePoint3D = new Point3D(clBasePoint.x, clBasePoint.y, clBasePoint.z);
                            clDiagramm.SetBasePoint(clBasePoint3D);
                        }

                        bDone = true;
                    }
                }
                catch (System.Exception ex)
                {
                    // An exception shows a message box and starts a new pick rather than ending
                    // the command.
                    System.Windows.Forms.MessageBox.Show(dorvoVioRes.ERR_PickingAxes + ex.Message);
                    continue;
                }
                break;
            } while (bDone == false);

            if (!bDone) return DialogResult.Cancel;

            return DialogResult.OK;
        }

        /// <summary>
        /// Loads the model and then the cut file into clSpur. Returns false when the model query or
        /// the file-name query is cancelled, or when LoadFile reports failure.
        /// </summary>
        internal bool melbeVik_Profil_InputLaden(CL_dorvoVioRAW clDgm, CL_aldenorProfilePoly clSpur)
        {

            // Dateinamen im Dialog abfragen
            if (!clDgm.QueryAndLoad_FromDrawingOrFile(
                dorvoVioRes.IDS_DGM_30900, m_csAktEnvPath,
                m_clDgmApp.m_csAktCmdName, false, eSelectDGM.FromDrawingOrDg1))
                return false;

            // The cut-file query starts in the default data path, with the cut extension and
            // filter from resources.
            if (!clSpur.DlgQueryInputFileName(dorvoVioRes.IDS_DGM_30920,
                dorvoVioRes.FileExt_cut, dorvoVioRes.FileFilter_cut,
                m_clDgmApp.DefaultDataPath))
                return false;

            try
            {
                // LoadFile reads with m_IO_CultureInfo, the same culture clOut.Save uses in the
                // profile command.
                if (!clSpur.LoadFile(m_clDgmApp.m_IO_CultureInfo)) return false;
            }
            catch
            {
            }
            return true;
        }

        /// <summary>
        /// melbeVik : das Höhenprofil löschen
        /// </summary>
        internal void melbeVik_Profil_Delete()
        {
            // Both axes are linear, matching the linear-axis check in the pick routine.
            var clDiagramm = new aldenorDiagramm(eAchsTyp.eLinear, eAchsTyp.eLinear);

            // aldenor-Iteminfos für das auszuschneidende Band beschaffen
            if (melbeVik_CmdLineDlg_GetProfil(
                clDiagramm, bWithBasePoint: false) == DialogResult.OK)
            {
                // Undo begin and end wrap the deletion so it can be undone in one step.
                m_clVdDocument.CommandAction.Undo("begin");
                clDiagramm.Delete(m_clVdDocument, bOperationMoveCopy: false, bAndTag: true);
                m_clVdDocument.CommandAction.Undo("end");
            }
        }

        /// <summary>
        /// melbeVik : Draw_Profil - Darstellung des Profils
        /// </summary>
        private void melbeVik_Draw_Profil(CL_melbeVik_Parameter_Profil clProfilParam, CL_aldenorProfilePoly clSpur,
                                    double dNotInterpoliert, bool bDrawNeigung)
        {
            // With m_bCreateAxes, new axes are set up and drawn at a picked base point; otherwise
            // the existing diagram is reused and only a text position is asked for. The line or
            // slope line and the value texts follow in both cases.
            var clDgmDia = clProfilParam.m_clDiagramm;

            gPoint clGPoint = new gPoint();
            Point3D clProfilBasePoint = new Point3D();
            gPoint clProfilGPoint = new gPoint();
            double dTxtHeight = clDgmDia.AxisXR.TextHeight;
            bool bTxtBasePointByPoint = false;
            // The layer comes from the profile prefix and m_clParamProfil's layer, not
            // clProfilParam's. The caller passes m_clParamProfil, so both are the same object
            // there.
            string csLayer = CL_aldenorVDRAW.CreateLayerName(DgmApplikation.PraefixLayerPRF, m_clParamProfil.m_csLayer);

            if (clProfilParam.m_bCreateAxes)
            {
                // Diagrammparameter setzen
                clDgmDia.SetNewId(m_clVdDocument);
                clDgmDia.SetLayer(csLayer);
                clDgmDia.SetFarbe(7);

                // X-Achse
                clDgmDia.AxisXR.Legende = "";
                clDgmDia.AxisXR.MinValue = 0.0;
                // The X axis spans the whole trace, from 0 to its total length.
                clDgmDia.AxisXR.MaxValue = clSpur.GesamtLaenge();
                clDgmDia.AxisXR.StepTicksValue = clProfilParam.m_dTicks_X;
                clDgmDia.AxisXR.StepTextValue = clProfilParam.m_dTicks_X;

                clDgmDia.AxisXR.FaktorFormatValue = 1.0;
                // Style 1 shows three decimals with a factor of 0.001, and style 2 shows two
                // decimals. Any other style shows one decimal, preceded by m_csBasisWert when that
                // is set: "km " gives "km {0:F1}".
                if (clProfilParam.m_nStil == 1)
                {
                    clDgmDia.AxisXR.FormatValue = "{0:F3}";
                    clDgmDia.AxisXR.FaktorFormatValue = 0.001;
                }
                else if (clProfilParam.m_nStil == 2)
                {
                    clDgmDia.AxisXR.FormatValue = "{0:F2}";
                }
                else
                {
                    if (clProfilParam.m_csBasisWert.Length > 0)
                    {
                        clDgmDia.AxisXR.FormatValue = clProfilParam.m_csBasisWert;
                        clDgmDia.AxisXR.FormatValue += "{0:F1}";
                    }
                    else
                        clDgmDia.AxisXR.FormatValue = "{0:F1}";
                }
                clDgmDia.AxisXR.JedenNtenPunkt = clProfilParam.m_nStepPunktnr;
                clDgmDia.AxisXR.Massstab = 1.0;

                // Y-Achse
                if (bDrawNeigung)
                    clDgmDia.AxisYH.Legende = dorvoVioRes.IDS_DGM_32343;
                else
                    clDgmDia.AxisYH.Legende = dorvoVioRes.IDS_DGM_32342;
                clDgmDia.AxisYH.MinValue = clProfilParam.m_dMinValue_Y;
                clDgmDia.AxisYH.MaxValue = clProfilParam.m_dMaxValue_Y;
                clDgmDia.AxisYH.StepTicksValue = clProfilParam.m_dTicks_Y;
                clDgmDia.AxisYH.StepTextValue = clProfilParam.m_dTicks_Y;

                clDgmDia.AxisYH.Massstab = clProfilParam.m_dScale_Y;

                clDgmDia.SetGrid(0);
                clDgmDia.AxisXR.TextHeight = clProfilParam.m_dTxtHeight;
                clDgmDia.AxisYH.TextHeight = clProfilParam.m_dTxtHeight;

                m_clVdDocument.Prompt(dorvoVioRes.PROMPT_BasePointAchse);
                StatusCode nRes = m_clVdDocument.ActionUtility.getUserPoint(out clGPoint);
                m_clVdDocument.Prompt(null);
                // A cancelled base point ends the drawing before anything is drawn.
                if (nRes != StatusCode.Success) return;
                // The base point is placed at Z 0 whatever Z the picked point had.
                clProfilBasePoint.Set(clGPoint.x, clGPoint.y, 0.0);
                clDgmDia.SetBasePoint(clProfilBasePoint);

                bTxtBasePointByPoint = clProfilParam.m_nAnzHorizonte > 0;
                if (bTxtBasePointByPoint)
                {
                    // With horizon fields, the value texts go 8 text heights down, plus 12 more
                    // when point numbers are printed below the axis. For text height 2.5 that is
                    // 20, or 50 with numbers below.
                    dTxtHeight = clDgmDia.AxisXR.TextHeight * 8 +
                        (clProfilParam.m_bMitPunktnr && !clProfilParam.m_bPunktnrOben ?
                         clDgmDia.AxisXR.TextHeight * 12 : 0);
                }
            }
            // Zoom runs in both cases, before anything is drawn.
            clDgmDia.Zoom(m_clVdDocument);
            if (clProfilParam.m_bCreateAxes)
            {
                // Darstellung des Profils mit optional 4 Feldern für versch. Wasserstände oben
                double dOffset = 0.0;
                // The station offset is the trace length up to the base point number; a negative
                // result becomes 0 on the next line.
                if (clProfilParam.m_csBasisPktNr.Length > 0)
                    dOffset = clSpur.SchnittLaengeBis(clProfilParam.m_csBasisPktNr);
                if (dOffset < 0.0) dOffset = 0.0;
                clDgmDia.DrawProfil(m_clVdDocument, clSpur,
                    clProfilParam.m_nAnzHorizonte,
                    clProfilParam.m_bMitPunktnr,
                    clProfilParam.m_bPunktnrOben,
                    dOffset);
            }
            else
            {
                m_clVdDocument.Prompt(dorvoVioRes.IDS_DGM_32335);
                StatusCode nRes = m_clVdDocument.ActionUtility.getUserPoint(out clProfilGPoint);
                m_clVdDocument.Prompt(null);
                if (nRes == StatusCode.Success)
                {
                    // Without new axes, the picked point sets the text position as its vertical
                    // distance below the diagram base point. For example, base Y 500 and pick Y
                    // 460 give 40.
                    dTxtHeight = clDgmDia.BasePoint.Y - clProfilGPoint.y;
                    bTxtBasePointByPoint = true;
                }
            }
            // The slope line never gets value texts, because bTxtBasePointByPoint is cleared after
            // it is drawn.
            if (bDrawNeigung)
            {
                // Darstellung der Gefälle- und Steigungslinie
                clDgmDia.DrawLineNeigung(m_clVdDocument, clSpur, dNotInterpoliert,
                    clProfilParam.m_nLineColor, clProfilParam.m_dLineWidth, csLayer);
                bTxtBasePointByPoint = false;
            }
            else
            {
                // Darstellung des geschnittenen Geländemodells als Polyline
                clDgmDia.DrawLine(m_clVdDocument, clSpur,
                    dNotInterpoliert, clProfilParam.m_nLineColor,
                    clProfilParam.m_dLineWidth, csLayer);
            }

            // Value texts are drawn only when a text position was set above and the height line,
            // not the slope line, was drawn.
            if (bTxtBasePointByPoint)
                clDgmDia.DrawValues(m_clVdDocument, clSpur, dNotInterpoliert, dTxtHeight, clProfilParam.m_nDezimal);

        }

        /// <summary>
        /// melbeVik : Höhenprofil aus einer beschnittenen Linie als X-Y-Diagramm
        /// </summary>
        public void CMD_melbeVik_Profil()
        {
            // Loads a model and an existing cut trace and lets the user set the diagram
            // parameters. It then interpolates heights along the trace, draws the diagram and
            // optionally saves the trace.
            var clDgm = new CL_dorvoVioRAW(m_clDgmApp, m_clVdDocument);
            var clOut = new CL_aldenorProfilePoly();
            m_clDgmApp.m_csAktCmdName = "melbeVik_Profil";

            // Dateinamen im Dialog abfragen
            // externen Schnitt laden
            if (!melbeVik_Profil_InputLaden(clDgm, clOut))
                return;

            // hier können die Höhen oben abgefragt werden
            double dNotInterpoliert = clDgm.Z_max + 100;
            // dNotInterpoliert lies 100 above the highest model height, so Z_max 250 gives 350,
            // above every model height. The same value goes to interpolation, drawing and saving,
            // and the Y range starts as the model's own range.
            m_clParamProfil.m_dMinDataValue_Y = clDgm.Z_min;
            m_clParamProfil.m_dMaxDataValue_Y = clDgm.Z_max;
            m_clParamProfil.m_dMinValue_Y = clDgm.Z_min;
            m_clParamProfil.m_dMaxValue_Y = clDgm.Z_max;
            // The layer name is the cut file's name without its extension, so "achse1.cut" gives
            // "achse1".
            m_clParamProfil.m_csLayer = System.IO.Path.GetFileNameWithoutExtension(clOut.m_csFileName);
            m_clParamProfil.m_clDiagramm.SetApplikation(CL_dorvoVioRAW.melbeVikApplikationName, -1, -1, -1);

            // Parameter für das Profil im Dialog festlegen
            var clProfDlg = new Frm_melbeVik_Profil(m_clParamProfil, clOut, m_clVdDocument);
            // On OK the dialog's parameters replace the field and carry over to the next profile.
            if (clProfDlg.ShowDialog() != DialogResult.OK) return;
            m_clParamProfil = clProfDlg.DefinedParameter;

            // Outputlinie erweitern
            bool bSuccessfull = clDgm.SchnittspurErweitern(clOut, false);

            // Profilinterpolation
            if (bSuccessfull)
                bSuccessfull = clDgm.SchnittspurInterpolieren(clOut, dNotInterpoliert);

            // Both trace steps must succeed; otherwise only a message is printed and nothing is
            // drawn.
            if (!bSuccessfull)
            {
                m_clVdDocument.Prompt("\r\n" + dorvoVioRes.IDS_DGM_32336);
                m_clVdDocument.Prompt(null);
                return;
            }

            // ggf. den betroffenen Layer abfragen
            string csLayer = CL_aldenorVDRAW.CreateLayerName(DgmApplikation.PraefixLayerPRF, m_clParamProfil.m_csLayer);

            // FullLayer is only the initial value; Dlg_CheckLayerExist sets the actual choice, and
            // any result other than OK ends the command.
            eDgmDelLayerItems eDelItemsInLayer = eDgmDelLayerItems.FullLayer;
            if (CL_dorvoVioRAW.Dlg_CheckLayerExist(csLayer, out eDelItemsInLayer, m_clVdDocument) != DialogResult.OK)
                return;

            // ggf. Bandelemente löschen
            switch (eDelItemsInLayer)
            {
                // OnlyDgm asks the user to pick an existing profile and deletes it; FullLayer
                // clears every entity on the layer. Any other choice deletes nothing.
                case eDgmDelLayerItems.OnlyDgm:
                    melbeVik_Profil_Delete();
                    break;
                case eDgmDelLayerItems.FullLayer:
                    CL_aldenorVDRAW.DeleteAllEntitiesOfLayer(csLayer, m_clVdDocument);
                    break;
            }

            // Höhendiagramm zeichnen
            melbeVik_Draw_Profil(m_clParamProfil, clOut, dNotInterpoliert, false);

            // ggf. den Schnitt als Cut-Datei speichern
            if (MessageBox.Show(
                dorvoVioRes.IDS_DGM_32345 + "\n" +
                dorvoVioRes.IDS_DGM_32346, dorvoVioRes.FrmHeader_Query,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Dateinamen für den CUT-Datensatz abfragen
                if (clOut.DlgQueryOutputFileName(
                    dorvoVioRes.IDS_DGM_30956, dorvoVioRes.FileExt_cut,
                    dorvoVioRes.FileFilter_cut, m_clDgmApp.DefaultDataPath))
                {
                    // The trace is saved with the same dNotInterpoliert value and the same I/O
                    // culture used for loading.
                    clOut.Save(dNotInterpoliert, m_clDgmApp.m_IO_CultureInfo);
                }
            }
        }
        #endregion "Kommandofunktionen Bodenmodellierung Profil"
      
    }
}
