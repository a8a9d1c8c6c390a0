/*
 * Hosts one OfflineRecordsList in the page's form layout, with the padding removed so the list
 * reaches the edges.
 */
namespace ZenreRex.Core.Pages.Settings
{
    class OfflineRecordsPage : Base.NavigationBasePage
    {
        public OfflineRecordsPage()
        {
            var offlineRecordsList = new OfflineRecordsList();
            FormLayout.Padding = new Xamarin.Forms.Thickness(0, 0, 0, 0);
            FormLayout.Children.Add(offlineRecordsList);
        }
    }
}
