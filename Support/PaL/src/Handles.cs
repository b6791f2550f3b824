using System.Collections.Generic;

namespace OBMENO_Files.Model
{
    /// <summary>
    /// Drawing handles of the points and of the lines of one points-and-lines set, in entry order.
    /// </summary>
    public class Handles
    {
        public List<ulong> Points { get; set; } = new List<ulong>();

        public List<ulong> Lines { get; set; } = new List<ulong>();
    }
}
