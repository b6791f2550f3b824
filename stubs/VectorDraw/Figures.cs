// Stand-in for the VectorDraw CAD engine (not the real library): figures (entities) and their geometry.
using System;
using System.Collections.Generic;
using System.Linq;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.Constants;
using VectorDraw.Render;
using VectorDraw.Serialize;

namespace VectorDraw.Professional.vdFigures
{
    /// <summary>Path maths on bulged vertex lists (a bulge is tan(sweep/4) of the arc to the next vertex).</summary>
    internal static class PolyMath
    {
        internal static IEnumerable<(gPoint a, gPoint b, double bulge)> Segments(Vertexes v, bool closed)
        {
            for (int i = 0; i + 1 < v.Count; i++) yield return (v[i], v[i + 1], v[i].Bulge);
            if (closed && v.Count > 1 && !v[0].AreEqual(v[v.Count - 1])) yield return (v[v.Count - 1], v[0], v[v.Count - 1].Bulge);
        }
        internal static double SegLength(gPoint a, gPoint b, double bulge)
        {
            if (Math.Abs(bulge) < 1e-12 || a.Distance2D(b) < 1e-12) return a.Distance3D(b);
            Globals.BulgeArc(a, b, bulge, out _, out double r, out _, out double sweep);
            return Math.Abs(sweep) * r;
        }
        internal static double Length(Vertexes v, bool closed) { return Segments(v, closed).Sum(s => SegLength(s.a, s.b, s.bulge)); }
        /// <summary>Enclosed area (xy), arcs included.</summary>
        internal static double Area(Vertexes v)
        {
            double a = 0;
            foreach (var s in Segments(v, true))
            {
                a += (s.a.x * s.b.y - s.b.x * s.a.y) / 2;
                if (Math.Abs(s.bulge) > 1e-12 && s.a.Distance2D(s.b) > 1e-12)
                {
                    Globals.BulgeArc(s.a, s.b, s.bulge, out _, out double r, out _, out double sw);
                    a += r * r * (sw - Math.Sin(sw)) / 2;
                }
            }
            return Math.Abs(a);
        }
        /// <summary>Points along the path; each arc is split into <paramref name="arcSegments"/> parts (0: by angle).</summary>
        internal static gPoints Sample(Vertexes v, bool closed, int arcSegments)
        {
            gPoints r = new gPoints();
            foreach (var s in Segments(v, closed))
            {
                r.Add(new gPoint(s.a));
                if (Math.Abs(s.bulge) < 1e-12 || s.a.Distance2D(s.b) < 1e-12) continue;
                Globals.BulgeArc(s.a, s.b, s.bulge, out gPoint c, out double rad, out double st, out double sw);
                int n = arcSegments > 0 ? arcSegments : Math.Max(2, (int)Math.Ceiling(Math.Abs(sw) / (Math.PI / 18)));
                for (int i = 1; i < n; i++) { double t = (double)i / n; gPoint p = c.Polar(st + sw * t, rad); p.z = s.a.z + (s.b.z - s.a.z) * t; r.Add(p); }
            }
            if (v.Count > 0) r.Add(new gPoint(closed ? v[0] : v[v.Count - 1]));
            return r;
        }
        internal static gPoint Closest(Vertexes v, bool closed, gPoint p)
        {
            gPoint best = null; double bd = double.MaxValue;
            foreach (var s in Segments(v, closed))
            {
                gPoint q;
                if (Math.Abs(s.bulge) < 1e-12) q = OnSegment(s.a, s.b, p);
                else
                {
                    Globals.BulgeArc(s.a, s.b, s.bulge, out gPoint c, out double r, out double st, out double sw);
                    double ang = c.GetAngle(p), rel = ang - st;
                    if (sw > 0) { while (rel < 0) rel += 2 * Math.PI; while (rel >= 2 * Math.PI) rel -= 2 * Math.PI; } else { while (rel > 0) rel -= 2 * Math.PI; while (rel <= -2 * Math.PI) rel += 2 * Math.PI; }
                    if (Math.Abs(rel) <= Math.Abs(sw)) { q = c.Polar(ang, r); q.z = s.a.z + (s.b.z - s.a.z) * rel / sw; }
                    else q = p.Distance2D(s.a) < p.Distance2D(s.b) ? new gPoint(s.a) : new gPoint(s.b);
                }
                double d = q.Distance2D(p);
                if (d < bd) { bd = d; best = q; }
            }
            return best ?? (v.Count > 0 ? new gPoint(v[0]) : null);
        }
        internal static gPoint OnSegment(gPoint a, gPoint b, gPoint p)
        {
            double dx = b.x - a.x, dy = b.y - a.y, l = dx * dx + dy * dy;
            double t = l < 1e-24 ? 0 : Math.Max(0, Math.Min(1, ((p.x - a.x) * dx + (p.y - a.y) * dy) / l));
            return new gPoint(a.x + dx * t, a.y + dy * t, a.z + (b.z - a.z) * t);
        }
        internal static double DistanceTo(vdFigure f, gPoint p)
        {
            if (f is vdCurve c) { gPoint q = c.getClosestPointTo(p); return q == null ? double.MaxValue : q.Distance2D(p); }
            Box b = f.BoundingBox;
            if (b.IsEmpty) return double.MaxValue;
            return Math.Max(0, Math.Max(Math.Max(b.Left - p.x, p.x - b.Right), Math.Max(b.Bottom - p.y, p.y - b.Top)));
        }
        /// <summary>Position at a distance from the start along the path.</summary>
        internal static gPoint PointAt(Vertexes v, bool closed, double dist)
        {
            foreach (var s in Segments(v, closed))
            {
                double l = SegLength(s.a, s.b, s.bulge);
                if (dist <= l + 1e-12 && l > 0)
                {
                    double t = dist / l;
                    if (Math.Abs(s.bulge) < 1e-12) return new gPoint(s.a.x + (s.b.x - s.a.x) * t, s.a.y + (s.b.y - s.a.y) * t, s.a.z + (s.b.z - s.a.z) * t);
                    Globals.BulgeArc(s.a, s.b, s.bulge, out gPoint c, out double r, out double st, out double sw);
                    gPoint q = c.Polar(st + sw * t, r); q.z = s.a.z + (s.b.z - s.a.z) * t; return q;
                }
                dist -= l;
            }
            return v.Count == 0 ? null : new gPoint(closed ? v[0] : v[v.Count - 1]);
        }
        /// <summary>Distance from the start of the path to its point closest to p.</summary>
        internal static double DistanceAlong(Vertexes v, bool closed, gPoint p)
        {
            double run = 0, best = 0, bd = double.MaxValue;
            foreach (var s in Segments(v, closed))
            {
                Vertexes one = new Vertexes { new Vertex(s.a) { Bulge = s.bulge }, new Vertex(s.b) };
                gPoint q = Closest(one, false, p);
                double d = q.Distance2D(p), l = SegLength(s.a, s.b, s.bulge);
                if (d < bd) { bd = d; best = run + (Math.Abs(s.bulge) < 1e-12 ? s.a.Distance3D(q) : l * PartOfArc(s.a, s.b, s.bulge, q)); }
                run += l;
            }
            return best;
        }
        static double PartOfArc(gPoint a, gPoint b, double bulge, gPoint q)
        {
            Globals.BulgeArc(a, b, bulge, out gPoint c, out _, out double st, out double sw);
            double rel = c.GetAngle(q) - st;
            while (sw > 0 && rel < 0) rel += 2 * Math.PI;
            while (sw < 0 && rel > 0) rel -= 2 * Math.PI;
            return Math.Max(0, Math.Min(1, rel / sw));
        }
        /// <summary>The part of the path between two distances from the start, as vertices with bulges.</summary>
        internal static Vertexes SubPath(Vertexes v, bool closed, double d0, double d1)
        {
            Vertexes r = new Vertexes(); double run = 0;
            foreach (var s in Segments(v, closed))
            {
                double l = SegLength(s.a, s.b, s.bulge), a0 = Math.Max(d0, run), a1 = Math.Min(d1, run + l);
                if (a1 > a0 + 1e-12 || (l == 0 && a0 <= a1))
                {
                    double sw = 4 * Math.Atan(s.bulge) * (l > 0 ? (a1 - a0) / l : 0);
                    Vertex p = new Vertex(PointAt(Single(s), false, a0 - run)) { Bulge = Math.Tan(sw / 4) };
                    if (r.Count > 0 && r[r.Count - 1].AreEqual(p)) r.RemoveAt(r.Count - 1);
                    r.Add(p);
                    r.Add(new Vertex(PointAt(Single(s), false, a1 - run)));
                }
                run += l;
            }
            return r;
        }
        static Vertexes Single((gPoint a, gPoint b, double bulge) s) { return new Vertexes { new Vertex(s.a) { Bulge = s.bulge }, new Vertex(s.b) }; }
        /// <summary>The points (xy) where two paths cross, arcs included.</summary>
        internal static List<gPoint> Crossings(Vertexes p, bool pClosed, Vertexes q, bool qClosed)
        {
            List<gPoint> r = new List<gPoint>();
            foreach (var s in Segments(p, pClosed)) foreach (var t in Segments(q, qClosed)) r.AddRange(CarrierCrossings(s, t).Where(x => OnSegment(s, x) && OnSegment(t, x)));
            return r;
        }
        /// <summary>Where the carriers of two segments meet: the lines through them or the circles of their arcs.</summary>
        internal static IEnumerable<gPoint> CarrierCrossings((gPoint a, gPoint b, double bulge) s, (gPoint a, gPoint b, double bulge) t)
        {
            bool sl = Math.Abs(s.bulge) < 1e-12, tl = Math.Abs(t.bulge) < 1e-12;
            if (sl && tl)
            {
                double den = (s.b.x - s.a.x) * (t.b.y - t.a.y) - (s.b.y - s.a.y) * (t.b.x - t.a.x);
                if (Math.Abs(den) < 1e-15) yield break;
                double u = ((t.a.x - s.a.x) * (t.b.y - t.a.y) - (t.a.y - s.a.y) * (t.b.x - t.a.x)) / den;
                yield return new gPoint(s.a.x + u * (s.b.x - s.a.x), s.a.y + u * (s.b.y - s.a.y), s.a.z);
                yield break;
            }
            if (sl || tl)
            {
                var line = sl ? s : t; var arc = sl ? t : s;
                Globals.BulgeArc(arc.a, arc.b, arc.bulge, out gPoint c, out double r, out _, out _);
                double dx = line.b.x - line.a.x, dy = line.b.y - line.a.y, fx = line.a.x - c.x, fy = line.a.y - c.y;
                double qa = dx * dx + dy * dy, qb = 2 * (fx * dx + fy * dy), qc = fx * fx + fy * fy - r * r, disc = qb * qb - 4 * qa * qc;
                if (qa < 1e-24 || disc < -1e-9 * (qb * qb + 4 * Math.Abs(qa * qc))) yield break;
                foreach (int sign in new[] { -1, 1 }) { double u = (-qb + sign * Math.Sqrt(Math.Max(0, disc))) / (2 * qa); yield return new gPoint(line.a.x + u * dx, line.a.y + u * dy, line.a.z); }
                yield break;
            }
            Globals.BulgeArc(s.a, s.b, s.bulge, out gPoint c1, out double r1, out _, out _);
            Globals.BulgeArc(t.a, t.b, t.bulge, out gPoint c2, out double r2, out _, out _);
            double d = c1.Distance2D(c2);
            if (d < 1e-12 || d > r1 + r2 + 1e-9 || d < Math.Abs(r1 - r2) - 1e-9) yield break;
            double along = (r1 * r1 - r2 * r2 + d * d) / (2 * d), h = Math.Sqrt(Math.Max(0, r1 * r1 - along * along)), ux = (c2.x - c1.x) / d, uy = (c2.y - c1.y) / d;
            foreach (int sign in new[] { -1, 1 }) yield return new gPoint(c1.x + along * ux - sign * h * uy, c1.y + along * uy + sign * h * ux, c1.z);
        }
        /// <summary>Whether a point on the carrier of a segment lies on the segment itself.</summary>
        internal static bool OnSegment((gPoint a, gPoint b, double bulge) s, gPoint x)
        {
            if (x.Distance2D(s.a) < 1e-9 || x.Distance2D(s.b) < 1e-9) return true;
            if (Math.Abs(s.bulge) < 1e-12)
            {
                double dx = s.b.x - s.a.x, dy = s.b.y - s.a.y, l = dx * dx + dy * dy;
                double u = l < 1e-24 ? -1 : ((x.x - s.a.x) * dx + (x.y - s.a.y) * dy) / l;
                return u >= 0 && u <= 1;
            }
            Globals.BulgeArc(s.a, s.b, s.bulge, out gPoint c, out _, out double st, out double sw);
            double rel = vdPolyline.Norm((c.GetAngle(x) - st) * Math.Sign(sw));
            return rel <= Math.Abs(sw) + 1e-12;
        }
        /// <summary>Parallel path at distance d (positive: to the left of the direction of travel); corners are mitred, bulges kept.</summary>
        internal static Vertexes Offset(Vertexes v, bool closed, double d)
        {
            var segs = Segments(v, closed).ToList();
            if (segs.Count == 0) return new Vertexes();
            Func<int, bool, Vector> tangent = (i, atStart) =>
            {
                var s = segs[i];
                double ang = Math.Atan2(s.b.y - s.a.y, s.b.x - s.a.x), half = 2 * Math.Atan(s.bulge);
                ang += atStart ? half : -half;
                return new Vector(Math.Cos(ang), Math.Sin(ang), 0);
            };
            Vertexes r = new Vertexes();
            int n = segs.Count;
            for (int i = 0; i <= n; i++)
            {
                if (i == n && closed) break;
                gPoint p = i < n ? segs[i].a : segs[n - 1].b;
                Vector tin = i > 0 ? tangent(i - 1, false) : (closed ? tangent(n - 1, false) : null), tout = i < n ? tangent(i, true) : null;
                Vector t1 = tin ?? tout, t2 = tout ?? tin;
                gPoint q1 = new gPoint(p.x - t1.y * d, p.y + t1.x * d, p.z), q;
                double den = t1.x * t2.y - t1.y * t2.x;
                if (Math.Abs(den) < 1e-9) q = q1;
                else
                {
                    gPoint q2 = new gPoint(p.x - t2.y * d, p.y + t2.x * d, p.z);
                    double t = ((q2.x - q1.x) * t2.y - (q2.y - q1.y) * t2.x) / den;
                    q = new gPoint(q1.x + t1.x * t, q1.y + t1.y * t, p.z);
                }
                r.Add(new Vertex(q) { Bulge = i < n ? segs[i].bulge : 0 });
            }
            return r;
        }
    }

    /// <summary>A figure that is a path: lines, arcs, circles, ellipses, rectangles, polylines.</summary>
    public abstract class vdCurve : vdFigure
    {
        /// <summary>The path in world coordinates.</summary>
        internal abstract Vertexes Path();
        internal virtual bool ClosedPath => false;
        public virtual gPoint getStartPoint() { Vertexes p = Path(); return p.Count > 0 ? new gPoint(p[0]) : null; }
        public virtual gPoint getEndPoint() { Vertexes p = Path(); return p.Count == 0 ? null : new gPoint(ClosedPath ? p[0] : p[p.Count - 1]); }
        public virtual double Length() { return PolyMath.Length(Path(), ClosedPath); }
        public virtual double Area() { return PolyMath.Area(Path()); }
        /// <summary>Points along the figure in its own coordinates (<see cref="vdFigure.ECSMatrix"/> maps them to world); arcs in <paramref name="arcSegments"/> parts (0: by angle).</summary>
        public virtual gPoints GetSamplePoints(int arcSegments, double precision)
        {
            // The precision argument is ignored in this stub, so how finely arcs are split depends
            // only on arcSegments, whereas VectorDraw uses precision to decide how finely a curve
            // is sampled.
            gPoints pts = PolyMath.Sample(Path(), ClosedPath, arcSegments);
            ECSMatrix.GetInvertion().Transform(pts);
            return pts;
        }
        public gPoint getClosestPointTo(gPoint p) { return PolyMath.Closest(Path(), ClosedPath, p); }
        /// <summary>
        /// The extended argument is ignored and the tolerance is fixed at 1e-6, so in this stub a
        /// point that lies only on the extension of a line or arc counts as off the curve, unlike
        /// VectorDraw, where passing true for extended also accepts points on the curve's
        /// extension.
        /// </summary>
        public bool PointOnCurve(gPoint p, bool extended) { gPoint q = getClosestPointTo(p); return q != null && q.Distance2D(p) < 1e-6; }
        /// <summary>Points dividing the figure into n parts of equal length (the ends excluded; a closed figure's start is one of its n points).</summary>
        public gPoints Divide(int n)
        {
            gPoints r = new gPoints(); double l = Length();
            for (int i = ClosedPath ? 0 : 1; i < n; i++) r.Add(PolyMath.PointAt(Path(), ClosedPath, l * i / n));
            return r;
        }
        public vdPolyline AsPolyline()
        {
            vdPolyline p = new vdPolyline(doc, Path()) { Layer = Layer, PenColor = PenColor, LineType = LineType, LineWeight = LineWeight };
            p.Flag = ClosedPath ? VdConstPlineFlag.PlFlagCLOSE : VdConstPlineFlag.PlFlagOPEN;
            return p;
        }
        internal override IEnumerable<gPoint> OutlinePoints() { return PolyMath.Sample(Path(), ClosedPath, 0); }
    }

    public class vdPolyline : vdCurve
    {
        Vertexes verts = new Vertexes();
        public Vertexes VertexList { get => verts; set => verts = value ?? new Vertexes(); }
        public VdConstPlineFlag Flag { get; set; }
        public VdConstSplineFlag SPlineFlag { get; set; }
        public vdPolyline() { }
        public vdPolyline(vdDocument document) { doc = document; }
        public vdPolyline(vdDocument document, Vertexes v) { doc = document; VertexList = (Vertexes)v.Clone(); }
        public vdPolyline(vdDocument document, gPoints p) { doc = document; VertexList = new Vertexes(p.Select(q => new gPoint(q))); }
        /// <summary>
        /// SPlineFlag is never read in this stub, so a polyline flagged as a spline is still
        /// treated as its straight and bulged segments, whereas VectorDraw draws and measures such
        /// a polyline as a spline fitted to its vertices.
        /// </summary>
        internal override Vertexes Path() { return verts; }
        internal override bool ClosedPath => Flag == VdConstPlineFlag.PlFlagCLOSE;
        public void AppendVertex(gPoint v) { verts.Add(v); }
        public bool HasBulges() { return verts.Cast<Vertex>().Any(v => Math.Abs(v.Bulge) > 1e-12); }
        public void Reverse()
        {
            int n = verts.Count;
            if (n < 2) return;
            double[] b = verts.Cast<Vertex>().Select(v => v.Bulge).ToArray();
            verts.Reverse();
            for (int j = 0; j < n; j++) verts[j].Bulge = j < n - 1 ? -b[n - 2 - j] : (ClosedPath ? -b[n - 1] : 0);
        }
        /// <summary>Segment i as a line or an arc.</summary>
        public vdCurve GetFigureAtSegmentIndex(int i)
        {
            var segs = PolyMath.Segments(verts, ClosedPath).ToList();
            if (i < 0 || i >= segs.Count) return null;
            var s = segs[i];
            vdCurve c;
            if (Math.Abs(s.bulge) < 1e-12) c = new vdLine(doc, new gPoint(s.a), new gPoint(s.b));
            else
            {
                Globals.BulgeArc(s.a, s.b, s.bulge, out gPoint ctr, out double r, out double st, out double sw);
                double en = st + sw;
                if (sw < 0) { double t = st; st = en; en = t; }
                c = new vdArc(doc) { Center = ctr, Radius = r, StartAngle = Norm(st), EndAngle = Norm(en) };
            }
            c.Layer = Layer; c.PenColor = PenColor; c.LineType = LineType; c.LineWeight = LineWeight;
            return c;
        }
        internal static double Norm(double a) { while (a < 0) a += 2 * Math.PI; while (a >= 2 * Math.PI) a -= 2 * Math.PI; return a; }
        /// <summary>Index of the segment that passes within <paramref name="tolerance"/> of the point, or -1.</summary>
        public int SegmentIndexFromPoint(gPoint p, double tolerance)
        {
            int i = 0;
            foreach (var s in PolyMath.Segments(verts, ClosedPath))
            {
                if (PolyMath.Closest(new Vertexes { new Vertex(s.a) { Bulge = s.bulge }, new Vertex(s.b) }, false, p).Distance2D(p) <= tolerance) return i;
                i++;
            }
            return -1;
        }
        /// <summary>Removes the part between two points: this keeps the part before the first, <paramref name="second"/> gets the part after the second (null for a closed polyline, which keeps the rest).</summary>
        public bool Break(gPoint p1, gPoint p2, out vdFigure second)
        {
            second = null;
            double d1 = PolyMath.DistanceAlong(verts, ClosedPath, p1), d2 = PolyMath.DistanceAlong(verts, ClosedPath, p2), l = Length();
            if (d1 > d2) { double t = d1; d1 = d2; d2 = t; }
            doc?.UndoHistory.StoreObject(this);
            if (ClosedPath)
            {
                Vertexes rest = PolyMath.SubPath(verts, true, d2, l);
                Vertexes start = PolyMath.SubPath(verts, true, 0, d1);
                if (rest.Count > 0 && start.Count > 0) rest.RemoveAt(rest.Count - 1);
                rest.AddRange(start);
                VertexList = rest; Flag = VdConstPlineFlag.PlFlagOPEN;
                return rest.Count > 1;
            }
            Vertexes after = PolyMath.SubPath(verts, false, d2, l);
            VertexList = PolyMath.SubPath(verts, false, 0, d1);
            if (after.Count > 1) { vdPolyline p = (vdPolyline)StubFile.CloneObject(this, doc); p.VertexList = after; second = p; }
            return true;
        }
        public override void Transformby(Matrix m)
        {
            bool mirror = m.A00 * m.A11 - m.A01 * m.A10 < 0;
            base.Transformby(m);
            if (mirror) foreach (Vertex v in verts) v.Bulge = -v.Bulge;
        }
    }

    public class vdLine : vdCurve
    {
        public gPoint StartPoint { get; set; } = new gPoint();
        public gPoint EndPoint { get; set; } = new gPoint();
        public vdLine() { }
        public vdLine(vdDocument document) { doc = document; }
        public vdLine(vdDocument document, gPoint start, gPoint end) { doc = document; StartPoint = start; EndPoint = end; }
        internal override Vertexes Path() { return new Vertexes { StartPoint, EndPoint }; }
    }

    public class vdCircle : vdCurve
    {
        public gPoint Center { get; set; } = new gPoint();
        public double Radius { get; set; }
        public vdCircle() { }
        public vdCircle(vdDocument document) { doc = document; }
        public vdCircle(vdDocument document, gPoint center, double radius) { doc = document; Center = center; Radius = radius; }
        public override Matrix ECSMatrix { get { Matrix m = new Matrix(); m.TranslateMatrix(Center); return m; } }
        internal override bool ClosedPath => true;
        internal override Vertexes Path() { return new Vertexes { new Vertex(Center.x + Radius, Center.y, Center.z, 1), new Vertex(Center.x - Radius, Center.y, Center.z, 1) }; }
        public override double Area() { return Math.PI * Radius * Radius; }
        public override double Length() { return 2 * Math.PI * Radius; }
        public override void Transformby(Matrix m) { base.Transformby(m); Radius *= ScaleOf(m); }
    }

    public class vdArc : vdCurve
    {
        public gPoint Center { get; set; } = new gPoint();
        public double Radius { get; set; }
        /// <summary>Angles in radians; the arc runs counter-clockwise from start to end.</summary>
        public double StartAngle { get; set; }
        public double EndAngle { get; set; }
        /// <summary>Drawn clockwise, from the end angle to the start angle (set by <see cref="vdCommandAction.CmdArc"/>).</summary>
        internal bool clockwise;
        public vdArc() { }
        public vdArc(vdDocument document) { doc = document; }
        public vdArc(vdDocument document, gPoint center, double radius, double start, double end) { doc = document; Center = center; Radius = radius; StartAngle = start; EndAngle = end; }
        double Sweep { get { double s = vdPolyline.Norm(EndAngle - StartAngle); return s == 0 ? 2 * Math.PI : s; } }
        public override Matrix ECSMatrix { get { Matrix m = new Matrix(); m.TranslateMatrix(Center); return m; } }
        internal override Vertexes Path()
        {
            gPoint a = Center.Polar(StartAngle, Radius), b = Center.Polar(StartAngle + Sweep, Radius);
            if (Sweep > Math.PI) { gPoint mid = Center.Polar(StartAngle + Sweep / 2, Radius); return new Vertexes { new Vertex(a.x, a.y, a.z, Math.Tan(Sweep / 8)), new Vertex(mid.x, mid.y, mid.z, Math.Tan(Sweep / 8)), b }; }
            return new Vertexes { new Vertex(a.x, a.y, a.z, Math.Tan(Sweep / 4)), b };
        }
        /// <summary>Area of the circular segment between the arc and its chord.</summary>
        public override double Area() { return Radius * Radius * (Sweep - Math.Sin(Sweep)) / 2; }
        public override void Transformby(Matrix m) { base.Transformby(m); double r = RotationOf(m); Radius *= ScaleOf(m); StartAngle = vdPolyline.Norm(StartAngle + r); EndAngle = vdPolyline.Norm(EndAngle + r); }
    }

    public class vdEllipse : vdCurve
    {
        public gPoint Center { get; set; } = new gPoint();
        /// <summary>Half-axes: the radii along the major and the minor axis.</summary>
        public double MajorLength { get; set; }
        public double MinorLength { get; set; }
        /// <summary>Direction of the major axis, radians.</summary>
        public double MajorAngle { get; set; }
        public double StartAngle { get; set; }
        public double EndAngle { get; set; }
        public vdEllipse() { }
        public vdEllipse(vdDocument document) { doc = document; }
        public override Matrix ECSMatrix { get { Matrix m = new Matrix(); m.TranslateMatrix(Center); return m; } }
        bool Full => Math.Abs(vdPolyline.Norm(EndAngle - StartAngle)) < 1e-12;
        internal override bool ClosedPath => Full;
        internal override Vertexes Path()
        {
            double sw = Full ? 2 * Math.PI : vdPolyline.Norm(EndAngle - StartAngle);
            int n = Full ? 72 : Math.Max(4, (int)(sw / (Math.PI / 36)));
            Vertexes v = new Vertexes();
            double a = MajorLength, b = MinorLength, c = Math.Cos(MajorAngle), s = Math.Sin(MajorAngle);
            for (int i = 0; i <= (Full ? n - 1 : n); i++)
            {
                double t = StartAngle + sw * i / n, x = a * Math.Cos(t), y = b * Math.Sin(t);
                v.Add(new gPoint(Center.x + x * c - y * s, Center.y + x * s + y * c, Center.z));
            }
            return v;
        }
        public override double Area() { return Full ? Math.PI * MajorLength * MinorLength : base.Area(); }
        public override void Transformby(Matrix m) { base.Transformby(m); double k = ScaleOf(m); MajorLength *= k; MinorLength *= k; MajorAngle += RotationOf(m); }
    }

    public class vdRect : vdCurve
    {
        public gPoint InsertionPoint { get; set; } = new gPoint();
        public double Width { get; set; }
        public double Height { get; set; }
        public double Rotation { get; set; }
        public vdRect() { }
        public vdRect(vdDocument document) { doc = document; }
        public vdRect(vdDocument document, gPoint insertion, double width, double height, double rotation) { doc = document; InsertionPoint = insertion; Width = width; Height = height; Rotation = rotation; }
        internal override bool ClosedPath => true;
        internal override Vertexes Path()
        {
            double c = Math.Cos(Rotation), s = Math.Sin(Rotation);
            Func<double, double, gPoint> at = (u, w) => new gPoint(InsertionPoint.x + u * c - w * s, InsertionPoint.y + u * s + w * c, InsertionPoint.z);
            return new Vertexes { at(0, 0), at(Width, 0), at(Width, Height), at(0, Height) };
        }
        public override void Transformby(Matrix m) { base.Transformby(m); double k = ScaleOf(m); Width *= k; Height *= k; Rotation += RotationOf(m); }
    }

    public class vdPoint : vdFigure
    {
        public gPoint InsertionPoint { get; set; } = new gPoint();
        public int AlignToViewSize { get; set; }
        public vdPoint() { }
        public vdPoint(vdDocument document) { doc = document; }
        public vdPoint(vdDocument document, gPoint p) { doc = document; InsertionPoint = p; }
    }

    public interface IvdTextCommon
    {
        gPoint InsertionPoint { get; set; }
        double Rotation { get; set; }
        double Height { get; set; }
        string TextString { get; set; }
    }

    /// <summary>Shared part of texts, multiline texts and attributes.</summary>
    public abstract class vdTextFigure : vdFigure, IvdTextCommon
    {
        public virtual string TextString { get; set; } = "";
        public gPoint InsertionPoint { get; set; } = new gPoint();
        public double Height { get; set; } = 1;
        public double Rotation { get; set; }
        public double WidthFactor { get; set; } = 1;
        public VdConstHorJust HorJustify { get; set; }
        public VdConstVerJust VerJustify { get; set; }
        public vdTextstyle Style { get; set; }
        public override void setDocumentDefaults() { base.setDocumentDefaults(); if (doc != null) { Style = doc.ActiveTextStyle; if (Style != null && Style.Height > 0) Height = Style.Height; } }
        /// <summary>Box of the text: width estimated as 0.8 x height per character, placed by the justification.</summary>
        internal override IEnumerable<gPoint> OutlinePoints()
        {
            string[] lines = (TextString ?? "").Split('\n');
            double w = lines.Max(l => l.Length) * Height * 0.8 * WidthFactor, h = Height * lines.Length;
            double dx = HorJustify == VdConstHorJust.VdTextHorCenter ? -w / 2 : HorJustify == VdConstHorJust.VdTextHorRight ? -w : 0;
            double dy = VerJustify == VdConstVerJust.VdTextVerTop ? -h : VerJustify == VdConstVerJust.VdTextVerCen ? -h / 2 : 0;
            double c = Math.Cos(Rotation), s = Math.Sin(Rotation);
            foreach (var (u, v) in new[] { (dx, dy), (dx + w, dy), (dx + w, dy + h), (dx, dy + h) })
                yield return new gPoint(InsertionPoint.x + u * c - v * s, InsertionPoint.y + u * s + v * c, InsertionPoint.z);
        }
        public override void Transformby(Matrix m) { base.Transformby(m); Height *= ScaleOf(m); Rotation += RotationOf(m); }
    }

    public class vdText : vdTextFigure
    {
        public vdText() { }
        public vdText(vdDocument document) { doc = document; }
        public vdText(vdDocument document, string text, gPoint insertion, double height) { doc = document; TextString = text; InsertionPoint = insertion; Height = height; }
    }

    public class vdMText : vdTextFigure
    {
        public double LineSpacingFactor { get; set; } = 1;
        public double BoxWidth { get; set; }
        public vdMText() { }
        public vdMText(vdDocument document) { doc = document; }
    }

    public class vdAttrib : vdTextFigure
    {
        public string TagString { get; set; } = "";
        public string ValueString { get; set; } = "";
        /// <summary>The text shown: the value.</summary>
        [NoSave] public override string TextString { get => ValueString; set => ValueString = value; }
        public bool IsLockedPosition { get; set; }
        public vdAttrib() { }
        public vdAttrib(vdDocument document) { doc = document; }
    }

    public class vdInsert : vdFigure
    {
        vdAttributes attributes;
        public vdBlock Block { get; set; }
        public gPoint InsertionPoint { get; set; } = new gPoint();
        public double Xscale { get; set; } = 1;
        public double Yscale { get; set; } = 1;
        public double Zscale { get; set; } = 1;
        public double Rotation { get; set; }
        public vdAttributes Attributes { get { if (attributes == null) attributes = new vdAttributes(); attributes.doc = doc; return attributes; } }
        public vdInsert() { }
        public vdInsert(vdDocument document) { doc = document; }
        public vdInsert(vdDocument document, vdBlock block, gPoint insertion, double rotation, double xs, double ys, double zs) { doc = document; Block = block; InsertionPoint = insertion; Rotation = rotation; Xscale = xs; Yscale = ys; Zscale = zs; }
        /// <summary>Block coordinates to world: scale, rotate, move to the insertion point.</summary>
        public override Matrix ECSMatrix { get { Matrix m = new Matrix(); m.ScaleMatrix(Xscale, Yscale, Zscale); m.RotateZMatrix(Rotation); m.TranslateMatrix(InsertionPoint); return m; } }
        /// <summary>Makes one attribute per attribute definition (a <see cref="vdAttrib"/> among the block's figures), placed like the insert.</summary>
        public void CreateDefaultAttributes()
        {
            if (Block == null) return;
            Matrix m = ECSMatrix;
            foreach (vdAttrib def in Block.Entities.OfType<vdAttrib>().Where(a => !a.Deleted).ToList())
            {
                vdAttrib a = (vdAttrib)StubFile.CloneObject(def, doc);
                a.Transformby(m);
                Attributes.AddItem(a);
            }
        }
        /// <summary>Copies of the block's figures (without attribute definitions) and of the attributes, placed in world coordinates.</summary>
        public List<vdFigure> Explode()
        {
            List<vdFigure> r = new List<vdFigure>();
            if (Block != null)
                foreach (vdFigure f in Block.Entities.Where(f => !f.Deleted && !(f is vdAttrib)))
                { vdFigure c = (vdFigure)StubFile.CloneObject(f, doc); c.Transformby(ECSMatrix); r.Add(c); }
            foreach (vdAttrib a in Attributes) r.Add(new vdText(doc, a.ValueString, new gPoint(a.InsertionPoint), a.Height) { Layer = a.Layer, PenColor = a.PenColor, Rotation = a.Rotation, HorJustify = a.HorJustify, VerJustify = a.VerJustify });
            return r;
        }
        internal override IEnumerable<gPoint> OutlinePoints()
        {
            List<gPoint> pts = new List<gPoint>();
            if (Block != null) { Box b = Block.BoundingBox(); if (!b.IsEmpty) { b.TransformBy(ECSMatrix); pts.Add(b.Min); pts.Add(b.Max); } }
            foreach (vdAttrib a in Attributes) pts.AddRange(a.OutlinePoints());
            if (pts.Count == 0) pts.Add(InsertionPoint);
            return pts;
        }
        public override void Transformby(Matrix m) { base.Transformby(m); double k = ScaleOf(m); Xscale *= k; Yscale *= k; Zscale *= k; Rotation += RotationOf(m); foreach (vdAttrib a in Attributes) a.Transformby(m); }
    }

    public class vdIntArray : List<int> { }

    /// <summary>A mesh: vertices and faces of four 1-based vertex indices plus a colour index each.</summary>
    public class vdPolyface : vdFigure
    {
        public gPoints VertexList { get; set; } = new gPoints();
        public vdIntArray FaceList { get; set; } = new vdIntArray();
        public ElevatedGradientColors GradientColors { get; set; } = new ElevatedGradientColors();
        public vdPolyface() { }
        public vdPolyface(vdDocument document) { doc = document; }
        public void AddFaceItem(int v1, int v2, int v3, int v4, int color) { FaceList.AddRange(new[] { v1, v2, v3, v4, color }); }
        internal override IEnumerable<gPoint> OutlinePoints() { return VertexList; }
        /// <summary>Box with its lower corner at origin (length along x, width along y), turned by rotation about the origin.</summary>
        public void CreateBox(gPoint origin, double length, double width, double height, double rotation)
        {
            VertexList = new gPoints(); FaceList = new vdIntArray();
            double c = Math.Cos(rotation), s = Math.Sin(rotation);
            foreach (double z in new[] { 0.0, height }) foreach (var (u, v) in new[] { (0.0, 0.0), (length, 0.0), (length, width), (0.0, width) })
                    VertexList.Add(new gPoint(origin.x + u * c - v * s, origin.y + u * s + v * c, origin.z + z));
            int[][] f = { new[] { 1, 4, 3, 2 }, new[] { 5, 6, 7, 8 }, new[] { 1, 2, 6, 5 }, new[] { 2, 3, 7, 6 }, new[] { 3, 4, 8, 7 }, new[] { 4, 1, 5, 8 } };
            foreach (int[] q in f) AddFaceItem(q[0], q[1], q[2], q[3], -1);
        }
        public void CreateSphere(gPoint center, double radius, int slices, int stacks)
        {
            VertexList = new gPoints(); FaceList = new vdIntArray();
            slices = Math.Max(3, slices); stacks = Math.Max(2, stacks);
            for (int i = 0; i <= stacks; i++)
                for (int j = 0; j < slices; j++)
                {
                    double phi = Math.PI * i / stacks - Math.PI / 2, th = 2 * Math.PI * j / slices;
                    VertexList.Add(new gPoint(center.x + radius * Math.Cos(phi) * Math.Cos(th), center.y + radius * Math.Cos(phi) * Math.Sin(th), center.z + radius * Math.Sin(phi)));
                }
            for (int i = 0; i < stacks; i++)
                for (int j = 0; j < slices; j++)
                {
                    int a = i * slices + j + 1, b = i * slices + (j + 1) % slices + 1;
                    AddFaceItem(a, b, b + slices, a + slices, -1);
                }
        }
    }

    public class vd3DFace : vdFigure
    {
        public gPoints VertexList { get; set; } = new gPoints();
        public vd3DFace() { }
        public vd3DFace(vdDocument document, gPoint p1, gPoint p2, gPoint p3, gPoint p4) { doc = document; VertexList = new gPoints { p1, p2, p3, p4 }; }
        internal override IEnumerable<gPoint> OutlinePoints() { return VertexList; }
    }

    public class vdDimension : vdFigure
    {
        public gPoint DefPoint1 { get; set; } = new gPoint();
        public gPoint DefPoint2 { get; set; } = new gPoint();
        public gPoint DefPoint3 { get; set; } = new gPoint();
        public gPoint DefPoint4 { get; set; } = new gPoint();
        public gPoint LinePosition { get; set; } = new gPoint();
        public double TextHeight { get; set; } = 0.18;
        public double ArrowSize { get; set; } = 0.18;
        public int DecimalPrecision { get; set; } = 2;
        public int DimAdec { get; set; }
        public double TextDist { get; set; }
        public double Rotation { get; set; }
        public VdConstDimAngularType AngularType { get; set; }
        public VdConstDimType dimType { get; set; }
        public vdBlock ArrowBlock { get; set; }
        public vdBlock ArrowBlock2 { get; set; }
        public vdFigure ReferenceObj { get; set; }
        public bool TextBackGroundMask { get; set; }
        public vdColor TextBackGroundMaskColor { get; set; }
        public bool LineIsInvisible { get; set; }
        public bool ExtLineVisible { get; set; } = true;
        public vdDimstyle Style { get; set; }
        public vdTextstyle TextStyle { get; set; }
        public vdDimension() { }
        /// <summary>With a document the text style is the document's (001 sets TextStyle.Bold on a new dimension).</summary>
        public vdDimension(vdDocument document) { doc = document; TextStyle = document?.ActiveTextStyle; }
        public override void setDocumentDefaults() { base.setDocumentDefaults(); if (doc != null) { Style = doc.ActiveDimStyle; TextStyle = doc.ActiveTextStyle; } }
        /// <summary>The measured value: distance of the definition points, or for an angular dimension the angle at DefPoint3.</summary>
        public double Measurement => dimType == VdConstDimType.ANGULLAR ? Math.Abs(vdPolyline.Norm(DefPoint3.GetAngle(DefPoint2) - DefPoint3.GetAngle(DefPoint1))) : DefPoint1.Distance2D(DefPoint2);
    }

    public class vdImage : vdFigure
    {
        public vdImageDef ImageDefinition { get; set; }
        public VdConstImg Display { get; set; }
        public gPoint InsertionPoint { get; set; } = new gPoint();
        public double Width { get; set; }
        public double Height { get; set; }
        public double ImageScale { get; set; } = 1;
        public double Rotation { get; set; }
        public vdImage() { }
        public vdImage(vdDocument document) { doc = document; }
        internal override IEnumerable<gPoint> OutlinePoints() { yield return InsertionPoint; yield return InsertionPoint + new gPoint(Width, Height, 0); }
    }

    public class vdLeader : vdFigure
    {
        public enum DimLeaderType { DimLeader = 0, LeaderLineWithText = 1 }
        public Vertexes VertexList { get; set; } = new Vertexes();
        public double ArrowSize { get; set; }
        public DimLeaderType LeaderType { get; set; }
        public vdMText LeaderMText { get; set; }
        public vdLeader() { }
        public vdLeader(vdDocument document) { doc = document; }
    }

    public class vdViewport : vdFigure
    {
        public Matrix World2ViewMatrix { get; set; } = new Matrix();
        public gPoint ViewCenter { get; set; } = new gPoint();
        public double ViewSize { get; set; } = 100;
        public vdRender.Mode RenderMode { get; set; }
        public vdCurve ClipObj { get; set; }
        public double Height { get; set; }
        public double Width { get; set; }
        public gPoint Center { get; set; } = new gPoint();
        public double ViewportScale { get; set; } = 1;
        public vdRender.VdConstPerspectiveMod PerspectiveMod { get; set; }
        public double FocalLength { get; set; } = 50;
        public double LensAngle { get; set; } = 60;
        public bool ShowUCSAxis { get; set; }
        public vdLayers FrozenLayerList { get; } = new vdLayers { owns = false };
        public vdViewport() { }
        public vdViewport(vdDocument document) { doc = document; }
        public void ZoomWindow(gPoint p1, gPoint p2) { ViewCenter = (p1 + p2) / 2; ViewSize = Math.Max(Math.Abs(p2.y - p1.y), 1e-9); }
        internal override IEnumerable<gPoint> OutlinePoints() { yield return Center - new gPoint(Width / 2, Height / 2, 0); yield return Center + new gPoint(Width / 2, Height / 2, 0); }
    }

    public class vdPolyhatch : vdFigure
    {
        public vdPolyCurves PolyCurves { get; } = new vdPolyCurves();
        public vdPolyhatch() { }
        public vdPolyhatch(vdDocument document) { doc = document; }
        internal override IEnumerable<gPoint> OutlinePoints() { return PolyCurves.SelectMany(c => c).SelectMany(c => c.OutlinePoints()); }
    }

    public class vdGroup : vdPrimary, INamedItem
    {
        public string Name { get; set; }
        public vdEntities Items { get; } = new vdEntities { owns = false };
        public vdGroup() { }
        public vdGroup(vdDocument document, string name) { doc = document; Name = name; }
        public bool AddItem(vdFigure f) { return Items.AddItem(f); }
    }
}
