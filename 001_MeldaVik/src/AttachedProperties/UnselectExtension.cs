/*
 * Attached Unselect makes a ListBox act as a single selection that a second click can clear. It
 * switches the box to Multiple mode, where a click toggles an item, and its SelectionChanged
 * handler drops every other selected item whenever one is added. Setting false only unsubscribes;
 * SelectionMode stays Multiple.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace MeldaVik.AttachedProperties
{
    public class UnselectExtension
    {
        public static readonly DependencyProperty UnselectProperty =
            DependencyProperty.RegisterAttached("Unselect", typeof(bool), typeof(UnselectExtension), new FrameworkPropertyMetadata(UnselectPropertyChanged)
            {
                BindsTwoWayByDefault = true
            });

        private static void UnselectPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ListBox listBox)
            {
                if ((bool)e.NewValue)
                {
                    listBox.SelectionMode = SelectionMode.Multiple;
                    listBox.SelectionChanged += OnSelectionChanged;
                }
                else
                {
                    listBox.SelectionChanged -= OnSelectionChanged;
                }
            }
        }

        private static void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Example: with A selected, clicking B gives AddedItems [B] and SelectedItems {A, B},
            // so A is removed. Clicking B again only removes B; AddedItems is empty, so nothing
            // runs. The removals raise SelectionChanged again with nothing added, so no loop
            // follows.
            if (e.AddedItems.Count > 0)
            {
                // Deselect other items when new selection is added
                var listBox = sender as ListBox;
                var selectedItem = e.AddedItems[0];
                // The loop iterates a copy, because removing from SelectedItems while enumerating
                // it would throw.
                foreach (var item in new ArrayList(listBox.SelectedItems))
                {
                    if (item != selectedItem)
                    {
                        listBox.SelectedItems.Remove(item);
                    }
                }
            }
        }

        #region Get-Set Methods

        public static bool GetUnselect(DependencyObject obj)
        {
            return (bool)obj.GetValue(UnselectProperty);
        }

        public static void SetUnselect(DependencyObject obj, bool value)
        {
            obj.SetValue(UnselectProperty, value);
        }

        #endregion
    }
}
