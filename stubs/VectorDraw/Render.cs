// Stand-in for the VectorDraw CAD engine (not the real library): render, print and action objects. Display does nothing.
using System;
using System.Collections.Generic;
using System.Drawing;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;

namespace VectorDraw.Actions
{
    /// <summary>Result of a user-input call. Spellings of one meaning are aliases of one value.</summary>
    public enum StatusCode
    {
        Success = 0, Ok = 0, Succed = 0, cmdOk = 0, Normal = 0, Accept = 0, Value = 0,
        Cancel = 1, cmdCancel = 1,
        Error = 2, cmdFail = 2,
        KeyWord = 3, KeywordSelected = 3,
        RightClick = 4,
    }

    /// <summary>A running user action (only its values).</summary>
    public class BaseAction
    {
        public VectorDraw.Render.vdRender Render { get; set; } = new VectorDraw.Render.GDIPlusRender(null);
        public gPoint OrthoPoint { get; set; } = new gPoint();
        public gPoint ReferencePoint { get; set; }
        public Point GdiMousePos { get; set; }
        /// <summary>Whether crossing points are added to the object snap points (setting only).</summary>
        public static OsnapPoints.OsnapCrossPointsAddenum OsnapCrossPointsAddvalue { get; set; }
    }

    /// <summary>The user actions the stand-in starts, one per kind of input asked.</summary>
    public class ActionGetPoint : BaseAction { }
    public class ActionGetRefPoint : ActionGetPoint { }
    public class ActionGetValue : BaseAction { }
    public class ActionGetEntity : BaseAction { }
    public class ActionGetSelection : BaseAction { }
}

namespace VectorDraw.Render
{
    public enum LightType { Directional = 0, Point = 1, Spot = 2 }

    public class RenderSelect
    {
        public enum SelectingMode { Window = 0, Crossing = 1, Last = 2, LAST = 2, vdSelectingModeLast = 2, All = 3, Fence = 4 }
    }

    public class ClipBox { public int Xmin { get; set; } public int Xmax { get; set; } public int Ymin { get; set; } public int Ymax { get; set; } }

    /// <summary>A render target: keeps what is set on it; drawing does nothing.</summary>
    public abstract class vdRender
    {
        public enum Mode { Wire2d = 0, Wire3d = 1, Hide = 2, Shade = 3, ShadeOn = 4, Render = 5 }
        public enum ColorDisplay { FullColor = 0, ForceMonochrome = 1, GrayScale = 2 }
        public enum VdConstPerspectiveMod { PerspectOFF = 0, PerspectON = 1 }
        internal vdLayout layout;
        readonly Stack<Matrix> matrices = new Stack<Matrix>();
        public Graphics graphics { get; set; }
        public Point UpperLeft { get; set; }
        public int Width { get; set; } = 1000;
        public int Height { get; set; } = 1000;
        public gPoint ViewCenter { get; set; } = new gPoint();
        public double ViewSize { get; set; } = 1;
        /// <summary>Drawing units per pixel.</summary>
        public double PixelSize => (layout?.ViewSize ?? ViewSize) / Math.Max(1, Height);
        public ClipBox ClipBounds { get; } = new ClipBox();
        public vdRenderGlobalProperties GlobalProperties { get; } = new vdRenderGlobalProperties();
        public Matrix ProjectionMatrix => layout?.World2ViewMatrix ?? new Matrix();
        public bool Started { get; private set; }
        public void Init() { }
        /// <summary>The stand-in does not draw: <see cref="Started"/> stays false.</summary>
        public void StartDraw() { }
        public void EndDraw() { Started = false; }
        public void PushPenstyle(vdGdiPenStyle style) { }
        public void PopPenstyle() { }
        public void PushMatrix(Matrix m) { matrices.Push(m); }
        public void PushToViewMatrix() { matrices.Push(ProjectionMatrix); }
        public void PopMatrix() { if (matrices.Count > 0) matrices.Pop(); }
        public bool IsBoundaryClip(Box box) { return false; }
    }

    public class GDIPlusRender : vdRender { public GDIPlusRender(Graphics g) { graphics = g; } }

    public class grLineType
    {
        public void DrawLine(object figure, vdRender render, gPoint p1, gPoint p2, int flag, bool a, bool b) { }
    }

    public class vdGdiPenStyle
    {
        public grLineType LineType { get; set; }
        public double LineTypeScale { get; set; } = 1;
        public Color color { get; set; }
    }

    public class PrinterScale { public double Numerator { get; } public double Denominator { get; } public PrinterScale(double n, double d) { Numerator = n; Denominator = d; } }

    /// <summary>Printer settings of a layout; printing writes the layout's figures to the file named by <see cref="PrinterName"/>.</summary>
    public class vdPrint
    {
        internal vdLayout layout;
        public string PrinterName { get; set; }
        public Rectangle paperSize { get; set; }
        public PrinterScale PrintScale { get; set; }
        public Box PrintWindow { get; set; }
        public int Resolution { get; set; }
        public vdRender.ColorDisplay ColorPalette { get; set; }
        public void InitializePreviewFormProperties(bool a, bool b, bool c, bool d) { }
        /// <summary>Writes copies of the layout's figures, as a drawing in the stand-in's own format, to the file <see cref="PrinterName"/>; false when it cannot.</summary>
        public bool PrintOut()
        {
            if (layout == null || string.IsNullOrEmpty(PrinterName)) return false;
            vdDocument page = new vdDocument();
            foreach (vdFigure f in layout.Entities.GetNotDeletedItems()) page.Model.Entities.AddItem((vdFigure)f.Clone(page));
            return page.SaveAs(PrinterName);
        }
    }

    /// <summary>Colours by elevation for a mesh.</summary>
    public class ElevatedGradientColors
    {
        readonly Dictionary<double, Color> colors = new Dictionary<double, Color>();
        public List<double> Elevations { get; set; } = new List<double>();
        public int Count => Elevations.Count;
        public void SetAt(double elevation, Color c) { colors[elevation] = c; }
        public Color this[double elevation] { get { return colors.TryGetValue(elevation, out Color c) ? c : Color.Empty; } set { colors[elevation] = value; } }
        public List<int> ColorsArgb
        {
            get { return Elevations.ConvertAll(e => this[e].ToArgb()); }
            set { for (int i = 0; i < value.Count && i < Elevations.Count; i++) colors[Elevations[i]] = Color.FromArgb(value[i]); }
        }
    }
}
