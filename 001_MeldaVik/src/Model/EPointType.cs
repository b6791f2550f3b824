/*
 * Point marker shapes with explicit values 0 to 3, independent of order.
 */
namespace MeldaVik.Model
{
    public enum EPointType
    {
        Cross = 0,
        Ring = 1,
        RingCross = 2,
        Square = 3
    }
}
