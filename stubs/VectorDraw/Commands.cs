// Stand-in for the VectorDraw CAD engine (not the real library): the commands of a document.
using System;
using System.Collections.Generic;
using System.Linq;
using VectorDraw.Actions;
using VectorDraw.Geometry;
using VectorDraw.Professional.ActionUtilities;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Professional.Constants;
using VectorDraw.Render;
using VectorDraw.Serialize;

namespace VectorDraw.Professional.vdObjects
{
    /// <summary>
    /// Commands. An argument "USER" (or null where the command asks) is asked from the user, that is taken from
    /// <see cref="vdActionUtility.Answers"/>; a cancel there makes the command return false. Angles passed as numbers are
    /// radians, angles answered by the user degrees. Display commands only keep the view values.
    /// </summary>
    public class vdCommandAction
    {
        readonly vdDocument doc;
        static string clipboard;
        public vdCommandAction(vdDocument d) { doc = d; }
        vdActionUtility U => doc.ActionUtility;

        /// <summary>
        /// Does nothing in this stub, unlike VectorDraw, where RegenAll regenerates the drawing
        /// data of every figure so that the display follows their current properties.
        /// </summary>
        public void RegenAll() { }
        /// <summary>
        /// Does nothing in this stub, unlike VectorDraw, where Cancel ends the action that is
        /// running.
        /// </summary>
        public void Cancel() { }
        public void Cancel1() { }
        public void UCSWorld() { doc.ActiveLayOut.World2UserMatrix = new Matrix(); }
        /// <summary>
        /// Only "VTOP" has an effect here: it resets the view matrix to a plan view. VectorDraw
        /// also sets its other named views, such as the bottom, side and isometric views, which
        /// this stub ignores.
        /// </summary>
        public void View3D(string view) { if (view != null && view.ToUpperInvariant() == "VTOP") doc.ActiveLayOut.World2ViewMatrix = new Matrix(); }
        public static void View3D_Wire2d(vdDocument d) { d.RenderMode = vdRender.Mode.Wire2d; }
        public static void View3D_Render(vdDocument d) { d.RenderMode = vdRender.Mode.Render; }
        /// <summary>"W": window between two points, "E": extents, "S": scale the view by a factor.</summary>
        public void Zoom(string mode, object a, object b)
        {
            vdLayout l = doc.ActiveLayOut;
            switch ((mode ?? "").ToUpperInvariant())
            {
                case "W": if (a is gPoint p1 && b is gPoint p2) l.ZoomWindow(p1, p2); break;
                case "E": Box e = l.GetExtents(); if (!e.IsEmpty) l.ZoomWindow(e.Min, e.Max); break;
                case "S": if (vdActionUtility.ParseDouble(a, out double f) && f > 0) l.ViewSize /= f; break;
            }
        }
        /// <summary>"BEGIN"/"END" open and close an undo group; an empty command undoes the last step or group; "GROUP" (said after a group was undone) undoes nothing more.</summary>
        public void Undo(string command)
        {
            string c = (command ?? "").ToUpperInvariant();
            if (c == "BEGIN") doc.UndoHistory.StoreUndoGroup(true);
            else if (c == "END") doc.UndoHistory.StoreUndoGroup(false);
            else if (c == "") doc.UndoHistory.Undo();
        }
        public void Redo() { doc.UndoHistory.Redo(); }

        gPoint AskPoint(object arg) { if (arg is gPoint p) return p; return U.getUserPoint(out gPoint q) == StatusCode.Success ? q : null; }
        double? AskNumber(object arg, bool degrees)
        {
            if (!(arg is string) && arg != null && vdActionUtility.ParseDouble(arg, out double v)) return v;
            if (U.getUserDouble(out double d) != StatusCode.Success) return null;
            return degrees ? Globals.DegreesToRadians(d) : d;
        }
        void AddFigure(vdFigure f, bool defaults)
        {
            f.SetUnRegisterDocument(doc);
            if (defaults) f.setDocumentDefaults();
            doc.ActiveLayOut.Entities.AddItem(f);
        }
        bool Transform(vdSelection sel, Matrix m)
        {
            if (sel == null || sel.Count == 0 || m == null) return false;
            doc.UndoHistory.StoreUndoGroup(true);
            foreach (vdFigure f in sel) f.Transformby(m);
            doc.UndoHistory.StoreUndoGroup(false);
            return true;
        }
        Matrix Move(object from, object to)
        {
            gPoint a = AskPoint(from); if (a == null) return null;
            gPoint b = AskPoint(to); if (b == null) return null;
            Matrix m = new Matrix(); m.TranslateMatrix(b.x - a.x, b.y - a.y, b.z - a.z); return m;
        }
        Matrix About(gPoint origin, Action<Matrix> op) { Matrix m = new Matrix(); m.TranslateMatrix(-origin); op(m); m.TranslateMatrix(origin); return m; }

        /// <summary>Move, Rotate, Scale, Copy and Explode ask the user for a selection when the caller passes none.</summary>
        public bool CmdMove(vdSelection sel, object from, object to) { sel = sel ?? U.getUserSelection(); return sel != null && Transform(sel, Move(from, to)); }
        public bool CmdRotate(vdSelection sel, object basePoint, object angle)
        {
            sel = sel ?? U.getUserSelection(); if (sel == null) return false;
            gPoint o = AskPoint(basePoint); if (o == null) return false;
            double? a = AskNumber(angle, true); if (a == null) return false;
            return Transform(sel, About(o, m => m.RotateZMatrix(a.Value)));
        }
        public bool CmdScale(vdSelection sel, object basePoint, object scale)
        {
            sel = sel ?? U.getUserSelection(); if (sel == null) return false;
            gPoint o = AskPoint(basePoint); if (o == null) return false;
            double? s = AskNumber(scale, false); if (s == null || s.Value == 0) return false;
            return Transform(sel, About(o, m => m.ScaleMatrix(s.Value, s.Value, s.Value)));
        }
        public bool CmdCopy(vdSelection sel, object from, object to)
        {
            sel = sel ?? U.getUserSelection(); if (sel == null) return false;
            Matrix m = Move(from, to);
            if (m == null) return false;
            doc.UndoHistory.StoreUndoGroup(true);
            foreach (vdFigure f in sel) { vdFigure c = (vdFigure)f.Clone(doc); c.Transformby(m); AddFigure(c, false); }
            doc.UndoHistory.StoreUndoGroup(false);
            return sel.Count > 0;
        }
        /// <summary>Asks the user for a selection when the caller passes none or an empty one.</summary>
        public bool CmdErase(vdSelection sel)
        {
            if (sel == null || sel.Count == 0) sel = U.getUserSelection();
            if (sel == null) return false;
            doc.UndoHistory.StoreUndoGroup(true);
            foreach (vdFigure f in sel) f.Deleted = true;
            doc.UndoHistory.StoreUndoGroup(false);
            return true;
        }
        /// <summary>"ALL" puts every figure of the active layout into the selection VDRAW_PREVIOUS_SELSET; other modes ask the user for a selection.</summary>
        public bool CmdSelect(string mode)
        {
            vdSelection sel = doc.Selections.Add("VDRAW_PREVIOUS_SELSET");
            sel.RemoveAll();
            if (string.Equals(mode, "ALL", StringComparison.OrdinalIgnoreCase)) { sel.Select(RenderSelect.SelectingMode.All, null); return true; }
            vdSelection user = U.getUserSelection();
            if (user == null) return false;
            sel.AddRange(user);
            return true;
        }
        /// <summary>A new block from copies of the figures, with the base point as its origin.</summary>
        public bool CmdMakeBlock(string name, gPoint basePoint, vdSelection sel)
        {
            if (string.IsNullOrEmpty(name) || sel == null) return false;
            vdBlock b = doc.Blocks.FindName(name) ?? new vdBlock(doc, name);
            Matrix m = new Matrix(); m.TranslateMatrix(-(basePoint ?? new gPoint()));
            foreach (vdFigure f in sel) { vdFigure c = (vdFigure)f.Clone(doc); c.Transformby(m); b.Entities.AddItem(c); }
            if (!doc.Blocks.FindItem(b)) doc.Blocks.AddItem(b);
            return true;
        }
        public bool CmdClipCopy(vdSelection sel)
        {
            if (sel == null || sel.Count == 0) return false;
            vdBlock b = new vdBlock(null, "CLIPBOARD");
            foreach (vdFigure f in sel) b.Entities.items.Add(f);
            clipboard = StubFile.Write(b, doc);
            return true;
        }
        public bool CmdClipCut(vdSelection sel) { return CmdClipCopy(sel) && CmdErase(sel); }
        public bool CmdClipPaste(object insertionPoint)
        {
            if (clipboard == null) return false;
            vdBlock b = (vdBlock)StubFile.Read(clipboard, doc, true);
            foreach (vdFigure f in b.Entities.items.ToList()) AddFigure(f, false);
            return true;
        }
        public bool CmdInsert(string blockName, object insertionPoint, double xScale, double yScale, double rotation)
        {
            vdBlock b = doc.Blocks.FindName(blockName);
            if (b == null) return false;
            gPoint p = AskPoint(insertionPoint); if (p == null) return false;
            vdInsert ins = new vdInsert(doc, b, p, rotation, xScale, yScale, 1);
            ins.setDocumentDefaults();
            ins.CreateDefaultAttributes();
            AddFigure(ins, false);
            return true;
        }
        public bool CmdLine(object start, object end)
        {
            gPoint a = AskPoint(start), b = a == null ? null : AskPoint(end);
            if (b == null) return false;
            AddFigure(new vdLine(doc, a, b), true);
            return true;
        }
        /// <summary>"USER","USER": centre and radius; "2p": two ends of a diameter; "3p": three points on the circle.</summary>
        public bool CmdCircle(object first, object second)
        {
            string mode = (first as string ?? "").ToUpperInvariant();
            gPoint c; double r;
            if (mode == "2P") { gPoint a = AskPoint(null), b = a == null ? null : AskPoint(null); if (b == null) return false; c = (a + b) / 2; r = a.Distance2D(b) / 2; }
            else if (mode == "3P") { gPoint a = AskPoint(null), b = a == null ? null : AskPoint(null), d = b == null ? null : AskPoint(null); if (d == null || !Globals.ArcFrom3Points(a, b, d, out c, out r, out _, out _)) return false; }
            else { c = AskPoint(first); if (c == null) return false; double? rr = AskNumber(second, false); if (rr == null) return false; r = rr.Value; }
            AddFigure(new vdCircle(doc, c, r), true);
            return true;
        }
        /// <summary>The arc from the first point to the second through the third.</summary>
        public bool CmdArc(string mode, object p1, object p2, object p3)
        {
            gPoint a = AskPoint(p1), b = a == null ? null : AskPoint(p2), d = b == null ? null : AskPoint(p3);
            if (d == null || !Globals.ArcFrom3Points(a, b, d, out gPoint c, out double r, out double s, out double e)) return false;
            AddFigure(new vdArc(doc, c, r, s, e) { clockwise = (d.x - a.x) * (b.y - a.y) - (d.y - a.y) * (b.x - a.x) < 0 }, true);
            return true;
        }
        /// <summary>Vertices are answered one by one; an empty or cancelled answer ends, "C" (close) ends and closes.</summary>
        public bool CmdPolyLine(object points)
        {
            vdPolyline pl = new vdPolyline(doc);
            if (points is IEnumerable<gPoint> given) pl.VertexList.AddRange(given);
            else
                while (true)
                {
                    object a = U.getUserPoint();
                    if (a is gPoint p) { pl.AppendVertex(p); continue; }
                    if (a is string s && s.StartsWith("C", StringComparison.OrdinalIgnoreCase)) pl.Flag = VdConstPlineFlag.PlFlagCLOSE;
                    break;
                }
            if (pl.VertexList.Count < 2) return false;
            AddFigure(pl, true);
            return true;
        }
        /// <summary>
        /// Replaces the curve by a polyline of n equal segments through its division points, running from the end the curve
        /// was drawn to back to its start (the order in which VdContainer's Draw arc gives it heights).
        /// </summary>
        public bool CmdDivide(vdFigure figure, int n)
        {
            if (!(figure is vdCurve c) || n < 2) return false;
            vdPolyline pl = c.AsPolyline();
            pl.VertexList = new Vertexes();
            for (int i = 0; i <= (c.ClosedPath ? n - 1 : n); i++) pl.VertexList.Add(PolyMath.PointAt(c.Path(), c.ClosedPath, c.Length() * i / n));
            if (!(c is vdArc a && a.clockwise)) pl.Reverse();
            doc.UndoHistory.StoreUndoGroup(true);
            figure.Deleted = true;
            AddFigure(pl, false);
            doc.UndoHistory.StoreUndoGroup(false);
            return true;
        }
        /// <summary>Area and length of a curve.</summary>
        public bool CmdArea(string mode, vdFigure figure, out double area, out double length)
        {
            area = length = 0;
            if (!(figure is vdCurve c)) return false;
            area = c.Area(); length = c.Length();
            return true;
        }
        /// <summary>A parallel copy at the distance, on the side of the given point (outside for a point outside a closed figure).</summary>
        public bool CmdOffset(vdFigure figure, double distance, object side)
        {
            gPoint s = AskPoint(side); if (s == null) return false;
            vdFigure r;
            if (figure is vdCircle ci) { bool outside = ci.Center.Distance2D(s) > ci.Radius; vdCircle n = (vdCircle)ci.Clone(doc); n.Radius += outside ? distance : -distance; r = n; }
            else if (figure is vdArc ar) { bool outside = ar.Center.Distance2D(s) > ar.Radius; vdArc n = (vdArc)ar.Clone(doc); n.Radius += outside ? distance : -distance; r = n; }
            else if (figure is vdPolyline || figure is vdLine || figure is vdRect)
            {
                vdCurve cu = (vdCurve)figure;
                Vertexes path = cu.Path(); bool closed = cu.ClosedPath;
                double sign;
                if (closed)
                {
                    bool inside = vdSelection.InPolygon(s, PolyMath.Sample(path, true, 0));
                    Vertexes left = PolyMath.Offset(path, true, distance);
                    bool grows = PolyMath.Area(left) > PolyMath.Area(path);
                    sign = grows != inside ? 1 : -1;
                }
                else
                {
                    gPoint q = cu.getClosestPointTo(s);
                    gPoint ahead = PolyMath.PointAt(path, false, Math.Min(cu.Length(), PolyMath.DistanceAlong(path, false, q) + 1e-3));
                    gPoint back = PolyMath.PointAt(path, false, Math.Max(0, PolyMath.DistanceAlong(path, false, q) - 1e-3));
                    sign = (ahead.x - back.x) * (s.y - back.y) - (ahead.y - back.y) * (s.x - back.x) >= 0 ? 1 : -1;
                }
                vdPolyline n = figure is vdPolyline pl ? (vdPolyline)pl.Clone(doc) : cu.AsPolyline();
                n.VertexList = PolyMath.Offset(path, closed, sign * distance);
                if (closed) n.Flag = VdConstPlineFlag.PlFlagCLOSE;
                if (figure is vdLine) { vdLine ln = (vdLine)figure.Clone(doc); ln.StartPoint = new gPoint(n.VertexList[0]); ln.EndPoint = new gPoint(n.VertexList[1]); r = ln; }
                else r = n;
            }
            else return false;
            AddFigure(r, false);
            return true;
        }
        /// <summary>Breaks a polyline or line between two points; the second part is added as a new figure. One undo step.</summary>
        public bool CmdBreak(vdFigure figure, gPoint first, gPoint second)
        {
            vdPolyline pl = figure as vdPolyline;
            if (figure is vdLine ln) pl = ln.AsPolyline();
            if (pl == null || first == null || second == null) return false;
            doc.UndoHistory.StoreUndoGroup(true);
            bool done = pl.Break(first, second, out vdFigure rest);
            if (done && figure is vdLine l2)
            {
                doc.UndoHistory.StoreObject(l2);
                l2.StartPoint = new gPoint(pl.VertexList[0]); l2.EndPoint = new gPoint(pl.VertexList[pl.VertexList.Count - 1]);
                if (rest is vdPolyline rp) rest = new vdLine(doc, new gPoint(rp.VertexList[0]), new gPoint(rp.VertexList[rp.VertexList.Count - 1])) { Layer = l2.Layer, PenColor = l2.PenColor, LineType = l2.LineType, LineWeight = l2.LineWeight };
            }
            if (done && rest != null) AddFigure(rest, false);
            doc.UndoHistory.StoreUndoGroup(false);
            return done;
        }
        /// <summary>Inserts become their block's figures, polylines their segments; the originals are deleted.</summary>
        public bool CmdExplode(vdSelection sel)
        {
            sel = sel ?? U.getUserSelection();
            if (sel == null) return false;
            bool any = false;
            doc.UndoHistory.StoreUndoGroup(true);
            foreach (vdFigure f in sel)
            {
                List<vdFigure> parts = f is vdInsert ins ? ins.Explode() : f is vdPolyline pl ? Enumerable.Range(0, PolyMath.Segments(pl.VertexList, pl.Flag == VdConstPlineFlag.PlFlagCLOSE).Count()).Select(i => (vdFigure)pl.GetFigureAtSegmentIndex(i)).ToList() : null;
                if (parts == null) continue;
                foreach (vdFigure p in parts) AddFigure(p, false);
                f.Deleted = true; any = true;
            }
            doc.UndoHistory.StoreUndoGroup(false);
            return any;
        }
        public bool CmdChangeOrder(vdSelection sel, bool toBack)
        {
            sel = sel ?? U.getUserSelection();
            if (sel == null) return false;
            foreach (vdFigure f in sel) doc.ActiveLayOut.Entities.ChangeOrder(f, toBack);
            return true;
        }
        /// <summary>Asks a window (two corners), a base point and a target point; vertices inside the window move, figures wholly inside move entirely.</summary>
        public bool CmdStretch(vdSelection sel, object c1, object c2, object from, object to)
        {
            gPoint a = AskPoint(c1), b = a == null ? null : AskPoint(c2);
            if (b == null || sel == null) return false;
            Matrix m = Move(from, to); if (m == null) return false;
            Box w = new Box(a, b);
            doc.UndoHistory.StoreUndoGroup(true);
            foreach (vdFigure f in sel)
            {
                if (f.OutlinePoints().All(w.PointInBox)) f.Transformby(m);
                else if (f is vdPolyline pl) { doc.UndoHistory.StoreObject(pl); foreach (Vertex v in pl.VertexList) if (w.PointInBox(v)) v.CopyFrom(m.Transform(v)); }
                else if (f is vdLine l) { doc.UndoHistory.StoreObject(l); if (w.PointInBox(l.StartPoint)) l.StartPoint = m.Transform(l.StartPoint); if (w.PointInBox(l.EndPoint)) l.EndPoint = m.Transform(l.EndPoint); }
            }
            doc.UndoHistory.StoreUndoGroup(false);
            return true;
        }
        /// <summary>
        /// The edges (asked when null: a selection), then the figure with the click that tells the part or end meant: a pick when
        /// no figure is given, else a point on it. Only lines, arcs and polylines (open ones for extend).
        /// </summary>
        bool EdgesAndPick(ref vdSelection edges, ref vdFigure figure, out gPoint pick, bool closedToo)
        {
            pick = null;
            edges = edges ?? U.getUserSelection();
            if (edges == null) return false;
            if (figure == null) { if (U.getUserEntity(out figure, out pick) != StatusCode.Success) return false; }
            else if ((pick = AskPoint(null)) == null) return false;
            return figure is vdLine || figure is vdArc || figure is vdPolyline pl && (closedToo || !pl.ClosedPath);
        }
        /// <summary>The other curves of the selection.</summary>
        static IEnumerable<vdCurve> Edges(vdSelection edges, vdCurve c) { return edges.OfType<vdCurve>().Where(e => e != c && !e.Deleted); }
        /// <summary>Removes the part of the figure between the cutting edges around the clicked point; a part cut out of the middle leaves two figures.</summary>
        public bool CmdTrim(vdSelection cuttingEdges, vdFigure figure)
        {
            if (!EdgesAndPick(ref cuttingEdges, ref figure, out gPoint pick, true)) return false;
            vdCurve c = (vdCurve)figure;
            Vertexes path = c.Path(); bool closed = c.ClosedPath; double len = c.Length(), at = PolyMath.DistanceAlong(path, closed, pick);
            List<double> cuts = Edges(cuttingEdges, c).SelectMany(e => PolyMath.Crossings(path, closed, e.Path(), e.ClosedPath)).Select(x => PolyMath.DistanceAlong(path, closed, x)).Where(d => closed || d > 1e-9 && d < len - 1e-9).Distinct().ToList();
            double? d0 = cuts.Where(d => d < at).Cast<double?>().Max(), d1 = cuts.Where(d => d > at).Cast<double?>().Min();
            if (closed) { if (cuts.Count < 2) return false; d0 = d0 ?? cuts.Max(); d1 = d1 ?? cuts.Min(); }
            else if (d0 == null && d1 == null) return false;
            double st = (c as vdArc)?.StartAngle ?? 0, r = (c as vdArc)?.Radius ?? 1;
            List<(double u, double v)> keep = new List<(double, double)>();
            if (closed) keep.Add((d1.Value, d0.Value));
            else { if (d0 != null) keep.Add((0, d0.Value)); if (d1 != null) keep.Add((d1.Value, len)); }
            doc.UndoHistory.StoreUndoGroup(true);
            doc.UndoHistory.StoreObject(c);
            for (int i = 0; i < keep.Count; i++)
            {
                vdCurve part = i == 0 ? c : (vdCurve)c.Clone(doc);
                var (u, v) = keep[i];
                if (part is vdLine l) { l.StartPoint = PolyMath.PointAt(path, false, u); l.EndPoint = PolyMath.PointAt(path, false, v); }
                else if (part is vdArc a) { a.StartAngle = vdPolyline.Norm(st + u / r); a.EndAngle = vdPolyline.Norm(st + v / r); }
                else if (part is vdPolyline pl)
                {
                    Vertexes vs = u < v ? PolyMath.SubPath(path, closed, u, v) : PolyMath.SubPath(path, true, u, len);
                    if (u >= v) { Vertexes start = PolyMath.SubPath(path, true, 0, v); if (vs.Count > 0 && start.Count > 0) vs.RemoveAt(vs.Count - 1); vs.AddRange(start); }
                    pl.VertexList = vs; pl.Flag = VdConstPlineFlag.PlFlagOPEN;
                }
                if (i > 0) AddFigure(part, false);
            }
            doc.UndoHistory.StoreUndoGroup(false);
            return true;
        }
        /// <summary>Extends the end of the figure nearer the clicked point to the nearest boundary it meets (a line straight on, an arc along its circle).</summary>
        public bool CmdExtend(vdSelection boundaries, vdFigure figure)
        {
            if (!EdgesAndPick(ref boundaries, ref figure, out gPoint pick, false)) return false;
            vdCurve c = (vdCurve)figure;
            Vertexes path = c.Path();
            bool atEnd = PolyMath.DistanceAlong(path, false, pick) > c.Length() / 2;
            // the end segment, running towards the end that grows
            Vertexes vs = c is vdArc arc ? new Vertexes { new Vertex(path[0]) { Bulge = Math.Tan(vdPolyline.Norm(arc.EndAngle - arc.StartAngle) / 4) }, new Vertex(path[path.Count - 1]) } : path;
            var s = atEnd ? (a: (gPoint)vs[vs.Count - 2], b: (gPoint)vs[vs.Count - 1], bulge: vs[vs.Count - 2].Bulge) : (a: (gPoint)vs[1], b: (gPoint)vs[0], bulge: -vs[0].Bulge);
            gPoint best = null; double bestRel = double.MaxValue, sw = 4 * Math.Atan(s.bulge);
            foreach (var t in Edges(boundaries, c).SelectMany(e => PolyMath.Segments(e.Path(), e.ClosedPath)))
                foreach (gPoint x in PolyMath.CarrierCrossings(s, t).Where(x => PolyMath.OnSegment(t, x)))
                {
                    double rel;
                    if (Math.Abs(s.bulge) < 1e-12) { double dx = s.b.x - s.a.x, dy = s.b.y - s.a.y; rel = ((x.x - s.a.x) * dx + (x.y - s.a.y) * dy) / (dx * dx + dy * dy) - 1; }
                    else { Globals.BulgeArc(s.a, s.b, s.bulge, out gPoint ctr, out _, out _, out _); rel = vdPolyline.Norm((ctr.GetAngle(x) - ctr.GetAngle(s.b)) * Math.Sign(sw)); if (rel >= 2 * Math.PI - Math.Abs(sw) - 1e-9) continue; }
                    if (rel > 1e-9 && rel < bestRel) { bestRel = rel; best = x; }
                }
            if (best == null) return false;
            if (Math.Abs(s.bulge) < 1e-12) best.z = s.b.z + bestRel * (s.b.z - s.a.z); else best.z = s.b.z;
            double bulge = Math.Tan((sw + Math.Sign(sw) * bestRel) / 4);
            doc.UndoHistory.StoreObject(c);
            if (c is vdLine l) { if (atEnd) l.EndPoint = best; else l.StartPoint = best; }
            else if (c is vdArc a) { if (atEnd) a.EndAngle = a.Center.GetAngle(best); else a.StartAngle = a.Center.GetAngle(best); }
            else if (c is vdPolyline pl)
            {
                Vertexes v = pl.VertexList;
                if (atEnd) { v[v.Count - 1].CopyFrom(best); if (Math.Abs(s.bulge) > 1e-12) v[v.Count - 2].Bulge = bulge; }
                else { v[0].CopyFrom(best); if (Math.Abs(s.bulge) > 1e-12) v[0].Bulge = -bulge; }
            }
            return true;
        }
    }
}
