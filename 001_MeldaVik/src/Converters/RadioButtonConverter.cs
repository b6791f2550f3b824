using System.Globalization;
using System.Windows.Data;

namespace MeldaVik.Converters
{
    /// <summary>
    /// One radio button per value of a bool or bool? property: the button whose parameter names the bound value
    /// ("True", "False" or "Null") is checked, and checking it sets that value.
    /// </summary>
    public class RadioButtonConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value?.ToString() ?? "Null") == (string)parameter;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is not true)
                return Binding.DoNothing;
            return (string)parameter == "Null" ? null : bool.Parse((string)parameter);
        }
    }
}
