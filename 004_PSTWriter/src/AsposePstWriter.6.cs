/*
 * Writes appointment items into a PST folder through Aspose.Email, with helpers for recurrence,
 * recipients and attendees. saveAppoinmentToPST reads dates, body, recipients, location and
 * organizer from an AppointmentItem and builds an Aspose Appointment. AssignRecurrence hands the
 * item to one pattern helper, which sets the appointment's Recurrence. The appointment is then
 * written to a temporary .ics file, read back, wrapped in a MailMessage and turned into a
 * MapiMessage that gets the attachments and goes into the folder. The recipient helpers split
 * semicolon-separated strings and catch their own exceptions, so one bad entry or section does not
 * stop the item.
 */
using Aspose.Email.Mapi;
using TORTEZA.MessagingHelper;
using TORTEZA.SysMessagingItems;
using TORTEZA.SysWriterCommon;
using TORTEZA.TimeZoneConverter;
using Logger;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using Aspose.Email.Exchange;
using IWriter;
using System.IO;
using Aspose.Email;
using Aspose.Email.Calendar;
using Aspose.Email.Calendar.Recurrences;
using Aspose.Email.Mime;
using Aspose.Email.Storage.Pst;
using Attachment = TORTEZA.SysMessagingItems.Attachment;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using MailMessage = Aspose.Email.MailMessage;

internal partial class AsposePstWriter : PSTWriter.PSTWriter
{
    #region "Appointment Items"

    /// <summary>
    /// isSaved starts true and is cleared only by the inner catch, so the method also returns true
    /// when the item, the folder or the subject is null and nothing is written. It returns false
    /// only when an exception is caught.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool saveAppoinmentToPST(AppointmentItem p_AppointmentObj, string p_FolderPath, FolderType p_FolderType, bool p_blNew)
    {
        string strLocation = "";
        string strSummary = "";
        string strBody = "";
        string strOrganizer = "";

        // These defaults stay unless the item's own Start or End is something other than
        // DateTime.MinValue or DateTime.MaxValue.
        DateTime dtStart = DateTime.MinValue, dtEnd = DateTime.MaxValue;

        string strPath = null;

        MapiCalendar objAppointment = null;
        Appointment objAppointmentAspose = null;
        FolderInfo objFolder = null;

        // Two parallel recipient lists are kept: MAPI recipients for the MapiCalendar and mail
        // addresses for the Aspose Appointment that is actually saved.
        MapiRecipientCollection objRecipientCollection = new MapiRecipientCollection();
        MailAddressCollection objRecipientCollectionAspose = new MailAddressCollection();

        PersonalStorage objPStore = null;
        bool isSaved = true;

        try
        {
            // The folder is resolved before the item is checked. A null folder skips all the work
            // below.
            objFolder = createAsposeFolder(p_FolderPath, p_FolderType, SinglePartStore.Storage);
            if (p_AppointmentObj != null && objFolder != null)
            {
                if (p_AppointmentObj.Start != DateTime.MaxValue && p_AppointmentObj.Start != DateTime.MinValue)
                {
                    dtStart = p_AppointmentObj.Start;
                }
                if (p_AppointmentObj.End != DateTime.MaxValue && p_AppointmentObj.End != DateTime.MinValue)
                {
                    dtEnd = p_AppointmentObj.End;
                }

                // BodyFormat 0 takes Body, 1 takes HTMLBody and 2 takes RTFBody. Any other value
                // leaves the body empty.
                if (p_AppointmentObj.BodyFormat == 0)
                {
                    strBody = p_AppointmentObj.Body;
                }
                if (p_AppointmentObj.BodyFormat == 1)
                {
                    strBody = p_AppointmentObj.HTMLBody;
                }
                if (p_AppointmentObj.BodyFormat == 2)
                {
                    strBody = p_AppointmentObj.RTFBody;
                }

                // Each non-empty To, CC and BCC string goes into both lists with the same
                // recipient type.
                if (!string.IsNullOrEmpty(p_AppointmentObj.To))
                {
                    AddMailAddresses(p_AppointmentObj.To, string.Empty, MapiRecipientType.MAPI_TO, ref objRecipientCollectionAspose);
                    getRecipeintCollection(p_AppointmentObj.To, string.Empty, MapiRecipientType.MAPI_TO, ref objRecipientCollection);
                }
                if (!string.IsNullOrEmpty(p_AppointmentObj.CC))
                {
                    AddMailAddresses(p_AppointmentObj.CC, string.Empty, MapiRecipientType.MAPI_CC, ref objRecipientCollectionAspose);
                    getRecipeintCollection(p_AppointmentObj.CC, string.Empty, MapiRecipientType.MAPI_CC, ref objRecipientCollection);
                }
                if (!string.IsNullOrEmpty(p_AppointmentObj.BCC))
                {
                    AddMailAddresses(p_AppointmentObj.BCC, string.Empty, MapiRecipientType.MAPI_BCC, ref objRecipientCollectionAspose);
                    getRecipeintCollection(p_AppointmentObj.BCC, string.Empty, MapiRecipientType.MAPI_BCC, ref objRecipientCollection);
                }
                if (!string.IsNullOrEmpty(p_AppointmentObj.Location))
                {
                    strLocation = p_AppointmentObj.Location;
                }

                if (!string.IsNullOrEmpty(p_AppointmentObj.Organizer))
                {
                    // An organizer without '@' is dropped and stays an empty string, which selects
                    // the constructor call with a null MailAddress below.
                    if (p_AppointmentObj.Organizer.Contains("@"))
                        strOrganizer = p_AppointmentObj.Organizer;
                }

                // strLocation and strOrganizer start as empty strings and are only replaced by
                // non-empty values, so in practice only a null Subject skips this block.
                if (strLocation != null && p_AppointmentObj.Subject != null && strOrganizer != null)
                {
                    objAppointment = new MapiCalendar(strLocation, p_AppointmentObj.Subject, strBody, dtStart, dtEnd, strOrganizer, objRecipientCollection);
                    if (!string.IsNullOrEmpty(strOrganizer))
                        objAppointmentAspose = new Appointment(strLocation, p_AppointmentObj.Subject, strBody, dtStart, dtEnd, new MailAddress(strOrganizer), objRecipientCollectionAspose);
                    else
                        objAppointmentAspose = new Appointment(strLocation, p_AppointmentObj.Subject, strBody, dtStart, dtEnd, (MailAddress)null, objRecipientCollectionAspose);

                    // The appointment is marked unsent before it is serialized.
                    objAppointmentAspose.Flags = AppointmentFlags.Unsent;

                    // Setting the variable to null makes AddMailAddresses build a fresh
                    // collection, so the list already given to the Appointment constructor is not
                    // changed. A null OptionalAttendees string makes the helper's Split throw,
                    // which the helper catches and logs.
                    objRecipientCollectionAspose = null;
                    AddMailAddresses(p_AppointmentObj.OptionalAttendees, string.Empty, MapiRecipientType.Unknown, ref objRecipientCollectionAspose);
                    if (p_AppointmentObj.OptionalAttendees != null)
                    {
                        string[] strSplit = p_AppointmentObj.OptionalAttendees.Split(';');
                        foreach (string strSplitRecip in strSplit)
                            objAppointmentAspose.OptionalAttendees.Add(strSplitRecip);
                    }

                    if (p_AppointmentObj.RecurrenceObject != null)
                    {
                        AssignRecurrence(p_AppointmentObj, ref objAppointmentAspose);
                    }

                    // Only the reminder's action is set here: Sound when ReminderPlaySound is
                    // true, otherwise Display.
                    if (p_AppointmentObj.ReminderSet == true)
                    {
                        AppointmentReminder objReminder = new AppointmentReminder();
                        if (p_AppointmentObj.ReminderPlaySound == true)
                            objReminder.Action = ReminderAction.Sound;
                        else
                            objReminder.Action = ReminderAction.Display;

                        objAppointmentAspose.Reminders.Add(objReminder);
                    }
                    objAppointmentAspose.Summary = p_AppointmentObj.Subject;
                    try
                    {
                        // The temporary file is named after the subject, with characters that
                        // are invalid in a file name replaced by '_' and ".ics" added, and is
                        // kept in the temp folder. An empty or null subject gets "No Subject.ics".
                        if (string.IsNullOrEmpty(p_AppointmentObj.Subject))
                            strPath = "No Subject.ics";
                        else
                            strPath = string.Join("_", p_AppointmentObj.Subject.Split(Path.GetInvalidFileNameChars())) + ".ics";
                        // Two items with the same subject map to the same temporary path. The file
                        // is deleted after each item, so it does not build up.
                        strPath = Path.Combine(TempFolderPath, strPath);

                        // The appointment is saved as iCalendar and loaded back. The alternate
                        // view comes from the loaded copy, not from the object built above.
                        objAppointmentAspose.Save(strPath, AppointmentSaveFormat.Ics);

                        Appointment objAppointmentLoad = Appointment.Load(strPath);

                        MailMessage objMail = new MailMessage();
                        // A request view of the loaded appointment becomes the only alternate view
                        // of an otherwise empty MailMessage. That message is what is converted to
                        // MAPI form below.
                        objMail.AddAlternateView(objAppointmentLoad.RequestApointment());

                        MapiMessage objMapiMsg = MapiMessage.FromMailMessage(objMail);

                        if (p_AppointmentObj.Attachments != null)
                        {
                            foreach (Attachment objAttachment in p_AppointmentObj.Attachments)
                            {
                                try
                                {
                                    // Attachments with no byte content are skipped. An exception
                                    // while adding one attachment is swallowed, so the rest are
                                    // still added.
                                    if (objAttachment.AsArray == null)
                                    {
                                        continue;
                                    }
                                    objMapiMsg.Attachments.Add(objAttachment.FileName, objAttachment.AsArray);
                                }
                                catch (Exception exc)
                                {

                                }
                            }
                        }

                        // Any exception from the save, reload, convert or add steps is logged
                        // here. The temporary file is still deleted below, and the method
                        // returns false.
                        objFolder.AddMessage(objMapiMsg);
                    }
                    catch (Exception exc)
                    {
                        ErrorLogger.LogError("ASPOSEWriter", "saveAppoinmentToPST", exc);
                        isSaved = false;
                    }
                    try
                    {
                        // This cleanup runs whether the save succeeded or failed. If an exception
                        // came before strPath was set, File.Exists gets null and returns false.
                        // Failures to delete are ignored.
                        if (File.Exists(strPath))
                            File.Delete(strPath);
                    }
                    catch
                    {

                    }
                }
            }
        }
        catch (Exception exc)
        {
            // This catches failures outside the inner save block, such as folder creation, the
            // recipient steps, recurrence dispatch or reminders, and reports them as a failed
            // save.
            ErrorLogger.LogError("ASPOSEWriter", "saveAppoinmentToPST", exc);
            return false;
        }
        return isSaved;
    }

    /// <summary>
    /// Picks the pattern helper from RecurrencePattern. Any other pattern value leaves Recurrence
    /// unset. Each helper swallows its own exceptions, so this catch mostly sees failures in
    /// reading the pattern itself.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void AssignRecurrence(AppointmentItem p_AppointmentObj, ref Appointment p_objAppointment)
    {
        try
        {
            switch (p_AppointmentObj.RecurrenceObject.RecurrencePattern)
            {
                case RecType.Daily:
                    AssignDailyRecurrence(p_AppointmentObj, ref p_objAppointment);
                    break;
                case RecType.Weekly:
                    AssignWeeklyRecurrence(p_AppointmentObj, ref p_objAppointment);
                    break;
                case RecType.Monthly:
                    AssignMonthlyRecurrence(p_AppointmentObj, ref p_objAppointment);
                    break;
                case RecType.Yearly:
                    AssignYearlyRecurrence(p_AppointmentObj, ref p_objAppointment);
                    break;
            }
        }
        catch (Exception exc)
        {
            ErrorLogger.LogError("ASPOSEWriter", "AssignRecurrence", exc);
        }
    }

    /// <summary>
    /// Fills a YearlyRecurrencePattern from the item's yearly settings and recurrence start date.
    /// Recurrence is assigned only on the last step, so an exception on any earlier line leaves the
    /// appointment without a recurrence.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void AssignYearlyRecurrence(AppointmentItem p_AppointmentObj, ref Appointment p_objAppointment)
    {
        try
        {
            TORTEZA.SysMessagingItems.Yearly objYearly = p_AppointmentObj.RecurrenceObject.YearlyRecurrence;

            // The start day is the weekday of RecurrenceStartDate and the month its month. The
            // ordinal week comes from WeekEnum.
            YearlyRecurrencePattern objRecYear = new YearlyRecurrencePattern();
            objRecYear.EndDate = p_AppointmentObj.RecurrenceObject.RecurrenceEndDate;
            objRecYear.Interval = objYearly.Interval;
            objRecYear.Occurs = objYearly.Occurrence;
            // Enum.Parse matches by name, so a DayOfWeek of Tuesday becomes CalendarDay.Tuesday. A
            // name CalendarDay lacks would throw and end this helper with no recurrence.
            objRecYear.StartDay = (CalendarDay)Enum.Parse(typeof(CalendarDay), p_AppointmentObj.RecurrenceObject.RecurrenceStartDate.DayOfWeek.ToString());
            // The month number of the start date is cast directly to CalendarMonth.
            objRecYear.StartMonth = (CalendarMonth)p_AppointmentObj.RecurrenceObject.RecurrenceStartDate.Month;
            objRecYear.StartOffset = objYearly.WeekDaysInNumber;
            // A WeekEnum value outside First to Fifth falls back to DayPosition.First.
            switch (objYearly.WeekEnum)
            {
                case Weeks.First:
                    objRecYear.StartPosition = DayPosition.First;
                    break;
                case Weeks.Seond:
                    objRecYear.StartPosition = DayPosition.Second;
                    break;
                case Weeks.Third:
                    objRecYear.StartPosition = DayPosition.Third;
                    break;
                case Weeks.Fourth:
                    objRecYear.StartPosition = DayPosition.Fourth;
                    break;
                case Weeks.Fifth:
                    objRecYear.StartPosition = DayPosition.Fifth;
                    break;
                default:
                    objRecYear.StartPosition = DayPosition.First;
                    break;
            }
            // WeekStart takes the plain DayOfWeek of the recurrence start date.
            objRecYear.WeekStart = p_AppointmentObj.RecurrenceObject.RecurrenceStartDate.DayOfWeek;
            p_objAppointment.Recurrence = objRecYear;
        }
        catch (Exception exc)
        {
        }
    }

    /// <summary>
    /// Fills a MonthlyRecurrencePattern from the item's monthly settings. As in the yearly helper,
    /// an exception before the last line leaves no recurrence on the appointment.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void AssignMonthlyRecurrence(AppointmentItem p_AppointmentObj, ref Appointment p_objAppointment)
    {
        try
        {
            TORTEZA.SysMessagingItems.Monthly objMonthly = p_AppointmentObj.RecurrenceObject.MonthlyRecurrence;

            MonthlyRecurrencePattern objRecMonth = new MonthlyRecurrencePattern();
            objRecMonth.EndDate = p_AppointmentObj.RecurrenceObject.RecurrenceEndDate;
            objRecMonth.Interval = objMonthly.Interval;
            objRecMonth.Occurs = objMonthly.Occurrence;
            // This start-date weekday is only a default; the Week_Day switch below overrides it
            // for weekday names.
            objRecMonth.StartDay = (CalendarDay)Enum.Parse(typeof(CalendarDay), p_AppointmentObj.RecurrenceObject.RecurrenceStartDate.DayOfWeek.ToString());
            objRecMonth.StartOffset = objMonthly.Week;
            // The named weekday is the start day and Week its position in the month, so Week 2
            // with "Tuesday" gives the second Tuesday.
            objRecMonth.StartPosition = (DayPosition)objMonthly.Week;
            // Only the names Monday to Friday replace StartDay. Any other Week_Day, such as
            // "Saturday" or null, keeps the start-date weekday and sets StartPosition to None
            // instead.
            switch (objMonthly.Week_Day)
            {
                case "Monday":
                    objRecMonth.StartDay = CalendarDay.Monday;
                    break;
                case "Tuesday":
                    objRecMonth.StartDay = CalendarDay.Tuesday;
                    break;
                case "Wednesday":
                    objRecMonth.StartDay = CalendarDay.Wednesday;
                    break;
                case "Thursday":
                    objRecMonth.StartDay = CalendarDay.Thursday;
                    break;
                case "Friday":
                    objRecMonth.StartDay = CalendarDay.Friday;
                    break;
                default:
                    objRecMonth.StartPosition = DayPosition.None;
                    break;
            }
            // WeekStart is the integer WeekDaysInNumber cast directly to CalendarDay.
            objRecMonth.WeekStart = (CalendarDay)objMonthly.WeekDaysInNumber;
            p_objAppointment.Recurrence = objRecMonth;
        }
        catch (Exception exc)
        {
        }
    }

    /// <summary>
    /// Builds a WeeklyRecurrencePattern from the end date and interval, then lists the days it
    /// repeats on.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void AssignWeeklyRecurrence(AppointmentItem p_AppointmentObj, ref Appointment p_objAppointment)
    {
        try
        {
            TORTEZA.SysMessagingItems.Weekly objWeek = p_AppointmentObj.RecurrenceObject.WeeklyRecurrence;

            WeeklyRecurrencePattern objRecWeek = new WeeklyRecurrencePattern(p_AppointmentObj.RecurrenceObject.RecurrenceEndDate, objWeek.Interval);
            objRecWeek.Occurs = objWeek.Occurrence;

            // WeekDays is split on commas, with no trimming. For example, "Monday,Wednesday" gives
            // [Monday, Wednesday], but "Monday, Wednesday" leaves the second slot at the enum's
            // default value, because " Wednesday" matches no case.
            string[] strWeekDays = objWeek.WeekDays.Split(',');
            CalendarDay[] objDays = new CalendarDay[strWeekDays.Length];
            for (int iCntr = 0; iCntr < strWeekDays.Length; iCntr++)
            {
                switch (strWeekDays[iCntr])
                {
                    case "Monday":
                        objDays[iCntr] = CalendarDay.Monday;
                        break;
                    case "Tuesday":
                        objDays[iCntr] = CalendarDay.Tuesday;
                        break;
                    case "Wednesday":
                        objDays[iCntr] = CalendarDay.Wednesday;
                        break;
                    case "Thursday":
                        objDays[iCntr] = CalendarDay.Thursday;
                        break;
                    case "Friday":
                        objDays[iCntr] = CalendarDay.Friday;
                        break;
                    case "Saturday":
                        objDays[iCntr] = CalendarDay.Saturday;
                        break;
                    case "Sunday":
                        objDays[iCntr] = CalendarDay.Sunday;
                        break;
                }
            }
            objRecWeek.StartDays = objDays;
            // WeekStart comes from the start date's weekday name, parsed the same way as in the
            // yearly helper.
            objRecWeek.WeekStart =(CalendarDay)Enum.Parse(typeof(CalendarDay), p_AppointmentObj.RecurrenceObject.RecurrenceStartDate.DayOfWeek.ToString());
            p_objAppointment.Recurrence = objRecWeek;
        }
        catch (Exception exc)
        {
        }
    }

    /// <summary>
    /// Copies end date, interval, occurrence count and week start from a task's weekly recurrence
    /// into a pattern the caller already owns. The interval and count are cast to uint. The days of
    /// the week are not set here.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void AssignTaskWeeklyRecurrence(TaskItem p_AppointmentObj, ref MapiCalendarWeeklyRecurrencePattern p_objAppointment)
    {
        try
        {
            TORTEZA.SysMessagingItems.Weekly objWeek = p_AppointmentObj.ObjectRecurrence.WeeklyRecurrence;

            p_objAppointment.EndDate = p_AppointmentObj.ObjectRecurrence.RecurrenceEndDate;
            p_objAppointment.Period = (uint) objWeek.Interval;
            p_objAppointment.OccurrenceCount = (uint) objWeek.Occurrence;
            p_objAppointment.WeekStartDay = p_AppointmentObj.ObjectRecurrence.RecurrenceStartDate.DayOfWeek;
        }
        catch (Exception exc)
        {
        }
    }

    /// <summary>
    /// Builds a daily pattern from end date and interval. WeekStart is mapped case by case from the
    /// start date's weekday. The default branch is reached only for a DayOfWeek value outside the
    /// seven named days.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void AssignDailyRecurrence(AppointmentItem p_AppointmentObj, ref Appointment p_objAppointment)
    {
        try
        {
            TORTEZA.SysMessagingItems.Daily objDaily = p_AppointmentObj.RecurrenceObject.DailyRecurrence;

            // The end date and interval are passed to the constructor, and the occurrence count is
            // set after it.
            DailyRecurrencePattern objDailyInstance = new DailyRecurrencePattern(p_AppointmentObj.RecurrenceObject.RecurrenceEndDate, objDaily.Interval);
            objDailyInstance.Occurs = objDaily.Occurrence;
            switch (p_AppointmentObj.RecurrenceObject.RecurrenceStartDate.DayOfWeek)
            {
                case DayOfWeek.Friday:
                    objDailyInstance.WeekStart = CalendarDay.Friday;
                    break;
                case DayOfWeek.Monday:
                    objDailyInstance.WeekStart = CalendarDay.Monday;
                    break;
                case DayOfWeek.Saturday:
                    objDailyInstance.WeekStart = CalendarDay.Saturday;
                    break;
                case DayOfWeek.Sunday:
                    objDailyInstance.WeekStart = CalendarDay.Sunday;
                    break;
                case DayOfWeek.Thursday:
                    objDailyInstance.WeekStart = CalendarDay.Thursday;
                    break;
                case DayOfWeek.Tuesday:
                    objDailyInstance.WeekStart = CalendarDay.Tuesday;
                    break;
                case DayOfWeek.Wednesday:
                    objDailyInstance.WeekStart = CalendarDay.Wednesday;
                    break;
                default:
                    objDailyInstance.WeekStart = CalendarDay.WeekDays;
                    break;
            }
            p_objAppointment.Recurrence = objDailyInstance;
        }
        catch (Exception exc)
        {
        }
    }

    /// <summary>
    /// Splits a semicolon-separated string and adds each piece as a MAPI recipient with an empty
    /// display name. Pieces containing "Required", "required", "optional" or "resource" are
    /// skipped. The match is case-sensitive, so "Optional" is still added, and so is an empty piece
    /// left by a trailing ';'. A null list is created first, and a null input string is caught and
    /// logged.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void getRecipeintCollection(string p_Recipent, string p_RecName, MapiRecipientType p_RecipentType,
        ref MapiRecipientCollection p_RecList)
    {
        string[] strDelimiters = null;
        string[] strRecSplit = null;
        int iCntr = 0;
        try
        {
            if (p_RecList == null)
                p_RecList = new MapiRecipientCollection();
            strDelimiters = new string[] { ";" };
            strRecSplit = p_Recipent.Split(strDelimiters, System.StringSplitOptions.None);
            iCntr = strRecSplit.Length;
            for (int iIndx = 0; iIndx < iCntr; iIndx++)
            {
                if (strRecSplit[iIndx].Contains("Required") || strRecSplit[iIndx].Contains("optional") ||
                    strRecSplit[iIndx].Contains("resource") || strRecSplit[iIndx].Contains("required"))
                {
                    continue;
                }
                p_RecList.Add(strRecSplit[iIndx], "", p_RecipentType);
            }
        }
        catch (Exception exc)
        {
            ErrorLogger.LogError("ASPOSEWriter", "getRecipeintCollection", exc);
        }
    }

    /// <summary>
    /// Fills a MailAddressCollection from a semicolon-separated string, creating the collection
    /// when it is null. Only pieces containing "optional" are skipped. A piece that MailAddress
    /// rejects is dropped on its own without stopping the others. A null input string is caught and
    /// logged.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void AddMailAddresses(string p_Recipent, string p_RecName, MapiRecipientType p_RecipentType, ref MailAddressCollection p_RecList)
    {
        string[] strDelimiters = null;
        string[] strRecSplit = null;
        int iCntr = 0;
        try
        {
            if (p_RecList == null)
                p_RecList = new MailAddressCollection();
            strDelimiters = new string[] { ";" };
            strRecSplit = p_Recipent.Split(strDelimiters, System.StringSplitOptions.None);
            iCntr = strRecSplit.Length;
            for (int iIndx = 0; iIndx < iCntr; iIndx++)
            {
                try
                {
                    if (strRecSplit[iIndx].Contains("optional"))
                        continue;
                    p_RecList.Add(new MailAddress(strRecSplit[iIndx]));
                }
                catch
                { }
            }
        }
        catch (Exception exc)
        {
            ErrorLogger.LogError("ASPOSEWriter", "getRecipeintCollection", exc);
        }
    }

    #endregion

    #region "Common Methods"
    /// <summary>
    /// Returns false when any entry matches p_Email after both have "CN=" removed and "/O="
    /// replaced by "/". For example, "/O=Org/CN=Bob" becomes "/Org/Bob". The comparison is exact
    /// and case-sensitive. An empty list, or any exception such as a null entry, gives true.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool IsNewAttendee(List<string> p_Recipents, string p_Email)
    {
        try
        {
            for (int Cntr = 0; Cntr < p_Recipents.Count; Cntr++)
            {
                if (p_Recipents[Cntr].Replace("CN=", "").Replace("/O=", "/").Equals(p_Email.Replace("CN=", "").Replace("/O=", "/")))
                    return false;
            }
        }
        catch
        { }
        return true;
    }

    /// <summary>
    /// Adds each semicolon-separated attendee to AppointmentRecipients and to p_objInviteeRecieved,
    /// which acts as the running set of names already added. Duplicates are therefore skipped
    /// within one call and across calls that share the list. When p_objInviteeRecieved is null,
    /// only the attendee list is created and nothing is added.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void AddCalendarAttendees(string p_Recipent, MapiRecipientType p_RecipentType, ref MapiCalendarAttendees p_RecList, List<string> p_objInviteeRecieved = null)
    {
        string[] strDelimiters = null;
        string[] strRecSplit = null;
        int iCntr = 0;
        try
        {
            if (p_RecList == null)
                p_RecList = new MapiCalendarAttendees();
            strDelimiters = new string[] { ";" };
            strRecSplit = p_Recipent.Split(strDelimiters, System.StringSplitOptions.None);
            iCntr = strRecSplit.Length;
            for (int iIndx = 0; iIndx < iCntr; iIndx++)
            {
                try
                {
                    if (strRecSplit[iIndx].Contains("optional"))
                        continue;
                    if (strRecSplit[iIndx].Contains(" "))
                        strRecSplit[iIndx] = strRecSplit[iIndx].TrimStart(' ');
                    if (p_objInviteeRecieved != null)
                    {
                        // The exact Contains check runs first. IsNewAttendee then catches the same
                        // address written with or without the "CN=" and "/O=" prefixes. Empty
                        // pieces are skipped.
                        if (!p_objInviteeRecieved.Contains(strRecSplit[iIndx]))
                        {
                            if (IsNewAttendee(p_objInviteeRecieved, strRecSplit[iIndx]))
                                if (!string.IsNullOrEmpty(strRecSplit[iIndx]))
                                {
                                    p_RecList.AppointmentRecipients.Add(strRecSplit[iIndx], "", p_RecipentType);
                                    if (p_objInviteeRecieved != null)
                                        p_objInviteeRecieved.Add(strRecSplit[iIndx]);
                                }
                        }
                    }
                }
                catch
                { }
            }
        }
        catch (Exception exc)
        {
            ErrorLogger.LogError("ASPOSEWriter", "getRecipeintCollection", exc);
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void AddTaskRecipeints(string p_Recipent, MapiRecipientType p_RecipentType, ref MapiTask p_objTask)
    {
        string[] strDelimiters = null;
        string[] strRecSplit = null;
        int iCntr = 0;
        try
        {
            strDelimiters = new string[] { ";" };
            strRecSplit = p_Recipent.Split(strDelimiters, System.StringSplitOptions.None);
            iCntr = strRecSplit.Length;
            for (int iIndx = 0; iIndx < iCntr; iIndx++)
            {
                try
                {
                    if (strRecSplit[iIndx].Contains("@"))
                        p_objTask.Users.Attendees.Add(strRecSplit[iIndx], strRecSplit[iIndx].Substring(0, strRecSplit[iIndx].IndexOf('@')), p_RecipentType);
                }
                catch
                { }
            }
        }
        catch (Exception exc)
        {
            ErrorLogger.LogError("ASPOSEWriter", "AddTaskRecipeints", exc);
        }
    }
    #endregion
}
