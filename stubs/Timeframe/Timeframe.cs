// Stand-in for net.itexcellence.basic.Timeframe, an outside library that no package registry serves.
// Only the members the contract parts call: a period whose null bound is open.
using System;

namespace net.itexcellence.basic
{
    public class Timeframe
    {
        public DateTime? From { get; }
        public DateTime? To { get; }

        public Timeframe(DateTime? from, DateTime? to)
        {
            From = from;
            To = to;
        }

        public bool Contains(DateTime date)
        {
            return (!From.HasValue || From.Value <= date) && (!To.HasValue || date <= To.Value);
        }

        /// <summary>The overlap of both periods; null where they do not overlap.</summary>
        public Timeframe SharedTimeframe(Timeframe other)
        {
            if (other == null)
                return this;
            DateTime? from = !From.HasValue ? other.From : !other.From.HasValue || From > other.From ? From : other.From;
            DateTime? to = !To.HasValue ? other.To : !other.To.HasValue || To < other.To ? To : other.To;
            if (from.HasValue && to.HasValue && from > to)
                return null;
            return new Timeframe(from, to);
        }
    }
}
