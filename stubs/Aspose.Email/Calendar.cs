// Stand-in for the Aspose.Email library (iCalendar appointments), written from the callers in
// 004_PSTWriter/src/PSTWriter. Appointment.Load reads an ICS file and RequestApointment writes one
// (METHOD:REQUEST) through the small RFC 5545 reader and writer below: Ical.Net, the served iCalendar
// library, cannot be restored for net48 here (its Portable.System.DateTimeOnly dependency is not served).
// An RRULE is kept as its text, written back and made the stored calendar's recurrence (MapiCalendar).
// Reminders and the Recurrences pattern classes are kept as data only; only code that no job reaches
// sets them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Aspose.Email.Calendar.Recurrences;

namespace Aspose.Email.Calendar
{
    public enum AppointmentFlags { None }

    public enum ReminderAction { Audio, Email }

    public enum AppointmentSaveFormat { Ics }

    public class ReminderDuration
    {
        public ReminderDuration(TimeSpan time) { Time = time; }

        public TimeSpan Time { get; }
    }

    public class AppointmentReminder
    {
        public ReminderAction Action { get; set; }

        public ReminderDuration Duration { get; set; }
    }

    public class Appointment
    {
        public Appointment(string location, string summary, string description, DateTime startDate, DateTime endDate, MailAddress organizer, MailAddressCollection attendees)
        {
            Location = location;
            Summary = summary;
            Description = description;
            StartDate = startDate;
            EndDate = endDate;
            Organizer = organizer;
            Attendees = attendees ?? new MailAddressCollection();
        }

        public string Location { get; set; }

        public string Summary { get; set; }

        public string Description { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public MailAddress Organizer { get; set; }

        public MailAddressCollection Attendees { get; }

        public MailAddressCollection OptionalAttendees { get; } = new MailAddressCollection();

        public List<AppointmentReminder> Reminders { get; } = new List<AppointmentReminder>();

        public AppointmentFlags Flags { get; set; }

        public RecurrencePattern Recurrence { get; set; }

        internal bool IsAllDay { get; set; }

        internal string Method { get; set; }

        /// <summary>The RRULE value as the file gives it, e.g. "FREQ=WEEKLY;BYDAY=MO,WE;COUNT=6".</summary>
        internal string RecurrenceRule { get; set; }

        /// <summary>Reads the first VEVENT of the file.</summary>
        public static Appointment Load(string path)
        {
            return Ics.Read(File.ReadAllText(path));
        }

        public void Save(string path, AppointmentSaveFormat format)
        {
            // The format argument is ignored and iCalendar text is always written, unlike
            // Aspose.Email, which saves in the format asked for.
            File.WriteAllText(path, Ics.Write(this, null));
        }

        /// <summary>The appointment as a meeting request: a text/calendar view with METHOD:REQUEST.</summary>
        public AlternateView RequestApointment()
        {
            return AlternateView.CreateAlternateViewFromString(Ics.Write(this, "REQUEST"), Encoding.UTF8, "text/calendar");
        }
    }

    /// <summary>A minimal RFC 5545 reader and writer for one VEVENT.</summary>
    internal static class Ics
    {
        internal static string Write(Appointment a, string method)
        {
            var ics = new StringBuilder();
            ics.Append("BEGIN:VCALENDAR\r\nVERSION:2.0\r\nPRODID:-//Aspose.Email stand-in//EN\r\n");
            if (method != null)
                ics.Append("METHOD:").Append(method).Append("\r\n");
            // A new UID is made on every write, so two saves of one appointment carry different
            // UIDs, whereas Aspose.Email keeps one unique id per appointment.
            ics.Append("BEGIN:VEVENT\r\nUID:").Append(Guid.NewGuid()).Append("\r\n");
            Text(ics, "SUMMARY", a.Summary);
            Text(ics, "LOCATION", a.Location);
            Text(ics, "DESCRIPTION", a.Description);
            Date(ics, "DTSTART", a.StartDate, a.IsAllDay);
            Date(ics, "DTEND", a.EndDate, a.IsAllDay);
            if (a.RecurrenceRule != null)
                ics.Append("RRULE:").Append(a.RecurrenceRule).Append("\r\n");
            if (a.Organizer != null && !string.IsNullOrWhiteSpace(a.Organizer.Address))
                Person(ics, "ORGANIZER", a.Organizer, null);
            foreach (MailAddress attendee in a.Attendees)
                Person(ics, "ATTENDEE", attendee, "REQ-PARTICIPANT");
            foreach (MailAddress attendee in a.OptionalAttendees)
                Person(ics, "ATTENDEE", attendee, "OPT-PARTICIPANT");
            ics.Append("END:VEVENT\r\nEND:VCALENDAR\r\n");
            return ics.ToString();
        }

        private static void Text(StringBuilder ics, string name, string value)
        {
            if (!string.IsNullOrEmpty(value))
                ics.Append(name).Append(':').Append(value.Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,")
                    .Replace("\r\n", "\\n").Replace("\n", "\\n")).Append("\r\n");
        }

        private static void Date(StringBuilder ics, string name, DateTime value, bool allDay)
        {
            // MinValue and MaxValue stand for "not set".
            if (value == DateTime.MinValue || value == DateTime.MaxValue)
                return;
            if (allDay)
                ics.Append(name).Append(";VALUE=DATE:").Append(value.ToString("yyyyMMdd", CultureInfo.InvariantCulture)).Append("\r\n");
            else
                ics.Append(name).Append(':').Append(value.ToUniversalTime().ToString("yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture)).Append("\r\n");
        }

        private static void Person(StringBuilder ics, string name, MailAddress address, string role)
        {
            if (string.IsNullOrWhiteSpace(address.Address))
                return;
            ics.Append(name);
            if (!string.IsNullOrWhiteSpace(address.DisplayName))
                ics.Append(";CN=\"").Append(address.DisplayName.Replace("\"", "'")).Append('"');
            if (role != null)
                ics.Append(";ROLE=").Append(role);
            ics.Append(":mailto:").Append(address.Address).Append("\r\n");
        }

        internal static Appointment Read(string text)
        {
            var a = new Appointment(null, null, null, DateTime.MinValue, DateTime.MaxValue, null, null);
            bool inEvent = false, seenEvent = false;
            // Lines that start with a space or tab continue the line before them.
            foreach (string line in text.Replace("\r\n", "\n").Replace("\n ", "").Replace("\n\t", "").Split('\n'))
            {
                int colon = Split(line, out string name, out Dictionary<string, string> parameters);
                if (colon < 0)
                    continue;
                string value = line.Substring(colon + 1);
                if (name == "BEGIN" && value.Trim() == "VEVENT")
                    inEvent = !seenEvent;
                else if (name == "END" && value.Trim() == "VEVENT")
                {
                    inEvent = false;
                    seenEvent = true;
                }
                else if (name == "METHOD")
                    a.Method = value.Trim();
                else if (inEvent)
                {
                    switch (name)
                    {
                        case "SUMMARY": a.Summary = Unescape(value); break;
                        case "LOCATION": a.Location = Unescape(value); break;
                        case "DESCRIPTION": a.Description = Unescape(value); break;
                        case "DTSTART":
                            a.StartDate = ParseDate(value, parameters, out bool allDay);
                            a.IsAllDay = allDay;
                            break;
                        case "DTEND": a.EndDate = ParseDate(value, parameters, out _); break;
                        case "RRULE": a.RecurrenceRule = value.Trim(); break;
                        case "ORGANIZER": a.Organizer = Address(value, parameters); break;
                        case "ATTENDEE":
                            parameters.TryGetValue("ROLE", out string role);
                            (role == "OPT-PARTICIPANT" ? a.OptionalAttendees : a.Attendees).Add(Address(value, parameters));
                            break;
                    }
                }
            }
            if (!seenEvent)
                throw new FormatException("The calendar holds no VEVENT.");
            return a;
        }

        /// <summary>Splits "NAME;P=V;Q=\"x:y\":value"; returns the index of the value's colon.</summary>
        private static int Split(string line, out string name, out Dictionary<string, string> parameters)
        {
            parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            name = null;
            var parts = new List<string>();
            int start = 0;
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                if (line[i] == '"')
                    quoted = !quoted;
                else if (!quoted && (line[i] == ';' || line[i] == ':'))
                {
                    parts.Add(line.Substring(start, i - start));
                    start = i + 1;
                    if (line[i] == ':')
                    {
                        name = parts[0].Trim().ToUpperInvariant();
                        foreach (string p in parts.Skip(1))
                        {
                            int eq = p.IndexOf('=');
                            if (eq > 0)
                                parameters[p.Substring(0, eq)] = p.Substring(eq + 1).Trim('"');
                        }
                        return i;
                    }
                }
            }
            return -1;
        }

        private static string Unescape(string value)
        {
            var s = new StringBuilder();
            for (int i = 0; i < value.Length; i++)
            {
                if (value[i] == '\\' && i + 1 < value.Length)
                {
                    char c = value[++i];
                    s.Append(c == 'n' || c == 'N' ? '\n' : c);
                }
                else
                    s.Append(value[i]);
            }
            return s.ToString();
        }

        private static MailAddress Address(string value, Dictionary<string, string> parameters)
        {
            parameters.TryGetValue("CN", out string cn);
            string address = value.Trim();
            if (address.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase))
                address = address.Substring(7);
            return new MailAddress(address, cn, true);
        }

        /// <summary>UTC ("...Z"), a TZID zone (local time when the zone is unknown here), or a date.</summary>
        internal static DateTime ParseDate(string value, Dictionary<string, string> parameters, out bool allDay)
        {
            value = value.Trim();
            allDay = value.Length == 8;
            if (allDay)
                return DateTime.ParseExact(value, "yyyyMMdd", CultureInfo.InvariantCulture);
            if (value.EndsWith("Z"))
                return DateTime.ParseExact(value, "yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
            DateTime time = DateTime.ParseExact(value, "yyyyMMdd'T'HHmmss", CultureInfo.InvariantCulture);
            if (parameters.TryGetValue("TZID", out string zone))
            {
                try
                {
                    return TimeZoneInfo.ConvertTimeToUtc(time, TimeZoneInfo.FindSystemTimeZoneById(zone));
                }
                catch (Exception) { }
            }
            return DateTime.SpecifyKind(time, DateTimeKind.Local);
        }
    }
}

namespace Aspose.Email.Calendar.Recurrences
{
    public enum DayPosition { First = 1, Second = 2, Third = 3, Fourth = 4, Fifth = 5, Last = -1 }

    public enum CalendarDay { Sunday, Monday, Tuesday, Wednesday, Thursday, Friday, Saturday, FirstDay }

    public enum CalendarMonth { }

    public abstract class RecurrencePattern
    {
        public DateTime EndDate { get; set; }

        public int Interval { get; set; }

        public int Occurs { get; set; }
    }

    public class YearlyRecurrencePattern : RecurrencePattern
    {
        public CalendarDay StartDay { get; set; }

        public CalendarMonth StartMonth { get; set; }

        public int StartOffset { get; set; }

        public DayPosition StartPosition { get; set; }

        public DayOfWeek WeekStart { get; set; }
    }

    public class MonthlyRecurrencePattern : RecurrencePattern
    {
        public CalendarDay StartDay { get; set; }

        public int StartOffset { get; set; }

        public DayPosition StartPosition { get; set; }

        public CalendarDay WeekStart { get; set; }
    }

    public class WeeklyRecurrencePattern : RecurrencePattern
    {
        public WeeklyRecurrencePattern(DateTime endDate, int interval)
        {
            EndDate = endDate;
            Interval = interval;
        }

        public CalendarDay[] StartDays { get; set; }

        public CalendarDay WeekStart { get; set; }
    }

    public class DailyRecurrencePattern : RecurrencePattern
    {
        public DailyRecurrencePattern(DateTime endDate, int interval)
        {
            EndDate = endDate;
            Interval = interval;
        }

        public CalendarDay WeekStart { get; set; }
    }
}
