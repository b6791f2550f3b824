using System.Collections.Generic;
using System.IO;

namespace OBMENO_Files.Model
{
    /// <summary>
    /// A saved state: the drawing (as the CAD document's stream) and the points-and-lines sets with the
    /// drawing handles of their points and lines.
    /// </summary>
    public class Revision
    {
        public Revision(MemoryStream vectorDrawStream, List<PointsAndLines> pointsAndLines, List<Handles> handles)
        {
            VectorDrawStream = vectorDrawStream;
            PALsInfo = new PALsInfo { PointsAndLines = pointsAndLines, Handles = handles };
        }

        public MemoryStream VectorDrawStream { get; }

        public PALsInfo PALsInfo { get; }
    }
}
