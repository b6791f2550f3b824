using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MeldaVik.CustomControls
{
    /// <summary>
    /// TextBox for numbers: typed or pasted text is taken only while the whole text still reads as a number of
    /// the chosen format (invariant culture, "." as decimal separator, as everywhere in the program).
    /// </summary>
    public class NumericTextBox : TextBox
    {
        public NumericFormat NumericFormat { get; set; } = NumericFormat.Double;

        public NumberRange NumberRange { get; set; } = NumberRange.All;

        public NumericTextBox()
        {
            DataObject.AddPastingHandler(this, OnPasting);
        }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            e.Handled = !IsValid(ProposedText(e.Text));
            base.OnPreviewTextInput(e);
        }

        private void OnPasting(object sender, DataObjectPastingEventArgs e)
        {
            if (!e.DataObject.GetDataPresent(DataFormats.UnicodeText) || !IsValid(ProposedText((string)e.DataObject.GetData(DataFormats.UnicodeText))))
                e.CancelCommand();
        }

        private string ProposedText(string input)
        {
            return Text.Remove(SelectionStart, SelectionLength).Insert(SelectionStart, input);
        }

        /// <summary>
        /// Unfinished input ("", "-", "1.") is allowed so that a number can be typed character by character.
        /// </summary>
        private bool IsValid(string text)
        {
            if (text.Length == 0) return true;
            if (text == "-") return NumberRange == NumberRange.All;
            if (text.EndsWith(".") && NumericFormat == NumericFormat.Double) text += "0";
            NumberStyles styles = NumberRange == NumberRange.All ? NumberStyles.AllowLeadingSign : NumberStyles.None;
            if (NumericFormat == NumericFormat.Int)
                return long.TryParse(text, styles, CultureInfo.InvariantCulture, out _);
            return double.TryParse(text, styles | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out _);
        }
    }
}
