/*
 * Builds a form of a date range, two optional pickers, a comment editor and a send button, all
 * bound to AbsenceStornoPageModel properties through the page's binding context. The two pickers
 * appear only when their visibility flags are true. The button's tap runs the model's DoSend
 * command.
 */
using ViewModel = ZenreRex.Core.PageModels.Applications.AbsenceStornoPageModel;
using ZenreRex.Core.Controls;
using ZenreRex.Core.Extensions;
using ZenreRex.Core.Pages.Base;
using ZenreRex.Core.Resx;
using static ZenreRex.Core.SQL.SimpleStorage;
using Xamarin.Forms;

namespace ZenreRex.Core.Pages.Applications
{
    internal class AbsenceStornoPage : ScrollBasePage
    {
        public AbsenceStornoPage()
        {

            // The format shows day.month.four-digit year. No maximum date is set here, so future
            // dates can be picked.
            DatePicker dpFrom = new DatePicker
            {
                Format = "dd.MM.yyyy",
                BackgroundColor = ColorSet.Field,
                HorizontalOptions = LayoutOptions.Fill
            };
            
            // DatePicker.DateProperty binds two-way by default, so picked dates flow back to
            // DateFrom and DateTo.
            dpFrom.SetBinding(DatePicker.DateProperty, nameof(ViewModel.DateFrom));
            DatePicker dpTo = new DatePicker
            {

                Format = "dd.MM.yyyy",
                BackgroundColor = ColorSet.Field,
                HorizontalOptions = LayoutOptions.Fill
            };
            dpTo.SetBinding(DatePicker.DateProperty, nameof(ViewModel.DateTo));



            // Using nameof(Reason) makes each item show its Reason property, and the display keeps
            // working if that property is renamed.
            ExtendedPicker pickerAbsenceType = new ExtendedPicker
            {
                DisplayProperty = nameof(NormeLin.ApiModel.Recording.AbsenceRecordingModel.Reason),
                BackgroundColor = ColorSet.Field,
                HorizontalOptions = LayoutOptions.Fill
            };
            pickerAbsenceType.SetBinding(VisualElement.IsVisibleProperty, nameof(ViewModel.AbsenceRecordVisible));
            pickerAbsenceType.SetBinding(ExtendedPicker.ItemsSourceProperty, nameof(ViewModel.AbsenceRecordList));
            // The two-way mode is set explicitly here so that the model's SelectedAbsenceRecord
            // receives the user's choice.
            pickerAbsenceType.SetBinding(ExtendedPicker.SelectedItemProperty, nameof(ViewModel.SelectedAbsenceRecord), mode: BindingMode.TwoWay);

            ExtendedPicker picker = new ExtendedPicker
            {
                DisplayProperty = nameof(NormeLin.ApiModel.Workflow.TaskModel.Title),
                BackgroundColor = ColorSet.Field,
                HorizontalOptions = LayoutOptions.Fill
            };

            picker.SetBinding(VisualElement.IsVisibleProperty, nameof(ViewModel.WorkFlowsVisible));
            picker.SetBinding(ExtendedPicker.ItemsSourceProperty, nameof(ViewModel.WorkFlowList));
            // The selected workflow task flows back to SelectedWorkFlow, and each entry shows the
            // task's Title.
            picker.SetBinding(ExtendedPicker.SelectedItemProperty, nameof(ViewModel.SelectedWorkFlow), mode: BindingMode.TwoWay);
            

            Editor editor = new Editor
            {
                HeightRequest = 100,
                Placeholder = AppResources.COMMENT
            };
            // Editor text binds two-way by default, so Comment holds what the user types.
            editor.SetBinding(Editor.TextProperty, nameof(ViewModel.Comment));

            CustomButton btn = Form.Button("Abschicken");
            btn.SetBinding(MR.Gestures.Button.TappedCommandProperty, nameof(ViewModel.DoSend));
            

            // The order in which children are added is the top-to-bottom order on screen.
            FormLayout.Children.Add(dpFrom);
            FormLayout.Children.Add(dpTo);
            FormLayout.Children.Add(pickerAbsenceType);
            FormLayout.Children.Add(picker);
            FormLayout.Children.Add(editor);
            FormLayout.Children.Add(btn);

        }
    }
}
