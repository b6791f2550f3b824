// Stand-in for the VectorDraw CAD engine (not the real library): base objects, handles, colours, filters, undo.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Professional.Constants;
using VectorDraw.Serialize;

namespace VectorDraw.Professional.UndoRedo
{
    /// <summary>One entry of the undo stack: an object and its state before a change (or a group mark).</summary>
    public class PropertyValue
    {
        public object PropObject { get; internal set; }
        public string PropName { get; internal set; }
        public object Value { get; internal set; }
        internal object Owner;
        public PropertyValue(object propObject, string propName, object value) { PropObject = propObject; PropName = propName; Value = value; }
    }

    public class UndoStack : Stack<PropertyValue>
    {
        public bool TryPop(out PropertyValue value) { value = Count > 0 ? Pop() : null; return value != null; }
    }
}

namespace VectorDraw.Professional.vdObjects
{
    using VectorDraw.Professional.UndoRedo;

    public abstract class vdBaseObject
    {
        internal vdDocument doc;
        public virtual void SetUnRegisterDocument(vdDocument document) { doc = document; }
    }

    public abstract class vdObject : vdBaseObject { }

    /// <summary>Everything with a handle and extended properties: table items and figures.</summary>
    public abstract class vdPrimary : vdObject
    {
        internal vdHandle handle;
        vdXProperties xprops;
        bool deleted;
        [NoSave] public vdDocument Document => doc;
        [NoSave] public vdHandle Handle { get { if (handle == null && doc != null) doc.Register(this); return handle; } }
        public vdXProperties XProperties => xprops ?? (xprops = new vdXProperties());
        public bool Deleted
        {
            get { return deleted; }
            set { if (deleted != value) { doc?.UndoHistory.StoreObject(this); deleted = value; } }
        }
        /// <summary>
        /// Does nothing in this stub; in VectorDraw, Update recalculates the object's derived data,
        /// such as its drawing geometry, after its properties change.
        /// </summary>
        public virtual void Update() { }
        /// <summary>Takes the document's current settings (layer, colour, ...).</summary>
        public virtual void setDocumentDefaults() { }
        /// <summary>A copy with the same values (and a new handle) for the given document.</summary>
        public virtual vdPrimary Clone(vdDocument document) { return (vdPrimary)StubFile.CloneObject(this, document ?? doc); }
        /// <summary>The kind of object (its class name), not its identity.</summary>
        public override string ToString() { return GetType().Name; }
    }

    /// <summary>A handle: a number unique within its document, kept in the drawing file.</summary>
    public class vdHandle
    {
        public ulong Value { get; }
        public vdHandle(ulong value) { Value = value; }
        public vdHandle(vdHandle h) { Value = h.Value; }
        public string ToStringValue() { return Value.ToString("X"); }
        public override string ToString() { return Value.ToString(); }
        public static bool operator ==(vdHandle a, vdHandle b) { return ReferenceEquals(a, b) || (!ReferenceEquals(a, null) && !ReferenceEquals(b, null) && a.Value == b.Value); }
        public static bool operator !=(vdHandle a, vdHandle b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is vdHandle h && h.Value == Value; }
        public override int GetHashCode() { return Value.GetHashCode(); }
    }

    public class vdColor
    {
        public enum ColorType { ByLayer = 256, ByBlock = 0, vdColorBackground = 1000, Maroon = 1001, ACI197 = 197, White = 7, Red = 1, Yellow = 2, Green = 3, Cyan = 4, Blue = 5, Magenta = 6 }
        public Color SystemColor { get; set; } = Color.White;
        public int ColorIndex { get; set; } = -1;
        public byte AlphaBlending { get; set; } = 255;
        public bool ByLayer { get; set; }
        public bool ByBlock { get; set; }
        public short OldColorIndex { get; set; }
        [NoSave] public vdPalette Palette { get; set; }
        public vdColor() { }
        public vdColor(Color c) { SystemColor = c; }
        public vdColor(Color c, byte alpha) { SystemColor = c; AlphaBlending = alpha; }
        public vdColor(ColorType t)
        {
            if (t == ColorType.ByLayer) ByLayer = true;
            else if (t == ColorType.ByBlock) ByBlock = true;
            else if (t == ColorType.vdColorBackground) SystemColor = Color.Black;
            else if (t == ColorType.Maroon) SystemColor = Color.Maroon;
            else { ColorIndex = (int)t; SystemColor = IndexToColor((int)t); }
        }
        public void FromSystemColor(Color c) { SystemColor = c; ByLayer = ByBlock = false; ColorIndex = -1; }
        public Color AsSystemColor() { return SystemColor; }
        public object Clone() { return MemberwiseClone(); }
        /// <summary>Colour of an index of the 256-colour palette (1..7 the basic colours, else a grey/hue ramp).</summary>
        internal static Color IndexToColor(int i)
        {
            Color[] basic = { Color.Black, Color.Red, Color.Yellow, Color.Lime, Color.Cyan, Color.Blue, Color.Magenta, Color.White, Color.Gray, Color.LightGray };
            if (i >= 0 && i < basic.Length) return basic[i];
            if (i >= 250) return Color.FromArgb(51 * (i - 250), 51 * (i - 250), 51 * (i - 250));
            int h = (i - 10) / 10 * 15, v = 255 - (i % 10) / 2 * 40;
            double f = (h % 60) / 60.0; int a = (int)(v * (1 - f)), b = (int)(v * f);
            switch (h / 60 % 6) { case 0: return Color.FromArgb(v, b, 0); case 1: return Color.FromArgb(a, v, 0); case 2: return Color.FromArgb(0, v, b); case 3: return Color.FromArgb(0, a, v); case 4: return Color.FromArgb(b, 0, v); default: return Color.FromArgb(v, 0, a); }
        }
        public static bool operator ==(vdColor a, vdColor b) { return ReferenceEquals(a, b) || (!ReferenceEquals(a, null) && !ReferenceEquals(b, null) && a.SystemColor.ToArgb() == b.SystemColor.ToArgb() && a.ByLayer == b.ByLayer && a.ByBlock == b.ByBlock && a.AlphaBlending == b.AlphaBlending && a.ColorIndex == b.ColorIndex); }
        public static bool operator !=(vdColor a, vdColor b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is vdColor c && this == c; }
        public override int GetHashCode() { return SystemColor.ToArgb(); }
    }

    public class vdHatchProperties
    {
        public VdConstFill FillMode { get; set; }
        public vdColor FillColor { get; set; } = new vdColor();
        public vdColor FillBkColor { get; set; } = new vdColor();
        public bool DrawBoundary { get; set; } = true;
        public byte Solid2dTransparency { get; set; }
        public string HatchPatternName { get; set; }
        public double HatchScale { get; set; } = 1;
        public double HatchAngle { get; set; }
        public vdHatchProperties() { }
        public vdHatchProperties(VdConstFill mode) { FillMode = mode; }
    }

    public class vdXProperty
    {
        public string Name { get; set; }
        public object PropValue { get; set; }
        public vdXProperty() { }
        public vdXProperty(string name, object value) { Name = name; PropValue = value; }
    }

    /// <summary>Conditions of a selection: figure types (class names), layers, block names, XProperty names, deleted and visible state.</summary>
    public class vdFilterObject
    {
        public vdStrings Types { get; } = new vdStrings();
        public vdStrings Layers { get; } = new vdStrings();
        public vdStrings Blocks { get; } = new vdStrings();
        public vdXProperties XProperties { get; } = new vdXProperties();
        /// <summary>0: only figures not deleted, 1: only deleted ones, other: both.</summary>
        public int Deleted { get; set; } = 0;
        /// <summary>1: only figures on visible layers, -1: only on hidden layers, 0: both.</summary>
        public short Visible { get; set; }
        public bool NestedObjects { get; set; }
        internal bool Matches(vdFigure f)
        {
            if (Deleted == 0 && f.Deleted || Deleted == 1 && !f.Deleted) return false;
            if (Types.Count > 0 && !Types.Contains(f.GetType().Name)) return false;
            if (Layers.Count > 0 && (f.Layer == null || !Layers.Contains(f.Layer.Name))) return false;
            if (Blocks.Count > 0 && !(f is VectorDraw.Professional.vdFigures.vdInsert ins && ins.Block != null && Blocks.Contains(ins.Block.Name))) return false;
            if (XProperties.Count > 0 && !XProperties.Any(x => f.XProperties.FindName(x.Name) != null && (x.PropValue == null || Equals(x.PropValue, f.XProperties.FindName(x.Name).PropValue)))) return false;
            if (Visible == 1 && !f.IsVisibleOn() || Visible == -1 && f.IsVisibleOn()) return false;
            return true;
        }
    }

    public class vdRenderGlobalProperties
    {
        [Flags] public enum SelectionPreviewFlags { Off = 0, DISABLE = 0, spNever = 0, On = 1, ENABLE = 1, spOnlyIfCtrl = 2 }
        public int GripSize { get; set; } = 9;
        public int PickSize { get; set; } = 5;
        public SelectionPreviewFlags SelectionPreview { get; set; } = SelectionPreviewFlags.On;
        public bool ShowHatches { get; set; } = true;
        public Color OsnapColor { get; set; }
        public int OsnapSize { get; set; } = 10;
        public int CSAxisSize { get; set; }
        public int CSAxisWidth { get; set; }
        public int AxisSize { get; set; }
        public Color CursorAxisColor { get; set; }
        public Color CursorPickColor { get; set; }
        public Color SelectionPreviewColor { get; set; }
    }

    public class vdFileProperties
    {
        [Flags] public enum PDFExportPropertiesFlags { None = 0, DoNotCreateAllHatchLines = 1 }
        /// <summary>Kept for the caller; the stand-in always writes its own format.</summary>
        public string ExternalFileVersion { get; set; } = "";
        public PDFExportPropertiesFlags PDFExportProperties { get; set; }
    }

    public class vdViewCube
    {
        [Flags] public enum ViewCubeDisplayFlags { None = 0, ViewCube_Backplane = 1, ViewCube_Compass = 2, ViewCube_Home = 4, ViewCube_All = 7 }
        public ViewCubeDisplayFlags Display { get; set; } = ViewCubeDisplayFlags.None;
    }

    public class vdLight
    {
        public enum LightIntensity { Low = 0, Normal = 1, High = 2 }
        public LightIntensity Intensity { get; set; } = LightIntensity.Normal;
        public VectorDraw.Render.LightType TypeOfLight { get; set; }
    }

    public class vdSectionClip : vdPrimary, INamedItem
    {
        public string Name { get; set; }
        public gPoint OriginPoint { get; set; } = new gPoint();
        public Vector Direction { get; set; } = new Vector(0, 0, 1);
        public bool Enable { get; set; }
    }

    /// <summary>Progress reporting: only keeps the values.</summary>
    public class vdMeterProgress
    {
        public string Title { get; private set; }
        public long Limit { get; private set; }
        public double Percent { get; private set; }
        public void start(string title, long limit) { Title = title; Limit = limit; Percent = 0; }
        public void SetProgressBarPercent(double p) { Percent = p; }
        public void stop() { Percent = 100; }
    }

    /// <summary>
    /// Undo stack of a document. Entries are the state of an object before a change (a stored copy), the addition of an item
    /// to a collection, and group marks. Nothing is stored while recording is switched off (<see cref="PushEnable"/>).
    /// </summary>
    public class vdUndoHistory
    {
        public delegate void AfterStoreValueEventHandler(object sender, bool isRedo, object propObject, string propName, object value);
        public event AfterStoreValueEventHandler OnAfterStoreValue;
        internal vdDocument doc;
        readonly Stack<bool> enable = new Stack<bool>();
        readonly UndoStack redo = new UndoStack();
        int groupDepth;
        internal bool restoring;
        public UndoStack UndoStackCollection { get; } = new UndoStack();
        public bool Enabled => !restoring && enable.All(e => e);
        public bool CanUndo => UndoStackCollection.Any(v => v.PropName != "#GROUP");
        public bool CanRedo => redo.Count > 0;
        public void PushEnable(bool on) { enable.Push(on); }
        public void PopEnable() { if (enable.Count > 0) enable.Pop(); }
        public void StoreUndoGroup(bool begin)
        {
            if (!Enabled) return;
            if (begin) groupDepth++; else if (groupDepth > 0) groupDepth--; else return;
            Store(new PropertyValue(null, "#GROUP", begin));
        }
        void Store(PropertyValue v) { UndoStackCollection.Push(v); redo.Clear(); OnAfterStoreValue?.Invoke(this, false, v.PropObject, v.PropName, v.Value); }
        internal void StoreAdd(object collection, object item) { if (Enabled) Store(new PropertyValue(item, "#ADD", null) { Owner = collection }); }
        /// <summary>Stores the current state of an object before it is changed.</summary>
        public void StoreObject(object o) { if (Enabled && doc != null) Store(new PropertyValue(o, "#STATE", StubFile.Snapshot(o))); }
        public void Clear() { UndoStackCollection.Clear(); redo.Clear(); groupDepth = 0; }
        public void ClearRedoStack() { redo.Clear(); }
        /// <summary>Undoes the last entry, or the whole last group.</summary>
        public void Undo() { Step(UndoStackCollection, redo, false); }
        public void Redo() { Step(redo, UndoStackCollection, true); }
        void Step(UndoStack from, UndoStack to, bool isRedo)
        {
            int depth = 0;
            restoring = true;
            try
            {
                while (from.TryPop(out PropertyValue v))
                {
                    if (v.PropName == "#GROUP") depth += (bool)v.Value != isRedo ? -1 : 1;
                    else if (v.PropName == "#ADD")
                    {
                        var list = (vdCollections.IStubList)v.Owner;
                        if (!list.RemoveRaw(v.PropObject)) list.AddRaw(v.PropObject);
                    }
                    else if (v.PropName == "#STATE")
                    {
                        string now = StubFile.Snapshot(v.PropObject);
                        StubFile.Restore(v.PropObject, (string)v.Value, doc);
                        v.Value = now;
                    }
                    to.Push(v);
                    OnAfterStoreValue?.Invoke(this, isRedo, v.PropObject, v.PropName, v.Value);
                    if (depth <= 0) break;
                }
            }
            finally { restoring = false; }
        }
    }
}
