/*
 * Splits a date span into the fewest Day, Month and Year ranges, each one a whole calendar unit.
 * SplitRange clears the list and calls GetYear. GetYear puts whole years in the middle and passes
 * any partial year at either end to GetMonth. GetMonth does the same with whole months and passes
 * any partial month at either end to GetDays, which adds single days. The pieces are appended in
 * date order to Items.
 */
using System;
using System.Collections.Generic;

namespace CommonLibrary
{
    public class DateRanges
    {
        // Properties

        public List<DateRange> Items { get; set; }

        // Construct
        public DateRanges()
        {
            Items = new List<DateRange>();
        }

        /// <summary>
        /// Stores the given instance as it is, without checking whether it overlaps earlier items.
        /// </summary>
        public void Add(DateRange range)
        {
            Items.Add(range);
        }
        public void Add(RangeType rangeType,DateTime dateStart, DateTime dateFinal)
        {
            DateRange range = new DateRange { Type = rangeType, StartDate = dateStart, EndDate = dateFinal };
            Items.Add(range);
        }

        public void AddDay(DateTime date)
        {
            Add(RangeType.Day,date, date);
        }

        /// <summary>
        /// Widens the date to its calendar month; for example, 2024-02-17 gives 2024-02-01 to
        /// 2024-02-29.
        /// </summary>
        public void AddMonth(DateTime date)
        {
            DateTime DateStart = new DateTime(date.Year, date.Month, 1);
            DateTime DateFinal = DateStart.AddMonths(1).AddDays(-1);
            Add(RangeType.Mounth,DateStart, DateFinal);
        }

        /// <summary>
        /// Widens the date to its calendar year, from 1 January to 31 December.
        /// </summary>
        public void AddYear(DateTime date)
        {
            DateTime DateStart = new DateTime(date.Year, 1, 1);
            DateTime DateFinal = DateStart.AddYears(1).AddDays(-1);
            Add(RangeType.Year,DateStart, DateFinal);
        }

        /// <summary>
        /// Example: 2023-03-15 to 2025-02-10 gives 17 days (March 15–31), the months April to
        /// December 2023, the year 2024, January 2025, and then 10 days (February 1–10). The time
        /// of day is dropped first.
        /// </summary>
        public void SplitRange(DateTime dateFrom, DateTime dateTo)
        {

            // Clearing first keeps repeated calls from adding to earlier results.
            Items.Clear();

            GetYear(dateFrom.Date, dateTo.Date);

        }

        /// <summary>
        /// Adds one Day item for each date from dateFrom to dateTo, counting both ends; it adds
        /// nothing when dateFrom is after dateTo.
        /// </summary>
        private void GetDays(DateTime dateFrom, DateTime dateTo)
        {
            for (DateTime dateCurrent = dateFrom.Date; dateCurrent <= dateTo.Date; dateCurrent = dateCurrent.AddDays(1))
            {
                AddDay(dateCurrent);
            }
        }

        private void GetMonth(DateTime dateFrom, DateTime dateTo)
        {
            DateTime dateCurrent = dateFrom.Date;

            DateTime datemonthfinal;

            if (dateFrom <= dateTo)
            {
                if (dateFrom.Day != 1)
                {

                    // Goes back to the 1st of the month: 2023-03-15 plus (−15 + 1) days gives
                    // 2023-03-01.
                    DateTime firstday = dateCurrent.AddDays(-dateCurrent.Day + 1);
                    DateTime monthfinal = firstday.AddMonths(1).AddDays(-1);

                    if (monthfinal > dateTo)
                    {
                        monthfinal = dateTo;
                    }

                    GetDays(dateCurrent, monthfinal);

                    // If monthfinal was limited to dateTo, dateCurrent is now past dateTo, so the
                    // code below adds nothing more.
                    dateCurrent = monthfinal.AddDays(1);

                    // Whole months are added while the current month is before dateTo's; a start in
                    // December that runs to the year's end adds none of the next year's months.
                    while (dateCurrent < dateTo && dateCurrent.Month < dateTo.Month)
                    {
                        AddMonth(dateCurrent);

                        dateCurrent = dateCurrent.AddMonths(1);
                    }


                    // dateCurrent is the 1st of a month here, so the first test passes. A whole
                    // month is added only if dateTo is the last day of its month; otherwise the
                    // rest is added as single days.
                    datemonthfinal = dateCurrent.AddDays(-1);
                    if (datemonthfinal.Month != dateCurrent.Month && dateTo.AddDays(1).Month != dateTo.Month && dateCurrent < dateTo)
                    {

                        AddMonth(dateCurrent);
                    }
                    else GetDays(dateCurrent, dateTo);
                }
                else
                {
                    // The start is on the 1st, so each month before dateTo's month is added whole.
                    while (dateCurrent.Month < dateTo.Month)
                    {
                        AddMonth(dateCurrent);

                        dateCurrent = dateCurrent.AddMonths(1);
                    }


                    datemonthfinal = dateCurrent.AddDays(-1);
                    if (datemonthfinal.Month != dateCurrent.Month && dateTo.AddDays(1).Month != dateTo.Month && dateCurrent < dateTo)
                    {

                        AddMonth(dateCurrent);
                    }
                    else GetDays(dateCurrent, dateTo);
                }


            }
        }

        public void GetYear(DateTime dateFrom, DateTime dateTo)
        {
            DateTime dateCurrent = dateFrom.Date;

            DateTime dateyearfinal;

            // Equal dates give one Day item; if dateFrom is after dateTo, nothing is added.
            if (dateFrom == dateTo)
            {
                AddDay(dateFrom);
            }
            else
            if (dateFrom < dateTo)
            {
                // A start on 1 January adds each year before dateTo's year whole; for example,
                // 2022-01-01 to 2023-12-31 gives two Year items.
                if (dateFrom.Month == 1 && dateFrom.Day == 1)
                {
                    while (dateCurrent.Year < dateTo.Year)
                    {
                        AddYear(dateCurrent);

                        dateCurrent = dateCurrent.AddYears(1);
                    }

                    if (dateTo.Month == 12 && dateTo.Day == 31)
                    {
                        AddYear(dateCurrent);
                    }
                    else
                    {
                        GetMonth(dateCurrent, dateTo);
                    }
                }
                else
                {
                    // This gives the last day of the previous year, not 1 January. For 2023-03-15,
                    // AddMonths(−2) gives 2023-01-15 and AddDays(−15) gives 2022-12-31, so
                    // yearfinal is 2023-12-31, the end of dateFrom's year.
                    DateTime firstdateyear = dateCurrent.AddMonths(1 - dateCurrent.Month).AddDays(-dateCurrent.Day);
                    DateTime yearfinal = firstdateyear.AddYears(1);
                    if (yearfinal > dateTo)
                    {
                        yearfinal = dateTo;
                    }
                    GetMonth(dateCurrent, yearfinal);

                    // This gives the real 1 January (2023-01-01), so dateCurrent becomes 1 January
                    // of the next year.
                    firstdateyear = dateCurrent.AddDays(1 - dateCurrent.Day).AddMonths(1 - dateCurrent.Month);
                    dateCurrent = firstdateyear.AddYears(1);

                    while (dateCurrent.Year < dateTo.Year)
                    {
                        AddYear(dateCurrent);

                        dateCurrent = dateCurrent.AddYears(1);
                    }



                    dateyearfinal = dateCurrent.AddMonths(-1);
                    // A whole year is added only when dateCurrent is 1 January, dateTo is 31
                    // December, and dateCurrent is before dateTo; otherwise the remainder goes to
                    // GetMonth.
                    if (dateyearfinal.Year != dateCurrent.Year && dateTo.AddDays(1).Year != dateTo.Year && dateCurrent < dateTo)
                    {

                        AddYear(dateCurrent);
                    }
                    else GetMonth(dateCurrent, dateTo);
                }

            }
        }
    }
}
