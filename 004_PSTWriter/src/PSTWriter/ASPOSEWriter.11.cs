using System.Windows.Forms;
using Aspose.Email.Storage.Pst;
using Aspose.Email.Mapi;
using Logger;
using System;
using TORTEZA.SysMessagingItems;

namespace PSTWriter
{
    internal partial class ASPOSEWriter : PSTWriter
    {
        #region Variables
        public static ExceptionLogger m_objLogFile = new ExceptionLogger("ASPOSEWriter");

        #endregion

        #region Private Functions

        /// <summary>
        /// Sets the ReccurrenceObject which is daily.
        /// </summary>
        /// <param name="f_MapiCalendarObj"></param>
        /// <param name="p_AppointmentObj"></param>
        private void SetReccurance_Daily(ref MapiCalendar f_MapiCalendarObj,
            AppointmentItem p_AppointmentObj)
        {
            // Get the Daily recurrence object
            Daily _objDaily = p_AppointmentObj.RecurrenceObject.DailyRecurrence;
            // Get the Aspose Daily recurrence object
            MapiCalendarDailyRecurrencePattern _objDailyAspose = new MapiCalendarDailyRecurrencePattern();
            // Day is the default pattern type, kept unless the every-weekday branch below replaces
            // it.
            _objDailyAspose.PatternType = MapiCalendarRecurrencePatternType.Day;

            // If EveryWeekDay then PatternType = Week (Weekly), DayOfWeek = WeekDays.
            if (_objDaily.EveryWeekDay == true)
            {
                // Every weekday cannot be written as a day pattern, so it is stored as a weekly
                // rule on Monday to Friday.
                _objDailyAspose.PatternType = MapiCalendarRecurrencePatternType.Week;
                _objDailyAspose.DayOfWeek = MapiCalendarDayOfWeek.WeekDays;
            }
            else
            {
                // For an every-n-days rule the day of week comes from the recurrence start date,
                // so a rule starting on a Tuesday gets Tuesday.
                switch (p_AppointmentObj.RecurrenceObject.RecurrenceStartDate.DayOfWeek)
                {
                    case DayOfWeek.Friday:
                        _objDailyAspose.DayOfWeek = MapiCalendarDayOfWeek.Friday;
                        break;
                    case DayOfWeek.Monday:
                        _objDailyAspose.DayOfWeek = MapiCalendarDayOfWeek.Monday;
                        break;
                    case DayOfWeek.Saturday:
                        _objDailyAspose.DayOfWeek = MapiCalendarDayOfWeek.Saturday;
                        break;
                    case DayOfWeek.Sunday:
                        _objDailyAspose.DayOfWeek = MapiCalendarDayOfWeek.Sunday;
                        break;
                    case DayOfWeek.Thursday:
                        _objDailyAspose.DayOfWeek = MapiCalendarDayOfWeek.Thursday;
                        break;
                    case DayOfWeek.Tuesday:
                        _objDailyAspose.DayOfWeek = MapiCalendarDayOfWeek.Tuesday;
                        break;
                    case DayOfWeek.Wednesday:
                        _objDailyAspose.DayOfWeek = MapiCalendarDayOfWeek.Wednesday;
                        break;
                }
            }
            // The end options are checked in this order; if more than one flag is set, NoEndDate
            // wins, then EndAfter, then EndBy. If none is set, EndType keeps the pattern's
            // default.
            if (_objDaily.NoEndDate == true)
            {
                _objDailyAspose.EndType = MapiCalendarRecurrenceEndType.NeverEnd;
            }
            else if (_objDaily.EndAfter == true)
            {
                _objDailyAspose.EndType = MapiCalendarRecurrenceEndType.EndAfterNOccurrences;
                // Occurrence is cast to uint, so a negative count wraps to a very large number.
                _objDailyAspose.OccurrenceCount = (uint)_objDaily.Occurrence;
            }
            else if (_objDaily.EndBy == true)
            {
                _objDailyAspose.EndType = MapiCalendarRecurrenceEndType.EndAfterDate;
                // The end-by date is the recurrence end date at the time of day of End, not the
                // End of the first occurrence.
                _objDailyAspose.EndDate = p_AppointmentObj.RecurrenceObject.RecurrenceEndDate.Date + p_AppointmentObj.End.TimeOfDay;
            }
            // Set the Start Date time.
            _objDailyAspose.StartDate = p_AppointmentObj.Start;
            // An interval of 0 would give a zero period, so it is treated as every 1 day; an
            // interval of 3 gives a period of 3.
            if (_objDaily.Interval == 0)
            {
                _objDailyAspose.Period = 1;
            }
            else _objDailyAspose.Period = (uint)(_objDaily.Interval);

            //Get Event Recurrence Object of Aspose
            MapiCalendarEventRecurrence _objEventRecurrence =
                new MapiCalendarEventRecurrence();
            _objEventRecurrence.RecurrencePattern = _objDailyAspose;
            // The clip range ends on the end-by date; a series without one is left open
            // (31 August 4500 11:59 PM, the MAPI value for no end).
            _objEventRecurrence.ClipEnd = _objDailyAspose.EndType == MapiCalendarRecurrenceEndType.EndAfterDate ? _objDailyAspose.EndDate : new DateTime(4500, 8, 31, 23, 59, 0);
            _objEventRecurrence.ClipStart = p_AppointmentObj.Start;
            f_MapiCalendarObj.Recurrence = _objEventRecurrence;
        }
#endregion
    }
}
