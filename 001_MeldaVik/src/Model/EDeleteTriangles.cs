/*
 * Explicit values 1 and 2; ByPointOrLine is 3, equal to 1 | 2.
 */
namespace MeldaVik.Model
{
    public enum EDeleteTriangles
    {
        ByPoint = 1,
        ByLine = 2, 
        ByPointOrLine = 3
    }
}
