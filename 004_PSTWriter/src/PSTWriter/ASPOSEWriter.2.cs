/*
 * Writes email items into Outlook PST files through Aspose.Email and prepares the PersonalStorage
 * objects and paths that writing needs. saveSysEmailToPST either loads an .eml, .emlx or .msg
 * file, or builds a MailMessage from the item's own fields. In both cases it converts the result
 * to a Unicode MapiMessage, applies follow-up flags and message flags, and adds it to a folder of
 * the given PersonalStorage. The createPersonalStorage methods fill shared state that callers read
 * later: a collection of numbered stores, a single-store field, or a pool keyed by source file
 * path. The remaining helpers rewrite a destination path around a .pst segment, raise the
 * drive-full event below a free-space limit, and map addresses to display names through the mail's
 * user-name mapping.
 */
using Aspose.Email;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using TORTEZA;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using IWriter;
using Logger;
using MessagingHelper;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using TimeZoneConverter;
using UserData = TORTEZA.MailExaminerCommon.UserData;
using UDT = TORTEZA.SysMessagingItems;
namespace PSTWriter
{
    partial class ASPOSEWriter : PSTWriter
    {
        /// <summary>
        /// Only stores p_filePath in m_pstFileName; no PST file is opened here. It returns false
        /// only if that step throws, after logging the exception message, and true otherwise.
        /// </summary>
        private bool CreatePSTSplit(string p_filePath)
        {
            // The logged method name is "createPST", so log lines from this method carry that
            // name.
            string methodName = "createPST";
            try
            {
                Aspose.Email.License license = new Aspose.Email.License();
                this.m_pstFileName = p_filePath;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, methodName, "Error while creating new pst due to :- " + ex.Message);
                return false;
            }
            finally
            {
            }
            return true;
        }

        #region MultiThreaded saveSysEmailToPST

        /// <summary>
        /// Returns true only when AddMessage has accepted the message. When the folder was created
        /// and p_tmpEmlPath is set, the message is loaded from the file; otherwise it is built from
        /// the fields of p_sysEmail. p_NewPstFileName is set to p_pstFileName and not changed
        /// afterwards. No exception leaves the method: each failure is logged and ends in false,
        /// and the finally block disposes both message objects.
        /// </summary>
        private bool saveSysEmailToPST(UDT.Mail p_sysEmail, string p_tmpEmlPath, string p_folderPath, string p_pstFileName, out string p_NewPstFileName, UDT.FolderType p_FolderType, PersonalStorage object_PersonalStorge, CreateParams p_objParams = null)
        {
            string methodName = "saveSysEmailToPST";
            p_NewPstFileName = p_pstFileName;

            // Set to true only right after a successful AddMessage, so any failure before that
            // point leaves the result false.
            bool flagStatus = false;
            bool isHideAttach = false;

            MailMessage mailMessage = null;
            MapiMessage sourceMessage = null;
            // Target folder inside object_PersonalStorge. Both the loaded-file path and the
            // built-message path add to it.
            FolderInfo inputFolderInfoSplit = null;
            string string_fileformat = string.Empty;
            try
            {
                try
                {
                    string fileFullName = p_tmpEmlPath;
                    //Create sub folder in existing pst
                    inputFolderInfoSplit = createAsposeFolder(p_folderPath, p_FolderType, object_PersonalStorge);

                    #region Memory Handling for MultiExport

                    try
                    {
                        // GetTotalMemory(false) returns managed heap bytes without forcing a
                        // collection, and the two integer divisions give whole MiB. For example,
                        // 600 MiB triggers GC.Collect, while 524,287,999 bytes becomes 499 and
                        // does not. A failure here is only logged and the export continues.
                        if ((GC.GetTotalMemory(forceFullCollection: false) / 1024 / 1024) > 500)
                        {
                            GC.Collect();
                        }
                    }
                    catch (Exception e)
                    {
                        m_objLogFile.LogError(CLASS_NAME, methodName, "Error while Calculating Memory  " + e.Message);
                        m_objLogFile.LogError(CLASS_NAME, methodName, e);
                    } 

                    #endregion

                    // The file is used only when the folder exists and a path was given. In every
                    // other case the else branch builds the message from the item fields.
                    if (inputFolderInfoSplit != null && !string.IsNullOrEmpty(fileFullName))
                    {
                        try
                        {
                            #region load Emlx File

                            // The extension is lowercased first, so ".EML" and ".eml" both match.
                            // Any extension other than the three handled ones leaves mailMessage
                            // null before the next step.
                            if (Path.GetExtension(fileFullName).ToLower() == ".eml")
                            {
                                try
                                {
                                    // PreferredTextEncoding asks Aspose to prefer UTF-8 when
                                    // decoding the file's text.
                                    mailMessage = Aspose.Email.MailMessage.Load(fileFullName, new EmlLoadOptions { PreferredTextEncoding = Encoding.UTF8 });

                                    {
                                        // Reply-To addresses are copied into the shared
                                        // m_strReplyTo field and then cleared from the message.
                                        // The field is replaced only when the list has entries; a
                                        // message without Reply-To leaves the previous value in
                                        // place.
                                        if (mailMessage.ReplyToList.Count > 0)
                                        {
                                            int i = 0;
                                            this.m_strReplyTo = new string[mailMessage.ReplyToList.Count];

                                            foreach (Aspose.Email.MailAddress replyaddress in mailMessage.ReplyToList)
                                            {
                                                this.m_strReplyTo[i] = replyaddress.Address.ToString();
                                                i = i + 1;
                                            }
                                            mailMessage.ReplyToList.Clear();
                                        }
                                    }
                                }
                                catch (OutOfMemoryException)
                                {
                                    // On OutOfMemoryException the method collects and loads the
                                    // file once more with default EML options. The UTF-8
                                    // preference and the Reply-To copy are skipped on that retry.
                                    // A second failure propagates to the catch blocks below.
                                    GC.Collect();
                                    m_objLogFile.LogError(CLASS_NAME, methodName, "Error while loading file in mapimessage due to outOfMemoryException.");
                                    m_objLogFile.LogError(CLASS_NAME, methodName, "SUBJECT FAILED=>" + p_sysEmail.Subject);
                                    mailMessage = Aspose.Email.MailMessage.Load(fileFullName, new EmlLoadOptions());
                                }
                            }

                            else if (Path.GetExtension(fileFullName).ToLower() == ".emlx")
                            {
                                try
                                {
                                    // The retry in the catch below loads the .emlx with
                                    // EmlLoadOptions, not EmlxLoadOptions.
                                    mailMessage = Aspose.Email.MailMessage.Load(fileFullName, new EmlxLoadOptions());
                                }
                                catch (OutOfMemoryException)
                                {
                                    m_objLogFile.LogError(CLASS_NAME, methodName, "Error while loading file in mapimessage due to outOfMemoryException.");
                                    GC.Collect();
                                    mailMessage = Aspose.Email.MailMessage.Load(fileFullName, new EmlLoadOptions());
                                }
                            }

                            else if (Path.GetExtension(fileFullName).ToLower() == ".msg")
                            {
                                try
                                {
                                    // The retry after OutOfMemoryException uses the same
                                    // MsgLoadOptions after a GC.Collect.
                                    mailMessage = Aspose.Email.MailMessage.Load(fileFullName, new MsgLoadOptions());
                                }
                                catch (OutOfMemoryException)
                                {
                                    m_objLogFile.LogError(CLASS_NAME, methodName, "Error while loading file in mapimessage due to outOfMemoryException.");
                                    GC.Collect();
                                    mailMessage = Aspose.Email.MailMessage.Load(fileFullName, new MsgLoadOptions());
                                }
                            }

                            #endregion
                            // The message is passed by ref before the MAPI conversion, so whatever
                            // setpropertyToMailObject sets is carried into sourceMessage.
                            setpropertyToMailObject(ref mailMessage, p_sysEmail);

                            // UnicodeFormat conversion produces a Unicode MAPI message. The built
                            // path below converts the same way.
                            sourceMessage = Aspose.Email.Mapi.MapiMessage.FromMailMessage(mailMessage, MapiConversionOptions.UnicodeFormat);
                            // Passes true for a loaded file. The built-message path calls the same
                            // method with false.
                            addByPropertyTag(ref sourceMessage, p_sysEmail, true);

                            //FOLLOW UP FLAG REQUEST

                            try
                            {
                                // Follow-up data is written only when FlagRequest is non-empty.
                                // Each date is used only if it lies strictly between
                                // DateTime.MinValue and MaxValue; otherwise MinValue is passed.
                                // Here the full date and time reach FollowUpOptions, unlike the
                                // built path, which truncates start and due to midnight.
                                if (!string.IsNullOrEmpty(p_sysEmail.FlagRequest))
                                {
                                    DateTime flagDueBy = DateTime.MinValue;
                                    DateTime reminderTime = DateTime.MinValue;
                                    DateTime flagDueTime = DateTime.MinValue;
                                    if (p_sysEmail.FlagStartBy != null && p_sysEmail.FlagStartBy > DateTime.MinValue && p_sysEmail.FlagStartBy < DateTime.MaxValue)
                                    {
                                        flagDueBy = p_sysEmail.FlagStartBy.Value;
                                    }
                                    if (p_sysEmail.ReminderTime > DateTime.MinValue && p_sysEmail.ReminderTime < DateTime.MaxValue)
                                    {
                                        reminderTime = p_sysEmail.ReminderTime;
                                    }
                                    if (p_sysEmail.FlagDueBy > DateTime.MinValue && p_sysEmail.FlagDueBy < DateTime.MaxValue)
                                    {
                                        flagDueTime = p_sysEmail.FlagDueBy;
                                    }
                                    FollowUpOptions opt = new FollowUpOptions(p_sysEmail.FlagRequest, flagDueBy, flagDueTime, reminderTime);
                                    FollowUpManager.SetOptions(sourceMessage, opt);

                                    // A FlagStatus of 1 marks the flag completed and also stores
                                    // FlagCompleted, converted by convertDateTime, as
                                    // PR_FLAG_COMPLETE_TIME.
                                    if (p_sysEmail.FlagStatus == 1)
                                    {
                                        FollowUpManager.MarkAsCompleted(sourceMessage);
                                        MapiProperty property = new MapiProperty(MapiPropertyTag.PR_FLAG_COMPLETE_TIME, convertDateTime(p_sysEmail.FlagCompleted));
                                        sourceMessage.SetProperty(property);
                                        property = null;
                                    }

                                }

                            }
                            catch (Exception ex)
                            {
                                // A follow-up failure is only logged, so the message is still
                                // saved without its flag.
                                m_objLogFile.LogError(CLASS_NAME, methodName, ex);
                            }

                            // AND with the complement clears only MSGFLAG_UNSENT and keeps every
                            // other flag bit. Without this step the stored item would not count as
                            // sent or received.
                            sourceMessage.SetMessageFlags(sourceMessage.Flags & ~MapiMessageFlags.MSGFLAG_UNSENT);
                            inputFolderInfoSplit.AddMessage(sourceMessage);

                            flagStatus = true;
                            // The message is disposed and nulled here so the finally block does
                            // not dispose it a second time.
                            sourceMessage.Dispose();
                            sourceMessage = null;
                        }
                        #region catch
                        catch (IOException ex)
                        {
                            // Disk-full is recognised only by this text in the exception message.
                            // In that case the drive-full event is raised, nothing is logged, and
                            // the result stays false.
                            if (ex.Message.Contains("There is not enough space on the disk"))
                            {
                                RaiseOnExportDriveFull();
                            }
                            else
                            {
                                m_objLogFile.LogError(CLASS_NAME, methodName, "Error while loading file in mapimessage due to " + ex.Message);
                                m_objLogFile.LogError(CLASS_NAME, methodName, ex);
                            }
                        }
                        catch (Exception ex)
                        {
                            // For any other failure, the method collects and, if mailMessage was
                            // loaded, converts and adds it once more. This retry applies
                            // addByPropertyTag but skips the follow-up options and the unsent-flag
                            // clearing. If loading itself failed, mailMessage is null, nothing is
                            // retried and false is returned.
                            m_objLogFile.LogError(CLASS_NAME, methodName, "SUBJECT FAILED=>" + p_sysEmail.Subject + "GOING FOR DISPOSE MEMORY AND TRYING AGAIN");
                            m_objLogFile.LogError(CLASS_NAME, methodName, ex);

                            try
                            {
                                GC.Collect();

                                if (mailMessage != null)
                                {
                                    sourceMessage = Aspose.Email.Mapi.MapiMessage.FromMailMessage(mailMessage, MapiConversionOptions.UnicodeFormat);
                                    addByPropertyTag(ref sourceMessage, p_sysEmail, true);
                                    inputFolderInfoSplit.AddMessage(sourceMessage);
                                    flagStatus = true;
                                }

                                // This clears the retry's message so the finally block skips it. A
                                // second failure is only logged.
                                if (sourceMessage != null)
                                    sourceMessage.Dispose();
                                sourceMessage = null;

                            }
                            catch (Exception e)
                            {
                                m_objLogFile.LogError(CLASS_NAME, methodName, "SUBJECT FAILED=>" + p_sysEmail.Subject);
                                m_objLogFile.LogError(CLASS_NAME, methodName, "MAIL FAILED");
                                m_objLogFile.LogError(CLASS_NAME, methodName, e);

                            }
                        }
                        #endregion

                    }
                    else
                    {
                        // Every field below is set in its own try, so one bad value (for example
                        // an address that will not parse) is logged and the remaining fields are
                        // still set.
                        mailMessage = new MailMessage();

                        #region basic propertySet
                        try
                        {
                            // An empty To gets a single-space entry rather than no recipient.
                            if (!string.IsNullOrEmpty(p_sysEmail.To))
                                mailMessage.To = new MailAddress(p_sysEmail.To, true);
                            else
                                mailMessage.To.Add(" ");
                        }
                        catch (Exception ex)
                        {
                            m_objLogFile.LogError(CLASS_NAME, methodName, ex);
                        }

                        try
                        {
                            if (!string.IsNullOrEmpty(p_sysEmail.Subject))
                                mailMessage.Subject = p_sysEmail.Subject;
                            else
                                mailMessage.Subject = ""; // Dont inlude space.. Item has been exchanged has space in subject was populated in email.
                        }
                        catch (Exception ex)
                        {
                            m_objLogFile.LogError(CLASS_NAME, methodName, ex);
                        }


                        try
                        {
                            // An empty sender becomes a single-space address, the same placeholder
                            // used for To and CC.
                            if (!string.IsNullOrEmpty(p_sysEmail.SenderEmailAddress))
                                mailMessage.From = new MailAddress(p_sysEmail.SenderEmailAddress, true);
                            else
                                mailMessage.From = new MailAddress(" ");
                        }
                        catch (Exception ex)
                        {
                            m_objLogFile.LogError(CLASS_NAME, methodName, ex);
                        }

                        try
                        {
                            // An empty BCC uses string.Empty, while To, From and CC use a single
                            // space.
                            if (!string.IsNullOrEmpty(p_sysEmail.BCC))
                                mailMessage.Bcc = new MailAddress(p_sysEmail.BCC, true);
                            else
                                mailMessage.Bcc = new MailAddress(string.Empty);
                        }
                        catch (Exception ex)
                        {
                            m_objLogFile.LogError(CLASS_NAME, methodName, ex);
                        }

                        try
                        {
                            if (!string.IsNullOrEmpty(p_sysEmail.CC))
                                mailMessage.CC = new MailAddress(p_sysEmail.CC, true);
                            else
                                mailMessage.CC = new MailAddress(" ");
                        }
                        catch (Exception ex)
                        {
                            m_objLogFile.LogError(CLASS_NAME, methodName, ex);
                        }

                        try
                        {
                            // An unset SentOn (DateTime.MinValue) is replaced by
                            // FromFileTimeUtc(0), the file-time epoch.
                            if (p_sysEmail.SentOn != DateTime.MinValue)
                                mailMessage.Date = p_sysEmail.SentOn;
                            else
                                mailMessage.Date = DateTime.FromFileTimeUtc(0);
                        }
                        catch (Exception ex)
                        {
                            m_objLogFile.LogError(CLASS_NAME, methodName, ex);
                        }

                        try
                        {
                            // Importance 0 maps to Low, 1 to Normal and 2 to High. A value outside
                            // 0..2 leaves the message's default priority untouched.
                            if (p_sysEmail.Importance >= 0 && p_sysEmail.Importance <= 2)
                                mailMessage.Priority = p_sysEmail.Importance == 0 ? Aspose.Email.MailPriority.Low : p_sysEmail.Importance == 1 ? Aspose.Email.MailPriority.Normal : Aspose.Email.MailPriority.High;
                        }
                        catch (Exception ex)
                        {
                            m_objLogFile.LogError(CLASS_NAME, methodName, ex);
                        }

                        try
                        {
                            // Only one Reply-To address is set from this string, and nothing is
                            // set when it is empty.
                            if (!string.IsNullOrEmpty(p_sysEmail.ReplyTo))
                                mailMessage.ReplyToList = new MailAddress(p_sysEmail.ReplyTo);
                        }
                        catch (Exception ex)
                        {
                            m_objLogFile.LogError(CLASS_NAME, methodName, ex);
                        }

                        try
                        {
                            // Body and HtmlBody are set independently, so an item with both keeps
                            // both. IsBodyHtml is set only when HTML is present.
                            if (!string.IsNullOrEmpty(p_sysEmail.Body))
                                mailMessage.Body = p_sysEmail.Body;

                            if (!string.IsNullOrEmpty(p_sysEmail.HTMLBody))
                            {
                                mailMessage.HtmlBody = p_sysEmail.HTMLBody;
                                mailMessage.IsBodyHtml = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            m_objLogFile.LogError(CLASS_NAME, methodName, ex);
                        }
                        #endregion

                        try
                        {
                            // Hidden attachments are not added as files. GetCIDString instead
                            // collects them into string_strCid, which AddInlineAttachmentFromCid
                            // uses once after the loop. Visible attachments are loaded from
                            // Attachment_Path. A failure on one attachment is logged and the loop
                            // moves on to the next.
                            if (p_sysEmail.Attachments != null && p_sysEmail.Attachments.Count > 0)
                            {
                                string string_strCid = "";
                                for (short index = 0; index < p_sysEmail.Attachments.Count; index++)
                                {
                                    Aspose.Email.Attachment mailAttachment = null;
                                    try
                                    {
                                        UDT.Attachment p_attachment = (UDT.Attachment)p_sysEmail.Attachments[index];
                                        if (p_attachment.Hidden)
                                            isHideAttach = true;
                                        else
                                            isHideAttach = false;
                                        if (p_attachment != null & isHideAttach)
                                        {
                                            GetCIDString(ref mailMessage, p_attachment, ref string_strCid);
                                        }

                                        if (!isHideAttach)
                                        {
                                            if (!string.IsNullOrEmpty(p_attachment.Attachment_Path))
                                                mailAttachment = new Aspose.Email.Attachment(p_attachment.Attachment_Path);
                                            mailMessage.AddAttachment(mailAttachment);
                                            // The message owns the added attachment now and
                                            // releases it when it is disposed.
                                            mailAttachment = null;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        m_objLogFile.LogError(CLASS_NAME, methodName, ex);
                                    }
                                    finally
                                    {
                                        // The attachment is disposed here only when AddAttachment
                                        // was not reached. After a successful add, the reference
                                        // was already nulled.
                                        if (mailAttachment != null)
                                            mailAttachment.Dispose();
                                        mailAttachment = null;
                                    }
                                }
                                AddInlineAttachmentFromCid(ref mailMessage, string_strCid);
                            }
                        }
                        catch (Exception ex)
                        {
                            m_objLogFile.LogError(CLASS_NAME, methodName, ex);
                        }

                        // Conversion happens after all MailMessage fields and attachments are in
                        // place. RTF body, read state and follow-up are then set on the MAPI
                        // object.
                        sourceMessage = Aspose.Email.Mapi.MapiMessage.FromMailMessage(mailMessage, MapiConversionOptions.UnicodeFormat);

                        try
                        {
                            // Same follow-up rule as the loaded-file path: only for a non-empty
                            // FlagRequest, and only dates strictly inside the DateTime range.
                            if (!string.IsNullOrEmpty(p_sysEmail.FlagRequest))
                            {
                                DateTime flagDueBy = DateTime.MinValue;
                                DateTime reminderTime = DateTime.MinValue;
                                DateTime flagDueTime = DateTime.MinValue;
                                if (p_sysEmail.FlagStartBy != null && p_sysEmail.FlagStartBy > DateTime.MinValue && p_sysEmail.FlagStartBy < DateTime.MaxValue)
                                {
                                    flagDueBy = p_sysEmail.FlagStartBy.Value;
                                }
                                if (p_sysEmail.ReminderTime > DateTime.MinValue && p_sysEmail.ReminderTime < DateTime.MaxValue)
                                    reminderTime = p_sysEmail.ReminderTime;
                                if (p_sysEmail.FlagDueBy > DateTime.MinValue && p_sysEmail.FlagDueBy < DateTime.MaxValue)
                                    flagDueTime = p_sysEmail.FlagDueBy;
                                // .Date cuts the time from the start and due dates, so 14:30 on a
                                // day becomes 00:00 of that same day. MinValue stays MinValue. The
                                // reminder keeps its full time.
                                FollowUpOptions opt = new FollowUpOptions(p_sysEmail.FlagRequest, flagDueBy.Date, flagDueTime.Date, reminderTime);
                                FollowUpManager.SetOptions(sourceMessage, opt);

                                if (p_sysEmail.FlagStatus == 1)
                                {
                                    FollowUpManager.MarkAsCompleted(sourceMessage);
                                    MapiProperty property = new MapiProperty(MapiPropertyTag.PR_FLAG_COMPLETE_TIME, convertDateTime(p_sysEmail.FlagCompleted));
                                    sourceMessage.SetProperty(property);
                                    property = null;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            m_objLogFile.LogError(CLASS_NAME, methodName, ex);
                        }
                        try
                        {
                            // An unread item has MSGFLAG_READ cleared. A read item keeps whatever
                            // read flag the conversion produced.
                            if (p_sysEmail.UnRead)
                                sourceMessage.SetMessageFlags(sourceMessage.Flags & ~MapiMessageFlags.MSGFLAG_READ);
                        }
                        catch (Exception ex)
                        {
                            m_objLogFile.LogError(CLASS_NAME, methodName, ex);
                        }
                        try
                        {
                            // The RTF body is set on the MAPI message after conversion. A
                            // non-empty RTFBody is stored in addition to the plain and HTML bodies
                            // set earlier.
                            if (!string.IsNullOrEmpty(p_sysEmail.RTFBody))
                                sourceMessage.BodyRtf = p_sysEmail.RTFBody;

                        }
                        catch (Exception ex)
                        {
                            m_objLogFile.LogError(CLASS_NAME, methodName, ex);
                        }
                        // Passes false here, unlike the loaded-file path, which passes true.
                        addByPropertyTag(ref sourceMessage, p_sysEmail, false);

                        // As for a loaded file, the item is stored as sent or received, not as a
                        // draft.
                        sourceMessage.SetMessageFlags(sourceMessage.Flags & ~MapiMessageFlags.MSGFLAG_UNSENT);
                        inputFolderInfoSplit.AddMessage(sourceMessage);
                        flagStatus = true;
                    }
                }
                catch (Exception ex)
                {
                    // This catches anything not handled above, including a failed conversion or
                    // AddMessage on the built path, and logs the full exception text with the
                    // subject.
                    m_objLogFile.LogError(CLASS_NAME, methodName + "::: Creating Mail Outer->", " Exception :" + ex?.ToString());
                    flagStatus = false;
                    m_objLogFile.LogError(CLASS_NAME, methodName, "SUBJECT FAILED=>" + p_sysEmail.Subject);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, methodName + "::: Outer loop ->", " Exception :" + ex?.ToString());
                flagStatus = false;
                m_objLogFile.LogError(CLASS_NAME, methodName, "SUBJECT FAILED=>" + p_sysEmail.Subject);
            }
            finally
            {
                // Only the local folder reference is dropped. The PersonalStorage passed in is
                // left open for the caller.
                inputFolderInfoSplit = null;
                if (sourceMessage != null)
                    sourceMessage.Dispose();
                sourceMessage = null;

                if (mailMessage != null)
                    mailMessage.Dispose();
                mailMessage = null;
            }
            return flagStatus;
        } 

        #endregion
        #region ObjectMetadata For Multi-Thread
        /// <summary>
        /// Creates _int_thread stores and adds each, marked available, to
        /// _objectcollection_personalstorge. For example, base "D:\out\job" with _int_thread 3
        /// gives job_1.pst, job_2.pst and job_3.pst. When _int_thread is 0 or less, none are
        /// created. An exception stops the loop, but stores already added stay in the collection.
        /// </summary>
        private void createPersonalStorage(string pString_pst, TORTEZA.Writer.SysWriterCommon.Mode objMode)
        {
            string string_FileName = null;
            ObjectData _objectMetadata = null;
            PersonalStorage object_Personalstorage = null;
            int _loop = 0;
            try
            {
                for (_loop = 1; _loop <= _int_thread; _loop++)
                {
                    string_FileName = pString_pst + "_" + _loop.ToString() + ".pst";
                    _objectMetadata = new ObjectData();
                    _objectMetadata._bool_available = true;
                    object_Personalstorage = null;
                    // The name is passed by ref, so the stored string_filename is the name
                    // CreatePST left in it, not necessarily the one built above. The loop counter
                    // is passed through as well.
                    CreatePST(ref string_FileName, objMode, out object_Personalstorage, _loop);
                    _objectMetadata._object_Personalstorage = object_Personalstorage;
                    _objectMetadata.string_filename = string_FileName;
                    _objectcollection_personalstorge.TryAdd(_objectMetadata);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, " createPersonalStorage ---> ", ex);
            }
        }
        /// <summary>
        /// Create single Pst object and logs exception
        /// </summary>
        private void createPersonalStorage_Single(string pString_pst, TORTEZA.Writer.SysWriterCommon.Mode objMode)
        {
            string string_FileName = null;
            PersonalStorage object_Personalstorage = null;
            try
            {
                // The single store gets just ".pst" with no number, and index 1 is passed to
                // CreatePST. Each call replaces _objectMetadata_SingleThread. If CreatePST throws,
                // the field keeps an ObjectData without storage or file name.
                string_FileName = pString_pst + ".pst";
                _objectMetadata_SingleThread = new ObjectData();
                _objectMetadata_SingleThread._bool_available = true;
                object_Personalstorage = null;
                CreatePST(ref string_FileName, objMode, out object_Personalstorage, 1);
                _objectMetadata_SingleThread._object_Personalstorage = object_Personalstorage;
                _objectMetadata_SingleThread.string_filename = string_FileName;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, " createPersonalStorage ---> ", ex);
            }
        }
        /// <summary>
        /// Creates one Unicode store per source file and pools it under SourceFilePath. It returns
        /// the new ObjectData whether or not TryAdd put it into the pool, and returns null if
        /// anything throws.
        /// </summary>
        private ObjectData createPersonalStorageFor_MultiExport(CreateParams pObject_params)
        {
            ObjectData _objectMetadata = null;
            PersonalStorage object_Personalstorage = null;
            string string_FileName = null;
            string string_AccountName = null;
            try
            {                
                // The account part of the name comes from the mailbox reader ID. Only appointments
                // and notes set it; any other class type leaves it null, and the name then ends in
                // "_.pst".
                switch (pObject_params.objGenericMsgItem.m_objIPMClassType)
                {
                    case IPMClassType.IPM_APPOINTMENT:
                        TORTEZA.SysMessagingItems.AppointmentItem appointmentItem = (TORTEZA.SysMessagingItems.AppointmentItem)pObject_params.objGenericMsgItem;
                        string_AccountName = appointmentItem.Appointment_ID.m_objFolderID.m_objMailboxId.m_strReaderID ;
                        break;
                    case IPMClassType.IPM_NOTE:
                        Mail mailItem = (Mail)pObject_params.objGenericMsgItem;
                        string_AccountName = mailItem.m_objMailID.m_objFolderID.m_objMailboxId.m_strReaderID ;
                        break;
                }
                // Builds the name from the folder of m_originalPSTFileName, the case title, the
                // export job title, the source file name without extension and the account. For
                // example, "D:\out\a.pst", "C1", "J1", "box.ost" and "r1" give
                // "D:\out\C1_J1_box_r1.pst". A name without a backslash makes Substring throw,
                // which is logged and returns null.
                string_FileName = m_originalPSTFileName.Substring(0,m_originalPSTFileName.LastIndexOf("\\"))+"\\"+m_CaseTitle+"_"+m_ExportJobTitle+"_"+Path.GetFileNameWithoutExtension(pObject_params.objGenericMsgItem.SourceFilePath) + "_" +  string_AccountName + ".pst";
                _objectMetadata = new ObjectData();
                _objectMetadata._bool_available = true;
                object_Personalstorage = null;
                CreatePST(ref string_FileName, TORTEZA.Writer.SysWriterCommon.Mode.Unicode, out object_Personalstorage, 1);
                _objectMetadata._object_Personalstorage = object_Personalstorage;
                _objectMetadata.string_filename = string_FileName;
                _dictionaryobject_MultipartFilePool.TryAdd(pObject_params.objGenericMsgItem.SourceFilePath, _objectMetadata);
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, " createPersonalStorageFor_MultiExport ", e);
            }
            return _objectMetadata;
        }

        #endregion

        #region ValidatePath
        /// <summary>
        /// Rebuilds destination_folderPath segment by segment and replaces each segment equal to
        /// the .pst name found by IdentifyPSTFileName with pst_fileName plus ".pst".
        /// DestinationFilePath is the rebuilt path up to that segment, with no trailing backslash.
        /// For example, "C:\Exp\old.pst\Inbox" with "new" gives folder "C:\Exp\new.pst\Inbox" and
        /// file "C:\Exp\new.pst". An empty path throws "Destination Path is NULL".
        /// </summary>
        private void ValidatePath(string destination_folderPath, string pst_fileName, out string DestinationFilePath, out string DestinationFolderPath)
        {
            DestinationFolderPath = string.Empty;
            DestinationFilePath = string.Empty;

            string p_strPSTFileName = IdentifyPSTFileName(destination_folderPath);

            if (string.IsNullOrEmpty(destination_folderPath))
            {
                throw new Exception("Destination Path is NULL");
            }
            string[] DestinationPath = destination_folderPath.Split('\\');
            // count is the index of the last segment. index++ compares the value before the
            // increment, so after the test index holds the number of segments already seen.
            int count = DestinationPath.Length - 1;
            int index = 0;
            foreach (string d in DestinationPath)
            {
                #region CODE
                // The last segment, found by its position, is appended without a trailing
                // backslash, so the folder path does not end in a separator. A .pst segment that
                // comes last is renamed below like any other, also without the backslash.
                if (index++ == count && (d.Length == 0 || !d.Equals(p_strPSTFileName)))
                {
                    DestinationFolderPath = DestinationFolderPath + d;
                }
                else
                {
                    if (d.Equals(p_strPSTFileName))
                    {
                        // After the increment, index is at most count only when more segments
                        // follow, so a .pst segment in the middle keeps its separator.
                        // DestinationFilePath is taken from the path built so far, so it ends at
                        // the last matching segment.
                        DestinationFolderPath = DestinationFolderPath + pst_fileName + ".pst" + (index <= count ? "\\" : string.Empty);
                        DestinationFilePath = DestinationFolderPath.TrimEnd('\\');
                    }
                    else
                    {
                        DestinationFolderPath = DestinationFolderPath + d + "\\"; ;
                    }
                }

                #endregion
            }

        }
        #endregion

        #region IdentifyPSTFileName
        /// <summary>
        /// Returns the first backslash-separated segment that contains ".pst" anywhere, or an empty
        /// string when there is none. The test is case-sensitive, so ".PST" is not found, while a
        /// segment such as "x.pstbak" does match.
        /// </summary>
        private string IdentifyPSTFileName(string destination_folderPath)
        {
            string p_strPSTFileName = string.Empty;
            if (destination_folderPath.Contains(".pst"))
            {
                string[] p_strDestinationPath = destination_folderPath.Split('\\');
                foreach (string p_strPath in p_strDestinationPath)
                {
                    if (p_strPath.Contains(".pst"))
                    {
                        p_strPSTFileName = p_strPath;
                        break;
                    }
                }
            }
            return p_strPSTFileName;
        }
        #endregion

        #region CheckFreeSpace

        /// <summary>
        /// Checks the free space on the root of the drive holding p_path, so the file itself need
        /// not exist. 104857600 bytes is 100 × 1024 × 1024, or 100 MiB; at or below that the
        /// drive-full event is raised. Any error, such as an unusable path, is ignored and raises
        /// nothing.
        /// </summary>
        private void CheckFreeSpaceIfFull(string p_path)
        {
            try
            {
                FileInfo _File = new FileInfo(p_path);
                DriveInfo _driveInfo = new DriveInfo(_File.Directory.Root.FullName);
                long _freespaceInBytes = _driveInfo.AvailableFreeSpace;
                if (_freespaceInBytes <= 104857600)
                {
                    RaiseOnExportDriveFull();
                    return;
                }
            }
            catch (Exception) { }
        }
        #endregion


        #region GetDisplayNameFromCNValues

        /// <summary>
        /// Trims the value and looks it up by key in the mail's UserNameMapping, returning "First
        /// Last". If the lookup throws, or the entry is null so the LastName access fails, the
        /// error is logged and null is returned.
        /// </summary>
        private string GetDisplayNameFromCNValues(string CNEmailID, Mail p_Mail)
        {
            try
            {
                CNEmailID = CNEmailID.Trim();
                UserData _userdata = p_Mail.UserNameMapping[CNEmailID];
                return _userdata?.FirstName + " " + _userdata.LastName;
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, " GetDisplayNameFromCNValues ", e);
            }
            return null;
        }
        #endregion

        #region GetDisplayNameFromEmailID

        /// <summary>
        /// Searches the mapping values for an exact, case-sensitive UserEmailID match on the
        /// trimmed address. With no match both null-conditional accesses give null, so the result
        /// is a single space, not null. Any exception, such as from a null emailid, is swallowed
        /// without logging and returns null.
        /// </summary>
        private string GetDisplayNameFromEmailID(string emailid, Mail p_Mail)
        {
            try
            {
                emailid = emailid.Trim();
                UserData _userdata = p_Mail.UserNameMapping.Values.FirstOrDefault(v => v.UserEmailID == emailid);
                return _userdata?.FirstName + " " + _userdata?.LastName;
            }
            catch (Exception)
            {
            }
            return null;
        }
        #endregion
    }
}
