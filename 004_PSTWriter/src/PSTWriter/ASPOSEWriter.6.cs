/*
 * Writes calendar appointments into a PST folder using the Aspose.Email storage and MAPI types,
 * and records per-item output names for multi-part exports. saveAppoinmentToPST first tries to
 * store the item's ICS file as a request message. Only when that fails does it build the item
 * field by field: an Aspose Appointment becomes a request MailMessage and then a MapiMessage,
 * which is converted to a MapiCalendar. That calendar item then gets its dates, organizer,
 * attendees, body, categories, statuses, reminders, sensitivity and attachments before it is added
 * to the folder. Most steps catch and log their own errors, so one bad field does not stop the
 * item from being written. MultiExportProcess builds a file name from the case title, job title,
 * source file and reader ID, resolves output paths through ValidatePath and records a
 * source-to-name mapping, while checkForICSFile reports whether an item's ICS path loads.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Aspose.Email.Storage.Pst;
using Aspose.Email.Mapi;
using Aspose.Email.Calendar;
using Aspose.Email;
using TORTEZA.Writer;
using TORTEZA.WriterCommon;
using TORTEZA.MessagingHelper;
using TORTEZA.SysMessagingItems;

namespace PSTWriter
{
    internal partial class ASPOSEWriter : PSTWriter
    {
        #region UtilityFuntions

        /// <summary>
        /// Saves one appointment into the folder at p_FolderPath and returns false only when an
        /// exception reaches the outer catch. A null item or a null folder writes nothing and still
        /// returns true, and errors swallowed by the inner try blocks also leave the result true.
        /// The item passed in is changed along the way: recurring Start and End are rewritten, and
        /// SenderEmailAddress loses trailing semicolons. p_objParams is not read here.
        /// </summary>
        private bool saveAppoinmentToPST(AppointmentItem p_AppointmentObj, string p_FolderPath, TORTEZA.SysMessagingItems.FolderType p_FolderType, PersonalStorage object_PersonalStorge, CreateParams p_objParams = null)
        {
            string strLocation = string.Empty;
            string strBody = string.Empty;
            // MinValue and MaxValue act as "no usable date" markers. An invalid Start leaves
            // MinValue here and an invalid End leaves MaxValue, and both values go into the
            // Appointment constructor as they are.
            DateTime dtStarAppointment = DateTime.MinValue;
            DateTime dtEndAppointment = DateTime.MaxValue;
            MapiCalendar objAppointment = null;
            FolderInfo folder = null;
            Appointment objAsposeAppointment = null;
            // Neither collection is filled in this method; objMailAddtessCollections is handed to
            // the Appointment constructor as its attendee list, so that list starts empty.
            MapiRecipientCollection objAsposeMapiRecipientCollection = new MapiRecipientCollection();
            MailAddressCollection objMailAddtessCollections = new MailAddressCollection();
            MailMessage objMailMeaage = null;
            MapiMessage objMapiMessage = null;
            MailAddressCollection replTo = null;
            // Kept so the folder's container class can be put back after it is switched to the
            // appointment class just before the item is added.
            string originalFolderContainerClass = null;
            bool isICsValid = false;

            try
            {
                // createAsposeFolder resolves or creates the target folder inside
                // object_PersonalStorge; all later writes go to this folder.
                folder = createAsposeFolder(p_FolderPath, p_FolderType, object_PersonalStorge);
                if (p_AppointmentObj != null && folder != null)
                {
                    originalFolderContainerClass = folder.ContainerClass;

                    #region Set ICS Invitations
                    // The ICS route needs both a non-empty path and an existing file. Any
                    // exception while loading or adding it is swallowed, and the flag then stays
                    // false so the item is rebuilt from its own fields.
                    if (!string.IsNullOrEmpty(p_AppointmentObj.ICSPath) && File.Exists(p_AppointmentObj.ICSPath))
                    {
                        try
                        {
                            // The loaded calendar is wrapped as a request alternate view in an
                            // otherwise empty MailMessage, converted to MAPI and stored directly.
                            // None of the field mapping below is applied to it, and the folder's
                            // container class is not switched.
                            Aspose.Email.Calendar.Appointment icsAppointment = Aspose.Email.Calendar.Appointment.Load(p_AppointmentObj.ICSPath);
                            MailMessage objMail = new MailMessage();
                            objMail.AddAlternateView(icsAppointment.RequestApointment());
                            MapiMessage objMapiMessageICS = MapiMessage.FromMailMessage(objMail);
                            folder.AddMessage(objMapiMessageICS);
                            // Set only after AddMessage returns, so a failure at any earlier step
                            // of the ICS route falls back to the field-based build.
                            isICsValid = true;
                        }
                        catch (Exception)
                        {
                        }
                    }
                    #endregion

                    // Everything from here to the end of this block runs only for items without a
                    // usable ICS file.
                    if (!isICsValid)
                    {
                        #region Set Start and End Date
                        // An item counts as recurring only when IsRecurring is set and a
                        // RecurrenceObject exists. The same test is repeated before dates are
                        // copied and before the UTC conversion, so all three steps treat the item
                        // alike.
                        if (p_AppointmentObj.IsRecurring && p_AppointmentObj.RecurrenceObject != null)
                        {
                            #region check validity of start and end timings
                            // A Start equal to either sentinel is ignored, which leaves
                            // dtStarAppointment at MinValue.
                            if (p_AppointmentObj.Start != DateTime.MaxValue && p_AppointmentObj.Start != DateTime.MinValue)
                            {
                                dtStarAppointment = p_AppointmentObj.Start;
                                // For a recurring item, Start keeps its time of day but takes its
                                // date from the recurrence start date. The original value is kept
                                // in dtStarAppointment. Example: Start 2:30 PM on a later
                                // occurrence with a recurrence start of the 3rd becomes 2:30 PM on
                                // the 3rd. This mutates the caller's item. Without a recurrence start
                                // date, Start is kept.
                                if (p_AppointmentObj.RecurrenceObject.RecurrenceStartDate != DateTime.MinValue)
                                    p_AppointmentObj.Start = new DateTime(p_AppointmentObj.RecurrenceObject.RecurrenceStartDate.Year, p_AppointmentObj.RecurrenceObject.RecurrenceStartDate.Month, p_AppointmentObj.RecurrenceObject.RecurrenceStartDate.Day, p_AppointmentObj.Start.Hour, p_AppointmentObj.Start.Minute, p_AppointmentObj.Start.Second);

                            }

                            if (p_AppointmentObj.End != DateTime.MaxValue && p_AppointmentObj.End != DateTime.MinValue)
                            {
                                dtEndAppointment = p_AppointmentObj.End;
                                // End takes the recurrence end date and keeps End's own time of
                                // day, so End can fall many days after Start. This also changes
                                // the caller's object. Without a recurrence end date, End is kept.
                                if (p_AppointmentObj.RecurrenceObject.RecurrenceEndDate != DateTime.MinValue)
                                    p_AppointmentObj.End = new DateTime(p_AppointmentObj.RecurrenceObject.RecurrenceEndDate.Year, p_AppointmentObj.RecurrenceObject.RecurrenceEndDate.Month, p_AppointmentObj.RecurrenceObject.RecurrenceEndDate.Day, p_AppointmentObj.End.Hour, p_AppointmentObj.End.Minute, p_AppointmentObj.End.Second);

                            }
                            #endregion

                        }
                        else
                        {
                            // For non-recurring items the dates pass through unchanged; a sentinel
                            // Start or End keeps the MinValue or MaxValue default.
                            if (p_AppointmentObj.Start != DateTime.MaxValue && p_AppointmentObj.Start != DateTime.MinValue)
                            {
                                dtStarAppointment = p_AppointmentObj.Start;
                            }

                            if (p_AppointmentObj.End != DateTime.MaxValue && p_AppointmentObj.End != DateTime.MinValue)
                            {
                                dtEndAppointment = p_AppointmentObj.End;
                            }
                        }
                        #endregion

                        #region Location
                        // A null or empty Location leaves strLocation empty rather than null for
                        // the constructor below.
                        if (!string.IsNullOrEmpty(p_AppointmentObj.Location))
                        {
                            strLocation = p_AppointmentObj.Location;
                        }
                        #endregion

                        #region Set Organizer


                        // Declared outside the try because the attendee step later appends
                        // strOrganizer and the organizer's display name to the recipients.
                        string strOrganizer = string.Empty;
                        MailAddress orginazer = null;

                        try
                        {
                            strOrganizer = p_AppointmentObj.Organizer;

                            // The "CN" test is a case-sensitive substring match; a value
                            // containing it skips to the sender address branch. Trailing
                            // semicolons are removed before the '@' test, so "Sales Desk;" is
                            // handled as "Sales Desk".
                            if (!string.IsNullOrEmpty(strOrganizer) && !strOrganizer.Contains("CN"))
                            {
                                strOrganizer = strOrganizer.TrimEnd(';');

                                // An organizer text containing '@' is used as the address, with
                                // SenderName as the display name.
                                if (strOrganizer.Contains("@"))
                                {
                                    orginazer = new MailAddress(strOrganizer, p_AppointmentObj.SenderName, true);
                                }
                                else if (!string.IsNullOrEmpty(p_AppointmentObj.SenderEmailAddress))
                                {
                                    // Without '@', the sender's address is used instead. The
                                    // organizer text becomes the display name when SenderName is
                                    // empty; for example, an organizer "Sales Desk" with no sender
                                    // name gives the sender's address shown as "Sales Desk".
                                    p_AppointmentObj.SenderEmailAddress = p_AppointmentObj.SenderEmailAddress.TrimEnd(';');

                                    if (!string.IsNullOrEmpty(p_AppointmentObj.SenderName))
                                        orginazer = new MailAddress(p_AppointmentObj.SenderEmailAddress, p_AppointmentObj.SenderName, true);
                                    else
                                        orginazer = new MailAddress(p_AppointmentObj.SenderEmailAddress, strOrganizer, true);
                                }
                                else
                                {
                                    // With no '@' and no sender address, the organizer text itself
                                    // is passed as the address. If MailAddress rejects it, the
                                    // catch below leaves orginazer null.
                                    orginazer = new MailAddress(strOrganizer, p_AppointmentObj.SenderName, true);
                                }
                            }
                            else if (!string.IsNullOrEmpty(p_AppointmentObj.SenderEmailAddress))
                            {
                                // Used when Organizer is empty or contains "CN". If
                                // SenderEmailAddress is empty too, orginazer stays null.
                                p_AppointmentObj.SenderEmailAddress = p_AppointmentObj.SenderEmailAddress.TrimEnd(';');
                                orginazer = new MailAddress(p_AppointmentObj.SenderEmailAddress, p_AppointmentObj.SenderName, true);
                            }
                        }
                        catch (System.Exception)
                        {

                        }
                        #endregion

                        #region Prepare body and create new appointment

                        // strBody is still empty at this point; the body is applied later directly
                        // on the calendar item. The request view built from this Appointment is
                        // only a carrier that MapiMessage converts into a message, using the
                        // Unicode format.
                        objAsposeAppointment = new Appointment(strLocation, null, strBody, dtStarAppointment, dtEndAppointment, null, objMailAddtessCollections);

                        // Flags are reset to the enum's default value before the request view is
                        // generated.
                        objAsposeAppointment.Flags = default(Aspose.Email.Calendar.AppointmentFlags);
                        objMailMeaage = new MailMessage();
                        objMailMeaage.AddAlternateView(objAsposeAppointment.RequestApointment());
                        objMapiMessage = MapiMessage.FromMailMessage(objMailMeaage, MapiConversionOptions.UnicodeFormat);
                        string Subject = p_AppointmentObj.Subject ?? string.Empty;
                        objMapiMessage.Subject = Subject;
                        # endregion

                        #region

                        // SetAppointmentCalenderMapiFields receives the message by ref, so it can
                        // change properties on it or replace it before the conversion below.
                        SetAppointmentCalenderMapiFields(p_AppointmentObj, ref objMapiMessage);

                        #endregion

                        #region Create objAppointment and set MeetingStatus and MapiProperties to objAppointment item
                        // The cast throws if the converted item is not a MapiCalendar; that
                        // exception reaches the outer catch and the method returns false.
                        objAppointment = (MapiCalendar)objMapiMessage.ToMapiMessageItem();

                        try
                        {
                            // MeetingStatus is written here as raw integer bytes; it is written
                            // again in the response status section below. A failure here is
                            // ignored.
                            objAppointment.SetProperty(Aspose.Email.Mapi.KnownPropertyList.CalendarMeetingStatus, BitConverter.GetBytes(p_AppointmentObj.MeetingStatus));
                        }
                        catch (System.Exception)
                        {

                        }

                        // SetReccurance receives the calendar by ref and the item whose Start and
                        // End were rewritten above.
                        SetReccurance(ref objAppointment, p_AppointmentObj);



                        //Setting codepage for outlook
                        int CODEPAGE_ID = p_AppointmentObj.InternetCodepage > 0 ? p_AppointmentObj.InternetCodepage : (int)Encoding.UTF8.CodePage;

                        // The code page is the item's InternetCodepage when positive, otherwise
                        // UTF-8's code page 65001, stored as the four bytes of the integer.
                        objAppointment.SetProperty(new MapiProperty(MapiPropertyTag.PR_CODE_PAGE_ID, BitConverter.GetBytes(CODEPAGE_ID)));
                        // Unlike the earlier message subject, this assignment does not swap a null
                        // Subject for an empty string.
                        objAppointment.Subject = p_AppointmentObj.Subject;

                        objAppointment.IsAllDay = p_AppointmentObj.AllDayEvent;

                        #endregion

                        #region Set Attendees

                        try
                        {
                            // The three lists are passed to getCalendarAttendees for each field
                            // and cleared afterwards; nothing else here reads them.
                            List<string> emailLstcc = new List<string>();
                            List<string> emailLstto = new List<string>();
                            List<string> emailLstbcc = new List<string>();
                            MapiCalendarAttendees attendeesMapi = new MapiCalendarAttendees();

                            //Setting email list for Attendees and Appointment recipients
                            if (!string.IsNullOrEmpty(p_AppointmentObj.To))
                            {

                                // To and RequiredAttendees are both added as MAPI_TO into
                                // emailLstto, CC and OptionalAttendees as MAPI_CC, and BCC and
                                // Resources as MAPI_BCC, each pair sharing one list.
                                getCalendarAttendees(p_AppointmentObj.To, MapiRecipientType.MAPI_TO, ref attendeesMapi, emailLstto);

                            }

                            if (!string.IsNullOrEmpty(p_AppointmentObj.CC))
                            {

                                getCalendarAttendees(p_AppointmentObj.CC, MapiRecipientType.MAPI_CC, ref attendeesMapi, emailLstcc);

                            }

                            if (!string.IsNullOrEmpty(p_AppointmentObj.BCC))
                            {
                                {
                                    getCalendarAttendees(p_AppointmentObj.BCC, MapiRecipientType.MAPI_BCC, ref attendeesMapi, emailLstbcc);
                                }
                            }


                            if (!string.IsNullOrEmpty(p_AppointmentObj.RequiredAttendees))
                            {

                                getCalendarAttendees(p_AppointmentObj.RequiredAttendees, MapiRecipientType.MAPI_TO, ref attendeesMapi, emailLstto);
                            }

                            if (!string.IsNullOrEmpty(p_AppointmentObj.OptionalAttendees))
                            {

                                getCalendarAttendees(p_AppointmentObj.OptionalAttendees, MapiRecipientType.MAPI_CC, ref attendeesMapi, emailLstcc);
                            }


                            if (!string.IsNullOrEmpty(p_AppointmentObj.Resources))
                            {

                                getCalendarAttendees(p_AppointmentObj.Resources, MapiRecipientType.MAPI_BCC, ref attendeesMapi, emailLstbcc);
                            }

                            //Added organizer at the end
                            if (attendeesMapi != null)
                            {
                                // The organizer is appended last as a TO recipient using the raw
                                // organizer text and the parsed display name. When parsing failed,
                                // orginazer is null and the display name passed is null.
                                attendeesMapi.AppointmentRecipients.Add(strOrganizer, orginazer?.DisplayName, MapiRecipientType.MAPI_TO);
                                objAppointment.Attendees = attendeesMapi;
                            }

                            emailLstcc.Clear();
                            emailLstcc = null;
                            emailLstto.Clear();
                            emailLstto = null;
                            emailLstbcc.Clear();
                            emailLstbcc = null;

                        }
                        catch (Exception Ex)
                        {
                            // An attendee failure is logged and the item is still saved, with or
                            // without the attendees assigned before the failure.
                            m_objLogFile.LogError(CLASS_NAME, "saveAppoinmentToPST ==> calendar attendees ", Ex);
                        }

                        #endregion

                        #region Set Body
                        try
                        {
                            // The three checks are independent, and each records the text it used
                            // in strBody. A BodyFormat that matches none of them leaves strBody
                            // empty, which triggers the fallback below.
                            if (p_AppointmentObj.BodyFormat == (int)enmBodyFormat.PlainText)
                            {
                                objAppointment.SetBodyContent(p_AppointmentObj.Body, BodyContentType.PlainText);
                                strBody = p_AppointmentObj.Body;
                            }
                            if (p_AppointmentObj.BodyFormat == (int)enmBodyFormat.Html)
                            {
                                objAppointment.SetBodyContent(p_AppointmentObj.HTMLBody, BodyContentType.Html);
                                strBody = p_AppointmentObj.HTMLBody;
                            }
                            if (p_AppointmentObj.BodyFormat == (int)enmBodyFormat.Rtf)
                            {
                                objAppointment.SetBodyContent(p_AppointmentObj.RTFBody, BodyContentType.Rtf);
                                strBody = p_AppointmentObj.RTFBody;
                            }
                        }
                        catch (Exception ex)
                        {
                            m_objLogFile.LogError(CLASS_NAME, "saveAppoinmentToPST", ex);
                        }

                        string currBody = p_AppointmentObj.Body ?? string.Empty;
                        // Any character above 127 causes the plain Body to be written again as
                        // PR_BODY_W in UTF-16 with a terminating null character. This happens
                        // whatever BodyFormat is, using Body and not the HTML or RTF text.
                        if (!string.IsNullOrEmpty(currBody) && currBody.Any(c => c > 127))
                        {
                            objAppointment.SetProperty(new Aspose.Email.Mapi.MapiProperty(Aspose.Email.Mapi.MapiPropertyTag.PR_BODY_W, Encoding.Unicode.GetBytes(currBody + '\0')));

                        }

                        try
                        {

                            // Fallback order is HTML, then plain text, then RTF; the first
                            // non-empty one is used.
                            if (string.IsNullOrEmpty(strBody))
                            {
                                if (!string.IsNullOrEmpty(p_AppointmentObj.HTMLBody)) objAppointment.SetBodyContent(p_AppointmentObj.HTMLBody, BodyContentType.Html);
                                else if (!string.IsNullOrEmpty(p_AppointmentObj.Body))
                                {
                                    if (!string.IsNullOrEmpty(p_AppointmentObj.Body) && p_AppointmentObj.Body.Contains("Spotkanie w aplikacji Microsoft Teams"))
                                    {
                                        // The pattern captures an angle-bracketed link starting
                                        // with the Teams host. Line breaks inside a match are
                                        // removed and the result is trimmed, so a link wrapped
                                        // across lines is joined back into one.
                                        string pattern = @"<(https://teams.microsoft.com[^>]*)>";

                                        // Perform the regex replacement
                                        string replacedTeamsMeetingBody = Regex.Replace(p_AppointmentObj.Body, pattern, match =>
                                        {
                                            // Remove newline characters and trim the match
                                            string cleanedMatch = match.Value.Replace("\n", "").Replace("\r", "").Trim();
                                            return cleanedMatch;
                                        });
                                        objAppointment.SetBodyContent(Regex.Replace(replacedTeamsMeetingBody, "[<>]", " "), BodyContentType.PlainText);
                                    }
                                    else
                                        objAppointment.SetBodyContent(p_AppointmentObj.Body, BodyContentType.PlainText);
                                }
                                else if (!string.IsNullOrEmpty(p_AppointmentObj.RTFBody))
                                {
                                    objAppointment.SetBodyContent(p_AppointmentObj.RTFBody, BodyContentType.Rtf);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            m_objLogFile.LogError(CLASS_NAME, "saveAppoinmentToPST", ex);
                        }
                        #endregion

                        #region Set Categories

                        try
                        {
                            if (!string.IsNullOrEmpty(p_AppointmentObj.Categories))
                            {
                                // Only text containing ';' is split. Each part is trimmed, and
                                // empty parts are kept, so "Red; Blue;" gives "Red", "Blue" and
                                // "".
                                if (p_AppointmentObj.Categories.Contains(";"))
                                {
                                    string[] arrayCateg = p_AppointmentObj.Categories.Split(';');
                                    string[] arrayCategTrim = new string[arrayCateg.Length];

                                    for (int i = 0; i < arrayCateg.Length; i++)
                                    {
                                        try
                                        {
                                            arrayCategTrim[i] = arrayCateg[i].Trim();
                                        }
                                        catch (Exception exTrim)
                                        {
                                            m_objLogFile.LogError(CLASS_NAME, "saveAppoinmentToPST", exTrim);
                                        }
                                    }

                                    // A value with no ';' is stored as a single category,
                                    // untrimmed.
                                    objAppointment.Categories = arrayCategTrim;

                                }
                                else
                                    objAppointment.Categories = new string[] { p_AppointmentObj.Categories };
                            }
                        }
                        catch (Exception ex)
                        {
                            m_objLogFile.LogError(CLASS_NAME, "saveAppoinmentToPST", ex);
                        }


                        #endregion

                        #region Set Busy Status
                        try
                        {
                            // Only the four listed statuses are mapped; any other value leaves the
                            // calendar's busy status as the conversion produced it.
                            switch ((int)p_AppointmentObj.BusyStatus)
                            {
                                case (int)enmBusyStatus.BusyStatus_Free:
                                    objAppointment.BusyStatus = MapiCalendarBusyStatus.Free;
                                    break;

                                case (int)enmBusyStatus.BusyStatus_Busy:
                                    objAppointment.BusyStatus = MapiCalendarBusyStatus.Busy;
                                    break;

                                case (int)enmBusyStatus.BusyStatus_Tentative:
                                    objAppointment.BusyStatus = MapiCalendarBusyStatus.Tentative;
                                    break;

                                case (int)enmBusyStatus.BusyStatus_OutOfOffice:
                                    objAppointment.BusyStatus = MapiCalendarBusyStatus.OutOfOffice;
                                    break;
                            }
                        }
                        catch (Exception ex)
                        {
                            m_objLogFile.LogError(CLASS_NAME, "saveAppoinmentToPST", ex);
                        }
                        #endregion

                        #region Set Reminders
                        // Reminder fields are copied only when ReminderSet is true, with
                        // ReminderMinutesBeforeStart as the delta. IsAllDay is also assigned again
                        // inside this block.
                        if (p_AppointmentObj.ReminderSet == true)
                        {
                            try
                            {
                                objAppointment.IsAllDay = p_AppointmentObj.AllDayEvent;
                                objAppointment.ReminderSet = p_AppointmentObj.ReminderSet;
                                objAppointment.ReminderDelta = p_AppointmentObj.ReminderMinutesBeforeStart;
                            }
                            catch (Exception ex)
                            {
                                m_objLogFile.LogError(CLASS_NAME, "saveAppoinmentToPST", ex);
                            }

                        }
                        #endregion

                        #region Set Sensitivity
                        // Negative values skip the mapping, and values outside the four cases
                        // leave sensitivity unchanged.
                        if (p_AppointmentObj.Sensitivity >= 0)
                        {
                            switch (p_AppointmentObj.Sensitivity)
                            {
                                case (int)MailSensitivity.Normal:
                                    objAppointment.Sensitivity = MapiSensitivity.None;
                                    break;

                                case (int)MailSensitivity.Private:
                                    objAppointment.Sensitivity = MapiSensitivity.Private;
                                    break;

                                case (int)MailSensitivity.Company_Confidential:
                                    objAppointment.Sensitivity = MapiSensitivity.Confidential;
                                    break;

                                case (int)MailSensitivity.Personal:
                                    objAppointment.Sensitivity = MapiSensitivity.Personal;
                                    break;
                            }
                        }
                        // Runs after the switch, so IsPrivate forces Private sensitivity whatever
                        // Sensitivity held, and it also sets the Private property.
                        if (p_AppointmentObj.IsPrivate)
                        {
                            objAppointment.SetProperty(Aspose.Email.Mapi.KnownPropertyList.Private, p_AppointmentObj.IsPrivate);
                            objAppointment.Sensitivity = MapiSensitivity.Private;

                        }
                        #endregion

                        #region Set start and end of appoint

                        // Recurring items skip this block, because their dates were rewritten
                        // above for the constructor and recurrence step. Non-recurring items copy
                        // Start and End only when neither is a sentinel value.
                        if (!p_AppointmentObj.IsRecurring || p_AppointmentObj.RecurrenceObject == null)
                        {
                            if (p_AppointmentObj.Start != DateTime.MinValue && p_AppointmentObj.Start != DateTime.MaxValue)
                            {
                                objAppointment.StartDate = p_AppointmentObj.Start;
                            }
                            if (p_AppointmentObj.End != DateTime.MinValue && p_AppointmentObj.End != DateTime.MaxValue)
                            {
                                objAppointment.EndDate = p_AppointmentObj.End;
                            }

                        }
                        #endregion

                        #region Set response status

                        try
                        {
                            // The response status is written under a raw numeric property tag and
                            // again through KnownPropertyList.ResponseStatus.
                            MapiProperty appointmentReplyTimeProperty = new Aspose.Email.Mapi.MapiProperty(0x802D0003L, BitConverter.GetBytes(p_AppointmentObj.ResponseStatus));
                            objAppointment.SetProperty(appointmentReplyTimeProperty);
                            objAppointment.SetProperty(Aspose.Email.Mapi.KnownPropertyList.ResponseStatus, p_AppointmentObj.ResponseStatus);
                            if (p_AppointmentObj.ReplyTime != DateTime.MinValue)
                            {
                                objAppointment.SetProperty(Aspose.Email.Mapi.KnownPropertyList.AppointmentReplyTime, p_AppointmentObj.ReplyTime);
                            }
                            else
                            {
                                // When ReplyTime is MinValue, the item's CreationTime is used as
                                // the reply time instead.
                                objAppointment.SetProperty(Aspose.Email.Mapi.KnownPropertyList.AppointmentReplyTime, p_AppointmentObj.CreationTime);
                            }
                        }
                        catch (Exception ex)
                        {
                            m_objLogFile.LogError(CLASS_NAME, "saveAppoinmentToPST", ex);
                        }

                        try
                        {
                            // MeetingStatus is written under a raw numeric tag and through
                            // KnownPropertyList.CalendarMeetingStatus, in addition to the byte
                            // form set earlier.
                            MapiProperty meetingStatusProperty = new Aspose.Email.Mapi.MapiProperty(0x80A80003L, BitConverter.GetBytes(p_AppointmentObj.MeetingStatus));
                            objAppointment.SetProperty(meetingStatusProperty);
                            // MeetingStatus goes to the meeting status property; the response
                            // status set above stays as it is.
                            objAppointment.SetProperty(Aspose.Email.Mapi.KnownPropertyList.CalendarMeetingStatus, p_AppointmentObj.MeetingStatus);
                        }
                        catch (Exception ex)
                        {
                            m_objLogFile.LogError(CLASS_NAME, "saveAppoinmentToPST", ex);
                        }

                        #endregion

                        #region Set Attachments

                        // Each attachment is handled in its own try, so a failure is logged and
                        // the loop moves on to the next one.
                        if (p_AppointmentObj.Attachments != null)
                        {
                            foreach (TORTEZA.SysMessagingItems.Attachment mailAtt in p_AppointmentObj.Attachments)
                            {
                                DateTime dtCreationDateTime = mailAtt.CreationTime;
                                DateTime dtLastModifiedDateTime = mailAtt.LastModificationTime;
                                DateTime attachmentLastAccess = DateTime.MinValue;

                                if (mailAtt.FileMetaDataProperties != null)
                                    attachmentLastAccess = mailAtt.FileMetaDataProperties.LastAccessTimeDate;

                                try
                                {
                                    // In-memory bytes are used only when there is no
                                    // Attachment_Path. A non-null path is read from disk with
                                    // File.ReadAllBytes, so a missing file throws and is logged.
                                    if (mailAtt.AsArray != null && mailAtt.Attachment_Path == null)
                                    {
                                        objAppointment.Attachments.Add(mailAtt.FileName, mailAtt.AsArray);
                                    }
                                    else
                                    {
                                        if (mailAtt.Attachment_Path != null)
                                        {
                                            byte[] Att_ByteValue = File.ReadAllBytes(mailAtt.Attachment_Path);
                                            objAppointment.Attachments.Add(mailAtt.FileName, Att_ByteValue);
                                        }
                                    }
                                    // Each timestamp is written only when it is not a sentinel,
                                    // and it goes to the last attachment in the collection, found
                                    // by index Count - 1.
                                    if (dtCreationDateTime != DateTime.MinValue && dtCreationDateTime != DateTime.MaxValue)
                                    {
                                        byte[] objCreationTime = convertDateTime(dtCreationDateTime);
                                        MapiProperty objVersiosPropertyCreationTime = new MapiProperty(MapiPropertyTag.PR_CREATION_TIME, objCreationTime);
                                        objAppointment.Attachments[objAppointment.Attachments.Count - 1].SetProperty(objVersiosPropertyCreationTime);
                                    }
                                    if (dtLastModifiedDateTime != DateTime.MinValue && dtLastModifiedDateTime != DateTime.MaxValue)
                                    {
                                        byte[] objModificationTime = convertDateTime(dtLastModifiedDateTime);
                                        MapiProperty objVersiosPropertyModificationTime = new MapiProperty(MapiPropertyTag.PR_LAST_MODIFICATION_TIME, objModificationTime);
                                        objAppointment.Attachments[objAppointment.Attachments.Count - 1].SetProperty(objVersiosPropertyModificationTime);
                                    }

                                    if (attachmentLastAccess != DateTime.MinValue && attachmentLastAccess != DateTime.MaxValue)
                                    {
                                        byte[] arrLastAccessTime = convertDateTime(attachmentLastAccess);
                                        MapiProperty lastaccesstimeProperty = new MapiProperty(MapiPropertyTag.PR_LAST_ACCESS_TIME, arrLastAccessTime);
                                        objAppointment.Attachments[objAppointment.Attachments.Count - 1].SetProperty(lastaccesstimeProperty);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    m_objLogFile.LogError(CLASS_NAME, "saveAppoinmentToPST", ex);
                                }
                            }
                        }
                        #endregion

                        //Converting Start and End Time to UTC if it is non-reccuring
                        if (!p_AppointmentObj.IsRecurring || p_AppointmentObj.RecurrenceObject == null)
                        {
                            try
                            {
                                // For non-recurring items, ToUniversalTime converts Local and
                                // Unspecified values as local time and leaves Utc values
                                // unchanged. For example, 10:00 local at UTC+2 becomes 08:00.
                                if (objAppointment.StartDate != DateTime.MinValue)
                                    objAppointment.StartDate = objAppointment.StartDate.ToUniversalTime();

                                if (objAppointment.EndDate != DateTime.MinValue)
                                    objAppointment.EndDate = objAppointment.EndDate.ToUniversalTime();
                            }
                            catch (Exception ex)
                            {
                                m_objLogFile.LogError(CLASS_NAME, "saveAppoinmentToPST", ex);
                            }
                        }

                        try
                        {
                            // The folder is switched to the appointment container class only for
                            // the duration of the add; a failure to switch is ignored.
                            folder.ChangeContainerClass("IPF.Appointment");
                        }
                        catch
                        {
                            //do nothing

                        }
                        //Set item class
                        objAppointment.SetProperty(new MapiProperty(MapiPropertyTag.PR_MESSAGE_CLASS,
                                            Encoding.UTF8.GetBytes("IPM.APPOINTMENT")));

                        //Adding appointment item to parent
                        folder.AddMapiMessageItem(objAppointment);

                        //Restore back the container class
                        try
                        {
                            // Restores the class saved before any changes; this step does not run
                            // if AddMapiMessageItem throws.
                            folder.ChangeContainerClass(originalFolderContainerClass);
                        }
                        catch
                        {
                            //do nothing
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure the method forces a garbage collection, logs the error and returns
                // false, and the finally block below still disposes what was created.
                GC.Collect();
                m_objLogFile.LogError(CLASS_NAME, "saveAppoinmentToPST", ex);
                return false;

            }
            finally
            {
                try
                {
                    // Attendees and recipients are cleared before disposal. Errors during cleanup
                    // are swallowed and cannot change the return value.
                    if (objAppointment != null)
                    {
                        objAppointment.Attendees = null;
                        objAppointment.Dispose();
                        objAppointment = null;
                    }
                    if (objMailMeaage != null)
                    {
                        objMailMeaage.Dispose();
                    }
                    if (objMapiMessage != null)
                    {
                        objMapiMessage.Recipients?.Clear();
                        objMapiMessage.Dispose();
                    }

                    replTo = null;
                    objAsposeAppointment = null;
                    objAsposeMapiRecipientCollection = null;
                    objMailAddtessCollections = null;
                    folder = null;


                }
                catch (Exception)
                {

                }
            }

            // Reached after the finally block when nothing escaped the outer try, including the
            // ICS route and the null item or folder cases.
            return true;
        }





        /// <summary>
        /// Computes a per-item output name for multi-part export, redirects
        /// p_objParams.DestinationFolderPath to the custodian folder returned by ValidatePath, and
        /// records which output name each source was mapped to. Nothing is written to the PST here.
        /// </summary>
        private void MultiExportProcess(GenericMessageItem p_item, CreateParams p_objParams)
        {
            string strOutputPSTPath = string.Empty;
            string strCustodianFolder = string.Empty;
            string itemEntryId = string.Empty;
            string itemSourceFilePath = string.Empty;
            string fileNameWithComputedSuffix = string.Empty;

            // Only appointments and IPM_NOTE mail fill in the source path and reader ID. Every
            // other class leaves both empty, so the name reduces to the case and job titles
            // followed by a trailing underscore.
            switch (p_item.m_objIPMClassType)
            {
                case IPMClassType.IPM_APPOINTMENT:
                    AppointmentItem appointmentItem = (AppointmentItem)p_item;
                    itemSourceFilePath = appointmentItem.SourceFilePath;
                    itemEntryId = appointmentItem.Appointment_ID.m_objFolderID.m_objMailboxId.m_strReaderID;
                    break;

                case IPMClassType.AccountTasks:
                    break;

                case IPMClassType.IPM_TASK:
                    break;

                case IPMClassType.Notification:
                    break;

                case IPMClassType.IPM_CONTACT:
                    break;

                case IPMClassType.OutlookInfoAlert:
                    break;

                case IPMClassType.IPM_NOTE:
                    Mail item = (Mail)p_item;
                    itemSourceFilePath = item.SourceFilePath;
                    itemEntryId = item.m_objMailID.m_objFolderID.m_objMailboxId.m_strReaderID;
                    break;

                case IPMClassType.MailNote:
                    break;

                case IPMClassType.MailUnknown:
                    break;

                case IPMClassType.HTTPMail:
                    break;

                case IPMClassType.MailSMS:
                    break;
            }

            if (!string.IsNullOrEmpty(itemSourceFilePath))
            {
                // For example, case "CaseA", job "Job1", source "C:\data\inbox.pst" and reader ID
                // "R7" give "CaseA_Job1_inbox_R7".
                fileNameWithComputedSuffix = m_CaseTitle + "_" + m_ExportJobTitle + "_" + Path.GetFileNameWithoutExtension(itemSourceFilePath) + "_" + itemEntryId;
            }
            else
            {
                fileNameWithComputedSuffix = m_CaseTitle + "_" + m_ExportJobTitle + "_" + itemEntryId;
            }

            // ValidatePath builds the output PST path and the custodian folder from the current
            // destination and the computed name.
            ValidatePath(p_objParams.DestinationFolderPath, fileNameWithComputedSuffix, out strOutputPSTPath, out strCustodianFolder);
            // This overwrites the caller's DestinationFolderPath, so later calls that pass the
            // same params start from the custodian folder.
            p_objParams.DestinationFolderPath = strCustodianFolder;

            // The CSV destination is set once, from the directory of the first non-empty output
            // path, and later calls keep it.
            if (string.IsNullOrEmpty(m_DestinationMutliPartExportCSV) && !string.IsNullOrEmpty(strOutputPSTPath))
            {
                m_DestinationMutliPartExportCSV = Path.GetDirectoryName(strOutputPSTPath);
            }

            string srcPath = string.Empty;

            // The mapping key is the source file path, or the reader ID when there is no path.
            if (!string.IsNullOrEmpty(itemSourceFilePath))
                srcPath = itemSourceFilePath;
            else
                srcPath = itemEntryId;

            // A key that is already present keeps its first name, so duplicates do not throw, and
            // nothing is recorded while the pool is null.
            if (m_mappingPoolForMultiExprt != null && !m_mappingPoolForMultiExprt.ContainsKey(srcPath))
            {
                m_mappingPoolForMultiExprt.Add(srcPath, fileNameWithComputedSuffix);
            }
        }

        /// <summary>
        /// Returns true when ICSPath loads as an Aspose calendar and false for any exception, which
        /// is logged.
        /// </summary>
        private bool checkForICSFile(AppointmentItem p_AppointmentObj)
        {
            const string FUNCTION_NAME = "checkForICSFile";
            bool isValidPath = false;
            try
            {

                // The loaded appointment is only a check and is not used; a missing, null or
                // unreadable path makes Load throw.
                Aspose.Email.Calendar.Appointment obj = Aspose.Email.Calendar.Appointment.Load(p_AppointmentObj.ICSPath);
                isValidPath = true;
            }
            catch (Exception ex)
            {
                isValidPath = false;
                m_objLogFile.LogError(CLASS_NAME, FUNCTION_NAME, ex);

            }
            return isValidPath;
        }
        #endregion
    }
}
