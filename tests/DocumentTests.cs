/*
 * Drives the document pages: a password-guarded list of document types, the documents of one type,
 * the PDF viewer, the workflow a document can carry, and the info pages. Payslips is the shared
 * setup for the first three tests. Results are read only after Host.WaitFor or Host.WaitForPage,
 * because the page models fill their lists after the command returns.
 */
using System.Linq;
using Xunit;
using ZenreRex.Core;
using ZenreRex.Core.PageModels.Documents;
using ZenreRex.Core.PageModels.Info;
using ZenreRex.Core.PageModels.Workflow;
using ZenreRex.Core.Resx;
using ZenreRex.Core.SQL;

namespace ZenreRex.Tests
{
    /// <summary>Documents and the info pages against the server stand-in.</summary>
    public class DocumentTests
    {
        static AppHost Host => AppHost.Instance;

        /// <summary>
        /// Logs in and opens the document types. It shows that a wrong password is refused with the
        /// verification message, then enters the right one and taps the type with the given
        /// description. It returns the documents page once it holds at least one entry.
        /// </summary>
        static DocumentsPageModel Payslips()
        {
            Session.LoginAs("mueller", "geheim");
            var types = Session.Open<DocumentTypesPageModel>(AppPage.Documents, "DocumentTypesPage");
            Assert.True(types.StateNeedPassword);
            Host.Do(() => { types.Pass = "falsch"; types.DoLogin.Execute(null); });
            Assert.Equal(AppResources.PASSWORD_COULD_NOT_BE_VERIFIED, Host.LastMessage);
            Host.Do(() => { types.Pass = "geheim"; types.DoLogin.Execute(null); });
            // Two document types appear once the password is accepted. ItemsSource is null until
            // then, hence the null-conditional.
            Assert.True(Host.WaitFor(() => types.StatePasswordOK && types.ItemsSource?.Count == 2));
            Host.Do(() => types.TappedCommand.Execute(types.ItemsSource.First(t => t.Description == "Lohnabrechnung")));
            var documents = Host.WaitForPage<DocumentsPageModel>("DocumentsPage");
            Assert.True(Host.WaitFor(() => documents.ItemsSource?.Count > 0));
            return documents;
        }

        [Fact]
        public void DocumentsComeInHalfYearWindowsAndAreReportedAsListed()
        {
            var documents = Payslips();
            // Only D-1 falls in the first window. The older D-2 arrives once LoadOlderCommand
            // reaches back another half year and is appended after it.
            Assert.Equal(new[] { "D-1" }, documents.ItemsSource.Select(d => d.ID));
            Host.Do(() => documents.LoadOlderCommand.Execute(null));
            Assert.True(Host.WaitFor(() => documents.ItemsSource.Count == 2));
            Assert.Equal("D-2", documents.ItemsSource[1].ID);
            // Loading the list reports its documents as seen, so type 1's NewCount drops to 0.
            // WaitFor repeats the direct API query until that holds.
            Assert.True(Host.WaitFor(() => Host.Phone.Run(() => Host.Api.GetDocumentTypes()).DocumentTypes.First(t => t.ID == 1).NewCount == 0));
        }

        [Fact]
        public void LongPressMarksAndUnmarksAFavourite()
        {
            var documents = Payslips();
            // LongPressingCommand opens an action sheet. Host.Answer picks the add entry, and the
            // second round on the same document picks the remove entry.
            Host.Do(() => documents.LongPressingCommand.Execute(documents.ItemsSource[0]));
            Host.Answer(AppResources.FAVORITE_ADD);
            Assert.True(Host.WaitFor(() => documents.ItemsSource.FirstOrDefault()?.IsFavorite == true));
            Host.Do(() => documents.LongPressingCommand.Execute(documents.ItemsSource[0]));
            Host.Answer(AppResources.FAVORITE_REMOVE);
            Assert.True(Host.WaitFor(() => documents.ItemsSource.FirstOrDefault()?.IsFavorite == false));
        }

        [Fact]
        public void DocumentOpensItsPdfOrItsWorkflow()
        {
            var documents = Payslips();
            Host.Do(() => documents.TappedCommand.Execute(documents.ItemsSource[0]));
            var pdf = Host.WaitForPage<PdfViewerViewModel>("PdfViewerPage");
            Assert.True(Host.WaitFor(() => pdf.PdfDocumentStream != null));
            // The PDF viewer control is found among the page's FormLayout children, and its Text
            // is checked to confirm which payslip was loaded.
            var viewer = ((ZenreRex.Core.Pages.Base.BasePage)Host.Page).FormLayout.Children.OfType<Syncfusion.SfPdfViewer.XForms.SfPdfViewer>().Single();
            Assert.Contains("Lohnabrechnung November 2026 fuer Anna Mueller", viewer.Text);

            // Type 2 within the last year has exactly one document, fetched straight from the API
            // because the list on screen shows only type 1. Tapping it opens its workflow instead
            // of a PDF.
            var certificate = Host.Phone.Run(() => Host.Api.GetDocuments(1, System.DateTime.Today.AddYears(-1), System.DateTime.Today, 2)).Documents.Single();
            Host.Do(() => documents.TappedCommand.Execute(certificate));
            var workflow = Host.WaitForPage<WorkflowItemsPageModel>("WorkflowItemsPage");
            Assert.True(Host.WaitFor(() => workflow.WorkflowItemsSource?.Count == 1));
            // That workflow has a single item, and its status text reads as completed.
            Assert.Equal("erledigt", workflow.WorkflowItemsSource[0].StatusText);
        }

        [Fact]
        public void InfoLeadsToTermsAndImprint()
        {
            Session.LoginAs("mueller", "geheim");
            var info = Session.Open<InfoPageModel>(AppPage.Info, "InfoPage");
            Host.Do(() => info.DoNutzungsbedingungen.Execute(null));
            Assert.Equal(AppResources.TERMS_OF_USE, Host.WaitForPage<NutzungPageModel>("NutzungPage").Title);
            // Popping the terms page returns to the info page, so the imprint command runs from
            // there.
            Host.Do(() => Host.Page.Navigation.PopAsync());
            Host.Do(() => info.DoImpressum.Execute(null));
            Host.WaitForPage<ImpressumPageModel>("ImpressumPage");
            // The imprint page must show a label whose text is SimpleStorage.AppManufacturer.
            Assert.Contains(((ZenreRex.Core.Pages.Base.BasePage)Host.Page).FormLayout.Children.OfType<Xamarin.Forms.Label>(), l => l.Text == SimpleStorage.AppManufacturer);
        }
    }
}
