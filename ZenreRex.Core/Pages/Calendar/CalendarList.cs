/*
 * Shows calendar days as a list: each row has a date line, an absence line and a disclosure icon,
 * with text and background colours bound to the row item's Color object. Rows come from the
 * binding context's ItemsSource. Taps, long presses, swipes and the ItemAppearing event go to
 * commands on the list's own binding context.
 */
using System;
using ZenreRex.Core.Behaviors;

using Xamarin.Forms;

using static ZenreRex.Core.SQL.SimpleStorage;
using ZenreRex.Core.Converter;

namespace ZenreRex.Core.Pages.Calendar
{
	class CalendarList : ListView
	{
		public CalendarList ()
		{
			HeightRequest = 1000;

			if (Device.RuntimePlatform == Device.iOS) {
				// A fixed row height is set only on iOS; other platforms get no RowHeight here.
				RowHeight = 75;
			}

			HorizontalOptions = LayoutOptions.FillAndExpand;
			VerticalOptions = LayoutOptions.FillAndExpand;

			ItemTemplate = SetupListTemplate ();
			BackgroundColor = ColorSet.MenuBackground;
			SeparatorColor = ColorSet.ButtonHighlight;

			SetBinding (ItemsSourceProperty, new Binding ("ItemsSource"));

			var behavior = new EventToCommandBehavior {
				EventName = "ItemAppearing",
				Converter = new AppearedItemConverter ()
			};

			// The source is the list's BindingContext as it is when the constructor runs, so later
			// context changes do not re-point this command.
			behavior.SetBinding (EventToCommandBehavior.CommandProperty, new Binding ("ItemVisibility", source: BindingContext));
			this.Behaviors.Add (behavior);

			HasUnevenRows = true;

			ItemTapped += (s, e) => {
				// Clearing the selection after every tap keeps rows from staying highlighted as
				// selected.
				this.SelectedItem = null;
			};
		}

		DataTemplate SetupListTemplate ()
		{
			return new DataTemplate (() => {

				var dateLabel = new Label ();
				// The format gives day, month and year with dots, then the full weekday name in
				// the current culture.
				dateLabel.SetBinding (Label.TextProperty, "Date", stringFormat: "{0:dd.MM.yyyy, dddd}");
				dateLabel.SetBinding (Label.TextColorProperty, "Color.Color");

				dateLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
				dateLabel.VerticalOptions = LayoutOptions.Center;
				dateLabel.FontSize = 17;
				dateLabel.FontAttributes = FontAttributes.Bold;

				var absenceLabel = new Label ();
				absenceLabel.SetBinding (Label.TextProperty, "Absence");
				absenceLabel.SetBinding (Label.TextColorProperty, "Color.Color");
				absenceLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
				absenceLabel.VerticalOptions = LayoutOptions.Center;
				absenceLabel.FontSize = 15;

				if (Device.RuntimePlatform == Device.iOS) {
					absenceLabel.HeightRequest = 45;
				}

				var calendarImage = new Image {
					HorizontalOptions = LayoutOptions.End,
					VerticalOptions = LayoutOptions.Center,
					Source = "icondisclose",
					WidthRequest = 20,
					HeightRequest = 20,
					Scale = 0.6,
					Opacity = 0.40
				};

				// The icon is visible only while the item's TagesInfoBerechtigung value is true.
				calendarImage.SetBinding (Image.IsVisibleProperty, "TagesInfoBerechtigung");

				var labelPanel = new StackLayout {
					Orientation = StackOrientation.Horizontal,
					Padding = new Thickness (10, 5, 10, 5),
					Children = {
						new StackLayout {
							Orientation = StackOrientation.Vertical,
							HorizontalOptions = LayoutOptions.FillAndExpand,
							Padding = new Thickness(0,3,0,3),
							Spacing = 3,
							Children = {
								dateLabel,
								absenceLabel
							}
						}.Apply(sl => sl.SetBinding(BackgroundColorProperty, "Color.BackgroundColor")),
						calendarImage
					}
				}.Apply(sl => sl.SetBinding (BackgroundColorProperty, "Color.BackgroundColor"));

				// Command sources are read from the list's BindingContext each time a cell is
				// built. The Binding(".") parameters pass the row item itself. Swipes get no
				// parameter binding.
				return new MR.Gestures.ViewCell {
					View = labelPanel
				}
					.Apply(v => v.SetBinding(MR.Gestures.ViewCell.TappedCommandProperty, new Binding("TappedCommand", source: BindingContext)))
					.Apply(v => v.SetBinding(MR.Gestures.ViewCell.TappedCommandParameterProperty, new Binding(".")))
					.Apply(v => v.SetBinding(MR.Gestures.ViewCell.LongPressingCommandProperty, new Binding("LongPressingCommand", source: BindingContext)))
					.Apply(v => v.SetBinding(MR.Gestures.ViewCell.LongPressingCommandParameterProperty, new Binding(".")))
					.Apply(v => v.SetBinding(MR.Gestures.ViewCell.SwipedCommandProperty, new Binding("SwipedCommand", source: BindingContext)));
			});
		}
	}
}
