// Stand-in for Syncfusion's SfListView (Syncfusion.SfListView.XForms), which no package registry
// serves: a Xamarin.Forms ListView whose row taps also run TapCommand with the tapped item.
using System.Windows.Input;
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    public enum SelectionMode
    {
        None, Single, Multiple
    }

    public class ItemTappedEventArgs : System.EventArgs
    {
        public object ItemData { get; set; }
    }

    public class SfListView : Xamarin.Forms.ListView
    {
        public static readonly BindableProperty TapCommandProperty = BindableProperty.Create(nameof(TapCommand), typeof(ICommand), typeof(SfListView));

        public SfListView()
        {
            ItemTapped += (s, e) =>
            {
                var args = new ItemTappedEventArgs { ItemData = e.Item };
                if (TapCommand?.CanExecute(args) == true)
                    TapCommand.Execute(args);
            };
        }

        /// <summary>SfListView's templates make views; the list's rows hold them in cells.</summary>
        class ViewTemplate : DataTemplate
        {
            public ViewTemplate(DataTemplate template) : base(() =>
            {
                var content = template.CreateContent();
                return content as Cell ?? new ViewCell { View = (View)content };
            })
            {
            }
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == nameof(ItemTemplate) && ItemTemplate != null && !(ItemTemplate is ViewTemplate))
                ItemTemplate = new ViewTemplate(ItemTemplate);
        }

        public ICommand TapCommand { get => (ICommand)GetValue(TapCommandProperty); set => SetValue(TapCommandProperty, value); }

        public double ItemSize { get => RowHeight; set => RowHeight = (int)value; }

        public static new readonly BindableProperty SelectionModeProperty = BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(SfListView), SelectionMode.Single);

        public new SelectionMode SelectionMode { get => (SelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }

        public bool IsStickyGroupHeader { get; set; }
    }
}
