/*
 * Pairs two points found to conflict. By default the pair is not skipped and the second point is
 * marked for removal.
 */
using obmeno.PaL;

namespace MeldaVik.Model
{
    public class ConflictPair
    {
        public ConflictPair(CL_obmenoPoint firstPoint, CL_obmenoPoint secondPoint)
        {
            FirstPoint = firstPoint;
            SecondPoint = secondPoint;
        }

        public CL_obmenoPoint FirstPoint { get; set; }

        public CL_obmenoPoint SecondPoint { get; set; }

        public bool SkipConflict { get; set; }

        public bool SecondPointToRemove { get; set; } = true;
    }
}
