// Stand-in for the VectorDraw CAD engine (not the real library): the document, user input and commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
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
    /// A drawing: tables (layers, line types, styles, blocks, layouts ...), the model, handles, undo, user input and prompts.
    /// Files are read and written in the stand-in's own text format (see <see cref="StubFile"/>), whatever the extension.
    /// </summary>
    public class vdDocument
    {
        public delegate void GripSelectionModifiedEventHandler(object sender, vdLayout layout, vdSelection gripSelection);
        public delegate void ActionDrawEventHandler(object sender, object action, bool isHideMode, ref bool cancel);
        public delegate void DrawOverAllEventHandler(object sender, vdRender render, ref bool cancel);
        public delegate void ActionAddedEventHandler(BaseAction action);
        public delegate void ActionErrorEventHandler(object sender, string actionName);
        public delegate void ActionLayoutActivatedEventHandler(object sender, vdLayout deactivated, vdLayout activated);
        public delegate void GenericErrorEventHandler(object sender, string Membername, string errormessage);
        public event GripSelectionModifiedEventHandler GripSelectionModified;
        public event ActionDrawEventHandler OnActionDraw;
        public event DrawOverAllEventHandler OnDrawOverAll;
        public event ActionAddedEventHandler ActionAdded;
        public event ActionErrorEventHandler ActionError;
        public event ActionLayoutActivatedEventHandler ActionLayoutActivated;
        public enum VdConstGripBlock { None = 0, AllAttributes = 1 }
        public enum InsUnitsEnum { NoUnit = 0, Millimeters = 4, Meters = 6 }
        public enum LockLayerMethodEnum { NoLocked = 0, EnableAddToSelections = 1, EnableGetObjectGrips = 2, Default = 3 }

        internal ulong handleSeed;
        internal readonly Dictionary<ulong, vdPrimary> byHandle = new Dictionary<ulong, vdPrimary>();
        vdLayout activeLayout;

        public vdLayers Layers { get; private set; }
        public vdLineTypes LineTypes { get; private set; }
        public vdTextstyles TextStyles { get; private set; }
        public vdDimstyles DimStyles { get; private set; }
        public vdBlocks Blocks { get; private set; }
        public vdLayouts LayOuts { get; private set; }
        public vdImages Images { get; private set; }
        public vdGroups Groups { get; private set; }
        public vdNamedUCSs NamedUCSs { get; private set; }
        public vdViewCollection Views { get; private set; }
        public vdLayout Model { get; private set; }
        [NoSave] public vdSelectionCollection Selections { get; private set; }
        [NoSave] public vdLights Lights { get; } = new vdLights();
        [NoSave] public vdPalette Palette { get; } = new vdPalette();
        public vdLayer ActiveLayer { get; set; }
        public vdLineType ActiveLineType { get; set; }
        public vdTextstyle ActiveTextStyle { get; set; }
        public vdDimstyle ActiveDimStyle { get; set; }
        public vdColor ActivePenColor { get; set; } = new vdColor(vdColor.ColorType.ByLayer);
        public VdConstLineWeight ActiveLineWeight { get; set; } = VdConstLineWeight.ByLayer;
        public VdConstLineWeight LineWeight { get => ActiveLineWeight; set => ActiveLineWeight = value; }
        public OsnapMode osnapMode { get; set; } = OsnapMode.END;
        public vdRender.Mode RenderMode { get; set; }
        public InsUnitsEnum InsUnits { get; set; }
        public vdLayout ActiveLayOut
        {
            get { return activeLayout ?? Model; }
            set { vdLayout old = ActiveLayOut; activeLayout = value; if (old != value) ActionLayoutActivated?.Invoke(this, old, value); }
        }
        [NoSave] public vdLayout ActionLayout => ActiveLayOut;
        [NoSave] public vdCommandAction CommandAction { get; }
        [NoSave] public vdActionUtility ActionUtility { get; }
        [NoSave] public vdUndoHistory UndoHistory { get; }
        [NoSave] public vdMeterProgress MeterProgress { get; } = new vdMeterProgress();
        [NoSave] public vdRenderGlobalProperties GlobalRenderProperties { get; } = new vdRenderGlobalProperties();
        [NoSave] public vdFileProperties FileProperties { get; } = new vdFileProperties();
        [NoSave] public vdViewCube ViewCube { get; } = new vdViewCube();
        [NoSave] public vdRender ActiveActionRender => ActiveLayOut.ActiveRender;
        [NoSave] public string FileName { get; set; } = "";
        [NoSave] public bool IsModified { get; set; }
        bool autoGrip = true;
        /// <summary>Switching automatic grips off empties the grip selection.</summary>
        [NoSave] public bool EnableAutoGripOn { get => autoGrip; set { autoGrip = value; if (!value) GetGripSelection().RemoveAll(); } }
        [NoSave] public bool LineWeightDisplay { get; set; }
        [NoSave] public VdConstGripBlock GripBlock { get; set; }
        [NoSave] public LockLayerMethodEnum LockLayerMethod { get; set; } = LockLayerMethodEnum.Default;
        [NoSave] public System.Windows.Forms.Keys OsnapDialogKey { get; set; }
        [NoSave] public bool OsnapModePreserve { get; set; }
        [NoSave] public System.Windows.Forms.MouseButtons OsnapDialogButton { get; set; }
        [NoSave] public bool EnableUrls { get; set; }
        [NoSave] public OsnapTrackFlag OsnapTrack { get; set; }
        [NoSave] public double MouseElevation { get; set; }
        [NoSave] public System.Windows.Forms.IWin32Window ActionControl { get; set; }
        [NoSave] public string Version => "stand-in 1";
        [NoSave] public vdDocument Document => this;
        [NoSave] public Matrix World2ViewMatrix { get => ActiveLayOut.World2ViewMatrix; set => ActiveLayOut.World2ViewMatrix = value; }
        [NoSave] public Matrix User2WorldMatrix => ActiveLayOut.User2WorldMatrix;
        [NoSave] public Matrix View2PixelMatrix => new Matrix();
        [NoSave] public Matrix World2PixelMatrix => new Matrix(World2ViewMatrix);

        /// <summary>Where <see cref="Prompt"/> writes; by default a <see cref="StringWriter"/> the host can read, or any writer it sets.</summary>
        [NoSave] public TextWriter PromptSink { get; set; } = new StringWriter();
        /// <summary>The prompt shown now (null when none).</summary>
        [NoSave] public string LastPrompt { get; private set; }

        public vdDocument()
        {
            CommandAction = new vdCommandAction(this);
            ActionUtility = new vdActionUtility(this);
            UndoHistory = new vdUndoHistory { doc = this };
            New();
        }

        /// <summary>Empties the drawing: layer "0", standard line types and styles, the model layout.</summary>
        public void New()
        {
            byHandle.Clear(); handleSeed = 0; activeLayout = null;
            Layers = Table(new vdLayers(), n => new vdLayer(this, n));
            LineTypes = Table(new vdLineTypes(), n => new vdLineType(this, n));
            TextStyles = Table(new vdTextstyles(), n => new vdTextstyle(this, n));
            DimStyles = Table(new vdDimstyles(), n => new vdDimstyle(this, n));
            Blocks = Table(new vdBlocks(), n => new vdBlock(this, n));
            LayOuts = Table(new vdLayouts(), n => new vdLayout(this, n));
            Images = Table(new vdImages(), n => new vdImageDef(this, n) { FileName = n }); // Images.Add takes the image file's name
            Groups = Table(new vdGroups(), n => new vdGroup(this, n));
            NamedUCSs = Table(new vdNamedUCSs(), n => new vdNamedUCS(this, n));
            Views = Table(new vdViewCollection(), n => new vdView(this, n));
            Selections = Table(new vdSelectionCollection(), n => { var s = new vdSelection(n); s.SetUnRegisterDocument(this); return s; });
            Model = new vdLayout(this, "Model");
            Register(Model);
            UndoHistory.PushEnable(false);
            ActiveLineType = LineTypes.ByLayer;
            _ = LineTypes.ByBlock; _ = LineTypes.Solid;
            ActiveLayer = Layers.Add("0");
            ActiveTextStyle = TextStyles.Add("Standard");
            ActiveDimStyle = DimStyles.Add("Standard");
            UndoHistory.PopEnable();
            UndoHistory.Clear();
            FileName = ""; IsModified = false;
        }
        TC Table<TC, T>(TC c, Func<string, T> f) where TC : vdNamedCollection<T> where T : class, INamedItem { c.doc = this; c.factory = f; return c; }

        /// <summary>Gives the object this document and, if it has none, a new handle.</summary>
        internal void Register(vdPrimary p)
        {
            if (p.doc != this) p.doc = this;
            if (p.handle == null || (byHandle.TryGetValue(p.handle.Value, out vdPrimary o) && o != p)) p.handle = new vdHandle(++handleSeed);
            byHandle[p.handle.Value] = p;
            if (p is vdLayout l) l.SetUnRegisterDocument(this);
        }
        /// <summary>The entity lists of the model, the layouts and the blocks.</summary>
        internal IEnumerable<vdEntities> AllEntityLists() { yield return Model.Entities; foreach (vdLayout l in LayOuts) yield return l.Entities; foreach (vdBlock b in Blocks) yield return b.Entities; }

        /// <summary>The object with that handle if it is of the given type (any type when null).</summary>
        public vdPrimary FindFromHandle(vdHandle handle, System.Type type)
        {
            if (handle == null || !byHandle.TryGetValue(handle.Value, out vdPrimary p)) return null;
            return type == null || type.IsInstanceOfType(p) ? p : null;
        }
        public vdHandle CreateNewHandle() { return new vdHandle(++handleSeed); }

        /// <summary>Writes the text to <see cref="PromptSink"/> (one line); null ends the prompt.</summary>
        public void Prompt(string text)
        {
            LastPrompt = text;
            if (text != null) { PromptSink?.WriteLine(text.Trim('\r', '\n')); PromptSink?.Flush(); }
        }

        public bool Open(string fileName)
        {
            try { string text = File.ReadAllText(fileName); StubFile.Load(this, text); FileName = fileName; IsModified = false; return true; }
            catch (Exception e) when (e is IOException || e is FormatException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException) { Prompt(e.Message); return false; }
        }
        public bool SaveAs(string fileName)
        {
            try { File.WriteAllText(fileName, StubFile.Save(this)); FileName = fileName; IsModified = false; return true; }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException) { Prompt(e.Message); return false; }
        }
        /// <summary>Writes a copy to a file without changing <see cref="FileName"/>.</summary>
        public bool ExportToFile(string fileName) { string f = FileName; bool m = IsModified, ok = SaveAs(fileName); FileName = f; IsModified = m; return ok; }
        public MemoryStream ToStream() { return new MemoryStream(System.Text.Encoding.UTF8.GetBytes(StubFile.Save(this))); }
        public bool LoadFromMemory(Stream stream)
        {
            if (stream == null) return false;
            stream.Position = 0;
            using (StreamReader r = new StreamReader(stream, System.Text.Encoding.UTF8, true, 4096, true)) StubFile.Load(this, r.ReadToEnd());
            return true;
        }

        /// <summary>Removes deleted figures and table items that nothing uses; returns how many were removed.</summary>
        public int Purge()
        {
            int n = 0;
            foreach (vdEntities e in AllEntityLists().ToList()) n += e.items.RemoveAll(f => f.Deleted);
            HashSet<vdBlock> used = new HashSet<vdBlock>(AllEntityLists().SelectMany(e => e.items).OfType<vdInsert>().Select(i => i.Block).Where(b => b != null));
            n += Blocks.items.RemoveAll(b => b.Deleted || (!used.Contains(b) && b.Entities.Count == 0));
            return n;
        }
        public void ClearEraseItems() { foreach (vdEntities e in AllEntityLists().ToList()) e.items.RemoveAll(f => f.Deleted); }

        /// <summary>The figures picked with grips: the selection "GRIPSELECTION".</summary>
        public vdSelection GetGripSelection() { return Selections.Add("GRIPSELECTION"); }
        internal void RaiseGripSelectionModified() { GripSelectionModified?.Invoke(this, ActiveLayOut, GetGripSelection()); }
        /// <summary>Copies the figures of a selection (of this or another document) into the model; false when there are none.</summary>
        public bool MergeSelection(vdSelection sel) { if (sel == null || sel.Count == 0) return false; foreach (vdFigure f in sel) Model.Entities.AddItem((vdFigure)f.Clone(this)); return true; }
        public void DrawScreenTemporary(vdSelection sel) { }
        /// <summary>Draws nothing; the figures drawn over all (<see cref="OnDrawOverAll"/>) are asked for as a redraw would.</summary>
        public void Redraw(bool fastDraw) { bool cancel = false; OnDrawOverAll?.Invoke(this, ActiveLayOut.ActiveRender, ref cancel); }
        public void Invalidate() { }
        public void Invalidate(Box box, double width) { }
        public void Update() { }
        public gPoint CCS_CursorPos() { return new gPoint(ActiveLayOut.ViewCenter); }
        /// <summary>Runs a command line; the stand-in knows no command names and reports an action error.</summary>
        public void SendCommandActionString(string command) { ActionError?.Invoke(this, command); }
        /// <summary>A file dialog: the answer is the next entry of the user-input queue (a file name), null when cancelled.</summary>
        public object GetOpenFileNameDlg(int flag, string filter, int filterIndex, object owner) { return ActionUtility.NextAnswer() as string; }
        internal void RaiseActionAdded(BaseAction a) { ActionAdded?.Invoke(a); }
        internal void RaiseActionDraw(BaseAction a) { bool cancel = false; OnActionDraw?.Invoke(this, a, false, ref cancel); }
    }
}

namespace VectorDraw.Professional.ActionUtilities
{
    using VectorDraw.Professional.vdObjects;

    /// <summary>
    /// User input. Every request takes the next answer from <see cref="Answers"/>, which the host (an example or a test, in the
    /// user's place) fills: a gPoint (a click), a string (typed text, a keyword, a number, or "x,y[,z]" for a point), a number,
    /// a figure or handle (a pick), a selection, a Box, a gPoints (a polygon), or a <see cref="StatusCode"/> (e.g. RightClick).
    /// An empty queue or a null answer is the user's cancel; a host may answer requests on an empty queue itself (<see cref="WhenEmpty"/>).
    /// </summary>
    public class vdActionUtility
    {
        readonly vdDocument doc;
        string[] keywords; string defaultKeyword;
        public Queue<object> Answers { get; } = new Queue<object>();
        public vdActionUtility(vdDocument d) { doc = d; }
        /// <summary>Appends answers to the queue.</summary>
        public void Answer(params object[] answers) { foreach (object a in answers) Answers.Enqueue(a); }
        /// <summary>Answers a request that finds the queue empty (unset: null, a cancel).</summary>
        public Func<object> WhenEmpty { get; set; }
        internal object NextAnswer() { return Answers.Count > 0 ? Answers.Dequeue() : WhenEmpty?.Invoke(); }
        /// <summary>
        /// Starts a user action (<see cref="vdDocument.ActionAdded"/>) and takes its answer; a point answered to a point action is
        /// where the cursor went, so the action is drawn there (<see cref="vdDocument.OnActionDraw"/>) before the click returns.
        /// </summary>
        object Ask(BaseAction action)
        {
            action.Render = doc.ActiveLayOut.ActiveRender;
            doc.RaiseActionAdded(action);
            object a = NextAnswer();
            gPoint p = action is ActionGetPoint ? ParsePoint(a) : null;
            if (p != null) { action.OrthoPoint = p; doc.RaiseActionDraw(action); }
            return a;
        }

        public void SetAcceptedStringValues(string[] values, string defaultValue) { keywords = values; defaultKeyword = defaultValue; }

        internal static gPoint ParsePoint(object a)
        {
            if (a is gPoint p) return new gPoint(p);
            if (!(a is string s)) return null;
            string[] parts = s.Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length < 2 || parts.Length > 3) return null;
            double[] v = new double[3];
            for (int i = 0; i < parts.Length; i++) if (!double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out v[i])) return null;
            return new gPoint(v[0], v[1], v[2]);
        }
        internal static bool ParseDouble(object a, out double d)
        {
            d = 0;
            if (a is double || a is int || a is float || a is decimal || a is long) { d = Convert.ToDouble(a, CultureInfo.InvariantCulture); return true; }
            return a is string s && double.TryParse(s.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out d);
        }
        /// <summary>
        /// A typed string as keyword: the accepted value it names (case-insensitive, also by its start); empty text gives the default.
        /// An accepted value "Exit;X;x" is the keyword "Exit" with its short forms "X" and "x": each of them gives "Exit".
        /// </summary>
        string Keyword(string s)
        {
            if (s.Length == 0 && defaultKeyword != null) return defaultKeyword;
            if (keywords == null || keywords.Length == 0) return s;
            string k = keywords.FirstOrDefault(w => w.Split(';').Any(a => string.Equals(a, s, StringComparison.OrdinalIgnoreCase))) ?? keywords.FirstOrDefault(w => w.StartsWith(s, StringComparison.OrdinalIgnoreCase));
            return k?.Split(';')[0] ?? s;
        }

        /// <summary>A point (gPoint), a keyword (string) or null (cancel).</summary>
        public object getUserPoint() { return PointOrKeyword(Ask(new ActionGetPoint())); }
        object PointOrKeyword(object a)
        {
            if (a == null || a is StatusCode) return null;
            return ParsePoint(a) ?? (object)Keyword(a.ToString());
        }
        public StatusCode getUserPoint(out gPoint point) { return PointStatus(Ask(new ActionGetPoint()), out point); }
        StatusCode PointStatus(object a, out gPoint point)
        {
            point = null;
            if (a == null) return StatusCode.Cancel;
            if (a is StatusCode st) return st;
            point = ParsePoint(a);
            return point != null ? StatusCode.Success : a is string ? StatusCode.KeyWord : StatusCode.Error;
        }
        public object getUserRefPoint(gPoint reference) { return PointOrKeyword(Ask(new ActionGetRefPoint { ReferencePoint = reference })); }
        public StatusCode getUserRefPoint(gPoint reference, out gPoint point) { return PointStatus(Ask(new ActionGetRefPoint { ReferencePoint = reference }), out point); }
        public object getUserRefPointLine(gPoint reference) { return getUserRefPoint(reference); }
        public StatusCode getUserDouble(out double value)
        {
            value = 0;
            object a = Ask(new ActionGetValue());
            if (a == null) return StatusCode.Cancel;
            if (a is StatusCode st) return st;
            if (ParseDouble(a, out value)) return StatusCode.Success;
            return a is string ? StatusCode.KeyWord : StatusCode.Error;
        }
        public string getUserString() { object a = Ask(new ActionGetValue()); return a == null || a is StatusCode ? null : a.ToString(); }
        /// <summary>A pick: the answer is a figure, a handle (vdHandle, number or "#number" text) or a point (the nearest visible figure within the pick size).</summary>
        public StatusCode getUserEntity(out vdFigure figure, out gPoint point, vdDocument.LockLayerMethodEnum lockMethod = vdDocument.LockLayerMethodEnum.Default)
        {
            figure = null; point = null;
            object a = Ask(new ActionGetEntity());
            if (a == null) return StatusCode.Cancel;
            if (a is StatusCode st) return st;
            if (a is vdFigure f) figure = f;
            else if (a is vdHandle h) figure = doc.FindFromHandle(h, typeof(vdFigure)) as vdFigure;
            else if (a is ulong || a is int || a is long || (a is string s && s.StartsWith("#")))
                figure = doc.FindFromHandle(new vdHandle(Convert.ToUInt64(a.ToString().TrimStart('#'), CultureInfo.InvariantCulture)), typeof(vdFigure)) as vdFigure;
            else if ((point = ParsePoint(a)) != null)
            {
                gPoint p = point;
                figure = doc.ActiveLayOut.Entities.Where(x => !x.Deleted && x.IsVisibleOn()).OrderBy(x => PolyMath.DistanceTo(x, p)).FirstOrDefault(x => PolyMath.DistanceTo(x, p) <= doc.GlobalRenderProperties.PickSize * doc.ActiveActionRender.PixelSize + 1e-6);
            }
            else if (a is string) return StatusCode.KeyWord;
            if (figure == null) return StatusCode.Error;
            if (point == null) point = figure is vdCurve c ? c.getStartPoint() : figure.BoundingBox.MidPoint;
            return StatusCode.Success;
        }
        public StatusCode getUserEntityOneClick(out vdFigure figure, out gPoint point) { return getUserEntity(out figure, out point); }
        /// <summary>A selection: the answer is a vdSelection, figures, "ALL", or a window as gPoints/Box.</summary>
        public vdSelection getUserSelection()
        {
            object a = Ask(new ActionGetSelection());
            if (a == null || a is StatusCode) return null;
            vdSelection sel = a as vdSelection;
            if (sel != null) return sel;
            sel = new vdSelection("USERSELECTION"); sel.SetUnRegisterDocument(doc);
            if (a is vdFigure f) sel.AddItem(f);
            else if (a is IEnumerable<vdFigure> fs) sel.AddRange(fs);
            else if (a is string s && s.Equals("ALL", StringComparison.OrdinalIgnoreCase)) sel.Select(RenderSelect.SelectingMode.All, null);
            else if (a is gPoints g) sel.Select(RenderSelect.SelectingMode.Window, g);
            else if (a is Box b && !b.IsEmpty) sel.Select(RenderSelect.SelectingMode.Window, new gPoints { b.Min, b.Max });
            return sel;
        }
        /// <summary>Window selection from the first corner to the answered second corner.</summary>
        public StatusCode getUserStartWindowSelection(gPoint first, out vdSelection selection)
        {
            selection = null;
            StatusCode st = getUserPoint(out gPoint second);
            if (st != StatusCode.Success) return st;
            selection = new vdSelection("USERSELECTION"); selection.SetUnRegisterDocument(doc);
            selection.Select(second.x < first.x ? RenderSelect.SelectingMode.Crossing : RenderSelect.SelectingMode.Window, new gPoints { first, second });
            return StatusCode.Success;
        }
        /// <summary>A rectangle dragged from the given corner: a Vector whose index 1 is the signed width and index 2 the signed height (as the callers read it); null when cancelled.</summary>
        public object getUserRect(gPoint corner)
        {
            StatusCode st = getUserPoint(out gPoint p);
            return st == StatusCode.Success ? new Vector(0, p.x - corner.x, p.y - corner.y) : null;
        }
        public StatusCode getUserRectViewCS(gPoint corner, out Box box)
        {
            box = null;
            StatusCode st = getUserPoint(out gPoint p);
            if (st == StatusCode.Success) box = new Box(corner, p);
            return st;
        }
        /// <summary>A polygon: the answer is a gPoints, or points answered one by one up to a null or empty answer.</summary>
        public gPoints getUserPerigramViewCS(bool closed, bool showRubber)
        {
            object a = Ask(new ActionGetPoint());
            if (a is gPoints g) return g;
            gPoints r = new gPoints();
            for (gPoint p = ParsePoint(a); p != null; p = ParsePoint(Ask(new ActionGetPoint()))) r.Add(p);
            if (r.Count == 0) return null;
            if (closed) r.makeClosed();
            return r;
        }
        public void getUserPan() { }
    }
}
