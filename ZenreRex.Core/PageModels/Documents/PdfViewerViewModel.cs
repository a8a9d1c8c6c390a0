/*
 * Downloads one document as a PDF stream for the viewer. Init takes the DocumentModel pushed from
 * the document list, sets the title from its Description and starts LoadDocument. LoadDocument
 * fetches the document by ID and either exposes the stream for binding or leaves the page.
 */
using System.IO;
using FreshMvvm;
using ZenreRex.Core.Dependencies;
using ZenreRex.Core.Models.Document;
using ZenreRex.Core.PageModels.Base;

namespace ZenreRex.Core.PageModels.Documents
{
    class PdfViewerViewModel : NavigationBasePageModel
    {
        private DocumentModel dataModel;
        private Stream pdfDocumentStream;

        public DocumentModel DataModel
        {
            get { return dataModel; }
            private set
            {
                if (Equals(dataModel, value))
                    return;

                dataModel = value;
                RaisePropertyChanged(nameof(DataModel));
            }
        }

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
            if (initData is DocumentModel)
            {
                DataModel = initData as DocumentModel;
                Title = DataModel.Description;
            }
            LoadDocument();
        }

        public async void LoadDocument()
        {
            HUD.Display();
            ApiResultDocument result = await FreshIOC.Container.Resolve<IApi>().GetDocument(DataModel.ID);
            if (result.StatusCode != ApiStatusCode.Ok)
            {
                // On any status other than Ok the page is popped first, so the user is back on the
                // previous page when the server response appears.
                await CoreMethods.PopPageModel(false, true);
                HUD.DisplayServerResponse(result);
            }
            else
            {
                // The stream is only set on success; the view picks it up through the change
                // raised by the setter.
                PdfDocumentStream = result.Document;
                HUD.Dismiss();
            }
        }
    }
}
