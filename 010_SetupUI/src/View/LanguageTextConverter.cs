using System;
using System.Globalization;
using System.Windows.Data;
using OBMENO_LanguageManager;

namespace Setup.UI.View
{
	/// <summary>
	/// Text of the key given as ConverterParameter (a number or an ObmenoLanguageKeys constant), from the bound
	/// language manager in its current language.
	/// </summary>
	public class LanguageTextConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return ((ObmenoLanguageManager)value)?.GetText(System.Convert.ToInt32(parameter, CultureInfo.InvariantCulture));
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
