/*
 * Attached IsEditable turns an element, mainly a TextBox or NumericTextBox, into a temporary
 * in-place editor. Setting it true styles the box as editable, focuses it and subscribes KeyDown
 * and LostFocus handlers. Return moves focus to an ancestor. Losing focus restores the read-only
 * look, unsubscribes both handlers and writes false back, which reaches a bound source because the
 * property binds two-way by default.
 */
using Microsoft.Xaml.Behaviors;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace MeldaVik.AttachedProperties
{
    public class EditExtension
    {
        #region IsEditable

        public static readonly DependencyProperty IsEditableProperty =
        DependencyProperty.RegisterAttached("IsEditable", typeof(bool), typeof(EditExtension), new FrameworkPropertyMetadata(IsEditablePropertyChanged)
        {
            BindsTwoWayByDefault = true
        });

        public static bool GetIsEditable(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsEditableProperty);
        }

        public static void SetIsEditable(DependencyObject obj, bool value)
        {
            obj.SetValue(IsEditableProperty, value);
        }

        /// <summary>
        /// The callback runs only when the value actually changes, so each switch from false to
        /// true subscribes once. A change to false does nothing here, because all undoing happens
        /// in OnLostFocus. The cast throws if the target is not a UIElement.
        /// </summary>
        private static void IsEditablePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UIElement element = (UIElement)d;
            if ((bool)e.NewValue)
            {
                string className = d.DependencyObjectType.Name;
                // The check matches the exact runtime type name, so subclasses with other names
                // skip the text-box setup. The cast below needs a NumericTextBox to derive from
                // TextBox.
                if (className == "TextBox" || className == "NumericTextBox")
                {
                    TextBox textBox = (TextBox)d;
                    textBox.IsReadOnly = false;
                    textBox.BorderThickness = new Thickness(1);
                    textBox.Background = Brushes.Transparent;
                    textBox.CaretBrush = textBox.Foreground;
                    // The caret goes after the last character: for text "12.5", SelectionStart
                    // becomes 4.
                    textBox.SelectionStart = textBox.Text.Length;
                    textBox.KeyDown += OnKeyDown;
                }
                element.IsHitTestVisible = true;
                element.Focus();
                element.LostFocus += OnLostFocus;
            }
        }

        private static void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Moving focus away raises LostFocus on the text box, so pressing Return ends the edit
            // through OnLostFocus.
            if (e.Key == Key.Return)
            {
                // get the ancestor element of the textbox
                var window = ((TextBox)sender).GetSelfAndAncestors().ToList()[6];
                // set the focus on that element
                ((UIElement)window).Focus();
            }
        }

        private static void OnLostFocus(object sender, RoutedEventArgs e)
        {
            // set the IsEditable property for the textbox to false when it loses focus
            UIElement element = (UIElement)e.Source;
            // The restyling uses e.Source, while the property reset and the unsubscribing use
            // sender, which is the element the handler was attached to.
            string className = element.DependencyObjectType.Name;
            if (className == "TextBox" || className == "NumericTextBox")
            {
                TextBox textBox = (TextBox)element;
                textBox.IsReadOnly = true;
                textBox.BorderThickness = new Thickness(0);
                textBox.Background = Brushes.Transparent;
                textBox.KeyDown -= OnKeyDown;
            }
            element.IsHitTestVisible = false;
            ((FrameworkElement)sender).SetValue(IsEditableProperty, false);
            ((FrameworkElement)sender).LostFocus -= OnLostFocus;
        }
        #endregion
    }
}
