/*
 * Plain record for a node with an id, coordinates, a Cos value and optional line and vertex
 * references.
 */
namespace MeldaVik.Model
{
    public class Node
    {
        public int Id;
        public double X;
        public double Y;
        public double Z;
        public double Cos;
        /// <summary>
        /// LineId and VertexId stay -1 unless the six-argument constructor sets them, and no
        /// constructor sets Cos.
        /// </summary>
        public int LineId = -1;
        public int VertexId = -1;

        public Node(double x, double y, int id)
        {
            X = x;
            Y = y;
            Id = id;
        }

        public Node(double x, double y, double z, int id)
        {
            X = x;
            Y = y;
            Z = z;
            Id = id;
        }

        public Node(double x, double y, double z, int id, int lineId, int vertexId) : this(x, y, z, id)
        {
            LineId = lineId;
            VertexId = vertexId;
        }
    }
}
