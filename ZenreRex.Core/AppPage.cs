namespace ZenreRex.Core
{
    /// <summary>
    /// The top-level pages of the main menu.
    /// </summary>
    public enum AppPage
    {
        Welcome,
        Presence,
        Favorites,
        Calendar,
        Balances,
        ProjectBooking,
        ProjectRebooking,
        Tasks,
        Documents,
        Settings,
        Info
    }
}
