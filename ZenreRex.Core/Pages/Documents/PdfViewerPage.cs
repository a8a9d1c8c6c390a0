/*
 * Displays in a Syncfusion SfPdfViewer the stream that the page model exposes as
 * PdfDocumentStream.
 */
using Syncfusion.SfPdfViewer.XForms;
using ZenreRex.Core.Pages.Base;

namespace ZenreRex.Core.Pages.Documents
{
    /// <summary>Shows a document's PDF.</summary>
    class PdfViewerPage : NavigationBasePage
    {
        public PdfViewerPage()
        {
            FormLayout.Children.Add(new SfPdfViewer().WithBinding(SfPdfViewer.InputFileStreamProperty, "PdfDocumentStream"));
        }
    }
}
