/*
 * Holds drawing points in a dictionary under integer keys that the container hands out itself, and
 * keeps the points in step with a VectorDraw document. Keys come from NewKey, which raises a
 * stored maximum before each Add, so fresh keys count up from one and NewKey does not reuse them
 * after removals. Lookups, removals and coordinate updates scan the entries linearly and act on
 * the first match. Removing a point also flags its linked figure in the document as deleted. The
 * second Draw overload renders each point with a chosen symbol file and records its point number
 * in a CL_obmenoPointManager, so that manager will not issue the number again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;

using obmeno.Util;

using aldenor.DGM;
using aldenor.GEO;
using aldenor.VDRAW;

namespace obmeno.PaL
{
    [Serializable()]
    public class CL_obmenoPointContainer                                                                   // Punkt-Container
    {
        /// <summary>
        /// Highest key handed out so far. It starts at 0, so the first key from NewKey is 1, and
        /// RemoveAll does not reset it.
        /// </summary>
        private int m_nMaxKey;
        private SerializableDictionary<int, CL_obmenoPoint> m_PointsContainer =
            new SerializableDictionary<int, CL_obmenoPoint>();

        public CL_obmenoPointContainer()
        {
        }

        /// <summary>
        /// Exposes the dictionary itself. Setting it does not adjust MaxKey, so MaxKey has to be
        /// set to at least the largest stored key for NewKey to keep yielding keys not already
        /// present.
        /// </summary>
        public SerializableDictionary<int, CL_obmenoPoint> PointEntries
        {
            get { return m_PointsContainer; }
            set { m_PointsContainer = value; }
        }

        public int MaxKey
        {
            get
            {
                return m_nMaxKey;
            }
            set
            {
                m_nMaxKey = value;
            }
        }
        /// <summary>
        /// Reading this has a side effect: it increments MaxKey and returns the new value. With
        /// MaxKey at 4 it yields 5 and leaves MaxKey at 5, so only read it when the key will be
        /// used.
        /// </summary>
        public int NewKey
        {
            get
            {
                return ++m_nMaxKey;
            }
        }

        public void Add(CL_obmenoPoint clPointEntry)
        {
            m_PointsContainer.Add(NewKey, clPointEntry);
        }

        /// <summary>
        /// Stores a clone with X, Y and Z rounded to Digit decimals, rounding halves away from
        /// zero; for example X = 0.125 with Digit 2 becomes 0.13. The rounded values are computed
        /// from the point passed in and written to the clone.
        /// </summary>
        public void Add(CL_obmenoPoint cl_obmenoPoint, int Digit)
        {
            CL_obmenoPoint pt = new CL_obmenoPoint();
            pt = cl_obmenoPoint.Clone();

            pt.obmenoPoint.X = Math.Round(cl_obmenoPoint.obmenoPoint.X, Digit, MidpointRounding.AwayFromZero);
            pt.obmenoPoint.Y = Math.Round(cl_obmenoPoint.obmenoPoint.Y, Digit, MidpointRounding.AwayFromZero);
            pt.obmenoPoint.Z = Math.Round(cl_obmenoPoint.obmenoPoint.Z, Digit, MidpointRounding.AwayFromZero);

            m_PointsContainer.Add(NewKey, pt);
        }

        /// <summary>
        /// Shared by the public Remove overloads and RemoveAll. If the point carries a VectorDraw
        /// handle and the document still finds a figure for it, the figure is flagged deleted and
        /// refreshed, and the document is redrawn. A point without a figure is still removed, and
        /// its control points are cleared before the entry leaves the dictionary.
        /// </summary>
        private void Remove(KeyValuePair<int, CL_obmenoPoint> clPointEntry, vdDocument VdDocument)
        {
            if (clPointEntry.Value.Attributes.m_VdHandle != null)
            {
                vdFigure clFigure = (vdFigure)VdDocument.FindFromHandle(clPointEntry.Value.Attributes.m_VdHandle, typeof(vdFigure));
                if (clFigure != null)
                {
                    clFigure.Deleted = true;
                    clFigure.Invalidate();
                    clFigure.Update();

                    VdDocument.Redraw(true);
                }
            }
            clPointEntry.Value.ControlPoints.PointEntries.Clear();
            m_PointsContainer.Remove(clPointEntry.Key);
        }

        /// <summary>
        /// Removes only the first point whose coordinates equal clPoint. Returning right after the
        /// removal keeps the loop from going on over a dictionary it has just changed.
        /// </summary>
        public void Remove(Point3D clPoint, vdDocument VdDocument)
        {
            foreach (var Point in m_PointsContainer)
            {
                if (Point.Value.obmenoPoint.Equals(clPoint))
                {
                    Remove(Point, VdDocument);
                    return;
                }
            }
        }

        /// <summary>
        /// Finds the entry by comparing values with ==, then removes it the same way as the
        /// coordinate overload; nothing happens if the point is not stored.
        /// </summary>
        public void Remove(CL_obmenoPoint clObmenoPoint, vdDocument VdDocument)
        {
            foreach (var Point in m_PointsContainer)
            {
                if (Point.Value == clObmenoPoint)
                {
                    Remove(Point, VdDocument);
                    return;
                }
            }
        }

        /// <summary>
        /// Takes the first entry each round instead of enumerating, since every removal changes the
        /// dictionary. Each point goes through the private Remove, so its figure is deleted too,
        /// and the document is redrawn once per figure found.
        /// </summary>
        public void RemoveAll(vdDocument VdDocument)
        {
            while (m_PointsContainer.Count > 0)
            {
                Remove(m_PointsContainer.ElementAt(0), VdDocument);
            }
        }

        /// <summary>
        /// Counts the points whose KeysOfDedicatedDgms list includes nDgmKey; the result is 0 when
        /// none do or the container is empty.
        /// </summary>
        public int CountDgmPoints(int nDgmKey)
        {
            int nCount = 0;

            foreach (var pt in m_PointsContainer)
            {
                if (pt.Value.KeysOfDedicatedDgms.Contains(nDgmKey))
                {
                    nCount++;
                }
            }
            return nCount;
        }

        /// <summary>
        /// Returns the first point whose stored handle compares equal to _VdHandle with ==, or
        /// null.
        /// </summary>
        public CL_obmenoPoint GetValue(vdHandle _VdHandle)
        {
            foreach (var Point in m_PointsContainer)
            {
                if (Point.Value.Attributes.m_VdHandle == _VdHandle)
                {
                    return Point.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Scans the entries instead of indexing the dictionary, so a missing key yields null
        /// rather than an exception.
        /// </summary>
        public CL_obmenoPoint GetValue(int nKey)
        {
            foreach (var Point in m_PointsContainer)
            {
                if (Point.Key.Equals(nKey))
                {
                    return Point.Value;
                }
            }
            return null;
        }

        public CL_obmenoPoint GetValue(Point3D clPoint)
        {
            foreach (var Point in m_PointsContainer)
            {
                if (Point.Value.obmenoPoint.Equals(clPoint))
                {
                    return Point.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Adds or replaces the entry under nKey; MaxKey is left unchanged.
        /// </summary>
        public void SetValue(int nKey, CL_obmenoPoint clPointEntry)
        {
            m_PointsContainer[nKey] = clPointEntry;
        }

        /// <summary>
        /// Moves every point to the height dNewZ and stamps each one with the current time.
        /// </summary>
        public void Update_Z_Value(double dNewZ)
        {
            foreach (var pt in m_PointsContainer.Values)
            {
                pt.obmenoPoint.Z = dNewZ;
                pt.Attributes.LastChangedAt = DateTime.Now;
            }
        }

        /// <summary>
        /// Only the first point found at clOldPoint is moved; its coordinates are overwritten in
        /// place through Set.
        /// </summary>
        public void Update(Point3D clOldPoint, Point3D clNewPoint)
        {
            foreach (var Point in m_PointsContainer)
            {
                if (Point.Value.obmenoPoint.Equals(clOldPoint))
                {
                    Point.Value.obmenoPoint.Set(clNewPoint);
                    Point.Value.Attributes.LastChangedAt = DateTime.Now;
                    return;
                }
            }
        }

        /// <summary>
        /// Builds the copy through Add, so cloned points get fresh keys 1 to n in enumeration
        /// order. Entries under keys 3 and 7 come back under 1 and 2, and the copy's MaxKey ends at
        /// the entry count.
        /// </summary>
        public CL_obmenoPointContainer Clone()
        {
            CL_obmenoPointContainer clPointContainer = new CL_obmenoPointContainer();

            foreach (var Point in m_PointsContainer)
            {
                clPointContainer.Add(Point.Value.Clone());
            }
            return clPointContainer;
        }

        /// <summary>
        /// Draws every point with the symbol file looked up from its code alone. Unlike the next
        /// overload, it ignores the point's own Symbol attribute and records no point numbers.
        /// </summary>
        public void Draw(vdDocument clVdDocument,
                         CL_obmenoPointSymbolCollection clPointSymbolCollection,
                         string csApplicationName,
                         string csTheme)
        {
            foreach (var key in m_PointsContainer.Keys)
            {
                var Point = GetValue(key);

                string csPointSymbol = clPointSymbolCollection.FullFilenameByCode(Point.Attributes.Code);

                Point.Draw(clVdDocument, csPointSymbol, csApplicationName, csTheme);
            }
        }

        public void Draw(vdDocument clVdDocument,
                         CL_obmenoPointManager clPointManager,
                         CL_obmenoPointSymbolCollection clPointSymbolCollection,
                         string csApplicationName,
                         string csTheme)
        {
            // Iterates over a snapshot of the keys, because a null entry may be removed from the
            // dictionary inside the loop.
            foreach (var key in m_PointsContainer.Keys.ToList())
            {
                var Point = GetValue(key);

                // The key holds a null value. Every entry holding null is removed, not just this
                // one.
                if (Point == null)
                {
                    foreach (KeyValuePair<int, CL_obmenoPoint> pt in m_PointsContainer.ToList())
                    {
                        if (pt.Value == Point)
                        {
                            m_PointsContainer.Remove(pt.Key);
                        }
                    }
                }
                else
                {
                    string csPointSymbol = string.Empty;
                    // The point's own Symbol name wins only when it is non-empty and its full file
                    // name exists on disk; otherwise the symbol is resolved from the code.
                    if (!String.IsNullOrEmpty(Point.Attributes.Symbol) && System.IO.File.Exists(clPointSymbolCollection.FullFilenameBySymbol(Point.Attributes.Symbol)))
                    {
                        csPointSymbol = clPointSymbolCollection.FullFilenameBySymbol(Point.Attributes.Symbol);
                    }
                    else
                    {
                        csPointSymbol = clPointSymbolCollection.FullFilenameByCode(Point.Attributes.Code);
                    }
                    Point.Draw(clVdDocument, csPointSymbol, csApplicationName, csTheme);

                    // Registers the drawn point's number with the manager, skipping duplicates, so
                    // NewPointNo will step over it. This is skipped when no manager is passed.
                    if (clPointManager != null && !clPointManager.m_UsedPointNo.Contains(Point.Attributes.PointNo))
                    {
                        clPointManager.m_UsedPointNo.Add(Point.Attributes.PointNo);
                    }
                }
            }
        }
    }
}
