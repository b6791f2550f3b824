// Stand-in for the VectorDraw CAD engine (not the real library): components and controls. They hold a document; display does nothing.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using VectorDraw.Professional.vdObjects;

namespace VectorDraw.Professional.Components
{
    /// <summary>A document without a window.</summary>
    public class vdDocumentComponent : Component
    {
        public vdDocument Document { get; } = new vdDocument();
        public vdDocumentComponent() { }
        public vdDocumentComponent(IContainer container) { container?.Add(this); }
    }
}

namespace VectorDraw.Professional.Control
{
    public delegate void vdMouseEventHandler(MouseEventArgs e, ref bool cancel);

    /// <summary>The drawing area: a plain control holding a document.</summary>
    public class VectorDrawBaseControl : UserControl
    {
        public event vdMouseEventHandler vdMouseDown;
        public event vdMouseEventHandler vdMouseMove;
        public vdDocument ActiveDocument { get; } = new vdDocument();
        protected override void OnMouseDown(MouseEventArgs e) { bool cancel = false; vdMouseDown?.Invoke(e, ref cancel); if (!cancel) base.OnMouseDown(e); }
        protected override void OnMouseMove(MouseEventArgs e) { bool cancel = false; vdMouseMove?.Invoke(e, ref cancel); if (!cancel) base.OnMouseMove(e); }
    }
}

namespace VectorDraw.Professional.Dialogs
{
    /// <summary>Colour dialog: shows nothing; OK keeps the colour given.</summary>
    public class frmColor : Form
    {
        public vdColor SelectedColor { get; set; }
        public frmColor(vdColor color) { SelectedColor = color; DialogResult = DialogResult.OK; }
    }
}

namespace vdControls
{
    using VectorDraw.Professional.Control;
    using VectorDraw.Professional.vdCollections;

    /// <summary>The framed drawing control (menus, bars, status bar around the drawing area): plain control holding a document.</summary>
    public class vdFramedControl : UserControl
    {
        public enum LayoutStyle { None = 0, vdFramedControlLayoutCrossHair = 1, vdFramedControlLayoutLayoutBar = 2, vdFramedControlLayoutMenus = 4, vdFramedControlLayoutOsnapMode = 8, vdFramedControlLayoutStandardBar = 16, vdFramedControlLayoutToolBars = 32 }
        [Flags] public enum StatusBarOptions { None = 0, All = 0xFF }
        public VectorDrawBaseControl BaseControl { get; } = new VectorDrawBaseControl { Dock = DockStyle.Fill };
        public LayoutStyle Style { get; private set; }
        public StatusBarOptions StatusBar { get; private set; }
        public vdCommandLine CommandLine { get; }
        /// <summary>Second child: the panel of bars (a plain tool strip) around the drawing area.</summary>
        public vdFramedControl() { CommandLine = new vdCommandLine(BaseControl.ActiveDocument); Controls.Add(BaseControl); Panel bars = new Panel { Dock = DockStyle.Bottom, Height = 25 }; bars.Controls.Add(new ToolStrip()); Controls.Add(bars); }
        public void SetLayoutStyle(LayoutStyle style, bool on) { Style = on ? Style | style : Style & ~style; }
        public void SetStatusBarOption(StatusBarOptions option, bool on) { StatusBar = on ? StatusBar | option : StatusBar & ~option; }
    }

    /// <summary>
    /// The command line of the framed control: runs a command on its document by the name a user types (any case).
    /// The stand-in knows LINE, PLINE, CIRCLE, ARC, MOVE, COPY, ROTATE, SCALE, ERASE, EXPLODE, UNDO, REDO and ZOOM
    /// (extents) and their short names; their input comes from the document's answers, the figures to change from the
    /// grip selection or, when that is empty, from an answered selection. Another name is reported on the prompt.
    /// </summary>
    public class vdCommandLine : UserControl
    {
        readonly vdDocument doc;
        public vdCommandLine(vdDocument document) { doc = document; }
        vdSelection Selection() { vdSelection grips = doc.GetGripSelection(); return grips.Count > 0 ? grips : doc.ActionUtility.getUserSelection(); }
        public bool ExecuteCommand(string command)
        {
            vdCommandAction c = doc.CommandAction;
            switch ((command ?? "").Trim().ToUpperInvariant())
            {
                case "LINE": case "L": return c.CmdLine(null, null);
                case "PLINE": case "PL": case "POLYLINE": return c.CmdPolyLine(null);
                case "CIRCLE": case "C": return c.CmdCircle(null, null);
                case "ARC": case "A": return c.CmdArc(null, null, null, null);
                case "MOVE": case "M": return c.CmdMove(Selection(), null, null);
                case "COPY": case "CO": return c.CmdCopy(Selection(), null, null);
                case "ROTATE": case "RO": return c.CmdRotate(Selection(), null, null);
                case "SCALE": case "SC": return c.CmdScale(Selection(), null, null);
                case "ERASE": case "E": return c.CmdErase(Selection());
                case "EXPLODE": case "X": return c.CmdExplode(Selection());
                case "UNDO": case "U": c.Undo(null); return true;
                case "REDO": c.Redo(); return true;
                case "ZOOM": case "Z": c.Zoom("E", null, null); return true;
                default: doc.Prompt("Unknown command: " + command); doc.Prompt(null); return false;
            }
        }
    }
}

namespace vdRay
{
    public class Radiosity { public bool UseRadiosity { get; set; } }

    /// <summary>Photorealistic renderer: a plain control holding a document; rendering reports start and stop and draws nothing.</summary>
    public class vdRayComponent : UserControl
    {
        public delegate void ProgressEventHandler(object sender, int percent, string jobDescription);
        public delegate void ProgressStartEventHandler(object sender, string jobDescription, int meterLimit);
        public delegate void ProgressStopEventHandler(object sender, string jobDescription);
        [Flags] public enum RenderFlagsEnum { None = 0, ObjectColors = 1, PixelShading = 2 }
        public event ProgressEventHandler OnProgress;
        public event ProgressStartEventHandler OnProgressStart;
        public event ProgressStopEventHandler OnProgressStop;
        public event vdDocument.GenericErrorEventHandler OnError;
        public vdDocument Document { get; set; }
        public Radiosity Radiosity { get; set; } = new Radiosity();
        public bool Antialiasing { get; set; }
        public RenderFlagsEnum RenderFlags { get; set; }
        public double FocalLength { get; set; }
        public double LensAngle { get; set; }
        public int RenderHeight { get; set; }
        public int RenderWidth { get; set; }
        public string ResourcesDllName { get; set; }
        /// <summary>Renders nothing: reports an error when there is no document, else start, 100 % and stop.</summary>
        public void RenderDocumentModel(object view)
        {
            if (Document == null) { OnError?.Invoke(this, "RenderDocumentModel", "no document"); return; }
            OnProgressStart?.Invoke(this, "Render", 100);
            OnProgress?.Invoke(this, 100, "Render");
            OnProgressStop?.Invoke(this, "Render");
        }
        public void Stop() { }
    }
}
