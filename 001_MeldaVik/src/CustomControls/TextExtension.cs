using System.Windows.Markup;

namespace MeldaVik.CustomControls
{
    /// <summary>
    /// Text of the language manager for a view: {cc:Text 131}. It is read when the view loads, in the language
    /// then set, as the view models read theirs when they are made. A key the text table lacks shows as "#key".
    /// </summary>
    [MarkupExtensionReturnType(typeof(string))]
    public class TextExtension : MarkupExtension
    {
        public TextExtension(int key)
        {
            Key = key;
        }

        [ConstructorArgument("key")]
        public int Key { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            try
            {
                return App.Current?.LanguageManager?.GetText(Key) ?? "#" + Key;
            }
            catch (KeyNotFoundException)
            {
                return "#" + Key;
            }
        }
    }
}
