// Stand-in for Syncfusion's SfListView (Syncfusion.SfListView.XForms), which no package registry
// serves: a Xamarin.Forms ListView whose row taps also run TapCommand with the tapped item, and
// which shows its items through its DataSource's sort descriptors where it has one.
using System.Collections;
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

        public static new readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfListView),
            propertyChanged: (b, o, n) => ((SfListView)b).Show());
        public static readonly BindableProperty DataSourceProperty = BindableProperty.Create(nameof(DataSource), typeof(Syncfusion.DataSource.DataSource), typeof(SfListView),
            propertyChanged: (b, o, n) => ((SfListView)b).Show());

        public new IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public Syncfusion.DataSource.DataSource DataSource { get => (Syncfusion.DataSource.DataSource)GetValue(DataSourceProperty); set => SetValue(DataSourceProperty, value); }

        /// <summary>The rows are the items, or the DataSource's display items sorted from them.</summary>
        void Show()
        {
            if (DataSource == null)
            {
                base.ItemsSource = ItemsSource;
                return;
            }
            DataSource.Source = ItemsSource;
            DataSource.Refresh();
            base.ItemsSource = DataSource.DisplayItems;
        }

        /// <summary>
        /// The int cast drops fractions, so an ItemSize of 48.5 reads back as 48. Syncfusion's
        /// SfListView keeps ItemSize as a double.
        /// </summary>
        public double ItemSize { get => RowHeight; set => RowHeight = (int)value; }

        public static new readonly BindableProperty SelectionModeProperty = BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(SfListView), SelectionMode.Single);

        /// <summary>
        /// Only stored: the base ListView's own selection mode is left unchanged, so None does not
        /// stop rows being selected here, unlike Syncfusion's SfListView, where None turns
        /// selection off.
        /// </summary>
        public new SelectionMode SelectionMode { get => (SelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }

        public bool IsStickyGroupHeader { get; set; }
    }
}
