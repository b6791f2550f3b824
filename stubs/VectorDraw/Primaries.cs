// Stand-in for the VectorDraw CAD engine (not the real library): figure base class and table items (layers, blocks, layouts, styles).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.Constants;
using VectorDraw.Render;
using VectorDraw.Actions;
using VectorDraw.Serialize;

namespace VectorDraw.Professional.vdPrimaries
{
    /// <summary>Base of every drawable entity: appearance, bounding box, transformation.</summary>
    public abstract class vdFigure : vdPrimary
    {
        public enum VisibilityEnum { Visible = 0, Invisible = 1, Hide = 1 }
        public enum TransparencyMethodEnum { byLayer = 0, vdTransparencyBlend = 1, TransparentOrder = 2, DWGTRANSPARENCY = 3 }
        public vdLayer Layer { get; set; }
        public vdColor PenColor { get; set; } = new vdColor(vdColor.ColorType.ByLayer);
        public vdLineType LineType { get; set; }
        public VdConstLineWeight LineWeight { get; set; } = VdConstLineWeight.ByLayer;
        public double PenWidth { get; set; }
        public double LineTypeScale { get; set; } = 1;
        public vdHatchProperties HatchProperties { get; set; }
        public VisibilityEnum visibility { get; set; }
        public TransparencyMethodEnum TransparencyMethod { get; set; }
        public string ToolTip { get; set; }
        public string Label { get; set; }
        [NoSave] public bool HighLight { get; set; }
        [NoSave] public bool ShowGrips { get; set; }
        /// <summary>True when the figure is in an entity list of its document.</summary>
        public bool IsDocumentRegister => doc != null && doc.AllEntityLists().Any(l => l.items.Contains(this));
        /// <summary>Maps the figure's own coordinates (as in <see cref="vdCurve.GetSamplePoints"/>) to world coordinates.</summary>
        public virtual Matrix ECSMatrix => new Matrix();
        Box box; List<gPoint> boxOf;
        /// <summary>The box of the outline; the figure hands out the same box (as a caller may have widened it) until its outline changes.</summary>
        public virtual Box BoundingBox
        {
            get
            {
                List<gPoint> pts = OutlinePoints().Select(p => p == null ? null : new gPoint(p)).ToList();
                if (box == null || !pts.SequenceEqual(boxOf)) { box = new Box(); foreach (gPoint p in pts) box.AddPoint(p); boxOf = pts; }
                return box;
            }
        }
        /// <summary>Points (world) that describe the figure's outline; used for boxes, window selection and picking.</summary>
        internal virtual IEnumerable<gPoint> OutlinePoints() { return GetType().GetProperties().Where(p => p.PropertyType == typeof(gPoint) && p.CanWrite).Select(p => (gPoint)p.GetValue(this)).Where(p => p != null); }
        internal bool IsVisibleOn() { return visibility == VisibilityEnum.Visible && (Layer == null || (Layer.On && !Layer.Frozen)); }
        public override void setDocumentDefaults()
        {
            if (doc == null) return;
            Layer = doc.ActiveLayer;
            PenColor = (vdColor)doc.ActivePenColor.Clone();
            LineType = doc.ActiveLineType;
            LineWeight = doc.ActiveLineWeight;
        }
        /// <summary>
        /// Empty in this stub; in VectorDraw, Invalidate redraws the figure's area on screen, but
        /// here no display is refreshed.
        /// </summary>
        public void Invalidate() { }
        /// <summary>
        /// Draws nothing here, while the VectorDraw method renders the figure through the given
        /// render.
        /// </summary>
        public void Draw(vdRender render) { }
        /// <summary>
        /// Draws no grips here, unlike VectorDraw, which draws the figure's grip points through the
        /// render.
        /// </summary>
        public void DrawGrips(vdRender render) { }
        /// <summary>Moves every point of the figure through the matrix (sizes follow its x scale).</summary>
        public virtual void Transformby(Matrix m)
        {
            doc?.UndoHistory.StoreObject(this);
            foreach (PropertyInfo p in GetType().GetProperties().Where(p => p.CanWrite && p.GetIndexParameters().Length == 0))
            {
                object v = p.GetValue(this);
                if (v is Vector) continue;
                if (v is gPoint g) p.SetValue(this, m.Transform(g));
                else if (v is Vertexes vs) m.Transform(vs);
                else if (v is gPoints ps) m.Transform(ps);
            }
        }
        /// <summary>Scale factor of a matrix along x (for radii, heights).</summary>
        internal static double ScaleOf(Matrix m) { Vector v = m.Transform(new Vector(1, 0, 0)); return v.Length(); }
        internal static double RotationOf(Matrix m) { Vector v = m.Transform(new Vector(1, 0, 0)); return Math.Atan2(v.y, v.x); }
    }

    /// <summary>A layer; a change of a layer of the document is stored for undo.</summary>
    public class vdLayer : vdPrimary, INamedItem
    {
        string name; bool frozen, on = true, locked; vdColor penColor = new vdColor(System.Drawing.Color.White); vdLineType lineType; VdConstLineWeight lineWeight = VdConstLineWeight.ByDocument;
        void Set<T>(ref T field, T value) { if (Equals(field, value)) return; if (handle != null) doc?.UndoHistory.StoreObject(this); field = value; }
        public string Name { get => name; set => Set(ref name, value); }
        public bool Frozen { get => frozen; set => Set(ref frozen, value); }
        public bool On { get => on; set => Set(ref on, value); }
        public bool Lock { get => locked; set => Set(ref locked, value); }
        public vdColor PenColor { get => penColor; set => Set(ref penColor, value); }
        public vdLineType LineType { get => lineType; set => Set(ref lineType, value); }
        public VdConstLineWeight LineWeight { get => lineWeight; set => Set(ref lineWeight, value); }
        public vdLayer() { }
        /// <summary>A layer of the document, drawn with the document's default line type (solid).</summary>
        public vdLayer(vdDocument document, string name) { doc = document; Name = name; LineType = document?.LineTypes.Solid; }
        /// <summary>
        /// Empty in this stub; in VectorDraw, invalidating a layer redraws the figures that lie on
        /// it.
        /// </summary>
        public void Invalidate() { }
        /// <summary>The figures of all layouts and blocks of the document that lie on this layer.</summary>
        public vdEntities GetReferenceObjects()
        {
            vdEntities r = new vdEntities();
            if (doc != null) r.items.AddRange(doc.AllEntityLists().SelectMany(l => l.items).Where(f => f.Layer == this && !f.Deleted));
            return r;
        }
        public override string ToString() { return Name; }
    }

    public class vdLayout : vdPrimary, INamedItem
    {
        vdEntities entities;
        vdRender render;
        public string Name { get; set; }
        public vdEntities Entities { get { if (entities == null) entities = new vdEntities(); entities.doc = doc; return entities; } }
        public Matrix World2ViewMatrix { get; set; } = new Matrix();
        public Matrix World2UserMatrix { get; set; } = new Matrix();
        [NoSave] public Matrix User2WorldMatrix => World2UserMatrix.GetInvertion();
        [NoSave] public Matrix View2WorldMatrix => World2ViewMatrix.GetInvertion();
        /// <summary>
        /// Always the identity matrix in this stub, so pixel and view coordinates coincide; in
        /// VectorDraw it depends on the render's pixel size and the view size.
        /// </summary>
        [NoSave] public Matrix Pixel2ViewMatrix => new Matrix();
        public gPoint ViewCenter { get; set; } = new gPoint();
        public double ViewSize { get; set; } = 100;
        public vdViewport ActiveViewPort { get; set; }
        public bool DisableShowPrinterPaper { get; set; }
        public vdRender.VdConstPerspectiveMod PerspectiveMod { get; set; }
        public double FocalLength { get; set; } = 50;
        public double LensAngle { get; set; } = 60;
        public vdRender.Mode RenderMode { get; set; } = vdRender.Mode.Wire2d;
        [NoSave] public vdRender ActiveRender => render ?? (render = new GDIPlusRender(null) { layout = this });
        [NoSave] public vdRender Render => ActiveRender;
        [NoSave] public vdRender ActiveActionRender => ActiveRender;
        vdPrint printer;
        [NoSave] public vdPrint Printer => printer ?? (printer = new vdPrint { layout = this });
        [NoSave] public vdCollection<BaseAction> OverAllActiveActions { get; } = new vdCollection<BaseAction>();
        public vdSectionClips Sections { get; } = new vdSectionClips();
        [NoSave] public bool IsModel => doc != null && doc.Model == this;
        [NoSave] public bool IsActive => doc != null && doc.ActiveLayOut == this;
        public vdLayout() { }
        public vdLayout(vdDocument document, string name) { doc = document; Name = name; }
        public override void SetUnRegisterDocument(vdDocument document) { base.SetUnRegisterDocument(document); Sections.doc = document; Sections.factory = n => new vdSectionClip { Name = n }; }
        public void UCS(vdNamedUCS ucs) { World2UserMatrix = ucs == null ? new Matrix() : ucs.UCSMatrix.GetInvertion(); }
        public Box GetExtents() { return Entities.GetBoundingBox(true, false); }
        public void ZoomWindow(gPoint p1, gPoint p2) { ViewCenter = (p1 + p2) / 2; ViewSize = Math.Max(Math.Abs(p2.y - p1.y), 1e-9); }
        public void SetFromView(vdView view) { ViewCenter = new gPoint(view.ViewCenter); ViewSize = view.ViewSize; World2ViewMatrix = new Matrix(view.World2ViewMatrix); }
        /// <summary>Display only: draws nothing.</summary>
        public void RenderToGraphics(System.Drawing.Graphics g, Box box, int width, int height) { }
        /// <summary>The topmost visible figure that passes within <paramref name="aperture"/> of the point (pixels taken as drawing units).</summary>
        public vdFigure GetEntityFromPoint(System.Drawing.Point pixel, int aperture, bool highlight)
        {
            gPoint p = View2WorldMatrix.Transform(pixel.X, pixel.Y, 0);
            return Entities.Reverse().FirstOrDefault(f => !f.Deleted && f.IsVisibleOn() && vdFigures.PolyMath.DistanceTo(f, p) <= Math.Max(aperture, 1e-6));
        }
    }

    public class vdLayoutSplit : vdLayout { }

    public class vdBlock : vdPrimary, INamedItem
    {
        vdEntities entities;
        public string Name { get; set; }
        public string Label { get; set; }
        public gPoint Origin { get; set; } = new gPoint();
        public vdEntities Entities { get { if (entities == null) entities = new vdEntities(); entities.doc = doc; return entities; } }
        public vdBlock() { }
        public vdBlock(vdDocument document, string name) { doc = document; Name = name; }
        public Box BoundingBox() { return Entities.GetBoundingBox(false, false); }
    }

    public class vdLineType : vdPrimary, INamedItem
    {
        public class LineTypeSegments { public double OverAllLength { get; set; } }
        public string Name { get; set; }
        public bool IsDPIScale { get; set; }
        [NoSave] public LineTypeSegments Segments { get; } = new LineTypeSegments();
        public vdLineType() { }
        public vdLineType(vdDocument document, string name) { doc = document; Name = name; IsDPIScale = name != null && name.StartsWith("DPI", StringComparison.OrdinalIgnoreCase); }
        /// <summary>
        /// Returns an empty line type on every call and ignores this line type's segments, where
        /// VectorDraw builds the line type from its pattern.
        /// </summary>
        public grLineType GetgrLineType() { return new grLineType(); }
        public override string ToString() { return Name; }
    }

    public class vdImageDef : vdPrimary, INamedItem
    {
        public class ImageHolder { public string FileName { get; set; } public void SelectImage(string fileName) { FileName = fileName; } }
        public string Name { get; set; }
        public string FileName { get => Image.FileName; set => Image.FileName = value; }
        [NoSave] public ImageHolder Image { get; } = new ImageHolder();
        public bool Embedded { get; set; }
        /// <summary>Pixel size of the image file (0 when it cannot be read).</summary>
        [NoSave] public double Width => Size().Width;
        [NoSave] public double Height => Size().Height;
        public vdImageDef() { }
        public vdImageDef(vdDocument document, string name) { doc = document; Name = name; }
        System.Drawing.Size Size()
        {
            try { using (var img = System.Drawing.Image.FromFile(FileName)) return img.Size; } catch { return System.Drawing.Size.Empty; }
        }
        /// <summary>
        /// Only sets the flag here; in VectorDraw, embedding reads the image data into the document
        /// so that it is saved with the drawing.
        /// </summary>
        public void EmbedImage() { Embedded = true; }
    }

    public class vdNamedUCS : vdPrimary, INamedItem
    {
        public string Name { get; set; }
        public Matrix UCSMatrix { get; set; } = new Matrix();
        public vdNamedUCS() { }
        public vdNamedUCS(vdDocument document, string name) { doc = document; Name = name; }
    }

    public class vdTextstyle : vdPrimary, INamedItem
    {
        public string Name { get; set; }
        public double Height { get; set; }
        public double WidthFactor { get; set; } = 1;
        public bool Bold { get; set; }
        public string FontFile { get; set; } = "Arial";
        public vdTextstyle() { }
        public vdTextstyle(vdDocument document, string name) { doc = document; Name = name; }
    }

    public class vdDimstyle : vdPrimary, INamedItem
    {
        public string Name { get; set; }
        public short DecimalPrecision { get; set; } = 2;
        public vdColor TextColor { get; set; } = new vdColor(vdColor.ColorType.ByBlock);
        public double TextHeight { get; set; } = 0.18;
        public double ArrowSize { get; set; } = 0.18;
        public VdConstDimTextVerJust TextVerJust { get; set; }
        public vdDimstyle() { }
        public vdDimstyle(vdDocument document, string name) { doc = document; Name = name; }
    }

    public class vdView : vdPrimary, INamedItem
    {
        public string Name { get; set; }
        public gPoint ViewCenter { get; set; } = new gPoint();
        public double ViewSize { get; set; } = 100;
        public Matrix World2ViewMatrix { get; set; } = new Matrix();
        public vdView() { }
        public vdView(vdDocument document, string name) { doc = document; Name = name; }
        public void SetFromLayout(vdLayout l) { ViewCenter = new gPoint(l.ViewCenter); ViewSize = l.ViewSize; World2ViewMatrix = new Matrix(l.World2ViewMatrix); }
    }
}
