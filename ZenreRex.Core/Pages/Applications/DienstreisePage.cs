/*
 * Builds a form for a single past or present day with an absence type, a from–to time range, an
 * optional workflow picker and a comment, all bound to DienstreisePageModel. Pickers, times, date
 * and comment write back to the model. The send button runs the model's DoSend command when
 * tapped.
 */
using ViewModel = ZenreRex.Core.PageModels.Applications.DienstreisePageModel;
using ZenreRex.Core.Controls;
using ZenreRex.Core.Extensions;
using ZenreRex.Core.Pages.Base;
using ZenreRex.Core.Resx;
using static ZenreRex.Core.SQL.SimpleStorage;
using System;
using Xamarin.Forms;

namespace ZenreRex.Core.Pages.Applications
{
    internal class DienstreisePage : ScrollBasePage
    {
        public DienstreisePage()
        {

            DatePicker dp = new DatePicker
            {
                Format = "dd.MM.yyyy",
                BackgroundColor = ColorSet.Field,
                HorizontalOptions = LayoutOptions.Fill,
                MaximumDate = DateTime.Today
            };
            

            // The DatePicker's Date binds two-way by default, so the chosen day lands in the
            // model's Date.
            dp.SetBinding(DatePicker.DateProperty, nameof(ViewModel.Date));



            ExtendedPicker pickerAbsenceType = new ExtendedPicker
            {
                DisplayProperty = nameof(NormeLin.ApiModel.Recording.AbsenceRecordingModel.Reason),
                BackgroundColor = ColorSet.Field,
                HorizontalOptions = LayoutOptions.Fill
            };
            // The absence-type picker shows only while AbsenceRecordVisible is true. Its items
            // come from AbsenceRecordList, and the chosen item returns to SelectedAbsenceRecord
            // through the explicit two-way mode.
            pickerAbsenceType.SetBinding(VisualElement.IsVisibleProperty, nameof(ViewModel.AbsenceRecordVisible));
            pickerAbsenceType.SetBinding(ExtendedPicker.ItemsSourceProperty, nameof(ViewModel.AbsenceRecordList));
            pickerAbsenceType.SetBinding(ExtendedPicker.SelectedItemProperty, nameof(ViewModel.SelectedAbsenceRecord), mode: BindingMode.TwoWay);


            // "HH:mm" is a 24-hour clock, so half past two in the afternoon shows as 14:30.
            TimePicker tpFrom = new TimePicker
            {
                Format = "HH:mm",
                BackgroundColor = ColorSet.Field,
                HorizontalOptions = LayoutOptions.Fill,
                WidthRequest = 120
            };
            

            // TimePicker.Time binds two-way by default, so TimeFrom and TimeTo receive TimeSpan
            // values.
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
            
            // The workflow picker is hidden unless WorkFlowsVisible is true, and each entry
            // displays the task's Title.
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
            // The tap gesture, not a Clicked handler, triggers the model's DoSend command.
            btn.SetBinding(MR.Gestures.Button.TappedCommandProperty, nameof(ViewModel.DoSend));


            // The date comes first, then the absence type, the start and end times, the workflow,
            // the comment and the button, in that on-screen order.
            FormLayout.Children.Add(dp);
            FormLayout.Children.Add(pickerAbsenceType);
            FormLayout.Children.Add(tpFrom);
            FormLayout.Children.Add(tpTo);
            FormLayout.Children.Add(picker);
            FormLayout.Children.Add(editor);
            FormLayout.Children.Add(btn);

        }
    }
}
