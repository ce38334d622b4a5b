/*
 * A date span with a start, an end and a RangeType; DateRanges treats EndDate as the last day
 * inside the span. A new instance covers today only, with type None.
 */
using System;

namespace CommonLibrary
{
    public class DateRange
    {
        // Properties

        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public RangeType Type { get; set; }


        // Construct
        public DateRange()
        {
            StartDate = DateTime.Today;
            EndDate = DateTime.Today;
            Type = RangeType.None;
        }
    }
}
