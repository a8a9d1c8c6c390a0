using Xamarin.Forms;

namespace ZenreRex.Core
{
    /// <summary>
    /// Sends the app-wide messages that the main container handles.
    /// </summary>
    public static class Messaging
    {
        public static void ChangePage(AppPage page)
        {
            MessagingCenter.Send(new MsgChangePage(page), nameof(MsgChangePage));
        }

        public static void RebuildMenu()
        {
            MessagingCenter.Send(new MsgRebuildMenu(), nameof(MsgRebuildMenu));
        }
    }
}
