using System;

namespace OBMENO_Styles.Themes
{
    public static class Infos
    {
        /// <summary>
        /// Pack address of the resource dictionary of a theme (built into this assembly, net8.0-windows).
        /// Undefined has no dictionary and throws.
        /// </summary>
        public static Uri GetThemeDictionaryUri(EThemes theme)
        {
            switch (theme)
            {
                case EThemes.OBMENO_Colorful:
                    return new Uri("pack://application:,,,/OBMENO.Support;component/Themes/OBMENO_Colorful.xaml", UriKind.Absolute);
                default:
                    throw new ArgumentOutOfRangeException(nameof(theme), theme, null);
            }
        }
    }
}
