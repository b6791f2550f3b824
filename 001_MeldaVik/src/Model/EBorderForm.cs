/*
 * Three border shapes with implicit values 0, 1 and 2.
 */
namespace MeldaVik.Model
{
    public enum EBorderForm
    {
        Convex, 
        Concave, 
        Polygon
    }
}
