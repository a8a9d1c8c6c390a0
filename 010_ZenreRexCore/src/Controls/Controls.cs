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

    /// <summary>A picker that shows DisplayProperty of its items.</summary>
    public class ExtendedPicker : Picker
    {
        string _displayProperty;

        public string DisplayProperty
        {
            get => _displayProperty;
            set
            {
                _displayProperty = value;
                ItemDisplayBinding = new Binding(value);
            }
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
