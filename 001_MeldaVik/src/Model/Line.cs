/*
 * Holds a segment between two Node objects and measures its plan length.
 */
using System;

namespace MeldaVik.Model
{
    public class Line
    {
        public Node[] Nodes = new Node[2];

        public Line(Node n1, Node n2)
        {
            Nodes[0] = n1;
            Nodes[1] = n2;
        }

        /// <summary>
        /// Uses only X and Y and ignores Z, so nodes at (0,0) and (3,4) give 5.
        /// </summary>
        public double Length()
        {
            return Math.Sqrt(Math.Pow(Nodes[0].Y - Nodes[1].Y, 2) + Math.Pow(Nodes[0].X - Nodes[1].X, 2));
        }
    }
}
