/*
 * Holds the legal pages. InfoPage has three buttons that run the page model's
 * DoNutzungsbedingungen, DoDatenschutz and DoImpressum commands. Three content pages follow: a PDF
 * viewer bound to PdfDocumentStream, a fixed terms text, and the manufacturer name.
 */
using Syncfusion.SfPdfViewer.XForms;
using Xamarin.Forms;
using ZenreRex.Core.Extensions;
using ZenreRex.Core.Pages.Base;
using ZenreRex.Core.Resx;
using ZenreRex.Core.SQL;

namespace ZenreRex.Core.Pages.Info
{
    /// <summary>The legal information: terms of use, data privacy, imprint.</summary>
    class InfoPage : MasterDetailBasePage
    {
        public InfoPage()
        {
            FormLayout.Children.Add(Form.Button(AppResources.TERMS_OF_USE).WithBinding(MR.Gestures.Button.TappedCommandProperty, "DoNutzungsbedingungen"));
            FormLayout.Children.Add(Form.Button(AppResources.DATA_PRIVACY).WithBinding(MR.Gestures.Button.TappedCommandProperty, "DoDatenschutz"));
            FormLayout.Children.Add(Form.Button(AppResources.IMPRESSUM).WithBinding(MR.Gestures.Button.TappedCommandProperty, "DoImpressum"));
        }
    }

    /// <summary>The data privacy document of the server.</summary>
    class DatenschutzPage : NavigationBasePage
    {
        public DatenschutzPage()
        {
            FormLayout.Children.Add(new SfPdfViewer().WithBinding(SfPdfViewer.InputFileStreamProperty, "PdfDocumentStream"));
        }
    }

    class NutzungPage : NavigationBasePage
    {
        public NutzungPage()
        {
            // Fixed German text that is not taken from AppResources, so it reads the same in every
            // app language.
            FormLayout.Children.Add(Form.Label("Die App dient der Zeiterfassung und dem Self-Service der Mitarbeiter. Es gelten die Nutzungsbedingungen Ihres Arbeitgebers."));
        }
    }

    class ImpressumPage : NavigationBasePage
    {
        public ImpressumPage()
        {
            // Shows only the manufacturer name held in SimpleStorage, in bold at size 17.
            FormLayout.Children.Add(Form.Label(SimpleStorage.AppManufacturer, 17, FontAttributes.Bold));
        }
    }
}
