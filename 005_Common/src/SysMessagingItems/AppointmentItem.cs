using System;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// A calendar entry: either an ICS file (ICSPath) or the fields below.
    /// </summary>
    public class AppointmentItem : GenericMessageItem
    {
        public ItemID Appointment_ID = new ItemID();
        public string ICSPath;

        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public DateTime SentOn;
        public DateTime ReceivedTime;
        public DateTime CreationTime;
        public DateTime LastModificationTime;
        public DateTime ReplyTime;
        public DateTime ReminderTime;

        public string Location;
        public string Organizer;
        public string SenderName;
        public string SenderEmailAddress { get; set; }
        public string To;
        public string CC;
        public string BCC;
        public string RequiredAttendees;
        public string OptionalAttendees;
        public string Resources;

        /// <summary>0 plain text, 1 HTML, 2 RTF.</summary>
        public int BodyFormat;
        /// <summary>0 free, 1 tentative, 2 busy, 3 out of office.</summary>
        public int BusyStatus;
        /// <summary>0 normal, 1 personal, 2 private, 3 confidential.</summary>
        public int Sensitivity;
        public int Importance;
        public int InternetCodepage;
        public int MeetingStatus;
        public int ResponseStatus;
        public int ReminderMinutesBeforeStart;

        public bool AllDayEvent;
        public bool IsRecurring;
        public bool IsPrivate;
        public bool ReminderSet;
        public bool ReminderPlaySound;

        /// <summary>Null for a single appointment: the writer writes a recurrence whenever it is set.</summary>
        public RecurrenceInfo RecurrenceObject;

        public AppointmentItem()
        {
            m_objIPMClassType = IPMClassType.IPM_APPOINTMENT;
        }
    }
}
