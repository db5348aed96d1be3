/*
 * Writes mailbox content into PST storage with Aspose.Email. It builds the nested folder chain for
 * a source path, reports an export result for each item of a folder, converts note and appointment
 * items into MAPI objects and adds them to a storage folder, and builds a calendar time zone
 * record. The note and appointment writers resolve their target folder in SinglePartStore.Storage.
 * They switch that folder's container class to the item's kind while adding, then restore the
 * class it had before. Errors are logged through ErrorLogger or swallowed one step at a time, so
 * one bad field does not stop an item, and the writers turn an unhandled failure into a false
 * result.
 */
using System;
using System.Linq;

using TORTEZA.SysMessagingItems;
using PSTWriter;
using TORTEZA.Writer;
using Logger;
using TORTEZA.MessagingHelper;
using System.IO;
using TORTEZA.SysWriterCommon;
using Aspose.Email;

using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using Aspose.Email.Clients;

using TORTEZA.SysMessagingItems.Storage;
using System.Net.Mime;
using Aspose.Email.Clients.Imap;
using Aspose.Email.Clients.Pop3;
using Aspose.Email.Mime;
using System.Globalization;
using System.Security.Cryptography;
using System.IO.Compression;
using System.Runtime.CompilerServices;

internal partial class AsposePstWriter : PSTWriter.PSTWriter
{
    #region Create Folders according to source folder structure

    /// <summary>
    /// Walks the backslash-separated source path from the storage root, adding each segment under
    /// the folder of the previous one, and returns the deepest folder reached. For "Inbox\Projects"
    /// with type "Note", Inbox is added under the root with the default type, then Projects is
    /// added under Inbox as IPF.Note. Returns null when the path is null or empty or the root is
    /// null.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private Aspose.Email.Storage.Pst.FolderInfo CreateFolderIfNotPresent(string p_strSourceFolderPath, string p_strFolderType)
    {
        // Cursor folder: the parent under which the next segment is added. It moves one level down
        // after each segment.
        Aspose.Email.Storage.Pst.FolderInfo objNewFolderInfo = null;
        // Result: the folder created or found for the latest segment that was processed.
        Aspose.Email.Storage.Pst.FolderInfo objFolderInfoWhereToCreateSubFolder = null;
        string[] sourceFolderNames = null;
        string s_strFoldertoCreate = null;

        try
        {
            if (!string.IsNullOrEmpty(p_strSourceFolderPath))
            {
                // A leading or doubled backslash yields empty entries, which the loop below skips.
                sourceFolderNames = p_strSourceFolderPath.Split(new char[] { '\\' });
            }

            // Normalizes the type to a folder class: "Note" becomes "IPF.Note", while "IPF.Task"
            // or "ipf.task" is kept as given. A null or empty type is left unchanged.
            if (!string.IsNullOrEmpty(p_strFolderType))
                if (!p_strFolderType.StartsWith("IPF", StringComparison.OrdinalIgnoreCase))
                    p_strFolderType = "IPF." + p_strFolderType;

            // The normalized type is stored in TempFolderName even when the path is empty and no
            // folder is made.
            TempFolderName = p_strFolderType;

            if (!string.IsNullOrEmpty(p_strSourceFolderPath))
            {
                // The walk starts at the root folder of the current storage.
                objNewFolderInfo = SinglePartStore.Storage.RootFolder;
                if (objNewFolderInfo != null)
                {
                    p_strSourceFolderPath = p_strSourceFolderPath.Replace("%2F", "/").Replace("%5C", "\\").Replace("%25", "%");

                    if (objFolderInfoWhereToCreateSubFolder == null)
                    {

                        for (int iFolderCount = 0; iFolderCount < sourceFolderNames.Length; iFolderCount++)
                        {
                            try
                            {
                                // Empty segments are skipped without moving the cursor, so
                                // "\Inbox\\Sub" is handled like "Inbox\Sub".
                                if (sourceFolderNames[iFolderCount].Length == 0) continue;

                                s_strFoldertoCreate = sourceFolderNames[iFolderCount];
                                // Remove charaters that are illegal in a directory/file path
                                s_strFoldertoCreate = RemoveInvalidCharsFromFileName(s_strFoldertoCreate);

                                // Only the final segment gets the folder type; intermediate
                                // folders are added with the default type.
                                if (iFolderCount + 1 == sourceFolderNames.Length)
                                    objFolderInfoWhereToCreateSubFolder = objNewFolderInfo.AddSubFolder(s_strFoldertoCreate, p_strFolderType);
                                else
                                    objFolderInfoWhereToCreateSubFolder = objNewFolderInfo.AddSubFolder(s_strFoldertoCreate);

                            }
                            catch (Exception)
                            {
                                // A throwing AddSubFolder is handled by searching the cursor's
                                // children for a display name equal to the segment, ignoring case.
                                // The match becomes both the cursor and the result. If nothing
                                // matches, the result keeps the folder from the previous segment.
                                FolderInfoCollection subFolders = objNewFolderInfo.GetSubFolders();

                                foreach (Aspose.Email.Storage.Pst.FolderInfo subFolder in subFolders)
                                {
                                    try
                                    {
                                        if (subFolder.DisplayName.ToLower() == s_strFoldertoCreate.ToLower())
                                        {
                                            objNewFolderInfo = subFolder;
                                            objFolderInfoWhereToCreateSubFolder = objNewFolderInfo;
                                            break;
                                        }
                                    }
                                    catch (Exception exc)
                                    {
                                        // A child whose name cannot be compared is logged, and the
                                        // search goes on with the next child.
                                        ErrorLogger.LogError("ASPOSEWriter", "CreateFolderIfNotPresent", " iteratung folders:" + exc);
                                    }
                                }
                            }

                            // Moves the cursor to this segment's folder so the next segment is
                            // added beneath it.
                            if (s_strFoldertoCreate != null) objNewFolderInfo = objFolderInfoWhereToCreateSubFolder;
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Failures outside the per-segment handling are logged, and the method still returns
            // the last folder it reached.
            ErrorLogger.LogError("ASPOSEWriter", "CreateFolderIfNotPresent", ex);
        }
        finally
        {
            objNewFolderInfo = null;
        }

        return objFolderInfoWhereToCreateSubFolder;
    }
    #endregion "Create Folders according to source folder structure"

    /// <summary>
    /// Reports an export result for every create parameter of the folder. Each parameter gets an
    /// ItemInfo carrying the folder path and reader ID, then raises either the success or the
    /// failure event. Returns true when no item raised a failure; a null or empty parameter array
    /// raises nothing and returns true. An exception outside the per-item handling is logged, and
    /// the flag as it stood is returned.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override bool AddFolderItems(Folder p_objFolder, CreateParams[] p_objParams)
    {
        string strMethodName = "AddFolderItems";
        bool isSaveSuccess = false;
        string strFilePath = string.Empty;
        string strReaderID = string.Empty;
        bool isFolderSuccess = true;
        try
        {
            if (!File.Exists(GADX19WNb2)) { }

            // Called once, before any item of this call is handled.
            SplitPSTIfMaxSizeExceeded();

            string strFolderPath = p_objFolder.m_folderPath.ToString();

            if (p_objParams != null && p_objParams.Length > 0)
            {

                for (int i = 0; i < p_objParams.Length; i++)
                {
                    ItemInfo objItemInfo = new ItemInfo();
                    // The reader ID is read from the folder's mailbox ID on each pass, so it is
                    // the same for every item of one call.
                    strReaderID = p_objFolder.m_objFolderID.m_objMailboxId.m_strReaderID;

                    objItemInfo.FolderPath = strFolderPath;
                    objItemInfo.ReaderID = strReaderID;

                    // An exception while handling one item is logged and does not stop the loop;
                    // the finally block still reports that item.
                    try
                    {
                        if (p_objParams[i].objGenericMsgItem != null)
                        {
                        }
                    }
                    catch (Exception ex)
                    {
                        ErrorLogger.LogError("ASPOSEWriter", strMethodName + " Outer", " Exception :" + ex);
                    }
                    finally
                    {
                        // Runs for every item whether or not its handling threw. A true
                        // isSaveSuccess raises the success event. Otherwise the item gets the
                        // "Fail To Export" message, the failure event is raised, and the whole
                        // folder is marked failed.
                        if (isSaveSuccess)
                        {
                            RaiseOnExportSuccess(objItemInfo);
                        }
                        else
                        {
                            isFolderSuccess = false;
                            objItemInfo.ErrorMsg = "Fail To Export";
                            RaiseOnExportFailure(objItemInfo);
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLogger.LogError("ASPOSEWriter", strMethodName + " Inner", " Exception :" + ex);
        }
        finally
        {
            p_objFolder = null;
        }
        return isFolderSuccess;
    }

    //******* to Export NoteItem *********
    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool saveNoteItemToPST(NoteItem noteItem, string FolderPath, FolderType folderType)
    {
        // Converts a NoteItem into a MapiNote and adds it to the folder resolved for FolderPath
        // and folderType, returning true on success. ContainerClass keeps the folder's own class
        // so it can be put back after the note is added under the sticky-note class.
        string ContainerClass = null;

        try
        {
            // If createAsposeFolder gives null, the add below throws, which ends in the outer
            // catch and a false result.
            Aspose.Email.Storage.Pst.FolderInfo outputFolder = createAsposeFolder(FolderPath, folderType, SinglePartStore.Storage);

            try
            {
                // A failure reading the class is logged and leaves ContainerClass null, and that
                // null is what gets passed back when restoring.
                if (outputFolder != null)
                    ContainerClass = outputFolder.ContainerClass;
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError("ASPOSEWriter", "saveNoteItemToPST", " Error while getting Note folder from PST file due to :- " + ex.Message, ex);
            }

            Aspose.Email.Mapi.MapiNote objMapiNote = new Aspose.Email.Mapi.MapiNote();

            try
            {
                // The plain body wins; the RTF body is used only when the plain body is null or
                // empty.
                if (!string.IsNullOrEmpty(noteItem.Body))
                {
                    objMapiNote.Body = noteItem.Body;
                }
                else if (!string.IsNullOrEmpty(noteItem.RTFBody))
                {
                    objMapiNote.BodyRtf = noteItem.RTFBody;
                }
                objMapiNote.CreationDate = noteItem.CreationTime;
                objMapiNote.Height = noteItem.Height;
                objMapiNote.Subject = noteItem.Subject;
                objMapiNote.Width = noteItem.Width;

                // The color is converted by its numeric value, so the source color numbering has
                // to match NoteColor's.
                objMapiNote.Color = (Aspose.Email.Mapi.NoteColor)noteItem.Color;

                objMapiNote.Height = noteItem.Height;
                objMapiNote.Width = noteItem.Width;


            }
            catch (Exception)
            {
                // Just to make sure that you are able to write the note item anyhow.
                objMapiNote.Subject = noteItem.Subject;
                // Values already assigned before the exception stay on the note; this fallback
                // only re-applies subject, plain body, color and size.
                objMapiNote.Body = noteItem.Body;

                objMapiNote.Color = (Aspose.Email.Mapi.NoteColor)noteItem.Color;
                objMapiNote.Height = noteItem.Height;
                objMapiNote.Width = noteItem.Width;
            }

            //Add categories
            try
            {
                //Set categories
                if (!string.IsNullOrEmpty(noteItem.Categories))
                {
                    // Categories are split on commas and semicolons with empty entries dropped.
                    // "Work, Home;;Urgent" gives "Work", " Home" and "Urgent", with the space kept
                    // because entries are not trimmed.
                    char[] delimiterChars = { ',', ';' };
                    string[] cateries;
                    cateries = noteItem.Categories.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
                    objMapiNote.Categories = cateries;
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError("ASPOSEWriter", "saveNoteItemToPST", "Error while adding categories to Note :- " + ex.Message);
            }

            MemoryStream stream = new MemoryStream();
            objMapiNote.Save(stream, Aspose.Email.Mapi.NoteSaveFormat.Msg);


            try
            {
                // The folder is switched to the sticky-note class only for the add. A failed
                // switch is ignored, and the add still runs.
                outputFolder.ChangeContainerClass("IPF.StickyNote");
            }
            catch { }

            outputFolder.AddMapiMessageItem(objMapiNote);

            try
            {
                // Restores the class read earlier. A failure to restore is ignored, so the note
                // still counts as saved.
                outputFolder.ChangeContainerClass(ContainerClass);
            }
            catch { }
        }
        catch (Exception)
        {
            // Any failure not handled above yields false without being logged.
            return false;
        }

        return true;
    }

    //******* to Export Appointment Item *********
    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool SaveAppointmentToPST(AppointmentItem p_objAppointmentItem, string p_strFolderPath, FolderType p_folderType, CreateParams p_objParams = null)
    {
        // Writes an AppointmentItem into the folder resolved for p_strFolderPath and p_folderType
        // and returns true unless an unhandled exception occurs, which is logged. When the item
        // has an ICS file, that file is stored as a meeting request message. Otherwise an
        // Appointment is built from the item's fields, wrapped as a meeting request, converted to
        // a MapiCalendar, filled in and added. A null item or folder adds nothing and still
        // returns true.
        string strLocation = string.Empty;
        string strOwnerEmailID = string.Empty;
        string emailBody = string.Empty;
        string strOrganizer = string.Empty;
        // MinValue and MaxValue serve as "no date": start and end stay at them unless the item
        // carries a date other than these two.
        DateTime start = DateTime.MinValue;
        DateTime end = DateTime.MaxValue;
        string strIndexPath = null;
        MapiCalendar MapiCalendarItem = null;
        Aspose.Email.Storage.Pst.FolderInfo newFolder = null;
        Aspose.Email.Calendar.Appointment appointment = null;
        MapiRecipientCollection recipientCollection = new MapiRecipientCollection();
        MailAddressCollection optionalAttendees = new MailAddressCollection();
        MailMessage newMessage = null;
        MapiMessage newMapiMessage = null;
        MailAddressCollection MailAttendees = null;
        MailManipulator objmailManipulator = null;
        string strContainerClass = null;
        bool isICSFiles = false;

        try
        {
            // In multi-part mode, the item and its parameters go to PrepareItemExport before the
            // target folder is resolved.
            if (MultiPartMode)
            {
                PrepareItemExport(p_objAppointmentItem, p_objParams);
            }
            else
            {
                if (!File.Exists(GADX19WNb2))
                {
                }
            }

            newFolder = createAsposeFolder(p_strFolderPath, p_folderType, SinglePartStore.Storage);
            if (p_objAppointmentItem != null && newFolder != null)
            {
                strContainerClass = newFolder.ContainerClass;
                // checkForICSFile decides whether the item is written from its ICS file instead of
                // from its fields.
                isICSFiles = checkForICSFile(p_objAppointmentItem);
                if (isICSFiles)
                {
                    // The ICS content is loaded from ICSPath, turned into a meeting request view
                    // on an empty mail message and converted to a MAPI message. None of the field
                    // mapping in the else branch applies to this path.
                    Aspose.Email.Calendar.Appointment objItem = Aspose.Email.Calendar.Appointment.Load(p_objAppointmentItem.ICSPath);
                    Aspose.Email.MailMessage dummyMsg = new MailMessage();
                    dummyMsg.AddAlternateView(objItem.RequestApointment());
                    Aspose.Email.Mapi.MapiMessage outlookMsg = Aspose.Email.Mapi.MapiMessage.FromMailMessage(dummyMsg);
                    newFolder.AddMessage(outlookMsg);
                }
                else
                {
                    if (p_objAppointmentItem.Start != DateTime.MaxValue && p_objAppointmentItem.Start != DateTime.MinValue)
                    {
                        start = p_objAppointmentItem.Start;
                    }
                    if (p_objAppointmentItem.End != DateTime.MaxValue && p_objAppointmentItem.End != DateTime.MinValue)
                    {
                        end = p_objAppointmentItem.End;
                    }

                    // The body comes from the field matching BodyFormat. Any other format leaves
                    // emailBody empty, which triggers the body fallback near the end.
                    if (p_objAppointmentItem.BodyFormat == TextBodyFormatType.PlainText)
                    {
                        emailBody = p_objAppointmentItem.Body;
                    }
                    if (p_objAppointmentItem.BodyFormat == TextBodyFormatType.HTML)
                    {
                        emailBody = p_objAppointmentItem.HTMLBody;
                    }

                    if (p_objAppointmentItem.BodyFormat == TextBodyFormatType.RichTextBodyFormat)
                    {
                        emailBody = p_objAppointmentItem.RTFBody;
                    }

                    // The To, CC and BCC strings are each handed to getRecipeintCollection with
                    // their own recipient type, all into the one shared recipient collection.
                    if (!string.IsNullOrEmpty(p_objAppointmentItem.To))//for to
                    {
                        getRecipeintCollection(p_objAppointmentItem.To, string.Empty, MapiRecipientType.MAPI_TO, ref recipientCollection);
                    }


                    if (!string.IsNullOrEmpty(p_objAppointmentItem.CC)) //for CC
                    {
                        getRecipeintCollection(p_objAppointmentItem.CC, string.Empty, MapiRecipientType.MAPI_CC, ref recipientCollection);
                    }

                    if (!string.IsNullOrEmpty(p_objAppointmentItem.BCC)) //for BCC
                    {
                        getRecipeintCollection(p_objAppointmentItem.BCC, string.Empty, MapiRecipientType.MAPI_BCC, ref recipientCollection);
                    }
                    if (!string.IsNullOrEmpty(p_objAppointmentItem.Location))
                    {
                        strLocation = p_objAppointmentItem.Location;
                    }
                    // An organizer string without "@" is ignored, and the Appointment is then
                    // built with a null organizer.
                    if (!string.IsNullOrEmpty(p_objAppointmentItem.Organizer))
                    {
                        if (p_objAppointmentItem.Organizer.Contains("@"))
                            strOrganizer = p_objAppointmentItem.Organizer;
                    }

                    // optionalAttendees is still the empty collection created above at this point.
                    if (!string.IsNullOrEmpty(strOrganizer))
                        appointment = new Aspose.Email.Calendar.Appointment(strLocation, p_objAppointmentItem.Subject, emailBody, start, end, new MailAddress(strOrganizer), optionalAttendees);
                    else
                        appointment = new Aspose.Email.Calendar.Appointment(strLocation, p_objAppointmentItem.Subject, emailBody, start, end, null, optionalAttendees);

                    appointment.Flags = Aspose.Email.Calendar.AppointmentFlags.None;

                    // The local collection is set to null before AddMailAddresses fills it by
                    // reference from the optional attendee string.
                    optionalAttendees = null;
                    if (p_objAppointmentItem.OptionalAttendees != null)
                    {
                        AddMailAddresses(p_objAppointmentItem.OptionalAttendees, string.Empty, MapiRecipientType.MAPI_UNKNOWN, ref optionalAttendees);
                    }


                    // The raw optional attendee string is also split on semicolons and each entry
                    // added to the appointment itself, unless the string contains "optional". An
                    // entry that the collection rejects is skipped without stopping the others.
                    if (p_objAppointmentItem.OptionalAttendees != null && !p_objAppointmentItem.OptionalAttendees.Contains("optional"))
                    {
                        string[] strOpArray = p_objAppointmentItem.OptionalAttendees.Split(new char[] { ';' });
                        foreach (var strVal in strOpArray)
                        {
                            try
                            {
                                appointment.OptionalAttendees.Add(strVal);
                            }
                            catch (Exception)
                            { }
                        }
                    }

                    // A reminder is added only when ReminderSet is true. It uses the audio action
                    // when ReminderPlaySound is set and the email action otherwise.
                    if (p_objAppointmentItem.ReminderSet)
                    {
                        Aspose.Email.Calendar.AppointmentReminder reminder = new Aspose.Email.Calendar.AppointmentReminder();
                        Aspose.Email.Calendar.ReminderDuration duration = new Aspose.Email.Calendar.ReminderDuration(System.TimeSpan.FromTicks(p_objAppointmentItem.ReminderTime.Ticks));
                        if (p_objAppointmentItem.ReminderPlaySound)
                            reminder.Action = Aspose.Email.Calendar.ReminderAction.Audio;
                        else
                            reminder.Action = Aspose.Email.Calendar.ReminderAction.Email;

                        // The reminder length comes from ReminderMinutesBeforeStart; for example,
                        // 15 gives a 15-minute duration.
                        reminder.Duration = new Aspose.Email.Calendar.ReminderDuration(System.TimeSpan.FromMinutes(p_objAppointmentItem.ReminderMinutesBeforeStart));
                        appointment.Reminders.Add(reminder);
                    }

                    //Create a mail message and add the appointment to it as an alternate view

                    newMessage = new MailMessage();
                    // If building the meeting request view fails, the message is converted without
                    // it and the MAPI fields below are still set.
                    try
                    {
                        newMessage.AddAlternateView(appointment.RequestApointment());
                    }
                    catch (Exception) { }

                    newMapiMessage = MapiMessage.FromMailMessage(newMessage);
                    // SetAppointmentCalenderMapiFields runs before the message class and subject
                    // are assigned, so these two assignments override anything it set for them.
                    SetAppointmentCalenderMapiFields(p_objAppointmentItem, ref newMapiMessage);
                    newMapiMessage.MessageClass = "IPM.Schedule.Meeting.Request";
                    newMapiMessage.Subject = p_objAppointmentItem.Subject;
                    // If ToMapiMessageItem returns anything other than a MapiCalendar, the cast
                    // throws and the outer catch returns false.
                    MapiCalendarItem = (MapiCalendar)newMapiMessage.ToMapiMessageItem();
                    // The calendar is passed by reference, and the location and every later field
                    // are set on whatever object ConvertRecurrence leaves there.
                    ConvertRecurrence(ref MapiCalendarItem, p_objAppointmentItem);
                    MapiCalendarItem.Location = strLocation;


                    // Same comma and semicolon split as for notes; the result replaces the
                    // calendar's categories.
                    if (!string.IsNullOrEmpty(p_objAppointmentItem.Categories))
                    {
                        char[] delimiterChars = { ',', ';' };
                        string[] cateries;
                        cateries = p_objAppointmentItem.Categories.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
                        MapiCalendarItem.Categories = cateries;
                    }


                    //******** setting mapical poperty ********

                    try
                    {
                        // BusyStatus 0 to 3 maps to Free, Tentative, Busy and OutOfOffice. Any
                        // other value leaves the status as converted, and a failure is ignored.
                        switch (p_objAppointmentItem.BusyStatus)
                        {
                            case 0:
                                // FreeTime
                                MapiCalendarItem.BusyStatus = Aspose.Email.Mapi.MapiCalendarBusyStatus.Free;
                                break;
                            case 1:
                                // Tentative
                                MapiCalendarItem.BusyStatus = Aspose.Email.Mapi.MapiCalendarBusyStatus.Tentative;
                                break;
                            case 2:
                                // Busy
                                MapiCalendarItem.BusyStatus = Aspose.Email.Mapi.MapiCalendarBusyStatus.Busy;
                                break;
                            case 3:
                                // OutOfOffice
                                MapiCalendarItem.BusyStatus = Aspose.Email.Mapi.MapiCalendarBusyStatus.OutOfOffice;
                                break;
                        }
                    }
                    catch (Exception)
                    {
                    }

                    MapiCalendarItem.IsAllDay = p_objAppointmentItem.AllDayEvent;
                    MapiCalendarItem.ReminderSet = p_objAppointmentItem.ReminderSet;


                    // Sensitivity 0 to 3 maps to None, Personal, Private and CompanyConfidential.
                    // Negative values and values above 3 leave it as converted.
                    if (p_objAppointmentItem.Sensitivity >= 0)
                    {
                        switch (p_objAppointmentItem.Sensitivity)
                        {
                            case 0:
                                // Nomral
                                MapiCalendarItem.Sensitivity = Aspose.Email.Storage.Pst.MapiSensitivity.None;
                                break;
                            case 1:
                                // Personal
                                MapiCalendarItem.Sensitivity = Aspose.Email.Storage.Pst.MapiSensitivity.Personal;
                                break;
                            case 2:
                                // Private
                                MapiCalendarItem.Sensitivity = Aspose.Email.Storage.Pst.MapiSensitivity.Private;
                                break;
                            case 3:
                                // Confidential
                                MapiCalendarItem.Sensitivity = Aspose.Email.Storage.Pst.MapiSensitivity.CompanyConfidential;
                                break;

                        }
                    }
                    // Only non-recurring items get explicit start and end dates, each copied only
                    // when it is neither MinValue nor MaxValue.
                    if (!p_objAppointmentItem.IsRecurring)
                    {
                        if ((p_objAppointmentItem.Start != DateTime.MinValue) && (p_objAppointmentItem.Start != DateTime.MaxValue))
                        {
                            MapiCalendarItem.StartDate = p_objAppointmentItem.Start;
                        }
                        if ((p_objAppointmentItem.End != DateTime.MinValue) && (p_objAppointmentItem.End != DateTime.MaxValue))
                        {
                            MapiCalendarItem.EndDate = p_objAppointmentItem.End;
                        }
                    }
                    // add attachments

                    if (p_objAppointmentItem.Attachments != null)
                    {

                        // Attachments with byte content are added directly. Embedded items without
                        // bytes are written to a file, read back and deleted. Each attachment that
                        // fails is logged, its file removed, and skipped on its own.
                        foreach (TORTEZA.SysMessagingItems.Attachment file in p_objAppointmentItem.Attachments)
                        {
                            try
                            {
                                if (file.AsArray != null)
                                    MapiCalendarItem.Attachments.Add(file.FileName, file.AsArray);
                                else if (file.AsArray == null && file.IsEmbeded)
                                {
                                    // SaveEmbeddedMail returns the path of the written file.
                                    // strIndexPath keeps that path so the catch can delete the
                                    // file when reading or adding fails.
                                    strIndexPath = SaveEmbeddedMail(strIndexPath, file);
                                    string strFileName = Path.GetFileName(strIndexPath);
                                    MapiCalendarItem.Attachments.Add(strFileName, File.ReadAllBytes(strIndexPath));
                                    File.Delete(strIndexPath);
                                }
                            }
                            catch (Exception ex)
                            {
                                ErrorLogger.LogError("ASPOSEWriter", "saveAppoinmentToPST", ex);
                                if (File.Exists(strIndexPath))
                                    File.Delete(strIndexPath);
                            }
                        }
                    }
                    // When the format-based choice left no body, the first non-empty of the HTML,
                    // plain and RTF bodies is set on the calendar.
                    if (string.IsNullOrEmpty(emailBody))
                    {
                        if (!string.IsNullOrEmpty(p_objAppointmentItem.HTMLBody))
                        {
                            MapiCalendarItem.SetBodyContent(p_objAppointmentItem.HTMLBody, Aspose.Email.Mapi.BodyContentType.Html);
                        }
                        else if (!string.IsNullOrEmpty(p_objAppointmentItem.Body))
                        {
                            MapiCalendarItem.SetBodyContent(p_objAppointmentItem.Body, Aspose.Email.Mapi.BodyContentType.PlainText);
                        }
                        else if (!string.IsNullOrEmpty(p_objAppointmentItem.RTFBody))
                        {
                            MapiCalendarItem.SetBodyContent(p_objAppointmentItem.RTFBody, Aspose.Email.Mapi.BodyContentType.Rtf);
                        }
                    }
                    try
                    {
                        // Same class switch as for notes: IPF.Appointment applies only while
                        // adding, then the class read earlier is restored, with switch failures
                        // ignored.
                        newFolder.ChangeContainerClass("IPF.Appointment");
                    }
                    catch { }

                    newFolder.AddMapiMessageItem(MapiCalendarItem);
                    try
                    {
                        newFolder.ChangeContainerClass(strContainerClass);
                    }
                    catch { }
                }
            }
        }
        catch (Exception ex)
        {
            // Logged under the same name as attachment failures, then reported as false.
            ErrorLogger.LogError("ASPOSEWriter", "saveAppoinmentToPST", ex);
            return false;
        }

        return true;
    }


    #region timezone

    /// <summary>
    /// Builds a MAPI calendar time zone record from the two given rules and hands the looked-up
    /// TimeZoneInfo back through the ref parameter.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private MapiCalendarTimeZoneInfo BuildTimeZoneInfo(MapiCalendarTimeZoneInfo startTimeZone, string p_strDisplayName, ref TimeZoneInfo timezoneinfo, MapiCalendarTimeZoneRule daylightDate, MapiCalendarTimeZoneRule standardDate)
    {
        // The zone is looked up by name through TimeZoneConverter. A failed lookup is not caught
        // here and reaches the caller.
        timezoneinfo = TimeZoneConverter.TZConvert.GetTimeZoneInfo(p_strDisplayName);
        // The incoming startTimeZone is overwritten without being read. All three biases are zero
        // and the year is fixed at 2015 whatever zone was found; only the two rules passed in
        // vary.
        startTimeZone = new MapiCalendarTimeZoneInfo
        {
            Bias = 0,
            StandardBias = 0,
            DaylightBias = 0,
            DaylightDate = daylightDate,
            StandardDate = standardDate,
            Year = (ushort)2015,
            TimeZoneFlags = Aspose.Email.Mapi.MapiCalendarTimeZoneFlags.TZRULE_FLAG_EFFECTIVE_TZREG
        };

        return startTimeZone;
    }


    #endregion
}
