/*
 * Writes notes and appointments into a PST through Aspose.Email, first finding or creating the
 * folder they belong in under the personal storage's root. Folder paths are walked one segment at
 * a time. Each segment is tried with AddSubFolder, and if that throws, an existing child with the
 * same display name (ignoring case) is used and the walk goes one level deeper. Items are turned
 * into MAPI objects and added while the target folder's container class is switched for the add
 * and then switched back. The shared state is the single-thread metadata's personal storage, the
 * log file and m_pstCurrentFolderType. AddFolderItems reports each create-param through the export
 * success or failure events.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Aspose.Email.Storage.Pst;
using Aspose.Email.Storage.Mapi;
using Aspose.Email;
using TORTEZA.Writer;
using Aspose.Email.Clients.Imap;
using Aspose.Email.Mapi;
using Aspose.Email.Calendar;
using TORTEZA.MessagingHelper;
using Aspose.Email.Mime;
using TimeZoneConverter;
using Folder = TORTEZA.SysMessagingItems.Folder;
using Attachment = TORTEZA.SysMessagingItems.Attachment;
using TORTEZA.SysMessagingItems;

namespace PSTWriter
{
    internal partial class ASPOSEWriter : PSTWriter
    {
        #region variable

       

        
        /// <summary>
        /// Each writer keeps its own flag. When it is true, an appointment save first goes through
        /// MultiExportProcess before the PST steps.
        /// </summary>
        internal bool m_isMultipartExport = false;
        #endregion variable
        /// <summary>
        /// Finds or creates the folder chain for a separator-delimited path starting at the PST
        /// root, and returns the folder for the last non-empty segment. It returns null when the
        /// path is empty or the root is missing, and logs and returns whatever was reached so far
        /// when an unexpected exception escapes. For example, "Inbox\Work" on Windows adds "Inbox"
        /// under the root, or finds it if the add throws, and then does the same for "Work" under
        /// that folder.
        /// </summary>
        private FolderInfo CreateFolderIfNotPresent(string p_strSourceFolderPath)
        {
            FolderInfo objRootFolderInfo = null;
            FolderInfo objFolderInfo = null;
            string[] sourceFolderList = null;
            string folderName = null;
            string folderToCreate = null;
            #region createSubFolder

            try
            {
                // Any exception while reaching the storage, such as a missing storage object, is
                // caught by the outer handler and the method returns null.
                objRootFolderInfo = _objectMetadata_SingleThread._object_Personalstorage.RootFolder;
                if (!string.IsNullOrEmpty(p_strSourceFolderPath))
                {
                    // The split uses only Path.DirectorySeparatorChar, so a separator escaped as
                    // %5C inside a folder name stays part of its segment until that segment is
                    // decoded below.
                    sourceFolderList = p_strSourceFolderPath.Split(Path.DirectorySeparatorChar);
                }

                #region NonIPFFolder
                if (!string.IsNullOrEmpty(p_strSourceFolderPath))
                {
                    if (objRootFolderInfo != null)
                    {
                        p_strSourceFolderPath = p_strSourceFolderPath.Replace("%2F", "/").Replace("%5C", "\\").Replace("%25", "%");
                        if (objFolderInfo == null)
                        {
                            for (int CounterVariable = 0; CounterVariable < sourceFolderList.Length; CounterVariable++)
                            {
                                try
                                {
                                    // Leading, trailing or doubled separators produce empty
                                    // segments; for example, "\Inbox" splits into "" and "Inbox".
                                    // The continue skips these and also skips the re-rooting step
                                    // at the end of the loop body.
                                    if (sourceFolderList[CounterVariable].Length == 0)
                                        continue;

                                    folderToCreate = sourceFolderList[CounterVariable];
                                    // Each segment is sanitized first and only then unescaped.
                                    // Characters that come back from %2F or %5C therefore reach
                                    // AddSubFolder as they are.
                                    folderToCreate = RemoveInvalidCharsFromFileName(folderToCreate);
                                    // %25 is decoded last so that a literal "%252F" becomes "%2F"
                                    // and not "/"; decoding it first would turn escaped percent
                                    // signs into separators.
                                    folderToCreate = folderToCreate.Replace("%2F", "/").Replace("%5C", "\\").Replace("%25", "%");
                                    // Any exception from AddSubFolder, not only a name clash,
                                    // sends control to the lookup below, which treats the segment
                                    // as an already existing child.
                                    objFolderInfo = objRootFolderInfo.AddSubFolder(folderToCreate);
                                }
                                catch (Exception)
                                {
                                    // Searches the current parent's direct children with a
                                    // case-insensitive display-name match; on a hit, both the
                                    // parent and the result move to that child. When nothing
                                    // matches, objFolderInfo keeps the value it had from the
                                    // previous level.
                                    FolderInfoCollection folderInfoCollExisting = objRootFolderInfo.GetSubFolders();
                                    foreach (FolderInfo finfo in folderInfoCollExisting)
                                    {
                                        try
                                        {
                                            if (finfo.DisplayName.ToLower() == folderToCreate.ToLower())
                                            {
                                                objRootFolderInfo = finfo;
                                                objFolderInfo = objRootFolderInfo;
                                                break;
                                            }
                                        }
                                        catch (Exception exc)
                                        {
                                            // A child whose display name can't be read is logged
                                            // and skipped, so one bad entry doesn't stop the
                                            // search among its siblings.
                                            m_objLogFile.LogError(CLASS_NAME, "CreateFolderIfNotPresent", " iteratung folders:" + exc?.ToString());
                                        }
                                    }
                                }
                                // The folder just created or found becomes the parent for the next
                                // segment, which is how the walk descends one level per segment.
                                if (folderToCreate != null)
                                    objRootFolderInfo = objFolderInfo;
                            }
                        }
                    }
                }
            #endregion NonIPFFolder

        }
            catch(Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "CreateFolderIfNotPresent", e);
            }
            
            // The folder for the deepest segment reached, or null when nothing was created or
            // found.
            return objFolderInfo;
            #endregion createSubFolder
        }

        /// <summary>
        /// Same segment walk as the other overload, but the folder type is applied only to the
        /// final segment; intermediate folders are created with the default type. If the final
        /// folder already exists, the found folder is returned as it is, because the type is only
        /// passed to AddSubFolder.
        /// </summary>
        private FolderInfo CreateFolderIfNotPresent(string p_strSourceFolderPath, string p_strFolderType)
        {
            FolderInfo objRootFolderInfo = null;
            FolderInfo objFolderInfo = null;
            string[] sourceFolderList = null;
            string folderName = null;
            #region createSubFolder

            try
            {
                objRootFolderInfo = _objectMetadata_SingleThread._object_Personalstorage.RootFolder;
                if (!string.IsNullOrEmpty(p_strSourceFolderPath))
                {
                    sourceFolderList = p_strSourceFolderPath.Split(Path.DirectorySeparatorChar);
                }

                #region IPFFolder
                // Normalizes the type to an "IPF." prefix, for example "Note" becomes "IPF.Note".
                // The check ignores case, so "ipf.Contact" is left unchanged, and a null or empty
                // type is passed through as it is.
                if (!string.IsNullOrEmpty(p_strFolderType) && !p_strFolderType.StartsWith("IPF", StringComparison.OrdinalIgnoreCase))
                    p_strFolderType = "IPF." + p_strFolderType;

                // Recorded before the path is checked, so the current folder type is updated even
                // when the path is empty and no folder is created.
                m_pstCurrentFolderType = p_strFolderType;
                if (!string.IsNullOrEmpty(p_strSourceFolderPath))
                {
                    if (objRootFolderInfo != null)
                    {
                        p_strSourceFolderPath = p_strSourceFolderPath.Replace("%2F", "/").Replace("%5C", "\\").Replace("%25", "%");
                        if (objFolderInfo == null)
                        {
                            for (int CounterVariable = 0; CounterVariable < sourceFolderList.Length; CounterVariable++)
                            {
                                try
                                {
                                    if (sourceFolderList[CounterVariable].Length == 0)
                                        continue;

                                    folderName = sourceFolderList[CounterVariable];
                                    folderName = RemoveInvalidCharsFromFileName(folderName);
                                    // Only the last array element gets the type. If the path ends
                                    // with a separator, as in "Calendar\", the last element is
                                    // empty and skipped, so "Calendar" is created without a type.
                                    if (CounterVariable + 1 == sourceFolderList.Length)
                                        objFolderInfo = objRootFolderInfo.AddSubFolder(folderName, p_strFolderType);
                                    else
                                        objFolderInfo = objRootFolderInfo.AddSubFolder(folderName);
                                }
                                catch (Exception)
                                {
                                    FolderInfoCollection folderInfoCollExisting = objRootFolderInfo.GetSubFolders();
                                    foreach (FolderInfo finfo in folderInfoCollExisting)
                                    {
                                        try
                                        {
                                            // The existing folder is matched by display name only;
                                            // its container class is not compared with the
                                            // requested type.
                                            if (finfo.DisplayName.ToLower() == folderName.ToLower())
                                            {
                                                objRootFolderInfo = finfo;
                                                objFolderInfo = objRootFolderInfo;
                                                break;
                                            }
                                        }
                                        catch (Exception exc)
                                        {
                                            m_objLogFile.LogError(CLASS_NAME, "CreateFolderIfNotPresent", " iteratung folders:" + exc?.ToString());
                                        }
                                    }
                                }
                                // After each non-empty segment, the result becomes the parent for
                                // the next segment, as in the other overload.
                                if (folderName != null)
                                    objRootFolderInfo = objFolderInfo;
                            }
                        }
                    }
                }
            #endregion IPFFolder

        }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "CreateFolderIfNotPresent", e);
            }
            finally
            {
                // Clears only the local parent reference; the returned folder is unaffected.
                objRootFolderInfo = null;
            }
            return objFolderInfo;
            #endregion createSubFolder
        }

        #region add folder item

        /// <summary>
        /// Processes a batch of create-params for one folder and reports each one through
        /// RaiseOnExportSuccess or RaiseOnExportFailure depending on isSuccess. It returns false
        /// once any item has been reported as failed. A null or empty params array returns true
        /// without raising any event.
        /// </summary>
        public override bool AddFolderItems(Folder p_objFolder, CreateParams[] p_objParams)
        {
            string strMethodName = "AddFolderItems";
            bool isSuccess = false;
            string sourceFolder = string.Empty;
            string readerId = string.Empty;

            bool returnObj = true;
            try
            {
                if (!File.Exists(m_pstFileName))
                {
                }

                // The PST size check runs once per call, before any item in the batch, not once
                // per item.
                SplitPSTIfMaxSizeExceeded();
                string FolderFullPath = p_objFolder.m_folderPath.ToString();
                #region Process Create Params
                if (p_objParams != null && p_objParams.Length > 0)
                {
                    for (int CounterVariable = 0; CounterVariable < p_objParams.Length; CounterVariable++)
                    {
                        // A fresh ItemInfo per param carries the folder path and reader ID, which
                        // the export events receive.
                        ItemInfo info = new ItemInfo();
                        readerId = p_objFolder.m_objFolderID.m_objMailboxId.m_strReaderID;
                        info.FolderPath = FolderFullPath;
                        info.ReaderID = readerId;
                        try
                        {
                            #region Instantiate Message

                            if (p_objParams[CounterVariable].objGenericMsgItem != null)
                            {
                            }
                            #endregion
                        }
                        catch (Exception exc)
                        {
                            m_objLogFile.LogError(CLASS_NAME, strMethodName + " Outer", " Exception :" + exc?.ToString());
                        }
                        finally
                        {
                            // Reporting sits in finally so that every param raises exactly one
                            // event, even when its processing threw and was only logged.
                            if (isSuccess)
                            {
                                RaiseOnExportSuccess(info);
                            }
                            else
                            {
                                returnObj = false;
                                // The error message is set before the failure event so that
                                // handlers see it.
                                info.ErrorMsg = "Fail To Export";
                                RaiseOnExportFailure(info);
                            }
                        }
                    }
                }
                #endregion
            }
            catch (Exception exc)
            {
                // An exception outside the per-item loop is logged, and the current returnObj is
                // returned as it stands.
                m_objLogFile.LogError(CLASS_NAME, strMethodName + " Inner", " Exception :" + exc?.ToString());
            }
            finally
            {
                // Only clears the local parameter; the caller's folder object is untouched.
                p_objFolder = null;
            }

            return returnObj;
        }
        #endregion

        /// <summary>
        /// Builds a MapiNote from the note item and adds it to the folder that createAsposeFolder
        /// resolves from the path and type. Returns false if any step not guarded by its own
        /// handler throws. When the folder can't be resolved, parent stays null and the add throws,
        /// so the method returns false.
        /// </summary>
        private bool saveNoteItemToPST(TORTEZA.SysMessagingItems.NoteItem noteItem, string FolderPath, TORTEZA.SysMessagingItems.FolderType folderType)
        {
            string inboxContainerClass = null;

            try
            {
                FolderInfo parent = null;
                #region get current PST folder

                try
                {
                    // The folder's current container class is captured so that it can be put back
                    // after the add.
                    parent = createAsposeFolder(FolderPath, folderType, _objectMetadata_SingleThread._object_Personalstorage);
                    if (parent != null)
                        inboxContainerClass = parent.ContainerClass;
                }
                catch (Exception e)
                {
                    m_objLogFile.LogError(CLASS_NAME, "saveNoteItemToPST", " Error while getting Note folder from PST file due to :- " + e.Message, e);
                }

                #endregion get current PST folder
                MapiNote mapinote = new MapiNote();
                try
                {
                    #region add properties into mapiNote


                    // A plain body takes precedence; the RTF body is used only when the plain body
                    // is empty.
                    if (!string.IsNullOrEmpty(noteItem.Body))
                    {
                        mapinote.Body = noteItem.Body;
                    }
                    else if (!string.IsNullOrEmpty(noteItem.RTFBody))
                    {
                        mapinote.BodyRtf = noteItem.RTFBody;
                    }

                    mapinote.CreationDate = noteItem.CreationTime;
                    mapinote.Height = noteItem.Height;
                    mapinote.Subject = noteItem.Subject;
                    mapinote.Width = noteItem.Width;
                    // The color is converted by numeric value, so source color codes must line up
                    // with NoteColor's underlying values.
                    mapinote.Color = (NoteColor)noteItem.Color;
                    mapinote.Height = noteItem.Height;
                    mapinote.Width = noteItem.Width;

                    #endregion add properties into mapiNote
                }
                catch (Exception)
                {
                    #region add properties into mapiNote in case some exception
                    // Fallback when a property assignment throws: it reapplies the subject, plain
                    // body, color and size, and leaves out the creation date and RTF body.
                    mapinote.Subject = noteItem.Subject;
                    mapinote.Body = noteItem.Body;
                    mapinote.Color = (NoteColor)noteItem.Color;
                    mapinote.Height = noteItem.Height;
                    mapinote.Width = noteItem.Width;
                    #endregion add properties into mapiNote in case some exception
                }

                //****************************Add Categories******************
                try
                {
                    if (!string.IsNullOrEmpty(noteItem.Categories))
                    {
                        char[] spliters = { ',', ';' };
                        // Categories may be separated by commas or semicolons, and empty entries
                        // are dropped; for example, "Red;;Blue," becomes "Red" and "Blue". A
                        // failure here is only logged and the note is still saved.
                        string[] categories = noteItem.Categories.Split(spliters, StringSplitOptions.RemoveEmptyEntries);
                        mapinote.Categories = categories;
                    }
                }
                catch (Exception e2)
                {
                    m_objLogFile.LogError(CLASS_NAME, "saveNoteItemToPST", "Error while adding categories to Note :- " + e2.Message);
                }

                //**************************************************************
                MemoryStream ms = new MemoryStream();
                mapinote.Save(ms, NoteSaveFormat.Msg);


                try
                {
                    // The folder is switched to the sticky-note class for the add. A failure to
                    // switch is ignored and the add still goes ahead.
                    parent.ChangeContainerClass("IPF.StickyNote");
                }
                catch { }

                parent.AddMapiMessageItem(mapinote);

                try
                {
                    // Restores the class captured earlier; a failure here is ignored as well,
                    // since the note has already been added.
                    parent.ChangeContainerClass(inboxContainerClass);
                }
                catch { };
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        #region add Appointment
        /// <summary>
        /// Adds one appointment to the folder resolved from the path and type. An ICS file is
        /// imported as it is; otherwise a MapiCalendar is assembled field by field. It returns true
        /// when the appointment or the folder is null, without adding anything. Any unhandled
        /// exception is logged and makes it return false.
        /// </summary>
        private bool saveAppoinmentToPST_createparams(AppointmentItem p_AppointmentObj, string p_FolderPath, FolderType p_FolderType, CreateParams p_objParams = null)
        {
            string location = string.Empty;
            string body = string.Empty;
            string body1 = string.Empty;
            string organizer = string.Empty;
            DateTime Start = DateTime.MinValue;
            DateTime End = DateTime.MaxValue;
            string meetingtimezoneid = null;
            MapiCalendar mapiMessage = null;
            FolderInfo inbox = null;
            Appointment calendar = null;
            MapiRecipientCollection recipColl = new MapiRecipientCollection();
            MailAddressCollection col = new MailAddressCollection();
            MailMessage msg = null;
            MapiMessage mapimsg = null;
            MailAddressCollection optional = null;
            MailManipulator objAspose = null;

            string containerClass = null;
            bool isICSFiles = false;

            try
            {
                // In multipart mode MultiExportProcess runs first, and the appointment is then
                // still written to the PST below.
                if (m_isMultipartExport)
                {
                    MultiExportProcess(p_AppointmentObj, p_objParams);
                }
                else
                {
                    if (!File.Exists(m_pstFileName))
                    {
                    }
                }
                #region Add To PST
                inbox = createAsposeFolder(p_FolderPath, p_FolderType, _objectMetadata_SingleThread._object_Personalstorage);
                if (p_AppointmentObj != null && inbox != null)
                {
                    containerClass = inbox.ContainerClass;
                    // When checkForICSFile accepts the item, the calendar data is loaded from
                    // ICSPath and wrapped as a meeting request. It is added with AddMessage and no
                    // container-class switch, and all per-field mapping below is skipped.
                    isICSFiles = checkForICSFile(p_AppointmentObj);
                    if(isICSFiles == true)
                    {
                        Appointment appt = Appointment.Load(p_AppointmentObj.ICSPath);
                        MailMessage message = new MailMessage();
                        message.AddAlternateView(appt.RequestApointment());
                        MapiMessage mapiMsg = MapiMessage.FromMailMessage(message);

                        inbox.AddMessage(mapiMsg);
                    }
                    else
                    { 
                        // DateTime.MinValue and MaxValue mark an unset time. Start then stays at
                        // MinValue and End at MaxValue.
                        if (p_AppointmentObj.Start != DateTime.MaxValue && p_AppointmentObj.Start != DateTime.MinValue)
                        {
                            Start = p_AppointmentObj.Start;
                        }
                        if (p_AppointmentObj.End != DateTime.MaxValue && p_AppointmentObj.End != DateTime.MinValue)
                        {
                            End = p_AppointmentObj.End;
                        }

                        // BodyFormat 0 selects the plain body, 1 the HTML body and 2 the RTF body.
                        // Any other value leaves body empty, and the fallback before the add picks
                        // the body instead.
                        if (p_AppointmentObj.BodyFormat == 0)
                        {
                            body = p_AppointmentObj.Body;
                        }

                        if (p_AppointmentObj.BodyFormat == 1)
                        {
                            body = p_AppointmentObj.HTMLBody;
                        }

                        if (p_AppointmentObj.BodyFormat == 2)
                        {
                            body = p_AppointmentObj.RTFBody;
                        }

                        // To, CC and BCC are added to recipColl by getRecipeintCollection with the
                        // matching recipient type.
                        if (!string.IsNullOrEmpty(p_AppointmentObj.To))
                        {
                            getRecipeintCollection(p_AppointmentObj.To, string.Empty, MapiRecipientType.MAPI_TO, ref recipColl);
                        }

                        if (!string.IsNullOrEmpty(p_AppointmentObj.CC))
                        {
                            getRecipeintCollection(p_AppointmentObj.CC, string.Empty, MapiRecipientType.MAPI_CC, ref recipColl);
                        }

                        if (!string.IsNullOrEmpty(p_AppointmentObj.BCC))
                        {
                            getRecipeintCollection(p_AppointmentObj.BCC, string.Empty, MapiRecipientType.MAPI_BCC, ref recipColl);
                        }

                        if (!string.IsNullOrEmpty(p_AppointmentObj.Location))
                        {
                            location = p_AppointmentObj.Location;
                        }

                        if (!string.IsNullOrEmpty(p_AppointmentObj.Organizer))
                        {
                            // An organizer is accepted only if it contains "@"; otherwise the
                            // appointment is built with a null organizer.
                            if (p_AppointmentObj.Organizer.Contains("@"))
                                organizer = p_AppointmentObj.Organizer;
                        }

                        if (!string.IsNullOrEmpty(organizer))
                            calendar = new Appointment(location, p_AppointmentObj.Subject, body, Start, End, new MailAddress(organizer), col);
                        else
                            calendar = new Appointment(location, p_AppointmentObj.Subject, body, Start, End, null, col);

                        calendar.Flags = AppointmentFlags.None;

                        col = null;

                        if (p_AppointmentObj.OptionalAttendees != null)
                        {
                            getMailAddressCollection(p_AppointmentObj.OptionalAttendees, string.Empty, (MapiRecipientType)(-1), ref col);
                        }

                        if (p_AppointmentObj.OptionalAttendees != null && !p_AppointmentObj.OptionalAttendees.Contains("optional"))
                        {
                            string[] OptAtendee = p_AppointmentObj.OptionalAttendees.Split(';');
                            foreach (string optmail in OptAtendee)
                            {
                                try
                                {
                                    calendar.OptionalAttendees.Add(optmail);
                                }
                                catch (Exception) { }
                            }
                        }


                        // The reminder's action is Audio when the sound flag is set and Email
                        // otherwise. Its duration comes from ReminderMinutesBeforeStart; for
                        // example, 15 gives a 15-minute duration.
                        if (p_AppointmentObj.ReminderSet)
                        {
                            AppointmentReminder reminder = new AppointmentReminder();
                            ReminderDuration dur = new ReminderDuration(TimeSpan.FromTicks(p_AppointmentObj.ReminderTime.Ticks));
                            if (p_AppointmentObj.ReminderPlaySound)
                                reminder.Action = ReminderAction.Audio;
                            else
                                reminder.Action = ReminderAction.Email;

                            reminder.Duration = new ReminderDuration(TimeSpan.FromMinutes(p_AppointmentObj.ReminderMinutesBeforeStart));
                            calendar.Reminders.Add(reminder);
                        }

                        msg = new MailMessage();
                        try
                        {
                            // If building the request view throws, the message is converted
                            // without a calendar view instead of the save being abandoned.
                            msg.AddAlternateView(calendar.RequestApointment());
                        }
                        catch (Exception) { }

                        // The message is converted with Unicode format, and
                        // SetAppointmentCalenderMapiFields then writes extra fields through the
                        // ref parameter before the message class is set.
                        mapimsg = MapiMessage.FromMailMessage(msg, MapiConversionOptions.UnicodeFormat);
                        SetAppointmentCalenderMapiFields(p_AppointmentObj, ref mapimsg);

                        mapimsg.MessageClass = "IPM.Schedule.Meeting.Request";
                        mapimsg.Subject = p_AppointmentObj.Subject;

                        // The cast assumes that the meeting-request class makes the conversion
                        // produce a calendar item. If it doesn't, the cast throws and the method
                        // logs the error and returns false.
                        mapiMessage = (MapiCalendar)mapimsg.ToMapiMessageItem();
                        SetReccurance(ref mapiMessage, p_AppointmentObj);
                        mapiMessage.Location = location;
                        if (!string.IsNullOrEmpty(p_AppointmentObj.Categories))
                        {
                            char[] spliters = { ',', ';' };
                            string[] categories = p_AppointmentObj.Categories.Split(spliters, StringSplitOptions.RemoveEmptyEntries);
                            mapiMessage.Categories = categories;
                        }

                        #region SetBusyStatus
                        try
                        {
                            // Source codes 0 to 3 map to Free, Tentative, Busy and OutOfOffice.
                            // Any other value leaves the status that came from the conversion.
                            switch (p_AppointmentObj.BusyStatus)
                            {
                                case 0:
                                    mapiMessage.BusyStatus = MapiCalendarBusyStatus.Free;
                                    break;

                                case 1:
                                    mapiMessage.BusyStatus = MapiCalendarBusyStatus.Tentative;
                                    break;

                                case 2:
                                    mapiMessage.BusyStatus = MapiCalendarBusyStatus.Busy;
                                    break;

                                case 3:
                                    mapiMessage.BusyStatus = MapiCalendarBusyStatus.OutOfOffice;
                                    break;
                            }
                        }
                        catch (Exception)
                        {
                        }
                        #endregion

                        mapiMessage.IsAllDay = p_AppointmentObj.AllDayEvent;
                        mapiMessage.ReminderSet = p_AppointmentObj.ReminderSet;

                        // Codes 0 to 3 map to None, Personal, Private and CompanyConfidential;
                        // values above 3 leave the converted sensitivity.
                        if (p_AppointmentObj.Sensitivity >= 0)
                        {
                            switch (p_AppointmentObj.Sensitivity)
                            {
                                case 0:
                                    mapiMessage.Sensitivity = MapiSensitivity.None;
                                    break;

                                case 1:
                                    mapiMessage.Sensitivity = MapiSensitivity.Personal;
                                    break;

                                case 2:
                                    mapiMessage.Sensitivity = MapiSensitivity.Private;
                                    break;

                                case 3:
                                    mapiMessage.Sensitivity = MapiSensitivity.CompanyConfidential;
                                    break;
                            }
                        }

                        // Only non-recurring items get their start and end overwritten from the
                        // source. Recurring ones keep the dates set by the conversion and
                        // SetReccurance.
                        if (p_AppointmentObj.IsRecurring == false)
                        {
                            if (p_AppointmentObj.Start != DateTime.MinValue && p_AppointmentObj.Start != DateTime.MaxValue)
                            {
                                mapiMessage.StartDate = p_AppointmentObj.Start;
                            }
                            if (p_AppointmentObj.End != DateTime.MinValue && p_AppointmentObj.End != DateTime.MaxValue)
                            {
                                mapiMessage.EndDate = p_AppointmentObj.End;
                            }
                        }
                        if (p_AppointmentObj.Attachments != null)
                        {
                            foreach (Attachment attachment in p_AppointmentObj.Attachments)
                            {
                                try
                                {
                                    // Attachments with bytes are added directly. An embedded
                                    // attachment without bytes is written out by
                                    // CreateEmbeddedAttachment, whose returned path is kept in
                                    // meetingtimezoneid. That file is read, added under its file
                                    // name and deleted. A failure on one attachment skips only
                                    // that one.
                                    if (attachment.AsArray != null)
                                    {
                                        mapiMessage.Attachments.Add(attachment.FileName, attachment.AsArray);
                                    }
                                    else if (attachment.AsArray == null && attachment.IsEmbeded)
                                    {
                                        meetingtimezoneid = CreateEmbeddedAttachment(meetingtimezoneid, attachment);
                                        string p_objFile = Path.GetFileName(meetingtimezoneid);
                                        mapiMessage.Attachments.Add(p_objFile, File.ReadAllBytes(meetingtimezoneid));
                                        File.Delete(meetingtimezoneid);
                                    }

                                }
                                catch { }
                            }
                        }
                        #region SetAppointmentBody
                        // Fallback when the selected format gave no body: HTML is tried first,
                        // then plain text, then RTF, and each is written with its matching content
                        // type.
                        if (string.IsNullOrEmpty(body))
                        {
                            if (!string.IsNullOrEmpty(p_AppointmentObj.HTMLBody))
                            {
                                mapiMessage.SetBodyContent(p_AppointmentObj.HTMLBody, BodyContentType.Html);
                            }
                            else if (!string.IsNullOrEmpty(p_AppointmentObj.Body))
                            {
                                mapiMessage.SetBodyContent(p_AppointmentObj.Body, BodyContentType.PlainText);
                            }
                            else if (!string.IsNullOrEmpty(p_AppointmentObj.RTFBody))
                            {
                                mapiMessage.SetBodyContent(p_AppointmentObj.RTFBody, BodyContentType.Rtf);
                            }
                        }
                        #endregion
                        #region add appiontment to pst and set container type as default
                        try
                        {
                            // The same container-class switch as for notes: the class is set to
                            // the appointment class for the add and restored afterwards, and
                            // failed switches are ignored.
                            inbox.ChangeContainerClass("IPF.Appointment");
                        }
                        catch { }
                        inbox.AddMapiMessageItem(mapiMessage);

                        try
                        {
                            inbox.ChangeContainerClass(containerClass);
                        }
                        catch { }
                    }
                    #endregion
                }
            }
            #endregion Add To PST
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "saveAppoinmentToPST", e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Resolves sourceTimeZone with TZConvert, which accepts Windows or IANA ids and throws for
        /// an unknown id. It returns the resolved zone through the ref parameter and returns a new
        /// timezone record; the incoming mapiCalendarTimeZoneInfo value is ignored. For UTC+05:30,
        /// BaseUtcOffset is 330 minutes, so Bias is -330. A last adjustment rule with a 60-minute
        /// delta gives a DaylightBias of -60, and a zone with no rules gives 0.
        /// </summary>
        private MapiCalendarTimeZoneInfo GetMapiCalendarTimeZonInfo(MapiCalendarTimeZoneInfo mapiCalendarTimeZoneInfo, string sourceTimeZone, ref TimeZoneInfo DestinationTimeZoneInfo, MapiCalendarTimeZoneRule daylightTransitionTime, MapiCalendarTimeZoneRule standardTransitionTime)
        {
            DestinationTimeZoneInfo = TZConvert.GetTimeZoneInfo(sourceTimeZone);

            // The biases come from the resolved zone (minutes to add to local time for UTC, and
            // its daylight delta); the transition rules come from the caller.
            mapiCalendarTimeZoneInfo = new MapiCalendarTimeZoneInfo()
            {
                Bias = -(int)DestinationTimeZoneInfo.BaseUtcOffset.TotalMinutes,
                StandardBias = 0,
                DaylightBias = -(int)DestinationTimeZoneInfo.GetAdjustmentRules().Select(r => r.DaylightDelta.TotalMinutes).LastOrDefault(),
                DaylightDate = daylightTransitionTime,
                StandardDate = standardTransitionTime,
                Year = 2015,
                TimeZoneFlags = MapiCalendarTimeZoneFlags.TzRuleFlagEffectiveTzreg
            };
            // The caller receives both this record and the resolved TimeZoneInfo through the ref
            // parameter.
            return mapiCalendarTimeZoneInfo;
        }

        #endregion add Appointment
    }
}
