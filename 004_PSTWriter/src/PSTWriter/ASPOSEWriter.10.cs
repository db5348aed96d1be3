/*
 * Converts an appointment into MAPI data for the Aspose writer. Timestamps and importance go onto
 * a MapiMessage, and the recurrence rule goes onto a MapiCalendar. SetReccurance is the entry
 * point for recurrence: it chooses a daily, weekly, monthly or yearly builder by pattern type. The
 * weekly, monthly and yearly builders each fill an Aspose pattern object, wrap it in a
 * MapiCalendarEventRecurrence clipped to the appointment's start and end, and assign it to the
 * calendar. Helpers turn week-day and position data, held as enums or digit strings, into
 * MapiCalendarDayOfWeek flags and DayPosition values. Timestamps are written as raw 8-byte values
 * built by convertDateTime.
 */
using Aspose.Email.Mapi;
using Aspose.Email.Calendar.Recurrences;
using TORTEZA.SysMessagingItems;
using System;
using System.Collections.Generic;
using System.Linq;
using Aspose.Email;

namespace PSTWriter
{
    internal partial class ASPOSEWriter : PSTWriter
    {
        #region CALENDER APPOINTMENT HANDLING

        /// <summary>
        /// Copies the submit, delivery, creation and last-modified times and the importance onto
        /// the message, one property at a time in that order. Each value is written only if it
        /// passes its own check. The whole sequence shares one try block, so an exception on one
        /// property skips every property after it.
        /// </summary>
        private static void SetAppointmentCalenderMapiFields(AppointmentItem p_AppointmentObj
                                                 , ref MapiMessage f_objMapiMsg)
        {
            try
            {
                // DateTime.MinValue and DateTime.MaxValue are treated as "not set" and skipped.
                // MinValue falls before the FILETIME epoch, so ToFileTime inside convertDateTime
                // would throw on it.
                if (p_AppointmentObj.SentOn != DateTime.MinValue && p_AppointmentObj.SentOn != DateTime.MaxValue)
                {
                    MapiProperty objClientSubmitTime = new MapiProperty(MapiPropertyTag.PR_CLIENT_SUBMIT_TIME,
                     convertDateTime(p_AppointmentObj.SentOn));
                    f_objMapiMsg.SetProperty(objClientSubmitTime);
                    objClientSubmitTime = null;
                }
                if (p_AppointmentObj.ReceivedTime != DateTime.MinValue && p_AppointmentObj.ReceivedTime != DateTime.MaxValue)
                {
                    MapiProperty objMsgDeliverTime = new MapiProperty(MapiPropertyTag.PR_MESSAGE_DELIVERY_TIME,
                                                                     convertDateTime(p_AppointmentObj.ReceivedTime));
                    f_objMapiMsg.SetProperty(objMsgDeliverTime);
                    objMsgDeliverTime = null;
                }
                if (p_AppointmentObj.CreationTime != DateTime.MinValue && p_AppointmentObj.CreationTime != DateTime.MaxValue)
                {
                    MapiProperty objMapiCreateTime = new MapiProperty(MapiPropertyTag.PR_CREATION_TIME,
                    convertDateTime(p_AppointmentObj.CreationTime));
                    f_objMapiMsg.SetProperty(objMapiCreateTime);
                    objMapiCreateTime = null;
                }
                if (p_AppointmentObj.LastModificationTime != DateTime.MinValue && p_AppointmentObj.LastModificationTime != DateTime.MaxValue)
                {
                    MapiProperty objMapiLastModifyTime = new MapiProperty(MapiPropertyTag.PR_LAST_MODIFICATION_TIME,
                    convertDateTime(p_AppointmentObj.LastModificationTime));
                    f_objMapiMsg.SetProperty(objMapiLastModifyTime);
                    objMapiLastModifyTime = null;
                }
                // Only importance values from 0 through 3 are written; anything outside that range
                // leaves PR_IMPORTANCE untouched.
                if (p_AppointmentObj.Importance >= 0 && p_AppointmentObj.Importance <= 3)
                {
                    // The property gets an eight-byte buffer with the importance in the first byte
                    // and zeros after it. For example, an importance of 2 gives {2,0,0,0,0,0,0,0}.
                    byte[] importance = new byte[8];
                    importance[0] = Convert.ToByte(p_AppointmentObj.Importance);
                    MapiProperty objMapiImport = new MapiProperty(MapiPropertyTag.PR_IMPORTANCE, importance);
                    f_objMapiMsg.SetProperty(objMapiImport);
                    objMapiImport = null;
                }
            }
            catch (Exception ex)
            {
                // The error is logged with the class name and method name and then dropped, so the
                // caller carries on with whatever properties were already set.
                m_objLogFile.LogError(CLASS_NAME, "SetAppointmentCalenderMapiFields", ex);
            }
        }

        /// <summary>
        /// Turns a DateTime into the 8-byte little-endian FILETIME form used for the time
        /// properties above. The result counts 100-nanosecond intervals since the FILETIME epoch.
        /// </summary>
        private static byte[] convertDateTime(DateTime t)
        {
            // ToFileTime treats Local and Unspecified kinds as local time and converts them to
            // UTC. It throws for times earlier than the FILETIME epoch.
            long fileTime = t.ToFileTime();
            byte[] time = new byte[8];

            // Bytes go lowest first. The plain byte cast keeps the low eight bits, and each later
            // line masks one byte and shifts it down. For example, a fileTime of 0x0102 gives
            // time[0]=0x02, time[1]=0x01 and zeros for the rest.
            time[0] = (byte)((fileTime));
            time[1] = (byte)((fileTime & 0xFF00) >> 8);
            time[2] = (byte)((fileTime & 0xFF0000) >> 16);
            time[3] = (byte)((fileTime & 0xFF000000) >> 24);
            time[4] = (byte)((fileTime & 0xFF00000000) >> 32);
            time[5] = (byte)((fileTime & 0xFF0000000000) >> 40);
            time[6] = (byte)((fileTime & 0xFF000000000000) >> 48);
            // The top mask only fits in an unsigned 64-bit literal, and a long cannot be combined
            // with it using &. Casting fileTime to UInt64 first lets the expression compile and
            // shifts the top byte down without sign extension.
            time[7] = (byte)(((UInt64)fileTime & 0xFF00000000000000) >> 56);
            return time;
        }

        /// <summary>
        /// Leaves the calendar without a recurrence when the appointment has no RecurrenceObject.
        /// Otherwise it hands the work to one builder chosen by RecurrencePattern.
        /// </summary>
        private void SetReccurance(ref MapiCalendar f_MapiCalendarObj, AppointmentItem p_AppointmentObj)
        {
            if (p_AppointmentObj.RecurrenceObject == null)
                return;
            // A pattern value other than the four listed falls through the switch and leaves
            // f_MapiCalendarObj.Recurrence unchanged.
            switch (p_AppointmentObj.RecurrenceObject.RecurrencePattern)
            {
                case RecType.daily:
                    SetReccurance_Daily(ref f_MapiCalendarObj, p_AppointmentObj);
                    break;
                case RecType.weekly:
                    SetReccurance_Weekly(ref f_MapiCalendarObj, p_AppointmentObj);
                    break;
                case RecType.monthly:
                    SetReccurance_Monthly(ref f_MapiCalendarObj, p_AppointmentObj);
                    break;
                case RecType.yearly:
                    SetReccurance_Yearly(ref f_MapiCalendarObj, p_AppointmentObj);
                    break;
            }
        }

        /// <summary>
        /// Expresses a yearly rule as a monthly MAPI pattern repeating every 12×Interval months. A
        /// regener subtype uses a fixed day of the month, and a ryearth subtype uses an Nth-weekday
        /// pattern filled by SetYearlyRelativeValue.
        /// </summary>
        private void SetReccurance_Yearly(ref MapiCalendar f_MapiCalendarObj, AppointmentItem p_AppointmentObj)
        {
            TORTEZA.SysMessagingItems.Yearly recObj = p_AppointmentObj.RecurrenceObject.YearlyRecurrence;

            MapiCalendarMonthlyNthRecurrencePattern patternNth = null;
            MapiCalendarMonthlyRecurrencePattern pattern = null;

            if (recObj.RecSubType == RecSubType.regener)
            {
                pattern = new MapiCalendarMonthlyRecurrencePattern();
                pattern.PatternType = MapiCalendarRecurrencePatternType.Month;
                try
                {
                    // A failed conversion of DayOfMonth is swallowed, so Day keeps its default and
                    // the rest of the pattern is still built.
                    pattern.Day = Convert.ToUInt32(recObj.DayOfMonth);
                }
                catch (Exception) { }//just in case of any problem
                // The end flags are checked in order: NoEndDate wins, then EndAfter, then EndBy.
                // If none is set, EndType keeps its default value.
                if (recObj.NoEndDate)
                {
                    pattern.EndType = MapiCalendarRecurrenceEndType.NeverEnd;
                }
                else if (recObj.EndAfter)
                {
                    pattern.EndType = MapiCalendarRecurrenceEndType.EndAfterNOccurrences;
                    pattern.OccurrenceCount = (uint)recObj.Occurrence;
                }
                else if (recObj.EndBy)
                {
                    pattern.EndType = MapiCalendarRecurrenceEndType.EndAfterDate;
                    // The recurrence end date is taken from the appointment's own End time.
                    pattern.EndDate = p_AppointmentObj.End;
                }
                pattern.StartDate = p_AppointmentObj.Start;
                // Period counts months. An Interval of 1 gives 12, and an Interval of 3 gives 36,
                // meaning every three years.
                if (recObj.Interval == 1)
                {
                    pattern.Period = 12;
                }
                else
                {
                    pattern.Period = (uint)(recObj.Interval * 12);
                }
            }
            else if (recObj.RecSubType == RecSubType.ryearth)
            {
                // This Nth-weekday branch follows the same end-type and period rules as the
                // fixed-day branch above. Only the day selection differs.
                patternNth = new MapiCalendarMonthlyNthRecurrencePattern();
                patternNth.PatternType = MapiCalendarRecurrencePatternType.MonthNth;
                SetYearlyRelativeValue(ref patternNth, recObj);
                if (recObj.NoEndDate)
                {
                    patternNth.EndType = MapiCalendarRecurrenceEndType.NeverEnd;
                }
                else if (recObj.EndAfter)
                {
                    patternNth.EndType = MapiCalendarRecurrenceEndType.EndAfterNOccurrences;
                    patternNth.OccurrenceCount = (uint)recObj.Occurrence;
                }
                else if (recObj.EndBy)
                {
                    patternNth.EndType = MapiCalendarRecurrenceEndType.EndAfterDate;
                    patternNth.EndDate = p_AppointmentObj.End;
                }
                patternNth.StartDate = p_AppointmentObj.Start;
                if (recObj.Interval == 1)
                {
                    patternNth.Period = 12;
                }
                else
                {
                    patternNth.Period = (uint)(recObj.Interval * 12);
                }
            }

            // The Nth pattern is preferred when it was built. If the subtype matched neither
            // branch, both patterns stay null and the recurrence carries a null pattern.
            MapiCalendarEventRecurrence objCalendarEvent = new MapiCalendarEventRecurrence();
            if (patternNth != null)
            {
                objCalendarEvent.RecurrencePattern = patternNth;
            }
            else
                objCalendarEvent.RecurrencePattern = pattern;
            // The clip range is the appointment's Start and End, the same values used for the
            // pattern start and the EndBy end date.
            objCalendarEvent.ClipEnd = p_AppointmentObj.End;
            objCalendarEvent.ClipStart = p_AppointmentObj.Start;
            f_MapiCalendarObj.Recurrence = objCalendarEvent;
        }

        /// <summary>
        /// Maps the yearly rule's week-day and week enums onto the Nth pattern's DayOfWeek flags
        /// and Position. Any enum value without a case leaves that field as it was.
        /// </summary>
        private void SetYearlyRelativeValue(ref MapiCalendarMonthlyNthRecurrencePattern f_mapiCalenderYearlyNthRecPat
                                                                    , Yearly f_objYearly)
        {
            // Most cases set a single day. The grouped values combine flags: day sets all seven
            // days, wday sets Monday through Friday, and weekend sets Saturday and Sunday.
            switch (f_objYearly.WeekDaysEnum)
            {
                case WeekDays.day:
                    f_mapiCalenderYearlyNthRecPat.DayOfWeek = MapiCalendarDayOfWeek.Sunday | MapiCalendarDayOfWeek.Monday
                        | MapiCalendarDayOfWeek.Tuesday | MapiCalendarDayOfWeek.Wednesday | MapiCalendarDayOfWeek.Thursday
                        | MapiCalendarDayOfWeek.Friday | MapiCalendarDayOfWeek.Saturday;
                    break;
                case WeekDays.wday:
                    f_mapiCalenderYearlyNthRecPat.DayOfWeek = MapiCalendarDayOfWeek.Monday | MapiCalendarDayOfWeek.Tuesday
                        | MapiCalendarDayOfWeek.Wednesday | MapiCalendarDayOfWeek.Thursday | MapiCalendarDayOfWeek.Friday;
                    break;
                case WeekDays.Sunday:
                    f_mapiCalenderYearlyNthRecPat.DayOfWeek = MapiCalendarDayOfWeek.Sunday;
                    break;
                case WeekDays.Thursday:
                    f_mapiCalenderYearlyNthRecPat.DayOfWeek = MapiCalendarDayOfWeek.Thursday;
                    break;
                case WeekDays.Saturday:
                    f_mapiCalenderYearlyNthRecPat.DayOfWeek = MapiCalendarDayOfWeek.Saturday;
                    break;
                case WeekDays.Tuesday:
                    f_mapiCalenderYearlyNthRecPat.DayOfWeek = MapiCalendarDayOfWeek.Tuesday;
                    break;
                case WeekDays.Monday:
                    f_mapiCalenderYearlyNthRecPat.DayOfWeek = MapiCalendarDayOfWeek.Monday;
                    break;
                case WeekDays.Wednesday:
                    f_mapiCalenderYearlyNthRecPat.DayOfWeek = MapiCalendarDayOfWeek.Wednesday;
                    break;
                case WeekDays.weekend:
                    f_mapiCalenderYearlyNthRecPat.DayOfWeek = MapiCalendarDayOfWeek.Sunday | MapiCalendarDayOfWeek.Saturday;
                    break;
                case WeekDays.Friday:
                    f_mapiCalenderYearlyNthRecPat.DayOfWeek = MapiCalendarDayOfWeek.Friday;
                    break;
            }
            // The week ordinal picks which occurrence in the month applies, for example second
            // with Tuesday meaning the second Tuesday.
            switch (f_objYearly.WeekEnum)
            {
                case Weeks.last:
                    f_mapiCalenderYearlyNthRecPat.Position = DayPosition.Last;
                    break;
                case Weeks.first:
                    f_mapiCalenderYearlyNthRecPat.Position = DayPosition.First;
                    break;
                case Weeks.third:
                    f_mapiCalenderYearlyNthRecPat.Position = DayPosition.Third;
                    break;
                case Weeks.second:
                    f_mapiCalenderYearlyNthRecPat.Position = DayPosition.Second;
                    break;
                case Weeks.fourth:
                    f_mapiCalenderYearlyNthRecPat.Position = DayPosition.Fourth;
                    break;
            }
        }

        /// <summary>
        /// Builds a monthly pattern the same way the yearly builder does, except that Period is the
        /// raw Interval in months. The Nth-weekday case parses its days from the Week_Day string
        /// through SetMonthlyRelativeValue.
        /// </summary>
        private void SetReccurance_Monthly(ref MapiCalendar f_MapiCalendarObj, AppointmentItem p_AppointmentObj)
        {
            TORTEZA.SysMessagingItems.Monthly recObj = p_AppointmentObj.RecurrenceObject.MonthlyRecurrence;

            MapiCalendarMonthlyNthRecurrencePattern patternNth = null;
            MapiCalendarMonthlyRecurrencePattern pattern = null;

            if (recObj.RecSubType == RecSubType.regener)
            {
                try
                {
                    pattern = new MapiCalendarMonthlyRecurrencePattern();
                    pattern.PatternType = MapiCalendarRecurrencePatternType.Month;
                    // If DayOfMonth cannot be converted, the exception is swallowed and Day keeps
                    // its default. The end type and period are still applied afterwards.
                    pattern.Day = Convert.ToUInt32(recObj.DayOfMonth);
                }
                catch (Exception) { }//just in case of any problem
                if (recObj.NoEndDate)
                {
                    pattern.EndType = MapiCalendarRecurrenceEndType.NeverEnd;
                }
                else if (recObj.EndAfter)
                {
                    pattern.EndType = MapiCalendarRecurrenceEndType.EndAfterNOccurrences;
                    pattern.OccurrenceCount = (uint)recObj.Occurrence;
                }
                else if (recObj.EndBy)
                {
                    pattern.EndType = MapiCalendarRecurrenceEndType.EndAfterDate;
                    pattern.EndDate = p_AppointmentObj.End;
                }

                pattern.StartDate = p_AppointmentObj.Start;
                // Period is the raw Interval here, so an Interval of 2 means every two months. It
                // is not multiplied by 12 as in the yearly builder.
                pattern.Period = (uint)recObj.Interval;
            }
            else if (recObj.RecSubType == RecSubType.ryearth)
            {
                patternNth = new MapiCalendarMonthlyNthRecurrencePattern();
                patternNth.PatternType = MapiCalendarRecurrencePatternType.MonthNth;
                // The relative value is parsed before the end type and period are set, and it only
                // touches Position and DayOfWeek.
                SetMonthlyRelativeValue(ref patternNth, recObj);

                if (recObj.NoEndDate)
                {
                    patternNth.EndType = MapiCalendarRecurrenceEndType.NeverEnd;
                }
                else if (recObj.EndAfter)
                {
                    patternNth.EndType = MapiCalendarRecurrenceEndType.EndAfterNOccurrences;
                    patternNth.OccurrenceCount = (uint)recObj.Occurrence;
                }
                else if (recObj.EndBy)
                {
                    patternNth.EndType = MapiCalendarRecurrenceEndType.EndAfterDate;
                    patternNth.EndDate = p_AppointmentObj.End;
                }
                patternNth.StartDate = p_AppointmentObj.Start;
                patternNth.Period = (uint)recObj.Interval;
            }

            MapiCalendarEventRecurrence objCalendarEvent = new MapiCalendarEventRecurrence();
            if (patternNth != null)
            {
                objCalendarEvent.RecurrencePattern = patternNth;
            }
            else
                objCalendarEvent.RecurrencePattern = pattern;

            objCalendarEvent.ClipEnd = p_AppointmentObj.End;
            objCalendarEvent.ClipStart = p_AppointmentObj.Start;
            f_MapiCalendarObj.Recurrence = objCalendarEvent;
        }

        /// <summary>
        /// Parses Week_Day as "position.day" entries separated by ';'. Each position digit selects
        /// a DayPosition, and each day digit from 0 (Sunday) to 6 (Saturday) is OR-ed into
        /// DayOfWeek.
        /// </summary>
        private void SetMonthlyRelativeValue(ref MapiCalendarMonthlyNthRecurrencePattern f_mapiCalenderMonthlyRecPat
                                                                , Monthly f_objMonthlyRec)
        {
            List<string[]> positionDayOfWeek = new List<string[]>();
            // All spaces are removed first, so "2 . 1; 2 . 3" becomes "2.1;2.3". That string
            // yields position Second and the days Monday|Wednesday.
            string weekDay = f_objMonthlyRec.Week_Day.Trim().Replace(" ", "");
            if (!string.IsNullOrEmpty(weekDay))
            {
                // Several entries are split on ';' and then on '.'. An entry without a '.'
                // produces a one-element array, which the length check below skips.
                if (weekDay.Contains(".") && weekDay.Contains(";"))
                {
                    string[] splittedWeekDay = weekDay.Split(';');
                    foreach (string day in splittedWeekDay)
                    {
                        string[] submitted = day.Split('.');
                        positionDayOfWeek.Add(submitted);
                    }
                }
                else if (weekDay.Contains("."))
                {
                    // A single entry must contain a '.'. A string with no '.' adds nothing to the
                    // list, so the pattern is left unchanged.
                    string[] submitted = weekDay.Split('.');
                    positionDayOfWeek.Add(submitted);
                }

                foreach (string[] position in positionDayOfWeek)
                {
                    string nthPosition = string.Empty;
                    string dayOfWeek = string.Empty;
                    // Only pairs of exactly two parts are used. Entries with more or fewer parts
                    // leave both strings empty and are ignored.
                    if (position.Length == 2)
                    {
                        nthPosition = position[0];
                        dayOfWeek = position[1];
                    }

                    if (!string.IsNullOrEmpty(nthPosition))
                    {
                        try
                        {
                            // Position is written only while it still equals the enum's default
                            // value. The first entry that sets another value fixes it for the
                            // remaining entries.
                            if (f_mapiCalenderMonthlyRecPat.Position == default(DayPosition))
                            {
                                switch (nthPosition)
                                {
                                    case "1":
                                        f_mapiCalenderMonthlyRecPat.Position = DayPosition.First;
                                        break;
                                    case "2":
                                        f_mapiCalenderMonthlyRecPat.Position = DayPosition.Second;
                                        break;
                                    case "3":
                                        f_mapiCalenderMonthlyRecPat.Position = DayPosition.Third;
                                        break;
                                    case "4":
                                        f_mapiCalenderMonthlyRecPat.Position = DayPosition.Fourth;
                                        break;
                                    // A position of "5" is mapped to DayPosition.Last. Any digit
                                    // outside 1 to 5 leaves Position alone.
                                    case "5":
                                        f_mapiCalenderMonthlyRecPat.Position = DayPosition.Last;
                                        break;
                                }
                            }
                        }
                        catch (Exception) { }
                    }
                    if (!string.IsNullOrEmpty(dayOfWeek))
                    {
                        // Days are added with |= so that each entry contributes one flag. For
                        // example, "1.1;1.5" ends with Monday|Friday. Digits outside 0 to 6 are
                        // ignored.
                        switch (dayOfWeek.Trim())
                        {
                            case "0":
                                f_mapiCalenderMonthlyRecPat.DayOfWeek |= MapiCalendarDayOfWeek.Sunday;
                                break;
                            case "1":
                                f_mapiCalenderMonthlyRecPat.DayOfWeek |= MapiCalendarDayOfWeek.Monday;
                                break;
                            case "2":
                                f_mapiCalenderMonthlyRecPat.DayOfWeek |= MapiCalendarDayOfWeek.Tuesday;
                                break;
                            case "3":
                                f_mapiCalenderMonthlyRecPat.DayOfWeek |= MapiCalendarDayOfWeek.Wednesday;
                                break;
                            case "4":
                                f_mapiCalenderMonthlyRecPat.DayOfWeek |= MapiCalendarDayOfWeek.Thursday;
                                break;
                            case "5":
                                f_mapiCalenderMonthlyRecPat.DayOfWeek |= MapiCalendarDayOfWeek.Friday;
                                break;
                            case "6":
                                f_mapiCalenderMonthlyRecPat.DayOfWeek |= MapiCalendarDayOfWeek.Saturday;
                                break;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Builds a weekly MAPI pattern with the same end-type rules as the monthly builders.
        /// Period is the raw Interval in weeks, and the days come from the WeekDays digit string.
        /// </summary>
        private void SetReccurance_Weekly(ref MapiCalendar f_MapiCalendarObj, AppointmentItem p_AppointmentObj)
        {
            TORTEZA.SysMessagingItems.Weekly recObj = p_AppointmentObj.RecurrenceObject.WeeklyRecurrence;

            MapiCalendarWeeklyRecurrencePattern pattern = new MapiCalendarWeeklyRecurrencePattern();
            pattern.PatternType = MapiCalendarRecurrencePatternType.Week;
           
            if (recObj.NoEndDate)
            {
                pattern.EndType = MapiCalendarRecurrenceEndType.NeverEnd;
            }
            else if (recObj.EndAfter)
            {
                pattern.EndType = MapiCalendarRecurrenceEndType.EndAfterNOccurrences;
                pattern.OccurrenceCount = (uint)recObj.Occurrence;
            }
            else if (recObj.EndBy)
            {
                pattern.EndType = MapiCalendarRecurrenceEndType.EndAfterDate;
                pattern.EndDate = p_AppointmentObj.End;
            }
            pattern.StartDate = p_AppointmentObj.Start;
            pattern.Period = (uint)recObj.Interval;
            // The days are filled only after the start, end and period are set, and they are
            // written straight into this pattern through ref.
            GetMultipleWeekDetails(recObj, ref pattern);
            MapiCalendarEventRecurrence objCalendarEvent = new MapiCalendarEventRecurrence();
            objCalendarEvent.RecurrencePattern = pattern;
            objCalendarEvent.ClipEnd = p_AppointmentObj.End;
            objCalendarEvent.ClipStart = p_AppointmentObj.Start;
            f_MapiCalendarObj.Recurrence = objCalendarEvent;
        }

        /// <summary>
        /// Reads WeekDays as digits 0 (Sunday) to 6 (Saturday). With ';' the digits are combined
        /// into DayOfWeek flags; without it a single digit sets one day. Unknown tokens are
        /// ignored.
        /// </summary>
        private void GetMultipleWeekDetails(Weekly f_objWeeklyRec
                                            , ref MapiCalendarWeeklyRecurrencePattern f_mapiCalenderWeeklyRecPat)
        {
            if (!string.IsNullOrEmpty(f_objWeeklyRec.WeekDays))
            {
                // For example, "1;3;5" gives Monday|Wednesday|Friday.
                if (f_objWeeklyRec.WeekDays.Contains(";"))
                {
                    string[] splittedweeks = f_objWeeklyRec.WeekDays.Split(';');
                    foreach (String str in splittedweeks)
                    {
                        // Empty or whitespace-only pieces, such as the one after a trailing ';',
                        // are skipped.
                        if (!string.IsNullOrEmpty(str.Trim()))
                        {
                            switch (str.Trim())
                            {
                                case "0":
                                    f_mapiCalenderWeeklyRecPat.DayOfWeek |= MapiCalendarDayOfWeek.Sunday;
                                    break;
                                case "1":
                                    f_mapiCalenderWeeklyRecPat.DayOfWeek |= MapiCalendarDayOfWeek.Monday;
                                    break;
                                case "2":
                                    f_mapiCalenderWeeklyRecPat.DayOfWeek |= MapiCalendarDayOfWeek.Tuesday;
                                    break;
                                case "3":
                                    f_mapiCalenderWeeklyRecPat.DayOfWeek |= MapiCalendarDayOfWeek.Wednesday;
                                    break;
                                case "4":
                                    f_mapiCalenderWeeklyRecPat.DayOfWeek |= MapiCalendarDayOfWeek.Thursday;
                                    break;
                                case "5":
                                    f_mapiCalenderWeeklyRecPat.DayOfWeek |= MapiCalendarDayOfWeek.Friday;
                                    break;
                                case "6":
                                    f_mapiCalenderWeeklyRecPat.DayOfWeek |= MapiCalendarDayOfWeek.Saturday;
                                    break;
                            }
                        }
                    }
                }
                else
                {
                    // A lone value is assigned with = rather than OR-ed, so "2" leaves DayOfWeek
                    // as exactly Tuesday. A whitespace-only string sets nothing.
                    if (!string.IsNullOrEmpty(f_objWeeklyRec.WeekDays.Trim()))
                    {
                        switch (f_objWeeklyRec.WeekDays.Trim())
                        {
                            case "0":
                                f_mapiCalenderWeeklyRecPat.DayOfWeek = MapiCalendarDayOfWeek.Sunday;
                                break;
                            case "1":
                                f_mapiCalenderWeeklyRecPat.DayOfWeek = MapiCalendarDayOfWeek.Monday;
                                break;
                            case "2":
                                f_mapiCalenderWeeklyRecPat.DayOfWeek = MapiCalendarDayOfWeek.Tuesday;
                                break;
                            case "3":
                                f_mapiCalenderWeeklyRecPat.DayOfWeek = MapiCalendarDayOfWeek.Wednesday;
                                break;
                            case "4":
                                f_mapiCalenderWeeklyRecPat.DayOfWeek = MapiCalendarDayOfWeek.Thursday;
                                break;
                            case "5":
                                f_mapiCalenderWeeklyRecPat.DayOfWeek = MapiCalendarDayOfWeek.Friday;
                                break;
                            case "6":
                                f_mapiCalenderWeeklyRecPat.DayOfWeek = MapiCalendarDayOfWeek.Saturday;
                                break;
                        }
                    }
                }
            }
        }
        #endregion CALENDER APPOINTMENT HANDLING
    }
}
