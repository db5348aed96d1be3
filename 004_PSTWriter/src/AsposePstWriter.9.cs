using IWriter;
using PSTWriter;
using Logger;
using TORTEZA.SysMessagingItems;
using System;
using System.Collections.Generic;


using Aspose.Email.Calendar;
using Aspose.Email.Calendar.Recurrences;
using Aspose.Email.Mapi;
using Aspose.Email.Mime;


internal partial class AsposePstWriter : PSTWriter.PSTWriter
{
    /// <summary>
    /// Sets the 'AppointmentRecurrence' value for the specified MapiCalendar
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void ConvertRecurrence(ref MapiCalendar mapiMsg, AppointmentItem sourceMsg)
    {
        // An appointment without a RecurrenceObject is written as a single, non-recurring item.
        if (sourceMsg.RecurrenceObject == null) return;
        // There is no default case. Any other RecType leaves mapiMsg without a recurrence, the
        // same as when RecurrenceObject is null.
        switch (sourceMsg.RecurrenceObject.RecurrencePattern)
        {
            case RecType.Daily:
                ConvertDailyRecurrence(ref mapiMsg, sourceMsg);
                break;
            case RecType.Weekly:
                ConvertWeeklyRecurrence(ref mapiMsg, sourceMsg);
                break;
            case RecType.Monthly:
                ConvertMonthlyRecurrence(ref mapiMsg, sourceMsg);
                break;
            case RecType.Yearly:
                ConvertYearlyRecurrence(ref mapiMsg, sourceMsg);
                break;
        }
    }

    /// <summary>
    /// As on every converter here, NoInlining stops the JIT from inlining this method, so it stays
    /// a separate frame in stack traces.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void ConvertYearlyRecurrence(ref MapiCalendar mapiMsg, AppointmentItem sourceMsg)
    {
        //Type of recurrence
        Yearly yearly = sourceMsg.RecurrenceObject.YearlyRecurrence;

        //Create an 'MapiCalendarMonthlyNthRecurrencePattern' at your instance
        MapiCalendarMonthlyNthRecurrencePattern _recurrencePattern_Nth = null;

        //Create an 'MapiCalendarMonthlyRecurrencePattern' at your instance
        MapiCalendarMonthlyRecurrencePattern _recurrencePattern = null;

        //To Create Non-Nth Month Recurrence Pattern
        if (yearly.RecSubType == RecSubType.OnDay)
        {
            //Get the number of Day on which appointment reccures.
            _recurrencePattern = new MapiCalendarMonthlyRecurrencePattern();
            // A yearly "on day N" rule is written as a monthly pattern whose period is a whole
            // number of years in months.
            _recurrencePattern.PatternType = MapiCalendarRecurrencePatternType.Month;

            try
            {
                // If DayOfMonth cannot be converted, for example because it is negative or out of
                // range, the exception is swallowed and Day keeps the value the new pattern was
                // created with.
                _recurrencePattern.Day = Convert.ToUInt32(yearly.DayOfMonth);
            }
            catch (Exception)
            {
            }


            //The recurrence repeats forever if NoEndDate == TRUE.
            if (yearly.NoEndDate)
            {
                // NoEndDate is checked first, so it wins if EndAfter or EndBy is also set. If none
                // of the three is set, EndType keeps the pattern's initial value. For EndBy, the
                // series end date is the appointment's own End, the same value later used for
                // ClipEnd.
                _recurrencePattern.EndType = MapiCalendarRecurrenceEndType.NeverEnd;
            }

            //End Type - EndAfter / EndBy
            else if (yearly.EndAfter)
            {
                //Gets the end type of recurrence
                _recurrencePattern.EndType = MapiCalendarRecurrenceEndType.EndAfterNOccurrences;

                //Occurence count
                _recurrencePattern.OccurrenceCount = (uint)yearly.Occurrence;
            }
            else if (yearly.EndBy)
            {
                //Gets the end type of recurrence
                _recurrencePattern.EndType = MapiCalendarRecurrenceEndType.EndAfterDate;

                //Gets the end date
                _recurrencePattern.EndDate = sourceMsg.End;
            }
            //Start date of recurrence
            _recurrencePattern.StartDate = sourceMsg.Start;

            //A yearly recurrence repeats every 12 months
            if (yearly.Interval == 1)
            {
                // The period is counted in months. Interval 1 gives 12, and Interval 2 gives 2 *
                // 12 = 24, so the series repeats every other year.
                _recurrencePattern.Period = 12;
            }
            else
                _recurrencePattern.Period = (uint)(yearly.Interval * 12);


        }
        //To Create Nth Month Recurrence Pattern
        else if (yearly.RecSubType == RecSubType.Every)
        {
            //Get the number of Day on which appointment reccures.
            _recurrencePattern_Nth = new MapiCalendarMonthlyNthRecurrencePattern();

            //Sets the pattern type
            _recurrencePattern_Nth.PatternType = MapiCalendarRecurrencePatternType.MonthNth;

            //Sets the day of week
            SetYearlyNthDayOfWeek(ref _recurrencePattern_Nth, yearly);

            //The recurrence repeats forever if NoEndDate == TRUE.
            if (yearly.NoEndDate)
            {
                // NoEndDate takes precedence over EndAfter and EndBy here as well.
                _recurrencePattern_Nth.EndType = MapiCalendarRecurrenceEndType.NeverEnd;
            }

            //Sets the recurrrence such that appointment ends after the occurence count
            else if (yearly.EndAfter)
            {
                //Gets the end type of recurrence
                _recurrencePattern_Nth.EndType = MapiCalendarRecurrenceEndType.EndAfterNOccurrences;

                //Occurence count
                _recurrencePattern_Nth.OccurrenceCount = (uint)yearly.Occurrence;
            }

            else if (yearly.EndBy)
            {
                //Gets the end type of recurrence
                _recurrencePattern_Nth.EndType = MapiCalendarRecurrenceEndType.EndAfterDate;

                //Gets the end date
                _recurrencePattern_Nth.EndDate = sourceMsg.End;
            }

            //Start date of recurrence
            _recurrencePattern_Nth.StartDate = sourceMsg.Start;

            //A yearly recurrence repeats every 12 months
            if (yearly.Interval == 1)
            {
                // As for the OnDay case, the period is in months: Interval 3 gives 36.
                _recurrencePattern_Nth.Period = 12;
            }
            else
                _recurrencePattern_Nth.Period = (uint)(yearly.Interval * 12);
        }

        //Recurrence of the appointment
        MapiCalendarEventRecurrence recurrence = new MapiCalendarEventRecurrence();

        // Only one of the two patterns is built. If RecSubType is neither OnDay nor Every, both
        // stay null and a null pattern is assigned.
        if (_recurrencePattern_Nth != null)
        {
            recurrence.RecurrencePattern = _recurrencePattern_Nth;
        }
        else
            recurrence.RecurrencePattern = _recurrencePattern;

        //End date of recurrence
        recurrence.ClipEnd = sourceMsg.End;

        //Start date of recurrence
        recurrence.ClipStart = sourceMsg.Start;

        // Assigning Recurrence replaces any recurrence already on mapiMsg. ClipStart and ClipEnd
        // are the appointment's own Start and End.
        mapiMsg.Recurrence = recurrence;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void SetYearlyNthDayOfWeek(ref MapiCalendarMonthlyNthRecurrencePattern _recurrencePattern_Nth, Yearly yearly)
    {
        //Which day to recurr
        switch (yearly.WeekDaysEnum)
        {
            //sets the Day Of Week
            case WeekDays.all_week_days:
                // all_week_days sets all seven flags, so with Position this selects, for example,
                // the first day of the month, whatever weekday it is.
                _recurrencePattern_Nth.DayOfWeek = MapiCalendarDayOfWeek.Sunday | MapiCalendarDayOfWeek.Monday | MapiCalendarDayOfWeek.Tuesday | MapiCalendarDayOfWeek.Wednesday | MapiCalendarDayOfWeek.Thursday | MapiCalendarDayOfWeek.Friday | MapiCalendarDayOfWeek.Saturday;
                break;
            //sets the Day Of Week
            case WeekDays.Friday:
                _recurrencePattern_Nth.DayOfWeek = MapiCalendarDayOfWeek.Friday;
                break;
            //sets the Day Of Week
            case WeekDays.Monday:
                _recurrencePattern_Nth.DayOfWeek = MapiCalendarDayOfWeek.Monday;
                break;
            //sets the Day Of Week
            case WeekDays.Saturday:
                _recurrencePattern_Nth.DayOfWeek = MapiCalendarDayOfWeek.Saturday;
                break;
            //sets the Day Of Week
            case WeekDays.Sunday:
                _recurrencePattern_Nth.DayOfWeek = MapiCalendarDayOfWeek.Sunday;
                break;
            //sets the Day Of Week
            case WeekDays.Thursday:
                _recurrencePattern_Nth.DayOfWeek = MapiCalendarDayOfWeek.Thursday;
                break;
            //sets the Day Of Week
            case WeekDays.Tuesday:
                _recurrencePattern_Nth.DayOfWeek = MapiCalendarDayOfWeek.Tuesday;
                break;
            //sets the Day Of Week
            case WeekDays.Wednesday:
                _recurrencePattern_Nth.DayOfWeek = MapiCalendarDayOfWeek.Wednesday;
                break;
            //sets the Day Of Week
            case WeekDays.WeekDay:
                // WeekDay means Monday to Friday, so together with Position the series falls on,
                // for example, the first weekday of the month.
                _recurrencePattern_Nth.DayOfWeek = MapiCalendarDayOfWeek.Monday | MapiCalendarDayOfWeek.Tuesday | MapiCalendarDayOfWeek.Wednesday | MapiCalendarDayOfWeek.Thursday | MapiCalendarDayOfWeek.Friday;
                break;
            //sets the Day Of Week
            case WeekDays.AllSaturdaySundayWeek:
                // AllSaturdaySundayWeek sets only the two weekend flags, which gives the Nth
                // weekend day. Values not listed in this switch leave DayOfWeek unchanged.
                _recurrencePattern_Nth.DayOfWeek = MapiCalendarDayOfWeek.Sunday | MapiCalendarDayOfWeek.Saturday;
                break;
        }


        //The day on which it recurrence Nth times in a month
        switch (yearly.WeekEnum)
        {
            //sets the Occurrence of the day
            case Weeks.Fifth:
                // There is no fifth position here. Fifth maps to Last, the final occurrence of
                // that day in the month, which is the fifth in months that have five.
                _recurrencePattern_Nth.Position = DayPosition.Last;
                break;
            //sets the Occurrence of the day
            case Weeks.First:
                _recurrencePattern_Nth.Position = DayPosition.First;
                break;
            //sets the Occurrence of the day
            case Weeks.Fourth:
                _recurrencePattern_Nth.Position = DayPosition.Fourth;
                break;
            //sets the Occurrence of the day
            case Weeks.Second:
                _recurrencePattern_Nth.Position = DayPosition.Second;
                break;
            //sets the Occurrence of the day
            case Weeks.Third:
                _recurrencePattern_Nth.Position = DayPosition.Third;
                break;
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void ConvertMonthlyRecurrence(ref MapiCalendar mapiMsg, AppointmentItem sourceMsg)
    {
        //Type of recurrence
        Monthly monthly = sourceMsg.RecurrenceObject.MonthlyRecurrence;

        //Create an 'MapiCalendarMonthlyNthRecurrencePattern' at your instance
        MapiCalendarMonthlyNthRecurrencePattern _recurrencePattern_Nth = null;

        //Create an 'MapiCalendarMonthlyRecurrencePattern' at your instance
        MapiCalendarMonthlyRecurrencePattern _recurrencePattern = null;

        //To Create Non-Nth Month Recurrence Pattern
        if (monthly.RecSubType == RecSubType.OnDay)
        {

            //Get the number of Day on which appointment reccures.
            _recurrencePattern = new MapiCalendarMonthlyRecurrencePattern();
            // The same monthly pattern class is used here as for yearly rules, but Period holds
            // the Interval unchanged.
            _recurrencePattern.PatternType = MapiCalendarRecurrencePatternType.Month;

            try
            {
                // The same swallowed conversion as in the yearly case applies. Day is taken as a
                // day of the month, and the period below is in plain months.
                _recurrencePattern.Day = Convert.ToUInt32(monthly.DayOfMonth);
            }
            catch (Exception)
            {
            }


            //The recurrence repeats forever if NoEndDate == TRUE.
            if (monthly.NoEndDate)
            {
                // The end rules are in the same order as in the other converters: NoEndDate first,
                // then EndAfter with the occurrence count, then EndBy with sourceMsg.End.
                _recurrencePattern.EndType = MapiCalendarRecurrenceEndType.NeverEnd;
            }

            //End Type - EndAfter / EndBy
            else if (monthly.EndAfter)
            {
                //Gets the end type of recurrence
                _recurrencePattern.EndType = MapiCalendarRecurrenceEndType.EndAfterNOccurrences;

                //Occurence count
                _recurrencePattern.OccurrenceCount = (uint)monthly.Occurrence;
            }
            else if (monthly.EndBy)
            {
                //Gets the end type of recurrence
                _recurrencePattern.EndType = MapiCalendarRecurrenceEndType.EndAfterDate;

                //Gets the end date
                _recurrencePattern.EndDate = sourceMsg.End;
            }
            //Start date of recurrence
            _recurrencePattern.StartDate = sourceMsg.Start;

            //Interval of recurrence in months
            _recurrencePattern.Period = (uint)monthly.Interval;


        }
        //To Create Nth Month Recurrence Pattern
        else if (monthly.RecSubType == RecSubType.Every)
        {
            //Get the number of Day on which appointment reccures.
            _recurrencePattern_Nth = new MapiCalendarMonthlyNthRecurrencePattern();

            //Sets the pattern type
            _recurrencePattern_Nth.PatternType = MapiCalendarRecurrencePatternType.MonthNth;

            //Sets the day of week
            ParseMonthlyWeekDays(ref _recurrencePattern_Nth, monthly);

            //The recurrence repeats forever if NoEndDate == TRUE.
            if (monthly.NoEndDate)
            {
                // NoEndDate takes precedence over EndAfter and EndBy here as well.
                _recurrencePattern_Nth.EndType = MapiCalendarRecurrenceEndType.NeverEnd;
            }

            //Sets the recurrrence such that appointment ends after the occurence count
            else if (monthly.EndAfter)
            {
                //Gets the end type of recurrence
                _recurrencePattern_Nth.EndType = MapiCalendarRecurrenceEndType.EndAfterNOccurrences;

                //Occurence count
                _recurrencePattern_Nth.OccurrenceCount = (uint)monthly.Occurrence;
            }

            else if (monthly.EndBy)
            {
                //Gets the end type of recurrence
                _recurrencePattern_Nth.EndType = MapiCalendarRecurrenceEndType.EndAfterDate;

                //Gets the end date
                _recurrencePattern_Nth.EndDate = sourceMsg.End;
            }

            //Start date of recurrence
            _recurrencePattern_Nth.StartDate = sourceMsg.Start;

            //Interval of recurrence in months
            _recurrencePattern_Nth.Period = (uint)monthly.Interval;
        }

        //Recurrence of the appointment
        MapiCalendarEventRecurrence recurrence = new MapiCalendarEventRecurrence();

        if (_recurrencePattern_Nth != null)
        {
            recurrence.RecurrencePattern = _recurrencePattern_Nth;
        }
        else
            recurrence.RecurrencePattern = _recurrencePattern;

        //End date of recurrence
        recurrence.ClipEnd = sourceMsg.End;

        //Start date of recurrence
        recurrence.ClipStart = sourceMsg.Start;

        mapiMsg.Recurrence = recurrence;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void ParseMonthlyWeekDays(ref MapiCalendarMonthlyNthRecurrencePattern _recurrencePattern_Nth, Monthly monthly)
    {
        //Pairs of position and day of week
        List<string[]> resultArray = new List<string[]>();


        // Week_Day must not be null, since Trim is called on it directly. All spaces are removed
        // first, so "2 . 1 ; 2 . 3" parses the same as "2.1;2.3".
        string recurStr1 = monthly.Week_Day.Trim().Replace(" ", "");
        if (!String.IsNullOrEmpty(recurStr1))
        {
            // The format is "position.day" pairs joined by ';'. A string with ';' but no '.'
            // yields no pairs at all, and neither does a string without '.', so Position and
            // DayOfWeek keep the values the new pattern was created with.
            if (recurStr1.Contains(".") && recurStr1.Contains(";"))
            {
                // Each ';'-separated part is split on '.' separately. A part without '.' becomes a
                // one-element array and is dropped by the length check below.
                string[] mainArr = recurStr1.Split(';');
                foreach (String t in mainArr)
                {
                    String[] arr = t.Split('.');
                    resultArray.Add(arr);
                }
            }
            else if (recurStr1.Contains("."))
            {
                // With no ';', the whole string is one pair, for example "4.5" for the fourth
                // Friday.
                string[] arr = recurStr1.Split('.');
                resultArray.Add(arr);
            }


            // Pairs are applied in input order, which matters only for the first-position-wins
            // rule below.
            foreach (string[] paarStr in resultArray)
            {
                string daystr1 = string.Empty;
                string daystr2 = string.Empty;

                // A part that does not split into exactly two pieces, such as "2" or "2.1.3",
                // leaves both strings empty and is ignored.
                if (paarStr.Length == 2)
                {
                    daystr1 = paarStr[0];
                    daystr2 = paarStr[1];
                }

                if (!string.IsNullOrEmpty(daystr1))
                {

                    //Which day to recurr
                    try
                    {

                        // Position is set only while it is still None, so the first recognised
                        // position wins and later pairs only add days. "2.1;3.5" gives Second with
                        // Monday|Friday, not Third.
                        if (_recurrencePattern_Nth.Position == DayPosition.None)
                        {
                            switch (daystr1)
                            {
                                case "1":
                                    _recurrencePattern_Nth.Position = DayPosition.First;
                                    break;
                                case "2":
                                    _recurrencePattern_Nth.Position = DayPosition.Second;
                                    break;
                                case "3":
                                    _recurrencePattern_Nth.Position = DayPosition.Third;
                                    break;
                                case "4":
                                    _recurrencePattern_Nth.Position = DayPosition.Fourth;
                                    break;
                                // "5" means the fifth week and maps to Last, the same rule as for
                                // Weeks.Fifth in the yearly case.
                                case "5":
                                    _recurrencePattern_Nth.Position = DayPosition.Last;
                                    break;
                            }
                        }
                    }
                    catch (Exception)
                    {

                    }



                }
                // The day part is applied even when the position part is empty or unrecognised, so
                // ".1" still adds Monday.
                if (!string.IsNullOrEmpty(daystr2))
                {
                    // Day digits follow System.DayOfWeek numbering, 0 = Sunday to 6 = Saturday,
                    // and are ORed together: "2.1;2.3" gives Monday|Wednesday. Any other text is
                    // ignored.
                    switch (daystr2.Trim())
                    {
                        //sets the Day Of Week
                        case "0":
                            _recurrencePattern_Nth.DayOfWeek = _recurrencePattern_Nth.DayOfWeek | MapiCalendarDayOfWeek.Sunday;
                            break;
                        //sets the Day Of Week
                        case "1":
                            _recurrencePattern_Nth.DayOfWeek = _recurrencePattern_Nth.DayOfWeek | MapiCalendarDayOfWeek.Monday;
                            break;
                        //sets the Day Of Week
                        case "2":
                            _recurrencePattern_Nth.DayOfWeek = _recurrencePattern_Nth.DayOfWeek | MapiCalendarDayOfWeek.Tuesday;
                            break;
                        //sets the Day Of Week
                        case "3":
                            _recurrencePattern_Nth.DayOfWeek = _recurrencePattern_Nth.DayOfWeek | MapiCalendarDayOfWeek.Wednesday;
                            break;
                        //sets the Day Of Week
                        case "4":
                            _recurrencePattern_Nth.DayOfWeek = _recurrencePattern_Nth.DayOfWeek | MapiCalendarDayOfWeek.Thursday;
                            break;
                        //sets the Day Of Week
                        case "5":
                            _recurrencePattern_Nth.DayOfWeek = _recurrencePattern_Nth.DayOfWeek | MapiCalendarDayOfWeek.Friday;
                            break;
                        //sets the Day Of Week
                        case "6":
                            _recurrencePattern_Nth.DayOfWeek = _recurrencePattern_Nth.DayOfWeek | MapiCalendarDayOfWeek.Saturday;
                            break;
                    }

                }

            }
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void ConvertDailyRecurrence(ref MapiCalendar mapiMsg, AppointmentItem sourceMsg)
    {
        //Type of recurrence
        Daily daily = sourceMsg.RecurrenceObject.DailyRecurrence;

        //Get the number of Day on which appointment reccures.
        MapiCalendarDailyRecurrencePattern _recurrencePattern = new MapiCalendarDailyRecurrencePattern();

        //Sets the pattern type
        _recurrencePattern.PatternType = MapiCalendarRecurrencePatternType.Day;

        //Since aspose has no everyweekday naming convention. So we need to revert patternttype and dayOfWeek
        if (daily.EveryWeekDay)
        {
            //Sets the pattern to weekly recurrence
            _recurrencePattern.PatternType = MapiCalendarRecurrencePatternType.Week;
            //Sets the dayofdeek to Mon to Fri
            _recurrencePattern.DayOfWeek = MapiCalendarDayOfWeek.Monday | MapiCalendarDayOfWeek.Tuesday | MapiCalendarDayOfWeek.Wednesday | MapiCalendarDayOfWeek.Thursday | MapiCalendarDayOfWeek.Friday;
        }
        else //for weekdays
        {
            // This is reached only when EveryWeekDay is false; that case switches the pattern to
            // Week with Monday to Friday instead. Here the single day is taken from the recurrence
            // start date, not from sourceMsg.Start.
            switch (sourceMsg.RecurrenceObject.RecurrenceStartDate.DayOfWeek)
            {
                //Sets the day of week
                case System.DayOfWeek.Friday:
                    _recurrencePattern.DayOfWeek = MapiCalendarDayOfWeek.Friday;
                    break;
                //Sets the day of week
                case System.DayOfWeek.Monday:
                    _recurrencePattern.DayOfWeek = MapiCalendarDayOfWeek.Monday;
                    break;
                //Sets the day of week
                case System.DayOfWeek.Saturday:
                    _recurrencePattern.DayOfWeek = MapiCalendarDayOfWeek.Saturday;
                    break;
                //Sets the day of week
                case System.DayOfWeek.Sunday:
                    _recurrencePattern.DayOfWeek = MapiCalendarDayOfWeek.Sunday;
                    break;
                //Sets the day of week
                case System.DayOfWeek.Thursday:
                    _recurrencePattern.DayOfWeek = MapiCalendarDayOfWeek.Thursday;
                    break;
                //Sets the day of week
                case System.DayOfWeek.Tuesday:
                    _recurrencePattern.DayOfWeek = MapiCalendarDayOfWeek.Tuesday;
                    break;
                //Sets the day of week
                case System.DayOfWeek.Wednesday:
                    _recurrencePattern.DayOfWeek = MapiCalendarDayOfWeek.Wednesday;
                    break;
            }
        }

        //The recurrence repeats forever if NoEndDate == TRUE.
        if (daily.NoEndDate)
        {
            _recurrencePattern.EndType = MapiCalendarRecurrenceEndType.NeverEnd;
        }

        //End Type - EndAfter / EndBy
        else if (daily.EndAfter)
        {
            //Gets the end type of recurrence
            _recurrencePattern.EndType = MapiCalendarRecurrenceEndType.EndAfterNOccurrences;

            //Occurence count
            _recurrencePattern.OccurrenceCount = (uint)daily.Occurrence;
        }
        else if (daily.EndBy)
        {
            //Gets the end type of recurrence
            _recurrencePattern.EndType = MapiCalendarRecurrenceEndType.EndAfterDate;

            //Gets the end date
            _recurrencePattern.EndDate = sourceMsg.End;
        }
        //Start date of recurrence
        _recurrencePattern.StartDate = sourceMsg.Start;

        //Interval of recurrence in days
        if (daily.Interval == 0)
        {
            // An Interval of 0 is treated as 1, so the appointment recurs every day. Any other
            // value is used as the number of days between occurrences.
            _recurrencePattern.Period = 1;
        }
        else
            _recurrencePattern.Period = (uint)daily.Interval;


        // Daily and "every weekday" rules both end up in this one recurrence, clipped to the
        // appointment's Start and End.
        MapiCalendarEventRecurrence recurrence = new MapiCalendarEventRecurrence();
        recurrence.RecurrencePattern = _recurrencePattern;
        //End date of recurrence
        recurrence.ClipEnd = sourceMsg.End;

        //Start date of recurrence
        recurrence.ClipStart = sourceMsg.Start;

        mapiMsg.Recurrence = recurrence;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void ConvertWeeklyRecurrence(ref MapiCalendar mapiMsg, AppointmentItem sourceMsg)
    {
        //Type of recurrence
        Weekly weekly = sourceMsg.RecurrenceObject.WeeklyRecurrence;

        //Get the day on which appointment reccures.
        MapiCalendarWeeklyRecurrencePattern _recurrencePattern = new MapiCalendarWeeklyRecurrencePattern();

        //Sets the pattern type
        _recurrencePattern.PatternType = MapiCalendarRecurrencePatternType.Week;


        //The recurrence repeats forever if NoEndDate == TRUE.
        if (weekly.NoEndDate)
        {
            _recurrencePattern.EndType = MapiCalendarRecurrenceEndType.NeverEnd;
        }

        //End Type - EndAfter / EndBy
        else if (weekly.EndAfter)
        {
            //Gets the end type of recurrence
            _recurrencePattern.EndType = MapiCalendarRecurrenceEndType.EndAfterNOccurrences;

            //Occurence count
            _recurrencePattern.OccurrenceCount = (uint)weekly.Occurrence;
        }
        else if (weekly.EndBy)
        {
            //Gets the end type of recurrence
            _recurrencePattern.EndType = MapiCalendarRecurrenceEndType.EndAfterDate;

            //Gets the end date
            _recurrencePattern.EndDate = sourceMsg.End;
        }

        //Start date of recurrence
        _recurrencePattern.StartDate = sourceMsg.Start;

        //Interval of recurrence in weeks
        _recurrencePattern.Period = (uint)weekly.Interval;

        //Sets the day of week
        ApplyWeekDayFlags(weekly, ref _recurrencePattern);

        // The weekly recurrence is clipped to the appointment's Start and End, like the other
        // converters.
        MapiCalendarEventRecurrence recurrence = new MapiCalendarEventRecurrence();
        recurrence.RecurrencePattern = _recurrencePattern;
        //End date of recurrence
        recurrence.ClipEnd = sourceMsg.End;

        //Start date of recurrence
        recurrence.ClipStart = sourceMsg.Start;

        mapiMsg.Recurrence = recurrence;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void ApplyWeekDayFlags(Weekly weekly, ref MapiCalendarWeeklyRecurrencePattern _recurrencePattern)
    {
        //Which day to recurr
        if (!String.IsNullOrEmpty(weekly.WeekDays))
        {
            // A semicolon list ORs each day onto the existing flags, so "1;3;5" gives
            // Monday|Wednesday|Friday. A trailing ";" such as "1;" also takes this path, and its
            // empty entry is skipped.
            if (weekly.WeekDays.Contains(";"))
            {
                String[] allWeekDays = weekly.WeekDays.Split(';');
                foreach (String t in allWeekDays)
                {
                    // Blank entries, such as the empty part after a trailing ';', are skipped
                    // before the switch.
                    if (!string.IsNullOrEmpty(t.Trim()))
                    {
                        switch (t.Trim())
                        {
                            //sets the Day Of Week
                            case "0":
                                _recurrencePattern.DayOfWeek = _recurrencePattern.DayOfWeek | MapiCalendarDayOfWeek.Sunday;
                                break;
                            //sets the Day Of Week
                            case "1":
                                _recurrencePattern.DayOfWeek = _recurrencePattern.DayOfWeek | MapiCalendarDayOfWeek.Monday;
                                break;
                            //sets the Day Of Week
                            case "2":
                                _recurrencePattern.DayOfWeek = _recurrencePattern.DayOfWeek | MapiCalendarDayOfWeek.Tuesday;
                                break;
                            //sets the Day Of Week
                            case "3":
                                _recurrencePattern.DayOfWeek = _recurrencePattern.DayOfWeek | MapiCalendarDayOfWeek.Wednesday;
                                break;
                            //sets the Day Of Week
                            case "4":
                                _recurrencePattern.DayOfWeek = _recurrencePattern.DayOfWeek | MapiCalendarDayOfWeek.Thursday;
                                break;
                            //sets the Day Of Week
                            case "5":
                                _recurrencePattern.DayOfWeek = _recurrencePattern.DayOfWeek | MapiCalendarDayOfWeek.Friday;
                                break;
                            //sets the Day Of Week
                            case "6":
                                _recurrencePattern.DayOfWeek = _recurrencePattern.DayOfWeek | MapiCalendarDayOfWeek.Saturday;
                                break;
                        }
                    }
                }


            }
            else
            {
                // A value without ';' is trimmed and must be a single digit from 0 to 6. Anything
                // else leaves DayOfWeek unchanged.
                if (!string.IsNullOrEmpty(weekly.WeekDays.Trim()))
                {
                    //Which day to recurr
                    switch (weekly.WeekDays.Trim())
                    {
                        //sets the Day Of Week
                        case "0":
                            // A single value replaces DayOfWeek outright rather than ORing onto
                            // it, so "3" gives Wednesday alone.
                            _recurrencePattern.DayOfWeek = MapiCalendarDayOfWeek.Sunday;
                            break;
                        //sets the Day Of Week
                        case "1":
                            _recurrencePattern.DayOfWeek = MapiCalendarDayOfWeek.Monday;
                            break;
                        //sets the Day Of Week
                        case "2":
                            _recurrencePattern.DayOfWeek = MapiCalendarDayOfWeek.Tuesday;
                            break;
                        //sets the Day Of Week
                        case "3":
                            _recurrencePattern.DayOfWeek = MapiCalendarDayOfWeek.Wednesday;
                            break;
                        //sets the Day Of Week
                        case "4":
                            _recurrencePattern.DayOfWeek = MapiCalendarDayOfWeek.Thursday;
                            break;
                        //sets the Day Of Week
                        case "5":
                            _recurrencePattern.DayOfWeek = MapiCalendarDayOfWeek.Friday;
                            break;
                        //sets the Day Of Week
                        case "6":
                            _recurrencePattern.DayOfWeek = MapiCalendarDayOfWeek.Saturday;
                            break;
                    }
                }
            }
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    static AsposePstWriter()
    {
        // A static constructor runs once, before the first use of the class. The static logger is
        // shared by every AsposePstWriter instance.
        ErrorLogger = new ExceptionLogger("ASPOSEWriter");
    }
}
