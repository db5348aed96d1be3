/*
 * Collects the field-name strings for calendar entries: chair and owner, copy lists, attendee
 * lists in several forms, location, alarm and repeat settings. Each is an internal static string,
 * shared across the assembly and read without an instance. Deriving from CommonPropertyNames2
 * makes the shared names, such as Subject, StartTime and Attachment, reachable through this class
 * name too.
 */
namespace AppointmentPropertyNames
{
    class AppointmentPropertyNames2 : CommonPropertyNames.CommonPropertyNames2
    {
        internal static string AltChairName = "AltChair"; //In NAB
        internal static string ChairName = "Chair"; //In NAB
        internal static string OwnerName = "Owner";
        internal static string CopyToName = "CopyTo";
        internal static string BlindCopyToName = "BlindCopyTo";
        internal static string OrgConfidentialName = "OrgConfidential";
        /// <summary>
        /// The leading dollar sign is part of the stored string, so any lookup must keep it; the
        /// same holds for the other dollar-prefixed names below.
        /// </summary>
        internal static string PublicAccessName = "$PublicAccess";
        internal static string BusyPriorityName = "$BusyPriority"; //PR_BUSY_PRIORITY
        internal static string AltFyiNamesName = "AltFYINames"; //In NAB
        internal static string FyiAttendeesName = "FYIAttendees";
        internal static string InetFyiNamesName = "INetFYINames"; //In NAB
        /// <summary>
        /// The FYI and required groups each have a plain, Alt, INet and tmp name, while the
        /// optional group below has only the Alt, INet and tmp forms.
        /// </summary>
        internal static string TempFyiAttendeesName = "tmpFYIAttendees";
        internal static string RequiredAttendeesName = "RequiredAttendees";
        internal static string AltRequiredNamesName = "AltRequiredNames"; //In NAB
        internal static string InetRequiredNamesName = "INetRequiredNames"; //Obsol
        internal static string TempRequiredAttendeesName = "tmpRequiredAttendees";
        internal static string AltOptionalNamesName = "AltOptionalNames"; //In NAB
        internal static string InetOptionalNamesName = "INetOptionalNames"; //Obsol
        internal static string TempOptionalAttendeesName = "tmpOptionalAttendees";
        internal static string LocationName = "Location";
        internal static string AlarmName = "$Alarm";
        internal static string AlarmOffsetName = "$AlarmOffset";
        internal static string AlarmUnitName = "$AlarmUnit";
        internal static string RepeatsName = "Repeats";
        internal static string OrgRepeatsName = "OrgRepeats";
        internal static string RepeatForUnitName = "RepeatForUnit";
        internal static string RepeatUnitName = "RepeatUnit";
        internal static string RepeatIntervalName = "RepeatInterval";
        internal static string RepeatHowName = "RepeatHow";
        /// <summary>
        /// Unlike the fields around them, these two hold single-letter strings and share the
        /// RepeatCode prefix.
        /// </summary>
        internal static string RepeatCodeU = "U";
        internal static string RepeatCodeW = "W";
        internal static string RepeatStartDateName = "RepeatStartDate";
        internal static string RepeatEndDatesName = "RepeatEndDates";
        internal static string RepeatUntilName = "RepeatUntil";
        internal static string RepeatForName = "RepeatFor";
        internal static string RepeatAdjustName = "RepeatAdjust";
    }
}
