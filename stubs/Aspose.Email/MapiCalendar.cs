// Stand-in for the Aspose.Email library (MAPI calendar items and recurrence), written from the
// callers in 004_PSTWriter/src/PSTWriter. Only the members that code uses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Aspose.Email.Calendar;
using Aspose.Email.Calendar.Recurrences;

namespace Aspose.Email.Mapi
{
    public enum MapiCalendarBusyStatus { Free = 0, Tentative = 1, Busy = 2, OutOfOffice = 3 }

    public enum MapiCalendarRecurrenceCalendarType { Default = 0 }

    /// <summary>Values as MS-OXOCAL gives them.</summary>
    public enum MapiCalendarRecurrenceEndType { EndAfterDate = 0x2021, EndAfterNOccurrences = 0x2022, NeverEnd = 0x2023 }

    public enum MapiCalendarRecurrencePatternType { Day = 0, Week = 1, Month = 2, MonthNth = 3 }

    [Flags]
    public enum MapiCalendarDayOfWeek
    {
        Sunday = 0x01, Monday = 0x02, Tuesday = 0x04, Wednesday = 0x08, Thursday = 0x10, Friday = 0x20, Saturday = 0x40,
        WeekDays = Monday | Tuesday | Wednesday | Thursday | Friday,
    }

    public enum MapiCalendarTimeZoneFlags { TzRuleFlagEffectiveTzreg = 0x2 }

    /// <summary>
    /// Empty in this stub; in Aspose.Email the rule carries the month, weekday, day and time at
    /// which standard or daylight time begins.
    /// </summary>
    public class MapiCalendarTimeZoneRule { }

    public class MapiCalendarTimeZoneInfo
    {
        public int Bias { get; set; }

        public int StandardBias { get; set; }

        public int DaylightBias { get; set; }

        public MapiCalendarTimeZoneRule DaylightDate { get; set; }

        public MapiCalendarTimeZoneRule StandardDate { get; set; }

        public int Year { get; set; }

        public MapiCalendarTimeZoneFlags TimeZoneFlags { get; set; }
    }

    public abstract class MapiCalendarRecurrencePattern
    {
        public MapiCalendarRecurrenceCalendarType CalendarType { get; set; }

        public MapiCalendarRecurrenceEndType EndType { get; set; }

        public MapiCalendarRecurrencePatternType PatternType { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public uint Period { get; set; }

        public uint OccurrenceCount { get; set; }

        public DayOfWeek WeekStartDay { get; set; }
    }

    public class MapiCalendarDailyRecurrencePattern : MapiCalendarRecurrencePattern
    {
        public MapiCalendarDayOfWeek DayOfWeek { get; set; }
    }

    public class MapiCalendarWeeklyRecurrencePattern : MapiCalendarRecurrencePattern
    {
        public MapiCalendarDayOfWeek DayOfWeek { get; set; }
    }

    public class MapiCalendarMonthlyRecurrencePattern : MapiCalendarRecurrencePattern
    {
        public uint Day { get; set; }
    }

    public class MapiCalendarMonthlyNthRecurrencePattern : MapiCalendarRecurrencePattern
    {
        public MapiCalendarDayOfWeek DayOfWeek { get; set; }

        public DayPosition Position { get; set; }
    }

    public class MapiCalendarEventRecurrence
    {
        public MapiCalendarRecurrencePattern RecurrencePattern { get; set; }

        public DateTime ClipStart { get; set; }

        public DateTime ClipEnd { get; set; }
    }

    public class MapiCalendarAttendees
    {
        public MapiRecipientCollection AppointmentRecipients { get; } = new MapiRecipientCollection();
    }

    public class MapiCalendar : MapiMessageItemBase
    {
        private MapiCalendar()
        {
            MessageClass = "IPM.Appointment";
        }

        public MapiCalendar(string location, string subject, string body, DateTime startDate, DateTime endDate, string organizer, MapiRecipientCollection attendees) : this()
        {
            Location = location;
            Subject = subject;
            Body = body;
            StartDate = startDate;
            EndDate = endDate;
            SenderEmailAddress = organizer;
            Attendees = new MapiCalendarAttendees();
            if (attendees != null)
                Attendees.AppointmentRecipients.AddRange(attendees);
        }

        public string Location { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public bool IsAllDay { get; set; }

        public bool ReminderSet { get; set; }

        public int ReminderDelta { get; set; }

        public MapiCalendarBusyStatus BusyStatus { get; set; }

        public MapiCalendarAttendees Attendees { get; set; }

        public MapiCalendarEventRecurrence Recurrence { get; set; }

        /// <summary>
        /// The event of a meeting-request view: the message gets its class (by METHOD), subject,
        /// body, organizer and attendees; the calendar keeps place, times and attendees.
        /// </summary>
        internal static MapiCalendar FromAppointment(Appointment appointment, MapiMessage message)
        {
            message.MessageClass = appointment.Method == "REQUEST" ? "IPM.Schedule.Meeting.Request"
                                 : appointment.Method == "CANCEL" ? "IPM.Schedule.Meeting.Canceled"
                                 : "IPM.Appointment";
            if (string.IsNullOrEmpty(message.Subject))
                message.Subject = appointment.Summary ?? string.Empty;
            if (message.Body == null)
                message.Body = appointment.Description;
            if (appointment.Organizer != null)
            {
                message.SenderName = appointment.Organizer.DisplayName;
                message.SenderEmailAddress = appointment.Organizer.Address;
            }
            var calendar = new MapiCalendar
            {
                Location = appointment.Location,
                StartDate = appointment.StartDate,
                EndDate = appointment.EndDate,
                IsAllDay = appointment.IsAllDay,
                BusyStatus = MapiCalendarBusyStatus.Busy,
                Attendees = new MapiCalendarAttendees(),
                Recurrence = RecurrenceOf(appointment),
            };
            foreach (MailAddress attendee in appointment.Attendees)
                calendar.Attendees.AppointmentRecipients.Add(attendee.Address, attendee.DisplayName, MapiRecipientType.MAPI_TO);
            foreach (MailAddress attendee in appointment.OptionalAttendees)
                calendar.Attendees.AppointmentRecipients.Add(attendee.Address, attendee.DisplayName, MapiRecipientType.MAPI_CC);
            foreach (MapiRecipient attendee in calendar.Attendees.AppointmentRecipients)
                message.Recipients.Add(attendee.EmailAddress, attendee.DisplayName, attendee.RecipientType);
            return calendar;
        }

        private static readonly string[] Days = { "SU", "MO", "TU", "WE", "TH", "FR", "SA" };

        /// <summary>
        /// The event's RRULE as the writer builds a recurrence from an item's fields: FREQ DAILY, WEEKLY,
        /// MONTHLY or YEARLY (a month pattern whose period counts months), INTERVAL, BYDAY (days, or a day
        /// at a position: 2TU, -1FR, or with BYSETPOS), BYMONTHDAY, and COUNT or UNTIL; null without a rule.
        /// </summary>
        private static MapiCalendarEventRecurrence RecurrenceOf(Appointment appointment)
        {
            if (appointment.RecurrenceRule == null)
                return null;
            Dictionary<string, string> rule = appointment.RecurrenceRule.ToUpperInvariant().Split(';').Select(p => p.Split('='))
                .Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1]);
            rule.TryGetValue("FREQ", out string freq);
            uint interval = rule.TryGetValue("INTERVAL", out string value) ? uint.Parse(value, CultureInfo.InvariantCulture) : 1;
            // without BYDAY the rule repeats on the start's day
            string[] days = rule.TryGetValue("BYDAY", out value) ? value.Split(',') : new[] { Days[(int)appointment.StartDate.DayOfWeek] };
            MapiCalendarDayOfWeek dayOfWeek = 0;
            int position = 0;
            foreach (string day in days)
            {
                dayOfWeek |= (MapiCalendarDayOfWeek)(1 << Array.IndexOf(Days, day.Substring(day.Length - 2)));
                if (day.Length > 2)
                    position = int.Parse(day.Substring(0, day.Length - 2), CultureInfo.InvariantCulture);
            }
            if (rule.TryGetValue("BYSETPOS", out value))
                position = int.Parse(value, CultureInfo.InvariantCulture);
            uint months = freq == "YEARLY" ? interval * 12 : interval;
            MapiCalendarRecurrencePattern pattern;
            if (freq == "DAILY")
                pattern = new MapiCalendarDailyRecurrencePattern { PatternType = rule.ContainsKey("BYDAY") ? MapiCalendarRecurrencePatternType.Week : MapiCalendarRecurrencePatternType.Day, DayOfWeek = dayOfWeek, Period = interval };
            else if (freq == "WEEKLY")
                pattern = new MapiCalendarWeeklyRecurrencePattern { PatternType = MapiCalendarRecurrencePatternType.Week, DayOfWeek = dayOfWeek, Period = interval };
            else if (freq != "MONTHLY" && freq != "YEARLY")
                return null;
            else if (position != 0)
                pattern = new MapiCalendarMonthlyNthRecurrencePattern { PatternType = MapiCalendarRecurrencePatternType.MonthNth, DayOfWeek = dayOfWeek, Position = (DayPosition)position, Period = months };
            else
                pattern = new MapiCalendarMonthlyRecurrencePattern { PatternType = MapiCalendarRecurrencePatternType.Month, Period = months,
                    Day = rule.TryGetValue("BYMONTHDAY", out value) ? uint.Parse(value, CultureInfo.InvariantCulture) : (uint)appointment.StartDate.Day };
            pattern.StartDate = appointment.StartDate;
            pattern.EndType = MapiCalendarRecurrenceEndType.NeverEnd;
            if (rule.TryGetValue("COUNT", out value))
            {
                pattern.EndType = MapiCalendarRecurrenceEndType.EndAfterNOccurrences;
                pattern.OccurrenceCount = uint.Parse(value, CultureInfo.InvariantCulture);
            }
            else if (rule.TryGetValue("UNTIL", out value))
            {
                pattern.EndType = MapiCalendarRecurrenceEndType.EndAfterDate;
                pattern.EndDate = Ics.ParseDate(value, new Dictionary<string, string>(), out _);
            }
            return new MapiCalendarEventRecurrence { RecurrencePattern = pattern, ClipStart = appointment.StartDate, ClipEnd = appointment.EndDate };
        }
    }
}
