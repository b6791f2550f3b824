namespace OBMENO_Files.Model
{
    /// <summary>
    /// A named 3D point of a loaded point list. A point is active (to be inserted) until it is switched off.
    /// </summary>
    public class LoadedPoint
    {
        public LoadedPoint(string name)
        {
            Name = name;
        }

        public LoadedPoint(string name, double x, double y, double z)
            : this(name)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public string Name { get; }

        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }

        public bool Active { get; set; } = true;
    }
}
