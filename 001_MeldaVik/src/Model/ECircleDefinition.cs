/*
 * Three ways to define a circle, implicitly valued 0 to 2.
 */
namespace MeldaVik.Model
{
    public enum ECircleDefinition
    {
        Radius, 
        TwoPoints, 
        ThreePoints
    }
}
