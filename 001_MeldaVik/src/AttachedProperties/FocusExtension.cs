/*
 * Two attached flags drive keyboard focus from bindings. Setting IsFocused true focuses the
 * element and selects all text in a TextBox or NumericTextBox. On LostFocus it writes false back
 * and unsubscribes, so the source can set true again and fire the callback anew. Setting
 * IsFocusCleared true clears the focused element that FocusManager records on the target.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MeldaVik.AttachedProperties
{
    public class FocusExtension
    {
        #region IsFocused
        public static readonly DependencyProperty IsFocusedProperty =
          DependencyProperty.RegisterAttached("IsFocused", typeof(bool), typeof(FocusExtension), new FrameworkPropertyMetadata(IsFocusedPropertyChanged)
          {
              BindsTwoWayByDefault = true
          });

        /// <summary>
        /// Only a change to true acts; false leaves focus untouched. The cast requires the target
        /// to be a UIElement.
        /// </summary>
        private static void IsFocusedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UIElement element = (UIElement)d;
            if ((bool)e.NewValue)
            {
                element.Focus();
                element.LostFocus += OnLostFocus;
                string className = d.DependencyObjectType.Name;
                if (className == "TextBox" || className == "NumericTextBox")
                {
                    ((TextBox)d).SelectAll();
                }
            }
        }

        private static void OnLostFocus(object sender, RoutedEventArgs e)
        {
            // set the IsFocused property for the element to false when it loses focus
            ((FrameworkElement)sender).SetValue(IsFocusedProperty, false);
            ((FrameworkElement)sender).LostFocus -= OnLostFocus;
        }
        #endregion

        #region IsFocusCleared
        public static readonly DependencyProperty IsFocusClearedProperty =
            DependencyProperty.RegisterAttached("IsFocusCleared", typeof(bool), typeof(FocusExtension), new FrameworkPropertyMetadata(IsFocusClearedChanged)
            {
                BindsTwoWayByDefault = true
            });

        /// <summary>
        /// Nothing in this class resets IsFocusCleared, so the bound value must return to false
        /// before another true can clear focus again. SetFocusedElement with null empties the
        /// FocusedElement value stored on d.
        /// </summary>
        private static void IsFocusClearedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                FocusManager.SetFocusedElement(d, null);
            }
        }

        #endregion

        #region Get-Set Methods

        public static bool GetIsFocused(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsFocusedProperty);
        }

        public static void SetIsFocused(DependencyObject obj, bool value)
        {
            obj.SetValue(IsFocusedProperty, value);
        }

        public static bool GetIsFocusCleared(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsFocusClearedProperty);
        }

        public static void SetIsFocusCleared(DependencyObject obj, bool value)
        {
            obj.SetValue(IsFocusClearedProperty, value);
        }

        #endregion
    }
}
