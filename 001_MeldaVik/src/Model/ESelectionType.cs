/*
 * Edge kinds with explicit values 0 to 2, independent of order.
 */
namespace MeldaVik.Model
{
    public enum ESelectionType
    {
        BorderEdge = 0,
        BreakingEdge = 1,
        OtherEdge = 2
    }
}
