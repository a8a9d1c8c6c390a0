/*
 * Lists the documents of one document type in six-month windows and routes taps and long presses
 * on them. Init takes the DocumentTypeModel pushed from the type list and loads the six months
 * ending today. LoadOlderCommand moves StartDate back six months and appends the next older
 * window, while RefreshCommand and a favourite toggle replace the list with everything from
 * StartDate to today. Each load also reports the documents whose ListByEmployee is null to the
 * server. A tap opens either the workflow items or the PDF viewer, depending on WorkflowID.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using FreshMvvm;
using ZenreRex.Core.Dependencies;
using ZenreRex.Core.Models.Document;
using ZenreRex.Core.PageModels.Base;
using ZenreRex.Core.PageModels.Workflow;
using ZenreRex.Core.Resx;

namespace ZenreRex.Core.PageModels.Documents
{
    class DocumentsPageModel : NavigationBasePageModel
    {
        private DocumentTypeModel dataModel;
        /// <summary>
        /// Anchor of the oldest window loaded so far: that window starts six months plus one day
        /// before this date. It begins at today and only LoadOlderCommand moves it.
        /// </summary>
        private DateTime startDate = DateTime.Today;
        private ObservableCollection<DocumentModel> itemsSource;
        private bool isRefreshingProperty;

        public DocumentTypeModel DataModel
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

        private DateTime StartDate
        {
            get { return startDate; }
            set
            {
                if (DateTime.Equals(startDate, value))
                    return;

                startDate = value;
                // Both command getters build a new Command, so raising them makes bindings fetch
                // them again after StartDate moves.
                RaisePropertyChanged(nameof(RefreshCommand));
                RaisePropertyChanged(nameof(LoadOlderCommand));
                RaisePropertyChanged(nameof(StartDate));
            }
        }

        public ObservableCollection<DocumentModel> ItemsSource
        {
            get { return itemsSource; }
            set
            {
                if (Equals(itemsSource, value))
                    return;

                itemsSource = value;
                RaisePropertyChanged(nameof(ItemsSource));
            }
        }

        public bool IsRefreshingProperty
        {
            get { return isRefreshingProperty; }
            set
            {
                if (isRefreshingProperty == value)
                    return;

                isRefreshingProperty = value;
                RaisePropertyChanged(nameof(IsRefreshingProperty));
            }
        }

        public ICommand RefreshCommand
        {
            get
            {
                return new Command(() =>
                {
                    // Example: after one LoadOlder, StartDate is six months before today, so a
                    // refresh replaces the list with the twelve months up to today in a single
                    // request.
                    LoadData(StartDate, DateTime.Today, LoadType.Inital);
                    IsRefreshingProperty = false;
                });
            }
        }

        public ICommand TappedCommand
        {
            get
            {
                return new Command(async (s) =>
                {
                    if (s != null)
                    {
                        var listedDocument = (DocumentModel)s;

                        // Only a positive WorkflowID opens the workflow items page; zero or
                        // negative IDs open the document as a PDF.
                        if (listedDocument.WorkflowID > 0)
                        {
                            await CoreMethods.PushPageModel<WorkflowItemsPageModel>(listedDocument).ContinueWith(ErrorHandling.ContinuationAction);
                        }
                        else
                        {
                            await CoreMethods.PushPageModel<PdfViewerViewModel>(s).ContinueWith(ErrorHandling.ContinuationAction);
                        }
                    }
                });
            }
        }

        public ICommand LongPressingCommand
        {
            get
            {
                return new Command((s) =>
                {
                    if (s != null)
                    {
                        DocumentModel listedDocument = (DocumentModel)s;

                        // The returned task is not awaited, so the command returns as soon as the
                        // action sheet is requested.
                        ShowUserActions(listedDocument);
                    }
                });
            }
        }

        public ICommand LoadOlderCommand
        {
            get
            {
                return new Command(() =>
                {
                    // The date moves before loading, so each press fetches the window just older
                    // than the current oldest. Example: with StartDate at day D, it becomes D
                    // minus six months and the request ends at 23:59 of that day, one minute
                    // before the previous window began.
                    StartDate = StartDate.AddMonths(-6);
                    LoadData(StartDate, StartDate, LoadType.More);
                });
            }
        }

        public override void Init(object initData)
        {
            base.Init(initData);
            if (initData is DocumentTypeModel)
            {
                DataModel = initData as DocumentTypeModel;
                Title = DataModel.Description;
            }
            LoadData(DateTime.Today, DateTime.Today, LoadType.Inital);

        }
        /// <summary>
        /// startDate and endDate stand for whole days. The request runs from midnight of six months
        /// before startDate plus one day, up to 23:59 of endDate.
        /// </summary>
        public async void LoadData(DateTime startDate, DateTime endDate, LoadType loadType)
        {
            HUD.Display();

            // For the initial load both days are today, giving the six months ending tonight. The
            // employee comes from the stored current user and the type comes from DataModel.ID.
            ApiResultDocuments result = await FreshIOC.Container.Resolve<IApi>().GetDocuments(SQL.SimpleStorage.CurrentUser.EmployeeID, startDate.AddMonths(-6).AddDays(1), endDate.AddDays(1).AddMinutes(-1), DataModel.ID);
            if (result.StatusCode != ApiStatusCode.Ok)
            {
                HUD.DisplayServerResponse(result);
                return;
            }

            ObservableCollection<DocumentModel> list = new ObservableCollection<DocumentModel>();
            if (loadType == LoadType.More && ItemsSource != null)
            {
                // Paging appends older results behind a copy of the current list; other loads,
                // and paging after a failed first load, start empty.
                list = new ObservableCollection<DocumentModel>(ItemsSource);
            }

            // Results are appended in the order the server returns them after any existing items,
            // so with More the older window goes to the end of the list.
            foreach (DocumentModel item in result.Documents)
            {
                list.Add(item);
            }

            // The bound collection is replaced rather than changed in place, so a single change is
            // raised for the whole list.
            ItemsSource = list;

            // Zeige die Dokumente die über das Workflow erstellt worden sind als gelesen an
            // Lege dafür eine Liste mit der ID der Dokumente an, die auf dem Server als gelesen markiert werden
            FreshIOC.Container.Resolve<IApi>().PostListedDocuments(list.Where(x => x.ListByEmployee == null).Select(x => x.ID));
            HUD.Dismiss();
        }

        /// <summary>
        /// Only the text from GetFavoriteText is offered, so any other response, such as the cancel
        /// button, does nothing.
        /// </summary>
        private async Task ShowUserActions(DocumentModel item)
        {
            List<string> actions = new List<string>();
            actions.Add(item.GetFavoriteText);

            string response = await CoreMethods.DisplayActionSheet(AppResources.ACTION, AppResources.CANCEL, null, actions.ToArray());
            if (response == item.GetFavoriteText)
            {
                await ToggleFavorite(item);
            }
        }

        private async Task ToggleFavorite(DocumentModel item)
        {
            ApiResult result;
            // The current IsFavorite flag picks the call: a document that is not a favourite is
            // added, any other is removed.
            if (!item.IsFavorite)
            {
                result = await FreshIOC.Container.Resolve<IApi>().AddFavoriteDocument(item.ID);
            }
            else
            {
                result = await FreshIOC.Container.Resolve<IApi>().RemoveFavoriteDocument(item.ID);
            }
            // The server response is shown for success and failure alike.
            HUD.DisplayServerResponse(result);
            if (result.StatusCode == ApiStatusCode.Ok)
            {
                // The local flag is flipped only after an Ok reply. The list is then reloaded from
                // StartDate to today, which replaces any appended pages with one request over the
                // same span.
                item.IsFavorite = !item.IsFavorite;
                LoadData(StartDate, DateTime.Today, LoadType.Inital);
            }
        }
    }
}
