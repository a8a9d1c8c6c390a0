// Stand-in for Syncfusion's SfAutoComplete, which no package registry serves: an Entry that
// suggests the items of DataSource whose display text holds the typed text, and selects the one
// left (or the one whose text matches exactly) as SelectedValue.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.SfAutoComplete.XForms
{
    public enum SuggestionMode
    {
        StartsWith, Contains
    }

    public enum AutoCompleteMode
    {
        Suggest, Append, SuggestAppend
    }

    public class SfAutoComplete : Entry
    {
        public static readonly BindableProperty DataSourceProperty = BindableProperty.Create(nameof(DataSource), typeof(IEnumerable), typeof(SfAutoComplete));
        public static readonly BindableProperty WatermarkProperty = BindableProperty.Create(nameof(Watermark), typeof(string), typeof(SfAutoComplete),
            propertyChanged: (b, o, n) => ((SfAutoComplete)b).Placeholder = (string)n);
        public static readonly BindableProperty SelectedValueProperty = BindableProperty.Create(nameof(SelectedValue), typeof(object), typeof(SfAutoComplete));

        public SfAutoComplete()
        {
            TextChanged += (s, e) => Suggest(e.NewTextValue);
        }

        public IEnumerable DataSource { get => (IEnumerable)GetValue(DataSourceProperty); set => SetValue(DataSourceProperty, value); }
        public string Watermark { get => (string)GetValue(WatermarkProperty); set => SetValue(WatermarkProperty, value); }
        public object SelectedValue { get => GetValue(SelectedValueProperty); set => SetValue(SelectedValueProperty, value); }
        public string DisplayMemberPath { get; set; }
        public string SelectedValuePath { get; set; }
        public SuggestionMode SuggestionMode { get; set; }
        /// <summary>
        /// AutoCompleteMode, MaximumDropDownHeight and DropDownTextSize are only stored, and no
        /// drop-down is ever shown: Suggest just fills Suggestions. Syncfusion's SfAutoComplete, by
        /// contrast, lists the suggestions in a drop-down.
        /// </summary>
        public AutoCompleteMode AutoCompleteMode { get; set; }
        public int MinimumPrefixCharacters { get; set; } = 1;
        public double MaximumDropDownHeight { get; set; }
        public double DropDownTextSize { get; set; }
        public IList<object> Suggestions { get; private set; } = new List<object>();

        string Display(object item) => DisplayMemberPath == null ? item?.ToString() : item?.GetType().GetProperty(DisplayMemberPath)?.GetValue(item)?.ToString();

        void Suggest(string text)
        {
            text = text ?? "";
            Suggestions = text.Length < MinimumPrefixCharacters || DataSource == null
                ? new List<object>()
                : DataSource.Cast<object>().Where(i =>
                {
                    var shown = Display(i) ?? "";
                    return SuggestionMode == SuggestionMode.Contains
                        ? shown.IndexOf(text, System.StringComparison.CurrentCultureIgnoreCase) >= 0
                        : shown.StartsWith(text, System.StringComparison.CurrentCultureIgnoreCase);
                }).ToList();
            var chosen = Suggestions.Count == 1 ? Suggestions[0]
                : Suggestions.FirstOrDefault(i => string.Equals(Display(i), text, System.StringComparison.CurrentCultureIgnoreCase));
            SelectedValue = chosen == null ? null
                : SelectedValuePath == null ? chosen : chosen.GetType().GetProperty(SelectedValuePath)?.GetValue(chosen);
        }
    }
}
