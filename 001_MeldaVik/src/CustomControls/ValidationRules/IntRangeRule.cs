using System.Globalization;
using System.Windows.Controls;

namespace MeldaVik.CustomControls.ValidationRules
{
    /// <summary>
    /// Accepts a whole number from Min to Max (both included).
    /// </summary>
    public class IntRangeRule : ValidationRule
    {
        public int Min { get; set; }

        public int Max { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (int.TryParse(value as string, NumberStyles.Integer, CultureInfo.InvariantCulture, out int number) && number >= Min && number <= Max)
                return ValidationResult.ValidResult;
            return new ValidationResult(false, $"{Min} - {Max}");
        }
    }
}
