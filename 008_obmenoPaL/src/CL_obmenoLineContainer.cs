using System;
using System.Collections.Generic;
using System.Linq;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdPrimaries;
using aldenor.GEO;
using obmeno.Util;

namespace obmeno.PaL
{
    /// <summary>
    /// Objektbezogene Punkte und Linien.
    /// Darstellung im Zeichnungsfenster (als Grafische Repräsentation).
    /// </summary>
    [Serializable]
    public class CL_obmenoLineContainer
    {
        /// <summary>
        /// This holds the highest key handed out so far. NewKey builds on it.
        /// </summary>
        private int m_nMaxKey = 0;  // wird von new Key benötigt
        private SerializableDictionary<int, CL_obmenoLine> m_LinesContainer = new SerializableDictionary<int, CL_obmenoLine>();
        public CL_obmenoLineContainer() { }

        #region Member-Properties
        public SerializableDictionary<int, CL_obmenoLine> LineEntries { get => m_LinesContainer; set => m_LinesContainer = value; }
        /// <summary>
        /// Setting MaxKey lower than an existing key lets NewKey hand out a key that is already
        /// taken.
        /// </summary>
        public int MaxKey { get => m_nMaxKey; set => m_nMaxKey = value; }
        /// <summary>
        /// This pre-increments, so each read uses up a key. With MaxKey at 0 the first key is 1,
        /// the next is 2.
        /// </summary>
        public int NewKey { get => ++m_nMaxKey; }
        #endregion Member-Properties

        #region Methoden

        /// <summary>
        /// Anzahl (Polylinieenweise) Punkte im Dictionary.
        /// </summary>
        /// <param name="nDgmKey"></param>
        /// <returns></returns>
        public int CountDgmPoints(int nDgmKey)
        {
            int nPointCounter = 0;
            foreach (KeyValuePair<int, CL_obmenoLine> clLine in m_LinesContainer)
            {
                if (clLine.Value.KeysOfDedicatedDgms.Contains(nDgmKey))
                {
                    // A line belongs to a diagram by its KeysOfDedicatedDgms list. Its polyline
                    // point count is added once for each matching line.
                    nPointCounter += clLine.Value.Polyline.Count;
                }
            }
            return nPointCounter;
        }

        /// <summary>
        /// Anzahl Polylinieen im Dictionary.
        /// </summary>
        /// <param name="nDgmKey"></param>
        /// <returns></returns>
        public int CountDgmLines(int nDgmKey)
        {
            int nCounter = 0;
            foreach (KeyValuePair<int, CL_obmenoLine> clLine in m_LinesContainer)
            {
                if (clLine.Value.KeysOfDedicatedDgms.Contains(nDgmKey))
                {
                    // Lines are counted only when they list the given diagram key.
                    nCounter++;
                }
            }
            return nCounter;
        }

        /// <summary>
        /// Liefert einen Wert aus der Line-Datenstruktur.
        /// </summary>
        /// <param name="nKey"></param>
        /// <returns></returns>
        public CL_obmenoLine GetValue(int nKey)
        {
            foreach (KeyValuePair<int, CL_obmenoLine> clPair in m_LinesContainer)
            {
                if (clPair.Key.Equals(nKey))
                {
                    return clPair.Value;
                }
            }
            // Callers must handle null when the key is not in the dictionary.
            return null;  // sollte nicht vorkommen                      
        }
        
        /// <summary>
        /// Liefert einen Wert aus der Line-Datenstruktur.
        /// </summary>
        /// <param name="_VdHandle"></param>
        /// <returns></returns>
        public CL_obmenoLine GetValue(vdHandle _VdHandle)
        {
            foreach (KeyValuePair<int, CL_obmenoLine> clPair in m_LinesContainer)
            {
                // A handle matches either the line's own figure or one of its control points.
                // Either way the owning line is returned.
                if (clPair.Value.Attributes.m_VdHandle == _VdHandle)
                {
                    return clPair.Value;
                }
                else
                {
                    foreach (KeyValuePair<int, CL_obmenoPoint> clPair2 in clPair.Value.ControlPoints.PointEntries)
                    {
                        if (clPair2.Value.Attributes.m_VdHandle == _VdHandle)
                        {
                            return clPair.Value;
                        }
                    }
                }
            }
            return null;  // sollte nicht vorkommen                      
        }

        /// <summary>
        /// Liefert einen Key.
        /// </summary>
        /// <param name="_VdHandle"></param>
        /// <returns></returns>
        public int GetKey(vdHandle _VdHandle)
        {
            foreach (KeyValuePair<int, CL_obmenoLine> clPair in m_LinesContainer)
            {
                // Only the line's own handle is compared here, so a control point's handle gives
                // -1, unlike GetValue(vdHandle).
                if (clPair.Value.Attributes.m_VdHandle == _VdHandle)
                {
                    return clPair.Key;
                }
            }
            return -1;  // sollte nicht vorkommen                      
        }

        /// <summary>
        /// Setzt den Wert der Position im Dictionary auf geändert.
        /// </summary>
        /// <param name="nKey"></param>
        /// <param name="clLineEntry"></param>
        public void SetValue(int nKey, CL_obmenoLine clLineEntry)
        {
            // The indexer adds the entry if the key is new, so this never fails on a missing key.
            // It does not update MaxKey.
            m_LinesContainer[nKey] = clLineEntry;
        }

        /// <summary>
        /// Setzt den Wert der Position im Dictionary und der Repräsentation im Design (nach Änderung) auf geändert.
        /// </summary>
        /// <param name="_VdHandle"></param>
        /// <param name="clPolyLine">alle Linien aus einem temporären id-PolyFace.</param>
        /// <returns></returns>
        public bool Set(vdHandle _VdHandle, PolyLine3D clPolyLine)
        {
            // The handle may also belong to a control point, and then that point's line is
            // changed.
            CL_obmenoLine clLineEntry = GetValue(_VdHandle);
            if (clLineEntry == null) return false;
            // Only the stored polyline is replaced. The drawing is not updated here.
            clLineEntry.Polyline = clPolyLine;
            return true;
        }

        /// <summary>
        /// Entfernt die Zeichnungs-Element vom Zeichnungsfenster und aus dem Line-Dictionary.
        /// </summary>
        /// <param name="clLineEntry"></param>
        /// <param name="VdDocument"></param>
        /// <returns></returns>
        private bool Remove(KeyValuePair<int, CL_obmenoLine> clLineEntry, vdDocument VdDocument)
        {
            // The drawn figure is marked deleted and redrawn before the points and the dictionary
            // entry go. A line without a handle is still removed from the data.
            if (clLineEntry.Value.Attributes.m_VdHandle != null)
            {
                vdFigure clVdFigure = (vdFigure)VdDocument.FindFromHandle(clLineEntry.Value.Attributes.m_VdHandle, typeof(vdFigure));
                if (clVdFigure != null)
                {
                    clVdFigure.Deleted = true;
                    clVdFigure.Update();
                    clVdFigure.Invalidate();
                    VdDocument.Redraw(true);
                }
            }

            // The first remaining point is taken again on every pass because ControlPoints.Remove
            // changes the collection. The loop ends only if each call really shrinks PointEntries.
            while (clLineEntry.Value.ControlPoints.PointEntries.Count > 0)
            {
                KeyValuePair<int, CL_obmenoPoint> tmp = clLineEntry.Value.ControlPoints.PointEntries.ElementAt(0);
                CL_obmenoPoint clPoint = tmp.Value;
                clLineEntry.Value.ControlPoints.Remove(clPoint, VdDocument);
            }

            // The entry is removed from this dictionary last, after its figure and control points
            // are gone from the drawing.
            return m_LinesContainer.Remove(clLineEntry.Key);
        }

        /// <summary>
        /// Entfernt die Zeichnungs-Element vom Zeichnungsfenster und aus dem Line-Dictionary.
        /// </summary>
        /// <param name="_VdHandle"></param>
        /// <param name="VdDocument"></param>
        /// <returns></returns>
        public bool Remove(vdHandle _VdHandle, vdDocument VdDocument)
        {
            foreach (KeyValuePair<int, CL_obmenoLine> clLineEntry in m_LinesContainer)
            {
                if (clLineEntry.Value.Attributes.m_VdHandle == _VdHandle)
                {
                    // This returns straight after the removal. Going on with the foreach after the
                    // dictionary has changed would throw.
                    return Remove(clLineEntry, VdDocument);                    
                }
            }
            return false;            
        }

        ///  <summary>
        ///  Entfernt die Zeichnungs-Element vom Zeichnungsfenster und aus dem Line-Dictionary.
        ///  </summary>
        ///  <param name="clObmenoLine"></param>
        ///  <param name="VdDocument"></param>
        ///  <returns></returns>
        public bool Remove(CL_obmenoLine clObmenoLine, vdDocument VdDocument)
        {
            foreach (KeyValuePair<int, CL_obmenoLine> clLineEntry in m_LinesContainer)
            {
                if (clLineEntry.Value == clObmenoLine)
                {
                    // This returns at once for the same reason: the dictionary has just changed
                    // under the foreach.
                    return Remove(clLineEntry, VdDocument);
                }                
            }
            return false;
        }
        
        /// <summary>
        /// Zeichnet Polylinien in das CAD-Dokument.
        /// </summary>
        /// <param name="clVdDocument"></param>

        public void Draw(vdDocument clVdDocument, string csApplicationName, string csTheme)
        {
            // Without the bCAD argument, drawing passes false.
            this.Draw(clVdDocument, csApplicationName, csTheme, false);
        }

            /// <summary>
            /// Zeichnet Polylinien in das CAD-Dokument.
            /// </summary>
            /// <param name="clVdDocument"></param>
        public void Draw(vdDocument clVdDocument, string csApplicationName, string csTheme, bool bCAD)
        {
            // Folgende Krücke ist notwendig, da die Polyinie wegen fehlerhaften Zugriffs auf das Spiegelobjekt nicht mehr gezeichnet wird und für immer verschwindet.
            foreach (int idx in m_LinesContainer.Keys.ToList())
            {
                CL_obmenoLine clLine = GetValue(idx);
                if (clLine == null)
                {
                    // Entries whose value is null are removed before drawing. The ToList copy lets
                    // pair.Key be removed while the pairs are still being walked, and every key
                    // holding a null value goes in the same pass.
                    foreach (KeyValuePair<int, CL_obmenoLine> pair in m_LinesContainer.ToList())
                    {
                        CL_obmenoLine clLine2 = pair.Value;
                        if (clLine2 == clLine)
                        {
                            m_LinesContainer.Remove(pair.Key);
                        }
                    }

                    // The removed entry has nothing to draw, so the loop moves on without calling
                    // Draw on a null line.
                    continue;
                }
                clLine.Draw(clVdDocument, csApplicationName, csTheme, bCAD);
            }
        }

        /// <summary>
        /// Zeichnet Polylinien in das CAD-Dokument und ergänzt m_UsedPointNo.
        /// </summary>
        /// <param name="clVdDocument"></param>
        public void Draw(vdDocument clVdDocument, CL_obmenoPointManager clPointManager, string csApplicationName, string csTheme)
        {
            foreach (int key in m_LinesContainer.Keys)
            {
                CL_obmenoLine clLine = GetValue(key);
                // Here the lines are drawn without a bCAD value and with no removal of null
                // entries. A null value in the dictionary fails at this call.
                clLine.Draw(clVdDocument, csApplicationName, csTheme);

                // Point numbers are collected only when a point manager is given. Drawing runs
                // either way.
                if (clPointManager != null)
                {
                    foreach (int key2 in clLine.ControlPoints.PointEntries.Keys)
                    {
                        CL_obmenoPoint clPoint = clLine.ControlPoints.GetValue(key2);
                        // Each point number goes into m_UsedPointNo at most once, even if several
                        // lines share it.
                        if (!clPointManager.m_UsedPointNo.Contains(clPoint.Attributes.PointNo))
                        {
                            clPointManager.m_UsedPointNo.Add(clPoint.Attributes.PointNo);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Darstellung aller gemessenen Punkte, so wie es im Verzeichnis jeder einzelnen Linie vorgesehen ist
        /// - falsch dargestellte Linien (infolge Datenänderungen, wie z.B. dem Löschen von Punkten)
        ///   werden aus der Darstellung entfernt.
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="csApplicationName"></param>
        /// <param name="csTheme"></param>
        public void DrawAllMeasuredPoints(vdDocument clVdDocument, string csApplicationName, string csTheme)
        {
            foreach (int key in m_LinesContainer.Keys)
            {
                CL_obmenoLine clLine = GetValue(key);
                // Each line decides for itself which measured points to show.
                clLine.DrawAllMeasuredPoints(clVdDocument, csApplicationName, csTheme);
            }
        }

        /// <summary>
        /// Löschung der Darstellung aller gemessenen Punkte.
        /// </summary>
        /// <param name="clVdDocument"></param>
        public void DropAllMeasuredPoints(vdDocument clVdDocument)
        {
            foreach (int key in m_LinesContainer.Keys)
            {
                CL_obmenoLine clLine = GetValue(key);
                // This only removes the display of the measured points. The line data stays
                // unchanged.
                clLine.DropAllMeasuredPoints(clVdDocument);
            }
        }

        /// <summary>
        /// Zeichnung ALLER Flächen (und dazugehörigen Polylinien), so wie es im Verzeichnis vorgesehen ist
        /// - falsch dargestellte Linien (infolge Datenänderungen, wie z.B. dem Löschen von Punkten)
        ///   werden aus der Darstellung entfernt.
        /// </summary>
        /// <param name="clVdDocument"></param>
        public void DrawAllAreas(vdDocument clVdDocument)
        {
            foreach (int key in m_LinesContainer.Keys)
            {
                CL_obmenoLine clLine = GetValue(key);                
                // Areas are drawn line by line from each line's own data.
                clLine.DrawAreas(clVdDocument);
            }
        }
        
        /// <summary>
        /// ALLE Flächen löschen.
        /// </summary>
        /// <param name="clVdDocument"></param>
        public void DropAllAreas( vdDocument clVdDocument)
        {
            foreach (int key in m_LinesContainer.Keys)
            {
                CL_obmenoLine clLine = GetValue(key);
                // This removes the areas from the drawing only. The lines stay in the dictionary.
                clLine.DropAreas(clVdDocument);
            }
        }

        /// <summary>
        /// Ändert die Einfärbung der Transparenz in allen FDl-Flächen
        /// unabhängig von der darunterliegenden Hintergrundzeichnung.
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="byteNewAlphabenlending"></param>
        public void ChangeAlphaBlendingAllAreas(vdDocument clVdDocument, byte byteNewAlphabenlending)
        {
            foreach (int key in m_LinesContainer.Keys)
            {
                CL_obmenoLine clLine = GetValue(key);
                // The same alpha byte is passed to the area of every line.
                clLine.ChangeAphaBlendingOfArea(clVdDocument, byteNewAlphabenlending);
            }
        }

        /// <summary>
        /// Setzt die Einfärbung der Transparenz in allen FDl-Flächen
        /// auf den Projektstandardwert.
        /// </summary>
        /// <param name="clVdDocument"></param>
        public void ResetAlphaBlendingAllAreas(vdDocument clVdDocument)
        {
            foreach (int key in m_LinesContainer.Keys)
            {
                CL_obmenoLine clLine = GetValue(key);
                // Each line sets its own area back to its default transparency.
                clLine.ResetAphaBlendingOfArea(clVdDocument);
            }
        }

        #endregion Methoden
    }
}
