/*
 * Builds a form for choosing a substitute. It holds an autocomplete over the binding context's
 * ItemsSource, the ResponsibilityList, and save and cancel buttons bound to the SaveBooking and
 * CancelBooking commands. The autocomplete shows each entry's Name. Once two characters are typed,
 * it suggests entries containing the typed text. It writes the chosen entry's EmployeeID back to
 * SelectedValue.
 */
namespace ZenreRex.Core.Pages.Workflow.Item
{
    using Base;
    using Xamarin.Forms;
    using Extensions;
    using MR.Gestures;
    using Syncfusion.SfAutoComplete.XForms;
    using Resx;
    using Syncfusion.DataSource.Extensions;
    using System.Linq;
    using Controls;
    using Converter;
    using static SQL.SimpleStorage;

    public class WFItemSubstituteDetailPage : NavigationBasePage
    {
		public WFItemSubstituteDetailPage()
		{
            SfAutoComplete AutoComplete = new SfAutoComplete
            {
                DisplayMemberPath = "Name",
                SelectedValuePath = "EmployeeID",
                SuggestionMode = Syncfusion.SfAutoComplete.XForms.SuggestionMode.Contains,
                AutoCompleteMode = AutoCompleteMode.SuggestAppend,
                MinimumPrefixCharacters = 2,
                MaximumDropDownHeight = 200
            };

		    // Only on iOS does the control get a fixed 30-unit height and a 16-point dropdown text
		    // size.
		    if (Device.RuntimePlatform == "iOS")
		    {
		        AutoComplete.HeightRequest = 30;
                AutoComplete.DropDownTextSize = 16;
		    }

            AutoComplete.SetBinding(Syncfusion.SfAutoComplete.XForms.SfAutoComplete.DataSourceProperty, "ItemsSource");
            AutoComplete.SetBinding(Syncfusion.SfAutoComplete.XForms.SfAutoComplete.WatermarkProperty, "Watermark");
            // With OneWayToSource the view model receives the selection but cannot set it from its
            // side.
            AutoComplete.SetBinding(Syncfusion.SfAutoComplete.XForms.SfAutoComplete.SelectedValueProperty, "SelectedValue", mode: BindingMode.OneWayToSource);

            CustomButton btSaveSignature = Form.Button(AppResources.SAVE);
            btSaveSignature.SetBinding(MR.Gestures.Button.TappedCommandProperty, "SaveBooking");

            CustomButton btCancelSignature = Form.Button(AppResources.CANCEL);
            btCancelSignature.SetBinding(MR.Gestures.Button.TappedCommandProperty, "CancelBooking");

            ResponsibilityList ResponibilityView = new ResponsibilityList();

			FormLayout.Children.Add(AutoComplete);
			FormLayout.Children.Add(ResponibilityView);
			FormLayout.Children.Add(Form.FormRow(btSaveSignature, btCancelSignature, StackOrientation.Horizontal));
		}
	}
}
