/*
 * Builds the two document list pages, and both bind everything to their page model.
 * DocumentTypesPage shows a password label, entry and button while the model's StateNeedPassword
 * is true. It shows its list of types only while StatePasswordOK is true. DocumentsPage shows each
 * document's description and creation date, with a button under the list for older ones. In both
 * lists a row's tap, and in DocumentsPage also its long press, runs a page model command with the
 * row's item as parameter. Pull to refresh runs RefreshCommand.
 */
using Xamarin.Forms;
using ZenreRex.Core.Extensions;
using ZenreRex.Core.Pages.Base;
using ZenreRex.Core.Resx;

namespace ZenreRex.Core.Pages.Documents
{
    /// <summary>The document types, behind the archive password where the user has one.</summary>
    class DocumentTypesPage : MasterDetailBasePage
    {
        public DocumentTypesPage()
        {
            FormLayout.Children.Add(Form.Label(AppResources.PASSWORD).WithBinding(IsVisibleProperty, "StateNeedPassword"));
            // Entry.Text binds two-way by default, so the masked text the user types reaches the
            // model's Pass.
            FormLayout.Children.Add(Form.Entry(200).WithValue(isPassword: true).WithBinding(Entry.TextProperty, "Pass").WithBinding(IsVisibleProperty, "StateNeedPassword"));
            FormLayout.Children.Add(Form.Button(AppResources.SHOW).WithBinding(MR.Gestures.Button.TappedCommandProperty, "DoLogin").WithBinding(IsVisibleProperty, "StateNeedPassword"));

            var list = new ListView { IsPullToRefreshEnabled = true, ItemTemplate = new DataTemplate(() =>
            {
                var cell = new MR.Gestures.ViewCell { View = Form.Label("", 17).WithBinding(Label.TextProperty, "Description") };
                // A cell's binding context is its item, so the command is taken from the page's
                // own BindingContext through source: this. The "." binding then passes the item
                // itself as the parameter.
                cell.SetBinding(MR.Gestures.ViewCell.TappedCommandProperty, new Binding("BindingContext.TappedCommand", source: this));
                cell.SetBinding(MR.Gestures.ViewCell.TappedCommandParameterProperty, ".");
                return cell;
            }) };
            list.SetBinding(ListView.ItemsSourceProperty, "ItemsSource");
            // The model property is named IsRefreshingProperty as it stands, and it sets whether
            // the list shows its refresh indicator.
            list.SetBinding(ListView.IsRefreshingProperty, "IsRefreshingProperty");
            list.SetBinding(ListView.RefreshCommandProperty, "RefreshCommand");
            list.SetBinding(IsVisibleProperty, "StatePasswordOK");
            FormLayout.Children.Add(list);
        }
    }

    /// <summary>The documents of a type, newest first; older ones on request, favourites by long press.</summary>
    class DocumentsPage : NavigationBasePage
    {
        public DocumentsPage()
        {
            var list = new ListView { IsPullToRefreshEnabled = true, ItemTemplate = new DataTemplate(() =>
            {
                var row = new StackLayout { Children = {
                    Form.Label("", 17, FontAttributes.Bold).WithBinding(Label.TextProperty, "Description"),
                    new Label { FontSize = 12 }.WithBinding(Label.TextProperty, "CreatedDate") } };
                var cell = new MR.Gestures.ViewCell { View = row };
                cell.SetBinding(MR.Gestures.ViewCell.TappedCommandProperty, new Binding("BindingContext.TappedCommand", source: this));
                cell.SetBinding(MR.Gestures.ViewCell.TappedCommandParameterProperty, ".");
                // Long press uses the same pattern as tap, so the model gets the pressed document
                // as its parameter.
                cell.SetBinding(MR.Gestures.ViewCell.LongPressingCommandProperty, new Binding("BindingContext.LongPressingCommand", source: this));
                cell.SetBinding(MR.Gestures.ViewCell.LongPressingCommandParameterProperty, ".");
                return cell;
            }) };
            list.SetBinding(ListView.ItemsSourceProperty, "ItemsSource");
            list.SetBinding(ListView.IsRefreshingProperty, "IsRefreshingProperty");
            list.SetBinding(ListView.RefreshCommandProperty, "RefreshCommand");
            FormLayout.Children.Add(list);
            FormLayout.Children.Add(Form.Button(AppResources.PAST).WithBinding(MR.Gestures.Button.TappedCommandProperty, "LoadOlderCommand"));
        }
    }
}
