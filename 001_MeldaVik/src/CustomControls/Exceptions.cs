/*
 * Three option enums: length unit, numeric format (Double or Int), and sign range.
 */
namespace MeldaVik.CustomControls
{
    public enum Unit
    {
        Millimeter,
        Centimeter,
        Decimeter
    }

    public enum NumericFormat
    {
        Double,
        Int
    }

    public enum NumberRange
    {
        All,
        Positive
    }
}
