/*
 * Builds a form for adding work time to a past or present day. The form shows the day's schedule
 * read-only and takes a from–to time range, an optional workflow choice and a comment, all bound
 * to NachtragArbeitzeitPageModel. The date, times, workflow and comment write back to the model.
 * The send button triggers its DoSend command.
 */
using ViewModel = ZenreRex.Core.PageModels.Applications.NachtragArbeitzeitPageModel;
using ZenreRex.Core.Controls;
using ZenreRex.Core.Extensions;
using ZenreRex.Core.Pages.Base;
using ZenreRex.Core.Resx;
using static ZenreRex.Core.SQL.SimpleStorage;
using System;
using Xamarin.Forms;

namespace ZenreRex.Core.Pages.Applications
{
    internal class NachtragArbeitzeitPage : ScrollBasePage
    {
        public NachtragArbeitzeitPage()
        {

            DatePicker dp = new DatePicker
            {
                Format = "dd.MM.yyyy",
                BackgroundColor = ColorSet.Field,
                HorizontalOptions = LayoutOptions.Fill,
                MaximumDate = DateTime.Today
            };
            
            dp.SetBinding(DatePicker.DateProperty, nameof(ViewModel.Date));

            // The caption is pinned to the start so that it sits left of the bound schedule value
            // in the same row.
            Label lblDailySchedule = Form.Label(AppResources.DAILY_SCHEDULE);
            lblDailySchedule.HorizontalOptions = LayoutOptions.Start;
            Label lblDailyScheduleVal = Form.Label("");
            // The value label is one-way. It only displays the model's DailySchedule string and
            // never writes it back.
            lblDailyScheduleVal.SetBinding(Label.TextProperty, nameof(ViewModel.DailySchedule));

            TimePicker tpFrom = new TimePicker
            {
                Format = "HH:mm",
                BackgroundColor = ColorSet.Field,
                HorizontalOptions = LayoutOptions.Fill,
                WidthRequest = 120
            };
            

            // The two-way default of TimePicker.Time fills TimeFrom and TimeTo, formatted as a
            // 24-hour clock, for example 07:45.
            tpFrom.SetBinding(TimePicker.TimeProperty, nameof(ViewModel.TimeFrom));
            TimePicker tpTo = new TimePicker
            {
                Format = "HH:mm",
                BackgroundColor = ColorSet.Field,
                HorizontalOptions = LayoutOptions.Fill,
                WidthRequest = 120
            };
           
            
            tpTo.SetBinding(TimePicker.TimeProperty, nameof(ViewModel.TimeTo));

            ExtendedPicker picker = new ExtendedPicker
            {
                DisplayProperty = nameof(NormeLin.ApiModel.Workflow.TaskModel.Title),
                BackgroundColor = ColorSet.Field,
                HorizontalOptions = LayoutOptions.Fill
            };
            
            // The workflow picker is visible only when WorkFlowsVisible is true, and the chosen
            // task returns to SelectedWorkFlow through the explicit two-way mode.
            picker.SetBinding(VisualElement.IsVisibleProperty, nameof(ViewModel.WorkFlowsVisible));
            picker.SetBinding(ExtendedPicker.ItemsSourceProperty, nameof(ViewModel.WorkFlowList));
            picker.SetBinding(ExtendedPicker.SelectedItemProperty, nameof(ViewModel.SelectedWorkFlow), mode: BindingMode.TwoWay);
            
            Editor editor = new Editor
            {
                HeightRequest = 100,
                Placeholder = AppResources.COMMENT
            };
            editor.SetBinding(Editor.TextProperty, nameof(ViewModel.Comment));

            CustomButton btn = Form.Button("Abschicken");
            btn.SetBinding(MR.Gestures.Button.TappedCommandProperty, nameof(ViewModel.DoSend));


            FormLayout.Children.Add(dp);
            // Form.FormRow puts the schedule caption and its value together, horizontally, under
            // the date picker.
            FormLayout.Children.Add(Form.FormRow(lblDailySchedule, lblDailyScheduleVal, StackOrientation.Horizontal));                        
            FormLayout.Children.Add(tpFrom);
            FormLayout.Children.Add(tpTo);
            FormLayout.Children.Add(picker);
            FormLayout.Children.Add(editor);
            FormLayout.Children.Add(btn);

        }
    }
}
