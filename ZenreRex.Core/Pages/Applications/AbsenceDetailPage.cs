/*
 * Builds an absence request form by stacking controls onto the FormLayout of the scrolling base
 * page. Each control is wired by a string binding path to the page's binding context, which is not
 * set here. The order is start and end date pickers, a half-day label and picker, a workflow
 * picker, a comment editor and a send button. The half-day pair shows only when the absence allows
 * half days, and the send button fires the "DoSend" command.
 */
using ZenreRex.Core.Controls;
using ZenreRex.Core.Extensions;
using ZenreRex.Core.Pages.Base;
using ZenreRex.Core.Resx;
using FreshMvvm;
using static ZenreRex.Core.SQL.SimpleStorage;
using Xamarin.Forms;

namespace ZenreRex.Core.Pages.Applications
{
    class AbsenceDetailPage : ScrollBasePage
    {
        public AbsenceDetailPage()
        {
            //Control for Startdate
            DatePicker startDatePicker = new DatePicker() { Format = "dd.MM.yyyy", BackgroundColor = ColorSet.Field, HorizontalOptions = LayoutOptions.Fill };
            // Binding paths are plain strings, so renaming a view-model property breaks the
            // binding at run time without any compile error.
            startDatePicker.SetBinding(DatePicker.DateProperty, "DateFrom");

            DatePicker endDatePicker = new DatePicker() { Format = "dd.MM.yyyy", BackgroundColor = ColorSet.Field, HorizontalOptions = LayoutOptions.Fill };
            endDatePicker.SetBinding(DatePicker.DateProperty, "DateTo");

            // The label and the picker beside it bind visibility to the same path, so they appear
            // or hide together.
            Label LblHalfDayPerCalendarday = Form.Label("Halber Tag je Kalendertag").WithBinding(VisualElement.IsVisibleProperty, "DataModel.Absence.IsHalberTag");

            Picker SelectedDayType = new Picker() { BackgroundColor = ColorSet.Field, HorizontalOptions = LayoutOptions.FillAndExpand};
            // The order of these three items fixes the index written to SelectedHalfDay: 0 for no
            // half day, 1 for the first half-day entry, 2 for the second. Reordering them changes
            // what a stored index means.
            SelectedDayType.Items.Add(AppResources.NO);
            SelectedDayType.Items.Add(AppResources.HALF_DAY_1);
            SelectedDayType.Items.Add(AppResources.HALF_DAY_2);
            SelectedDayType.SetBinding(Picker.SelectedIndexProperty, "SelectedHalfDay");
            SelectedDayType.WithBinding(VisualElement.IsVisibleProperty, "DataModel.Absence.IsHalberTag");

            ExtendedPicker workFlow = new ExtendedPicker()
            {
                DisplayProperty = "Title",
                BackgroundColor = ColorSet.Field,
                HorizontalOptions = LayoutOptions.Fill
            }.WithBinding(VisualElement.IsVisibleProperty, "WorkFlowsVisible");
            workFlow.SetBinding(ExtendedPicker.ItemsSourceProperty, "WorkFlowList");
            // TwoWay sends the user's choice back into SelectedWorkFlow, and DisplayProperty
            // "Title" selects which property of each item is shown as its text.
            workFlow.SetBinding(ExtendedPicker.SelectedItemProperty, "SelectedWorkFlow" , BindingMode.TwoWay);

            //Comment Control
            Editor comment = new Editor { HeightRequest = 100, Placeholder = AppResources.COMMENT };
            comment.SetBinding(Editor.TextProperty, "Comment");

            CustomButton SendButton = "Abschicken".ToButton();
            SendButton.SetBinding(MR.Gestures.Button.TappedCommandProperty, "DoSend");

            // The order of these adds is the top-to-bottom order on screen.
            FormLayout.Children.Add(startDatePicker);
            FormLayout.Children.Add(endDatePicker);
            FormLayout.Children.Add(Form.FormRow(LblHalfDayPerCalendarday, SelectedDayType, orientation: StackOrientation.Horizontal));
            FormLayout.Children.Add(workFlow);
            FormLayout.Children.Add(comment);
            FormLayout.Children.Add(SendButton);
        }
    }
}
