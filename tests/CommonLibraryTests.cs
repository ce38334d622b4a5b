/*
 * Checks how DateRanges.SplitRange cuts a date range into Day, Mounth and Year items: whole years
 * and months where the range covers them, single days at ragged ends, time of day ignored, and
 * nothing when the end is before the start.
 */
using System;
using System.Linq;
using CommonLibrary;
using Xunit;

namespace Tests
{
    public class DateRangesTests
    {
        private static string[] Split(DateTime from, DateTime to)
        {
            var ranges = new DateRanges();
            ranges.SplitRange(from, to);
            // Each item becomes its Type and both dates, as "Day 20240305-20240305", so a whole
            // split compares as a list of strings.
            return ranges.Items.Select(r => string.Format("{0} {1:yyyyMMdd}-{2:yyyyMMdd}", r.Type, r.StartDate, r.EndDate)).ToArray();
        }

        [Fact]
        public void RangeStartingMidYearGivesDaysThenWholeMonths()
        {
            // Range(15, 16) yields 15 to 30, the sixteen days left in November before December's
            // whole month.
            var expected = Enumerable.Range(15, 16).Select(d => string.Format("Day 202311{0}-202311{0}", d)).Concat(new[]
            {
                "Mounth 20231201-20231231", "Mounth 20240101-20240131", "Mounth 20240201-20240229"
            });
            Assert.Equal(expected, Split(new DateTime(2023, 11, 15), new DateTime(2024, 2, 29)));
            // December starts on the 29th and February stops on the 2nd, so both give days and
            // only January is whole; in the last case the first 12 items are 30 and 31 December
            // and January to October, leaving November and two days.
            Assert.Equal(new[]
            {
                "Day 20231229-20231229", "Day 20231230-20231230", "Day 20231231-20231231", "Mounth 20240101-20240131",
                "Day 20240201-20240201", "Day 20240202-20240202"
            }, Split(new DateTime(2023, 12, 29), new DateTime(2024, 2, 2)));
            // Ending on 2 December gives that year's months and days, not the whole year.
            Assert.Equal(new[] { "Mounth 20241101-20241130", "Day 20241201-20241201", "Day 20241202-20241202" },
                Split(new DateTime(2023, 12, 30), new DateTime(2024, 12, 2)).Skip(12));
        }

        [Fact]
        public void RangeFromFirstOfJanuaryToThirtyFirstOfDecemberGivesWholeYears()
        {
            // The end at 18:30 still counts all of 31 December, so 2024 is a whole year.
            Assert.Equal(new[] { "Year 20230101-20231231", "Year 20240101-20241231" },
                Split(new DateTime(2023, 1, 1), new DateTime(2024, 12, 31, 18, 30, 0)));
        }

        [Fact]
        public void RangeInsideAMonthGivesDays()
        {
            Assert.Equal(new[] { "Day 20240305-20240305", "Day 20240306-20240306", "Day 20240307-20240307" },
                Split(new DateTime(2024, 3, 5), new DateTime(2024, 3, 7)));
        }

        [Fact]
        public void EqualDatesGiveOneDayAndStartAfterEndNothing()
        {
            // The start at 10:00 lies after the end at midnight of the same day, yet the day is
            // still given.
            Assert.Equal(new[] { "Day 20240305-20240305" }, Split(new DateTime(2024, 3, 5, 10, 0, 0), new DateTime(2024, 3, 5)));
            // An end two days before the start gives an empty list.
            Assert.Empty(Split(new DateTime(2024, 3, 7), new DateTime(2024, 3, 5)));
        }
    }
}
