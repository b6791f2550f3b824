/*
 * Builds lookup data from the grid points of the current transformation table and, for a query
 * position, picks the four grid nodes of the mesh cell that contains it. Init must run first: it
 * fills the static sorted lists of distinct x and y values, the point dictionary, the coordinate
 * bounds and the mean spacings that FindCell reads. FindCell finds corners with binary searches on
 * the sorted x and y lists and on the table's point list, which only works if that list is ordered
 * as GridPointComparer defines, x descending then y ascending. Every candidate cell passes through
 * CheckBaseRectangle before found is set to true.
 */
using System;
using System.Collections.Generic;

namespace MinoTra
{
    public class clGridAll
    {
        internal clGlobal Global = new clGlobal();
        /// <summary>
        /// Static, like the lists and bounds below, so every clGridAll instance shares them and a
        /// later Init overwrites what an earlier one built.
        /// </summary>
        internal static Dictionary<PointDouble, double> GridDict = new Dictionary<PointDouble, double>();
        /// <summary>
        /// Distinct x values of the table, sorted ascending at the end of Init so that
        /// List.BinarySearch in FindCell gives correct positions.
        /// </summary>
        internal static List<double> GridXlist = new List<double>();
        internal static List<double> GridYlist = new List<double>();
        /// <summary>
        /// Mean spacing between grid columns and rows, taken from the table in Init; FindCell uses
        /// them for the width of the edge band and to shift corners that lie past the last row or
        /// column.
        /// </summary>
        static double distX = 0, distY = 0;
        /// <summary>
        /// Static and seeded with 100000 and 0. Init resets them before collecting the bounds of
        /// the current table.
        /// </summary>
        static double minU = 100000, maxU = 0, minX = 100000, maxX = 0, minY = 100000, maxY = 0;
        
        private clGrid Grid = new clGrid();

        public void Init()
        {

            GridDict.Clear();
            GridXlist.Clear();
            GridYlist.Clear();
            // Starting from the extreme double values makes the first grid point set every bound;
            // e.g. with points at x = 0, 10, 20 minX ends at 0 and maxX at 20.
            minU = double.MaxValue; maxU = double.MinValue;
            minX = double.MaxValue; maxX = double.MinValue;
            minY = double.MaxValue; maxY = double.MinValue;

            // Without a table the lists stay empty and the bounds stay inverted, with minX above
            // maxX.
            if (Global.TransformationTable7H == null)
            {
                return;
            }
            for (int i = 0; i < Global.TransformationTable7H.GridPoints.Count; i++)
            {
                double x = Global.TransformationTable7H.GridPoints[i].x, y = Global.TransformationTable7H.GridPoints[i].y, u = Global.TransformationTable7H.GridPoints[i].u;

                // Dictionary.Add throws if a key equal to this one, by PointDouble's equality, is
                // already present, so a table with a repeated x/y pair stops Init here.
                GridDict.Add(new PointDouble { X = x, Y = y }, u);

                // Contains keeps each coordinate once, so the lists hold the grid's column and row
                // positions rather than one entry per point.
                if (!GridXlist.Contains(x))
                {
                    GridXlist.Add(x);
                }

                if (!GridYlist.Contains(y))
                {
                    GridYlist.Add(y);
                }

                minU = u < minU ? u : minU;
                maxU = u > maxU ? u : maxU;

                minX = x < minX ? x : minX;
                maxX = x > maxX ? x : maxX;

                minY = y < minY ? y : minY;
                maxY = y > maxY ? y : maxY;
            }

             // Sorting is required: FindCell's BinarySearch on these lists assumes ascending order
             // and returns meaningless positions otherwise.
             GridXlist.Sort();
             GridYlist.Sort();

            distX = Global.TransformationTable7H.DistXmean;
            distY = Global.TransformationTable7H.DistYmean;

            // Hands the mean spacing to the 3x3 grids.
            Grid.Initialize(distX, distY);
        }

        
        public Cell FindCell(double xp, double yp, ref Boolean isEdgeCell, ref Boolean found)
        {
            List<Point3DUndul> gridPoints = Global.TransformationTable7H.GridPoints;
            // Both flags are reset first, so a return through any zero-cell path leaves found
            // false.
            found = false;
            isEdgeCell = false;
            Point3DUndul p1 = new Point3DUndul() {x = 0,y = 0,u = 0}, p2 = new Point3DUndul(){x = 0,y = 0,u = 0}, p3 = new Point3DUndul(){x = 0,y = 0, u=0}, p4 = new Point3DUndul(){x = 0,y = 0,u = 0};
            // Outside the table's bounding box no cell exists; the returned corners are all zero
            // and found stays false.
            if (xp < minX || xp > maxX || yp < minY || yp > maxY)
            {
                return new Cell(p1, p2, p4, p3);
            }

            // Points within one mean spacing of the border take the edge path, which works from
            // the sorted x and y lists; the rest take the interior path below, which searches the
            // point list directly.
            if (xp < (minX + distX) || xp > (maxX - distX) || yp < (minY + distY) || yp > (maxY - distY))
            {
                isEdgeCell = true;
                int index = 0;
                // A miss gives the bitwise complement of the first larger value, undone here;
                // after the decrement below the index names the column left of xp. Example with
                // GridXlist 0, 10, 20: xp = 5 gives ~1, so 1, then 0, and the cell spans x 0 to
                // 10; xp = 10 exactly gives 1, then 0, so an exact hit picks the column to its
                // left.
                int gridPredecessor = GridXlist.BinarySearch(xp);
                if (gridPredecessor < 0)
                {
                    gridPredecessor = ~gridPredecessor;
                }
                int gridYPredecessor = GridYlist.BinarySearch(yp);
                if (gridYPredecessor < 0)
                {
                    gridYPredecessor = ~gridYPredecessor;
                }
                gridPredecessor--;
                gridYPredecessor--; 
                // A query on the first row or column would give -1; clamping to 0 keeps the lower
                // corner on the grid, and the +1 neighbours stay in range as long as each list has
                // at least two values.
                if(gridYPredecessor == -1)
                {
                    gridYPredecessor = 0;
                }
                     
                if(gridPredecessor == -1)
                {
                    gridPredecessor = 0;
                }
                p1 = new Point3DUndul { x = GridXlist[gridPredecessor], y = GridYlist[gridYPredecessor], u = 0 };
                // On a miss the complement is the insertion point, so the point read below can be
                // a neighbour rather than the wanted corner; CheckBaseRectangle then rejects a set
                // whose coordinates do not pair up. An index past the end means no such point, and
                // a zero cell is returned.
                index = gridPoints.BinarySearch(new Point3DUndul { x = p1.x, y = p1.y, u = 0 }, new GridPointComparer());
                if (index < 0)
                {
                    index = ~index;
                }
                if (index >= gridPoints.Count)
                {
                    return new Cell(new Point3DUndul { x = 0, y = 0, u = 0 }, new Point3DUndul { x = 0, y = 0, u = 0 }, new Point3DUndul { x = 0, y = 0, u = 0 }, new Point3DUndul { x = 0, y = 0, u = 0 });
                }
                p1 = gridPoints[index];
                p2 = new Point3DUndul { x = GridXlist[gridPredecessor + 1], y = GridYlist[gridYPredecessor], u = 0 };
                index = gridPoints.BinarySearch(new Point3DUndul { x = p2.x, y = p2.y, u = 0 }, new GridPointComparer());
                if (index < 0)
                {
                    index = ~index;
                }
                if (index >= gridPoints.Count)
                {
                    return new Cell(new Point3DUndul { x = 0, y = 0, u = 0 }, new Point3DUndul { x = 0, y = 0, u = 0 }, new Point3DUndul { x = 0, y = 0, u = 0 }, new Point3DUndul { x = 0, y = 0, u = 0 });
                }
                p2 = gridPoints[index];
                p3 = new Point3DUndul { x = GridXlist[gridPredecessor + 1], y = GridYlist[gridYPredecessor + 1], u = 0 };
                index = gridPoints.BinarySearch(new Point3DUndul { x = p3.x, y = p3.y, u = 0 }, new GridPointComparer());
                if (index < 0)
                {
                    index = ~index;
                }
                if (index >= gridPoints.Count)
                {
                    return new Cell(new Point3DUndul { x = 0, y = 0, u = 0 }, new Point3DUndul { x = 0, y = 0, u = 0 }, new Point3DUndul { x = 0, y = 0, u = 0 }, new Point3DUndul { x = 0, y = 0, u = 0 });
                }
                p3 = gridPoints[index];
                p4 = new Point3DUndul { x = GridXlist[gridPredecessor], y = GridYlist[gridYPredecessor + 1], u = 0 };
                index = gridPoints.BinarySearch(new Point3DUndul { x = p4.x, y = p4.y, u = 0 }, new GridPointComparer());
                if (index < 0)
                {
                    index = ~index;
                }
                if (index >= gridPoints.Count)
                {
                    return new Cell(new Point3DUndul { x = 0, y = 0, u = 0 }, new Point3DUndul { x = 0, y = 0, u = 0 }, new Point3DUndul { x = 0, y = 0, u = 0 }, new Point3DUndul { x = 0, y = 0, u = 0 });
                }
                p4 = gridPoints[index];
                // Corners go in the order (x0,y0), (x1,y0), (x1,y1), (x0,y1), the same order the
                // interior path returns.
                if (!CheckBaseRectangle(p1, p2, p3, p4))
                {
                    return new Cell(new Point3DUndul { x = 0, y = 0, u = 0 }, new Point3DUndul { x = 0, y = 0, u = 0 }, new Point3DUndul { x = 0, y = 0, u = 0 }, new Point3DUndul { x = 0, y = 0, u = 0 });
                }
                found = true;
                return new Cell(p1, p2, p3, p4);
            }
            else
            {
                isEdgeCell = false;
                // With x descending and y ascending, a miss lands on the first point whose x is
                // below xp, so tempP lies in the nearest column at or left of xp; the clamp keeps
                // a search past the last point on the last point.
                int index = gridPoints.BinarySearch(new Point3DUndul { x = xp, y = yp, u = 0 }, new GridPointComparer());
                if (index < 0)
                {
                    index = ~index;
                }
                if (index == gridPoints.Count)
                {
                    index -= 1;
                }

                Point3DUndul tempP = gridPoints[index];
                // When that column differs from xp, a second search inside the column finds the
                // first point with y at or above yp. Example: columns and rows 0, 10, 20, 30,
                // query (15, 12): the first search reaches (10, 0) and the second gives tempP =
                // (10, 20).
                if (tempP.x != xp)
                {
                    index = gridPoints.BinarySearch(new Point3DUndul { x = tempP.x, y = yp, u = 0 }, new GridPointComparer());
                    if (index < 0)
                    {
                        index = ~index;
                    }
                    if (index == gridPoints.Count)
                    {
                        index -= 1;
                    }
                    tempP = gridPoints[index];
                }
                // One column to the right of tempP and one row below it; at the last column or
                // first row the indices are clamped and the matching corners are moved outward by
                // distX or distY below. In the example this gives x 20 and y 10.
                int gridIndex = GridXlist.BinarySearch(tempP.x) + 1;
                int xIndex = (gridIndex == GridXlist.Count) ? GridXlist.Count - 1 : gridIndex;
                int gridYIndex = GridYlist.BinarySearch(tempP.y) - 1;
                int yIndex = (gridYIndex == -1) ? 0 : gridYIndex;
                // The list indexer throws when yIndex is out of range; the catch falls back to
                // tempP's row.
                try
                {
                    p1 = new Point3DUndul { x = tempP.x, y = GridYlist[yIndex], u = 0 };
                }
                catch
                {
                    p1 = new Point3DUndul { x = tempP.x, y = tempP.y, u = 0 };
                }
                index = gridPoints.BinarySearch(p1, new GridPointComparer());
                // A corner missing from the table is kept as built, with u = 0, and moved one row
                // down.
                if (index <= -1)
                {
                    p1.y -= distY;
                }
                else
                {
                    p1 = gridPoints[index];
                    // tempP on the lowest row means yIndex was clamped onto that same row, so the
                    // found corner is moved one spacing down.
                    if (gridYIndex == -1)
                    {
                        p1.y -= distY;
                    }

                }
                try
                {
                    p2 = new Point3DUndul { x = GridXlist[xIndex], y = GridYlist[yIndex], u = 0 };
                }
                catch
                {
                    p2 = new Point3DUndul { x = GridXlist[xIndex], y = tempP.y, u = 0 };

                }
                index = gridPoints.BinarySearch(p2, new GridPointComparer());
                if (index <= -1)
                {
                    p2.y -= distY;
                }
                else
                {
                    p2 = gridPoints[index];
                    if (gridYIndex == -1)
                    {
                        p2.y -= distY;
                    }
                    // When tempP was in the last column xIndex was clamped onto that same column,
                    // so the corner is moved one spacing to the right to give the cell width.
                    if (gridIndex == GridXlist.Count)
                    {
                        p2.x += distX;
                    }
                }
                p4 = new Point3DUndul { x = 0, y = 0, u = 0 };
                try
                {
                    p4 = new Point3DUndul { x = GridXlist[xIndex], y = tempP.y, u = 0 };
                    index = gridPoints.BinarySearch(p4, new GridPointComparer());
                    p4 = gridPoints[index];
                    if (gridIndex == GridXlist.Count)
                    {
                        p4.x += distX;
                    }
                }
                catch
                {
                    p4 = new Point3DUndul { x = p2.x, y = tempP.y, u = 0 };
                }
                // tempP is the corner (x0,y1) here; in the example the cell is (10,10), (20,10),
                // (20,20), (10,20).
                if (!CheckBaseRectangle(p1, p2, p4, tempP))
                {
                    return new Cell(new Point3DUndul { x = 0, y = 0, u = 0 }, new Point3DUndul { x = 0, y = 0, u = 0 }, new Point3DUndul { x = 0, y = 0, u = 0 }, new Point3DUndul { x = 0, y = 0, u = 0 });
                }
                found = true;
                return new Cell(p1, p2, p4, tempP);
            }
        }

        


        /// <summary>
        /// Accepts the four corners only when their x values fall into exactly two distinct numbers
        /// used twice each, and the same for y. E.g. (0,0), (10,0), (10,10), (0,10) passes; three
        /// points sharing x = 0 give a count of 3 and fail, and four zero corners give one distinct
        /// x and fail. Values are compared as exact doubles, so coordinates that differ by rounding
        /// count as distinct.
        /// </summary>
        private Boolean CheckBaseRectangle(Point3DUndul p1, Point3DUndul p2, Point3DUndul p3, Point3DUndul p4)
        {
            Dictionary<double, int> xCoordinates = new Dictionary<double, int>();
            Dictionary<double, int> yCoordinates = new Dictionary<double, int>();

            List<Point3DUndul> l = new List<Point3DUndul>();
            l.Add(p1);
            l.Add(p2);
            l.Add(p3);
            l.Add(p4);

            foreach (Point3DUndul p in l)
            {
                if (xCoordinates.ContainsKey(p.x))
                {
                    xCoordinates[p.x] += 1;
                }
                else
                {
                    xCoordinates.Add(p.x, 1);
                }

                if (yCoordinates.ContainsKey(p.y))
                {
                    yCoordinates[p.y] += 1;
                }
                else
                {
                    yCoordinates.Add(p.y, 1);
                }


            }

            // With four points, two distinct values and no count above two together mean each
            // value appears exactly twice.
            if (xCoordinates.Count != 2 || yCoordinates.Count != 2)
            {
                return false;
            }

            foreach (var p in xCoordinates)
            {
                if (p.Value > 2)
                {
                    return false;
                }
            }

            foreach (var p in yCoordinates)
            {
                if (p.Value > 2)
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// Orders points by x descending and, for equal x, by y ascending; the table's point list has
    /// to be sorted the same way for FindCell's BinarySearch calls to find anything. E.g. (20,0)
    /// sorts before (10,0), and (10,0) before (10,5).
    /// </summary>
    public class GridPointComparer : IComparer<Point3DUndul>
    {
        public int Compare(Point3DUndul p1, Point3DUndul p2)
        {
            if (p1.x.CompareTo(p2.x) == 0)
            {
                return p1.y.CompareTo(p2.y);
            }
            else
            {
                // Negating the x comparison is what makes x descending.
                return (-(p1.x.CompareTo(p2.x)));
            }
        }
    }
}
