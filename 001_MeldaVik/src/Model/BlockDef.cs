/*
 * Names a block to place and holds the vdInsert created for it. Insert stays null until it is
 * assigned.
 */
using VectorDraw.Professional.vdFigures;

namespace MeldaVik.Model
{
    public class BlockDef
    {
        #region Fields

        public vdInsert Insert;

        #endregion Fields

        #region Constructors

        public BlockDef(string name)
        {
            Name = name;
        }

        #endregion Constructors

        public string Name { get; set; }
    }
}
