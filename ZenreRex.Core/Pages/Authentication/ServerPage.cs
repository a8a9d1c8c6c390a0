/*
 * Collects server connection settings on a modal page: a protocol picker, host, endpoint and port
 * entries, and a secure-connection switch. Buttons below scan a QR code or check the server. Every
 * control binds by name to the binding context. The check button is enabled only while
 * "EnableCheckServer" is true, and the secure row shows only while "SecureVisible" is true. The
 * same release footer as the login page closes the form.
 */
using ZenreRex.Core.Extensions;
using ZenreRex.Core.Pages.Base;
using ZenreRex.Core.Resx;
using static ZenreRex.Core.SQL.SimpleStorage;
using Syncfusion.Licensing;
using Xamarin.Forms;
using ZenreRex.Core.Controls;

namespace ZenreRex.Core.Pages.Authentication
{
    class ServerPage : ModalBasePage
    {
        public ServerPage()
        {

            FormLayout.Children.Add(Form.FormRow(Form.Label(AppResources.PROTOCOL),
                new Picker { TextColor = ColorSet.Text }.Tap((p) =>
                {
                    // Schema binds to the selected index, not the text, so 0 means http and 1
                    // means https, and the item order defines the stored value.
                    p.Items.Add("http");
                    p.Items.Add("https");
                }).WithBinding(Picker.SelectedIndexProperty, "Schema"),
                orientation: StackOrientation.Vertical));

            FormLayout.Children.Add(Form.FormRow(Form.Label(AppResources.SERVER),
                Form.Entry(200).WithValue(
                    keyboard: Keyboard.Url).WithBinding(Entry.TextProperty, "Server"),
                orientation: StackOrientation.Vertical));

            FormLayout.Children.Add(Form.FormRow(Form.Label(AppResources.ENDPOINT),
                Form.Entry(200).WithValue(
                    keyboard: Keyboard.Default).WithBinding(Entry.TextProperty, "EntryPoint"),
                orientation: StackOrientation.Vertical));

            // The numeric keyboard only changes which keys are offered; the Entry text bound to
            // Port is still a string.
            FormLayout.Children.Add(Form.FormRow(Form.Label(AppResources.PORT),
                Form.Entry(70).WithValue(
                    keyboard: Keyboard.Numeric).WithBinding(Entry.TextProperty, "Port"),
                orientation: StackOrientation.Vertical));

            // The label and the switch each bind visibility to SecureVisible, so they hide
            // together, while the horizontal row that holds them stays in the layout.
            FormLayout.Children.Add(Form.FormRow(Form.Label(AppResources.SECURE_CONNECTION).WithBinding(VisualElement.IsVisibleProperty, "SecureVisible"),
                (new Switch()).WithBinding(Switch.IsToggledProperty, "Secure").WithBinding(VisualElement.IsVisibleProperty, "SecureVisible"), orientation: StackOrientation.Horizontal));
            FormLayout.Children.Add(Form.Spacer(20));

            FormLayout.Children.Add(Form.FormRow(
                Form.Button(AppResources.SCAN_QR_CODE).WithBinding(MR.Gestures.Button.TappedCommandProperty, "DoScanQRCode"),
                Form.Button(AppResources.CHECK_SERVER).WithBinding(MR.Gestures.Button.TappedCommandProperty, "DoCheckServer").WithBinding(VisualElement.IsEnabledProperty, "EnableCheckServer"),
                orientation: StackOrientation.Vertical));

            // With FormLayout set to FillAndExpand at the end of the constructor, EndAndExpand
            // gives this label the spare height and drops it and the version row to the bottom.
            FormLayout.Children.Add(Form.Label("StableUpdate October",
               fontSize: 14,
               fontAttributes: FontAttributes.Bold)
               .WithVerticalOptions(LayoutOptions.EndAndExpand)            
               .WithHorizontalOptions(LayoutOptions.End));

            FormLayout.Children.Add(Form.FormRow(
               Form.Label(AppResources.VERSION,
               fontSize: 14,
               fontAttributes: FontAttributes.Bold),
               Form.Label("Rel.102 2024.24.10.29 ,R176439",
               fontSize: 14,
               fontAttributes: FontAttributes.Bold)
               .WithHorizontalOptions(LayoutOptions.EndAndExpand), orientation: StackOrientation.Horizontal).WithVerticalOptions(LayoutOptions.End));

            // Placed after the children are added, this still lets the layout take the full page
            // height, which the bottom-aligned footer depends on.
            FormLayout.VerticalOptions = LayoutOptions.FillAndExpand;
        }
    }
}
