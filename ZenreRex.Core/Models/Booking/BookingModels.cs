using System;

namespace ZenreRex.Core.Models.Booking
{
    /// <summary>A reason to clock in or out with, from the terminal.</summary>
    public class TerminalAbsenceReason
    {
        public int ID { get; set; }
        public string Title { get; set; }
        public string ColorBackground { get; set; }
    }

    /// <summary>The terminal's answer to a booking.</summary>
    public class TerminalDialog
    {
    }

    /// <summary>
    /// A row of the booking lists. Status is "K" or "G", optionally followed by a colour.
    /// </summary>
    public class TimeRecordModel
    {
        public TimeRecordModel(int id, DateTime dateTime, string time, string title, string status, bool isRebooking)
        {
            ID = id;
            DateTime = dateTime;
            Time = time;
            Title = title;
            Status = status;
            IsRebooking = isRebooking;
        }

        public int ID { get; set; }
        public DateTime DateTime { get; set; }
        public string Time { get; set; }
        public string Title { get; set; }
        public string Status { get; set; }
        public bool IsRebooking { get; set; }
        /// <summary>The come/go state of the booking may be changed.</summary>
        public bool IsKG { get; set; }
        /// <summary>The booking is kept on the device until it is sent.</summary>
        public bool IsOffline { get; set; }
    }
}
