/*
 * Shows the project booking start page: a green start button and a red end button above a
 * pull-to-refresh list of favourite projects. Behaviour comes from bindings. The list gets no
 * BindingContext of its own and inherits the page's, so ItemsSource, RefreshCommand,
 * TappedCommand, KtrInHierarchie and the button commands DoStart and DoEnd all resolve against one
 * object. Tapping a row sends that row's item to TappedCommand, while the list's own selection is
 * cleared straight away.
 */
using FreshMvvm;
using System.Collections.Generic;
using System.Diagnostics;
using ModernHttpClient;
using Xamarin.Forms;
using ZenreRex.Core.Controls;
using ZenreRex.Core.Extensions;
using ZenreRex.Core.Pages.Base;
using static ZenreRex.Core.SQL.SimpleStorage;
namespace ZenreRex.Core.Pages.Projects
{
	class FavoriteProjectList : ListView
	{
		public FavoriteProjectList()
		{
			HeightRequest = 1000;
			// Rows are a fixed 80 units high, so the four label lines of the template have to fit
			// in that space.
			RowHeight = 80;
			BackgroundColor = ColorSet.Background;
			SeparatorColor = ColorSet.ButtonHighlight;
			HorizontalOptions = LayoutOptions.FillAndExpand;
			VerticalOptions = LayoutOptions.FillAndExpand;
			ItemTemplate = SetupListTemplate();
			SetBinding(ItemsSourceProperty, new Binding("ItemsSource"));
			IsPullToRefreshEnabled = true;
			// Binds to a property literally named IsRefreshingProperty on the bound object; the
			// refresh spinner follows that value.
			SetBinding(IsRefreshingProperty, new Binding("IsRefreshingProperty"));
			SetBinding(RefreshCommandProperty, new Binding("RefreshCommand"));
			// Clearing the selection after each tap keeps a row from staying highlighted; the
			// actual action runs through the cell's TappedCommand in the template.
			ItemTapped += (s, e) =>
			{
				SelectedItem = null; // De-Select the favorite row
			};
		}

		DataTemplate SetupListTemplate()
		{
			// The factory runs once per cell created, so each row gets its own labels, arrow image
			// and layouts.
			return new DataTemplate(() =>
			{
				var projectLabel = new Label
				{
					TextColor = ColorSet.Text,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.StartAndExpand,
					WidthRequest = 200,
					FontSize = 12,
				};
				// Each item is expected to expose a Key object carrying Project, CostCenter,
				// CostGen and Activity for these four labels.
				projectLabel.SetBinding(Label.TextProperty, "Key.Project");

				var costCenterLabel = new Label
				{
					TextColor = ColorSet.Text,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.StartAndExpand,
					WidthRequest = 200,
					FontSize = 12,
				};
				costCenterLabel.SetBinding(Label.TextProperty, "Key.CostCenter");
				var costGenLabel = new Label
				{
					TextColor = ColorSet.Text,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.StartAndExpand,
					WidthRequest = 200,
					FontSize = 12,
				};
				costGenLabel.SetBinding(Label.TextProperty, "Key.CostGen");
				// BindingContext here is the list's, read when the cell is built, not the row
				// item, so a later change of the list's context does not reach cells already
				// built; when the flag is false the hidden label takes no space and the others
				// close up.
				costGenLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("KtrInHierarchie", source: BindingContext)); // Sichtbarkeit von KtrInHierarchie

				var activityLabel = new Label
				{
					TextColor = ColorSet.Text,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.StartAndExpand,
					WidthRequest = 200,
					FontSize = 12,
				};
				activityLabel.SetBinding(Label.TextProperty, "Key.Activity");
				var arrowRight = new Image
				{
					HorizontalOptions = LayoutOptions.End,
					VerticalOptions = LayoutOptions.Center,
					Source = "icondisclose",
					Scale = 0.6,
					Opacity = 0.4
				};
				var labels = new StackLayout
				{
					Orientation = StackOrientation.Vertical,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					BackgroundColor = ColorSet.Background,
					Spacing = 1,
					Children =
					{
						projectLabel,
						costCenterLabel,
						costGenLabel,
						activityLabel
					}
				};
				var layout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					Padding = new Thickness(10, 5, 10, 5),
					Children =
					{
						labels,
						arrowRight
					}
				};
				var cell = new MR.Gestures.ViewCell
				{
					View = layout
				};
				// Same rule as the cost unit label: the command comes from the list's context as
				// it was when this cell was built.
				cell.SetBinding(MR.Gestures.ViewCell.TappedCommandProperty, new Binding("TappedCommand", source: BindingContext));
				// The path "." binds to the row item itself, so the command receives the tapped
				// favourite as its parameter.
				cell.SetBinding(MR.Gestures.ViewCell.TappedCommandParameterProperty, new Binding("."));
				return cell;
			});
		}
	}

	class ProjectBookingPage : MasterDetailBasePage
	{
		public ProjectBookingPage() : base(false)
		{
			// Buttons
			var start = Form.Button("Projektstart", Color.Green, Color.White, 1);
			// Tablets get taller buttons; on other idioms the height is left to Form.Button.
			if (Device.Idiom == TargetIdiom.Tablet)
				start.HeightRequest = 100;
			start.HorizontalOptions = LayoutOptions.FillAndExpand;
			start.SetBinding(MR.Gestures.Button.TappedCommandProperty, "DoStart");
			// Only the start button has a visibility binding; the end button is always shown.
			start.SetBinding(VisualElement.IsVisibleProperty, "StartVisible");

			var end = Form.Button("Projektende", Color.Red, Color.White, 1);
			if (Device.Idiom == TargetIdiom.Tablet)
				end.HeightRequest = 100;
			end.HorizontalOptions = LayoutOptions.FillAndExpand;
			end.SetBinding(MR.Gestures.Button.TappedCommandProperty, "DoEnd");

			var bookingButtons = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = ColorSet.Background,
				Padding = new Thickness(15, 10, 15, 0),
				Children = {start, end}
			};

			// Favorite Project List
			var favoriteList = new FavoriteProjectList();

			// Put Everything together
			FormLayout.Padding = new Thickness(0, 5, 0, 0);
			FormLayout.Children.Add(bookingButtons);
			FormLayout.Children.Add(Form.Spacer(5));
			// Added last, so it sits below the buttons and the 5-unit spacer and inherits the
			// page's BindingContext.
			FormLayout.Children.Add(favoriteList);
		}
	}
}
