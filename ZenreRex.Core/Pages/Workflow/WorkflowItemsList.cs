/*
 * Defines the two lists used on the workflow page. DocumentList shows each item of DocumentSource
 * as a fixed localized SHOW row with a disclosure arrow and sends taps to DocumentTappedCommand.
 * WorkflowItemsList shows WorkflowItemsSource rows with a Title and an optional ExecutionNotAfter
 * expiry line, and sends taps and swipes to TappedCommand and SwipedCommand. Both lists read their
 * item sources and commands from the binding context they inherit from the page, and both pass the
 * tapped row item as the command parameter.
 */
using Xamarin.Forms;
using static ZenreRex.Core.SQL.SimpleStorage;
using ZenreRex.Core.Resx;
using ZenreRex.Core.Converter;

namespace ZenreRex.Core.Pages.Workflow
{
	/// <summary>
	/// Rows bind no item data: every row shows the same SHOW text, so only the item passed to the
	/// command tells them apart.
	/// </summary>
	public class DocumentList : ListView
	{
		public DocumentList()
		{
			BackgroundColor = ColorSet.Background;
			SeparatorColor = ColorSet.ButtonHighlight;

			HorizontalOptions = LayoutOptions.FillAndExpand;
			VerticalOptions = LayoutOptions.FillAndExpand;
			RowHeight = 50;
			// It requests only 70 units of height, against 1000 for WorkflowItemsList, so this
			// list takes little room above that one.
			HeightRequest = 70;
			ItemTemplate = this.SetupListTemplate();
			this.SetBinding(ItemsSourceProperty, "DocumentSource");

			HasUnevenRows = true;
			// The selection is cleared on each tap so rows never stay highlighted, and the
			// handling goes through the cell command.
			ItemTapped += (s, e) => {
				SelectedItem = null;
			};
		}

		DataTemplate SetupListTemplate()
		{
			return new DataTemplate(() =>
			{
				var label = new Label { Text = AppResources.SHOW, TextColor = ColorSet.Text, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 17 };
				var imageDisclosure = new Image { HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Center, Source = "icondisclose", WidthRequest = 20, HeightRequest = 20, Scale = 0.6, Opacity = .4 };

				var stackLayoutUtter = new StackLayout
				{
					Orientation = StackOrientation.Vertical,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand,
					BackgroundColor = ColorSet.Background,
					Padding = new Thickness(5, 5, 5, 5),
					Children =
					{
						label					
					}
				};



				var stackLayoutInner = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand,
					BackgroundColor = ColorSet.Background,
					Padding = new Thickness (0,0,0,0),
					Children =
					{
						stackLayoutUtter,
						imageDisclosure,
					}
				};


				var viewCell = new MR.Gestures.ViewCell { View = stackLayoutInner };
				// The command is taken from the list's BindingContext as it is when the cell is
				// built, and the "." binding passes the row item.
				viewCell.SetBinding(MR.Gestures.ViewCell.TappedCommandProperty, new Binding("DocumentTappedCommand", source: BindingContext));
				viewCell.SetBinding(MR.Gestures.ViewCell.TappedCommandParameterProperty, ".");

				return viewCell;
			});
		}

	}
	/// <summary>
	/// Rows bind directly to properties of each item (Title, ExecutionNotAfter), unlike TasksList,
	/// which reads them through the item's Value.
	/// </summary>
	public class WorkflowItemsList : ListView
	{
		public WorkflowItemsList()
		{
			BackgroundColor = ColorSet.Background;
			SeparatorColor = ColorSet.ButtonHighlight;

			HorizontalOptions = LayoutOptions.FillAndExpand;
			VerticalOptions = LayoutOptions.FillAndExpand;
			RowHeight = 50;
			HeightRequest = 1000;

			ItemTemplate = this.SetupListTemplate();
			this.SetBinding(ItemsSourceProperty, "WorkflowItemsSource");

			HasUnevenRows = true;
			ItemTapped += (s,e) => {				
				SelectedItem = null;
			};
		}

		DataTemplate SetupListTemplate()
		{
			return new DataTemplate(() =>
			{
				var label = new Label { TextColor = ColorSet.Text, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 17 };
				label.SetBinding(Label.TextProperty, "Title");

				var labelExpiredAt = new Label { TextColor = ColorSet.Text, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.StartAndExpand, FontSize = 17 };
				// The expiry line shows the localized EXPIRED_AT text, then dd.MM.yyyy and the
				// weekday name, and BoolConverter turns the same value into the label's
				// visibility.
				labelExpiredAt.SetBinding(Label.TextProperty, "ExecutionNotAfter", BindingMode.Default, null, AppResources.EXPIRED_AT + " {0:dd.MM.yyyy, dddd}");
				labelExpiredAt.SetBinding(Label.IsVisibleProperty, "ExecutionNotAfter", BindingMode.Default, new BoolConverter());
				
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
				// The tap and swipe commands come from the list's context, not the row item, and
				// no swipe parameter is bound, so only the tap receives the item.
				viewCell.SetBinding(MR.Gestures.ViewCell.TappedCommandProperty, new Binding("TappedCommand", source: BindingContext));
				viewCell.SetBinding(MR.Gestures.ViewCell.TappedCommandParameterProperty, ".");
	
				viewCell.SetBinding(MR.Gestures.ViewCell.SwipedCommandProperty, new Binding("SwipedCommand", source: BindingContext));

				return viewCell;
			});
		}

	}
}
