/*
 * Pairs a fixed name and integer original value with a numeric Value that stays writable.
 */
namespace MeldaVik.Model
{
    public class LineWeight
    {
        public LineWeight(string name, double value, int originalValue)
        {
            Name = name;
            Value = value;
            OriginalValue = originalValue;
        }

        public string Name { get; }
        public double Value { get; set; }
        public int OriginalValue { get; }
    }
}
