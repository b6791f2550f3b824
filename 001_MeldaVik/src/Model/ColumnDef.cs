/*
 * Holds a column's visibility and position index, with no checks.
 */
namespace MeldaVik.Model
{
    public class ColumnDef
    {
        public bool Visible { get; set; }

        public int Index { get; set; }
    }
}
