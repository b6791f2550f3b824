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

    /// <summary>The framed drawing control (menus, bars, status bar around the drawing area): plain control holding a document.</summary>
    public class vdFramedControl : UserControl
    {
        public enum LayoutStyle { None = 0, vdFramedControlLayoutCrossHair = 1, vdFramedControlLayoutLayoutBar = 2, vdFramedControlLayoutMenus = 4, vdFramedControlLayoutOsnapMode = 8, vdFramedControlLayoutStandardBar = 16, vdFramedControlLayoutToolBars = 32 }
        [Flags] public enum StatusBarOptions { None = 0, All = 0xFF }
        public VectorDrawBaseControl BaseControl { get; } = new VectorDrawBaseControl { Dock = DockStyle.Fill };
        public LayoutStyle Style { get; private set; }
        public StatusBarOptions StatusBar { get; private set; }
        /// <summary>Second child: the panel of bars (a plain tool strip) around the drawing area.</summary>
        public vdFramedControl() { Controls.Add(BaseControl); Panel bars = new Panel { Dock = DockStyle.Bottom, Height = 25 }; bars.Controls.Add(new ToolStrip()); Controls.Add(bars); }
        public void SetLayoutStyle(LayoutStyle style, bool on) { Style = on ? Style | style : Style & ~style; }
        public void SetStatusBarOption(StatusBarOptions option, bool on) { StatusBar = on ? StatusBar | option : StatusBar & ~option; }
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
