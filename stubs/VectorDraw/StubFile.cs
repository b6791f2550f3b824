// Stand-in for the VectorDraw CAD engine (not the real library): its own plain drawing file format.
//
// File format (text, UTF-8), used for every drawing extension (.vdml, .vdcl, .dwg, .dxf ... are NOT parsed as such):
//   line 1:  "VectorDraw stand-in drawing 1"
//   then one value, the document: (vdDocument Name value Name value ...)
// Values:  ~ null | "text" (\" \\ \n escaped) | number, enum number, 1/0 for bool, ARGB number for a colour |
//          #n  reference to the object with handle n | [ value value ... ] a list |
//          (TypeName @n Name value ...) an object of that class with handle n and its public read/write properties |
//          (gPoint x y z), (Vector x y z), (Vertex x y z bulge startWidth endWidth) points |
//          %TypeCode value  a plain value kept in a slot of type object (XProperty values).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;

namespace VectorDraw.Serialize
{
    /// <summary>Marks a property that is not written to drawing files.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class NoSaveAttribute : Attribute { }

    /// <summary>Reads and writes the stand-in's drawing format; also copies objects and keeps undo states through it.</summary>
    public static class StubFile
    {
        const string Header = "VectorDraw stand-in drawing 1";
        static readonly Dictionary<Type, PropertyInfo[]> members = new Dictionary<Type, PropertyInfo[]>();
        static readonly Dictionary<string, Type> types = typeof(StubFile).Assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract).GroupBy(t => t.Name).ToDictionary(g => g.Key, g => g.First());
        static readonly string[] documentMembers = { "Layers", "LineTypes", "TextStyles", "DimStyles", "Blocks", "Images", "Groups", "NamedUCSs", "Views", "LayOuts", "Model", "ActiveLayer", "ActiveLineType", "ActiveTextStyle", "ActiveDimStyle", "ActivePenColor", "ActiveLineWeight", "osnapMode", "RenderMode", "InsUnits", "ActiveLayOut" };

        static PropertyInfo[] Members(Type t)
        {
            lock (members)
            {
                if (members.TryGetValue(t, out PropertyInfo[] r)) return r;
                IEnumerable<PropertyInfo> ps = t.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && !p.IsDefined(typeof(NoSaveAttribute), true));
                if (t == typeof(vdDocument)) ps = documentMembers.Select(n => t.GetProperty(n));
                else ps = ps.Where(p => p.GetSetMethod() != null || IsList(p.PropertyType));
                return members[t] = ps.ToArray();
            }
        }
        static bool IsList(Type t) { return typeof(IStubList).IsAssignableFrom(t) || typeof(IList).IsAssignableFrom(t); }

        // ---------------------------------------------------------------- writing
        public static string Save(vdDocument doc) { return Header + "\n" + Write(doc, doc) + "\n"; }
        internal static string Write(object o, vdDocument doc) { StringBuilder sb = new StringBuilder(); W(sb, o, typeof(object), true, doc, 0); return sb.ToString(); }
        public static string Snapshot(object o) { vdDocument d = (o as vdBaseObject)?.doc; return Write(o, d); }

        static void W(StringBuilder sb, object v, Type declared, bool contain, vdDocument doc, int depth)
        {
            if (v == null) { sb.Append('~'); return; }
            Type t = v.GetType();
            if (declared == typeof(object) && (v is string || t.IsPrimitive || v is decimal || v is DateTime)) { sb.Append('%').Append(Type.GetTypeCode(t)).Append(' '); }
            if (v is string s) { sb.Append('"').Append(s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "\\r")).Append('"'); return; }
            if (v is bool b) { sb.Append(b ? '1' : '0'); return; }
            if (t.IsEnum) { sb.Append(Convert.ToInt64(v, CultureInfo.InvariantCulture)); return; }
            if (v is double d) { sb.Append(d.ToString("R", CultureInfo.InvariantCulture)); return; }
            if (v is float f) { sb.Append(f.ToString("R", CultureInfo.InvariantCulture)); return; }
            if (v is DateTime dt) { sb.Append(dt.Ticks); return; }
            if (t.IsPrimitive || v is decimal) { sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture)); return; }
            if (v is Color c) { sb.Append(c.ToArgb()); return; }
            if (v is VectorDraw.Geometry.gPoint g)
            {
                sb.Append('(').Append(t.Name);
                double[] vals = g is VectorDraw.Geometry.Vertex vx ? new[] { g.x, g.y, g.z, vx.Bulge, vx.StartWidth, vx.EndWidth } : new[] { g.x, g.y, g.z };
                foreach (double n in vals) sb.Append(' ').Append(n.ToString("R", CultureInfo.InvariantCulture));
                sb.Append(')');
                return;
            }
            vdPrimary prim = v as vdPrimary;
            if (prim != null && !contain && prim.handle != null && (doc == null || doc.FindFromHandle(prim.handle, null) == prim)) { sb.Append('#').Append(prim.handle.Value); return; }
            if (v is IStubList sl) { WList(sb, sl.Items, sl.ItemType, sl.OwnsItems, doc, depth); return; }
            if (v is IList l) { WList(sb, l, ElementType(t), true, doc, depth); return; }
            if (!types.ContainsKey(t.Name)) { sb.Append('~'); return; }
            sb.Append('(').Append(t.Name);
            if (prim != null) { if (prim.handle == null && doc != null && prim.doc == doc) doc.Register(prim); if (prim.handle != null) sb.Append(" @").Append(prim.handle.Value); }
            foreach (PropertyInfo p in Members(t))
            {
                object pv = p.GetValue(v);
                if (pv == null && !p.CanWrite) continue;
                if (pv is IStubList e && !e.Items.Cast<object>().Any()) continue;
                sb.Append(depth < 3 ? "\n" + new string(' ', depth * 2 + 2) : " ").Append(p.Name).Append(' ');
                W(sb, pv, p.PropertyType, t == typeof(vdDocument) && p.Name == "Model", doc, depth + 1);
            }
            sb.Append(')');
        }
        static void WList(StringBuilder sb, IEnumerable items, Type et, bool contain, vdDocument doc, int depth)
        {
            sb.Append('[');
            foreach (object i in items) { sb.Append(depth < 2 ? "\n" + new string(' ', depth * 2 + 2) : " "); W(sb, i, et, contain, doc, depth + 1); }
            sb.Append(" ]");
        }
        static Type ElementType(Type t)
        {
            for (Type b = t; b != null; b = b.BaseType) if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(List<>)) return b.GetGenericArguments()[0];
            return typeof(object);
        }

        // ---------------------------------------------------------------- reading
        sealed class Ref { public ulong H; }
        sealed class Reader
        {
            public string s; public int i;
            public vdDocument doc, source;
            /// <summary>true: objects keep the handles of the text (open, undo); false: they get new ones (copies).</summary>
            public bool keepHandles;
            public readonly Dictionary<ulong, object> read = new Dictionary<ulong, object>();
            public readonly List<(ulong h, Action<object> set)> fixups = new List<(ulong, Action<object>)>();
            public readonly List<vdPrimary> created = new List<vdPrimary>();

            void Skip() { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }
            public string Peek() { Skip(); int j = i; string t = Token(); i = j; return t; }
            public string Token()
            {
                Skip();
                if (i >= s.Length) throw new FormatException("unexpected end of drawing data");
                char c = s[i];
                if ("()[]~".IndexOf(c) >= 0) { i++; return c.ToString(); }
                if (c == '"')
                {
                    StringBuilder sb = new StringBuilder("\"");
                    for (i++; i < s.Length && s[i] != '"'; i++)
                    {
                        if (s[i] == '\\' && i + 1 < s.Length) { i++; sb.Append(s[i] == 'n' ? '\n' : s[i] == 'r' ? '\r' : s[i]); }
                        else sb.Append(s[i]);
                    }
                    i++;
                    return sb.ToString();
                }
                int st = i;
                while (i < s.Length && !char.IsWhiteSpace(s[i]) && "()[]".IndexOf(s[i]) < 0) i++;
                return s.Substring(st, i - st);
            }
            public object Value(Type declared, object existing)
            {
                string t = Token();
                if (t == "~") return null;
                if (t[0] == '#') return new Ref { H = ulong.Parse(t.Substring(1), CultureInfo.InvariantCulture) };
                if (t[0] == '%') { TypeCode tc = (TypeCode)Enum.Parse(typeof(TypeCode), t.Substring(1)); return Plain(Token(), Type.GetType("System." + tc)); }
                if (t == "[") return List(declared, existing);
                if (t == "(") return Object(existing);
                return Plain(t, declared);
            }
            static object Plain(string t, Type ty)
            {
                if (t[0] == '"') return t.Substring(1);
                ty = Nullable.GetUnderlyingType(ty) ?? ty;
                if (ty == typeof(bool)) return t == "1";
                if (ty.IsEnum) return Enum.ToObject(ty, long.Parse(t, CultureInfo.InvariantCulture));
                if (ty == typeof(Color)) return Color.FromArgb(int.Parse(t, CultureInfo.InvariantCulture));
                if (ty == typeof(DateTime)) return new DateTime(long.Parse(t, CultureInfo.InvariantCulture));
                if (ty == typeof(object)) return double.Parse(t, CultureInfo.InvariantCulture);
                return Convert.ChangeType(t, ty, CultureInfo.InvariantCulture);
            }
            object List(Type declared, object existing)
            {
                object list = existing ?? Activator.CreateInstance(declared, true);
                IStubList sl = list as IStubList; IList l = list as IList;
                sl?.ClearRaw(); l?.Clear();
                Type et = sl != null ? sl.ItemType : ElementType(list.GetType());
                MethodInfo add = l != null ? list.GetType().GetMethod("Add", new[] { et }) : null;
                while (Peek() != "]")
                {
                    object v = Value(et, null);
                    if (v is Ref r) { int at = sl != null ? sl.Items.Cast<object>().Count() : l.Count; Append(sl, l, add, null); fixups.Add((r.H, o => Replace(list, at, o))); }
                    else Append(sl, l, add, v);
                }
                Token();
                return list;
            }
            static void Append(IStubList sl, IList l, MethodInfo add, object v) { if (sl != null) sl.AddRaw(v); else if (add != null) add.Invoke(l, new[] { v }); else l.Add(v); }
            static void Replace(object list, int at, object v)
            {
                if (list is IList l) { l[at] = v; return; }
                list.GetType().GetProperty("Item", new[] { typeof(int) }).SetValue(list, v, new object[] { at });
            }
            object Object(object existing)
            {
                string tn = Token();
                if (!types.TryGetValue(tn, out Type t)) throw new FormatException("unknown object type " + tn);
                object o = existing != null && existing.GetType() == t ? existing : Activator.CreateInstance(t, true);
                if (o is VectorDraw.Geometry.gPoint g)
                {
                    List<double> n = new List<double>();
                    while (Peek() != ")") n.Add(double.Parse(Token(), CultureInfo.InvariantCulture));
                    Token();
                    g.SetValue(n[0], n[1], n[2]);
                    if (o is VectorDraw.Geometry.Vertex vx && n.Count >= 6) { vx.Bulge = n[3]; vx.StartWidth = n[4]; vx.EndWidth = n[5]; }
                    return o;
                }
                if (Peek().StartsWith("@"))
                {
                    ulong h = ulong.Parse(Token().Substring(1), CultureInfo.InvariantCulture);
                    read[h] = o;
                    if (o is vdPrimary p && p != existing) { p.handle = keepHandles ? new vdHandle(h) : null; created.Add(p); }
                }
                if (o is vdBaseObject bo && o != existing) bo.doc = doc;
                while (Peek() != ")")
                {
                    string name = Token();
                    PropertyInfo p = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
                    if (p == null) { Value(typeof(object), null); continue; }
                    object cur = IsList(p.PropertyType) && !p.CanWrite || t == typeof(vdDocument) && IsList(p.PropertyType) ? p.GetValue(o) : null;
                    object v = Value(p.PropertyType, cur);
                    if (cur != null) continue;
                    if (v is Ref r) fixups.Add((r.H, x => p.SetValue(o, x)));
                    else if (p.GetSetMethod(true) != null) p.SetValue(o, v);
                }
                Token();
                return o;
            }
            public void Resolve()
            {
                foreach (var (h, set) in fixups)
                {
                    if (read.TryGetValue(h, out object o)) { set(o); continue; }
                    vdPrimary src = source?.FindFromHandle(new vdHandle(h), null) ?? doc?.FindFromHandle(new vdHandle(h), null);
                    if (src != null && source != null && source != doc && doc != null) src = Import(src);
                    set(src);
                }
            }
            /// <summary>A table item of another document: the item of the same name in this document, copied into it when missing.</summary>
            vdPrimary Import(vdPrimary src)
            {
                if (!(src is INamedItem named)) return null;
                PropertyInfo table = typeof(vdDocument).GetProperties().FirstOrDefault(p => typeof(IStubList).IsAssignableFrom(p.PropertyType) && ((IStubList)p.GetValue(doc)).ItemType == src.GetType() && p.Name != "Selections");
                if (table == null) return null;
                object coll = table.GetValue(doc);
                object found = coll.GetType().GetMethod("FindName", new[] { typeof(string) }).Invoke(coll, new object[] { named.Name });
                if (found != null) return (vdPrimary)found;
                vdPrimary copy = (vdPrimary)CloneObject(src, doc);
                ((IStubList)coll).AddRaw(copy);
                doc.Register(copy);
                return copy;
            }
        }

        /// <summary>Replaces the content of the document with the drawing in the text.</summary>
        public static void Load(vdDocument doc, string text)
        {
            if (text == null || !text.StartsWith(Header)) throw new FormatException("not a drawing of the stand-in engine");
            doc.UndoHistory.PushEnable(false);
            try
            {
                doc.New();
                doc.byHandle.Clear();
                Reader r = new Reader { s = text, i = Header.Length, doc = doc, keepHandles = true };
                r.Value(typeof(vdDocument), doc);
                r.Resolve();
                foreach (vdPrimary p in r.created) doc.Register(p);
                doc.handleSeed = doc.byHandle.Keys.DefaultIfEmpty(0UL).Max();
                foreach (vdLayout l in doc.LayOuts.Concat(new[] { doc.Model })) l.SetUnRegisterDocument(doc);
            }
            finally { doc.UndoHistory.PopEnable(); doc.UndoHistory.Clear(); }
        }

        /// <summary>An object read from text into a document; copies get new handles.</summary>
        internal static object Read(string text, vdDocument doc, bool newHandles, vdDocument source = null)
        {
            Reader r = new Reader { s = text, doc = doc, source = source, keepHandles = !newHandles };
            object o = r.Value(typeof(object), null);
            r.Resolve();
            if (doc != null) foreach (vdPrimary p in r.created) doc.Register(p);
            return o;
        }

        /// <summary>A deep copy of an object (its contained parts too) for a document; references to table items are kept, or matched by name in another document.</summary>
        public static object CloneObject(object o, vdDocument target)
        {
            vdDocument source = (o as vdBaseObject)?.doc;
            return Read(Write(o, source), target, true, source);
        }

        /// <summary>Puts back a state taken with <see cref="Snapshot"/> into the same object.</summary>
        public static void Restore(object o, string state, vdDocument doc)
        {
            Reader r = new Reader { s = state, doc = doc, keepHandles = true };
            r.Value(o.GetType(), o);
            r.Resolve();
            foreach (vdPrimary p in r.created) { doc.byHandle.Remove(p.handle.Value); doc.Register(p); }
        }
    }
}
