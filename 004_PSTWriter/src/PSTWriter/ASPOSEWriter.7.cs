/*
 * Converts appointment and task data from the messaging item model into Aspose.Email objects and
 * writes appointments into a PST folder. For an appointment, saveAppoinmentToPST gathers dates,
 * body, recipients, organiser, attendees, reminder and recurrence into an Aspose Appointment. It
 * then writes that appointment to a temporary ICS file, reloads it, wraps it in a MailMessage,
 * converts it to a MapiMessage with attachments, and adds it to the folder. The static Assign*Rec
 * helpers translate the item's recurrence object into Aspose recurrence patterns. The
 * split-and-filter helpers turn semicolon-separated recipient strings into Aspose recipient,
 * address and attendee collections.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using Aspose.Email;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using Aspose.Email.Calendar;
using Logger;
using TORTEZA.SysMessagingItems;
using ELDETEC.BO.Writer;
using Aspose.Email.Calendar.Recurrences;

namespace PSTWriter
{
    partial class ASPOSEWriter : PSTWriter
    {
        #region METHODS



        /// <summary>
        /// This method add Appoinment to PST file
        /// </summary>
        /// <param name="p_AppointmentObj"></param>
        /// <param name="p_FolderPath"></param>
        /// <param name="p_FolderType"></param>
        /// <param name="p_blNew"></param>
        /// <returns></returns>
        private bool saveAppoinmentToPST(AppointmentItem p_AppointmentObj, string p_FolderPath,
            FolderType p_FolderType, bool p_blNew)
        {
            // Returns false only when an exception reaches one of the two catch blocks. Every
            // other path returns true, including a null appointment, a null folder or a null
            // subject, in which cases nothing is written.
            string strLocation = string.Empty;
            string strModifiedText = string.Empty;
            string strOrganiser = string.Empty;
            // These defaults stand when the item has no usable date, so an unset start stays
            // DateTime.MinValue and an unset end stays DateTime.MaxValue.
            DateTime objStartDate = DateTime.MinValue;
            DateTime objEndDate = DateTime.MaxValue;
            string strMessage = null;
            MapiCalendar objMapiAppointment = null;
            Appointment objAppointment = null;
            FolderInfo objFolderOpen = null;

            MapiRecipientCollection objMapiRecipientCollection = new MapiRecipientCollection();
            MailAddressCollection objMailAddressCollection = new MailAddressCollection();
            PersonalStorage objPST = null;
            try
            {
                if (p_AppointmentObj != null)
                {
                    // The target folder is obtained from the personal storage held in the shared
                    // single-thread metadata object. A null result skips all writing.
                    objFolderOpen = createAsposeFolder(p_FolderPath, p_FolderType, _objectMetadata_SingleThread._object_Personalstorage);
                    if (objFolderOpen != null)
                    {
                        // DateTime.MinValue and DateTime.MaxValue on the item are treated as "not
                        // set" and leave the defaults above in place.
                        if (p_AppointmentObj.Start != DateTime.MaxValue && p_AppointmentObj.Start != DateTime.MinValue)
                        {
                            objStartDate = p_AppointmentObj.Start;
                        }
                        if (p_AppointmentObj.End != DateTime.MaxValue && p_AppointmentObj.End != DateTime.MinValue)
                        {
                            objEndDate = p_AppointmentObj.End;
                        }

                        // The body text is picked by format: plain text uses Body, HTML uses
                        // HTMLBody and RTF uses RTFBody. Any other format leaves the text empty.
                        if (p_AppointmentObj.BodyFormat == BodyFormat.PLAIN_TEXT)
                        {
                            strModifiedText = p_AppointmentObj.Body;
                        }
                        if (p_AppointmentObj.BodyFormat == BodyFormat.HTML)
                        {
                            strModifiedText = p_AppointmentObj.HTMLBody;
                        }
                        if (p_AppointmentObj.BodyFormat == BodyFormat.RTF)
                        {
                            strModifiedText = p_AppointmentObj.RTFBody;
                        }
                        // Each of To, CC and BCC is split into both an address collection, used by
                        // the Appointment, and a MAPI recipient collection, used by the
                        // MapiCalendar, with the matching recipient type.
                        if (!String.IsNullOrEmpty(p_AppointmentObj.To))
                        {
                            getMailAddressCollection(p_AppointmentObj.To, string.Empty, MapiRecipientType.MAPI_TO,
                                ref objMailAddressCollection);
                            getRecipeintCollection(p_AppointmentObj.To, string.Empty, MapiRecipientType.MAPI_TO,
                                ref objMapiRecipientCollection);
                        }
                        if (!String.IsNullOrEmpty(p_AppointmentObj.CC))
                        {
                            getMailAddressCollection(p_AppointmentObj.CC, string.Empty, MapiRecipientType.MAPI_CC,
                                ref objMailAddressCollection);
                            getRecipeintCollection(p_AppointmentObj.CC, string.Empty, MapiRecipientType.MAPI_CC,
                                ref objMapiRecipientCollection);
                        }
                        if (!String.IsNullOrEmpty(p_AppointmentObj.BCC))
                        {
                            getMailAddressCollection(p_AppointmentObj.BCC, string.Empty, MapiRecipientType.MAPI_BCC,
                                ref objMailAddressCollection);
                            getRecipeintCollection(p_AppointmentObj.BCC, string.Empty, MapiRecipientType.MAPI_BCC,
                                ref objMapiRecipientCollection);
                        }
                        if (!String.IsNullOrEmpty(p_AppointmentObj.Location))
                        {
                            strLocation = p_AppointmentObj.Location;
                        }
                        // The organiser is kept only if it contains '@'. Otherwise it stays empty,
                        // and the Appointment below is created with a null organiser address.
                        if (!String.IsNullOrEmpty(p_AppointmentObj.Organizer))
                        {
                            if (p_AppointmentObj.Organizer.Contains("@"))
                                strOrganiser = p_AppointmentObj.Organizer;
                        }
                        // strLocation and strOrganiser start as empty strings and are only ever
                        // set to non-empty values, so in practice only a null Subject skips this
                        // block.
                        if (strLocation != null && p_AppointmentObj.Subject != null && strOrganiser != null)
                        {
                            objMapiAppointment = new MapiCalendar(strLocation, p_AppointmentObj.Subject, strModifiedText, objStartDate, objEndDate, strOrganiser, objMapiRecipientCollection);

                            // new MailAddress is only attempted for a non-empty organiser, which
                            // by this point contains '@'.
                            if (!String.IsNullOrEmpty(strOrganiser))
                                objAppointment = new Appointment(strLocation, p_AppointmentObj.Subject, strModifiedText, objStartDate, objEndDate, new Aspose.Email.MailAddress(strOrganiser), objMailAddressCollection);
                            else
                                objAppointment = new Appointment(strLocation, p_AppointmentObj.Subject, strModifiedText, objStartDate, objEndDate, null, objMailAddressCollection);

                            objAppointment.Flags = AppointmentFlags.None;
                            // Setting the collection to null makes getMailAddressCollection
                            // allocate a new one for the optional attendees rather than append to
                            // the required list.
                            objMailAddressCollection = null;
                            getMailAddressCollection(p_AppointmentObj.OptionalAttendees, string.Empty, (MapiRecipientType)(-1), ref objMailAddressCollection);

                            // Each piece of the ';'-split string is added as it stands, without
                            // trimming or filtering. For example, "a;b" adds "a" and "b".
                            if (p_AppointmentObj.OptionalAttendees != null)
                            {
                                string[] att = p_AppointmentObj.OptionalAttendees.Split(';');
                                foreach (var attendee in att)
                                    objAppointment.OptionalAttendees.Add(attendee);  
                            }


                            // AssignRecurrence chooses the pattern by type and catches its own
                            // exceptions, so a bad recurrence leaves the appointment non-recurring
                            // rather than failing the save.
                            if (p_AppointmentObj.RecurrenceObject != null)
                            {
                                AssignRecurrence(p_AppointmentObj, ref objAppointment);
                            }
                            // A reminder is added only when the item has one set. Its action is
                            // Audio when the item asks for a sound, and Email otherwise.
                            if (p_AppointmentObj.ReminderSet)
                            {
                                AppointmentReminder objReminder = new AppointmentReminder();
                                if (p_AppointmentObj.ReminderPlaySound)
                                    objReminder.Action = ReminderAction.Audio;
                                else
                                    objReminder.Action = ReminderAction.Email;
                                objAppointment.Reminders.Add(objReminder);
                            }
                            objAppointment.Summary = p_AppointmentObj.Subject;
                            try
                            {
                                if(string.IsNullOrEmpty( p_AppointmentObj.Subject))
                                    strMessage = Path.Combine(m_tempStoragePath, "No Subject.ics");
                                else
                                    strMessage = Path.Combine(m_tempStoragePath, Path.GetFileName(RemoveInvalidCharsFromFileName(p_AppointmentObj.Subject)));
                                // The subject, cleared of invalid characters and of any folder
                                // part, is the temporary file name inside the temp storage
                                // folder. No ".ics" extension is added, and "No Subject.ics" is
                                // used only when the subject is empty.
                                objAppointment.Save(strMessage, AppointmentSaveFormat.Ics);
                                // The appointment is saved and then reloaded from the ICS file,
                                // and the request view placed in the message comes from the
                                // reloaded object.
                                Appointment objOutlookCalender = Appointment.Load(strMessage);
                             
                                // The calendar request becomes an alternate view of an otherwise
                                // empty MailMessage, which is then converted into the MAPI form
                                // that the PST folder accepts.
                                var message = new MailMessage();
                                message.AddAlternateView(objOutlookCalender.RequestApointment());
                                MapiMessage objMapiMessage = MapiMessage.FromMailMessage(message);
                                // Each attachment is added in its own try, so a failing attachment
                                // is skipped and the rest are still added.
                                if (p_AppointmentObj.Attachments != null)
                                {
                                    foreach (TORTEZA.SysMessagingItems.Attachment attachment in p_AppointmentObj.Attachments)
                                    {
                                        try
                                        {
                                            // Attachments without byte content are left out.
                                            if (attachment.AsArray == null)
                                            {
                                                continue;
                                            }

                                            objMapiMessage.Attachments.Add(attachment.FileName, attachment.AsArray);
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }
                                }
                                
                               
                                // The message is written to the folder only after all of its
                                // attachments have been added.
                                objFolderOpen.AddMessage(objMapiMessage);
                            }
                            catch (Exception exp)
                            {
                                // On a failure in the ICS round trip or the folder write, the
                                // finally block below still removes the temporary file before
                                // false is returned.
                                m_objLogFile.LogError(CLASS_NAME, "saveAppoinmentToPST", exp);
                                return false;
                            }
                            finally
                            {
                                // The temporary ICS file is removed whether the save succeeded or
                                // not. Any error during removal is ignored so that it cannot
                                // change the result.
                                try
                                {
                                    if (File.Exists(strMessage))
                                        File.Delete(strMessage);
                                }
                                catch
                                {
                                }
                            }                         
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "saveAppoinmentToPST", exp);
                // The method also returns false when the save block fails. Failures in attachments
                // or in recurrence helpers are caught earlier, and the method still returns true.
                return false;
            }
            // True is also returned when nothing was written, for example for a null appointment
            // or when no folder was obtained.
            return true;
        }

        /// <summary>
        /// Dispatches on the recurrence pattern type to one of four helpers, each of which sets
        /// Recurrence on the appointment passed by ref.
        /// </summary>
        private static void AssignRecurrence(AppointmentItem p_AppointmentObj, ref Appointment p_objAppointment)
        {
            try
            {
                // Pattern types other than daily, weekly, monthly and yearly leave the appointment
                // without a recurrence.
                switch (p_AppointmentObj.RecurrenceObject.RecurrencePattern)
                {
                    case RecType.daily:
                        ASPOSEWriter.AssignDailyRec(p_AppointmentObj, ref p_objAppointment);
                        break;
                    case RecType.weekly:
                        ASPOSEWriter.AssignWeeklyRec(p_AppointmentObj, ref p_objAppointment);
                        break;
                    case RecType.monthly:
                        ASPOSEWriter.AssignMonthlyRec(p_AppointmentObj, ref p_objAppointment);
                        break;
                    case RecType.yearly:
                        ASPOSEWriter.AssignYearlyRec(p_AppointmentObj, ref p_objAppointment);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception exp)
            {
                // This method is static, so it logs through the static log field. The helpers it
                // calls swallow their own exceptions, so this catch mainly sees failures in
                // reading RecurrenceObject.
                ASPOSEWriter.m_objLogFile.LogError(CLASS_NAME, "AssignRecurrence", exp);
            }
        }

        /// <summary>
        /// Builds a yearly pattern from the item's Yearly data and the recurrence start and end
        /// dates. Recurrence is assigned last, so any exception before that leaves the appointment
        /// without a recurrence.
        /// </summary>
        private static void AssignYearlyRec(AppointmentItem p_AppointmentObj, ref Appointment p_objAppointment)
        {
            try
            {
                Yearly p_Yearly = p_AppointmentObj.RecurrenceObject.YearlyRecurrence;

                YearlyRecurrencePattern objYearlyRecurPattern = new YearlyRecurrencePattern();

                // End date, interval and occurrence count are copied as they stand from the item's
                // recurrence.
                objYearlyRecurPattern.EndDate = p_AppointmentObj.RecurrenceObject.RecurrenceEndDate;
                objYearlyRecurPattern.Interval = p_Yearly.Interval;
                objYearlyRecurPattern.Occurs = p_Yearly.Occurrence;

                // The weekday and month come from the recurrence start date. For example, Friday
                // 15 March gives CalendarDay.Friday and (CalendarMonth)3.
                objYearlyRecurPattern.StartDay = (CalendarDay)Enum.Parse(typeof(CalendarDay), p_AppointmentObj.RecurrenceObject.RecurrenceStartDate.DayOfWeek.ToString());
                objYearlyRecurPattern.StartMonth = (CalendarMonth)p_AppointmentObj.RecurrenceObject.RecurrenceStartDate.Month;
                // The offset comes from the Yearly WeekDaysInNumber value, while the position
                // below comes from WeekEnum.
                objYearlyRecurPattern.StartOffset = p_Yearly.WeekDaysInNumber;

                // Week values other than first to fifth leave StartPosition at the pattern's
                // default.
                switch (p_Yearly.WeekEnum)
                {
                    case Weeks.first:
                        objYearlyRecurPattern.StartPosition = Aspose.Email.Calendar.Recurrences.DayPosition.First;
                        break;
                    case Weeks.second:
                        objYearlyRecurPattern.StartPosition = Aspose.Email.Calendar.Recurrences.DayPosition.Second;
                        break;
                    case Weeks.third:
                        objYearlyRecurPattern.StartPosition = Aspose.Email.Calendar.Recurrences.DayPosition.Third;
                        break;
                    case Weeks.fourth:
                        objYearlyRecurPattern.StartPosition = Aspose.Email.Calendar.Recurrences.DayPosition.Fourth;
                        break;
                    case Weeks.FIFTH_WEEK:
                        objYearlyRecurPattern.StartPosition = Aspose.Email.Calendar.Recurrences.DayPosition.Fifth;
                        break;
                    default:
                        break;
                }

                // The week start is set to the weekday of the recurrence start date.
                objYearlyRecurPattern.WeekStart = p_AppointmentObj.RecurrenceObject.RecurrenceStartDate.DayOfWeek;

                p_objAppointment.Recurrence = objYearlyRecurPattern;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds a monthly pattern in the same way as the yearly one. Recurrence is assigned last,
        /// so an exception earlier leaves the appointment unchanged.
        /// </summary>
        private static void AssignMonthlyRec(AppointmentItem p_AppointmentObj, ref Appointment p_objAppointment)
        {
            try
            {
                Monthly p_Monthly = p_AppointmentObj.RecurrenceObject.MonthlyRecurrence;

                MonthlyRecurrencePattern objMonthlyRecPattern = new MonthlyRecurrencePattern();

                objMonthlyRecPattern.EndDate = p_AppointmentObj.RecurrenceObject.RecurrenceEndDate;
                objMonthlyRecPattern.Interval = p_Monthly.Interval;
                objMonthlyRecPattern.Occurs = p_Monthly.Occurrence;



                // The start day is the weekday of the recurrence start date.
                objMonthlyRecPattern.StartDay = (CalendarDay)Enum.Parse(typeof(CalendarDay), p_AppointmentObj.RecurrenceObject.RecurrenceStartDate.DayOfWeek.ToString());
                // The same Week number sets both StartOffset here and StartPosition in the switch
                // below.
                objMonthlyRecPattern.StartOffset = p_Monthly.Week;

                // StartPosition comes from the week of the month, 1 to 5. Any other value leaves
                // the pattern's default.
                switch (p_Monthly.Week)
                {
                    case 1:
                        objMonthlyRecPattern.StartPosition = Aspose.Email.Calendar.Recurrences.DayPosition.First;
                        break;
                    case 2:
                        objMonthlyRecPattern.StartPosition = Aspose.Email.Calendar.Recurrences.DayPosition.Second;
                        break;
                    case 3:
                        objMonthlyRecPattern.StartPosition = Aspose.Email.Calendar.Recurrences.DayPosition.Third;
                        break;
                    case 4:
                        objMonthlyRecPattern.StartPosition = Aspose.Email.Calendar.Recurrences.DayPosition.Fourth;
                        break;
                    case 5:
                        objMonthlyRecPattern.StartPosition = Aspose.Email.Calendar.Recurrences.DayPosition.Fifth;
                        break;
                    default:
                        break;
                }

                // This is a plain numeric cast, unlike StartDay above, which is looked up by
                // weekday name with Enum.Parse.
                objMonthlyRecPattern.WeekStart = (CalendarDay)p_Monthly.WeekDaysInNumber;

                p_objAppointment.Recurrence = objMonthlyRecPattern;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds a weekly pattern from a comma-separated list of weekday names. Any exception is
        /// swallowed before Recurrence is set.
        /// </summary>
        private static void AssignWeeklyRec(AppointmentItem p_AppointmentObj, ref Appointment p_objAppointment)
        {
            try
            {
                Weekly p_objWeekly = p_AppointmentObj.RecurrenceObject.WeeklyRecurrence;
                // The end date and interval are passed to the constructor, and the occurrence
                // count is set afterwards.
                WeeklyRecurrencePattern objWeeklyRecPattern = new WeeklyRecurrencePattern(p_AppointmentObj.RecurrenceObject.RecurrenceEndDate, p_objWeekly.Interval);
                objWeeklyRecPattern.Occurs = p_objWeekly.Occurrence;

                // Names must match exactly, including case and spacing. For example,
                // "Monday,Wednesday" gives [Monday, Wednesday], but "Monday, Wednesday" leaves the
                // second slot at the enum's default value because " Wednesday" matches no case.
                string[] weekDays = p_objWeekly.WeekDays.Split(',');
                CalendarDay[] days = new CalendarDay[weekDays.Length];
                for (Int32 day = 0; day < weekDays.Length; day++)
                {
                    switch (weekDays[day])
                    {
                        case "Monday":
                            days[day] = CalendarDay.Monday;
                            break;
                        case "Tuesday":
                            days[day] = CalendarDay.Tuesday;
                            break;
                        case "Wednesday":
                            days[day] = CalendarDay.Wednesday;
                            break;
                        case "Thursday":
                            days[day] = CalendarDay.Thursday;
                            break;
                        case "Friday":
                            days[day] = CalendarDay.Friday;
                            break;
                        case "Saturday":
                            days[day] = CalendarDay.Saturday;
                            break;
                        case "Sunday":
                            days[day] = CalendarDay.Sunday;
                            break;
                        default:
                            break;
                    }
                }
                objWeeklyRecPattern.StartDays = days;
                // Enum.Parse maps the DayOfWeek name to CalendarDay by name. If no member has that
                // name it throws, and the catch leaves the appointment without a recurrence.
                objWeeklyRecPattern.WeekStart = (CalendarDay)Enum.Parse(typeof(CalendarDay), p_AppointmentObj.RecurrenceObject.RecurrenceStartDate.DayOfWeek.ToString());
                p_objAppointment.Recurrence = objWeeklyRecPattern;
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Fills a caller-supplied MAPI weekly pattern for a task from its ObjectRecurrence. Fields
        /// set before an exception keep their values, because the pattern object is modified in
        /// place.
        /// </summary>
        private void AssignWeeklyRec_task(TaskItem p_TaskObj, ref MapiCalendarWeeklyRecurrencePattern f_objWeekly)
        {
            try
            {
                Weekly weekly = p_TaskObj.ObjectRecurrence.WeeklyRecurrence;

                f_objWeekly.EndDate = p_TaskObj.ObjectRecurrence.RecurrenceEndDate;
                // Interval and occurrence count are cast to UInt32 to match the MAPI pattern's
                // field types.
                f_objWeekly.Period = (UInt32)weekly.Interval;
                f_objWeekly.OccurrenceCount = (UInt32)weekly.Occurrence;
                f_objWeekly.WeekStartDay = p_TaskObj.ObjectRecurrence.RecurrenceStartDate.DayOfWeek;
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Builds a daily pattern from the end date and interval, then sets the week start from the
        /// recurrence start date's weekday.
        /// </summary>
        private static void AssignDailyRec(AppointmentItem p_AppointmentObj, ref Appointment p_objAppointment)
        {
            try
            {
                Daily p_objDaily = p_AppointmentObj.RecurrenceObject.DailyRecurrence;
                DailyRecurrencePattern objDaiyRecPattern = new DailyRecurrencePattern(p_AppointmentObj.RecurrenceObject.RecurrenceEndDate, p_objDaily.Interval);
                objDaiyRecPattern.Occurs = p_objDaily.Occurrence;

                // Each DayOfWeek value is mapped to the CalendarDay of the same name.
                switch (p_AppointmentObj.RecurrenceObject.RecurrenceStartDate.DayOfWeek)
                {
                    case DayOfWeek.Friday:
                        objDaiyRecPattern.WeekStart = CalendarDay.Friday;
                        break;
                    case DayOfWeek.Monday:
                        objDaiyRecPattern.WeekStart = CalendarDay.Monday;
                        break;
                    case DayOfWeek.Saturday:
                        objDaiyRecPattern.WeekStart = CalendarDay.Saturday;
                        break;
                    case DayOfWeek.Sunday:
                        objDaiyRecPattern.WeekStart = CalendarDay.Sunday;
                        break;
                    case DayOfWeek.Thursday:
                        objDaiyRecPattern.WeekStart = CalendarDay.Thursday;
                        break;
                    case DayOfWeek.Tuesday:
                        objDaiyRecPattern.WeekStart = CalendarDay.Tuesday;
                        break;
                    case DayOfWeek.Wednesday:
                        objDaiyRecPattern.WeekStart = CalendarDay.Wednesday;
                        break;
                    default:
                        objDaiyRecPattern.WeekStart = CalendarDay.FirstDay;
                        break;
                }
                p_objAppointment.Recurrence = objDaiyRecPattern;
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// This method add RecipientList to AppointMent Item
        /// </summary>
        /// <param name="p_Recipent"></param>
        /// <param name="p_RecName"></param>
        /// <param name="p_RecipentType"></param>
        /// <param name="p_RecList"></param>
        private void getRecipeintCollection(string p_Recipent,
            string p_RecName, MapiRecipientType p_RecipentType,
            ref MapiRecipientCollection p_RecList)
        {
            // Splits a ';'-separated recipient string and adds each entry to the MAPI recipient
            // list with the given type and an empty display name. Any exception, such as from a
            // null string, is logged and the entries added so far are kept.
            string[] strRecipients = null;
            string[] strArrRecipient = null;
            int iRecipientCount = 0;
            try
            {
                // Because the list is passed by ref, a list created here is the one the caller
                // sees afterwards.
                if (p_RecList == null)
                    p_RecList = new MapiRecipientCollection();
                strRecipients = new string[] { ";" };
                // Empty entries are not removed. For example, "a;b;" splits into "a", "b" and "".
                strArrRecipient = p_Recipent.Split(strRecipients,
                    StringSplitOptions.None);
                iRecipientCount = strArrRecipient.Length;
                for (int iIndex = 0; iIndex < iRecipientCount; iIndex++)
                {
                    // Entries that contain these words are skipped. The match is case-sensitive,
                    // so "Required" and "required" are both listed, but "Optional" or "Resource"
                    // would not be skipped.
                    if (strArrRecipient[iIndex].Contains("Required") ||
                        strArrRecipient[iIndex].Contains("optional") ||
                        strArrRecipient[iIndex].Contains("resource") ||
                        strArrRecipient[iIndex].Contains("required") )
                    {
                        continue;
                    }
                    p_RecList.Add(strArrRecipient[iIndex], "", p_RecipentType);
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "getRecipeintCollection", exp);
            }
        }

        /// <summary>
        /// /// This method add RecipientList to AppointMent Item
        /// </summary>
        /// <param name="p_Recipent"></param>
        /// <param name="p_RecName"></param>
        /// <param name="p_RecipentType"></param>
        /// <param name="p_MailAddressList"></param>
        private void getMailAddressCollection(string p_Recipent,
            string p_RecName, MapiRecipientType p_RecipentType,
            ref MailAddressCollection p_MailAddressList)
        {
            // Splits a ';'-separated string into MailAddress objects. The recipient type and name
            // parameters are not read.
            string[] strRecipients = null;
            string[] strArrRecipient = null;
            int iRecipientCount = 0;
            try
            {
                if (p_MailAddressList == null)
                    p_MailAddressList = new MailAddressCollection();
                strRecipients = new string[] { ";" };
                strArrRecipient = p_Recipent.Split(strRecipients,
                    StringSplitOptions.None);
                iRecipientCount = strArrRecipient.Length;
                for (int iIndex = 0; iIndex < iRecipientCount; iIndex++)
                {
                    try
                    {
                        // Only entries that contain the lowercase word "optional" are skipped
                        // here.
                        if (strArrRecipient[iIndex].Contains("optional"))
                        {
                            continue;
                        }
                        // An entry that the MailAddress constructor rejects, such as an empty
                        // piece, is dropped by the inner catch, and the loop continues.
                        p_MailAddressList.Add(new MailAddress(strArrRecipient[iIndex]));
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "getRecipeintCollection", exp);
            }
        }

        /// <summary>
        /// Returns false when the list already holds the attendee after both sides are normalised
        /// by removing "CN=" and turning "/O=" into "/".
        /// </summary>
        private bool NotConsistwithoutCNO(System.Collections.Generic.List<string> List_Attendees, string p_attendee)
        {
            try
            {
                for (int i = 0; i < List_Attendees.Count; i++)
                {
                    // For example, "/O=Org/CN=Bob" becomes "/O=Org/Bob" and then "/Org/Bob", so it
                    // matches a stored "/Org/Bob".
                    if (List_Attendees[i].Replace("CN=", "").Replace("/O=", "/").Equals(p_attendee.Replace("CN=", "").Replace("/O=", "/")))
                        return false;
                }
            }
            catch
            {

            }
            // True means no match was found. It is also returned when an exception stops the loop,
            // for example for a null attendee.
            return true;
        }

        /// <summary>
        /// Adds each ';'-separated attendee to the calendar attendee list, skipping "optional"
        /// entries, empty entries and duplicates. The list passed in records the entries already
        /// accepted.
        /// </summary>
        private void getCalendarAttendees(string p_Recipent,
            MapiRecipientType p_RecipentType,
            ref MapiCalendarAttendees pCalendrAttendees, System.Collections.Generic.List<string> List_Attendees = null)
        {
            string[] strRecipients = null;
            string[] strArrRecipient = null;
            int iRecipientCount = 0;
            try
            {
                // Because the attendee collection is passed by ref, a collection created here is
                // returned to the caller.
                if (pCalendrAttendees == null)
                    pCalendrAttendees = new MapiCalendarAttendees();
                if (List_Attendees == null)
                    List_Attendees = new System.Collections.Generic.List<string>();
                strRecipients = new string[] { ";" };
                // The split keeps empty pieces, and these are dropped by the IsNullOrEmpty check
                // further down.
                strArrRecipient = p_Recipent.Split(strRecipients, StringSplitOptions.None);
                iRecipientCount = strArrRecipient.Length;
                for (int iIndex = 0; iIndex < iRecipientCount; iIndex++)
                {
                    try
                    {
                        if (strArrRecipient[iIndex].Contains("optional"))
                        {
                            continue;
                        }
                        // Only leading spaces are removed. For example, " bob" becomes "bob",
                        // while a trailing space is kept and counts in the duplicate comparison.
                        if (strArrRecipient[iIndex].Contains(" "))
                        {
                            strArrRecipient[iIndex] = strArrRecipient[iIndex].TrimStart(((Char)' '));
                        }
                        if(List_Attendees != null)
                        {
                            // Without a supplied list a new one is used. Each attendee is
                            // checked by exact text and by the CN/O-normalised form. Every
                            // accepted entry is appended to the list, so repeats later in this
                            // string or in later calls are skipped.
                            if (!List_Attendees.Contains(strArrRecipient[iIndex]))
                            {
                                // Exact duplicates are caught by Contains, and CN/O variants by
                                // NotConsistwithoutCNO.
                                if (NotConsistwithoutCNO(List_Attendees, strArrRecipient[iIndex]) && !string.IsNullOrEmpty(strArrRecipient[iIndex]))
                                {
                                    // The attendee is added with an empty display name and the
                                    // caller's recipient type.
                                    pCalendrAttendees.AppointmentRecipients.Add(strArrRecipient[iIndex], "", p_RecipentType);
                                    if (List_Attendees != null)
                                        List_Attendees.Add(strArrRecipient[iIndex]);
                                }

                            }
                        }
                       
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "getRecipeintCollection", exp);
            }
        }

        /// <summary>
        /// Adds ';'-separated task recipients to the task's attendee list. Any exception for one
        /// entry is swallowed, and the loop moves on to the next.
        /// </summary>
        private void AddTaskRecipeints(string p_Recipent,
            MapiRecipientType p_RecipentType, ref MapiTask p_objTask)
        {
            string[] strRecipients = null;
            string[] strArrRecipient = null;
            int iRecipientCount = 0;
            try
            {
                strRecipients = new string[] { ";" };
                strArrRecipient = p_Recipent.Split(strRecipients,
                    StringSplitOptions.None);
                iRecipientCount = strArrRecipient.Length;
                for (int iIndex = 0; iIndex < iRecipientCount; iIndex++)
                {
                    try
                    {
                        // Only entries containing '@' are added, and all others are ignored.
                        if (strArrRecipient[iIndex].Contains("@"))
                        {
                            // The display name is the text before the first '@'. For example,
                            // "name@host" gets the display name "name", and a leading space in the
                            // entry is kept in both values.
                            p_objTask.Users.Attendees.Add(strArrRecipient[iIndex],
                                strArrRecipient[iIndex].Substring(0, strArrRecipient[iIndex].IndexOf('@')), p_RecipentType);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception exp)
            {
                // This catch handles failures outside the per-entry loop, such as a null recipient
                // string or a null task reference.
                m_objLogFile.LogError(CLASS_NAME, "AddTaskRecipeints", exp);
            }
        }

        #endregion METHODS
    }
}
