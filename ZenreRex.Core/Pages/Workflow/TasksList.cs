/*
 * Builds a pull-to-refresh list of tasks whose rows show the item's Value description, the context
 * person's name and an optional expiry date. The list gets all of its data from the binding
 * context it inherits from the hosting page: the item source, the refresh state, the refresh
 * command, and the tap and swipe commands. Each row cell reads those commands from the list's
 * context when the cell is created, and a tap passes the row item itself to the command.
 */
using Xamarin.Forms;
using static ZenreRex.Core.SQL.SimpleStorage;
using ZenreRex.Core.Resx;
using ZenreRex.Core.Converter;

namespace ZenreRex.Core.Pages.Workflow
{
	public class TasksList : ListView
	{
		public TasksList()
		{
			BackgroundColor = ColorSet.Background;
			SeparatorColor = ColorSet.ButtonHighlight;
			
			HorizontalOptions = LayoutOptions.FillAndExpand;
			VerticalOptions = LayoutOptions.FillAndExpand;

			HeightRequest = 1000;

			ItemTemplate = this.SetupListTemplate();
			this.SetBinding(ItemsSourceProperty, "ItemsSource");
			IsPullToRefreshEnabled = true;
			// The source path is literally "IsRefreshingProperty", so the context must expose a
			// property with that exact name for the refresh indicator to follow it.
			this.SetBinding(IsRefreshingProperty, "IsRefreshingProperty");
			this.SetBinding(RefreshCommandProperty, "RefreshCommand");
			// The selection is cleared on every tap so no row stays highlighted, and the tap
			// itself is handled by the cell's TappedCommand.
			ItemTapped += (s,e) => {				
				SelectedItem = null;
			};
			HasUnevenRows = true;
		}

		DataTemplate SetupListTemplate()
		{
			return new DataTemplate(() =>
			{
				var label = new Label { TextColor = ColorSet.Text, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.StartAndExpand, FontSize = 17 };
				label.SetBinding(Label.TextProperty, "Value.Description");

				var labelContext = new Label { TextColor = ColorSet.Text, HorizontalOptions = LayoutOptions.FillAndExpand, FontSize = 17 };
				// The string format puts the localized FOR text in front, so a row reads as that
				// text, a space, then the bound name.
				labelContext.SetBinding(Label.TextProperty, "Value.ContextMitarbeiterName", BindingMode.Default, null, AppResources.FOR + " {0}");

				var labelExpiredAt = new Label { TextColor = ColorSet.Text, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.StartAndExpand,  FontSize = 17 };
				// The date shows as dd.MM.yyyy followed by the weekday name, and the label's
				// visibility comes from the same NotAfter value through BoolConverter.
				labelExpiredAt.SetBinding(Label.TextProperty, "Value.NotAfter", BindingMode.Default, null, AppResources.EXPIRED_AT + " {0:dd.MM.yyyy, dddd}");
				labelExpiredAt.SetBinding(Label.IsVisibleProperty, "Value.NotAfter", BindingMode.Default, new BoolConverter());

				var imageDisclosure = new Image {HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Center, Source= "icondisclose", WidthRequest=20, HeightRequest =20, Scale =0.6, Opacity=.4 };

				var stackLayoutUtter = new StackLayout
				{
					Orientation = StackOrientation.Vertical,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand,
					BackgroundColor = ColorSet.Background,
					Padding = new Thickness(5, 5, 5, 5),
					Children = 
					{ 
						label,
						labelContext,
						labelExpiredAt
					}
				};



				var stackLayoutInner = new StackLayout
				{
					BackgroundColor = ColorSet.Background,
					Orientation = StackOrientation.Horizontal,
					Padding = new Thickness (0,0,0,0),
					Spacing = 8,
					Children = 
					{
						stackLayoutUtter,
						imageDisclosure,
					}
				};


				var viewCell = new MR.Gestures.ViewCell { View = stackLayoutInner };
				// Here BindingContext is the list's own context at the moment the cell is built,
				// not the row item, so the commands must live on the page's context; the "." path
				// passes the row item as the tap parameter.
				viewCell.SetBinding(MR.Gestures.ViewCell.TappedCommandProperty, new Binding("TappedCommand", source: BindingContext));
				viewCell.SetBinding(MR.Gestures.ViewCell.TappedCommandParameterProperty, ".");
	
				viewCell.SetBinding(MR.Gestures.ViewCell.SwipedCommandProperty, new Binding("SwipedCommand", source: BindingContext));

				return viewCell;
			});
		}

	}
}
