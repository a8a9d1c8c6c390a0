/*
 * Message object carrying an AppPage value, given at construction and publicly settable afterward.
 */
namespace ZenreRex.Core
{
    public class MsgChangePage
    {
        public AppPage page
        {
            get;
            set;
        }

        public MsgChangePage(AppPage page)
        {
            this.page = page; 
        }
    }
}
