/*
 * Keeps a set of loaded point-and-line files, each stored under a name with an Info record whose
 * Active flag decides whether it is shown, searched, merged and exported. Files are drawn into one
 * shared vdDocument, and each entry's attributes keep the VectorDraw handle of its figure;
 * lookups, visibility changes, removals and tooltips all find figures through those handles. The
 * class also finds and removes near-duplicate points, merges the active files into one, and
 * exports to text or PDF. It saves and loads revisions that hold the drawing stream together with
 * per-file handle lists, and loading depends on the saved order of files and entries.
 */
using MeldaVik.Interfaces;
using MeldaVik.Model;
using OBMENO_Files.Model;
using OBMENO_Files.Utilities;
using obmeno.PaL;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Media.Media3D;
using VectorDraw.Actions;
using VectorDraw.Generics;
using VectorDraw.Geometry;
using VectorDraw.Professional.Actions;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.Control;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdLibraries;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Render;
using VectorDraw.Snap;
using VectorDraw.Serialize;

namespace MeldaVik.Utilities
{
    /// <summary>
    /// Every drawing, lookup and removal acts on the single document passed to the constructor.
    /// </summary>
    public class PALManager : IPALManager
    {
        #region Members

        /// <summary>
        /// Target of all drawing; the handles stored in entry attributes refer to figures in this
        /// document.
        /// </summary>
        private readonly vdDocument _vdDocument;

        /// <summary>
        /// Keyed by a custom list name or the file's folder name. It is not readonly because
        /// LoadRevision swaps in a new dictionary.
        /// </summary>
        private Dictionary<string, PointsAndLines> _pointsAndLines = new();

        #endregion

        #region Constructors

        public PALManager(vdDocument vdDocument)
        {
            _vdDocument = vdDocument;
        }

        #endregion

        #region Properties 

        /// <summary>
        /// Builds a new list on each call, in dictionary order. The Find methods below return the
        /// match from the first active file that has one.
        /// </summary>
        private List<CL_obmenoPointsAndLines> ActivePALs => _pointsAndLines.Where(x => x.Value.Info.Active).Select(x=> x.Value.ObmenoPointsAndLines).ToList();

        /// <summary>
        /// Returns the live dictionary, not a copy, so callers who change it change this manager's
        /// state.
        /// </summary>
        public Dictionary<string, PointsAndLines> PointsAndLines => _pointsAndLines;

        public string ActivePAL
        {
            get
            {
                // Gives a name only when exactly one file is active. With three files and two of
                // them active, the count is 2 and the result is null; with none active it is null
                // as well.
                return _pointsAndLines.Values.Count(x => x.Info.Active) == 1 ? _pointsAndLines.Values.First(x => x.Info.Active).Info.Name : null;
            }
        }

        public int ActiveFiles => _pointsAndLines.Values.Count(x => x.Info.Active);

        #endregion

        #region Events

        /// <summary>
        /// Raised only by Clear, after the dictionary has been emptied.
        /// </summary>
        public event EventHandler Cleared;

        #endregion

        #region Methods

        /// <summary>
        /// Returns false when the same full file name is already loaded, when a custom name is
        /// taken, or when no folder name can be derived. Returns true after drawing. The cleanup
        /// step runs before the name checks, so a file that is rejected may already have lost
        /// entries from the object passed in.
        /// </summary>
        public bool AddPAL(CL_obmenoPointsAndLines pointsAndLines, string listName)
        {
            // --> check if file already exists

            if (_pointsAndLines.Values.Any(x => x.ObmenoPointsAndLines.FullFileName == pointsAndLines.FullFileName))
            {
                return false;
            }

            // The cleanup runs when the drawing is empty or has no extents near the ±1000 area
            // around the origin. In that case, points near the origin and degenerate lines are
            // removed before the file is registered and drawn.
            if (!AreObjectsInTheOrigin())
            {
                // delete unknown point entries

                DeleteUnknownPointsAndLines(pointsAndLines);
            }

            // --> add point entries and line entries using the custom list name or the directory name of the PaL file

            if (!string.IsNullOrEmpty(listName))
            {
                // Checked first, because Dictionary.Add would throw on a duplicate key.
                if (_pointsAndLines.ContainsKey(listName))
                {
                    return false;
                }

                _pointsAndLines.Add(listName, new PointsAndLines(pointsAndLines, new (listName)));
            }
            else
            {
                // Takes the last folder of the file path: for "Project\Water\data.xml" the
                // directory is "Project\Water" and the key becomes "Water". For a file directly in
                // a drive root, GetFileName of the root gives an empty string, so the method
                // returns false.
                string directoryName = Path.GetFileName(Path.GetDirectoryName(pointsAndLines.FullFileName));

                if (string.IsNullOrEmpty(directoryName))
                {
                    return false;
                }

                _pointsAndLines.Add(directoryName, new PointsAndLines(pointsAndLines, new(directoryName)));
            }

            // --> draw audit, points and lines

            DrawPAL(pointsAndLines);

            return true;
        }

        /// <summary>
        /// Looking up an unknown palName throws KeyNotFoundException from the indexer. If the
        /// requested state equals the current Active flag, nothing changes.
        /// </summary>
        public void SetVisibility(string palName, bool visible)
        {
            if (_pointsAndLines[palName].Info.Active && visible || !_pointsAndLines[palName].Info.Active && !visible)
            {
                return;
            }
            
            // The flag is updated before the null check below, so a file without a PointsAndLines
            // object still switches its Active state.
            _pointsAndLines[palName].Info.Active = visible;

            // Umschalten der Sichtbarkeit

            CL_obmenoPointsAndLines palToShow = _pointsAndLines[palName].ObmenoPointsAndLines;

            if (palToShow == null)
            {
                return;
            }

            // Undo recording is turned off so that showing or hiding figures does not become undo
            // steps. PushEnable and PopEnable must stay paired.
            _vdDocument.UndoHistory.PushEnable(false);

            foreach (var pointEntry in palToShow.Points.PointEntries)
            {
                VdTools.SetFigureVisibility(pointEntry.Value.Attributes.VdrawHandle, visible, _vdDocument);
            }

            foreach (var lineEntry in palToShow.Lines.LineEntries)
            {
                VdTools.SetFigureVisibility(lineEntry.Value.Attributes.VdrawHandle, visible, _vdDocument);
            }
            _vdDocument.UndoHistory.PopEnable();
        }

        /// <summary>
        /// Searches active files only. mediaPath is written only on a hit; on a miss it keeps the
        /// caller's value and the method returns null.
        /// </summary>
        public CL_obmenoPoint FindObmenoPoint(vdHandle handle, ref string mediaPath)
        {
            foreach (var pal in ActivePALs)
            {
                var obmenoPoint = pal.Points.GetValue(handle);

                if (obmenoPoint != null)
                {
                    mediaPath = pal.MediaPath;
                    return obmenoPoint;
                }
            }
            return null;
        }

        /// <summary>
        /// Works like FindObmenoPoint, but for line entries; inactive files are never searched.
        /// </summary>
        public CL_obmenoLine FindObmenoLine(vdHandle handle, ref string mediaPath)
        {
            foreach (var pal in ActivePALs)
            {
                var obmenoLines = pal.Lines.GetValue(handle);

                if (obmenoLines != null)
                {
                    mediaPath = pal.MediaPath;
                    return obmenoLines;
                }
            }
            return null;
        }

        /// <summary>
        /// Gives three kinds of result: null when the user cancels the pick, an empty
        /// SelectedObject when the figure type is not supported or is not found in palName, and a
        /// filled SelectedObject otherwise. Points are tried before lines.
        /// </summary>
        public SelectedObject SelectObject(string palName, string prompt, string errorPrompt)
        {
            // --> try get object from screen

            _vdDocument.Prompt(prompt);
                                                                                                                
            vdFigure figureBuffer;
            gPoint pointBuffer;
            StatusCode status = _vdDocument.ActionUtility.getUserEntity(out figureBuffer, out pointBuffer);

            // Clears the prompt whatever the pick status turned out to be.
            _vdDocument.Prompt(null);

            if (status != StatusCode.Normal)
            {
                return null;
            }

            // --> check if object is supported

            if (!Specifications.Instance.BlockRefObjects.IsSatisfied(figureBuffer) &&
                !Specifications.Instance.LineObjects.IsSatisfied(figureBuffer))
            {
                // The error text is shown and then cleared at once, so it does not stay as the
                // active prompt.
                _vdDocument.Prompt(errorPrompt);
                _vdDocument.Prompt(null);

                return new SelectedObject();
            }

            // --> search point or line with handle

            CL_obmenoPoint point = _pointsAndLines[palName].ObmenoPointsAndLines.Points.GetValue(figureBuffer.Handle);

            if (point != null)
            {
                return new SelectedObject(point);
            }

            CL_obmenoLine line = _pointsAndLines[palName].ObmenoPointsAndLines.Lines.GetValue(figureBuffer.Handle);

            if (line != null)
            {
                return new SelectedObject(line);
            }

            return new SelectedObject();
        }

        /// <summary>
        /// Returns null when the user cancels, false when the handle does not resolve to a
        /// vdPolyline or the point is not on it, and true otherwise. The out point comes from
        /// getUserPoint in every case.
        /// </summary>
        public bool? PointOnCurve(CL_obmenoLine line, out gPoint point, string prompt)
        {
            // --> get user defined point

            _vdDocument.Prompt(prompt);

            StatusCode status = _vdDocument.ActionUtility.getUserPoint(out point);

            _vdDocument.Prompt(null);

            if (status != StatusCode.Normal)
            {
                return null;
            }

            // --> try get VectorDraw figure using the line handle and return point on curve flag

            vdPolyline vdPolyline = (vdPolyline)_vdDocument.FindFromHandle(line.Attributes.VdrawHandle, typeof(vdPolyline));

            return vdPolyline != null && vdPolyline.PointOnCurve(point, false);
        }

        /// <summary>
        /// Adds a maroon text label on the layer OBMENO_PAL_ plus the layer name, with an
        /// optional leader from InsertionPoint to TextPosition. The created handles are written
        /// back into attributeDef.
        /// </summary>
        public bool DrawAttribute(PALAttributeDef attributeDef, string layer)
        {
            // --> define new attribute-layer

            string fullLayerName = "OBMENO_PAL_" + layer;

            // --> define MText

            vdMText vdMText = new();
            // Defaults are applied first, so the explicit position, text, justification, color and
            // height set below override them.
            vdMText.SetUnRegisterDocument(_vdDocument);
            vdMText.setDocumentDefaults();

            vdMText.InsertionPoint = attributeDef.TextPosition;
            vdMText.TextString = attributeDef.Text;
            vdMText.VerJustify = VdConstVerJust.VdTextVerCen;
            vdMText.HorJustify = VdConstHorJust.VdTextHorLeft;
            vdMText.PenColor = new vdColor(vdColor.ColorType.Maroon);
            vdMText.Height = attributeDef.TextHeight;

            // The layer is created before it is looked up, so that FindName can return it for the
            // text and the leader.
            VdTools.AddNewLayer(fullLayerName, _vdDocument);

            vdMText.Layer = _vdDocument.Layers.FindName(fullLayerName);

            vdMText.Update();
            vdMText.Invalidate();

            // The handle is recorded before the text is added to the layout entities; the entity
            // is added at the end of the method.
            attributeDef.TextHandle = vdMText.Handle;

            // --> define Leader

            if (attributeDef.WithArrow)
            { 
                vdLeader vdLeader = new(); 
                vdLeader.SetUnRegisterDocument(_vdDocument);
                vdLeader.setDocumentDefaults();

                vdLeader.VertexList.Add(attributeDef.InsertionPoint);
                vdLeader.VertexList.Add(attributeDef.TextPosition);
                vdLeader.ArrowSize = attributeDef.TextHeight;
                vdLeader.PenColor = new vdColor(vdColor.ColorType.Maroon);
                vdLeader.LeaderType = vdLeader.DimLeaderType.DimLeader;

                vdLeader.Layer = _vdDocument.Layers.FindName(fullLayerName);

                _vdDocument.ActiveLayOut.Entities.AddItem(vdLeader);

                // Chooses the text side facing away from the arrow. With InsertionPoint.x = 5 and
                // TextPosition.x = 8, the text is left-justified and runs to the right. With 5 and
                // 3, or with equal x values, it is right-justified.
                vdMText.HorJustify = attributeDef.InsertionPoint.x < attributeDef.TextPosition.x ? 
                    VdConstHorJust.VdTextHorLeft : VdConstHorJust.VdTextHorRight;

                // Attaches the same MText object to the leader; it is still added as its own
                // entity below.
                vdLeader.LeaderMText = vdMText;

                vdLeader.Update();
                vdLeader.Invalidate();

                attributeDef.LeaderHandle = vdLeader.Handle;
            }

            // Added in both branches. The method has no failing path, so it always returns true.
            _vdDocument.ActiveLayOut.Entities.AddItem(vdMText);

            return true;
        }

        /// <summary>
        /// Compares every point of palName with every other point, so the work grows with the
        /// square of the point count. A pair is a conflict when code, description, layer, symbol,
        /// scale, precision and device info all match, the scaled distance is at most centimeters,
        /// and both the creation times and the last-change times lie within minutes of each other.
        /// </summary>
        public List<ConflictPair> FindConflicts(string palName, int centimeters, int minutes)
        {
            List<ConflictPair> conflicts = new();

            foreach (var refEntry in _pointsAndLines[palName].ObmenoPointsAndLines.Points.PointEntries)
            {
                CL_obmenoPoint refPoint = refEntry.Value;

                foreach (var nextEntry in _pointsAndLines[palName].ObmenoPointsAndLines.Points.PointEntries)
                {
                    CL_obmenoPoint nextPoint = nextEntry.Value;

                    // --> check equal object

                    if (refEntry.Key == nextEntry.Key)
                    {
                        continue;
                    }

                    // --> check type names

                    bool typeCond = refPoint.Attributes.Code        == nextPoint.Attributes.Code    &&
                                    refPoint.Attributes.Description == nextPoint.Attributes.Description &&
                                    refPoint.Attributes.Layername   == nextPoint.Attributes.Layername   &&
                                    refPoint.Attributes.Symbol      == nextPoint.Attributes.Symbol;

                    // --> check access information

                    bool accessCond = refPoint.Attributes.Scale       == nextPoint.Attributes.Scale     &&
                                      refPoint.Attributes.Precision   == nextPoint.Attributes.Precision &&
                                      refPoint.Attributes.DeviceInfo  == nextPoint.Attributes.DeviceInfo;

                    // --> check distance

                    bool distCond = refPoint.obmenoPoint.Distance3D(nextPoint.obmenoPoint) * 100 <= centimeters;

                    if (!typeCond || !accessCond || !distCond)
                    {
                        continue;
                    }

                    // --> check created time range

                    TimeSpan createdBetween = refPoint.Attributes.CreatedAt - nextPoint.Attributes.CreatedAt;

                    // Duration makes the order of the two points irrelevant. Points created 7
                    // minutes apart in either order give 7, which passes for minutes = 10.
                    if (createdBetween.Duration().TotalMinutes > minutes)
                    {
                        continue;
                    }

                    // --> check last changed time range

                    TimeSpan lastChangedBetween = refPoint.Attributes.LastChangedAt - nextPoint.Attributes.LastChangedAt;

                    if (lastChangedBetween.Duration().TotalMinutes > minutes)
                    {
                        continue;
                    }

                    // --> check if conflict already exists

                    if (conflicts.Exists(x => x.FirstPoint == nextPoint && x.SecondPoint == refPoint))
                    {
                        continue;
                    }
                    
                    // --> add conflict

                    conflicts.Add(new(refPoint, nextPoint));
                }
            }

            return conflicts;
        }

        /// <summary>
        /// Copies all entries of the active files into a new file at filePath, removes those files
        /// from the dictionary, and registers the result under newPalName marked Cleaned and
        /// Merged. It can optionally drop exact duplicates, then writes XML. Returns the number of
        /// duplicates removed, or 0 when removal is off. Dictionary.Add throws if newPalName is
        /// still used by an inactive file.
        /// </summary>
        public int MergeActivePALs(string newPalName, string filePath, bool removeIdenticalObjects)
        {
            int identicalObjectCount = 0;

            CL_obmenoPointsAndLines mergedPal = new(filePath);

            // --> add PaL entries

            foreach (var pointsAndLines in ActivePALs)
            {
                foreach (var point in pointsAndLines.Points.PointEntries.Values)
                {
                    mergedPal.Add(point);
                }

                foreach (var line in pointsAndLines.Lines.LineEntries.Values)
                {
                    mergedPal.Add(line);
                }
            }

            // --> remove active PaL files

            foreach (var palName in _pointsAndLines.Where(x => x.Value.Info.Active).Select(x => x.Key).ToList())
            {
                _pointsAndLines.Remove(palName);
            }

            PALInfoBase mergedInfo = new(newPalName) { Cleaned = true, Merged = true };

            // --> add new merged PaL file

            _pointsAndLines.Add(newPalName, new(mergedPal, mergedInfo));

            // --> remove identical objects

            if (removeIdenticalObjects)
            {
                List<Tuple<int, int>> indexConflicts = new();

                foreach (var refEntry in mergedPal.Points.PointEntries)
                {
                    CL_obmenoPoint refPoint = refEntry.Value;

                    foreach (var nextEntry in mergedPal.Points.PointEntries)
                    {
                        CL_obmenoPoint nextPoint = nextEntry.Value;

                        // --> check equal object

                        if (refEntry.Key == nextEntry.Key)
                        {
                            continue;
                        }

                        // --> check type names

                        bool typeCond = refPoint.Attributes.Code == nextPoint.Attributes.Code &&
                                        refPoint.Attributes.Description == nextPoint.Attributes.Description &&
                                        refPoint.Attributes.Layername == nextPoint.Attributes.Layername &&
                                        refPoint.Attributes.Symbol == nextPoint.Attributes.Symbol;

                        // --> check access information

                        bool accessCond = refPoint.Attributes.Scale == nextPoint.Attributes.Scale &&
                                          refPoint.Attributes.Precision == nextPoint.Attributes.Precision &&
                                          refPoint.Attributes.DeviceInfo == nextPoint.Attributes.DeviceInfo;

                        // --> check distance

                        bool distCond = refPoint.obmenoPoint.Equals(nextPoint.obmenoPoint);

                        if (!typeCond || !accessCond || !distCond)
                        {
                            continue;
                        }

                        // --> check created time range

                        bool createdCond = refPoint.Attributes.CreatedAt.Equals(nextPoint.Attributes.CreatedAt);

                        if (!createdCond)
                        {
                            continue;
                        }

                        // --> check last changed time range

                        bool lastChangedCond = refPoint.Attributes.LastChangedAt.Equals(nextPoint.Attributes.LastChangedAt);

                        if (!lastChangedCond)
                        {
                            continue;
                        }

                        // --> check if conflict already exists

                        if (indexConflicts.Exists(x => x.Item1 == nextEntry.Key && x.Item2 == refEntry.Key))
                        {
                            continue;
                        }

                        // --> add conflict

                        indexConflicts.Add(new(refEntry.Key, nextEntry.Key));
                    }
                }

                // Keeps one tuple per key to remove, so no key is removed twice. With identical
                // points 1, 2 and 3, the pairs are (1,2), (1,3) and (2,3). Grouping by Item2
                // leaves removals 2 and 3; point 1 survives and the count grows by 2.
                indexConflicts = indexConflicts.GroupBy(x => x.Item2).Select(g => g.First()).ToList();

                // Removal happens only after the scan, because removing inside the nested foreach
                // would change the dictionary being enumerated.
                foreach (var conflict in indexConflicts)
                {
                    CL_obmenoPoint point = mergedPal.Points.PointEntries[conflict.Item2];

                    mergedPal.Points.Remove(point, _vdDocument);
                }

                identicalObjectCount += indexConflicts.Count;

                // --> lines
                indexConflicts.Clear();

                foreach(var refEntry in mergedPal.Lines.LineEntries)
                {
                    CL_obmenoLine refLine = refEntry.Value;

                    foreach (var nextEntry in mergedPal.Lines.LineEntries)
                    {
                        CL_obmenoLine nextLine = nextEntry.Value;

                        // --> check equal object

                        if (refEntry.Key == nextEntry.Key)
                        {
                            continue;
                        }

                        // --> check type names

                        bool typeCond = refLine.Attributes.Code == nextLine.Attributes.Code &&
                                        refLine.Attributes.Description == nextLine.Attributes.Description &&
                                        refLine.Attributes.Layername == nextLine.Attributes.Layername &&
                                        refLine.Attributes.Symbol == nextLine.Attributes.Symbol &&
                                        refLine.Attributes.Closed == nextLine.Attributes.Closed &&
                                        refLine.Attributes.IsArea == nextLine.Attributes.IsArea;

                        // --> check polyline information

                        bool polylineCond = refLine.Polyline.Count == nextLine.Polyline.Count;

                        if (polylineCond)
                        {
                            for (int i = 0; i < refLine.Polyline.Count; i++)
                            {
                                if (!refLine.Polyline[i].Equals(nextLine.Polyline[i]))
                                {
                                    polylineCond = false;
                                    break;
                                }
                            }
                        }

                        if (!typeCond || !polylineCond)
                        {
                            continue;
                        }

                        // --> check created time range

                        bool createdCond = refLine.Attributes.CreatedAt.Equals(nextLine.Attributes.CreatedAt);

                        if (!createdCond)
                        {
                            continue;
                        }

                        // --> check last changed time range

                        bool lastChangedCond = refLine.Attributes.LastChangedAt.Equals(nextLine.Attributes.LastChangedAt);

                        if (!lastChangedCond)
                        {
                            continue;
                        }

                        // --> check if conflict already exists

                        if (indexConflicts.Exists(x => x.Item1 == nextEntry.Key && x.Item2 == refEntry.Key))
                        {
                            continue;
                        }

                        // --> add conflict

                        indexConflicts.Add(new(refEntry.Key, nextEntry.Key));
                    }
                }

                indexConflicts = indexConflicts.GroupBy(x => x.Item2).Select(g => g.First()).ToList();

                foreach(var conflict in indexConflicts)
                {
                    CL_obmenoLine lineToRemove = mergedPal.Lines.LineEntries[conflict.Item2];

                    mergedPal.Lines.Remove(lineToRemove, _vdDocument);
                }

                identicalObjectCount += indexConflicts.Count;
            }

            // Written after duplicate removal, so the saved data already excludes the dropped
            // points and lines.
            mergedPal.SerializeXML();

            return identicalObjectCount;
        }

        /// <summary>
        /// Removes one point per conflict that is not skipped: SecondPoint when SecondPointToRemove
        /// is set, otherwise FirstPoint. Returns how many were removed. The file is marked Cleaned
        /// even when the list is empty or every conflict is skipped.
        /// </summary>
        public int RemoveConflicts(string palName, List<ConflictPair> conflicts)
        {
            int conflictCount = 0;

            foreach (var conflict in conflicts)
            {
                // --> check skip flag

                if (conflict.SkipConflict)
                {
                    continue;
                }

                // --> remove first or second object

                _pointsAndLines[palName].ObmenoPointsAndLines.Points.Remove(conflict.SecondPointToRemove ? conflict.SecondPoint : conflict.FirstPoint, 
                    _vdDocument);

                conflictCount++;
            }

            _pointsAndLines[palName].Info.Cleaned = true;

            return conflictCount;
        }

        /// <summary>
        /// Points FullFileName at dirPath\PointsAndLines.xml only for the duration of Save, then
        /// restores it. The registered file keeps its original path, which AddPAL's duplicate check
        /// compares against.
        /// </summary>
        public void SavePAL(string palName, string dirPath)
        { 
            var obmenoPointsAndLines = _pointsAndLines[palName].ObmenoPointsAndLines;

            var tempFullFileName = obmenoPointsAndLines.FullFileName;

            obmenoPointsAndLines.FullFileName = Path.Combine(dirPath, "PointsAndLines.xml");
            obmenoPointsAndLines.Save();

            obmenoPointsAndLines.FullFileName = tempFullFileName;
        }

        /// <summary>
        /// Points and lines of all active files go into one semicolon-separated text, which is
        /// built in memory and written once. Each point gives one row. Each control point of a line
        /// gives one row labelled by line and point number, so the second control point of the
        /// third line is "Linie3_P2".
        /// </summary>
        public async Task SaveActiveObjectsAsText(string filePath, bool points, bool lines, List<PALManagerEnums.Attributes> exportAttributes)
        {
            StringBuilder stringBuilder = new();

            foreach (var palsInfo in ActivePALs)
            {
                // --> create points file

                if (points)
                {
                    foreach (var point in palsInfo.Points.PointEntries.Values)
                    {
                        // --> define the current attribute types

                        var palAttribute = Tools.GetAttributes(point);

                        stringBuilder.AppendLine(Tools.BuildAttributesString(palAttribute, exportAttributes, ";"));
                    }
                }

                // --> create lines file

                if (lines)
                {
                    // Restarts at 1 for every active file, so line labels repeat across files.
                    int lineCount = 1;

                    foreach (var line in palsInfo.Lines.LineEntries.Values)
                    {
                        // --> define the current attribute types

                        var palAttribute = Tools.GetAttributes(line);

                        // --> loop through the control points

                        int pointCount = 1;

                        foreach (var controlPoint in line.ControlPoints.PointEntries.Values)
                        {
                            // --> define the current attribute types

                            var poinntAttribute = Tools.GetAttributes(controlPoint);

                            stringBuilder.AppendLine(Tools.BuildAttributesString("Linie" + lineCount.ToString() + "_P" + pointCount.ToString(), palAttribute, poinntAttribute, 
                                exportAttributes, ";"));

                            pointCount++;
                        }
                        lineCount++;
                    }
                }
            }

            // Write data to the file

            await File.WriteAllTextAsync(filePath, stringBuilder.ToString());
        }

        /// <summary>
        /// Nothing is written when no print info is returned. Otherwise the document is built in
        /// this order: styles, content section, start page, table of contents, page break, and then
        /// one table per selected points or lines block.
        /// </summary>
        public void SaveActiveObjectsAsPDF(string filePath, bool points, bool lines)
        { 
            var printInfos = Tools.GetPALPrintInfos(_pointsAndLines.Values.Where(x => x.Info.Active).ToList(), points, lines);

            if (printInfos.Count == 0)
            {
                return;
            }

            List<string> gewerkNameList = new();
            List<string> tocNameList = new();

            foreach (var printInfo in printInfos)
            {
                gewerkNameList.Add(printInfo.Name);

                // --> toc headings

                if (printInfo.Points)
                {
                    // These headings use the same text and order as the table titles added below,
                    // so the table of contents lines up with the tables.
                    tocNameList.Add($"Gewerk {printInfo.Name} - Übersicht Punkte");
                }

                if (printInfo.Lines)
                {
                    tocNameList.Add($"Gewerk {printInfo.Name} - Übersicht Linien");
                }
            }

            ProtocolPDF protocolPDF = new("OBMENO-Protokoll");
            protocolPDF.DefineStyles();

            protocolPDF.DefineContentSection();

            protocolPDF.AddStartPage(gewerkNameList);

            protocolPDF.AddTableOfContents(tocNameList);

            protocolPDF.AddPageBreak();

            foreach (var printInfo in printInfos)
            {
                if (printInfo.Points)
                {
                    // Looks up the dictionary by printInfo.Name, so it relies on Info names being
                    // equal to the dictionary keys, as AddPAL and MergeActivePALs create them.
                    protocolPDF.AddPointTable($"Gewerk {printInfo.Name} - Übersicht Punkte", 
                        _pointsAndLines[printInfo.Name].ObmenoPointsAndLines.Points.PointEntries.Values.ToList());
                }

                if (printInfo.Lines)
                {
                    protocolPDF.AddLineTable($"Gewerk {printInfo.Name} - Übersicht Linien", 
                        _pointsAndLines[printInfo.Name].ObmenoPointsAndLines.Lines.LineEntries);
                }
            }

            protocolPDF.SaveFile(filePath);
        }

        public void SaveRevision(string filePath)
        {
            // Stores every file, active or not, together with handle lists built from the same
            // dictionary enumeration, so the n-th handle list belongs to the n-th file.
            Revision revision = new(_vdDocument.ToStream(),
                _pointsAndLines.Values.ToList(),
                GetHandles(_pointsAndLines.Values.Select(x => x.ObmenoPointsAndLines).ToList()));

            FileIO.SaveRevision(filePath, revision);
        }

        /// <summary>
        /// Replaces both the document contents and the whole dictionary; the Cleared event is not
        /// raised here.
        /// </summary>
        public void LoadRevision(string filePath)
        {
            Revision revision = FileIO.LoadRevision(filePath);

            _vdDocument.LoadFromMemory(revision.VectorDrawStream);

            // --> apply handles to PaL objects

            _pointsAndLines = ApplyHandles(revision.PALsInfo);
        }

        /// <summary>
        /// Only the in-memory dictionary is emptied; this method does not touch figures already
        /// drawn in the document.
        /// </summary>
        public void Clear()
        {
            _pointsAndLines.Clear();
            Cleared?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Draw the PaL-Objects
        /// </summary>
        /// <param name="pointsAndLines"></param>
        private void DrawPAL(CL_obmenoPointsAndLines pointsAndLines)
        {
            // Points are drawn before lines, and measured points are dropped after drawing; both
            // are needed before the tooltip loops can resolve their handles.
            pointsAndLines.Points.Draw(_vdDocument, new CL_obmenoPointManager(), App.Current.PointSymbolCollection, "OBMENO-PAL", "PointsAndLines");
            pointsAndLines.Lines.Draw(_vdDocument, "OBMENO-PAL", "PointsAndLines");
            pointsAndLines.Lines.DropAllMeasuredPoints(_vdDocument);

            foreach (var pointEntry in pointsAndLines.Points.PointEntries)
            {
                // The null check skips points whose handle has no figure. The cast expects the
                // figure found to be a vdInsert.
                vdInsert vdInsert = (vdInsert)_vdDocument.FindFromHandle(pointEntry.Value.Attributes.VdrawHandle, typeof(vdFigure));

                if (vdInsert != null)
                {
                    // When the description is empty, the tooltip shows only the layer name;
                    // otherwise it shows the description and the layer name on two lines.
                    vdInsert.ToolTip = string.IsNullOrEmpty(pointEntry.Value.Attributes.Description) ? pointEntry.Value.Attributes.Layername :
                        $"{pointEntry.Value.Attributes.Description}{Environment.NewLine}{pointEntry.Value.Attributes.Layername}";
                }
            }

            foreach (var lineEntry in pointsAndLines.Lines.LineEntries)
            {
                vdPolyline vdPolyline = (vdPolyline)_vdDocument.FindFromHandle(lineEntry.Value.Attributes.VdrawHandle, typeof(vdPolyline));
                vdPolyline.ToolTip = $"{lineEntry.Value.Attributes.Description}{Environment.NewLine}{lineEntry.Value.Attributes.Layername}";
            }
        }

        /// <summary>
        /// Produces one Handles object per file, with point and line handle values in dictionary
        /// enumeration order; ApplyHandles reads them back by that same position.
        /// </summary>
        private List<Handles> GetHandles(List<CL_obmenoPointsAndLines> obmenoPointsAndLines)
        {
            List<Handles> pointsAndLinesHandles = new();

            // --> collect all point and line handles of a pal

            foreach (var pal in obmenoPointsAndLines)
            {
                Handles handles = new();

                foreach (var point in pal.Points.PointEntries)
                {
                    handles.Points.Add(point.Value.Attributes.VdrawHandle.Value);
                }

                foreach (var line in pal.Lines.LineEntries)
                {
                    handles.Lines.Add(line.Value.Attributes.VdrawHandle.Value);
                }

                pointsAndLinesHandles.Add(handles);
            }

            return pointsAndLinesHandles;
        }

        /// <summary>
        /// Maps handles by position: the n-th file receives Handles[n], and its k-th point receives
        /// Points[k]. The files and their entries must enumerate in the same order and counts as
        /// when saved, or an index error is thrown. The new dictionary is keyed by Info.Name.
        /// </summary>
        private Dictionary<string, PointsAndLines> ApplyHandles(PALsInfo paLsInfo)
        {
            Dictionary<string, PointsAndLines> pointsAndLines = new();

            int palCount = 0;

            // --> loop through all pal files

            foreach (var palObmenoPointAndLines in paLsInfo.PointsAndLines)
            {
                // --> assign point handles

                int pointCount = 0;

                foreach (var pointEntry in palObmenoPointAndLines.ObmenoPointsAndLines.Points.PointEntries)
                {
                    pointEntry.Value.Attributes.SetHandle(paLsInfo.Handles[palCount].Points[pointCount]);
                    pointCount++;
                }

                // --> assign line handles

                int lineCount = 0;

                foreach (var lineEntry in palObmenoPointAndLines.ObmenoPointsAndLines.Lines.LineEntries)
                {
                    lineEntry.Value.Attributes.SetHandle(paLsInfo.Handles[palCount].Lines[lineCount]);
                    lineCount++;
                }

                pointsAndLines.Add(palObmenoPointAndLines.Info.Name, palObmenoPointAndLines);

                // --> increment pal file count

                palCount++;
            }

            return pointsAndLines;
        }

        /// <summary>
        /// Removes a point when both X and Y lie within [-10, 10], whatever Z is: (3, -9.5, 100) is
        /// removed and (11, 0, 0) is kept. Removes a line when it has a single vertex or a 3D
        /// length of at most 0.001. Entries are removed directly from the dictionaries, since
        /// nothing has been drawn yet.
        /// </summary>
        private void DeleteUnknownPointsAndLines(CL_obmenoPointsAndLines obmenoPointsAndLines)
        {
            List<int> indexList = new();

            // --> collect unknown point entry indexes

            foreach (var pointEntry in obmenoPointsAndLines.Points.PointEntries)
            {
                // --> check point coords

                var currentPoint = pointEntry.Value;

                if (currentPoint.obmenoPoint.X >= -10 && currentPoint.obmenoPoint.X <= 10 &&
                    currentPoint.obmenoPoint.Y >= -10 && currentPoint.obmenoPoint.Y <= 10)
                {
                    // Keys are collected first and removed after the loop, because removing during
                    // enumeration would throw.
                    indexList.Add(pointEntry.Key);
                }
            }

            // --> remove unknown point entries

            foreach (var index in indexList)
            {
                obmenoPointsAndLines.Points.PointEntries.Remove(index);
            }

            // --> collect unknown line entry indexes

            indexList.Clear();

            foreach (var lineEntry in obmenoPointsAndLines.Lines.LineEntries)
            {
                var currentLine = lineEntry.Value;

                if (currentLine.Polyline.Count == 1)
                {
                    indexList.Add(lineEntry.Key);
                }

                // --> check occupied points

                if (currentLine.Polyline.Length3D() <= 0.001)
                {
                    // A single-vertex line can be added by both checks. The second
                    // Dictionary.Remove for that key then just returns false.
                    indexList.Add(lineEntry.Key);
                }
            }

            // --> remove unknown line entries

            foreach (var index in indexList)
            {
                obmenoPointsAndLines.Lines.LineEntries.Remove(index);
            }
        }

        /// <summary>
        /// Returns false for an empty drawing. Otherwise returns true when the drawing extents and
        /// the ±1000 box at z = 0 intersect in either argument order or cross each other.
        /// </summary>
        private bool AreObjectsInTheOrigin()
        {
            // --> is working area in origin

            Box workingArea = new(new gPoint(-1000, -1000, 0), new gPoint(1000, 1000, 0));

            Box documentExtents = _vdDocument.ActiveLayOut.GetExtents();

            if (documentExtents.IsEmpty)
            {
                return false;
            }

            return VdTools.BoxesIntersected(workingArea, documentExtents) || VdTools.BoxesIntersected(documentExtents, workingArea) 
                || VdTools.BoxesCrossed(workingArea, documentExtents);
        }

        #endregion
    }
}
