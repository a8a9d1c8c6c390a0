namespace ZenreRex.Core
{
    /// <summary>
    /// States a page shows its parts by.
    /// </summary>
    public enum STATE
    {
        Online,
        Offline,
        View,
        Filter,
        NeedPasswort,
        PasswortOK
    }

    /// <summary>
    /// Which part of a list is loaded: the first, more at the end, or earlier ones.
    /// </summary>
    public enum LoadType
    {
        Inital,
        More,
        Prior
    }

    /// <summary>
    /// The view of the own calendar: month, list or plan.
    /// </summary>
    public enum CalendarType
    {
        Default,
        List,
        Plan
    }

    /// <summary>
    /// The kind of an application kept offline.
    /// </summary>
    public enum OfflineApplicationType
    {
        Absence,
        Storno,
        Reisezeit,
        NachtragArbeitszeit
    }
}
