/*
 * Writes calendar appointments into a PST folder through Aspose.Email and prepares naming data for
 * item export. saveAppoinmentToPST first tries to import the item's ICS file as it is. Only when
 * that import does not succeed does it build a MapiCalendar field by field from the
 * AppointmentItem: sender, attendees, body, categories, busy status, reminder, sensitivity, dates,
 * response and meeting status, and attachments. It then adds that item to the folder while the
 * folder's container class is switched to IPF.Appointment. PrepareItemExport derives a display
 * name from FilePrefix, ExportId and the item's source path and reader ID, rewrites the
 * destination folder path, fills OutputDirectory once and records the name in FileNameMap.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Aspose.Email.Calendar;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;

using TORTEZA.MessagingHelper;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using Logger;


using System.Threading.Tasks;

using Aspose.Email;


partial class AsposePstWriter : PSTWriter.PSTWriter
{
    /// <summary>
    /// Returns false only when an exception reaches the outer catch. If the appointment or the
    /// resolved folder is null, nothing is written and true is still returned. The passed item is
    /// changed in place: for recurring items Start and End are moved onto the recurrence dates, and
    /// SenderEmailAddress loses trailing semicolons.
    /// </summary>
    private bool saveAppoinmentToPST(AppointmentItem p_AppointmentObj, string p_FolderPath, FolderType p_FolderType, PersonalStorage object_PersonalStorge, CreateParams p_objParams = null)
    {

        #region Declarations
        string l_strLocation = string.Empty;
        string l_strSubject = string.Empty;
        string l_strMessageBody = string.Empty;
        string l_strCalenderFile = string.Empty;

        // These sentinels reach the Aspose appointment unchanged when the item's own start or end
        // is MinValue or MaxValue.
        DateTime l_dteAppointmentStart = DateTime.MinValue;
        DateTime l_dteAppointmentEnd = DateTime.MaxValue;
        MapiCalendar calenderObj = null;
        FolderInfo l_objAsposeFolder = null;
        Aspose.Email.Calendar.Appointment l_AsposeAppointment = null;
        MapiRecipientCollection recipCollection = new MapiRecipientCollection();
        // Stays empty and is only the attendee collection given to the Aspose appointment; real
        // attendees are attached later through MapiCalendarAttendees.
        MailAddressCollection removeU = new MailAddressCollection();
        MailMessage mailMessage = null;
        MapiMessage messageObj = null;
        MailAddressCollection attendees = null;
        MailManipulator l_objMailManipulator = null;
        string containerclass = null;
        // Becomes true only after the ICS content has been added to the folder; while it is false,
        // the manual build below runs instead.
        bool ICSFileCheck = false;
        bool IsAssignPrivate = false;
        #endregion
        try
        {
            // Folder resolution happens before the null checks, so an exception here goes to the
            // outer catch and the method returns false.
            l_objAsposeFolder = createAsposeFolder(p_FolderPath, p_FolderType, object_PersonalStorge);
            if (p_AppointmentObj != null && l_objAsposeFolder != null)
            {
                // Saved so the folder's original container class can be put back after the
                // calendar item is added.
                containerclass = l_objAsposeFolder.ContainerClass;
                if (!string.IsNullOrEmpty(p_AppointmentObj.ICSPath) && File.Exists(p_AppointmentObj.ICSPath))
                {
                    try
                    {
                        // The whole ICS import is one attempt. A load, conversion or add failure
                        // is swallowed without logging, ICSFileCheck stays false, and the item is
                        // then built by hand from its fields.
                        Aspose.Email.Calendar.Appointment l_objAppointmentICS = Aspose.Email.Calendar.Appointment.Load(p_AppointmentObj.ICSPath);
                        Aspose.Email.MailMessage ml = new Aspose.Email.MailMessage();
                        ml.AddAlternateView(l_objAppointmentICS.RequestApointment());
                        Aspose.Email.Mapi.MapiMessage MapiMessage = Aspose.Email.Mapi.MapiMessage.FromMailMessage(ml);
                        l_objAsposeFolder.AddMessage(MapiMessage);
                        ICSFileCheck = true;
                    }
                    catch (Exception exx) { }
                }
                if (!ICSFileCheck)
                {
                    #region ASPOSE API

                    // For a recurring item, each valid start or end keeps its time of day but
                    // takes the date of the recurrence start or end. Example: a start at 09:30 on
                    // day D, with a recurrence start on day R, becomes day R at 09:30. The value
                    // from before this change goes to the Aspose appointment. The changed value
                    // stays on the item, but the explicit date section further down is skipped for
                    // recurring items.
                    if (p_AppointmentObj.IsRecurring && p_AppointmentObj.RecurrenceObject != null)
                    {
                        if (p_AppointmentObj.Start != DateTime.MaxValue && p_AppointmentObj.Start != DateTime.MinValue)
                        {
                            l_dteAppointmentStart = p_AppointmentObj.Start;
                            p_AppointmentObj.Start = new DateTime(p_AppointmentObj.RecurrenceObject.RecurrenceStartDate.Year, p_AppointmentObj.RecurrenceObject.RecurrenceStartDate.Month, p_AppointmentObj.RecurrenceObject.RecurrenceStartDate.Day, p_AppointmentObj.Start.Hour, p_AppointmentObj.Start.Minute, p_AppointmentObj.Start.Second);
                        }
                        if (p_AppointmentObj.End != DateTime.MaxValue && p_AppointmentObj.End != DateTime.MinValue)
                        {
                            l_dteAppointmentEnd = p_AppointmentObj.End;
                            p_AppointmentObj.End = new DateTime(p_AppointmentObj.RecurrenceObject.RecurrenceEndDate.Year, p_AppointmentObj.RecurrenceObject.RecurrenceEndDate.Month, p_AppointmentObj.RecurrenceObject.RecurrenceEndDate.Day, p_AppointmentObj.End.Hour, p_AppointmentObj.End.Minute, p_AppointmentObj.End.Second);
                        }
                    }
                    else
                    {
                        // A non-recurring item passes its start and end through unchanged whenever
                        // they are not MinValue or MaxValue.
                        if (p_AppointmentObj.Start != DateTime.MaxValue && p_AppointmentObj.Start != DateTime.MinValue)
                        {
                            l_dteAppointmentStart = p_AppointmentObj.Start;
                        }
                        if (p_AppointmentObj.End != DateTime.MaxValue && p_AppointmentObj.End != DateTime.MinValue)
                        {
                            l_dteAppointmentEnd = p_AppointmentObj.End;
                        }
                    }
                    if (!string.IsNullOrEmpty(p_AppointmentObj.Location))
                    {
                        l_strLocation = p_AppointmentObj.Location;
                    }
                    string strOrg = string.Empty;
                    Aspose.Email.MailAddress senderAddess = null;
                    try
                    {
                        // Sender resolution. An organizer that contains "CN" is never used.
                        // Otherwise trailing semicolons are trimmed and an organizer with "@"
                        // becomes the address. Without "@", SenderEmailAddress is preferred, with
                        // SenderName or else the organizer text as the display name; failing that,
                        // the organizer text itself is the address. Any exception leaves
                        // senderAddess null.
                        strOrg = p_AppointmentObj.Organizer;
                        if (!string.IsNullOrEmpty(strOrg) && !strOrg.Contains("CN"))
                        {
                            strOrg = strOrg.TrimEnd(';');
                            if (strOrg.Contains("@"))
                                senderAddess = new Aspose.Email.MailAddress(strOrg, p_AppointmentObj.SenderName, true);
                            else if (!string.IsNullOrEmpty(p_AppointmentObj.SenderEmailAddress))
                            {
                                p_AppointmentObj.SenderEmailAddress = p_AppointmentObj.SenderEmailAddress.TrimEnd(';');
                                if (!string.IsNullOrEmpty(p_AppointmentObj.SenderName))
                                    senderAddess = new Aspose.Email.MailAddress(p_AppointmentObj.SenderEmailAddress, p_AppointmentObj.SenderName, true);
                                else
                                    senderAddess = new Aspose.Email.MailAddress(p_AppointmentObj.SenderEmailAddress, strOrg, true);
                            }
                            else
                            {
                                senderAddess = new Aspose.Email.MailAddress(strOrg, p_AppointmentObj.SenderName, true);
                            }
                        }
                        else if (!string.IsNullOrEmpty(p_AppointmentObj.SenderEmailAddress))
                        {
                            p_AppointmentObj.SenderEmailAddress = p_AppointmentObj.SenderEmailAddress.TrimEnd(';');
                            senderAddess = new Aspose.Email.MailAddress(p_AppointmentObj.SenderEmailAddress, p_AppointmentObj.SenderName, true);
                        }
                    }
                    catch (Exception exception) { }
                    // At this point only location, times and sender come from the item. Subject,
                    // body and attendees are set on the calendar object further down.
                    l_AsposeAppointment = new Aspose.Email.Calendar.Appointment(l_strLocation, null, l_strMessageBody, l_dteAppointmentStart, l_dteAppointmentEnd, senderAddess, removeU);
                    l_AsposeAppointment.Flags = Aspose.Email.Calendar.AppointmentFlags.None;
                    mailMessage = new Aspose.Email.MailMessage();
                    mailMessage.AddAlternateView(l_AsposeAppointment.RequestApointment());
                    // The request appointment travels through a MailMessage alternate view because
                    // the MapiMessage is produced from that mail message and then turned into a
                    // calendar item.
                    messageObj = Aspose.Email.Mapi.MapiMessage.FromMailMessage(mailMessage);
                    // Passed by ref, so the helper can replace messageObj before it is turned into
                    // a calendar item.
                    SetAppointmentCalenderMapiFields(p_AppointmentObj, ref messageObj);


                    // If the converted item is not a MapiCalendar, the cast throws and the outer
                    // catch returns false.
                    calenderObj = (MapiCalendar)messageObj.ToMapiMessageItem();
                    try
                    {
                        // Meeting status is written here as raw bytes and written again in the
                        // meeting status section below. A failure here is ignored without logging.
                        calenderObj.SetProperty(Aspose.Email.Mapi.KnownPropertyList.CalendarMeetingStatus, BitConverter.GetBytes(p_AppointmentObj.MeetingStatus));
                    }
                    catch (Exception exception) { }

                    // Passed by ref, so the helper can replace calenderObj. It runs before the
                    // sensitivity and private sections, which can set Sensitivity afterwards.
                    CheckForAssignPrivateFlag(ref calenderObj, p_AppointmentObj);

                    calenderObj.Subject = p_AppointmentObj.Subject;
                    calenderObj.IsAllDay = p_AppointmentObj.AllDayEvent;
                    #region Recipients
                    try
                    {
                        // One list per recipient kind, each shared by both sources of that kind.
                        // To and RequiredAttendees go as MAPI_TO, CC and OptionalAttendees as
                        // MAPI_CC, and BCC and Resources as MAPI_BCC, so both calls of a kind
                        // receive the same list.
                        List<string> optionalList = new List<string>();
                        List<string> reqList = new List<string>();
                        List<string> resourceList = new List<string>();
                        MapiCalendarAttendees attendeeApp = new MapiCalendarAttendees();
                        if (!string.IsNullOrEmpty(p_AppointmentObj.To))
                        {
                            AddRecipienttoList(p_AppointmentObj.To, MapiRecipientType.MAPI_TO, ref attendeeApp, reqList);
                        }
                        if (!string.IsNullOrEmpty(p_AppointmentObj.CC))
                        {
                            AddRecipienttoList(p_AppointmentObj.CC, MapiRecipientType.MAPI_CC, ref attendeeApp, optionalList);
                        }
                        if (!string.IsNullOrEmpty(p_AppointmentObj.BCC))
                        {
                            AddRecipienttoList(p_AppointmentObj.BCC, MapiRecipientType.MAPI_BCC, ref attendeeApp, resourceList);
                        }

                        if (!string.IsNullOrEmpty(p_AppointmentObj.RequiredAttendees))
                        {
                            AddRecipienttoList(p_AppointmentObj.RequiredAttendees, MapiRecipientType.MAPI_TO, ref attendeeApp, reqList);
                        }
                        if (!string.IsNullOrEmpty(p_AppointmentObj.OptionalAttendees))
                        {
                            AddRecipienttoList(p_AppointmentObj.OptionalAttendees, MapiRecipientType.MAPI_CC, ref attendeeApp, optionalList);
                        }
                        if (!string.IsNullOrEmpty(p_AppointmentObj.Resources))
                        {
                            AddRecipienttoList(p_AppointmentObj.Resources, MapiRecipientType.MAPI_BCC, ref attendeeApp, resourceList);
                        }

                        if (attendeeApp != null)
                        {
                            // The attendee set replaces whatever the calendar object held. Any
                            // exception in this block is logged, and the item is still written
                            // without attendees.
                            calenderObj.Attendees = attendeeApp;
                        }
                        optionalList.Clear();
                        optionalList = null;
                        reqList.Clear();
                        reqList = null;
                        resourceList.Clear();
                        resourceList = null;
                    }
                    catch (Exception exceptions) { ErrorLogger.LogError("ASPOSEWriter", "saveAppoinmentToPST ==> calendar attendees " ,exceptions); }

                    #endregion
                    #region Properties
                    try
                    {
                        // BodyFormat selects the body: 1 is plain text, 2 is HTML and 3 is RTF.
                        // The chosen text is kept in l_strMessageBody so the fallback below can
                        // tell whether a body was set.
                        if (p_AppointmentObj.BodyFormat == 1)
                        {
                            calenderObj.SetBodyContent(p_AppointmentObj.Body, Aspose.Email.Mapi.BodyContentType.PlainText);
                            l_strMessageBody = p_AppointmentObj.Body;
                        }
                        if (p_AppointmentObj.BodyFormat == 2)
                        {
                            calenderObj.SetBodyContent(p_AppointmentObj.HTMLBody, Aspose.Email.Mapi.BodyContentType.Html);
                            l_strMessageBody = p_AppointmentObj.HTMLBody;
                        }
                        if (p_AppointmentObj.BodyFormat == 3)
                        {
                            calenderObj.SetBodyContent(p_AppointmentObj.RTFBody, Aspose.Email.Mapi.BodyContentType.Rtf);
                            l_strMessageBody = p_AppointmentObj.RTFBody;
                        }
                    }
                    catch (Exception exception) { ErrorLogger.LogError("ASPOSEWriter", "saveAppoinmentToPST",exception); }
                    try
                    {
                        // Runs when the BodyFormat is another value or the chosen body was empty.
                        // The first non-empty body wins, in the order HTML, plain text, RTF.
                        if (string.IsNullOrEmpty(l_strMessageBody))
                        {
                            if (!string.IsNullOrEmpty(p_AppointmentObj.HTMLBody))
                                calenderObj.SetBodyContent(p_AppointmentObj.HTMLBody, Aspose.Email.Mapi.BodyContentType.Html);
                            else if (!string.IsNullOrEmpty(p_AppointmentObj.Body))
                                calenderObj.SetBodyContent(p_AppointmentObj.Body, Aspose.Email.Mapi.BodyContentType.PlainText);
                            else if (!string.IsNullOrEmpty(p_AppointmentObj.RTFBody))
                            {
                                calenderObj.SetBodyContent(p_AppointmentObj.RTFBody, Aspose.Email.Mapi.BodyContentType.Rtf);
                            }
                        }
                    }
                    catch (Exception exception) { ErrorLogger.LogError("ASPOSEWriter", "saveAppoinmentToPST",exception); }
                    // Empty unless the item had a location, because l_strLocation defaults to an
                    // empty string.
                    calenderObj.Location = l_strLocation;
                    #region OutlookCategories
                    try
                    {
                        if (!string.IsNullOrEmpty(p_AppointmentObj.Categories))
                        {
                            // Splits on semicolons and trims each part, so "Red; Blue" becomes
                            // "Red" and "Blue". A trailing semicolon, as in "A;", leaves an empty
                            // last entry. Text with no semicolon becomes a single category as
                            // given.
                            if (p_AppointmentObj.Categories.Contains(";"))
                            {
                                string[] arrOutlookCategories = p_AppointmentObj.Categories.Split(';');
                                string[] arrOATrim = new string[arrOutlookCategories.Length];
                                for (int i = 0; i < arrOutlookCategories.Length; i++)
                                {
                                    try
                                    {
                                        arrOATrim[i] = arrOutlookCategories[i].Trim();
                                    }
                                    catch (Exception exception) { ErrorLogger.LogError("ASPOSEWriter", "saveAppoinmentToPST",exception); }
                                }
                                calenderObj.Categories = arrOATrim;
                            }
                            else
                                calenderObj.Categories = new string[] { p_AppointmentObj.Categories };
                        }
                    }
                    catch (Exception exception) { ErrorLogger.LogError("ASPOSEWriter", "saveAppoinmentToPST",exception); }
                    #endregion
                    #region BusyStatus

                    try
                    {
                        // Values 0 to 3 map to Free, Tentative, Busy and OutOfOffice. Any other
                        // value leaves the busy status the calendar object already had.
                        switch (p_AppointmentObj.BusyStatus)
                        {
                            case 0:
                                calenderObj.BusyStatus = MapiCalendarBusyStatus.Free;
                                break;
                            case 1:
                                calenderObj.BusyStatus = MapiCalendarBusyStatus.Tentative;
                                break;
                            case 2:
                                calenderObj.BusyStatus = MapiCalendarBusyStatus.Busy;
                                break;
                            case 3:
                                calenderObj.BusyStatus = MapiCalendarBusyStatus.OutOfOffice;
                                break;
                            default:
                                break;
                        }
                    }
                    catch (Exception exception)
                    {
                        ErrorLogger.LogError("ASPOSEWriter", "saveAppoinmentToPST",exception);
                    }
                    #endregion
                    #region ReminderSet
                    // Reminder fields are written only when ReminderSet is true. ReminderDelta
                    // takes the item's minutes before start.
                    if (p_AppointmentObj.ReminderSet)
                    {
                        try
                        {
                            calenderObj.IsAllDay = p_AppointmentObj.AllDayEvent;
                            calenderObj.ReminderSet = p_AppointmentObj.ReminderSet;
                            calenderObj.ReminderDelta = p_AppointmentObj.ReminderMinutesBeforeStart;

                        }
                        catch (Exception exception) { ErrorLogger.LogError("ASPOSEWriter", "saveAppoinmentToPST",exception); }
                    }
                    #endregion
                    #region PR_SENSITIVITY
                    // Values 0 to 3 map to None, Personal, Private and Confidential. Other
                    // non-negative values, and negative ones, leave Sensitivity as it was.
                    if (p_AppointmentObj.Sensitivity >= 0)
                    {
                        switch (p_AppointmentObj.Sensitivity)
                        {
                            case 0:
                                calenderObj.Sensitivity = MapiSensitivity.None;
                                break;
                            case 1:
                                calenderObj.Sensitivity = MapiSensitivity.Personal;
                                break;
                            case 2:
                                calenderObj.Sensitivity = MapiSensitivity.Private;
                                break;
                            case 3:
                                calenderObj.Sensitivity = MapiSensitivity.Confidential;
                                break;
                            default:
                                break;
                        }
                    }
                    #endregion
                    #region Private
                    // Runs after the sensitivity switch, so a private item always ends as Private
                    // whatever Sensitivity said.
                    if (p_AppointmentObj.IsPrivate)
                    {
                        calenderObj.SetProperty(Aspose.Email.Mapi.KnownPropertyList.Private, p_AppointmentObj.IsPrivate);
                        calenderObj.Sensitivity = MapiSensitivity.Private;
                    }
                    #endregion

                    #region Dates

                    // Only non-recurring items get explicit dates here, and only valid ones.
                    // Values left at MinValue are then skipped by the UTC conversion below.
                    if (!p_AppointmentObj.IsRecurring || p_AppointmentObj.RecurrenceObject == null)
                    {
                        if (p_AppointmentObj.Start != DateTime.MinValue && p_AppointmentObj.Start != DateTime.MaxValue)
                        {

                            calenderObj.StartDate = p_AppointmentObj.Start;
                        }

                        if (p_AppointmentObj.End != DateTime.MinValue && p_AppointmentObj.End != DateTime.MaxValue)
                        {
                            calenderObj.EndDate = p_AppointmentObj.End;
                        }
                    }


                    #endregion

                    #region Response status
                    try
                    {
                        // ResponseStatus is written twice: once as raw bytes under a numeric tag,
                        // and once through the known property list.
                        Aspose.Email.Mapi.MapiProperty prop = new Aspose.Email.Mapi.MapiProperty(0x802D0003L, BitConverter.GetBytes(p_AppointmentObj.ResponseStatus));
                        calenderObj.SetProperty(prop);
                        calenderObj.SetProperty(Aspose.Email.Mapi.KnownPropertyList.ResponseStatus, p_AppointmentObj.ResponseStatus);
                        // A reply time of MinValue is treated as unset, and CreationTime is used
                        // in its place.
                        if (p_AppointmentObj.ReplyTime != DateTime.MinValue)
                            calenderObj.SetProperty(Aspose.Email.Mapi.KnownPropertyList.AppointmentReplyTime, p_AppointmentObj.ReplyTime);
                        else
                        {
                            calenderObj.SetProperty(Aspose.Email.Mapi.KnownPropertyList.AppointmentReplyTime, p_AppointmentObj.CreationTime);
                        }
                    }
                    catch (Exception exception) { ErrorLogger.LogError("ASPOSEWriter", "saveAppoinmentToPST",exception); }
                    #endregion
                    #region Meeting status
                    try
                    {
                        // Meeting status, like the response status, is written both under a
                        // numeric tag as bytes and through the known property list.
                        Aspose.Email.Mapi.MapiProperty prop1In = new Aspose.Email.Mapi.MapiProperty(0x80A80003L, BitConverter.GetBytes(p_AppointmentObj.MeetingStatus));
                        calenderObj.SetProperty(prop1In);
                        calenderObj.SetProperty(Aspose.Email.Mapi.KnownPropertyList.CalendarMeetingStatus, p_AppointmentObj.MeetingStatus);

                    }
                    catch (Exception exception) { ErrorLogger.LogError("ASPOSEWriter", "saveAppoinmentToPST",exception); }
                    #endregion
                    #region Attachments
                    if (p_AppointmentObj.Attachments != null)
                    {
                        // Attachments are handled one at a time. An exception, such as a failed
                        // file read, is logged and the loop moves on to the next item.
                        foreach (TORTEZA.SysMessagingItems.Attachment item in p_AppointmentObj.Attachments)
                        {
                            DateTime creationTime = item.CreationTime;
                            DateTime modificationTime = item.LastModificationTime;
                            DateTime accessTime;
                            // Defaults to MinValue, so without metadata the access time check
                            // below skips it.
                            accessTime = new DateTime();
                            if (item.FileMetaDataProperties != null)
                                accessTime = item.FileMetaDataProperties.LastAccessTimeDate;
                            try
                            {
                                // In-memory bytes are used only when there is no path. A path is
                                // always read from disk, even when bytes are also present.
                                if (item.AsArray != null && item.Attachment_Path == null)
                                { calenderObj.Attachments.Add(item.FileName, item.AsArray); }
                                else
                                {
                                    if (item.Attachment_Path != null)
                                    {
                                        byte[] file = File.ReadAllBytes(item.Attachment_Path);
                                           calenderObj.Attachments.Add(item.FileName, file);
                                    }
                                    else
                                        continue;
                                }
                                // Each timestamp is written as file-time bytes, and only when it
                                // is not MinValue or MaxValue.
                                if (creationTime != DateTime.MinValue && creationTime != DateTime.MaxValue)
                                {
                                    byte[] _date = ToFileTimeBytes(creationTime);
                                    Aspose.Email.Mapi.MapiProperty prop1 = new Aspose.Email.Mapi.MapiProperty(Aspose.Email.Mapi.MapiPropertyTag.PR_CREATION_TIME, _date);
                                    // These timestamps go on the attachment that was added last.
                                    // An item with neither content nor path was skipped above,
                                    // so they never land on an earlier attachment.
                                    calenderObj.Attachments[calenderObj.Attachments.Count - 1].SetProperty(prop1);
                                }
                                if (modificationTime != DateTime.MinValue && modificationTime != DateTime.MaxValue)
                                {
                                    byte[] _date = ToFileTimeBytes(modificationTime);
                                    Aspose.Email.Mapi.MapiProperty prop1 = new Aspose.Email.Mapi.MapiProperty(Aspose.Email.Mapi.MapiPropertyTag.PR_LAST_MODIFICATION_TIME, _date);
                                    calenderObj.Attachments[calenderObj.Attachments.Count - 1].SetProperty(prop1);
                                }
                                if (accessTime != DateTime.MinValue && accessTime != DateTime.MaxValue)
                                {
                                    byte[] _date = ToFileTimeBytes(accessTime);
                                    Aspose.Email.Mapi.MapiProperty prop1 = new Aspose.Email.Mapi.MapiProperty(Aspose.Email.Mapi.MapiPropertyTag.PR_LAST_ACCESS_TIME, _date);
                                    calenderObj.Attachments[calenderObj.Attachments.Count - 1].SetProperty(prop1);
                                }

                            }
                            catch (Exception exception) { ErrorLogger.LogError("ASPOSEWriter", "saveAppoinmentToPST",exception); }
                        }

                    }
                    #endregion
                    // Converts the non-recurring start and end to UTC. DateTime.ToUniversalTime
                    // treats values of Local or Unspecified kind as local time and leaves Utc
                    // values unchanged.
                    if (!p_AppointmentObj.IsRecurring || p_AppointmentObj.RecurrenceObject == null)
                    {
                        try
                        {
                            if (calenderObj.StartDate != DateTime.MinValue) calenderObj.StartDate = calenderObj.StartDate.ToUniversalTime();
                            if (calenderObj.EndDate != DateTime.MinValue) calenderObj.EndDate = calenderObj.EndDate.ToUniversalTime();
                        }
                        catch (Exception exception) { ErrorLogger.LogError("ASPOSEWriter", "saveAppoinmentToPST",exception); }
                    }
                    #endregion
                    #endregion

                    try
                    {
                        // The item is added while the folder is typed as an appointment folder.
                        // Failures of either class change are ignored, and the add still goes
                        // ahead.
                        l_objAsposeFolder.ChangeContainerClass("IPF.Appointment");
                    }
                    catch
                    {
                    }
                    // An exception from this add goes to the outer catch and skips the restore
                    // below.
                    l_objAsposeFolder.AddMapiMessageItem(calenderObj);

                    try
                    {
                        // Restores the container class saved before the switch.
                        l_objAsposeFolder.ChangeContainerClass(containerclass);
                    }
                    catch
                    {
                    }
                }
            }
        }
        catch (Exception exp)
        {
            // The calendar object is disposed only on failure. The failure is then logged and
            // false is returned.
            if (calenderObj != null) calenderObj.Dispose();
            calenderObj = null;
            GC.Collect();
            ErrorLogger.LogError("ASPOSEWriter", "saveAppoinmentToPST",exp);
            return false;
        }
        return true;
    }
    /// <summary>
    /// Only Appointment and Mail items supply a source path and reader ID. For every other class
    /// both stay empty, and the display name is just the prefix key. The reader ID lookup walks a
    /// chain of nested IDs with no catch, so a null link there throws to the caller.
    /// </summary>
    private void PrepareItemExport(GenericMessageItem p_objParent, CreateParams p_objParams)
    {
        string l_strDisplayName = string.Empty;
        string l_strDestinationFilePath = string.Empty;
        string l_strSourceFilePath = string.Empty;
        string l_strSourceFilePathID = string.Empty;
        string l_strFolderPath = string.Empty;
        // Every display name starts with FilePrefix and ExportId joined by underscores, for
        // example "EXP_7_".
        string l_strIntermediateKey = FilePrefix + "_" + ExportId + "_";
        switch (p_objParent.m_objIPMClassType)
        {
            case IPMClassType.Appointment:
                AppointmentItem l_objAppointment = (AppointmentItem)p_objParent;
                l_strSourceFilePath = l_objAppointment.SourceFilePath;
                l_strSourceFilePathID = l_objAppointment.Appointment_ID.m_objFolderID.m_objMailboxId.m_strReaderID;
                break;
            case IPMClassType.Contact:
                break;
            case IPMClassType.File:
                break;
            case IPMClassType.Journal:
                break;
            case IPMClassType.Mail:
                Mail l_objMail = (Mail)p_objParent;
                l_strSourceFilePath = l_objMail.SourceFilePath;
                l_strSourceFilePathID = l_objMail.m_objMail_ID.m_objFolderID.m_objMailboxId.m_strReaderID;
                break;
            case IPMClassType.Note:
                break;
            case IPMClassType.SMSMMS:
                break;
            case IPMClassType.Task:
                break;
            default:
                break;
        }
        if (!string.IsNullOrEmpty(l_strSourceFilePath))
        {
            // Example: source path "box.pst" with reader ID "R1" under key "EXP_7_" gives
            // "EXP_7_box_R1". Without a source path the result is "EXP_7_R1".
            l_strDisplayName = l_strIntermediateKey + Path.GetFileNameWithoutExtension(l_strSourceFilePath) + "_" + l_strSourceFilePathID;
        }
        else
        {
            l_strDisplayName = l_strIntermediateKey + l_strSourceFilePathID;
        }

        // The caller's parameters are changed here: DestinationFolderPath is replaced by the
        // folder part returned from SplitDestinationPath.
        SplitDestinationPath(p_objParams.DestinationFolderPath, l_strDisplayName, out l_strDestinationFilePath, out l_strFolderPath);
        p_objParams.DestinationFolderPath = l_strFolderPath;
        // OutputDirectory is taken only from the first item that yields a destination file path.
        // Later items leave it unchanged.
        if (string.IsNullOrEmpty(OutputDirectory) && !string.IsNullOrEmpty(l_strDestinationFilePath))
        {
            OutputDirectory = Path.GetDirectoryName(l_strDestinationFilePath);
        }

        // The map key is the source path when there is one, otherwise the reader ID.
        string l_strKey = string.Empty;
        if (!string.IsNullOrEmpty(l_strSourceFilePath))
            l_strKey = l_strSourceFilePath;
        else
            l_strKey = l_strSourceFilePathID;

        // For a duplicate key the first display name is kept. When FileNameMap is null, nothing is
        // recorded.
        if (FileNameMap != null && !FileNameMap.ContainsKey(l_strKey))
        {
            FileNameMap.Add(l_strKey, l_strDisplayName);
        }
    }

    /// <summary>
    /// Returns true when Aspose can load the ICS path as an appointment. The loaded object is
    /// discarded. Any load failure, including a null or missing path, is logged and returns false.
    /// </summary>
    private bool checkForICSFile(AppointmentItem p_AppointmentObj)
    {
        string TAG_FUNCTION_NAME = "checkForICSFile";
        bool ICSFlag = false;
        try
        {
            Aspose.Email.Calendar.Appointment l_objAppointment = Aspose.Email.Calendar.Appointment.Load(p_AppointmentObj.ICSPath);
            ICSFlag = true;
        }
        catch (Exception exp)
        {
            ICSFlag = false;
            ErrorLogger.LogError("ASPOSEWriter", TAG_FUNCTION_NAME, exp);
        }
        return ICSFlag;
    }
}
