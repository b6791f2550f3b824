/*
 * Keeps the points, lines and DGMs of one data file, together with the file path and a version
 * string, and links them to a VectorDraw document. It can add, redraw and remove entries, pick
 * them in the drawing, build DGM triangulations, import entries from CSV, and write them out. The
 * three containers are the shared state. Most changing methods finish with Save, which runs only
 * once FullFileName is set. Save serializes the whole object to XML and writes the points to a CSV
 * file next to it. DGM membership is not stored in the DGM; a point or line belongs to a DGM when
 * its KeysOfDedicatedDgms list holds that DGM's key. The CSV readers first read the first
 * non-empty line of the file to choose the separator, the column layout and the number culture,
 * and then read the rows with LINQtoCSV.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Globalization;
using System.IO;
using System.Drawing;

using VectorDraw.Actions;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Professional.ObjectSnaping;
using VectorDraw.Serialize;
using VectorDraw.Render;


using aldenor;
using aldenor.DGM;
using aldenor.DGM_VD;
using aldenor.VDRAW;
using aldenor.GEO;
using aldenor.GEO.aldenorTools;

using obmeno.PaL.VDTools;
using obmeno.Util;

using LINQtoCSV;
using OBMENOMessageBoxen;




namespace obmeno.PaL
{
    /// <summary>
    /// Aggregates three keyed containers behind settable properties. Every method below reaches the
    /// containers through these properties or their fields. Assigning a new container through a
    /// setter therefore changes what all later calls add to, draw, select from or save.
    /// </summary>
    [Serializable]
    public class CL_obmenoPointsAndLines
    {
        #region privater Datenbereich

        /// <summary>
        /// Point store. New entries get their key from Points.NewKey. DGM methods find the points
        /// of a DGM by scanning for the DGM key in each point's KeysOfDedicatedDgms.
        /// </summary>
        private CL_obmenoPointContainer m_Points = new CL_obmenoPointContainer();
        /// <summary>
        /// Line store, scanned the same way as the points for DGM membership. The CSV line readers
        /// store imported lines through Lines.SetValue with explicit keys that count up from 0.
        /// </summary>
        private CL_obmenoLineContainer m_Lines = new CL_obmenoLineContainer();
        /// <summary>
        /// DGM store. A key from this container is what points and lines list in
        /// KeysOfDedicatedDgms. AddDGM also builds the default DGM name from the key.
        /// </summary>
        private CL_obmenoDgmContainer m_DGMs = new CL_obmenoDgmContainer();

        /// <summary>
        /// Empty by default. Save writes nothing while this is empty or whitespace, so objects
        /// built with the parameterless constructor stay in memory until FullFileName is assigned.
        /// </summary>
        private string m_csFullFileName = string.Empty;
        /// <summary>
        /// Version string kept with the data. It is read and written only through PaLVersion.
        /// </summary>
        private string m_csVersion = "1.0";
        #endregion privater Datenbereich

        #region Kosstruktoren
        /// <summary>
        /// Leaves the path empty, so every ...AndSave method runs without writing until
        /// FullFileName is set.
        /// </summary>
        public CL_obmenoPointsAndLines() { }
        /// <summary>
        /// Sets the path, which Save uses for both the XML file and the CSV file beside it.
        /// </summary>
        public CL_obmenoPointsAndLines(string csFullFileName)
        {
            m_csFullFileName = csFullFileName;
        }
        #endregion Kosstruktoren



        #region Properties
        public string FullFileName
        {
            get
            {
                return m_csFullFileName;
            }
            set
            {
                m_csFullFileName = value;
            }
        }
        /// <summary>
        /// Builds the "Medien" subfolder of the folder that holds the data file. For example,
        /// C:\data\job.pal gives C:\data\Medien. The result is only meaningful once FullFileName
        /// holds a full path.
        /// </summary>
        public string MediaPath
        {
            get
            {
                return Path.Combine(Path.GetDirectoryName(FullFileName), "Medien");
            }
        }
        public string PaLVersion
        {
            get
            {
                return m_csVersion;
            }
            set
            {
                m_csVersion = value;
            }
        }
        /// <summary>
        /// The setter swaps the whole point container; nothing is copied from the old one.
        /// </summary>
        public CL_obmenoPointContainer Points
        {
            get
            {
                return m_Points;
            }
            set
            {
                m_Points = value;
            }
        }
        public CL_obmenoLineContainer Lines
        {
            get
            {
                return m_Lines;
            }
            set
            {
                m_Lines = value;
            }
        }
        public CL_obmenoDgmContainer DGMs
        {
            get
            {
                return m_DGMs;
            }
            set
            {
                m_DGMs = value;
            }
        }
        #endregion Properties


        #region Manipulierende Methoden

        #region Punkte
        /// <summary>
        /// Stores the point under a fresh key without drawing or saving. The caller must call Save
        /// if the change is to reach the files.
        /// </summary>
        public void Add(CL_obmenoPoint cl_obmenoPoint)
        {
            Points.PointEntries.Add(Points.NewKey, cl_obmenoPoint);
        }
        /// <summary>
        /// Same insertion as Add, followed by a full Save. Save writes both the XML file and the
        /// CSV file.
        /// </summary>
        public void AddAndSave(CL_obmenoPoint cl_obmenoPoint)
        {
            Points.PointEntries.Add(Points.NewKey, cl_obmenoPoint);
            this.Save();
        }
        /// <summary>
        /// Draws the point into the document before storing it. The point is in the document and in
        /// Points when Save runs.
        /// </summary>
        public void DrawAddAndSave(
            CL_obmenoPoint cl_obmenoPoint,
            vdDocument VdDocument,
            string csBlockPktSymbol,
            string csApplicationName,
            string csTheme)
        {
            // Drawing uses the given block symbol name, application name and theme. These are the
            // same values the other draw and update calls of this class take.
            cl_obmenoPoint.Draw(VdDocument, csBlockPktSymbol, csApplicationName, csTheme);
            Points.PointEntries.Add(Points.NewKey, cl_obmenoPoint);
            this.Save();
        }
        /// <summary>
        /// Redraws a point that is already stored; it does not add the point to Points. The old
        /// figure is looked up by the handle held in the point's attributes. That figure is marked
        /// deleted and the drawing is refreshed before the point is drawn again. The last step
        /// saves.
        /// </summary>
        public void UpdateAndSave(
            CL_obmenoPoint cl_obmenoPoint,
            vdDocument VdDocument,
            string csBlockPktSymbol,
            string csApplicationName,
            string csTheme)
        {
            //alte Darstellung löschen
            if (cl_obmenoPoint.Attributes.m_VdHandle != null)
            {
                // FindFromHandle can return null when the handle no longer belongs to a figure in
                // the document. In that case only the new drawing step runs.
                vdFigure aktvdFigure = (vdFigure)VdDocument.FindFromHandle(cl_obmenoPoint.Attributes.m_VdHandle, typeof(vdFigure));
                if (aktvdFigure != null)
                {
                    aktvdFigure.Deleted = true;     // lösche Figure
                    aktvdFigure.Update();
                    aktvdFigure.Invalidate();       // zur Sicherheit: alles löschen
                    VdDocument.Redraw(true);        // erzwingt Neuzeichnung der gesamten Zeichnung 
                                                    // ohne die gelöschten Figures
                }
            }
            //Punkt neu darstellen
            cl_obmenoPoint.Draw(VdDocument, csBlockPktSymbol, csApplicationName, csTheme);
            // Second full redraw, this time after the new figure exists, so the display shows the
            // updated point.
            VdDocument.Redraw(true);            // erzwingt Neuzeichnung der gesamten Zeichnung 
                                                // mit den gelöschten Figures
            Save();
        }
        /// <summary>
        /// Removal from the document and from the store is left to the container's Remove, which
        /// gets the document for that. After that, the files are rewritten.
        /// </summary>
        public void RemoveAndSave(CL_obmenoPoint cl_obmenoPoint, vdDocument VdDocument)
        {
            Points.Remove(cl_obmenoPoint, VdDocument);
            Save();
        }
        #endregion Punkte

        #region Linien

        /// <summary>
        /// Rejects a polyline whose points all lie on one spot, throwing before a key is taken. A
        /// degenerate line therefore never enters Lines. Lines with zero or one point pass
        /// LineIsLine and are accepted.
        /// </summary>
        public void Add(CL_obmenoLine clObmenoLine)
        {
            if (!LineIsLine(clObmenoLine.Polyline))
            {
                throw new Exception("\r\nLiniendefinition abgebrochen!\r\nLLinie enthält nur identische Punkte!");
            }
            Lines.LineEntries.Add(Lines.NewKey, clObmenoLine);
        }
        /// <summary>
        /// Same check and insertion as Add, followed by Save.
        /// </summary>
        public void AddAndSave(CL_obmenoLine clObmenoLine)
        {
            if (!LineIsLine(clObmenoLine.Polyline))
            {
                throw new Exception("\r\nLiniendefinition abgebrochen\r\nLinie enthält nur identische Punkte!");
            }
            Lines.LineEntries.Add(Lines.NewKey, clObmenoLine);
            this.Save();
        }
        /// <summary>
        /// Redraws an existing line with a new appearance. The old figure is marked deleted. The
        /// colour and width are then taken from clLineSymbol into the line's own attributes before
        /// Draw, so the new figure uses the symbol's look. Unlike the point version, there is no
        /// redraw between delete and draw; the single Redraw after Draw covers both.
        /// </summary>
        public void UpdateAndSave(
            CL_obmenoLine clObmenoLine,
            vdDocument VdDocument,
            CL_obmenoLineSymbol clLineSymbol,
            string csApplicationName,
            string csTheme)
        {           
            // A line with no stored handle has no figure yet. It is simply drawn.
            if (clObmenoLine.Attributes.m_VdHandle != null)
            {
                vdFigure aktvdFigure = (vdFigure)VdDocument.FindFromHandle(clObmenoLine.Attributes.m_VdHandle, typeof(vdFigure));
                if (aktvdFigure != null)
                {
                    aktvdFigure.Deleted = true;     // lösche Figure
                    aktvdFigure.Update();
                    aktvdFigure.Invalidate();       // zur Sicherheit: alles löschen
                }
            }
            // Only the SysColor value is copied into the line's existing aldenorColor object. The
            // line keeps its own colour instance, and later changes to the symbol do not reach it.
            clObmenoLine.Attributes.aldenorColor.SysColor = clLineSymbol.aldenorColor.SysColor;
            // Width is copied after the colour and before Draw, so both take effect in the new
            // figure.
            clObmenoLine.Attributes.Width = clLineSymbol.Width;
                        
            // Draw takes no symbol argument. The values set just above are what it draws with.
            clObmenoLine.Draw(VdDocument, csApplicationName, csTheme);
            VdDocument.Redraw(true);    // erzwingt Neuzeichnung der gesamten Zeichnung 
                                        // mit den gelöschten Figures
            Save();
        }
        /// <summary>
        /// Deletes the line's figure here, then lets the container remove the line with the same
        /// document. At the end, the files are rewritten.
        /// </summary>
        public void RemoveAndSave(CL_obmenoLine clObmenoLine, vdDocument VdDocument)
        {
            if (clObmenoLine.Attributes.m_VdHandle != null)
            {
                vdFigure aktvdFigure = (vdFigure)VdDocument.FindFromHandle(clObmenoLine.Attributes.m_VdHandle, typeof(vdFigure));
                if (aktvdFigure != null)
                {
                    aktvdFigure.Deleted = true;     // lösche Figure
                    aktvdFigure.Update();
                    aktvdFigure.Invalidate();       // zur Sicherheit: alles löschen
                    VdDocument.Redraw(true);        // erzwingt Neuzeichnung der gesamten Zeichnung 
                                                    // ohne die gelöschten Figures
                }
            }

            // Runs whether or not a figure was found, so a line whose figure is already gone is
            // still removed from Lines.
            Lines.Remove(clObmenoLine, VdDocument);
            Save();
        }

        /// <summary>
        /// Beurteilung der Linie: Linie oder 1-Punkt-Linie
        /// </summary>
        /// <param name="pointList"></param>
        /// <returns></returns>
        public bool LineIsLine(List<Point3D> pointList)
        {
            // Lists with zero or one point count as valid. This is why Add and AddAndSave accept
            // them.
            if (pointList.Count <= 1)
            {
                return true;
            }

            Point3D clPoint3D = pointList[0];

            for (int nActPkt = 1; nActPkt < pointList.Count; nActPkt++)
            {
                // The comparison is exact, with no tolerance. Points 1e-9 apart already count as
                // different.
                if (clPoint3D.Distance3D(pointList[nActPkt]) != 0.0)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion Linien

        #region DGMs

        /// <summary>
        /// Creates an empty DGM under the next key and names it "DGM_" plus the key; key 3 gives
        /// "DGM_3". The key is returned so callers can tag points and lines with it. Nothing is
        /// saved here; CloseAndSaveDGM does that.
        /// </summary>
        public int AddDGM()
        {
            int nDgmID = m_DGMs.NewKey;
            string csDgmName = "DGM_" + nDgmID.ToString();
            m_DGMs.DgmEntries.Add(nDgmID, new CL_obmenoDgm(csDgmName));
            return nDgmID;
        }
        /// <summary>
        /// Finishes a DGM. It stores the centre of its tagged points and line vertices, sets Code
        /// to "DGM", and sets Description and Layername to the given name. Save runs even when the
        /// key is unknown and nothing was changed.
        /// </summary>
        public void CloseAndSaveDGM(int nDgmKey, string csDgmName)
        {
            CL_obmenoDgm clTemp = m_DGMs.GetValue(nDgmKey);
            if (clTemp != null)
            {
                // The centre is taken from the tags present at this moment, so all members must be
                // tagged before this call.
                clTemp.obmenoPoint = MidPointDgm(nDgmKey);
                clTemp.Attributes.Code = "DGM";
                clTemp.Attributes.Description = csDgmName;
                clTemp.Attributes.Layername = csDgmName;
            }
            Save();
        }
        /// <summary>
        /// Closes and saves first, then fetches the DGM again and draws it. The drawing therefore
        /// uses the freshly set centre and name.
        /// </summary>
        public void DrawCloseAndSaveDGM(int nDgmKey, string csDgmName, vdDocument clVdDocument, CL_obmenoPointSymbolCollection clPointSymbolCollection, string csApplicationName, string csTheme)
        {
            CloseAndSaveDGM(nDgmKey, csDgmName);
            CL_obmenoDgm clTemp = m_DGMs.GetValue(nDgmKey);
            if (clTemp != null)
            {
                clTemp.Draw(clVdDocument, clPointSymbolCollection, csApplicationName, csTheme);
            }
        }
        /// <summary>
        /// Removes a DGM by key. The point and line containers are passed to the DGM container's
        /// Remove together with the document. An unknown key skips the removal, but Save still
        /// runs.
        /// </summary>
        public void RemoveAndSaveDGM(int nDgmKey, vdDocument VdDocument)
        {
            CL_obmenoDgm clTemp = m_DGMs.GetValue(nDgmKey);
            if (clTemp != null)
            {
                m_DGMs.Remove(clTemp, VdDocument
                    , m_Points 
                    , m_Lines);
            }
            Save();
        }
        /// <summary>
        /// Removes a DGM found by its drawing handle. There is no lookup or null check here, so
        /// every case is left to the container's Remove. Save follows.
        /// </summary>
        public void RemoveAndSaveDGM(vdHandle _VdHandle, vdDocument VdDocument)
        {
            m_DGMs.Remove(_VdHandle, VdDocument
                    , m_Points
                    , m_Lines);
            Save();
        }
        /// <summary>
        /// Ermittlung der Anzahl Punkte des DGMs
        /// </summary>
        /// <param name="nDgmKey"></param>
        /// <returns></returns>
        public int CountDgmPoints(int nDgmKey)
        {
            int nAnzPktDGM = 0;

            nAnzPktDGM += m_Points.CountDgmPoints(nDgmKey);
            nAnzPktDGM += m_Lines.CountDgmPoints(nDgmKey);

            return nAnzPktDGM;
        }
        /// <summary>
        /// berechnet den Mittelpunkt eines DGM
        /// </summary>
        /// <param name="nDgmKey"></param>
        /// <returns></returns>
        public Point3D MidPointDgm(int nDgmKey)
        {
            // 1. Punkte
            Point3D clMidepointDGM = new Point3D();
            // Counts every coordinate added to the running sum, points and line vertices alike. It
            // is the divisor for the average.
            int nPointCount = 0;
            foreach (KeyValuePair<int, CL_obmenoPoint> entry in Points.PointEntries)
            {
                if (entry.Value.KeysOfDedicatedDgms.Contains(nDgmKey))
                {
                    clMidepointDGM.Add(entry.Value.obmenoPoint);
                    nPointCount++;

                }
            }
            // 2. Linien
            foreach (KeyValuePair<int, CL_obmenoLine> entry in Lines.LineEntries)
            {
                if (entry.Value.KeysOfDedicatedDgms.Contains(nDgmKey))
                {
                    PolyLine3D clPolyline = entry.Value.Polyline;
                    for (int nActPkt = 0; nActPkt < clPolyline.Count; nActPkt++ )
                    {
                        clMidepointDGM.Add(clPolyline[nActPkt]);
                        nPointCount++;
                    }
                }
            }
            // berechnen
            if (nPointCount > 1)
            {
                // Division is skipped for counts of 0 and 1. With none, the freshly constructed
                // Point3D is returned as it is. With one, the sum already equals that single
                // coordinate.
                clMidepointDGM.Divide(nPointCount);
            }
            return clMidepointDGM;
        }
       
        /// <summary>
        /// melbeVik für ein einzelnes DGM wird erstellt. Es werden dafür alle Punkt und Linien berücksichtigt, die den DGM-Schlüssel enthalten.
        /// Diese Version arbeitet direkt mit den melbeVik-Methoden. Objektreferenzen an strategischen Stellen im Programmablauf sind hier noch nicht rein.
        /// Version 2 werden mit Objektreferenzen (Punkten / Linien) getestet.
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="clDgmApp"></param>
        /// <param name="nDgmKey"></param>
        /// <param name="csDgmPath"></param>
        /// <returns></returns>
        public CL_dorvoVioRAW CreateDgm_Old(vdDocument clVdDocument, CL_melbeVik_App clDgmApp, int nDgmKey, string csDgmPath)
        {
            // Looks up the DGM first. Its Description also names the output file further below.
            CL_obmenoDgm clObmenoDGM = m_DGMs.GetValue(nDgmKey);

            // Kein DGM zum Key und bei weniger als 3 Punkten steigt der Algorithmus aus. 
            if (clObmenoDGM == null || CountDgmPoints(nDgmKey) < 3)
            {
                return null;
            }
            // The raw triangulation object is bound to the given application and document, and all
            // loading below goes into it.
            CL_dorvoVioRAW dorvoVioRAW = new CL_dorvoVioRAW(clDgmApp, clVdDocument);
            // Receives the number assigned by AddNewPunkt on each call and is overwritten each
            // time.
            int nPktnr = -1;
            if (!string.IsNullOrWhiteSpace(csDgmPath))
            {
                // The output file name is the DGM path joined with the DGM description. For
                // example, C:\dgm with "DGM_3" gives C:\dgm\DGM_3. It is set only when a path is
                // given, which matches the save step at the end.
                dorvoVioRAW.FileName_Pkt = Path.Combine(csDgmPath, clObmenoDGM.Attributes.Description);
            }
            #region DGM-Punkte zum passenden Key in melbeVik laden
            foreach (KeyValuePair<int, CL_obmenoPoint> entry in Points.PointEntries)
            {
                if (entry.Value.KeysOfDedicatedDgms.Contains(nDgmKey))
                {
                    // Each tagged point is loaded with its own PointNo as the point number.
                    dorvoVioRAW.Punkte.AddNewPunkt(entry.Value.obmenoPoint, entry.Value.Attributes.PointNo, out nPktnr);
                }
            }
            // Runs after all points are loaded and before any line is loaded. It passes the
            // application's m_dPktFangRadius, and DelDoppeltePunkte follows, so only the point set
            // is affected by these two calls.
            dorvoVioRAW.CheckIdentPkt(dorvoVioRAW.Application.m_dPktFangRadius);
            dorvoVioRAW.DelDoppeltePunkte();
            #endregion DGM-Punkte zum passenden Key in melbeVik laden
            #region DGM-Linien zum passenden Key in melbeVik laden
            // Tagged lines are loaded as whole polylines through PolygonLaden, after the point
            // cleanup.
            foreach (KeyValuePair<int, CL_obmenoLine> entry in Lines.LineEntries)
            {
                if (entry.Value.KeysOfDedicatedDgms.Contains(nDgmKey))
                {
                    dorvoVioRAW.PolygonLaden(entry.Value.Polyline);
                }
            }
            #endregion DGM-Linien zum passenden Key in melbeVik laden
            #region melbeVik-DGM anlegen
            /*
             * Schritte:
             * 1. Datenvorbereitung
             * 2. Triangulation
             * 3. gibt es einen DGM-Segment-Pfad, wird das DGM gespeichert.
             */
            // bei Änderung des Dgm-Punkt muss im CAD alles neu aufgebaut werden
            // auch wenn die Triangulation noch nicht stattgefunden hat.
            if (dorvoVioRAW.Punkte.Count > 2)
            {
                // A failed preparation ends the method with null. Callers cannot tell this apart
                // from the missing-DGM case.
                if (!dorvoVioRAW.PrepareData(false))
                {
                    return null;
                }
                // Triangulation runs only when more than two points remain in dorvoVioRAW.Punkte
                // after loading. With two or fewer, the object is returned untriangulated and
                // nothing is saved.
                dorvoVioRAW.DoTriangulation(false);
                if (!string.IsNullOrWhiteSpace(csDgmPath))
                {
                    dorvoVioRAW.SaveDgmToFile();
                }
            }
            #endregion melbeVik-DGM anlegen
            // Returned even when no triangulation took place, so a non-null result does not by
            // itself mean a triangulated DGM.
            return dorvoVioRAW;
        }
        /// <summary>
        /// melbeVik für ein einzelnes DGM wird erstellt. Es werden dafür alle Punkt und Linien berücksichtigt, die den DGM-Schlüssel enthalten.
        /// Diese Version bildet die gesamten CAD-Referenzen und ggf. Höhenänderungen im CAD ab.
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="clDgmApp"></param>
        /// <param name="nDgmKey"></param>
        /// <param name="csDgmPath"></param>
        /// <returns></returns>
        public CL_dorvoVioRAW CreateDgm(vdDocument clVdDocument, CL_melbeVik_App clDgmApp, int nDgmKey, string csDgmPath)
        {
            // Only the existence of the DGM is checked here. There is no point-count check as in
            // CreateDgm_Old; all further work, including which points and lines count, is left to
            // CL_obmenoDgm.CreateDgm.
            CL_obmenoDgm clObmenoDGM = m_DGMs.GetValue(nDgmKey);

            // Kein DGM zum Key, dann steigt der Algorithmus aus. 
            if (clObmenoDGM == null)
            {
                return null;
            }
            // Both containers and the key are handed over, so the DGM object itself can pick its
            // tagged points and lines.
            CL_dorvoVioRAW dorvoVioRAW = clObmenoDGM.CreateDgm(clVdDocument, clDgmApp, Points, Lines, nDgmKey, csDgmPath);
            return dorvoVioRAW;
        }

        /// <summary>
        /// melbeVik für ein einzelnes DGM wird erstellt. Es werden dafür alle Punkt und Linien berücksichtigt, die den DGM-Schlüssel enthalten.
        /// Diese Version bildet die gesamten CAD-Referenzen und ggf. Höhenänderungen im CAD ab.
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="clDgmApp"></param>
        /// <param name="nDgmKey"></param>
        /// <param name="csDgmPath"></param>
        /// <returns></returns>
        public CL_dorvoVioRAW CreateAndDrawDgmNet(vdDocument clVdDocument, CL_melbeVik_App clDgmApp, int nDgmKey, string csDgmPath)
        {
            // Same lookup as CreateDgm, but it delegates to CreateAndDrawNet. Note the different
            // argument order there: the containers come before the application.
            CL_obmenoDgm clObmenoDGM = m_DGMs.GetValue(nDgmKey);

            // Kein DGM zum Key, dann steigt der Algorithmus aus. 
            if (clObmenoDGM == null)
            {
                return null;
            }
            // Whatever CreateAndDrawNet returns, null included, is passed straight to the caller.
            CL_dorvoVioRAW dorvoVioRAW = clObmenoDGM.CreateAndDrawNet(clVdDocument, Points, Lines, clDgmApp, nDgmKey, csDgmPath);
            return dorvoVioRAW;
        }
        /// <summary>
        /// Builds and draws the net of every stored DGM with the same application and path. The
        /// results of each call are dropped, so failures of single DGMs do not stop the loop.
        /// </summary>
        public void CreateAndDrawAllDgmNet(vdDocument clVdDocument, CL_melbeVik_App clDgmApp, string csDgmPath)
        {
            // The keys are enumerated while the loop runs. CreateAndDrawNet must not add or remove
            // entries of DgmEntries, or the enumeration becomes invalid.
            foreach (int nEntryKey in m_DGMs.DgmEntries.Keys)
            {
                CL_obmenoDgm clObmenoDGM = m_DGMs.GetValue(nEntryKey);
                if (clObmenoDGM != null)
                {
                    clObmenoDGM.CreateAndDrawNet(clVdDocument, Points, Lines, clDgmApp, nEntryKey, csDgmPath);
                }
            }
            return;
        }
        /// <summary>
        /// Draws all DGMs. This object is passed along so the drawing code can reach Points and
        /// Lines.
        /// </summary>
        public void DrawDgms(vdDocument clVdDocument,
            CL_obmenoPointSymbolCollection clPointSymbolCollection
            , string csApplicationName, string csTheme)
        {
            DGMs.Draw(clVdDocument, clPointSymbolCollection
                , csApplicationName, csTheme, this);
        }
        /// <summary>
        /// Erstellt die aldenorDGMs mit diesen Keys aus allen zur Verfügung stehenden Daten und lässt die die DGMs als Grafik in CAD zeichnen.
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="clDgmApp"></param>
        /// <param name="nDgmKeys"></param>
        /// <param name="csDgmPath"></param>
        /// <param name="clPointSymbolCollection"></param>
        public void UpdateDGMs(vdDocument clVdDocument, CL_melbeVik_App clDgmApp, List<int> nDgmKeys, string csDgmPath, CL_obmenoPointSymbolCollection clPointSymbolCollection)
        {
            // For each key, the DGM is rebuilt and then the whole DGM container is drawn. With n
            // keys, all DGMs are drawn n times. The theme is fixed to "PointsAndLines" and the
            // application name comes from clDgmApp. An empty key list does nothing.
            for (int i = 0; i < nDgmKeys.Count; i++)
            { 
                // The returned object is not kept, so a null result for an unknown key is simply
                // passed over.
                CreateDgm(clVdDocument, clDgmApp, nDgmKeys[i], csDgmPath);
                //Neuzeichnen DGM
                DGMs.Draw(clVdDocument, clPointSymbolCollection, clDgmApp.AppName, "PointsAndLines", this);
            }
        }
        /// <summary>
        /// Erstellt die aldenorDGMs mit diesen Keys aus allen zur Verfügung stehenden Daten
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="clDgmApp"></param>
        public void UpdateDGMs_Without_Draw(vdDocument clVdDocument, CL_melbeVik_App clDgmApp, List<int> nDgmKeys, string csDgmPath, CL_obmenoPointSymbolCollection clPointSymbolCollection)
        {
            // Same rebuild loop as UpdateDGMs without the DGMs.Draw call, for callers that draw
            // later or not at all.
            for (int i = 0; i < nDgmKeys.Count; i++)
            {
                CreateDgm(clVdDocument, clDgmApp, nDgmKeys[i], csDgmPath);
            }
        }
        #endregion DGMs

        #endregion Manipulierende Methoden

        #region Interne Hilfsmethoden
        /// <summary>
        /// Ermittelt anhand einre Figure die im OBMENO zuständige Zeichenattributklasse
        /// liest die Sichten und das xData (wenn vorhanden)
        /// </summary>
        /// <param name="clVdFigure"></param>
        /// <returns></returns>
        public CL_PaL_BaseAttributes GetAttributes(
            vdFigure clVdFigure,
            string csApplicationName,
            string csTheme,
            out bool bIsLineAttributes)
        {
            // Set to false first, so every early null return leaves the out flag false.
            bIsLineAttributes = false;
            // Decodes the figure's extended data for this application. A figure without such data
            // yields null at once.
            CL_aldenorXData clXdataWork = CL_aldenorXData.Decode_XPropertiesWithDefaultHeading(
                (vdPrimary)clVdFigure, csApplicationName);

            if (clXdataWork == null)
            {
                return null;
            }
            // Data written under another theme is not read, so a figure belongs to one theme only.
            if (clXdataWork.Theme != csTheme)
            {
                return null;
            }
            eOBMENO_XDataID eXDataID;
            // ObjectKey is cast to eOBMENO_XDataID. If the cast fails, the figure has no usable
            // attributes and null is returned.
            try
            {
                eXDataID = (eOBMENO_XDataID)clXdataWork.ObjectKey;
            }
            catch
            {
                return null;
            }

            // Index of the first attribute entry in the decoded data. It is 2 normally and 3 when
            // Acad grouping is used, because one extra entry comes first. With offset 2, Code is
            // at index 2, Description at 3 and the date at 4.
            int nAttributeOffset = 2;
            if (clXdataWork.UsesAcadGrouping)   // Gruppierung bei AcadXData
            {
                nAttributeOffset = 3;
            }
            // Read cursor into the decoded data. Each branch below starts it at the offset and
            // advances it only when an entry is read.
            int i = 0;

            try
            {
                switch (eXDataID)
                {
                    // Linien
                    case eOBMENO_XDataID.Line:
                    case eOBMENO_XDataID.LineMeasured:
                    case eOBMENO_XDataID.LineCalculated:
                        CL_PaL_LineAttributes clLineAttributes = new CL_PaL_LineAttributes();
                        // Set before any entry is read. A line figure whose reading later throws
                        // still returns null with the flag already true.
                        bIsLineAttributes = true;
                        i = nAttributeOffset;
                        // Each field is read only while the cursor is inside the data. Shorter
                        // data leaves the later attributes at their defaults instead of failing.
                        if (i < clXdataWork.Count)
                        {
                            // The (string) cast throws when the value is not a string. The outer
                            // catch then turns the whole figure into a null result.
                            clLineAttributes.Code = (string)clXdataWork[i++].Value;
                        }
                        if (i < clXdataWork.Count)
                        {
                            clLineAttributes.Description = (string)clXdataWork[i++].Value;
                        }
                        if (i < clXdataWork.Count)
                        {
                            DateTime createDate;
                            // The date must match "dd.MM.yyyy HH:mm:ss" exactly. If it does not,
                            // CreatedAt keeps its default and reading goes on.
                            if (DateTime.TryParseExact((string)clXdataWork[i++].Value, "dd.MM.yyyy HH:mm:ss", CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out createDate))
                            {
                                clLineAttributes.CreatedAt = createDate;
                            }
                        }
                        return clLineAttributes;
                    // Punkte
                    case eOBMENO_XDataID.Point:
                    case eOBMENO_XDataID.PointMeasured:
                    case eOBMENO_XDataID.PointOfLineMeasured:
                    case eOBMENO_XDataID.PointCalculated:
                    case eOBMENO_XDataID.ReferencePoint:
                    case eOBMENO_XDataID.StakeOutPoint:
                        // Point attributes are read in the order Code, Description, CreatedAt,
                        // Precision, DeviceInfo. With offset 2 and Count 5, only Code, Description
                        // and the date are filled.
                        CL_PaL_PointAttributes clPointAttributes = new CL_PaL_PointAttributes();
                        i = nAttributeOffset;
                        if (i < clXdataWork.Count)
                        {
                            clPointAttributes.Code = (string)clXdataWork[i++].Value;
                        }
                        if (i < clXdataWork.Count)
                        {
                            clPointAttributes.Description = (string)clXdataWork[i++].Value;
                        }
                        if (i < clXdataWork.Count)
                        {
                            DateTime createDate;
                            // The cursor moves inside the call, before parsing. A date that fails
                            // to parse still uses up its entry, so Precision is read from the next
                            // one.
                            if (DateTime.TryParseExact((string)clXdataWork[i++].Value, "dd.MM.yyyy HH:mm:ss", CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out createDate))
                            {
                                clPointAttributes.CreatedAt = createDate;
                            }
                        }
                        if (i < clXdataWork.Count)
                        {
                            // Precision is stored as text, exactly as read.
                            clPointAttributes.Precision = (string)clXdataWork[i++].Value;
                        }
                        if (i < clXdataWork.Count)
                        {
                            clPointAttributes.DeviceInfo = (string)clXdataWork[i++].Value;
                        }
                        return clPointAttributes;
                    // Ids outside the listed line and point cases fall out of the switch to the
                    // null return below.
                    default:
                        break;
                }
            }
            catch
            {
                return null;
            }

            // Any other object id has no attribute class here and yields null.
            return null;


        }

        /// <summary>
        /// Prüfung der XData hinsichtlich Punkt oder Linie, wichtig bei der Versionsumstellung.
        /// Finden sich lt. CAD in DocRead-Situationen Figuren in der OBMENOPal-Datei, die von obmenoContainern nicht als Punkt/Linie registriert werden
        /// wurde zuvor die Punkt- oder Linienprüfung übersprungen.
        /// AB dieser Version erfolgt die Prüfung unabhängig von der Registrierung.
        /// </summary>
        /// <param name="clVdFigure"></param>
        /// <param name="_eXDataID"></param>
        /// <param name="csApplicationName"></param>
        /// <returns></returns>
        internal bool Check_XData(vdFigure clVdFigure, eOBMENO_XDataID _eXDataID, string csApplicationName)
        {
            // Works on the raw XProperties rather than on the decoded data that GetAttributes
            // uses. The application name is expected in entry 1.
            vdXProperties clXPropertiesFigure = clVdFigure.XProperties;

            // Mindestanforderung 2 Properties, Heading + Object-ID
            if (clXPropertiesFigure == null || clXPropertiesFigure.Count < 2)
            {
                return false;
            }
            // OBMENO-Block?
            if (clXPropertiesFigure[1].Name != csApplicationName)
            {
                return false;
            }
            // The cast to the enum unboxes PropValue. Any exception from that cast is not caught
            // here and reaches the caller.
            return ((eOBMENO_XDataID)clXPropertiesFigure[1].PropValue == _eXDataID);
        }


        /// <summary>
        /// Same entry checks as Check_XData, but it accepts any of the three line ids instead of
        /// one given id. Point ids and unknown ids give false.
        /// </summary>
        internal bool Check_XData_Line(vdFigure clVdFigure, string csApplicationName)
        {
            vdXProperties clXPropertiesFigure = clVdFigure.XProperties;

            // Mindestanforderung 2 Properties, Heading + Object-ID
            if (clXPropertiesFigure == null || clXPropertiesFigure.Count < 2)
            {
                return false;
            }
            // OBMENO-Block?
            if (clXPropertiesFigure[1].Name != csApplicationName)
            {
                return false;
            }
            // Point ids are listed separately even though they return the same as default. Only
            // the three line cases return true.
            switch ((eOBMENO_XDataID)clXPropertiesFigure[1].PropValue)
            {
                // alle Linien
                case eOBMENO_XDataID.Line:
                case eOBMENO_XDataID.LineMeasured:
                case eOBMENO_XDataID.LineCalculated:
                    return true;
                // alle Punkte
                case eOBMENO_XDataID.Point:
                case eOBMENO_XDataID.PointMeasured:
                case eOBMENO_XDataID.PointOfLineMeasured:
                case eOBMENO_XDataID.PointCalculated:
                case eOBMENO_XDataID.ReferencePoint:
                case eOBMENO_XDataID.StakeOutPoint:
                    return false;
                default:
                    return false;
            }
        }
        #endregion Interne Hilfsmethoden

        #region Auswahlmethoden als Schnittstelle zu den OBMENO-Anwendungen

        #region Punkt wählen

        /// <summary>
        /// Führt eine Auswahl eines Punktes durch.
        /// Prompt und Punkt-Argumente werden weitergereicht
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="csPrompt"></param>
        /// <param name="clPoint"></param>
        /// <param name="eReturnCode"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public vdHandle Select_Point(
                    vdDocument clVdDocument,
                    string csPrompt,
                    out CL_obmenoPoint clPoint,
                    out StatusCode eReturnCode)
        {
            // Forwards with no given point, so the user picks interactively.
            return Select_Point(clVdDocument,
                    csPrompt,
                    out clPoint,
                    out eReturnCode,
                    null);
        }

        /// <summary>
        /// Führt eine Auswahl eines Punktes durch.
        /// Prompt und Punkt-Argumente werden weitergereicht
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="csPrompt"></param>
        /// <param name="clPoint"></param>
        /// <param name="eReturnCode"></param>
        /// <param name="SelectedPoint">bei NewCommands liegt immer die Klickadresse an (gPoint übergeben), bei Applications muß die Adresse via PickPoint geholt werden.</param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public vdHandle Select_Point(
								vdDocument clVdDocument,
								string csPrompt,
								out CL_obmenoPoint clPoint,
								out StatusCode eReturnCode,
								gPoint SelectedPoint)
        {
            // All outputs start null, so the early return on a failed pick hands back null for
            // both the handle and the point.
            vdHandle clVdHndlFigure = null;
            Point3D clPoint3D = null;
            bool bPointSelected = false;
            clPoint = null;

            // Without a given point, the user picks in the drawing. With one, the item at that
            // point is taken, as NewCommands supply the click position.
            if (SelectedPoint == null)
            {
                eReturnCode = CL_obmenoVDRAW.PickDrawingItem(clVdDocument, ref clVdHndlFigure, out clPoint3D, out bPointSelected);
            }
            else
            {
                eReturnCode = CL_obmenoVDRAW.PickDrawingItemFromPoint(clVdDocument, ref clVdHndlFigure, out clPoint3D, out bPointSelected, SelectedPoint);
            }
            // A cancelled or failed pick returns null and passes the status on without throwing.
            if (eReturnCode != StatusCode.Success)
            {
                return null;
            }
            // The picked handle is mapped to a stored point. Figures that are not registered
            // points are refused.
            clPoint = Points.GetValue(clVdHndlFigure);
            if (clPoint == null)
            {
                // The picked figure is unhighlighted before throwing, so a refused pick leaves no
                // highlight behind.
                CL_aldenorVDRAW.HighLightEntity(clVdDocument, clVdHndlFigure, false);
                clVdHndlFigure = null;
                // Callers of every Select_Point overload must be ready to catch this exception
                // when something other than a point is picked.
                throw new Exception("Gewähltes Objekt nicht zulässig");
            }
            if (clVdHndlFigure != null)
            {
                // Highlight marks the accepted point. Callers that end the selection must clear it
                // themselves.
                CL_aldenorVDRAW.HighLightEntity(clVdDocument, clVdHndlFigure, true);
            }
            return clVdHndlFigure;
        }
        #endregion Punkt wählen

        #region Linie wählen

        public vdHandle Select_Line(
                vdDocument clVdDocument,
                string csPrompt,
                out CL_obmenoLine clLine,
                out Point3D clPickedPoint,
                out StatusCode eReturnCode)
        {
            // Forwards with no given point, so the user picks interactively.
            return Select_Line(
                   clVdDocument,
                   csPrompt,
                   out clLine,
                   out clPickedPoint,
                   out eReturnCode,
                   null);
        }
        /// <summary>
        /// Führt eine Auswahl einer Linie durch.
        /// Prompt und Punkt-Argumente werden weitergereicht
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="csPrompt"></param>
        /// <param name="clLine"></param>
        /// <param name="clPickedPoint"></param>
        /// <param name="eReturnCode"></param>
        /// <param name="SelectedPoint">bei NewCommands liegt immer die Klickadresse an (gPoint übergeben), bei Applications muß die Adresse via PickPoint geholt werden.</param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public vdHandle Select_Line(
                vdDocument clVdDocument,
                string csPrompt,
                out CL_obmenoLine clLine,
                out Point3D clPickedPoint,
                out StatusCode eReturnCode,
                gPoint SelectedPoint)
        {
            vdHandle clVdHndlFigure = null;
            bool bPointSelected = false;
            // Starts null, so a failed pick returns with no line. clPickedPoint is set by the
            // picking call itself.
            clLine = null;

            if (SelectedPoint == null)
            {
                eReturnCode = CL_obmenoVDRAW.PickDrawingItem(clVdDocument, ref clVdHndlFigure, out clPickedPoint, out bPointSelected);
            }
            else
            {
                eReturnCode = CL_obmenoVDRAW.PickDrawingItemFromPoint(clVdDocument, ref clVdHndlFigure, out clPickedPoint, out bPointSelected, SelectedPoint);
            }
            if (eReturnCode != StatusCode.Success)
            {
                return null;
            }
            // The handle must belong to a registered line. The pick position stays in
            // clPickedPoint for callers that need where the line was hit.
            clLine = Lines.GetValue(clVdHndlFigure);
            if (clLine == null)
            {

                // The highlight is cleared before throwing, the same as in Select_Point.
                CL_aldenorVDRAW.HighLightEntity(clVdDocument, clVdHndlFigure, false);
                clVdHndlFigure = null;
                throw new Exception("Gewähltes Objekt nicht zulässig");
            }
            if (clLine != null)
            {
                // Reached only with a non-null line, since the null case threw above.
                CL_aldenorVDRAW.HighLightEntity(clVdDocument, clVdHndlFigure, true);
            }
            return clVdHndlFigure;
        }

        /// <summary>
        /// Linienauswahl ohne Rückgabe des Statuscodes
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="csPrompt"></param>
        /// <param name="clLine"></param>
        /// <param name="clPickedPoint"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public vdHandle Select_Line(
                vdDocument clVdDocument,
                string csPrompt,
                out CL_obmenoLine clLine,
                out Point3D clPickedPoint)
        {
            // Drops the status code. A failed pick therefore shows only as a null handle and a
            // null clLine, while a non-line pick still throws.
            StatusCode eStatusCode;
            return Select_Line(clVdDocument, csPrompt, out clLine, out clPickedPoint, out eStatusCode);
        }



        /// <summary>
        /// Linienauswahl ohne Rückgabe des gewählten Punktes und des Statuscodes
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="csPrompt"></param>
        /// <param name="clLine"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public vdHandle Select_Line(
                vdDocument clVdDocument,
                string csPrompt,
                out CL_obmenoLine clLine)
        {
            // Drops both the pick position and the status code. A failed pick is visible only as a
            // null return.
            Point3D clPickedPoint;
            StatusCode eStatusCode;
            return Select_Line(clVdDocument, csPrompt, out clLine, out clPickedPoint, out eStatusCode);
        }



		#endregion Linie wählen

		#region Punkt oder Linie wählen

		public bool Select_PointOrLine(
				vdDocument clVdDocument,
				string csPrompt,
				out CL_obmenoPoint clPoint,
				out CL_obmenoLine clLine,
				out bool bPointSelected,
				out vdHandle clVdHndlFigure,
				out StatusCode eReturnCode)
        {
            // Forwards with no given point, so the user picks interactively.
            return Select_PointOrLine(clVdDocument,
                    csPrompt,
                    out clPoint,
                    out clLine,
                    out bPointSelected,
                    out clVdHndlFigure,
                    out eReturnCode,
                    null);
        }

        /// <summary>
        /// Punkt oder Linienauswahl
        /// diese Version ist für NewCommands vorgesehen, die den Punkt bereits mitbekommen
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="csPrompt"></param>
        /// <param name="clPoint"></param>
        /// <param name="clLine"></param>
        /// <param name="bPointSelected"></param>
        /// <param name="clVdHndlFigure"></param>
        /// <param name="eReturnCode"></param>
        /// <param name="SelectedPoint"></param>
        /// <returns></returns>
        public bool Select_PointOrLine(
				vdDocument clVdDocument,
				string csPrompt,
				out CL_obmenoPoint clPoint,
				out CL_obmenoLine clLine,
				out bool bPointSelected,
				out vdHandle clVdHndlFigure,
				out StatusCode eReturnCode,
				gPoint SelectedPoint)
        {
            // Receives the pick position, which this method does not pass back to the caller.
            Point3D clPoint3D = null;
            bool bLineSelected = false;

            // Benutzerauswahl
            clPoint = null;
            // Both outputs start null, so at most one of them is set on success.
            clLine = null;
            bPointSelected = false;
            clVdHndlFigure = null;

            if (SelectedPoint == null)
            {
                // The picking call's bool result lands in bLineSelected. bPointSelected is decided
                // later from the lookups instead.
                eReturnCode = CL_obmenoVDRAW.PickDrawingItem(clVdDocument, ref clVdHndlFigure, out clPoint3D, out bLineSelected);
            }
            else
            {
                eReturnCode = CL_obmenoVDRAW.PickDrawingItemFromPoint(clVdDocument, ref clVdHndlFigure, out clPoint3D, out bLineSelected, SelectedPoint);
            }
			if (eReturnCode != StatusCode.Success)
			{
				return false;
			}
            // Points are looked up first. The line container is asked only when the handle is not
            // a point, so a handle registered as both counts as a point.
            clPoint = Points.GetValue(clVdHndlFigure);
            if (clPoint == null)
            {
                clLine = Lines.GetValue(clVdHndlFigure);
                if (clLine != null)
                {
                    // For a line, the handle is replaced by the line's own VdrawHandle from its
                    // attributes. The returned and highlighted handle can therefore differ from
                    // the picked figure.
                    clVdHndlFigure = clLine.Attributes.VdrawHandle;
                }
            }
            // Neither a point nor a line was found. The pick is unhighlighted and false is
            // returned with both outputs null, but the handle is still set.
            if (clPoint == null && clLine == null)
            {
                CL_aldenorVDRAW.HighLightEntity(clVdDocument, clVdHndlFigure, false);
                return false;
            }
            // True only when a stored point was found. A line result leaves it false.
            bPointSelected = (clPoint != null);
            if (clVdHndlFigure != null)
            {
                CL_aldenorVDRAW.HighLightEntity(clVdDocument, clVdHndlFigure, true);
            }
            return true;
        }

        public bool Select_PointOrLine(
                vdDocument clVdDocument,
                string csPrompt,
                out CL_obmenoPoint clPoint,
                out CL_obmenoLine clLine,
                out bool bPointSelected,
                out vdHandle clVdHndlFigure)
        {
            StatusCode eStatusCode;
            // Drops the status code and returns the bool result unchanged.
            return Select_PointOrLine(clVdDocument, csPrompt, out clPoint, out clLine, out bPointSelected, out clVdHndlFigure, out eStatusCode);
        }

        /// <summary>
        /// Punkt oder Linienauswahl, bei unzulässiger Auswahl wird eine Exception geworfen
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="csPrompt"></param>
        /// <param name="clPoint"></param>
        /// <param name="clLine"></param>
        /// <param name="bPointSelected"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public vdHandle Select_PointOrLine(
                vdDocument clVdDocument,
                string csPrompt,
                out CL_obmenoPoint clPoint,
                out CL_obmenoLine clLine,
                out bool bPointSelected)
        {
            // Starts null, so the failure branch works with whatever handle the inner call left.
            StatusCode eStatusCode;
            vdHandle clVdHndlFigure = null;
            // Turns the bool failure of the inner overload into an exception after clearing the
            // highlight. This overload therefore returns a handle only for an accepted point or
            // line.
            if (!Select_PointOrLine(clVdDocument, csPrompt, out clPoint, out clLine, out bPointSelected, out clVdHndlFigure, out eStatusCode))
            {
                CL_aldenorVDRAW.HighLightEntity(clVdDocument, clVdHndlFigure, false);
                clVdHndlFigure = null;
                throw new Exception("Gewähltes Objekt nicht zulässig");
            }
            return clVdHndlFigure;
        }

        #endregion Punkt oder Linie wählen

        #region Auswahl eines Objektes für die AbsteckPkte II

        /// <summary>
        /// Methode liefert die Auswahl eines Punktes oder auch einer Linie im Dokument.
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="csPrompt"></param>
        /// <param name="clFixAndStakeOutPoints"></param>
        /// <param name="clOBMENOPoint"></param>
        /// <param name="clOBMENOLine"></param>
        /// <param name="bIsObmeno"></param>
        /// <param name="bPointSelected"></param>
        /// <param name="clPoint3D"></param>
        /// <param name="clPolyline"></param>
        /// <param name="bPicked"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public vdHandle Select_PointOrLine(
                vdDocument clVdDocument,
                string csPrompt,
                CL_obmenoFixAndStakeOutPoints clFixAndStakeOutPoints,
                out CL_obmenoPoint clOBMENOPoint,
                out CL_obmenoLine clOBMENOLine,
                out bool bIsObmeno,
                out bool bPointSelected,
                out Point3D clPoint3D,
                out PolyLine3D clPolyline,
                out bool bPicked)
        {
            //   1. Wahl Punkt aus Zeichnungselementen
            // oder 2. wenn möglich, wird das entsprechende obmeno-Objekt bestimmt.
            vdHandle clVdHndlFigure = null;
            // All outputs are reset first. bIsObmeno starts true and becomes false only when no
            // stored or temporary point matches.
            clPoint3D = null;
            clOBMENOPoint = null;
            clOBMENOLine = null;
            clPolyline = null;
            bIsObmeno = true;
            bPicked = false;
            // On success, the standard point-or-line result is used as it is. On failure, the same
            // handle is tried against the fix points, then the stake-out points, and last as plain
            // drawing geometry.
            if (!Select_PointOrLine(clVdDocument, "Punkt oder Linie wählen", out clOBMENOPoint, out clOBMENOLine, out bPointSelected, out clVdHndlFigure))
            {
                // Standard-Auswahl ist hier nicht möglich
                // temporäre Auswahlobjekte werden getestet

                // FixPoints enthält die Referenzobjekte: Referenzpunkt und Pkt der umgerechneten Stüzpunkte
                clOBMENOPoint = clFixAndStakeOutPoints.FixPoints.GetValue(clVdHndlFigure);

                // StakeOutPoints ist Aggregation des vdHandles, hier keine Sicherheit, dass das Objekt noch vorhanden und valide ist!
                if (clOBMENOPoint == null)
                {
                    // Stake-out points are tried only when no fix point matched the handle.
                    clOBMENOPoint = clFixAndStakeOutPoints.StakeOutPoints.GetValue(clVdHndlFigure);
                }
                if (clOBMENOPoint == null)
                {
                    // kein obmeno-Point, hier Auswahl in CAD
                    bIsObmeno = false;
                    // For a plain drawing element, bIsObmeno is false and the geometry comes
                    // back in clPoint3D or clPolyline. If it is not usable, the handle is cleared
                    // and nothing is highlighted.
                    bPicked = CL_obmenoVDRAW.CheckPickedItemAsValidPointOrPolyLine(clVdDocument, clVdHndlFigure, out clPoint3D, out clPolyline, bPointSelected);
                    // Geometry that is neither a usable point nor a usable polyline clears the
                    // handle. The method then returns null and nothing is highlighted.
                    if (!bPicked)
                    {
                        clVdHndlFigure = null;
                    }
                    // A usable point geometry forces bPointSelected to true, whatever the picker
                    // reported. For polyline geometry, the earlier value stays.
                    if (clPoint3D != null)
                    {
                        bPointSelected = true;
                    }
                }
                else
                {
                    // A matched fix or stake-out point counts as a point selection. bIsObmeno
                    // stays true even though the point is not in Points.
                    bPointSelected = true;
                }
            }
            if (clVdHndlFigure != null)
            {
                // Highlights on every path that kept a handle, including the standard path, which
                // has already highlighted inside the inner call.
                CL_aldenorVDRAW.HighLightEntity(clVdDocument, clVdHndlFigure, true);
            }
            return clVdHndlFigure;
        }

        #endregion Auswahl eines Objektes für die AbsteckPkte II

        #endregion Auswahlmethoden als Schnittstelle zu den OBMENO-Anwendungen

        #region CSV-Import/Export
        /// <summary>
        /// Kopiervorlage für CSV Export, generischer Export ist vorhaden PointManager.WriteToCsv(csFilePath, eCulture)
        /// </summary>
        /// <param name="csFilePath"></param>
        /// <returns></returns>
        public bool WriteToCsv(string csFilePath)
        {
            // An empty or whitespace path returns false before anything is built or written.
            if (string.IsNullOrWhiteSpace(csFilePath))
            {
                return false;
            }
            List<CL_CSV_PointSymbolOut> clCsvPointSymbolOutList = new List<CL_CSV_PointSymbolOut>();
			// Semicolon separator, no header row, and only attributed columns. The en-US culture
			// writes numbers with a decimal point, e.g. 12.346, whatever the machine culture is.
			CsvFileDescription clCvsFileDesctription = new CsvFileDescription
			{
				SeparatorChar = ';',
				FirstLineHasColumnNames = false,
				EnforceCsvColumnAttribute = true,
				FileCultureInfo = new CultureInfo("en-US")
			};
			CsvContext clCsvContext = new CsvContext();

            // One row per stored point, in the enumeration order of PointEntries. Coordinates are
            // rounded to three decimals by VermesserFormat, so 12.34567 is written as 12.346.
            foreach (KeyValuePair<int, CL_obmenoPoint> entry in Points.PointEntries)
            {
                clCsvPointSymbolOutList.Add(new CL_CSV_PointSymbolOut
                {
                    id = entry.Value.Attributes.PointNo,
                    pX = VermesserFormat(entry.Value.obmenoPoint.X),
                    pY = VermesserFormat(entry.Value.obmenoPoint.Y),
                    pZ = VermesserFormat(entry.Value.obmenoPoint.Z),
                    layer = entry.Value.Attributes.Layername
                }
                    );

            }
            try
            {
                // Any write error is logged and reported as false; the exception is not passed on.
                // Save ignores this result.
                clCsvContext.Write(clCsvPointSymbolOutList, csFilePath, clCvsFileDesctription);
            }
            catch
            {  // Fehler protokollieren und abbrechen:
                Logger.writeToLogFile("PAL to CSV Konvertierung fehlgeschlagen");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Kopiervorlage für CSV Export, generischer Export ist vorhaden PointManager.WriteToCsv(csFilePath, eCulture)
        /// </summary>
        /// <param name="csFilePath"></param>
        /// <returns></returns>
        public bool WriteToCsvWithAllItems(string csFilePath)
        {
            // Same path check as WriteToCsv.
            if (string.IsNullOrWhiteSpace(csFilePath))
            {
                return false;
            }
            // Uses the wider row type so the symbol and scale columns are written too. The scale
            // is written as stored, without the three-decimal rounding used for the coordinates.
            List<CL_CSV_PointSymbolOutComplett> clCsvPointSymbolCollectionList = new List<CL_CSV_PointSymbolOutComplett>();
			CsvFileDescription clCvsFileDesctription = new CsvFileDescription
			{
				SeparatorChar = ';',
				FirstLineHasColumnNames = false,
				EnforceCsvColumnAttribute = true,
				FileCultureInfo = new CultureInfo("en-US")
			};
			CsvContext clCsvContext = new CsvContext();
            foreach (KeyValuePair<int, CL_obmenoPoint> entry in Points.PointEntries)
            {
                // Same as WriteToCsv, plus the symbol and scale columns that ReadCsv_Points reads back.
                clCsvPointSymbolCollectionList.Add(new CL_CSV_PointSymbolOutComplett
                {
                    id = entry.Value.Attributes.PointNo,
                    pX = VermesserFormat(entry.Value.obmenoPoint.X),
                    pY = VermesserFormat(entry.Value.obmenoPoint.Y),
                    pZ = VermesserFormat(entry.Value.obmenoPoint.Z),
                    layer = entry.Value.Attributes.Layername,
                    symbol_type = entry.Value.Attributes.Symbol,
                    scale = entry.Value.Attributes.Scale,
                }
                    );

            }
            try
            {
                // Same error handling as WriteToCsv: the failure is logged and false is returned.
                clCsvContext.Write(clCsvPointSymbolCollectionList, csFilePath, clCvsFileDesctription);
            }
            catch
            {  // Fehler protokollieren und abbrechen:
                Logger.writeToLogFile("PAL to CSV Konvertierung fehlgeschlagen");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Candidate separators for the CSV readers. Each reader splits the first data line with
        /// every entry and keeps the last one, in key enumeration order, that gives at least four
        /// fields. For example, "7 100.1 200.2 3.3" gives four fields only with the space, so
        /// Leerzeichen is chosen.
        /// </summary>
        private static Dictionary<eSeparatorChar, char> separatorDict = new Dictionary<eSeparatorChar, char>()
        {
            {eSeparatorChar.Komma, ','},
            {eSeparatorChar.Leerzeichen, ' '},
            {eSeparatorChar.Semikolon, ';'},    // normaler Trenner
            {eSeparatorChar.Tabulator, '\t'}
        };
        /// <summary>
        /// True when a coordinate field (2nd to 4th) of the line holds a comma, which must then be a
        /// decimal comma; commas in the later text fields do not count.
        /// </summary>
        internal static bool CoordinateHasComma(string csLine, char cSeparator)
        {
            // Empty fields are dropped before counting, so repeated separators do not shift the
            // columns. For example, "1;2,5;3,5;4,5" split by ';' yields 1, 2,5, 3,5, 4,5.
            // Skip(1).Take(3) then tests the three coordinates, and "2,5" makes it true.
            return csLine.Split(new char[] { cSeparator }, StringSplitOptions.RemoveEmptyEntries).Skip(1).Take(3).Any(f => f.Contains(','));
        }
        /// <summary>
        /// CSV-Datei einlesen, wenn nötig neu anlegen.
        /// Grundlage für die Punktdarstellung ist die gewählte Standardpunktdarstellung symbol_type,layer und scale werden im CSV verwendet
        /// Punktinformationen: id,Code,X,Y,Z werden eingelesen, in der angegebenen Reihenfolge!
        /// CSV-Dateien, die vom System können bereits korrektes Zahlenformat,
        /// wenn die Daten anders aufgebaut sind -> Zahlenformatkorrektur: "de-DE"-Format wird bereitgestellt.
        /// </summary>
        /// <param name="csFilePath"></param>
        /// <returns></returns>
        /// 
        public bool ReadCsv_Points(string csFilePath, eDateMode eActDateMode)
        {
            // Default symbol shared by every row that brings no own layer. Its scale is 0.5 and
            // its layer name is "OBMENO_ImportFromCSV".
            CL_obmenoPointSymbol clWorkPointSymbol = new CL_obmenoPointSymbol(
                                                "ImportFromCSV",
                                                "SystemDrawings\\PS_Default.vdcl",
                                                0.5,"OBMENO_ImportFromCSV", null);
            // Numbers are read with a decimal point unless the first-line check below switches to
            // "DE-de".
            CultureInfo clCulture = new CultureInfo("en-US");

            // Defaults used when no separator gives four fields: space as the separator and the
            // short layout.
            eSeparatorChar eActSeparatorChar = eSeparatorChar.Leerzeichen;
            ePointDescription eActPkt = ePointDescription.koo_short;
            CsvContext clCsvContext = new CsvContext();
            // In New mode, the points are cleared before any file check. A file that then fails to
            // load still leaves Points empty. Lines are not touched here.
            if (eActDateMode == eDateMode.New)
            {
                Points.PointEntries.Clear();
            }

            // Files shorter than four bytes are rejected. FileInfo.Length throws for a file that
            // does not exist, and nothing here catches that.
            if(new FileInfo(csFilePath).Length < 4)
            {
                return false;
            }
            // https://github.com/jpccosta/LINQtoCSV kleine handliche, brauchbare Bibliothek.
            // mit dieser Bibliothek ist das (Format-)Problem "EINE-Datei-mit-Leerzeichen" für CAD-Datenexport und "andere-CAD-Daten" zu lesen, 
            // einfach lösbar: Beim Import wird in der Vorvarbeitung das Trennzeichen des CSV-Formates festgelegt:
            // "having whitespace as a column delimiter == FALSCH": Leerzeichen als Trennzeichen geht nicht!
            using (StreamReader streamReader = new StreamReader(csFilePath))
            {
                // Skips leading empty lines. A line of spaces counts as non-empty. A file with
                // only empty lines returns false once EndOfStream is reached.
                string csFirstLine = streamReader.ReadLine();
                while (String.IsNullOrEmpty(csFirstLine))
                {
                    if (streamReader.EndOfStream)
                    {
                        return false;
                    }
                    csFirstLine = streamReader.ReadLine();
                }
                streamReader.Close();
                foreach (eSeparatorChar eSC in separatorDict.Keys)
                {
                    string[] csSeparatedSplit = csFirstLine.Split(new char[] { separatorDict[eSC] }, StringSplitOptions.RemoveEmptyEntries);
                    // The field count picks the layout: 4 gives koo_short, 5 gives koo_long, 7
                    // gives PaL. For example, "12;100.5;200.5;3.2;Wall" has five fields, which
                    // gives koo_long. Counts of 6 or 8 and more change the separator but keep the
                    // earlier layout.
                    if (csSeparatedSplit.Length >= 4)  // kürzeste Zeile: Nr;X;Y;Z
                    {
                        if (eActSeparatorChar != eSC)
                        {
                            eActSeparatorChar = eSC;
                        }
                        if (csSeparatedSplit.Length == 4)  // format.ID[Sep]"CODE"[Sep]X[Sep]Y[Sep]Z[Sep]a[Sep]b
                        {
                            eActPkt = ePointDescription.koo_short;
                        }
                        if (csSeparatedSplit.Length == 5)  // format.ID[Sep]"CODE"[Sep]X[Sep]Y[Sep]Z[Sep]a[Sep]b
                        {
                            eActPkt = ePointDescription.koo_long;
                        }
                        if (csSeparatedSplit.Length == 7)  // format.ID[Sep]"CODE"[Sep]X[Sep]Y[Sep]Z[Sep]a[Sep]b
                        {
                            eActPkt = ePointDescription.PaL;
                        }
                    }
                }
                // The German culture is chosen when the separator is not a comma and a coordinate
                // field (2nd to 4th) holds a comma, which must then be a decimal comma, in every
                // layout; commas in the later text fields do not count. Example: "1;2,5;3,5;4,5"
                // or "1;2,5;3,5;4,5;Layer" uses "DE-de" and reads "2,5" as 2.5.
                if (eActSeparatorChar != eSeparatorChar.Komma && 
                    CoordinateHasComma(csFirstLine, separatorDict[eActSeparatorChar]))
                {
                    clCulture = new CultureInfo("DE-de");
                }
            }
			// The separator and culture found above drive the whole read. IgnoreUnknownColumns
			// lets rows carry extra columns, and EnforceCsvColumnAttribute maps only attributed
			// properties.
			CsvFileDescription clCsvFileDescription = new CsvFileDescription
			{
				SeparatorChar = separatorDict[eActSeparatorChar],
				FirstLineHasColumnNames = false,
				EnforceCsvColumnAttribute = true,
				FileCultureInfo = clCulture,
				IgnoreUnknownColumns = true
			};
			switch (eActPkt)
            {
                case ePointDescription.koo_short:
                    IEnumerable<CL_CSV_PointKooShort> descriptionsShort = null;
                    try 
                    {
                        // LINQtoCSV reads the file while the result is enumerated, so many format
                        // errors appear only at Count() or in the foreach. This is why the check
                        // below has its own try.
                        descriptionsShort = clCsvContext.Read<CL_CSV_PointKooShort>(csFilePath, clCsvFileDescription);                   
                    }
                    catch (Exception ex) 
                    {
                        string csMessage = "\r\nDatei  " + csFilePath
                                    + "\r\nhat falsches Format!"
                                    + "\r\nBitte Spaltenlayout überprüfen."
                                    + ex.Message;
						ObmenoMessageBox clObmenoMessageBox = new ObmenoMessageBox(MsgTitle.OBMENO_Error_201,
								ButLayout.O, csMessage, new Point(0, 0), new Size(720, 560));
						clObmenoMessageBox.ShowDialog();
						return false;
                    }
                    try 
                    {
                        // Count() reads the whole file once. An empty result counts as a wrong
                        // format and returns false without adding anything.
                        if (descriptionsShort == null || descriptionsShort.Count() == 0)
                        {
                            string csMessage = "\r\nDatei  " + csFilePath
                                        + "\r\nhat falsches Format!"
                                        + "\r\nBitte Spaltenlayout überprüfen.";
							ObmenoMessageBox clObmenoMessageBox = new ObmenoMessageBox(MsgTitle.OBMENO_Error_201,
											ButLayout.O, csMessage, new Point(0, 0), new Size(720, 560));
							clObmenoMessageBox.ShowDialog();

							return false;
                        }
                    }
                    catch (Exception ex) 
					{ 
						string csMessage = "\r\nDatei  " + csFilePath
									+ "\r\nhat falsches Format!"
									+ "\r\nBitte Spaltenlayout überprüfen."
									+ ex.Message;
						ObmenoMessageBox clObmenoMessageBox = new ObmenoMessageBox(MsgTitle.OBMENO_Error_201,
								ButLayout.O, csMessage, new Point(0, 0), new Size(720, 560));
						clObmenoMessageBox.ShowDialog();
						return false; 
					}
                    // Enumerates the rows again, which reads the file a second time. Every row
                    // becomes a point with the shared default symbol and its code, and is marked
                    // "ImportFromCSV".
                    foreach (CL_CSV_PointKooShort item in descriptionsShort)
                    {
                        Point3D clObmenoPoint = new Point3D(item.pX, item.pY, item.pZ);
                        CL_obmenoPoint clObmenoPointActivaited = new CL_obmenoPoint(
                                                                clObmenoPoint,
                                                                clWorkPointSymbol,
                                                                item.code);
                        clObmenoPointActivaited.Attributes.DeviceInfo = "ImportFromCSV";
                        // Goes through the container's own Add, not through this class's Add, so
                        // no Save happens during the import.
                        Points.Add(clObmenoPointActivaited);
                    }
                    descriptionsShort = null;
                    break;
                case ePointDescription.koo_long:
                    IEnumerable<CL_CSV_PointKooLong> descriptionsLong = null;
                    try
                    {
                        descriptionsLong = clCsvContext.Read<CL_CSV_PointKooLong>(csFilePath, clCsvFileDescription);
                    }
                    catch (Exception ex)
					{
						string csMessage = "\r\nDatei  " + csFilePath
									+ "\r\nhat falsches Format!"
									+ "\r\nBitte Spaltenlayout überprüfen."
									+ ex.Message;
						ObmenoMessageBox clObmenoMessageBox = new ObmenoMessageBox(MsgTitle.OBMENO_Error_201,
								ButLayout.O, csMessage, new Point(0, 0), new Size(720, 560));
						clObmenoMessageBox.ShowDialog(); 
						return false; 
					}
                    try 
                    {
                        if (descriptionsLong == null || descriptionsLong.Count() == 0)
                        {
                            string csMessage = "\r\nDatei  " + csFilePath
                                        + "\r\nhat falsches Format!"
                                        + "\r\nBitte Spaltenlayout überprüfen.";
							ObmenoMessageBox clObmenoMessageBox = new ObmenoMessageBox(MsgTitle.OBMENO_Error_201,
							ButLayout.O, csMessage, new Point(0, 0), new Size(720, 560));
							clObmenoMessageBox.ShowDialog();
							return false;
                        }
                    }
                    catch (Exception ex) 
                    { 
                        string csMessage = "\r\nDatei  " + csFilePath
                                    + "\r\nhat falsches Format!"
                                    + "\r\nBitte Spaltenlayout überprüfen."
                                    + ex.Message;
						ObmenoMessageBox clObmenoMessageBox = new ObmenoMessageBox(MsgTitle.OBMENO_Error_201,
											ButLayout.O, csMessage, new Point(0, 0), new Size(720, 560));
						clObmenoMessageBox.ShowDialog();
						return false; 
					}

                    foreach (CL_CSV_PointKooLong item in descriptionsLong)
                    {
                        Point3D clObmenoPoint = new Point3D(item.pX, item.pY, item.pZ);
                        CL_obmenoPoint clObmenoPointActivaited;
                        // Rows without a layer share the default symbol. Rows with a layer get a
                        // new symbol that differs from the default only in layer name.
                        if (item.layer == null)
                        {
                            clObmenoPointActivaited = new CL_obmenoPoint(
                                                                    clObmenoPoint,
                                                                    clWorkPointSymbol,
                                                                    item.code);
                        }
                        else
                        {
                            CL_obmenoPointSymbol clWorkPointSymbolLayer = new CL_obmenoPointSymbol(
                                                "ImportFromCSV",
                                                "SystemDrawings\\PS_Default.vdcl",
                                                0.5, item.layer, null);
                            clObmenoPointActivaited = new CL_obmenoPoint(
                                                                    clObmenoPoint,
                                                                    clWorkPointSymbolLayer,
                                                                    item.code);
                        }
                        clObmenoPointActivaited.Attributes.DeviceInfo = "ImportFromCSV";
                        Points.Add(clObmenoPointActivaited);
                    }
                    descriptionsLong = null;
                    break;
                case ePointDescription.PaL:
                    IEnumerable<CL_CSV_PointKooAll> descriptions = null;
                    try 
                    {
                        descriptions = clCsvContext.Read<CL_CSV_PointKooAll>(csFilePath, clCsvFileDescription);
                    }
                    catch (Exception ex) 
                    { 
                        string csMessage = "\r\nDatei  " + csFilePath
                                    + "\r\nhat falsches Format!"
                                    + "\r\nBitte Spaltenlayout überprüfen."
                                    + ex.Message;
						ObmenoMessageBox clObmenoMessageBox = new ObmenoMessageBox(MsgTitle.OBMENO_Error_201,
								ButLayout.O, csMessage, new Point(0, 0), new Size(720, 560));
						clObmenoMessageBox.ShowDialog();
						return false; 
					}

                    try 
                    {
                        if (descriptions == null || descriptions.Count() == 0)
                        {
                            string csMessage = "\r\nDatei  " + csFilePath
                                        + "\r\nhat falsches Format!"
                                        + "\r\nBitte Spaltenlayout überprüfen.";
							ObmenoMessageBox clObmenoMessageBox = new ObmenoMessageBox(MsgTitle.OBMENO_Error_201,
									ButLayout.O, csMessage, new Point(0, 0), new Size(720, 560));
							clObmenoMessageBox.ShowDialog();
							return false;
                        }
                    }
                    catch (Exception ex) 
                    { 
                        string csMessage = "\r\nDatei  " + csFilePath                                +
                                    "\r\nhat falsches Format!"
                                    + "\r\nBitte Spaltenlayout überprüfen."
                                    + ex.Message;
						ObmenoMessageBox clObmenoMessageBox = new ObmenoMessageBox(MsgTitle.OBMENO_Error_201,
									ButLayout.O, csMessage, new Point(0, 0), new Size(720, 560));
						clObmenoMessageBox.ShowDialog();
						return false; 
					}

                    foreach (CL_CSV_PointKooAll item in descriptions)
                    {
                        Point3D clObmenoPoint = new Point3D(item.pX, item.pY, item.pZ);
                        CL_obmenoPoint clObmenoPointActivaited;
                        // The PaL layout builds a fresh symbol for each row, so per-row layer,
                        // symbol path and scale never leak into other rows.
                        CL_obmenoPointSymbol clWorkingPointSymbol = new CL_obmenoPointSymbol(
                                                                "ImportFromCSV",
                                                                "SystemDrawings\\PS_Default.vdcl",
                                                                0.5,"OBMENO_ImportFromCSV", null);
                        if (item.layer != null)
                        {
                            clWorkingPointSymbol.Layername = item.layer;
                        }
                        if (item.symbol_type != null)
                        {
                            clWorkingPointSymbol.PathRelative_Symbol = item.symbol_type;
                        }
                        // The scale is parsed with the invariant culture whatever the file culture
                        // is. A value that cannot be parsed, e.g. "abc", is ignored and 0.5 stays.
                        if (item.scale_width != null)
                        {             
                            try
                            {
                                // immer das Format "en-US" und Trennzeichen "."
                                double dValue = double.Parse(item.scale_width.Trim(), CultureInfo.InvariantCulture);
                                clWorkingPointSymbol.Scale = dValue;
                            }
                            catch { }
                        }

                        clObmenoPointActivaited = new CL_obmenoPoint(
                                                                clObmenoPoint,
                                                                clWorkingPointSymbol,
                                                                item.code);
                        clObmenoPointActivaited.Attributes.DeviceInfo = "ImportFromCSV";
                        Points.Add(clObmenoPointActivaited);
                    }
                    descriptions = null;
                    break;
            }
            // True means at least one row was read and added. Every failure path above has already
            // shown a message and returned false.
            return true;
        }

        /// <summary>
        /// CSV-Datei einlesen, wenn nötig neu anlegen.
        /// Grundlage für die Darstellung ist die gewählte Standard.
        /// Linieninformationen: id aller Punkte, die zur Linie gehören, aller Linien,
        /// wenn nicht Linientyp KONST angegeben ist.
        /// CSV-Dateien, die vom System kommen, können bereits korrektes Zahlenformat
        /// in CSV-Dateien, die vom CAD kommen, wird das "DE-de"-Format bereitgestellt.
        /// </summary>
        /// <param name="csFilePath"></param>
        /// <returns></returns>
        public bool ReadCsv_Line(string csFilePath, eDateMode eActDateMode)
        {
            // Symbol for the vertices of imported lines whose rows bring no layer.
            CL_obmenoPointSymbol clWorkPointSymbol = new CL_obmenoPointSymbol(
                                                "ImportFromCSV",
                                                "SystemDrawings\\PS_Default.vdcl",
                                                0.5,"OBMENO_ImportFromCSV", null);
            CL_obmenoPoint clObmenoPointActivaited;
            // Default line symbol: width 0.05, SOLID, layer "OBMENO_ImportFromCSV" and colour
            // "#000000". The PaL branch uses its own copy with the same values.
            CL_obmenoLineSymbol clObmenoLineSymbol = new CL_obmenoLineSymbol("ImportFromCSV", 0.05, "SOLID", "OBMENO_ImportFromCSV", "#000000", null);
            CultureInfo clCulture = new CultureInfo("en-US");
            eSeparatorChar eActSeparatorChar = eSeparatorChar.Leerzeichen;
            ePointDescription eActPkt = ePointDescription.koo_short;
            CsvContext clCsvContext = new CsvContext();
            // Only the points are cleared in New mode. Imported lines are stored with
            // Lines.SetValue at key 0 below, not after clearing Lines.
            if (eActDateMode == eDateMode.New)
            {
                //Löschen der Daten
                this.Points.PointEntries.Clear();
            }
            // geht nicht weiter bei zu kleinen Datenstrukturen!
            if (new FileInfo(csFilePath).Length < 4)
            {
                return false;
            }
            // https://github.com/jpccosta/LINQtoCSV kleine handliche, brauchbare Bibliothek.
            // mit dieser Bibliothek ist das (Format-)Problem "EINE-Datei-mit-Leerzeichen" für CAD-Datenexport und "andere-CAD-Daten" zu lesen, 
            // einfach lösbar: Beim Import wird in der Vorvarbeitung das Trennzeichen des CSV-Formates festgelegt:
            // "having whitespace as a column delimiter == FALSCH"
            using (StreamReader streamReader = new StreamReader(csFilePath))
            {
                string csFirstLine = streamReader.ReadLine();
                while (String.IsNullOrEmpty(csFirstLine))
                {
                    if (streamReader.EndOfStream)
                    {
                        return false;
                    }
                    csFirstLine = streamReader.ReadLine();
                }
                streamReader.Close();
                foreach (eSeparatorChar eSC in separatorDict.Keys)
                {
                    string[] csSeparatedSplit = csFirstLine.Split(new char[] { separatorDict[eSC] }, StringSplitOptions.RemoveEmptyEntries);
                    if (csSeparatedSplit.Length >= 4)  // kürzeste Zeile: Nr;X;Y;Z
                    {
                        if (eActSeparatorChar != eSC)
                        {
                            eActSeparatorChar = eSC;
                        }
                        if (csSeparatedSplit.Length == 4)  // format.ID[Sep]"CODE"[Sep]X[Sep]Y[Sep]Z[Sep]a[Sep]b
                        {
                            eActPkt = ePointDescription.koo_short;
                        }
                        if (csSeparatedSplit.Length == 5)  // format.ID[Sep]"CODE"[Sep]X[Sep]Y[Sep]Z[Sep]a[Sep]b
                        {
                            eActPkt = ePointDescription.koo_long;
                        }
                        // For lines, the full layout has ten fields, where ReadCsv_Points expects
                        // seven.
                        if (csSeparatedSplit.Length == 10)  // format.OBMENO.PaL_ID[Sep]Horiz[Sep]Vert[Sep]Höhe[Sep]Code[Sep]Typ[Sep]Dicke[Sep]FarbeLinie[Sep]pictureReference[Sep]Text
                        {
                            eActPkt = ePointDescription.PaL;
                        }
                    }
                }
                // bei korrekter Trennung "Komma" Datenhandling mit "DE-de" möglich, bisher nicht realisiert
                // letzte Prüfung!
                if (eActSeparatorChar != eSeparatorChar.Komma && 
                    CoordinateHasComma(csFirstLine, separatorDict[eActSeparatorChar]))
                {
                    clCulture = new CultureInfo("DE-de");
                }
            }
			CsvFileDescription clCsvFileDescription = new CsvFileDescription
			{
				SeparatorChar = separatorDict[eActSeparatorChar],
				FirstLineHasColumnNames = false,
				EnforceCsvColumnAttribute = true,
				FileCultureInfo = clCulture,
				IgnoreUnknownColumns = true
			};
			switch (eActPkt)
            {
                case ePointDescription.koo_short:
                    IEnumerable<CL_CSV_PointKooShort> descriptionsShort = null;
                    try
                    {
                        descriptionsShort = clCsvContext.Read<CL_CSV_PointKooShort>(csFilePath, clCsvFileDescription);
                    }
                    catch (Exception ex)
					{
						string csMessage = "\r\nDatei  " + csFilePath
									+ "\r\nhat falsches Format!"
									+ "\r\nBitte Spaltenlayout überprüfen."
									+ ex.Message;
						ObmenoMessageBox clObmenoMessageBox = new ObmenoMessageBox(MsgTitle.OBMENO_Error_201,
								ButLayout.O, csMessage, new Point(0, 0), new Size(720, 560));
						clObmenoMessageBox.ShowDialog();
						return false; 
					}
                    try 
                    {
                        if (descriptionsShort == null || descriptionsShort.Count() == 0)
                        {
                            string csMessage = "\r\nDatei  " + csFilePath
                                        + "\r\nhat falsches Format!"
                                        + "\r\nBitte Spaltenlayout überprüfen.";
							ObmenoMessageBox clObmenoMessageBox = new ObmenoMessageBox(MsgTitle.OBMENO_Error_201,
									ButLayout.O, csMessage, new Point(0, 0), new Size(720, 560));
							clObmenoMessageBox.ShowDialog();
							return false;
                        }
                    }
                    catch (Exception ex)
					{
						string csMessage = "\r\nDatei  " + csFilePath
									+ "\r\nhat falsches Format!"
									+ "\r\nBitte Spaltenlayout überprüfen."
									+ ex.Message;
						ObmenoMessageBox clObmenoMessageBox = new ObmenoMessageBox(MsgTitle.OBMENO_Error_201,
								ButLayout.O, csMessage, new Point(0, 0), new Size(720, 560));
						clObmenoMessageBox.ShowDialog();
						return false; 
					}
                    // wird benötigt
                    CL_obmenoLineManager clLineManagerShort = new CL_obmenoLineManager(new CL_obmenoPointManager());
                    // Every row of the file becomes a vertex of this one line.
                    CL_obmenoLine clObmenoLineShort = clLineManagerShort.GetNew_obmenoLine(clObmenoLineSymbol);
                    int nPtnShort = 0;
                    foreach (CL_CSV_PointKooShort item in descriptionsShort)
                    {
                        Point3D clObmenoPoint = new Point3D(item.pX, item.pY, item.pZ);
                        clObmenoPointActivaited = new CL_obmenoPoint(
                                                                clObmenoPoint,
                                                                clWorkPointSymbol,
                                                                item.code);
                        clObmenoPointActivaited.Attributes.DeviceInfo = "ImportFromCSV";
                        // Vertices get indices 0, 1, 2, … in file order. For example, a file of
                        // three rows gives vertices 0 to 2.
                        clObmenoLineShort.AddPoint(clObmenoPointActivaited, nPtnShort++);
                    }
                    //Linie in CL_obmenoLineContainer aufnehmen ohne auf korrekte Füllung zu prüfen.
                    Lines.SetValue(0, clObmenoLineShort);
                    descriptionsShort = null;
                    break;
                case ePointDescription.koo_long:
                    IEnumerable<CL_CSV_PointKooLong> descriptionsLong = null;
                    // Sicherheitsanfrage wichtig, wenn falsche Formatierung!
                    try
                    {
                        descriptionsLong = clCsvContext.Read<CL_CSV_PointKooLong>(csFilePath, clCsvFileDescription);
                    }
                    catch (Exception ex)
					{
						string csMessage = "\r\nDatei  " + csFilePath
									+ "\r\nhat falsches Format!"
									+ "\r\nBitte Spaltenlayout überprüfen."
									+ ex.Message;
						ObmenoMessageBox clObmenoMessageBox = new ObmenoMessageBox(MsgTitle.OBMENO_Error_201,
									ButLayout.O, csMessage, new Point(0, 0), new Size(720, 560));
						clObmenoMessageBox.ShowDialog();
						return false; 
					}
                    try
                    {
                        if (descriptionsLong == null || descriptionsLong.Count() == 0)
                        {
                            string csMessage = "\r\nDatei  " + csFilePath
                                        + "\r\nhat falsches Format!"
                                        + "\r\nBitte Spaltenlayout überprüfen.";
							ObmenoMessageBox clObmenoMessageBox = new ObmenoMessageBox(MsgTitle.OBMENO_Error_201,
										ButLayout.O, csMessage, new Point(0, 0), new Size(720, 560));
							clObmenoMessageBox.ShowDialog();
							return false;
                        }
                    }
                    catch (Exception ex) 
                    { 
                        string csMessage = "\r\nDatei  " + csFilePath
                                    + "\r\nhat falsches Format!"
                                    + "\r\nBitte Spaltenlayout überprüfen."
                                    + ex.Message;
						ObmenoMessageBox clObmenoMessageBox = new ObmenoMessageBox(MsgTitle.OBMENO_Error_201,
									ButLayout.O, csMessage, new Point(0, 0), new Size(720, 560));
						clObmenoMessageBox.ShowDialog();
						return false; 
					}
                    // Created on the first row, using that row's layer if it has one. Later rows'
                    // layers affect only their own vertex symbols, not the line.
                    CL_obmenoLine clObmenoLineLong = null;
                    int nPtnLong = 0;

                    foreach (CL_CSV_PointKooLong item in descriptionsLong)
                    {
                        Point3D clObmenoPoint3DLong = new Point3D(item.pX, item.pY, item.pZ);
                        CL_obmenoPoint clObmenoPointActivaitedLong;
                        if (item.layer == null)
                        {
                            clObmenoPointActivaitedLong = new CL_obmenoPoint(
                                                                    clObmenoPoint3DLong,
                                                                    clWorkPointSymbol,
                                                                    item.code);
                        }
                        else
                        {
                            CL_obmenoPointSymbol clWorkPointSymbolLayer = new CL_obmenoPointSymbol(
                                                "ImportFromCSV",
                                                "SystemDrawings\\PS_Default.vdcl",
                                                0.5, item.layer, null);
                            clObmenoPointActivaitedLong = new CL_obmenoPoint(
                                                                    clObmenoPoint3DLong,
                                                                    clWorkPointSymbolLayer,
                                                                    item.code);
                        }
                        clObmenoPointActivaitedLong.Attributes.DeviceInfo = "ImportFromCSV";
                        // The first row decides the line symbol. Only its layer is taken over into
                        // the symbol.
                        if (nPtnLong == 0)
                        {
                            if (item.layer == null)
                            {
                                CL_obmenoLineManager clLineManagerLong = new CL_obmenoLineManager(new CL_obmenoPointManager());
                                clObmenoLineLong = clLineManagerLong.GetNew_obmenoLine(clObmenoLineSymbol);
                            }
                            else
                            {
                                CL_obmenoLineSymbol clObmenoLineSymbolLayer = new CL_obmenoLineSymbol("ImportFromCSV", 0.05, "SOLID", item.layer, "#000000", null);
                                CL_obmenoLineManager clLineManagerLong = new CL_obmenoLineManager(new CL_obmenoPointManager());
                                clObmenoLineLong = clLineManagerLong.GetNew_obmenoLine(clObmenoLineSymbolLayer);
                            }
                        }
                        // Vertices are numbered in file order, the same as in the short layout.
                        clObmenoLineLong.AddPoint(clObmenoPointActivaitedLong, nPtnLong++);
                    }
                    // Stored under key 0, like the other layouts of this reader.
                    Lines.SetValue(0, clObmenoLineLong);
                    descriptionsLong = null;
                    break;
                case ePointDescription.PaL:
                    IEnumerable<CL_CSV_PointKooAll> descriptions = null;
                    try
                    {
                        descriptions = clCsvContext.Read<CL_CSV_PointKooAll>(csFilePath, clCsvFileDescription);
                    }
                    catch (Exception ex)
					{
						string csMessage = "\r\nDatei  " + csFilePath
									+ "\r\nhat falsches Format!"
									+ "\r\nBitte Spaltenlayout überprüfen."
									+ ex.Message;
						ObmenoMessageBox clObmenoMessageBox = new ObmenoMessageBox(MsgTitle.OBMENO_Error_201,
								ButLayout.O, csMessage, new Point(0, 0), new Size(720, 560));
						clObmenoMessageBox.ShowDialog();
						return false;
					}
                    try 
                    {
                        if (descriptions == null || descriptions.Count() == 0)
                        {
                            string csMessage = "\r\nDatei  " + csFilePath
                                        + "\r\nhat falsches Format!"
                                        + "\r\nBitte Spaltenlayout überprüfen.";
							ObmenoMessageBox clObmenoMessageBox = new ObmenoMessageBox(MsgTitle.OBMENO_Error_201,
									ButLayout.O, csMessage, new Point(0, 0), new Size(720, 560));
							clObmenoMessageBox.ShowDialog();
							return false;
                        }
                    }
                    catch (Exception ex) 
                    { 
                        string csMessage = "\r\nDatei  " + csFilePath
                                    + "\r\nhat falsches Format!"
                                    + "\r\nBitte Spaltenlayout überprüfen."
                                    + ex.Message;
						ObmenoMessageBox clObmenoMessageBox = new ObmenoMessageBox(MsgTitle.OBMENO_Error_201,
									ButLayout.O, csMessage, new Point(0, 0), new Size(720, 560));
						clObmenoMessageBox.ShowDialog();
						return false; 
					}
                    // The line symbol starts with the defaults. Only the first row's fields
                    // override them, in the block below.
                    CL_obmenoLine clObmenoLinePal = null;
                    CL_obmenoLineSymbol clObmenoLineSymbolPal = new CL_obmenoLineSymbol("ImportFromCSV", 0.05, "SOLID", "OBMENO_ImportFromCSV", "#000000", null); 
                    int nPtnPal = 0;
                    foreach (CL_CSV_PointKooAll item in descriptions)
                    {
                        Point3D clObmenoPoint3DPal = new Point3D(item.pX, item.pY, item.pZ);
                        CL_obmenoPoint clObmenoPointActivaitedPal;
                        if (item.layer == null)
                        {
                            clObmenoPointActivaitedPal = new CL_obmenoPoint(
                                                                    clObmenoPoint3DPal,
                                                                    clWorkPointSymbol,
                                                                    item.code);
                        }
                        else
                        {
                            CL_obmenoPointSymbol clWorkPointSymbolLayer = new CL_obmenoPointSymbol(
                                                "ImportFromCSV",
                                                "SystemDrawings\\PS_Default.vdcl",
                                                0.5, item.layer, null);
                            clObmenoPointActivaitedPal = new CL_obmenoPoint(
                                                                    clObmenoPoint3DPal,
                                                                    clWorkPointSymbolLayer,
                                                                    item.code);
                        }
                        clObmenoPointActivaitedPal.Attributes.DeviceInfo = "ImportFromCSV";
                        // The first row sets the layer, the linetype from symbol_type, the width
                        // from scale_width and the colour. Values in later rows are ignored for
                        // the line.
                        if (nPtnPal == 0)
                        {
                            if (item.layer != null)
                            {
                                clObmenoLineSymbolPal.Layername = item.layer;
                            }
                            if (item.symbol_type != null)
                            {
                                clObmenoLineSymbolPal.Linetype = item.symbol_type;
                            }
                            // The width is parsed with the invariant culture. A value that fails
                            // to parse keeps the default 0.05.
                            if (item.scale_width != null)
                            {
                                try
                                {
                                    // immer das Format "en-US" und Trennzeichen "."
                                    double dValue = double.Parse(item.scale_width.Trim(), CultureInfo.InvariantCulture);
                                    clObmenoLineSymbolPal.Width = dValue;
                                }
                                catch { }
                            }
                            if (item.linecolor != null)
                            {
                                try
                                {
                                    // items used: "#ff00ff","Red"
                                    CL_aldenorColor clColor;
                                    // Values containing "#" go through ColorTranslator.FromHtml
                                    // and others through Color.FromName. A failure keeps the
                                    // default colour.
                                    if (item.linecolor.Contains("#"))
                                    {
                                        clColor = new CL_aldenorColor(ColorTranslator.FromHtml(item.linecolor.Trim()));
                                    }
                                    else
                                    {
                                        clColor = new CL_aldenorColor(Color.FromName(item.linecolor.Trim()));
                                    }
                                    clObmenoLineSymbolPal.aldenorColor = clColor;
                                }
                                catch { }
                            }
                            CL_obmenoLineManager clLineManagerPal = new CL_obmenoLineManager(new CL_obmenoPointManager());
                            clObmenoLinePal = clLineManagerPal.GetNew_obmenoLine(clObmenoLineSymbolPal);
                            // Only the exact lowercase text "true" sets Closed. "True" or "1"
                            // leave it unset. isArea below follows the same rule.
                            if (item.closed != null )
                            { 
                                if (item.closed.Equals("true"))
                                {
                                    clObmenoLinePal.Attributes.Closed = true;
                                }
                            }
                            if (item.isArea != null)
                            {
                                if (item.isArea.Equals("true"))
                                {
                                    clObmenoLinePal.Attributes.IsArea = true;
                                }
                            }
                        }
                        // Each row, the first included, becomes the next vertex of the single
                        // line.
                        clObmenoLinePal.AddPoint(clObmenoPointActivaitedPal, nPtnPal++);
                    }
                    Lines.SetValue(0, clObmenoLinePal);
                    descriptions = null;
                    break;
            }
            return true;
        }
        /// <summary>
        /// CSV-Datei einlesen, wenn nötig neu anlegen.
        /// Grundlage für die Punktdarstellung ist die gewählte Standardpunktdarstellung symbol_type,layer und scale werden im CSV verwendet
        /// Punktinformationen: id,Code,X,Y,Z werden eingelesen, in der angegebenen Reihenfolge!
        /// Daten nach dem DDV-Format: im Code sind ggf. die Referenzen auf Linien vermerkt: Linie_01:1
        /// Der Layename kennzeichnet die Hintergrundlinie
        /// </summary>
        /// <param name="csFilePath"></param>
        /// <returns></returns>
        public bool ReadCsv_Auto(string csFilePath, eDateMode eActDateMode)
        {
            // Default symbol for standalone points and for line vertices without a layer.
            CL_obmenoPointSymbol clWorkPointSymbol = new CL_obmenoPointSymbol(
                                                "ImportFromCSV",
                                                "SystemDrawings\\PS_Default.vdcl",
                                                0.5, "OBMENO_ImportFromCSV", null);
            CL_obmenoPoint clObmenoPointActivaited;
            CL_obmenoLineSymbol clObmenoLineSymbol = new CL_obmenoLineSymbol("ImportFromCSV", 0.05, "SOLID", "OBMENO_ImportFromCSV", "#000000", null);
            CultureInfo clCulture = new CultureInfo("en-US");

            // Same defaults as the other readers: space separator and short layout until a
            // separator gives at least four fields.
            eSeparatorChar eActSeparatorChar = eSeparatorChar.Leerzeichen;
            ePointDescription eActPkt = ePointDescription.koo_short;
            CsvContext clCsvContext = new CsvContext();
            // In New mode only Points is cleared. Lines found in the file are added with keys
            // counting from 0.
            if (eActDateMode == eDateMode.New)
            {
                this.Points.PointEntries.Clear();
            }

            if (new FileInfo(csFilePath).Length < 4)
            {
                return false;
            }

            #region Trennzeichenermittlung
            // https://github.com/jpccosta/LINQtoCSV kleine handliche, brauchbare Bibliothek.
            // mit dieser Bibliothek ist das (Format-)Problem "EINE-Datei-mit-Leerzeichen" für CAD-Datenexport und "andere-CAD-Daten" zu lesen, 
            // einfach lösbar: Beim Import wird in der Vorarbeitung das Trennzeichen des CSV-Formates festgelegt:
            // "having whitespace as a column delimiter == FALSCH"
            using (StreamReader streamReader = new StreamReader(csFilePath))
            {
                string csFirstLine = streamReader.ReadLine();
                while (String.IsNullOrEmpty(csFirstLine))
                {
                    if (streamReader.EndOfStream)
                    {
                        return false;
                    }
                    csFirstLine = streamReader.ReadLine();
                }
                streamReader.Close();
                foreach (eSeparatorChar eSC in separatorDict.Keys)
                {
                    string[] csSeparatedSplit = csFirstLine.Split(new char[] { separatorDict[eSC] }, StringSplitOptions.RemoveEmptyEntries);
                    // When the first field starts with "Linie", ten fields mean the full layout.
                    // Otherwise seven do. Four and five fields mean the short and long layouts in
                    // both cases.
                    if (csSeparatedSplit[0].StartsWith("Linie"))
                    {
                        if (csSeparatedSplit.Length >= 4)  // kürzeste Zeile: Nr;X;Y;Z
                        {
                            if (eActSeparatorChar != eSC)
                            {
                                eActSeparatorChar = eSC;
                            }
                            if (csSeparatedSplit.Length == 4)  // format.[Code]ID[Sep]X[Sep]Y[Sep]Z
                            {
                                eActPkt = ePointDescription.koo_short;
                            }
                            if (csSeparatedSplit.Length == 5)  // format.[Code]ID[Sep]X[Sep]Y[Sep]Z[Sep][Layer]
                            {
                                eActPkt = ePointDescription.koo_long;
                            }
                            if (csSeparatedSplit.Length == 10)  // format.OBMENO.KaPuPa[Sep]ID[Sep]Horiz[Sep]Vert[Sep]Höhe[Sep]Code[Sep]Typ[Sep]Dicke[Sep]FarbeLinie[Sep]pictureReference[Sep]Text
                            {
                                eActPkt = ePointDescription.PaL;
                            }
                        }
                    }
                    else
                    {
                        if (csSeparatedSplit.Length >= 4)  // kürzeste Zeile: Nr;X;Y;Z
                        {
                            if (eActSeparatorChar != eSC)
                            {
                                eActSeparatorChar = eSC;
                            }
                            if (csSeparatedSplit.Length == 4)  // format.ID[Sep]"CODE"[Sep]X[Sep]Y[Sep]Z[Sep]a[Sep]b
                            {
                                eActPkt = ePointDescription.koo_short;
                            }
                            if (csSeparatedSplit.Length == 5)  // format.ID[Sep]"CODE"[Sep]X[Sep]Y[Sep]Z[Sep]a[Sep]b
                            {
                                eActPkt = ePointDescription.koo_long;
                            }
                            if (csSeparatedSplit.Length == 7)  // format.OBMENO.PaL_ID[Sep]Horiz[Sep]Vert[Sep]Höhe[Sep]Code[Sep]Typ[Sep]Dicke[Sep]FarbeLinie[Sep]pictureReference[Sep]Text
                            {
                                eActPkt = ePointDescription.PaL;
                            }
                        }

                    }
                }
                // bei korrekter Trennung "Komma" Datenhandling mit "DE-de" möglich, bisher nicht realisiert
                // letzte Prüfung!
                if (eActSeparatorChar != eSeparatorChar.Komma && 
                    CoordinateHasComma(csFirstLine, separatorDict[eActSeparatorChar]))
                {
                    clCulture = new CultureInfo("DE-de");
                }
            }
            #endregion Trennzeichenermittlung

            // gemeinsame Vorbereitung CsvFileDescription

			CsvFileDescription clCsvFileDescription = new CsvFileDescription
			{
				SeparatorChar = separatorDict[eActSeparatorChar],
				FirstLineHasColumnNames = false,
				EnforceCsvColumnAttribute = true,
				FileCultureInfo = clCulture,
				IgnoreUnknownColumns = true
			};

			// Placeholder line so the variable is never null. Each "Linie" group replaces it with
			// a fresh line before any vertex is added.
			CL_obmenoLine clObmenoLine = new CL_obmenoLineManager(new CL_obmenoPointManager()).GetNew_obmenoLine(clObmenoLineSymbol);
            // Vertex index within the current line, reset to 0 whenever a new line is started.
            int nPkt = 0;
            // Key for the next Lines.SetValue, counting the stored lines from 0.
            int nLinePkt = 0;
            // Group name of the current line, i.e. the first six characters of its row code. It
            // starts empty, so the first "Linie" row always opens a group.
            string csActLine = "";
            // While this is true, points go into clObmenoLine instead of Points.
            bool bIsLinePoint = false; // die Linie nur anlegen, wenn ein entsprechender Punkt gefunden wird.
            switch (eActPkt)
            {
                case ePointDescription.koo_short:
                    IEnumerable<CL_CSV_PointKooShort> descriptionsShort = null;
                    try
                    {
                        descriptionsShort = clCsvContext.Read<CL_CSV_PointKooShort>(csFilePath, clCsvFileDescription);
                    }
                    catch (Exception ex)
					{
						string csMessage = "\r\nDatei  " + csFilePath
									+ "\r\nhat falsches Format!"
									+ "\r\nBitte Spaltenlayout überprüfen."
									+ ex.Message;
						ObmenoMessageBox clObmenoMessageBox = new ObmenoMessageBox(MsgTitle.OBMENO_Error_201,
								ButLayout.O, csMessage, new Point(0, 0), new Size(720, 560));
						clObmenoMessageBox.ShowDialog();
						return false; 
					}
                    try 
                    {
                        if (descriptionsShort == null || descriptionsShort.Count() == 0)
                        {
                            string csMessage = "\r\nDatei  " + csFilePath
                                        + "\r\nhat falsches Format!"
                                        + "\r\nBitte Spaltenlayout überprüfen.";
							ObmenoMessageBox clObmenoMessageBox = new ObmenoMessageBox(MsgTitle.OBMENO_Error_201,
									ButLayout.O, csMessage, new Point(0, 0), new Size(720, 560));
							clObmenoMessageBox.ShowDialog();
							return false;
                        }
                    }
                    catch (Exception ex) 
                    { 
                        string csMessage = "\r\nDatei  " + csFilePath
                                    + "\r\nhat falsches Format!"
                                    + "\r\nBitte Spaltenlayout überprüfen."
                                    + ex.Message;
						ObmenoMessageBox clObmenoMessageBox = new ObmenoMessageBox(MsgTitle.OBMENO_Error_201,
									ButLayout.O, csMessage, new Point(0, 0), new Size(720, 560));
						clObmenoMessageBox.ShowDialog();
						return false; 
					}

                    foreach (CL_CSV_PointKooShort item in descriptionsShort)
                    {
                        Point3D clObmenoPoint = new Point3D(item.pX, item.pY, item.pZ);
                        // Rows whose code starts with "Linie" are line vertices, and all other
                        // rows are points. For example, the codes Linie1:A, Linie1:B, P7, Linie2:C
                        // give line key 0 with A and B, point P7, and line key 1 with C.
                        if (item.code.StartsWith("Linie"))
                        {
                            // Groups are compared on the first six characters only. A change of
                            // group stores the open line before the new one starts.
                            if (!csActLine.Equals(item.code.Substring(0, 6)))
                            {
                                csActLine = item.code.Substring(0, 6);
                                if (bIsLinePoint)
                                {
                                    Lines.SetValue(nLinePkt++, clObmenoLine);
                                    bIsLinePoint = false;
                                }
                            }
                            // Removes the first seven characters from the code, so "Linie1:12"
                            // leaves "12" as the vertex code.
                            item.code = item.code.Substring(7);
                            if (!bIsLinePoint)
                            {
                                CL_obmenoLineManager clLineManagerShort = new CL_obmenoLineManager(new CL_obmenoPointManager());
                                clObmenoLine = clLineManagerShort.GetNew_obmenoLine(clObmenoLineSymbol);
                                nPkt = 0;
                                bIsLinePoint = true;
                            }
                        }
                        else if (bIsLinePoint)                     // letzter punkt einer Linie, fehlt bei Datensatzende!
                        {
                            Lines.SetValue(nLinePkt++, clObmenoLine);
                            bIsLinePoint = false;
                        }
                        clObmenoPointActivaited = new CL_obmenoPoint(
                                                                clObmenoPoint,
                                                                clWorkPointSymbol,
                                                                item.code);
                        clObmenoPointActivaited.Attributes.DeviceInfo = "ImportFromCSV";
                        // The state flag decides where the row goes: into the open line with the
                        // next vertex index, or into Points.
                        if (bIsLinePoint)
                        {
                            clObmenoLine.AddPoint(clObmenoPointActivaited, nPkt++);
                        }
                        else
                        {
                            Points.Add(clObmenoPointActivaited);
                        }
                    }
                    // A group that runs to the end of the file has no following row to close it,
                    // so it is stored here.
                    if (bIsLinePoint)   // letzter punkt einer Linie
                    {
                        Lines.SetValue(nLinePkt++, clObmenoLine);
                    }
                    descriptionsShort = null;
                    break;
                case ePointDescription.koo_long:
                    IEnumerable<CL_CSV_PointKooLong> descriptionsLong = null;
                    try 
                    {
                        descriptionsLong = clCsvContext.Read<CL_CSV_PointKooLong>(csFilePath, clCsvFileDescription);
                    }
                    catch (Exception ex)
					{
						string csMessage = "\r\nDatei  " + csFilePath
									+ "\r\nhat falsches Format!"
									+ "\r\nBitte Spaltenlayout überprüfen."
									+ ex.Message;
						ObmenoMessageBox clObmenoMessageBox = new ObmenoMessageBox(MsgTitle.OBMENO_Error_201,
									ButLayout.O, csMessage, new Point(0, 0), new Size(720, 560));
						clObmenoMessageBox.ShowDialog();
						return false; 
					}
                    try
                    {
                        if (descriptionsLong == null || descriptionsLong.Count() == 0)
                        {
                            string csMessage = "\r\nDatei  " + csFilePath
                                        + "\r\nhat falsches Format!"
                                        + "\r\nBitte Spaltenlayout überprüfen.";
							ObmenoMessageBox clObmenoMessageBox = new ObmenoMessageBox(MsgTitle.OBMENO_Error_201,
										ButLayout.O, csMessage, new Point(0, 0), new Size(720, 560));
							clObmenoMessageBox.ShowDialog();
							return false;
                        }
                    }
                    catch (Exception ex) 
                    { 
                        string csMessage = "\r\nDatei  " + csFilePath
                                    + "\r\nhat falsches Format!"
                                    + "\r\nBitte Spaltenlayout überprüfen."
                                    + ex.Message;
						ObmenoMessageBox clObmenoMessageBox = new ObmenoMessageBox(MsgTitle.OBMENO_Error_201,
									ButLayout.O, csMessage, new Point(0, 0), new Size(720, 560));
						clObmenoMessageBox.ShowDialog();
						return false; 
					}
                    foreach (CL_CSV_PointKooLong item in descriptionsLong)
                    {
                        Point3D clObmenoPoint3DLong = new Point3D(item.pX, item.pY, item.pZ);
                        CL_obmenoPoint clObmenoPointActivaitedLong;

                        if (item.code.StartsWith("Linie"))
                        {
                            if (!csActLine.Equals(item.code.Substring(0, 6)))
                            {
                                csActLine = item.code.Substring(0, 6);
                                if (bIsLinePoint)
                                {
                                    Lines.SetValue(nLinePkt++, clObmenoLine);
                                    bIsLinePoint = false;
                                }
                            }
                            item.code = item.code.Substring(7);
                            if (!bIsLinePoint)
                            {
                                // The first row of a group decides the line's layer. Later rows of
                                // the same group only set their own vertex layers.
                                if (item.layer == null)
                                {
                                    CL_obmenoLineManager clLineManagerLong = new CL_obmenoLineManager(new CL_obmenoPointManager());
                                    clObmenoLine = clLineManagerLong.GetNew_obmenoLine(clObmenoLineSymbol);
                                }
                                else
                                {
                                    CL_obmenoLineSymbol clObmenoLineSymbolLayer = new CL_obmenoLineSymbol("ImportFromCSV", 0.05, "SOLID", item.layer, "#000000", null);
                                    CL_obmenoLineManager clLineManagerLong = new CL_obmenoLineManager(new CL_obmenoPointManager());
                                    clObmenoLine = clLineManagerLong.GetNew_obmenoLine(clObmenoLineSymbolLayer);
                                }
                                nPkt = 0;
                                bIsLinePoint = true;
                            }
                        }
                        else if (bIsLinePoint)                     // letzter punkt einer Linie, fehlt bei Datensatzende!
                        {
                            Lines.SetValue(nLinePkt++, clObmenoLine);
                            bIsLinePoint = false;
                        }
                        // The point symbol choice is the same for line vertices and standalone
                        // points: the shared default without a layer, a new symbol with one.
                        if (item.layer == null)
                        {
                            clObmenoPointActivaitedLong = new CL_obmenoPoint(
                                                                    clObmenoPoint3DLong,
                                                                    clWorkPointSymbol,
                                                                    item.code);
                        }
                        else
                        {
                            CL_obmenoPointSymbol clWorkPointSymbolLayer = new CL_obmenoPointSymbol(
                                                "ImportFromCSV",
                                                "SystemDrawings\\PS_Default.vdcl",
                                                0.5, item.layer, null);
                            clObmenoPointActivaitedLong = new CL_obmenoPoint(
                                                                    clObmenoPoint3DLong,
                                                                    clWorkPointSymbolLayer,
                                                                    item.code);
                        }
                        clObmenoPointActivaitedLong.Attributes.DeviceInfo = "ImportFromCSV";
                        if (bIsLinePoint)
                        {
                            clObmenoLine.AddPoint(clObmenoPointActivaitedLong, nPkt++);
                        }
                        else
                        {
                            Points.Add(clObmenoPointActivaitedLong);
                        }
                    }
                    // Stores a group that ends with the file, as in the short layout.
                    if (bIsLinePoint)   // letzter punkt einer Linie
                    {
                        Lines.SetValue(nLinePkt++, clObmenoLine);
                    }
                    descriptionsLong = null;
                    break;
                case ePointDescription.PaL:
                    IEnumerable<CL_CSV_PointKooAll> descriptions = null;
                    try 
                    {
                        descriptions = clCsvContext.Read<CL_CSV_PointKooAll>(csFilePath, clCsvFileDescription);
                    }
                    catch (Exception ex)
					{
						string csMessage = "\r\nDatei  " + csFilePath
									+ "\r\nhat falsches Format!"
									+ "\r\nBitte Spaltenlayout überprüfen."
									+ ex.Message;
						ObmenoMessageBox clObmenoMessageBox = new ObmenoMessageBox(MsgTitle.OBMENO_Error_201,
								ButLayout.O, csMessage, new Point(0, 0), new Size(720, 560));
						clObmenoMessageBox.ShowDialog();
						return false; 
					}
                    try 
                    {
                        if (descriptions == null || descriptions.Count() == 0)
                        {
                            string csMessage = "\r\nDatei  " + csFilePath
                                        + "\r\nhat falsches Format!"
                                        + "\r\nBitte Spaltenlayout überprüfen.";
							ObmenoMessageBox clObmenoMessageBox = new ObmenoMessageBox(MsgTitle.OBMENO_Error_201,
									ButLayout.O, csMessage, new Point(0, 0), new Size(720, 560));
							clObmenoMessageBox.ShowDialog();
							return false;
                        }
                    }
                    catch (Exception ex) 
                    { 
                        string csMessage = "\r\nDatei  " + csFilePath
                                    + "\r\nhat falsches Format!"
                                    + "\r\nBitte Spaltenlayout überprüfen."
                                    + ex.Message;
						ObmenoMessageBox clObmenoMessageBox = new ObmenoMessageBox(MsgTitle.OBMENO_Error_201,
									ButLayout.O, csMessage, new Point(0, 0), new Size(720, 560));
						clObmenoMessageBox.ShowDialog();
						return false; 
					}
                    foreach (CL_CSV_PointKooAll item in descriptions)
                    {
                        Point3D clObmenoPoint3DPal = new Point3D(item.pX, item.pY, item.pZ);
                        CL_obmenoPoint clObmenoPointActivaitedPal;
                        CL_obmenoPointSymbol clWorkingPointSymbol;
                        if (item.code.StartsWith("Linie"))
                        {
                            if (!csActLine.Equals(item.code.Substring(0, 6)))
                            {
                                csActLine = item.code.Substring(0, 6);
                                if (bIsLinePoint)
                                {
                                    Lines.SetValue(nLinePkt++, clObmenoLine);
                                    bIsLinePoint = false;
                                }
                            }
                            item.code = item.code.Substring(7);

                            // The line symbol is a clone of the default, so the overrides from a
                            // group's first row do not change the shared default or other lines.
                            if (!bIsLinePoint)
                            {
                                CL_obmenoLineSymbol clObmenoLineSymbolPal = clObmenoLineSymbol.Clone();
                                if (item.layer != null)
                                {
                                    clObmenoLineSymbolPal.Layername = item.layer;
                                }
                                if (item.symbol_type != null)
                                {
                                    clObmenoLineSymbolPal.Linetype = item.symbol_type;
                                }
                                // The width is parsed with the invariant culture. A value that
                                // fails to parse keeps the cloned default width.
                                if (item.scale_width != null)
                                {
                                    try
                                    {
                                        // immer das Format "en-US" und Trennzeichen "."
                                        double dValue = double.Parse(item.scale_width.Trim(), CultureInfo.InvariantCulture);
                                        clObmenoLineSymbolPal.Width = dValue;
                                    }
                                    catch { }
                                }
                                if (item.linecolor != null)
                                {
                                    try
                                    {
                                        // items used: "#ff00ff","Red"
                                        CL_aldenorColor clColor;
                                        if (item.linecolor.Contains("#"))
                                        {
                                            clColor = new CL_aldenorColor(ColorTranslator.FromHtml(item.linecolor.Trim()));
                                        }
                                        else
                                        {
                                            clColor = new CL_aldenorColor(Color.FromName(item.linecolor.Trim()));
                                        }
                                        clObmenoLineSymbolPal.aldenorColor = clColor;
                                    }
                                    catch { }
                                }
                                CL_obmenoLineManager clLineManagerPal = new CL_obmenoLineManager(new CL_obmenoPointManager());
                                clObmenoLine = clLineManagerPal.GetNew_obmenoLine(clObmenoLineSymbolPal);
                                // As in ReadCsv_Line, only the exact lowercase "true" sets Closed
                                // or IsArea.
                                if (item.closed != null )
                                { 
                                    if (item.closed.Equals("true"))
                                    {
                                        clObmenoLine.Attributes.Closed = true;
                                    }
                                }
                                if (item.isArea != null)
                                {
                                    if (item.isArea.Equals("true"))
                                    {
                                        clObmenoLine.Attributes.IsArea = true;
                                    }
                                }
                                nPkt = 0;
                                bIsLinePoint = true;
                            }
                        }
                        else if (bIsLinePoint)                     // letzter punkt einer Linie, fehlt bei Datensatzende!
                        {
                            Lines.SetValue(nLinePkt++, clObmenoLine);
                            bIsLinePoint = false;
                        }
                        // Each row gets its own clone of the default point symbol. Line vertices
                        // take only the row's layer, while standalone points also take the symbol
                        // path and scale.
                        clWorkingPointSymbol = clWorkPointSymbol.Clone();
                        if (bIsLinePoint)
                        {
                            if (item.layer != null)
                            {
                                clWorkingPointSymbol.Layername = item.layer;
                            }
                            clObmenoPointActivaitedPal = new CL_obmenoPoint(
                                                                    clObmenoPoint3DPal,
                                                                    clWorkingPointSymbol,
                                                                    item.code);
                            clObmenoPointActivaitedPal.Attributes.DeviceInfo = "ImportFromCSV";
                            clObmenoLine.AddPoint(clObmenoPointActivaitedPal, nPkt++);
                        }
                        else
                        {
                            if (item.layer != null)
                            {
                                clWorkingPointSymbol.Layername = item.layer;
                            }
                            if (item.symbol_type != null)
                            {
                                clWorkingPointSymbol.PathRelative_Symbol = item.symbol_type;
                            }
                            if (item.scale_width != null)
                            {
                                try
                                {
                                    // immer das Format "en-US" und Trennzeichen "."
                                    double dValue = double.Parse(item.scale_width.Trim(), CultureInfo.InvariantCulture);
                                    // An invalid scale text is ignored, and the clone keeps the
                                    // default scale of 0.5.
                                    clWorkingPointSymbol.Scale = dValue;
                                }
                                catch { }
                            }

                            clObmenoPointActivaitedPal = new CL_obmenoPoint(
                                                                    clObmenoPoint3DPal,
                                                                    clWorkingPointSymbol,
                                                                    item.code);
                            clObmenoPointActivaitedPal.Attributes.DeviceInfo = "ImportFromCSV";
                            Points.Add(clObmenoPointActivaitedPal);
                        }
                    }
                    // Closes a group that ends with the file, as in the other layouts.
                    if (bIsLinePoint)   // letzter punkt einer Linie
                    {
                        Lines.SetValue(nLinePkt++, clObmenoLine);
                    }
                    descriptions = null;
                    break;
            }
            return true;
        }

        #endregion CSV-Import/Export

        /// <summary>
        /// Datenhaltung als XML
        /// </summary>
        /// <returns></returns>
        public bool SerializeXML()
        {
            // Writes this whole object to the stored path, which must be set; Save checks that
            // before calling.
            return Cl_XmlSerDeser<CL_obmenoPointsAndLines>.SerializeXmlFile(m_csFullFileName, this);
        }
        /// <summary>
        /// Same serialization to an explicit file name, used by Save.
        /// </summary>
        public bool SerializeXML(string filename)
        {
            return Cl_XmlSerDeser<CL_obmenoPointsAndLines>.SerializeXmlFile(filename, this);  // bei ".xml" sind Fehler, z.B. voranstehende Leerzeichen im Format, schwer zu finden
        }
        public void Save()
        {
            // Without a path, nothing is written. In-memory changes then stay unsaved without any
            // error.
            if (!string.IsNullOrWhiteSpace(m_csFullFileName))
            {
                SerializeXML(m_csFullFileName);
                // The CSV goes next to the XML file with the extension changed, e.g.
                // C:\job\site.pal gives C:\job\site.csv. If FullFileName already ends in .csv,
                // both writes go to the same file and the CSV, written second, remains. The
                // results of both writes are not checked.
                WriteToCsv(Path.ChangeExtension(m_csFullFileName, ".csv"));
            }
        }
        //https://stackoverflow.com/questions/24439828/round-to-3-decimal-places-after-comma
        public double VermesserFormat(double dnum)
        {
            // Rounds to three decimals, with exact midpoints going away from zero. For example,
            // 1.0625 becomes 1.063, where banker's rounding would give 1.062, and 12.34567 becomes
            // 12.346.
            return Math.Round(dnum, 3, MidpointRounding.AwayFromZero);
        }
    }
}
