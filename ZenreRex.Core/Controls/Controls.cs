/*
 * Defines thin control subclasses and an object picker. ExtendedPicker keeps two views of one
 * choice in step: the strings in Items shown by the base Picker, and the object SelectedItem bound
 * to the page model. The _refreshing flag stops the index changes made during a rebuild from
 * overwriting the bound selection.
 */
using System.Collections;
using Xamarin.Forms;

namespace ZenreRex.Core.Controls
{
    /// <summary>A button with the tap commands of MR.Gestures.</summary>
    public class CustomButton : MR.Gestures.Button
    {
    }

    public class CustomLabel : Label
    {
    }

    public class CustomSearchBar : SearchBar
    {
    }

    /// <summary>
    /// A picker of objects that shows DisplayProperty of its items. Its selection stays what the
    /// page model chose while the list is replaced, and follows what the user picks.
    /// </summary>
    public class ExtendedPicker : Picker
    {
        public static new readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(ExtendedPicker),
            propertyChanged: (b, o, n) => ((ExtendedPicker)b).Refresh());
        public static new readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(ExtendedPicker), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((ExtendedPicker)b).Select());

        /// <summary>
        /// True while Refresh rebuilds Items; clearing and refilling fire SelectedIndexChanged,
        /// which must not push those passing indexes back into SelectedItem.
        /// </summary>
        bool _refreshing;

        public ExtendedPicker()
        {
            SelectedIndexChanged += (s, e) =>
            {
                if (!_refreshing && ItemsSource != null && SelectedIndex >= 0 && SelectedIndex < ItemsSource.Count)
                    SelectedItem = ItemsSource[SelectedIndex];
            };
        }

        public string DisplayProperty { get; set; }
        public new IList ItemsSource { get => (IList)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public new object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }

        void Select()
        {
            if (!_refreshing)
                SelectedIndex = ItemsSource?.IndexOf(SelectedItem) ?? -1;
        }

        void Refresh()
        {
            _refreshing = true;
            Items.Clear();
            foreach (var item in ItemsSource ?? new object[0])
                Items.Add(DisplayProperty == null ? item?.ToString() : item?.GetType().GetProperty(DisplayProperty)?.GetValue(item)?.ToString() ?? "");
            // Restored after the rebuild: the page model's item stays selected if the new list
            // contains it, otherwise the index is -1 and nothing is selected.
            SelectedIndex = ItemsSource?.IndexOf(SelectedItem) ?? -1;
            _refreshing = false;
        }
    }

    public class CustomEntryParams
    {
        public int Width { get; set; }
    }

    public class CustomEntry : Entry
    {
        public CustomEntry(CustomEntryParams parameters)
        {
            WidthRequest = parameters.Width;
        }
    }
}
