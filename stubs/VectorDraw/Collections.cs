// Stand-in for the VectorDraw CAD engine (not the real library): collections of the document.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Render;

namespace VectorDraw.Professional.vdCollections
{
    /// <summary>Something with a name that a named collection can find.</summary>
    public interface INamedItem { string Name { get; set; } }

    internal interface IStubList { IEnumerable Items { get; } Type ItemType { get; } void AddRaw(object o); void ClearRaw(); bool RemoveRaw(object o); bool OwnsItems { get; } }

    /// <summary>Base of all collections: a list; items added to a collection of a document are registered in it.</summary>
    public class vdCollection<T> : IEnumerable<T>, IStubList where T : class
    {
        internal List<T> items = new List<T>();
        internal vdDocument doc;
        /// <summary>True when the collection holds its items (entities, tables); false for references (selections, filters).</summary>
        internal bool owns = true;
        public int Count => items.Count;
        public T this[int i] { get { return items[i]; } set { items[i] = value; } }
        [VectorDraw.Serialize.NoSave] public T Last => items.Count > 0 ? items[items.Count - 1] : null;
        public virtual bool AddItem(T item)
        {
            if (item == null) return false;
            items.Add(item);
            if (owns && doc != null && item is vdPrimary p) { doc.Register(p); doc.UndoHistory.StoreAdd(this, item); }
            Changed();
            return true;
        }
        public void Add(T item) { AddItem(item); }
        public void AddRange(IEnumerable<T> range) { foreach (T t in range.ToList()) AddItem(t); }
        public virtual bool RemoveItem(T item) { if (!items.Remove(item)) return false; Changed(); return true; }
        public void RemoveAt(int i) { items.RemoveAt(i); Changed(); }
        public void RemoveAll() { if (items.Count == 0) return; items.Clear(); Changed(); }
        /// <summary>Called after the content changed.</summary>
        internal virtual void Changed() { }
        public bool FindItem(T item) { return items.Contains(item); }
        public int IndexOf(T item) { return items.IndexOf(item); }
        /// <summary>Moves an item to the end (drawn last, on top) or to the start (drawn first).</summary>
        public bool ChangeOrder(T item, bool toBack)
        {
            if (!items.Remove(item)) return false;
            if (toBack) items.Insert(0, item); else items.Add(item);
            return true;
        }
        public T[] ToArray() { return items.ToArray(); }
        public IEnumerator<T> GetEnumerator() { return items.ToList().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        IEnumerable IStubList.Items => items;
        Type IStubList.ItemType => typeof(T);
        void IStubList.AddRaw(object o) { items.Add((T)o); }
        void IStubList.ClearRaw() { items.Clear(); }
        bool IStubList.RemoveRaw(object o) { return items.Remove((T)o); }
        bool IStubList.OwnsItems => owns;
    }

    /// <summary>A collection whose items have names; <c>Add(name)</c> makes a new item.</summary>
    public class vdNamedCollection<T> : vdCollection<T> where T : class, INamedItem
    {
        internal Func<string, T> factory;
        public T FindName(string name) { return items.FirstOrDefault(i => !(i is vdPrimary p && p.Deleted) && string.Equals(i.Name, name, StringComparison.OrdinalIgnoreCase)); }
        public bool Contains(string name, bool ignoreCase) { return items.Any(i => string.Equals(i.Name, name, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal)); }
        /// <summary>Returns the item of that name, made and added if missing; null for an empty name.</summary>
        public T Add(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            T t = FindName(name);
            if (t != null) return t;
            t = factory(name);
            AddItem(t);
            return t;
        }
        public bool RemoveItem(string name) { T t = FindName(name); return t != null && RemoveItem(t); }
        /// <summary>Adds an item (or, for a text, the item of that name).</summary>
        public T Add(object item) { if (item is string s) return Add(s); AddItem((T)item); return (T)item; }
    }

    public class vdEntities : vdCollection<vdFigure>
    {
        public vdFigure[] GetNotDeletedItems() { return items.Where(f => !f.Deleted).ToArray(); }
        public Box GetBoundingBox(bool onlyVisible, bool includeDeleted)
        {
            Box b = new Box();
            foreach (vdFigure f in items) if (includeDeleted || !f.Deleted) if (!onlyVisible || f.IsVisibleOn()) b.AddBox(f.BoundingBox);
            return b;
        }
    }

    public class vdLayers : vdNamedCollection<vdLayer> { }
    public class vdBlocks : vdNamedCollection<vdBlock>
    {
        /// <summary>Block of dimension arrows.</summary>
        public vdBlock VDDIM_DEFAULT => Add("VDDIM_DEFAULT");
        /// <summary>
        /// Reads a drawing file (the stand-in's format) into the block named after the file: a new block, or the existing one refilled
        /// when it is empty (or <paramref name="keepExisting"/> is false); an existing block with figures is kept when
        /// <paramref name="keepExisting"/> is true. Null when the file cannot be read.
        /// </summary>
        public vdBlock AddFromFile(string fileName, bool keepExisting)
        {
            string name = System.IO.Path.GetFileNameWithoutExtension(fileName);
            vdBlock b = FindName(name);
            if (keepExisting && b != null && b.Entities.GetNotDeletedItems().Length > 0) return b;
            vdDocument src = new vdDocument();
            if (!src.Open(fileName)) return null;
            if (b == null) { b = new vdBlock(doc, name); AddItem(b); }
            b.Entities.RemoveAll();
            foreach (vdFigure f in src.Model.Entities) if (!f.Deleted) b.Entities.AddItem((vdFigure)f.Clone(doc));
            return b;
        }
    }
    public class vdLineTypes : vdNamedCollection<vdLineType>
    {
        public vdLineType Solid => Add("SOLID");
        public vdLineType ByLayer => Add("BYLAYER");
        public vdLineType ByBlock => Add("BYBLOCK");
        public vdLineType DPIDash => Add("DPIDASH");
        public vdLineType Invisible => Add("INVISIBLE");
    }
    public class vdLayouts : vdNamedCollection<vdLayout> { }
    public class vdTextstyles : vdNamedCollection<vdTextstyle> { }
    public class vdDimstyles : vdNamedCollection<vdDimstyle> { }
    public class vdImages : vdNamedCollection<vdImageDef> { }
    public class vdGroups : vdNamedCollection<vdGroup> { }
    public class vdNamedUCSs : vdNamedCollection<vdNamedUCS> { }
    public class vdViewCollection : vdNamedCollection<vdView> { }
    public class vdSectionClips : vdNamedCollection<vdSectionClip> { }
    public class vdAttributes : vdCollection<vdAttrib> { }
    public class vdCurves : vdCollection<vdCurve> { public vdCurves() { owns = false; } }
    public class vdPolyCurves : vdCollection<vdCurves> { public vdPolyCurves() { owns = false; } }
    public class vdSelectionCollection : vdNamedCollection<vdSelection> { }
    public class vdLights : vdCollection<vdLight> { public vdLight Default { get; } = new vdLight(); }
    public class vdStrings : vdCollection<string> { public vdStrings() { owns = false; } public new bool AddItem(string s) { return base.AddItem(s); } public bool Contains(string s) { return items.Any(i => string.Equals(i, s, StringComparison.OrdinalIgnoreCase)); } }

    public class vdXProperties : vdCollection<vdXProperty>
    {
        public vdXProperty AddItem(string name) { vdXProperty p = new vdXProperty { Name = name }; base.AddItem(p); return p; }
        public vdXProperty FindName(string name) { return items.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)); }
        /// <summary>All properties stored under the given application name, or null when there is none.</summary>
        public vdXProperties GetFilterData(string name)
        {
            vdXProperties r = new vdXProperties();
            foreach (vdXProperty p in items) if (string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)) r.items.Add(p);
            return r.Count > 0 ? r : null;
        }
    }

    public class vdPalette : vdCollection<vdColor>
    {
        public System.Drawing.Color Background { get; set; } = System.Drawing.Color.Black;
        public System.Drawing.Color Forground { get; set; } = System.Drawing.Color.White;
        public vdPalette() { for (int i = 0; i < 256; i++) items.Add(new vdColor(vdColor.IndexToColor(i)) { ColorIndex = i }); }
        public new vdColor this[int i] { get { return i >= 0 && i < items.Count ? items[i] : new vdColor(); } }
    }

    /// <summary>A set of figures of a document, chosen by the code, by filters or by window.</summary>
    public class vdSelection : vdCollection<vdFigure>, INamedItem
    {
        public enum AddItemCheck { Nochecking = 0, IsNotDeleted = 1, RemoveInVisibleEntities = 2 }
        public string Name { get; set; }
        public vdSelection() { owns = false; }
        public vdSelection(string name) : this() { Name = name; }
        internal vdDocument Doc => doc;
        public void SetUnRegisterDocument(vdDocument d) { doc = d; }
        /// <summary>A change of the document's grip selection is reported (<see cref="vdDocument.GripSelectionModified"/>).</summary>
        internal override void Changed() { if (doc != null && doc.Selections.FindName("GRIPSELECTION") == this) doc.RaiseGripSelectionModified(); }
        public bool AddItem(vdFigure f, bool checkExisting) { return AddItem(f, checkExisting, AddItemCheck.Nochecking); }
        public bool AddItem(vdFigure f, bool checkExisting, AddItemCheck check)
        {
            if (f == null || (checkExisting && items.Contains(f))) return false;
            if (check != AddItemCheck.Nochecking && f.Deleted) return false;
            return base.AddItem(f);
        }
        IEnumerable<vdFigure> Source() { return doc == null ? Enumerable.Empty<vdFigure>() : doc.ActiveLayOut.Entities.Where(f => !f.Deleted); }
        /// <summary>Replaces the content with every figure of the active layout that passes the filter.</summary>
        public void FilterSelect(vdFilterObject filter) { items.Clear(); items.AddRange(Source().Where(f => filter == null || filter.Matches(f))); Changed(); }
        /// <summary>Keeps only the figures that pass the filter.</summary>
        public void ApplyFilter(vdFilterObject filter) { if (items.RemoveAll(f => !filter.Matches(f)) > 0) Changed(); }
        /// <summary>Adds figures of the active layout: inside the polygon (Window), touching it (Crossing; for one point: within the pick box of it), the last one (Last) or all (All).</summary>
        public bool Select(RenderSelect.SelectingMode mode, gPoints pts)
        {
            List<vdFigure> src = Source().ToList();
            if (mode == RenderSelect.SelectingMode.Last) { if (src.Count > 0) AddItem(src[src.Count - 1], true); return src.Count > 0; }
            if (mode == RenderSelect.SelectingMode.Crossing && pts != null && pts.Count == 1)
            {
                foreach (vdFigure f in src) if (PolyMath.DistanceTo(f, pts[0]) <= doc.GlobalRenderProperties.PickSize * doc.ActiveActionRender.PixelSize + 1e-6) AddItem(f, true);
                return true;
            }
            foreach (vdFigure f in src)
            {
                if (mode == RenderSelect.SelectingMode.All || pts == null) { AddItem(f, true); continue; }
                List<gPoint> o = f.OutlinePoints().ToList();
                if (o.Count == 0) continue;
                bool all = o.All(p => InPolygon(p, pts)), any = o.Any(p => InPolygon(p, pts));
                if (mode == RenderSelect.SelectingMode.Crossing ? any || Crosses(o, pts) : all) AddItem(f, true);
            }
            return true;
        }
        static bool Crosses(List<gPoint> o, gPoints poly)
        {
            for (int i = 0; i + 1 < o.Count; i++) for (int j = 0; j < poly.Count; j++) if (Globals.SegmentsCross(o[i], o[i + 1], poly[j], poly[(j + 1) % poly.Count], out _)) return true;
            return false;
        }
        /// <summary>Point in polygon (xy); a polygon of two points is taken as the corners of a rectangle.</summary>
        internal static bool InPolygon(gPoint p, IList<gPoint> poly)
        {
            if (poly.Count == 2) return new Box(poly[0], poly[1]).PointInBox(p);
            bool inside = false;
            for (int i = 0, j = poly.Count - 1; i < poly.Count; j = i++)
                if ((poly[i].y > p.y) != (poly[j].y > p.y) && p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x) inside = !inside;
            return inside;
        }
        public Box GetBoundingBox() { Box b = new Box(); foreach (vdFigure f in items) b.AddBox(f.BoundingBox); return b; }
        public void Invalidate() { }
        public void Update() { foreach (vdFigure f in items) f.Update(); }
        /// <summary>Display only: an empty picture of the given size.</summary>
        public System.Drawing.Bitmap ToImage(System.Drawing.Color background, object render, System.Drawing.Size size, object box) { System.Drawing.Bitmap b = new System.Drawing.Bitmap(Math.Max(1, size.Width), Math.Max(1, size.Height)); using (var g = System.Drawing.Graphics.FromImage(b)) g.Clear(background); return b; }
    }
}
