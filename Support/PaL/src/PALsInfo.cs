using System.Collections.Generic;

namespace OBMENO_Files.Model
{
    /// <summary>
    /// The points-and-lines sets of a revision and their handles; Handles[n] belongs to PointsAndLines[n].
    /// </summary>
    public class PALsInfo
    {
        public List<PointsAndLines> PointsAndLines { get; set; } = new List<PointsAndLines>();

        public List<Handles> Handles { get; set; } = new List<Handles>();
    }
}
