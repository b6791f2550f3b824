using obmeno.PaL;

namespace OBMENO_Files.Model
{
    /// <summary>
    /// One points-and-lines set with its state.
    /// </summary>
    public class PointsAndLines
    {
        /// <summary>
        /// For reading a revision file back.
        /// </summary>
        public PointsAndLines()
        {
        }

        public PointsAndLines(CL_obmenoPointsAndLines obmenoPointsAndLines, PALInfoBase info)
        {
            ObmenoPointsAndLines = obmenoPointsAndLines;
            Info = info;
        }

        public CL_obmenoPointsAndLines ObmenoPointsAndLines { get; set; }

        public PALInfoBase Info { get; set; }
    }
}
