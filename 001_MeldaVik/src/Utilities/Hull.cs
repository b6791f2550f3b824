using MeldaVik.Model;

namespace MeldaVik.Utilities
{
    /// <summary>
    /// Outline of a point set in plan (Z is carried along, not used). CreateConvexHull builds the convex outline
    /// as lines in order around it (Nodes[1] of one line is Nodes[0] of the next); CreateConcaveHull then digs
    /// the remaining nodes into that outline. Node.Cos holds the cosine of the angle a candidate node sees an
    /// edge under.
    /// </summary>
    public class Hull
    {
        private List<Line> _hullEdges = new();
        private List<Node> _unusedNodes = new();

        /// <summary>
        /// Convex outline (monotone chain), counter-clockwise. Nodes on a straight edge and nodes at the same
        /// position stay unused.
        /// </summary>
        public List<Line> CreateConvexHull(List<Node> nodes)
        {
            List<Node> sorted = nodes.OrderBy(n => n.X).ThenBy(n => n.Y).ToList();
            List<Node> chain = new();
            for (int pass = 0; pass < 2; pass++)
            {
                int start = chain.Count;
                foreach (Node node in sorted)
                {
                    while (chain.Count >= start + 2 && Cross(chain[chain.Count - 2], chain[chain.Count - 1], node) <= 0)
                        chain.RemoveAt(chain.Count - 1);
                    chain.Add(node);
                }
                // The last node of each half is the first of the other half.
                chain.RemoveAt(chain.Count - 1);
                sorted.Reverse();
            }

            _hullEdges = new List<Line>();
            for (int i = 0; i < chain.Count; i++)
                _hullEdges.Add(new Line(chain[i], chain[(i + 1) % chain.Count]));
            _unusedNodes = nodes.Where(n => !chain.Contains(n)).ToList();
            return _hullEdges;
        }

        /// <summary>
        /// Replaces an edge A-B by A-C, C-B while an unused node C sees it under an angle whose cosine is below
        /// <paramref name="concavity"/> (-1..1; 0 takes nodes inside the circle over A-B) and the new edges cross
        /// no other edge. Only nodes within scaleFactor * |AB| of the edge's middle are looked at.
        /// </summary>
        public List<Line> CreateConcaveHull(double concavity, double scaleFactor)
        {
            bool changed = true;
            while (changed)
            {
                changed = false;
                for (int i = 0; i < _hullEdges.Count; i++)
                {
                    Line edge = _hullEdges[i];
                    Node a = edge.Nodes[0], b = edge.Nodes[1];
                    double length = edge.Length();
                    double midX = (a.X + b.X) / 2, midY = (a.Y + b.Y) / 2;
                    List<Node> candidates = _unusedNodes.Where(n => Math.Sqrt(Math.Pow(n.X - midX, 2) + Math.Pow(n.Y - midY, 2)) <= scaleFactor * length).ToList();
                    foreach (Node node in candidates)
                        node.Cos = GetCos(a, b, node);
                    foreach (Node node in candidates.Where(n => n.Cos < concavity).OrderBy(n => n.Cos))
                    {
                        Line first = new(a, node), second = new(node, b);
                        if (_hullEdges.Any(l => l != edge && (Intersect(l, first) || Intersect(l, second))))
                            continue;
                        _hullEdges[i] = first;
                        _hullEdges.Insert(i + 1, second);
                        _unusedNodes.Remove(node);
                        changed = true;
                        break;
                    }
                }
            }
            return _hullEdges;
        }

        private static double Cross(Node o, Node a, Node b)
        {
            return (a.X - o.X) * (b.Y - o.Y) - (a.Y - o.Y) * (b.X - o.X);
        }

        /// <summary>
        /// Cosine of the angle at o between o-a and o-b (1 when o lies on a or b).
        /// </summary>
        private static double GetCos(Node a, Node b, Node o)
        {
            double ax = a.X - o.X, ay = a.Y - o.Y, bx = b.X - o.X, by = b.Y - o.Y;
            double lengths = Math.Sqrt(ax * ax + ay * ay) * Math.Sqrt(bx * bx + by * by);
            return lengths == 0 ? 1 : (ax * bx + ay * by) / lengths;
        }

        /// <summary>
        /// True when the two segments cross or touch at a point that is not a node they share.
        /// </summary>
        private static bool Intersect(Line l1, Line l2)
        {
            Node p1 = l1.Nodes[0], p2 = l1.Nodes[1], q1 = l2.Nodes[0], q2 = l2.Nodes[1];
            bool shared = p1 == q1 || p1 == q2 || p2 == q1 || p2 == q2;
            double d1 = Cross(q1, q2, p1), d2 = Cross(q1, q2, p2), d3 = Cross(p1, p2, q1), d4 = Cross(p1, p2, q2);
            if (shared)
            {
                // Segments from one node only meet elsewhere when they overlap on one line.
                return d1 == 0 && d2 == 0 && OverlapBeyondShared(p1, p2, q1, q2);
            }
            if (((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) && ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0)))
                return true;
            return (d1 == 0 && OnSegment(q1, q2, p1)) || (d2 == 0 && OnSegment(q1, q2, p2))
                || (d3 == 0 && OnSegment(p1, p2, q1)) || (d4 == 0 && OnSegment(p1, p2, q2));
        }

        private static bool OverlapBeyondShared(Node p1, Node p2, Node q1, Node q2)
        {
            Node common = p1 == q1 || p1 == q2 ? p1 : p2;
            Node p = common == p1 ? p2 : p1;
            Node q = common == q1 ? q2 : q1;
            // Both ends point the same way from the shared node.
            return (p.X - common.X) * (q.X - common.X) + (p.Y - common.Y) * (q.Y - common.Y) > 0;
        }

        private static bool OnSegment(Node a, Node b, Node p)
        {
            return Math.Min(a.X, b.X) <= p.X && p.X <= Math.Max(a.X, b.X) && Math.Min(a.Y, b.Y) <= p.Y && p.Y <= Math.Max(a.Y, b.Y);
        }
    }
}
