// Stand-in for the VectorDraw CAD engine (not the real library): geometry types, computed for real.
using System;
using System.Collections.Generic;
using System.Linq;

namespace VectorDraw.Geometry
{
    [Flags]
    public enum OsnapMode { NONE = 0, Off = 0, END = 1, MID = 2, CEN = 4, INS = 8, PER = 16, NEA = 32, INTERS = 64, NODE = 128, QUA = 256, TANG = 512, APPINT = 1024, EXT = 2048, PAR = 4096, DISABLE = 0x10000 }

    public enum OsnapTrackFlag { Off = 0, Vertical = 1, Horizontal = 2 }

    /// <summary>Object snap settings (kept only).</summary>
    public class OsnapPoints { public enum OsnapCrossPointsAddenum { AddNone = 0, AddAll = 1 } }

    /// <summary>Settings of the polyline operations (kept only).</summary>
    public static class PlineOperations
    {
        public enum AdvancedAlgorithm { Default = 0, Advanced = 1 }
        public static AdvancedAlgorithm UseAdvancedAlgorithm { get; set; }
    }

    public class gPoint
    {
        public double x { get; set; }
        public double y { get; set; }
        public double z { get; set; }
        public gPoint() { }
        public gPoint(double x, double y) { this.x = x; this.y = y; }
        public gPoint(double x, double y, double z) { this.x = x; this.y = y; this.z = z; }
        public gPoint(gPoint p) { CopyFrom(p); }
        public double this[int i]
        {
            get { return i == 0 ? x : i == 1 ? y : z; }
            set { if (i == 0) x = value; else if (i == 1) y = value; else z = value; }
        }
        public void SetValue(double x, double y, double z) { this.x = x; this.y = y; this.z = z; }
        public void CopyFrom(gPoint p) { x = p.x; y = p.y; z = p.z; }
        public virtual object Clone() { return new gPoint(x, y, z); }
        public double Distance2D(gPoint p) { return Math.Sqrt((p.x - x) * (p.x - x) + (p.y - y) * (p.y - y)); }
        public double Distance3D(gPoint p) { return Math.Sqrt((p.x - x) * (p.x - x) + (p.y - y) * (p.y - y) + (p.z - z) * (p.z - z)); }
        /// <summary>Angle in radians (0..2pi) of the direction from this point to p in the xy plane.</summary>
        public double GetAngle(gPoint p) { double a = Math.Atan2(p.y - y, p.x - x); return a < 0 ? a + 2 * Math.PI : a; }
        public gPoint Polar(double angle, double dist) { return new gPoint(x + dist * Math.Cos(angle), y + dist * Math.Sin(angle), z); }
        /// <summary>2D distance of this point from the infinite line through p1 and p2.</summary>
        public double DistanceFromLine(gPoint p1, gPoint p2)
        {
            double l = p1.Distance2D(p2);
            if (l < Globals.Epsilon) return Distance2D(p1);
            return Math.Abs((p2.x - p1.x) * (p1.y - y) - (p1.x - x) * (p2.y - p1.y)) / l;
        }
        public bool AreEqual(gPoint p) { return AreEqual(p, Globals.Epsilon); }
        public bool AreEqual(gPoint p, double eps) { return !ReferenceEquals(p, null) && Math.Abs(p.x - x) <= eps && Math.Abs(p.y - y) <= eps && Math.Abs(p.z - z) <= eps; }
        /// <summary>0 when equal, otherwise -1/1 by x, then y, then z.</summary>
        public int Compare(gPoint a, gPoint b)
        {
            if (a.AreEqual(b)) return 0;
            int c = a.x.CompareTo(b.x); if (c == 0) c = a.y.CompareTo(b.y); if (c == 0) c = a.z.CompareTo(b.z);
            return c;
        }
        public static gPoint operator +(gPoint a, gPoint b) { return new gPoint(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector operator -(gPoint a, gPoint b) { return new Vector(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static gPoint operator -(gPoint a) { return new gPoint(-a.x, -a.y, -a.z); }
        public static gPoint operator *(gPoint a, double d) { return new gPoint(a.x * d, a.y * d, a.z * d); }
        public static gPoint operator *(double d, gPoint a) { return a * d; }
        public static gPoint operator /(gPoint a, double d) { return new gPoint(a.x / d, a.y / d, a.z / d); }
        public static bool operator ==(gPoint a, gPoint b) { return ReferenceEquals(a, b) || (!ReferenceEquals(a, null) && !ReferenceEquals(b, null) && a.x == b.x && a.y == b.y && a.z == b.z); }
        public static bool operator !=(gPoint a, gPoint b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is gPoint p && this == p; }
        public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() * 7) ^ (z.GetHashCode() * 13); }
        public override string ToString() { return FormattableString.Invariant($"{x},{y},{z}"); }
    }

    public class Vector : gPoint
    {
        public Vector() { }
        public Vector(double x, double y, double z) : base(x, y, z) { }
        public Vector(gPoint from, gPoint to) : base(to.x - from.x, to.y - from.y, to.z - from.z) { }
        public double Length() { return Math.Sqrt(x * x + y * y + z * z); }
        public void Normalize() { double l = Length(); if (l > 0) SetValue(x / l, y / l, z / l); }
        public void CalculateFrom2Points(gPoint from, gPoint to) { SetValue(to.x - from.x, to.y - from.y, to.z - from.z); }
        /// <summary>Direction angle in the xy plane, radians 0..2pi.</summary>
        public double Angle2DDirection() { double a = Math.Atan2(y, x); return a < 0 ? a + 2 * Math.PI : a; }
        public static Vector CrossProduct(Vector a, Vector b) { return new Vector(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
        public static double DotProduct(Vector a, Vector b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
        public override object Clone() { return new Vector(x, y, z); }
        public static Vector operator *(Vector a, double d) { return new Vector(a.x * d, a.y * d, a.z * d); }
        public static Vector operator *(double d, Vector a) { return a * d; }
        public static Vector operator /(Vector a, double d) { return new Vector(a.x / d, a.y / d, a.z / d); }
        public static Vector operator +(Vector a, Vector b) { return new Vector(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector operator -(Vector a) { return new Vector(-a.x, -a.y, -a.z); }
    }

    /// <summary>A polyline vertex: a point with a bulge (tan of a quarter of the arc angle to the next vertex).</summary>
    public class Vertex : gPoint
    {
        public double Bulge { get; set; }
        public double StartWidth { get; set; }
        public double EndWidth { get; set; }
        public Vertex() { }
        public Vertex(double x, double y, double z) : base(x, y, z) { }
        public Vertex(double x, double y, double z, double bulge) : base(x, y, z) { Bulge = bulge; }
        public Vertex(gPoint p) : base(p) { if (p is Vertex v) { Bulge = v.Bulge; StartWidth = v.StartWidth; EndWidth = v.EndWidth; } }
        public gPoint VertexPoint { get { return new gPoint(x, y, z); } set { CopyFrom(value); } }
        public override object Clone() { return new Vertex(this); }
        public static Vertex operator +(Vertex a, Vector b) { return new Vertex(a.x + b.x, a.y + b.y, a.z + b.z, a.Bulge); }
    }

    /// <summary>Vertices of a polyline. Elements are always stored as <see cref="Vertex"/>; plain points are wrapped.</summary>
    public class Vertexes : List<gPoint>
    {
        public Vertexes() { }
        public Vertexes(int capacity) : base(capacity) { }
        public Vertexes(IEnumerable<gPoint> pts) { AddRange(pts); }
        public new Vertex this[int i] { get { return (Vertex)base[i]; } set { base[i] = value; } }
        public new void Add(gPoint p) { base.Add(p as Vertex ?? new Vertex(p)); }
        public new void AddRange(IEnumerable<gPoint> pts) { foreach (gPoint p in pts.ToList()) Add(p); }
        public new void Insert(int i, gPoint p) { base.Insert(i, p as Vertex ?? new Vertex(p)); }
        public void InsertAt(int i, gPoint p) { Insert(i, p); }
        public object Clone() { Vertexes c = new Vertexes(); foreach (Vertex v in this) c.Add(new Vertex(v)); return c; }
        public bool IsClosed() { return Count > 2 && base[0].AreEqual(base[Count - 1]); }
        public int FindVertexPoint(gPoint p) { for (int i = 0; i < Count; i++) if (base[i].AreEqual(p)) return i; return -1; }
        public bool SelfIntersect() { return Globals.SelfIntersect(this, IsClosed()); }
    }

    public class gPoints : List<gPoint>
    {
        public gPoints() { }
        public gPoints(int capacity) : base(capacity) { }
        public gPoints(IEnumerable<gPoint> pts) : base(pts) { }
        public bool IsClosed() { return Count > 2 && this[0].AreEqual(this[Count - 1]); }
        public double Length() { double l = 0; for (int i = 1; i < Count; i++) l += this[i - 1].Distance3D(this[i]); return l; }
        public gPoints Clone() { gPoints c = new gPoints(); foreach (gPoint p in this) c.Add(new gPoint(p)); return c; }
        public Box GetBox() { Box b = new Box(); foreach (gPoint p in this) b.AddPoint(p); return b; }
        public void makeClosed() { if (Count > 1 && !IsClosed()) Add(new gPoint(this[0])); }
        public void RemoveEqualPoints() { for (int i = Count - 1; i > 0; i--) if (this[i].AreEqual(this[i - 1])) RemoveAt(i); }
        /// <summary>The closed outer boundary of the points (their convex hull, counter-clockwise).</summary>
        public gPoints GetOutlineBoundary()
        {
            List<gPoint> s = this.Distinct().OrderBy(p => p.x).ThenBy(p => p.y).ToList();
            gPoints h = new gPoints();
            if (s.Count < 3) { h.AddRange(s); h.makeClosed(); return h; }
            Func<gPoint, gPoint, gPoint, double> cr = (o, a, b) => (a.x - o.x) * (b.y - o.y) - (a.y - o.y) * (b.x - o.x);
            for (int pass = 0; pass < 2; pass++)
            {
                int start = h.Count;
                foreach (gPoint p in s)
                {
                    while (h.Count >= start + 2 && cr(h[h.Count - 2], h[h.Count - 1], p) <= 0) h.RemoveAt(h.Count - 1);
                    h.Add(p);
                }
                h.RemoveAt(h.Count - 1);
                s.Reverse();
            }
            h.makeClosed();
            return h;
        }
    }

    /// <summary>4x4 matrix for column vectors (p' = M p); the translation is A03/A13/A23.</summary>
    public class Matrix
    {
        internal double[,] m = new double[4, 4];
        public Matrix() { IdentityMatrix(); }
        public Matrix(Matrix o) { Array.Copy(o.m, m, 16); }
        public double A00 { get => m[0, 0]; set => m[0, 0] = value; }
        public double A01 { get => m[0, 1]; set => m[0, 1] = value; }
        public double A02 { get => m[0, 2]; set => m[0, 2] = value; }
        public double A03 { get => m[0, 3]; set => m[0, 3] = value; }
        public double A10 { get => m[1, 0]; set => m[1, 0] = value; }
        public double A11 { get => m[1, 1]; set => m[1, 1] = value; }
        public double A12 { get => m[1, 2]; set => m[1, 2] = value; }
        public double A13 { get => m[1, 3]; set => m[1, 3] = value; }
        public double A20 { get => m[2, 0]; set => m[2, 0] = value; }
        public double A21 { get => m[2, 1]; set => m[2, 1] = value; }
        public double A22 { get => m[2, 2]; set => m[2, 2] = value; }
        public double A23 { get => m[2, 3]; set => m[2, 3] = value; }
        public double A30 { get => m[3, 0]; set => m[3, 0] = value; }
        public double A31 { get => m[3, 1]; set => m[3, 1] = value; }
        public double A32 { get => m[3, 2]; set => m[3, 2] = value; }
        public double A33 { get => m[3, 3]; set => m[3, 3] = value; }
        [Serialize.NoSave] public gPoint Offset { get => new gPoint(A03, A13, A23); set { A03 = value.x; A13 = value.y; A23 = value.z; } }
        public void IdentityMatrix() { m = new double[4, 4]; for (int i = 0; i < 4; i++) m[i, i] = 1; }
        public bool IsIdentity() { return this == new Matrix(); }
        /// <summary>this = o * this: the transformation o is applied after the current one.</summary>
        public void Multiply(Matrix o)
        {
            double[,] r = new double[4, 4];
            for (int i = 0; i < 4; i++) for (int j = 0; j < 4; j++) for (int k = 0; k < 4; k++) r[i, j] += o.m[i, k] * m[k, j];
            m = r;
        }
        static Matrix Make(double a00, double a01, double a02, double a10, double a11, double a12, double a20, double a21, double a22)
        {
            Matrix r = new Matrix();
            r.A00 = a00; r.A01 = a01; r.A02 = a02; r.A10 = a10; r.A11 = a11; r.A12 = a12; r.A20 = a20; r.A21 = a21; r.A22 = a22;
            return r;
        }
        public void TranslateMatrix(gPoint p) { TranslateMatrix(p.x, p.y, p.z); }
        public void TranslateMatrix(double dx, double dy, double dz) { Matrix t = new Matrix(); t.A03 = dx; t.A13 = dy; t.A23 = dz; Multiply(t); }
        public void ScaleMatrix(double sx, double sy, double sz) { Multiply(Make(sx, 0, 0, 0, sy, 0, 0, 0, sz)); }
        public void RotateXMatrix(double a) { double c = Math.Cos(a), s = Math.Sin(a); Multiply(Make(1, 0, 0, 0, c, -s, 0, s, c)); }
        public void RotateYMatrix(double a) { double c = Math.Cos(a), s = Math.Sin(a); Multiply(Make(c, 0, s, 0, 1, 0, -s, 0, c)); }
        public void RotateZMatrix(double a) { double c = Math.Cos(a), s = Math.Sin(a); Multiply(Make(c, -s, 0, s, c, 0, 0, 0, 1)); }
        /// <summary>Coordinate system with the given origin, x axis and y axis (z = x cross y): maps local to world.</summary>
        public void SetFrom(gPoint origin, Vector xAxis, Vector yAxis)
        {
            Vector xa = new Vector(xAxis.x, xAxis.y, xAxis.z); xa.Normalize();
            Vector za = Vector.CrossProduct(xa, yAxis); za.Normalize();
            Vector ya = Vector.CrossProduct(za, xa);
            IdentityMatrix();
            A00 = xa.x; A10 = xa.y; A20 = xa.z; A01 = ya.x; A11 = ya.y; A21 = ya.z; A02 = za.x; A12 = za.y; A22 = za.z;
            A03 = origin.x; A13 = origin.y; A23 = origin.z;
        }
        /// <summary>World-to-view rotation for a view direction given by azimuth, tilt and twist (radians).</summary>
        public void SetToViewAngles(double azimuth, double tilt, double twist)
        {
            IdentityMatrix();
            RotateZMatrix(-azimuth);
            RotateXMatrix(-tilt);
            RotateZMatrix(twist);
        }
        /// <summary>Reverse of <see cref="SetToViewAngles"/>: the view direction and its angles.</summary>
        public void GetWorldToViewProperties(out Vector viewDir, out double azimuth, out double tilt, out double twist)
        {
            // M = Rz(twist) * Rx(-tilt) * Rz(-azimuth): its last row is (sin t sin a, -sin t cos a, cos t)
            tilt = Math.Acos(Math.Max(-1, Math.Min(1, A22)));
            if (Math.Abs(Math.Sin(tilt)) > 1e-12) { azimuth = Math.Atan2(A20, -A21); twist = Math.Atan2(-A02, A12); }
            else { azimuth = 0; twist = Math.Atan2(A10, A00); }
            viewDir = new Vector(A20, A21, A22);
        }
        public gPoint Transform(double x, double y, double z)
        {
            return new gPoint(m[0, 0] * x + m[0, 1] * y + m[0, 2] * z + m[0, 3], m[1, 0] * x + m[1, 1] * y + m[1, 2] * z + m[1, 3], m[2, 0] * x + m[2, 1] * y + m[2, 2] * z + m[2, 3]);
        }
        public gPoint Transform(gPoint p) { gPoint r = Transform(p.x, p.y, p.z); if (p is Vertex v) return new Vertex(r.x, r.y, r.z, v.Bulge); return r; }
        public void Transform(gPoints pts) { foreach (gPoint p in pts) p.CopyFrom(Transform(p)); }
        public void Transform(Vertexes pts) { foreach (gPoint p in pts) p.CopyFrom(Transform(p)); }
        public Vector Transform(Vector v) { gPoint a = Transform(v.x, v.y, v.z), o = Transform(0, 0, 0); return new Vector(a.x - o.x, a.y - o.y, a.z - o.z); }
        /// <summary>Transform with perspective division by the fourth row.</summary>
        public gPoint projectTransform(double x, double y, double z)
        {
            gPoint r = Transform(x, y, z);
            double w = m[3, 0] * x + m[3, 1] * y + m[3, 2] * z + m[3, 3];
            return w != 0 && w != 1 ? r / w : r;
        }
        public Matrix GetInvertion()
        {
            double[,] a = (double[,])m.Clone(), inv = new Matrix().m;
            for (int c = 0; c < 4; c++)
            {
                int p = c;
                for (int r = c + 1; r < 4; r++) if (Math.Abs(a[r, c]) > Math.Abs(a[p, c])) p = r;
                if (Math.Abs(a[p, c]) < 1e-300) return new Matrix();
                for (int k = 0; k < 4; k++) { double t = a[c, k]; a[c, k] = a[p, k]; a[p, k] = t; t = inv[c, k]; inv[c, k] = inv[p, k]; inv[p, k] = t; }
                double d = a[c, c];
                for (int k = 0; k < 4; k++) { a[c, k] /= d; inv[c, k] /= d; }
                for (int r = 0; r < 4; r++)
                {
                    if (r == c) continue;
                    double f = a[r, c];
                    for (int k = 0; k < 4; k++) { a[r, k] -= f * a[c, k]; inv[r, k] -= f * inv[c, k]; }
                }
            }
            Matrix res = new Matrix(); res.m = inv; return res;
        }
        public void Invert() { m = GetInvertion().m; }
        public static bool operator ==(Matrix a, Matrix b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return false;
            for (int i = 0; i < 4; i++) for (int j = 0; j < 4; j++) if (Math.Abs(a.m[i, j] - b.m[i, j]) > 1e-9) return false;
            return true;
        }
        public static bool operator !=(Matrix a, Matrix b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is Matrix o && this == o; }
        public override int GetHashCode() { return 0; }
    }

    public class Box
    {
        public gPoint Min { get; set; }
        public gPoint Max { get; set; }
        public Box() { }
        public Box(gPoint a, gPoint b) { AddPoint(a); AddPoint(b); }
        public Box(Box b) { AddBox(b); }
        [Serialize.NoSave] public bool IsEmpty => Min == null;
        public double Left => Min?.x ?? 0;
        public double Right => Max?.x ?? 0;
        public double Bottom => Min?.y ?? 0;
        public double Top => Max?.y ?? 0;
        public double ZMin => Min?.z ?? 0;
        public double ZMax => Max?.z ?? 0;
        public double Width => Right - Left;
        public double Height => Top - Bottom;
        public gPoint UpperLeft => new gPoint(Left, Top, ZMin);
        public gPoint LowerRight => new gPoint(Right, Bottom, ZMin);
        public gPoint UpperRight => new gPoint(Right, Top, ZMin);
        public gPoint LowerLeft => new gPoint(Left, Bottom, ZMin);
        public gPoint MidPoint => IsEmpty ? new gPoint() : (Min + Max) / 2;
        public void AddPoint(gPoint p)
        {
            if (p == null) return;
            if (Min == null) { Min = new gPoint(p); Max = new gPoint(p); return; }
            Min = new gPoint(Math.Min(Min.x, p.x), Math.Min(Min.y, p.y), Math.Min(Min.z, p.z));
            Max = new gPoint(Math.Max(Max.x, p.x), Math.Max(Max.y, p.y), Math.Max(Max.z, p.z));
        }
        public void AddBox(Box b) { if (b != null && !b.IsEmpty) { AddPoint(b.Min); AddPoint(b.Max); } }
        /// <summary>Grows the box by w on every side in plan; its heights stay (a flat box stays flat).</summary>
        public void AddWidth(double w) { if (IsEmpty) return; Min = Min - new gPoint(w, w, 0); Max = Max + new gPoint(w, w, 0); }
        public bool PointInBox(gPoint p) { return !IsEmpty && p.x >= Left && p.x <= Right && p.y >= Bottom && p.y <= Top; }
        public void TransformBy(Matrix mat)
        {
            if (IsEmpty) return;
            gPoint a = Min, b = Max; Min = Max = null;
            foreach (double x in new[] { a.x, b.x }) foreach (double y in new[] { a.y, b.y }) foreach (double z in new[] { a.z, b.z }) AddPoint(mat.Transform(x, y, z));
        }
        public static bool operator ==(Box a, Box b) { return ReferenceEquals(a, b) || (!ReferenceEquals(a, null) && !ReferenceEquals(b, null) && a.Min == b.Min && a.Max == b.Max); }
        public static bool operator !=(Box a, Box b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is Box b && this == b; }
        public override int GetHashCode() { return 0; }
    }

    public static class Globals
    {
        public const double Epsilon = 1e-9;
        public static double DegreesToRadians(double d) { return d * Math.PI / 180.0; }
        public static double RadiansToDegrees(double r) { return r * 180.0 / Math.PI; }
        /// <summary>The arc from <paramref name="p1"/> to <paramref name="p2"/> through <paramref name="p3"/> (xy plane, z of the first point); false when the points are collinear.</summary>
        public static bool ArcFrom3Points(gPoint p1, gPoint p2, gPoint p3, out gPoint center, out double radius, out double startAngle, out double endAngle)
        {
            center = null; radius = startAngle = endAngle = 0;
            double d = 2 * (p1.x * (p2.y - p3.y) + p2.x * (p3.y - p1.y) + p3.x * (p1.y - p2.y));
            if (Math.Abs(d) < Epsilon) return false;
            double s1 = p1.x * p1.x + p1.y * p1.y, s2 = p2.x * p2.x + p2.y * p2.y, s3 = p3.x * p3.x + p3.y * p3.y;
            center = new gPoint((s1 * (p2.y - p3.y) + s2 * (p3.y - p1.y) + s3 * (p1.y - p2.y)) / d, (s1 * (p3.x - p2.x) + s2 * (p1.x - p3.x) + s3 * (p2.x - p1.x)) / d, p1.z);
            radius = center.Distance2D(p1);
            // the arc runs counter-clockwise from start to end; when p1, p3, p2 turn clockwise, p2 is its start
            bool ccw = d < 0;
            startAngle = center.GetAngle(ccw ? p1 : p2);
            endAngle = center.GetAngle(ccw ? p2 : p1);
            return true;
        }
        /// <summary>Centre, radius, start angle and signed sweep of the arc that a bulge makes from a to b.</summary>
        public static void BulgeArc(gPoint a, gPoint b, double bulge, out gPoint center, out double radius, out double startAngle, out double sweep)
        {
            sweep = 4 * Math.Atan(bulge);
            double c = a.Distance2D(b);
            radius = c / (2 * Math.Abs(Math.Sin(sweep / 2)));
            double h = radius * Math.Cos(sweep / 2) * Math.Sign(bulge);     // distance mid-chord to centre, left of a->b
            gPoint mid = (a + b) / 2;
            center = new gPoint(mid.x - h * (b.y - a.y) / c, mid.y + h * (b.x - a.x) / c, a.z);
            startAngle = center.GetAngle(a);
        }
        public static bool SegmentsCross(gPoint a, gPoint b, gPoint c, gPoint d, out gPoint ip)
        {
            ip = null;
            double den = (b.x - a.x) * (d.y - c.y) - (b.y - a.y) * (d.x - c.x);
            if (Math.Abs(den) < 1e-15) return false;
            double t = ((c.x - a.x) * (d.y - c.y) - (c.y - a.y) * (d.x - c.x)) / den, u = ((c.x - a.x) * (b.y - a.y) - (c.y - a.y) * (b.x - a.x)) / den;
            if (t < -Epsilon || t > 1 + Epsilon || u < -Epsilon || u > 1 + Epsilon) return false;
            ip = new gPoint(a.x + t * (b.x - a.x), a.y + t * (b.y - a.y), a.z + t * (b.z - a.z));
            return true;
        }
        internal static bool SelfIntersect(IList<gPoint> p, bool closed)
        {
            int n = p.Count - 1;
            for (int i = 0; i < n; i++)
                for (int j = i + 2; j < n; j++)
                {
                    if (closed && i == 0 && j == n - 1) continue;
                    if (SegmentsCross(p[i], p[i + 1], p[j], p[j + 1], out _)) return true;
                }
            return false;
        }
    }
}
