/*
 * Fetches the data-privacy document from the API and exposes it as a PDF stream for the view. Init
 * sets the title and starts LoadDocument. A NotFound reply and any other failure both pop the
 * page, but NotFound shows a fixed message asking the user to contact the data protection officer
 * instead of the server response.
 */
using System.IO;
using FreshMvvm;
using ZenreRex.Core.Dependencies;
using ZenreRex.Core.PageModels.Base;
using ZenreRex.Core.Resx;
using Xamarin.Forms;

namespace ZenreRex.Core.PageModels.Info
{
    /// <summary>
    /// A page model which shows a PDF with the most recent Datenschutz.
    /// </summary>
    class DatenschutzPageModel : NavigationBasePageModel
    {
        private Stream pdfDocumentStream;

        public Stream PdfDocumentStream
        {
            get { return pdfDocumentStream; }
            set
            {
                if (Equals(pdfDocumentStream, value))
                    return;

                pdfDocumentStream = value;
                RaisePropertyChanged(nameof(PdfDocumentStream));
            }
        }

        public override void Init(object initData)
        {
            base.Init(initData);
            Title = AppResources.DATA_PRIVACY;

            LoadDocument();
        }

        public async void LoadDocument()
        {
            HUD.Display("");
            ApiResultDocument result = await FreshIOC.Container.Resolve<IApi>().GetDataSecurity();
            // NotFound is tested before the general failure branch; in the other order it would
            // fall into DisplayServerResponse.
            if (result.StatusCode == ApiStatusCode.NotFound)
            {
                // Popping first returns the user to the previous page before the error appears.
                await CoreMethods.PopPageModel(false, true);
                HUD.DisplayError(AppResources.MSG_CONTACT_DATA_PROTECTION_OFFICER, 3000);
            }

            else if (result.StatusCode != ApiStatusCode.Ok)
            {
                await CoreMethods.PopPageModel(false, true);
                HUD.DisplayServerResponse(result);
            }
            else
            {
                // Only an Ok reply sets the stream and dismisses the HUD.
                PdfDocumentStream = result.Document;
                HUD.Dismiss();
            }
        }
    }
}
