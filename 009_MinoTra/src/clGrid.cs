using System;
using System.Collections.Generic;

namespace MinoTra
{
    /// <summary>
    /// One cell of the undulation grid, given by its four corners (x = latitude, y = longitude,
    /// u = undulation) in the order FindCell passes them.
    /// </summary>
    public class Cell
    {
        internal Point3DUndul[] Corners;
        internal double MinX, MaxX, MinY, MaxY;

        public Cell(Point3DUndul p1, Point3DUndul p2, Point3DUndul p3, Point3DUndul p4)
        {
            Corners = new[] { p1, p2, p3, p4 };
            MinX = Math.Min(Math.Min(p1.x, p2.x), Math.Min(p3.x, p4.x));
            MaxX = Math.Max(Math.Max(p1.x, p2.x), Math.Max(p3.x, p4.x));
            MinY = Math.Min(Math.Min(p1.y, p2.y), Math.Min(p3.y, p4.y));
            MaxY = Math.Max(Math.Max(p1.y, p2.y), Math.Max(p3.y, p4.y));
        }

        /// <summary>
        /// A cell without extent (the all-zero cell of a failed search) contains nothing.
        /// </summary>
        public bool Contains(double lat, double lon)
        {
            return MaxX > MinX && MaxY > MinY && lat >= MinX && lat <= MaxX && lon >= MinY && lon <= MaxY;
        }

        /// <summary>
        /// Undulation of the corner at (x, y); NaN if no corner lies there.
        /// </summary>
        internal double U(double x, double y)
        {
            foreach (Point3DUndul p in Corners)
            {
                if (p.x == x && p.y == y)
                {
                    return p.u;
                }
            }
            return double.NaN;
        }
    }

    /// <summary>
    /// The 3x3 cells (4x4 grid points) around a cell, as bicubic interpolation needs them. The
    /// mean spacing set by Initialize is shared by all instances.
    /// </summary>
    public class clGrid
    {
        private static double m_distX, m_distY;
        /// <summary>
        /// [i, j]: latitude index i and longitude index j, ascending; [1..2, 1..2] is the cell.
        /// </summary>
        internal Point3DUndul[,] Nodes = new Point3DUndul[4, 4];
        internal Cell Center;
        internal bool IsComplete;

        public clGrid()
        {
        }

        /// <summary>
        /// Collects the neighbourhood of cell and hands it to Bicu, which interpolates on the grid
        /// built last.
        /// </summary>
        public clGrid(Cell cell)
        {
            Center = cell;
            Complete3x3Grid(cell);
            Bicu.Grid9 = this;
        }

        public void Initialize(double distX, double distY)
        {
            m_distX = distX;
            m_distY = distY;
        }

        /// <summary>
        /// True if all 16 grid points around cell exist and no step between them is longer than
        /// 1.5 mean spacings (when a spacing is given).
        /// </summary>
        public bool Complete3x3Grid(Cell cell)
        {
            IsComplete = false;
            double[] xs = Neighbours(clGridAll.GridXlist, cell.MinX, cell.MaxX, m_distX);
            double[] ys = Neighbours(clGridAll.GridYlist, cell.MinY, cell.MaxY, m_distY);
            if (xs == null || ys == null)
            {
                return false;
            }
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    double u;
                    if (!clGridAll.GridDict.TryGetValue(new PointDouble { X = xs[i], Y = ys[j] }, out u))
                    {
                        return false;
                    }
                    Nodes[i, j] = new Point3DUndul { x = xs[i], y = ys[j], u = u };
                }
            }
            IsComplete = true;
            return true;
        }

        /// <summary>
        /// The axis values before lo, lo, hi and after hi; null if lo and hi are not neighbours on
        /// the axis or a value is missing.
        /// </summary>
        private static double[] Neighbours(List<double> axis, double lo, double hi, double dist)
        {
            int i = axis.BinarySearch(lo);
            if (i < 1 || i + 2 >= axis.Count || axis[i + 1] != hi)
            {
                return null;
            }
            double[] v = { axis[i - 1], lo, hi, axis[i + 2] };
            for (int k = 1; k < 4; k++)
            {
                if (dist > 0 && v[k] - v[k - 1] > 1.5 * dist)
                {
                    return null;
                }
            }
            return v;
        }
    }

    /// <summary>
    /// Bilinear interpolation of the undulation inside the cell given to Init.
    /// </summary>
    public static class Bilin
    {
        private static Cell m_cell;

        public static void Init(Cell cell)
        {
            m_cell = cell;
        }

        public static double bLinInt(double lat, double lon)
        {
            Cell c = m_cell;
            double t = (lat - c.MinX) / (c.MaxX - c.MinX);
            double s = (lon - c.MinY) / (c.MaxY - c.MinY);
            return (1 - t) * (1 - s) * c.U(c.MinX, c.MinY) + t * (1 - s) * c.U(c.MaxX, c.MinY)
                 + t * s * c.U(c.MaxX, c.MaxY) + (1 - t) * s * c.U(c.MinX, c.MaxY);
        }
    }

    /// <summary>
    /// Bicubic interpolation (cubic convolution over the 4x4 grid points of the last clGrid).
    /// NaN when that grid is incomplete or does not hold the position in its centre cell.
    /// </summary>
    public static class Bicu
    {
        internal static clGrid Grid9;

        public static double bcuint(double lat, double lon)
        {
            clGrid g = Grid9;
            if (g == null || !g.IsComplete || !g.Center.Contains(lat, lon))
            {
                return double.NaN;
            }
            Point3DUndul[,] n = g.Nodes;
            double t = (lat - n[1, 0].x) / (n[2, 0].x - n[1, 0].x);
            double s = (lon - n[0, 1].y) / (n[0, 2].y - n[0, 1].y);
            double[] row = new double[4];
            for (int i = 0; i < 4; i++)
            {
                row[i] = Cubic(n[i, 0].u, n[i, 1].u, n[i, 2].u, n[i, 3].u, s);
            }
            return Cubic(row[0], row[1], row[2], row[3], t);
        }

        /// <summary>
        /// Catmull-Rom cubic between p1 (t = 0) and p2 (t = 1).
        /// </summary>
        private static double Cubic(double p0, double p1, double p2, double p3, double t)
        {
            return p1 + 0.5 * t * (p2 - p0 + t * (2 * p0 - 5 * p1 + 4 * p2 - p3 + t * (3 * (p1 - p2) + p3 - p0)));
        }
    }
}
