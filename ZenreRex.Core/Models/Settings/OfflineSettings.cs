/*
 * Six boolean switches, one per data area such as balances or calendar, each false by default.
 */
namespace ZenreRex.Core.Models.Settings
{
    public class OfflineSettings
    {
        public bool BookingInfo { get; set; }
        public bool EmployeeList { get; set; }
        public bool Balances { get; set; }
        public bool Calendar { get; set; }
        public bool Projects { get; set; }
        public bool EmployeesImage { get; set; }
    }
}
