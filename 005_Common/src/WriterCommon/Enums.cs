/*
 * Three enums whose members carry fixed integer values from 0 upward, so casting a member to int
 * gives the numeric code for a body format, a busy status or a sensitivity level.
 */
namespace TORTEZA.WriterCommon
{
    /// <summary>AppointmentItem.BodyFormat values.</summary>
    public enum enmBodyFormat
    {
        PlainText = 0,
        Html = 1,
        Rtf = 2
    }

    /// <summary>AppointmentItem.BusyStatus values.</summary>
    public enum enmBusyStatus
    {
        BusyStatus_Free = 0,
        BusyStatus_Tentative = 1,
        BusyStatus_Busy = 2,
        BusyStatus_OutOfOffice = 3
    }

    /// <summary>Sensitivity values of the items.</summary>
    public enum MailSensitivity
    {
        Normal = 0,
        Personal = 1,
        Private = 2,
        Company_Confidential = 3
    }
}
