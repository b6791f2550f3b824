/*
 * Drives the interactive capture of survey lines into a VectorDraw document. A start call
 * (StartLine, StartArc or StartAppendToLine) stores the target document, the line symbol and a
 * line model in shared fields. Point-adding calls then grow both the model's polyline and a
 * drawing entity, and an End, Close or Cancel call finalizes or discards that state. The entity is
 * tracked only by its handle in m_vdHndlDigiPolyLine and is looked up in the document on each
 * step; ending the line copies that handle into the line's attributes. Arc points are collected
 * separately and shown as a highlighted preview until EndArc turns them into a polyline, while
 * other methods extend an existing line with a measured point, build offset lines and join two
 * lines into one.
 */
using System;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Geometry;

namespace obmeno.PaL
{
    public partial class CL_obmenoLineManager
    {
        /// <summary>
        /// Supplies new point objects and the collection of used point numbers. AddPointToLine,
        /// AddPointToArc and AddMeasuredStartOrEndPointToLine dereference it without a null check,
        /// while RemovePointNo tolerates null.
        /// </summary>
        public CL_obmenoPointManager obmenoPointManager { get; set; }
        /// <summary>
        /// Document of the current capture session. It is set by StartLine, StartArc and
        /// StartAppendToLine, and nulled by CancelLine, EndArc and CancelArc, so entity lookups
        /// only work between a start call and those calls.
        /// </summary>
        internal vdDocument m_clVdDocument = null;
        internal CL_obmenoLineSymbol m_obmenoCurrentLineSymbol = null;
        /// <summary>
        /// Line being built or extended; the Add, Close and End calls all operate on it. It is null
        /// after CancelLine or CancelArc once an entity existed.
        /// </summary>
        internal CL_obmenoLine m_obmenoCurrentLine = null;
        /// <summary>
        /// Handle of the drawing entity for the current line. It stays null until the second point
        /// creates the entity, is reset to null when RemoveLastPointOfLine drops back to one point,
        /// and is moved into Attributes.m_VdHandle and cleared by the End methods.
        /// </summary>
        internal vdHandle m_vdHndlDigiPolyLine = null;
        /// <summary>
        /// Highlighted preview entity for the arc being captured. It is passed by reference to
        /// CreateArc_3D, so that call may replace it, and EndArc or CancelArc delete it.
        /// </summary>
        private vdFigure m_vdArc = null;


        /// <summary>
        /// Each flag and its text are kept in step by the properties below: a blank text means the
        /// flag is true.
        /// </summary>
        internal bool m_bNoDescription = true;
        internal string m_csDescriptionText = string.Empty;

        internal bool m_bLayer_Auto = true;
        internal string m_csLayername = string.Empty;



        public CL_obmenoLineManager(CL_obmenoPointManager clPointManager)
        {
            this.obmenoPointManager = clPointManager;
        }

        /// <summary>
        /// Attributes come from the symbol, except that the layer and the description pass through
        /// ActualLayername and ActualDescription, so the overrides set on this manager take
        /// precedence. The color is a new color object built from the symbol's SysColor, and both
        /// timestamps are taken from the current local time.
        /// </summary>
        public CL_obmenoLine GetNew_obmenoLine(CL_obmenoLineSymbol _obmenoLineSymbol)
        {
            return new CL_obmenoLine()
            {
                Attributes =
                {
                    Code = _obmenoLineSymbol.Code,
                    Width = _obmenoLineSymbol.Width,
                    Layername = this.ActualLayername(_obmenoLineSymbol.Layername),
                    aldenorColor = new aldenor.GEO.aldenorTools.CL_aldenorColor(_obmenoLineSymbol.aldenorColor.SysColor),
                    Description = this.ActualDescription(),
                    CreatedAt = DateTime.Now,
                    LastChangedAt = DateTime.Now,
                    Symbol = _obmenoLineSymbol.Linetype
                }
            };
        }

        /// <summary>
        /// Turning auto layer on discards any stored layer name. Switching it off again without
        /// setting Layername therefore makes ActualLayername return an empty string.
        /// </summary>
        public bool DoAutoLayer
        {
            get { return m_bLayer_Auto; }
            set
            {
                m_bLayer_Auto = value;
                if (m_bLayer_Auto) { m_csLayername = string.Empty; }
            }
        }
        /// <summary>
        /// Setting a name switches auto layer off. Setting null, empty or whitespace switches it
        /// back on, while the stored text stays as given.
        /// </summary>
        public string Layername
        {
            get { return m_csLayername; }
            set
            {
                m_csLayername = value;
                m_bLayer_Auto = string.IsNullOrWhiteSpace(m_csLayername);
            }
        }
        /// <summary>
        /// Example: with Layername set to "Walls" the result is "Walls" whatever the symbol
        /// proposes; after DoAutoLayer = true, the symbol's csStandardLayername is returned.
        /// </summary>
        public string ActualLayername(string csStandardLayername)
        {
            if (!m_bLayer_Auto)
            {
                return m_csLayername;
            }
            else
            {
                return csStandardLayername;
            }
        }

        /// <summary>
        /// Same coupling as DoAutoLayer: turning the flag on clears the stored text.
        /// </summary>
        public bool DoNoDescription
        {
            get { return m_bNoDescription; }
            set
            {
                m_bNoDescription = value;
                if (m_bNoDescription) { m_csDescriptionText = string.Empty; }
            }
        }
        public string DescriptionText
        {
            get { return m_csDescriptionText; }
            set
            {
                m_csDescriptionText = value;
                m_bNoDescription = string.IsNullOrWhiteSpace(m_csDescriptionText);
            }
        }
        /// <summary>
        /// Returns the stored text only when a non-blank description was set, and otherwise
        /// string.Empty, so the result is never null.
        /// </summary>
        public string ActualDescription()
        {
            if (!m_bNoDescription)
            {
                return m_csDescriptionText;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Removes the point number of every control point of the line from the manager's
        /// m_UsedPointNo collection. Does nothing when the manager or that collection is missing.
        /// </summary>
        public void RemovePointNo(CL_obmenoLine clObmenoLine)
        {
            if (obmenoPointManager == null || obmenoPointManager.m_UsedPointNo == null)
            {
                return;
            }
            foreach (var clObmenoPoint in clObmenoLine.ControlPoints.PointEntries.Values)
            {
                obmenoPointManager.m_UsedPointNo.Remove(clObmenoPoint.Attributes.PointNo);
            }
        }

        /// <summary>
        /// Points collected for the arc in progress, in input order. Only EndArc and CancelArc
        /// clear it; StartArc does not.
        /// </summary>
        System.Collections.Generic.List<aldenor.GEO.Point3D> m_liPoints = new System.Collections.Generic.List<aldenor.GEO.Point3D>();

        /// <summary>
        /// Stores the symbol, a fresh model and the document, and forgets any previous entity
        /// handle. No drawing entity exists until AddPointToLine receives a second point.
        /// </summary>
        public CL_obmenoLine StartLine(vdDocument clVdDocument, CL_obmenoLineSymbol _obmenoLineSymbol)
        {
            m_obmenoCurrentLineSymbol = _obmenoLineSymbol;
            m_obmenoCurrentLine = GetNew_obmenoLine(_obmenoLineSymbol);
            m_vdHndlDigiPolyLine = null;
            m_clVdDocument = clVdDocument;
            return m_obmenoCurrentLine;
        }

        /// <summary>
        /// Convenience overload that passes a default-constructed WGS84Point.
        /// </summary>
        public aldenor.GEO.Point3D AddPointToLine(aldenor.GEO.Point3D clAktNewPoint, bool bAppend,
            CL_obmenoPointSymbol _obmenoPointSymbol, string csPrecision, string csDevice,
            string csApplicationName, string csTheme)
        {
            return AddPointToLine(clAktNewPoint, bAppend, _obmenoPointSymbol, csPrecision, csDevice,
                                  csApplicationName, csTheme, new WGS84Point());
        }

        public aldenor.GEO.Point3D AddPointToLine(aldenor.GEO.Point3D clAktNewPoint, bool bAppend,
            CL_obmenoPointSymbol _obmenoPointSymbol, string csPrecision, string csDevice,
            string csApplicationName, string csTheme, WGS84Point clWGS84)
        {
            // The polyline stores coordinates rounded to three decimals (for example, X 2501.23456
            // becomes 2501.235), while the control point below is built from an unrounded copy of
            // the input.
            var clPoint3DOrg = new aldenor.GEO.Point3D(Math.Round(clAktNewPoint.X, 3),
                                   Math.Round(clAktNewPoint.Y, 3),
                                   Math.Round(clAktNewPoint.Z, 3));


            var clObmenoPoint = obmenoPointManager.GetNew_obmenoPoint(new aldenor.GEO.Point3D(clAktNewPoint), _obmenoPointSymbol, csPrecision, csDevice, clWGS84);
            m_obmenoCurrentLine.ControlPoints.Add(clObmenoPoint);

            // bAppend chooses which end grows: true adds after the last vertex and false before
            // the first. The entity below is edited at the same end, so its vertex order matches
            // the list.
            if (bAppend)
            {
                m_obmenoCurrentLine.Polyline.Add(clPoint3DOrg);
            }
            else
            {
                m_obmenoCurrentLine.Polyline.Insert(0, clPoint3DOrg);
            }

            // The entity is created only once two vertices exist, from the whole polyline; for the
            // third and later points the existing entity is looked up by handle and extended.
            // Example: appending A then B gives the entity A-B, and then C with bAppend false
            // yields C-A-B in both the list and the entity.
            if (m_obmenoCurrentLine.Polyline.Count == 2)
            {
                // A symbol without a linetype uses the CreatePolyline3D overload without the
                // linetype and the 1.0 argument.
                if (m_obmenoCurrentLineSymbol.Linetype != null)
                {
                    m_vdHndlDigiPolyLine = aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline3D(m_clVdDocument, m_obmenoCurrentLine.Polyline, m_obmenoCurrentLineSymbol.Width, m_obmenoCurrentLineSymbol.Layername, m_obmenoCurrentLineSymbol.aldenorColor.SysColor, m_obmenoCurrentLineSymbol.Linetype, 1.0, null);
                }
                else
                {
                    m_vdHndlDigiPolyLine = aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline3D(m_clVdDocument, m_obmenoCurrentLine.Polyline, m_obmenoCurrentLineSymbol.Width, m_obmenoCurrentLineSymbol.Layername, m_obmenoCurrentLineSymbol.aldenorColor.SysColor, null);
                }
            }
            else
            {
                // If the entity cannot be found, the model still gains the vertex but the drawing
                // is left as it is.
                var clPLine = (vdPolyline)m_clVdDocument.FindFromHandle(m_vdHndlDigiPolyLine, typeof(vdPolyline));
                var vgPoint = new gPoint(clAktNewPoint.X, clAktNewPoint.Y, clAktNewPoint.Z);
                if (clPLine != null)
                {
                    if (bAppend)
                    {
                        clPLine.VertexList.Add(vgPoint);
                    }
                    else
                    {
                        clPLine.VertexList.InsertAt(0, new Vertex(vgPoint));
                    }

                    clPLine.Update();
                    clPLine.Invalidate();
                }
            }

            // Every captured point gets its marker drawn, whether or not a polyline entity exists
            // yet.
            m_obmenoCurrentLine.DrawMeasuredPoint(m_clVdDocument, clObmenoPoint, csApplicationName, csTheme);

            // Returns the caller's point unrounded, not the rounded vertex.
            return clAktNewPoint;
        }

        /// <summary>
        /// With fewer than two vertices nothing is removed, and the last vertex itself is returned.
        /// When exactly two remain, the entity is deleted and both handles are cleared, so the next
        /// AddPointToLine recreates the entity on reaching two points again; with more vertices,
        /// only the entity's last vertex is dropped. The return value is a copy of the new last
        /// vertex, the point to continue from.
        /// </summary>
        public aldenor.GEO.Point3D RemoveLastPointOfLine()
        {
            if (m_obmenoCurrentLine.Polyline.Count < 2)
            {
                return m_obmenoCurrentLine.Polyline[m_obmenoCurrentLine.Polyline.Count - 1];
            }
            var clPoint3DToRemove = m_obmenoCurrentLine.Polyline[m_obmenoCurrentLine.Polyline.Count - 1];
            var clPLine = (vdPolyline)m_clVdDocument.FindFromHandle(m_vdHndlDigiPolyLine, typeof(vdPolyline));
            // If the entity is not found, neither the model vertex nor the control point is
            // removed, and a copy of the current last vertex is returned.
            if (clPLine != null)
            {
                if (m_obmenoCurrentLine.Polyline.Count == 2)
                {
                    clPLine.Deleted = true;
                    m_vdHndlDigiPolyLine = null;
                    m_obmenoCurrentLine.Attributes.m_VdHandle = null;
                }
                else
                {
                    clPLine.VertexList.RemoveAt(clPLine.VertexList.Count - 1);
                }
                clPLine.Update();
                clPLine.Invalidate();

                m_obmenoCurrentLine.Polyline.RemoveAt(m_obmenoCurrentLine.Polyline.Count - 1);
                // The control point is looked up by the coordinates of the removed vertex.
                m_obmenoCurrentLine.ControlPoints.Remove(clPoint3DToRemove, m_clVdDocument);

            }
            clPoint3DToRemove = new aldenor.GEO.Point3D(m_obmenoCurrentLine.Polyline[m_obmenoCurrentLine.Polyline.Count - 1]);
            return clPoint3DToRemove;
        }

        /// <summary>
        /// Same finishing steps as EndLine, but with XData supplied by the caller. With null XData
        /// the entity is left untouched and only the handle is handed over.
        /// </summary>
        public CL_obmenoLine EndLine_Obsolete(aldenor.VDRAW.CL_aldenorXData clXData)
        {
            if (clXData != null)
            {
                if (m_vdHndlDigiPolyLine == null) { return null; }
                var clPLine = (vdPolyline)m_clVdDocument.FindFromHandle(m_vdHndlDigiPolyLine, typeof(vdPolyline));
                if (clPLine != null)
                {
                    m_obmenoCurrentLine.SetAttributesDescriptionLengthOrSurface(clPLine, m_clVdDocument);
                    clXData.AppendList_Or_DefaultsThemeAndKey(clPLine);
                    clPLine.Update();
                    clPLine.Invalidate();
                }
            }
            m_obmenoCurrentLine.Attributes.m_VdHandle = m_vdHndlDigiPolyLine;
            m_vdHndlDigiPolyLine = null;
            return m_obmenoCurrentLine;
        }
        /// <summary>
        /// With a non-blank application name, a line that never got an entity returns null and
        /// keeps the session state. Otherwise the entity receives the attributes computed by
        /// SetAttributesDescriptionLengthOrSurface and the XData the line builds for csTheme and
        /// eXDataID. When null is not returned, the handle (which may be null) moves into the
        /// line's attributes and the field is cleared, so later calls no longer touch that entity.
        /// </summary>
        public CL_obmenoLine EndLine(string csApplicationName, string csTheme, eOBMENO_XDataID eXDataID)
        {
            if (!string.IsNullOrWhiteSpace(csApplicationName))
            {
                if (m_vdHndlDigiPolyLine == null) { return null; }
                var clXData = m_obmenoCurrentLine.Get_XData(csApplicationName, csTheme, eXDataID);

                var clPLine = (vdPolyline)m_clVdDocument.FindFromHandle(m_vdHndlDigiPolyLine, typeof(vdPolyline));
                if (clPLine != null)
                {
                    m_obmenoCurrentLine.SetAttributesDescriptionLengthOrSurface(clPLine, m_clVdDocument);
                    clXData.AppendList_Or_DefaultsThemeAndKey(clPLine);
                    clPLine.Update();
                    clPLine.Invalidate();
                }
            }
            m_obmenoCurrentLine.Attributes.m_VdHandle = m_vdHndlDigiPolyLine;
            m_vdHndlDigiPolyLine = null;
            return m_obmenoCurrentLine;
        }

        /// <summary>
        /// Before the second point there is no entity: then only the point markers are removed, and
        /// the current line and document stay set. Otherwise the entity is marked deleted, the
        /// markers and lists are cleared, and the current line, the handle and the document are
        /// nulled. RemoveAll runs before m_clVdDocument is nulled because it is given that
        /// document.
        /// </summary>
        public void CancelLine()
        {
            if (m_vdHndlDigiPolyLine == null)
            {
                if (m_clVdDocument != null)
                {
                    m_obmenoCurrentLine.ControlPoints.RemoveAll(m_clVdDocument);
                }
                return;
            }
            var clPLine = (vdPolyline)m_clVdDocument.FindFromHandle(m_vdHndlDigiPolyLine, typeof(vdPolyline));
            if (clPLine != null)
            {
                clPLine.Deleted = true;
                clPLine.Update();
                clPLine.Invalidate();
            }
            m_obmenoCurrentLine.ControlPoints.RemoveAll(m_clVdDocument);
            m_obmenoCurrentLine.Polyline.Clear();
            m_obmenoCurrentLine.ControlPoints.PointEntries.Clear();
            m_obmenoCurrentLine = null;
            m_vdHndlDigiPolyLine = null;
            m_clVdDocument = null;
        }

        /// <summary>
        /// Closes the entity and the model together. The attributes are recomputed after Closed is
        /// set, so the calculation sees the closed state. If the entity is missing, neither the
        /// entity nor the model is changed.
        /// </summary>
        public void CloseLine()
        {
            var clPLine = (vdPolyline)m_clVdDocument.FindFromHandle(m_vdHndlDigiPolyLine, typeof(vdPolyline));
            if (clPLine != null)
            {
                clPLine.Flag = VdConstPlineFlag.vdPLClosed;
                m_obmenoCurrentLine.Polyline.Closed = true;
                m_obmenoCurrentLine.Attributes.Closed = true;
                m_obmenoCurrentLine.SetAttributesDescriptionLengthOrSurface(clPLine, m_clVdDocument);

                clPLine.Update();
                clPLine.Invalidate();
            }
        }


        /// <summary>
        /// Like CloseLine, but also flags the line as an area and gives the entity a solid fill.
        /// The fill color is a clone of the pen color, so applying DefaultAlphaBlendingOfArea to it
        /// leaves the outline's pen color as it was.
        /// </summary>
        public void CloseLineAsArea()
        {
            var clPLine = (vdPolyline)m_clVdDocument.FindFromHandle(m_vdHndlDigiPolyLine, typeof(vdPolyline));
            if (clPLine != null)
            {
                clPLine.Flag = VdConstPlineFlag.vdPLClosed;
                m_obmenoCurrentLine.Polyline.Closed = true;
                m_obmenoCurrentLine.Attributes.Closed = true;
                m_obmenoCurrentLine.Attributes.IsArea = true;
                m_obmenoCurrentLine.SetAttributesDescriptionLengthOrSurface(clPLine, m_clVdDocument);

                clPLine.HatchProperties = new vdHatchProperties();
                clPLine.HatchProperties.FillMode = VdConstFill.VdFillModeSolid;
                var clClolerFill = (vdColor)clPLine.PenColor.Clone();
                clClolerFill.AlphaBlending = CL_PaL_LineAttributes.DefaultAlphaBlendingOfArea;
                clPLine.HatchProperties.FillColor = clClolerFill;

                clPLine.Update();
                clPLine.Invalidate();
            }
        }

        public CL_obmenoLine GetCurrentLine()
        {
            return m_obmenoCurrentLine;
        }



        /// <summary>
        /// Starts an arc session with the same field setup as StartLine. The arc's points then go
        /// to m_liPoints and the preview, not to the model polyline.
        /// </summary>
        public CL_obmenoLine StartArc(vdDocument clVdDocument, CL_obmenoLineSymbol _obmenoLineSymbol)
        {
            m_obmenoCurrentLineSymbol = _obmenoLineSymbol;
            m_obmenoCurrentLine = GetNew_obmenoLine(_obmenoLineSymbol);
            m_vdHndlDigiPolyLine = null;
            m_clVdDocument = clVdDocument;
            return m_obmenoCurrentLine;
        }
        public CL_obmenoLine StartArc(vdDocument clVdDocument, CL_obmenoLineSymbol _obmenoLineSymbol, string csPrecision, string csDevice)
        {
            m_obmenoCurrentLineSymbol = _obmenoLineSymbol;
            m_obmenoCurrentLine = GetNew_obmenoLine(_obmenoLineSymbol);
            m_vdHndlDigiPolyLine = null;
            m_clVdDocument = clVdDocument;
            return m_obmenoCurrentLine;
        }


        /// <summary>
        /// Convenience overload using a WGS84Point at (0, 0, 0).
        /// </summary>
        public aldenor.GEO.Point3D AddPointToArc(aldenor.GEO.Point3D clAktNewPoint,
            CL_obmenoPointSymbol _obmenoPointSymbol, string csPrecision, string csDevice)
        {
            return AddPointToArc(clAktNewPoint, _obmenoPointSymbol, csPrecision, csDevice, new WGS84Point(0, 0, 0));
        }

        public aldenor.GEO.Point3D AddPointToArc(aldenor.GEO.Point3D clAktNewPoint,
            CL_obmenoPointSymbol _obmenoPointSymbol, string csPrecision, string csDevice, WGS84Point clWGS84)
        {
            // Unlike AddPointToLine, arc points are kept unrounded.
            var clPoint3DOrg = new aldenor.GEO.Point3D(clAktNewPoint);

            var clObmenoPoint = obmenoPointManager.GetNew_obmenoPoint(new aldenor.GEO.Point3D(clAktNewPoint), _obmenoPointSymbol, csPrecision, csDevice, clWGS84);
            m_obmenoCurrentLine.ControlPoints.Add(clObmenoPoint);
            m_liPoints.Add(clPoint3DOrg);

            // From the third point on, the preview is rebuilt from every collected point on each
            // call, so a fourth or fifth point also reshapes it. It stays highlighted while
            // capture continues.
            if (m_liPoints.Count >= 3)
            {
                CreateArc_3D(m_liPoints, ref m_vdArc);
                if (m_vdArc != null)
                {
                    m_vdArc.HighLight = true;
                }
            }
            return clAktNewPoint;
        }

        /// <summary>
        /// With at least three points and a preview, the preview is converted into a polyline
        /// vector and replaced by a permanent polyline entity carrying LineMeasured XData. The
        /// model takes that polyline and handle, and the preview is deleted. Otherwise CancelArc
        /// runs and null is returned. Either way the document and the collected points are cleared,
        /// but on success the returned line remains the current line.
        /// </summary>
        public CL_obmenoLine EndArc(string csApplicationName, string csTheme)
        {
            if (m_liPoints.Count >= 3 && m_vdArc != null)
            {
                m_vdArc.HighLight = false;
                var clPolyline = aldenor.VDRAW.CL_aldenorVDRAW.GetPolyVekFromEntity(m_vdArc, false);
                var clXData = m_obmenoCurrentLine.Get_XData(csApplicationName, csTheme, eOBMENO_XDataID.LineMeasured);
                vdHandle vdHandle = null;
                // Same linetype choice as in AddPointToLine.
                if (m_obmenoCurrentLineSymbol.Linetype != null)
                {
                    vdHandle = aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline3D(m_clVdDocument, clPolyline, m_obmenoCurrentLineSymbol.Width, m_obmenoCurrentLineSymbol.Layername, m_obmenoCurrentLineSymbol.aldenorColor.SysColor, m_obmenoCurrentLineSymbol.Linetype, 1.0, clXData);
                }
                else
                {
                    vdHandle = aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline3D(m_clVdDocument, clPolyline, m_obmenoCurrentLineSymbol.Width, m_obmenoCurrentLineSymbol.Layername, m_obmenoCurrentLineSymbol.aldenorColor.SysColor, clXData);
                }
                m_obmenoCurrentLine.Polyline = clPolyline;
                m_obmenoCurrentLine.Attributes.m_VdHandle = vdHandle;
                m_vdArc.Deleted = true;
                m_vdArc.Update();
                m_vdArc.Invalidate();
                m_vdArc = null;
            }
            else
            {
                CancelArc();
                m_obmenoCurrentLine = null;
            }
            m_clVdDocument = null;
            m_liPoints.Clear();
            return m_obmenoCurrentLine;
        }

        public void CancelArc()
        {
            m_liPoints.Clear();
            m_obmenoCurrentLine.Polyline.Clear();
            m_obmenoCurrentLine.ControlPoints.PointEntries.Clear();
            m_obmenoCurrentLine = null;
            m_clVdDocument = null;
            if (m_vdArc != null)
            {
                m_vdArc.Deleted = true;
                m_vdArc.Update();
                m_vdArc.Invalidate();
                m_vdArc = null;
            }
        }



        /// <summary>
        /// Takes over an existing line and its entity handle so it can be extended at its end. If
        /// the picked point is nearer in 2D to the first vertex than to the last, the line is
        /// reversed first, so the picked end becomes the last vertex. Example: for a line
        /// (0,0)-(10,0) picked at (1,0), the distances are 1 and 9, so the line is reversed and
        /// (0,0) is returned. A null pick keeps the direction. The result is a new point equal to
        /// the last vertex.
        /// </summary>
        public aldenor.GEO.Point3D StartAppendToLine(vdDocument clVdDocument, CL_obmenoLine clObmenoLine, CL_obmenoLineSymbol _obmenoLineSymbol, aldenor.GEO.Point3D clPickedPoint)
        {
            m_obmenoCurrentLine = clObmenoLine;
            m_vdHndlDigiPolyLine = clObmenoLine.Attributes.m_VdHandle;
            m_obmenoCurrentLineSymbol = _obmenoLineSymbol;
            m_clVdDocument = clVdDocument;

            if (clPickedPoint != null && clPickedPoint.Distance2D(clObmenoLine.Polyline[0]) <
                                         clPickedPoint.Distance2D(clObmenoLine.Polyline[clObmenoLine.Polyline.Count - 1]))
            {   //Umdrehen der Linien-Polygon
                clObmenoLine.Reverse(clVdDocument);
            }
            return new aldenor.GEO.Point3D(clObmenoLine.Polyline[clObmenoLine.Polyline.Count - 1]);
        }

        /// <summary>
        /// Flips the line being extended, so the other end becomes the last vertex. Returns null
        /// when there is no current line.
        /// </summary>
        public aldenor.GEO.Point3D ReversePolylineToAppendToLine()
        {
            if (m_obmenoCurrentLine == null) { return null; }
            m_obmenoCurrentLine.Reverse(m_clVdDocument);
            return new aldenor.GEO.Point3D(m_obmenoCurrentLine.Polyline[m_obmenoCurrentLine.Polyline.Count - 1]);
        }


        /// <summary>
        /// Variant of EndAppendToLine that takes caller-supplied XData and skips it when that XData
        /// is null.
        /// </summary>
        public CL_obmenoLine EndAppendToLine_Obsolete(aldenor.VDRAW.CL_aldenorXData clXData)
        {
            if (clXData != null)
            {
                var clPLine = (vdPolyline)m_clVdDocument.FindFromHandle(m_vdHndlDigiPolyLine, typeof(vdPolyline));
                if (clPLine != null)
                {
                    clXData.AppendList_Or_DefaultsThemeAndKey(clPLine);
                    clPLine.Update();
                    clPLine.Invalidate();
                }
            }
            if (m_obmenoCurrentLine != null)
            {
                m_obmenoCurrentLine.Attributes.m_VdHandle = m_vdHndlDigiPolyLine;
            }
            m_vdHndlDigiPolyLine = null;
            return m_obmenoCurrentLine;
        }

        /// <summary>
        /// Unlike EndLine, no length, surface or description attributes are recomputed here. XData
        /// is attached only when the application name is non-blank, and the handle is then written
        /// back to the line and cleared from the manager.
        /// </summary>
        public CL_obmenoLine EndAppendToLine(string csApplicationName, string csTheme, eOBMENO_XDataID eXDataID)
        {
            if (!string.IsNullOrWhiteSpace(csApplicationName))
            {
                var clXData = m_obmenoCurrentLine.Get_XData(csApplicationName, csTheme, eXDataID);
                var clPLine = (vdPolyline)m_clVdDocument.FindFromHandle(m_vdHndlDigiPolyLine, typeof(vdPolyline));
                if (clPLine != null)
                {
                    clXData.AppendList_Or_DefaultsThemeAndKey(clPLine);
                    clPLine.Update();
                    clPLine.Invalidate();
                }
            }
            if (m_obmenoCurrentLine != null)
            {
                m_obmenoCurrentLine.Attributes.m_VdHandle = m_vdHndlDigiPolyLine;
            }
            m_vdHndlDigiPolyLine = null;
            return m_obmenoCurrentLine;
        }



        /// <summary>
        /// Convenience overload that passes a default-constructed WGS84Point.
        /// </summary>
        public aldenor.GEO.Point3D AddMeasuredStartOrEndPointToLine(vdDocument clVdDocument, CL_obmenoLine clObmenoLine, aldenor.GEO.Point3D clMeasuredPoint,
                bool bAtStart,
                CL_obmenoPointSymbol _obmenoPointSymbol, string csPrecision, string csDevice,
                string csApplicationName, string csTheme)
        {
            return AddMeasuredStartOrEndPointToLine(clVdDocument, clObmenoLine, clMeasuredPoint, bAtStart,
                _obmenoPointSymbol, csPrecision, csDevice,
                csApplicationName, csTheme,
                new WGS84Point());
        }

        /// <summary>
        /// Fits a measured point into an existing open line at whichever end it lies nearer to. For
        /// a closed line, the point object is still created, but the line is only redrawn. The
        /// bAtStart argument is overwritten below from the nearest index.
        /// </summary>
        public aldenor.GEO.Point3D AddMeasuredStartOrEndPointToLine(vdDocument clVdDocument, CL_obmenoLine clObmenoLine, aldenor.GEO.Point3D clMeasuredPoint,
                bool bAtStart,
                CL_obmenoPointSymbol _obmenoPointSymbol, string csPrecision, string csDevice,
                string csApplicationName, string csTheme,
                WGS84Point WGS84)
        {
            var clObmenoPoint = obmenoPointManager.GetNew_obmenoPoint(new aldenor.GEO.Point3D(clMeasuredPoint), _obmenoPointSymbol, csPrecision, csDevice, WGS84);

            if (clObmenoLine.Attributes.Closed == false)
            {
                int nIndexNearestLinePoint = -1;
                bool bInLine = true;
                aldenor.GEO.Point3D clPointOnLine = new aldenor.GEO.Point3D();
                // Distance2D_EX yields the distance d, the foot point clPointOnLine, the index of
                // the nearest line point and bInLine.
                double d = clObmenoLine.Polyline.Distance2D_EX(clMeasuredPoint, ref clPointOnLine, out nIndexNearestLinePoint, out bInLine);
                // An index in the first half means the start: with 5 vertices, Count / 2 is 2, so
                // index 1 chooses the start and index 2 the end.
                bAtStart = (nIndexNearestLinePoint < clObmenoLine.Polyline.Count / 2);

                // With only two vertices, the index split is replaced by which vertex the foot
                // point is closer to.
                if (clObmenoLine.Polyline.Count == 2)
                {
                    var d1 = clObmenoLine.Polyline[0].Distance2D(clPointOnLine);
                    var d2 = clObmenoLine.Polyline[1].Distance2D(clPointOnLine);
                    bAtStart = clObmenoLine.Polyline[0].Distance2D(clPointOnLine) < clObmenoLine.Polyline[1].Distance2D(clPointOnLine);
                }

                // When bInLine is true, vertices beyond the nearest index on the chosen side are
                // removed, and the vertex at that index is moved to the measured point. Example at
                // the start with index 2: vertex 0 is removed twice, then vertex 0 is updated. At
                // the end with 5 vertices and index 2: 5 - 2 - 1 = 2 vertices are removed from the
                // end, then vertex 2, now the last one, is updated.
                if (bInLine)
                {
                    if (bAtStart)
                    {
                        for (int i = 0; i < nIndexNearestLinePoint; i++)
                        {
                            clObmenoLine.RemovePoint(0, clVdDocument);
                        }
                        nIndexNearestLinePoint = 0;
                    }
                    else
                    {
                        if (clObmenoLine.Polyline.Count == 2)
                        {
                            nIndexNearestLinePoint = 1;
                        }
                        else
                        {
                            int nCountToRemove = clObmenoLine.Polyline.Count - nIndexNearestLinePoint - 1;
                            for (int i = 0; i < nCountToRemove; i++)
                            {
                                clObmenoLine.RemovePoint(clObmenoLine.Polyline.Count - 1, clVdDocument);
                            }
                        }
                    }
                    clObmenoLine.UpdatePoint(clMeasuredPoint, nIndexNearestLinePoint);
                    clObmenoLine.ControlPoints.Add(clObmenoPoint);
                }
                else
                {
                    // Otherwise, unless d is 0 or double.MaxValue, the new point is moved onto
                    // clPointOnLine. Its Z is set through Interpoliere_Z from vertices index and
                    // index+1 when that segment exists. The point is then inserted at index 0 or
                    // appended at Count.
                    if (d != 0.0 && d != double.MaxValue)
                    {
                        if (nIndexNearestLinePoint >= 0 && nIndexNearestLinePoint < clObmenoLine.Polyline.Count - 1)
                        {
                            clPointOnLine.Interpoliere_Z(clObmenoLine.Polyline[nIndexNearestLinePoint], clObmenoLine.Polyline[nIndexNearestLinePoint + 1]);
                        }
                        clObmenoPoint.obmenoPoint.Set(clPointOnLine);
                    }
                    clObmenoLine.AddPoint(clObmenoPoint, (bAtStart) ? 0 : clObmenoLine.Polyline.Count);
                }
            }
            // Redrawn in every case, closed lines included. The measured point is returned, not
            // the projected one.
            clObmenoLine.Draw(clVdDocument, csApplicationName, csTheme);

            return clMeasuredPoint;
        }




        /// <summary>
        /// Fills the caller's offset parameters from the symbol (width, layer, linetype and the
        /// document's color index for the symbol's ARGB), so clOffsetParameter stays changed for
        /// the caller. On success, the new line model gets the polyline returned through the out
        /// parameter, the new entity's handle and its measured point markers. If no entity was
        /// created, null is returned.
        /// </summary>
        public CL_obmenoLine CreatePoly3DOffset(vdDocument clVdDocument, CL_obmenoLineSymbol clLineSymbol, aldenor.VDRAW.CL_aldenorPolyOffsetParameter clOffsetParameter,
                                             string csApplicationName, string csTheme)
        {
            CL_obmenoLine clLine = null;
            aldenor.GEO.PolyLine3D clOriginalPolyline;
            int nColorIndex = aldenor.VDRAW.CL_aldenorVDRAW.ColorArgbToIndex(clVdDocument, clLineSymbol.aldenorColor.Argb);

            clOffsetParameter.m_dPenWidth = clLineSymbol.Width;
            clOffsetParameter.m_csLayer = clLineSymbol.Layername;
            clOffsetParameter.m_nColorIndex = nColorIndex;
            clOffsetParameter.m_csLineStyle = clLineSymbol.Linetype;

            var clXData = new aldenor.VDRAW.CL_aldenorXData(csApplicationName, csTheme, 220);
            var vdHandle = VDTools.CL_obmenoVDRAW.CreatePoly3DOffset(clVdDocument, clOffsetParameter, out clOriginalPolyline, clXData);
            if (vdHandle != null)
            {
                clLine = GetNew_obmenoLine(clLineSymbol);
                clLine.Polyline = clOriginalPolyline;
                clLine.Attributes.m_VdHandle = vdHandle;

                clLine.DrawAllMeasuredPoints(clVdDocument, csApplicationName, csTheme);
            }
            return clLine;
        }





        /// <summary>
        /// Joins two polylines end to start, orienting them by the closest pair of endpoints in 3D,
        /// and returns a new line model holding both lines' control points. Invers and Append are
        /// called on the given polylines themselves, and the joined line is assigned clPolyline1.
        /// </summary>
        public CL_obmenoLine JoinPolylines(vdDocument clVdDocument, CL_obmenoLineSymbol clLineSymbol, aldenor.GEO.PolyLine3D clPolyline1, aldenor.GEO.PolyLine3D clPolyline2,
            CL_obmenoLine clObmenoLine1, CL_obmenoLine clObmenoLine2, string csApplicationName, string csTheme)
        {
            CL_obmenoLine clObmenoLineAkt = null;
            var dDistStart = clPolyline1[0].Distance3D(clPolyline2[0]);
            var dMin = dDistStart;
            var dDistStartEnde = clPolyline1[0].Distance3D(clPolyline2[clPolyline2.Count - 1]);
            dMin = Math.Min(dDistStartEnde, dMin);
            dMin = Math.Min(clPolyline1[clPolyline1.Count - 1].Distance3D(clPolyline2[0]), dMin);
            var dDistEnd = clPolyline1[clPolyline1.Count - 1].Distance3D(clPolyline2[clPolyline2.Count - 1]);
            dMin = Math.Min(dDistEnd, dMin);

            // Each branch leaves polyline 1's last vertex next to polyline 2's first: end/end
            // reverses 2, start/start reverses 1, start/end reverses both, and end/start needs
            // nothing. On ties, end/end is checked first. Example: (0,0,0)-(5,0,0) and
            // (9,0,0)-(5,1,0) give an end/end distance of 1, the smallest, so polyline 2 is
            // reversed to start at (5,1,0).
            if (dMin == dDistEnd)
            {   //Ende/Ende
                clPolyline2.Invers();
            }
            else if (dMin == dDistStart)
            {   //Start/Start
                clPolyline1.Invers();
            }
            else if (dMin == dDistStartEnde)
            {   //Start/Ende
                clPolyline1.Invers();
                clPolyline2.Invers();
            }
            clPolyline1.Append(clPolyline2);
            clObmenoLineAkt = GetNew_obmenoLine(clLineSymbol);
            clObmenoLineAkt.Polyline = clPolyline1;
            // Control points of both lines are copied key by key. Either line may be null, in
            // which case only its points are skipped.
            if (clObmenoLine1 != null)
            {
                foreach (var nKey in clObmenoLine1.ControlPoints.PointEntries.Keys)
                {
                    var clObmenoPoint = clObmenoLine1.ControlPoints.GetValue(nKey);
                    clObmenoLineAkt.ControlPoints.Add(clObmenoPoint);
                }
            }
            if (clObmenoLine2 != null)
            {
                foreach (var nKey in clObmenoLine2.ControlPoints.PointEntries.Keys)
                {
                    var clObmenoPoint = clObmenoLine2.ControlPoints.GetValue(nKey);
                    clObmenoLineAkt.ControlPoints.Add(clObmenoPoint);
                }
            }

            // Drawn with the LineCalculated XData id. The first line's description is copied only
            // after drawing.
            clObmenoLineAkt.Draw(clVdDocument, csApplicationName, csTheme,
                              eOBMENO_XDataID.LineCalculated, false);

            if (clObmenoLine1 != null)
            {
                clObmenoLineAkt.Attributes.Description = clObmenoLine1.Attributes.Description;
            }

            return clObmenoLineAkt;
        }

        /// <summary>
        /// Works on new PolyLine3D instances built from the two lines' polylines instead of passing
        /// those polylines directly. It then refreshes the joined line's description in the
        /// document. Both lines must be non-null here, because their polylines are read directly.
        /// </summary>
        public CL_obmenoLine JoinPolylines(vdDocument clVdDocument, CL_obmenoLineSymbol clLineSymbol,
            CL_obmenoLine clObmenoLine1, CL_obmenoLine clObmenoLine2, string csApplicationName, string csTheme)
        {
            var clPolyline1 = new aldenor.GEO.PolyLine3D(clObmenoLine1.Polyline);
            var clPolyline2 = new aldenor.GEO.PolyLine3D(clObmenoLine2.Polyline);
            var clObmenoLine = this.JoinPolylines(clVdDocument, clLineSymbol, clPolyline1, clPolyline2,
                                               clObmenoLine1, clObmenoLine2,
                                               csApplicationName, csTheme);

            clObmenoLine.UpdateLineDescription(clVdDocument);
            return clObmenoLine;
        }
    }
}
