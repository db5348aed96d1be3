/*
 * Creates the PST output files for an export and copies a source mail item's fields onto an
 * Aspose.Email MailMessage. There are three ways to create storage: numbered split parts go into
 * PendingStorages, a single part goes into SinglePartStore, and a file per source file and reader
 * goes into bampNdOiW2, keyed by source path. Each way wraps the PersonalStorage from CreatePst in
 * an ExportTask marked open with its final file name. SplitDestinationPath and FindPstSegment
 * rebuild a folder path with its .pst segment replaced. Failures are logged through ErrorLogger
 * and not rethrown; SplitDestinationPath is the one method that throws on purpose.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Aspose.Email;
using Aspose.Email.Storage.Pst;
using Logger;
using System.Windows.Forms;
using System.Text;

namespace QxHf70nk0lkocoamLs 
{
    internal partial class AsposePstWriter : PSTWriter.PSTWriter
    {

        #region PrivateMethods

        /// <summary>
        /// Creates FileCount numbered parts named "&lt;path&gt;_&lt;i&gt;.pst", starting at 1. For
        /// example, path C:\out\box with FileCount 2 gives C:\out\box_1.pst and C:\out\box_2.pst. A
        /// FileCount of zero or less creates nothing. An exception ends the loop, and parts queued
        /// before it stay queued.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateSplitStorages(string p_strFilePath, TORTEZA.Writer.SysWriterCommon.Mode p_enmMigrationMode)
        {
            string strFileName = null;

            ExportJobs.ExportTask objASPOSEPSTWriter = null;

            PersonalStorage personalStorageObj = null;

            try
            {
                for (int i = 1; i <= FileCount; i++)
                {
                    // CreatePst takes this name by ref, so FilePath below records whatever name
                    // CreatePst left in it, which can differ from the name built here.
                    strFileName = p_strFilePath + "_" + i.ToString() + ".pst";

                    objASPOSEPSTWriter = new ExportJobs.ExportTask();

                    objASPOSEPSTWriter.IsOpen = true;

                    personalStorageObj = null;

                    CreatePst(ref strFileName, p_enmMigrationMode, out personalStorageObj, i);

                    objASPOSEPSTWriter.Storage = personalStorageObj;
                    objASPOSEPSTWriter.FilePath = strFileName;
                    // Storage and FilePath are both set before the task is queued. The value
                    // TryAdd returns is not checked.
                    PendingStorages.TryAdd(objASPOSEPSTWriter);
                }

            }
            catch (System.Exception ex)
            {
                ErrorLogger.LogError("ASPOSEWriter", " createPersonalStorage ---> ", ex);
            }
        }

        /// <summary>
        /// Works like one split part, but the name has no numeric suffix ("&lt;path&gt;.pst"), the
        /// part number passed is 1, and the task replaces SinglePartStore instead of being queued.
        /// If CreatePst throws, SinglePartStore keeps the new open task with no Storage assigned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateSingleStorage(string p_strFilePath, TORTEZA.Writer.SysWriterCommon.Mode p_enmMigrationMode)
        {
            string strFileName = null;
            PersonalStorage personalStorageObj = null;

            try
            {
                strFileName = p_strFilePath + ".pst";

                SinglePartStore = new ExportJobs.ExportTask();

                SinglePartStore.IsOpen = true;

                personalStorageObj = null;
                CreatePst(ref strFileName, p_enmMigrationMode, out personalStorageObj, 1);

                SinglePartStore.Storage = personalStorageObj;
                SinglePartStore.FilePath = strFileName;

            }
            catch (System.Exception ex)
            {
                ErrorLogger.LogError("ASPOSEWriter", " createPersonalStorage ---> ", ex);
            }
        }

        /// <summary>
        /// Builds a PST next to OriginalPstPath for one source file and reader. Its name is
        /// "&lt;FilePrefix&gt;_&lt;ExportId&gt;_&lt;source name without
        /// extension&gt;_&lt;reader&gt;.pst". For example, OriginalPstPath C:\exp\all.pst,
        /// FilePrefix P, ExportId 7, source D:\in\box.pst and reader r1 give C:\exp\P_7_box_r1.pst.
        /// The method returns null if an exception occurs before the task is created.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ExportJobs.ExportTask CreateStorageForItem(TORTEZA.Writer.CreateParams p_objStore)
        {
            string p_strReader = string.Empty;
            ExportJobs.ExportTask objASPOSEPSTWriter = null;
            PersonalStorage personalStorageObj = null;
            string strFileName = null;

            try
            {

                // Only appointments and mail messages supply a reader ID. For any other class type
                // p_strReader stays empty, so the name ends in "_.pst".
                switch (p_objStore.objGenericMsgItem.m_objIPMClassType)
                {
                    case TORTEZA.SysMessagingItems.IPMClassType.eAppointment:
                        TORTEZA.SysMessagingItems.AppointmentItem objAppointment = (TORTEZA.SysMessagingItems.AppointmentItem) p_objStore.objGenericMsgItem;
                        p_strReader = objAppointment.Appointment_ID.m_objFolderID.m_objMailboxId.m_strReaderID;
                        break;
                    case TORTEZA.SysMessagingItems.IPMClassType.eMailMessage:
                        TORTEZA.SysMessagingItems.Mail objMail = (TORTEZA.SysMessagingItems.Mail)p_objStore.objGenericMsgItem;
                        p_strReader = objMail.m_objMail_ID.m_objFolderID.m_objMailboxId.m_strReaderID;
                        break;
                }

                // The directory is everything before the last backslash of OriginalPstPath. If the
                // path has no backslash, LastIndexOf returns -1, Substring throws, the exception
                // is logged and null is returned.
                strFileName = OriginalPstPath.Substring(0, OriginalPstPath.LastIndexOf("\\")) + "\\" + FilePrefix + "_" + ExportId + "_" +
                    Path.GetFileNameWithoutExtension(p_objStore.objGenericMsgItem.SourceFilePath) + "_" + p_strReader + ".pst";

                objASPOSEPSTWriter = new ExportJobs.ExportTask();

                objASPOSEPSTWriter.IsOpen = true;

                personalStorageObj = null;
                CreatePst(ref strFileName, TORTEZA.Writer.SysWriterCommon.Mode.Max, out personalStorageObj, 1);

                objASPOSEPSTWriter.Storage = personalStorageObj;
                objASPOSEPSTWriter.FilePath = strFileName;



                // The task is registered under the item's SourceFilePath. The task built here is
                // returned whatever TryAdd reports.
                bampNdOiW2.TryAdd(p_objStore.objGenericMsgItem.SourceFilePath, objASPOSEPSTWriter);

            }
            catch (System.Exception ex)
            {
                ErrorLogger.LogError("ASPOSEWriter", " createPersonalStorageFor_MultiExport ", ex);
            }

            return objASPOSEPSTWriter;

        }

        /// <summary>
        /// Walks the backslash-separated segments of the source path and copies each one with a
        /// trailing backslash. The segment equal to the .pst name from FindPstSegment becomes
        /// p_strFilePath + ".pst", and the partial path is the rebuilt text up to and including
        /// that segment. For example, source C:\a\box.pst\Inbox with file name "new" gives
        /// destination C:\a\new.pst\Inbox and partial C:\a\new.pst.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SplitDestinationPath(string p_strSourcePath, string p_strFilePath, out string p_strPartialPathUntilPSTExt, out string p_strDestinationFilePath)
        {
            p_strDestinationFilePath = string.Empty;
            p_strPartialPathUntilPSTExt = string.Empty;
            string pstFileNameWithoutExtension = FindPstSegment(p_strSourcePath);
            // An empty source path is rejected with an exception instead of being logged.
            if (string.IsNullOrEmpty(p_strSourcePath))
            {
                throw new System.Exception("Destination Path is NULL");
            }
            string[] pathSource = p_strSourcePath.Split(new char[1] { '\\' });

            int lastNodeIndex = pathSource.Length - 1;
            for (int nodeIndex = 0; nodeIndex <= lastNodeIndex; nodeIndex++)
            {
                string pathElement = pathSource[nodeIndex];
                // The last element is found by its position. When it is the .pst segment itself,
                // it is renamed below like any other .pst segment.
                if (nodeIndex == lastNodeIndex && (pathElement.Length == 0 || !pathElement.Equals(pstFileNameWithoutExtension)))
                {
                    p_strDestinationFilePath = p_strDestinationFilePath + pathElement;
                }
                else
                {
                    if (pathElement.Equals(pstFileNameWithoutExtension))
                    {
                        // A backslash is added only when more segments follow. So source
                        // C:\a\box.pst with name "new" gives C:\a\new.pst for both outputs, and
                        // the TrimEnd only matters when a separator was appended.
                        p_strDestinationFilePath = p_strDestinationFilePath + p_strFilePath + ".pst" + (nodeIndex < lastNodeIndex ? "\\" : string.Empty);
                        p_strPartialPathUntilPSTExt = p_strDestinationFilePath.TrimEnd('\\');
                    }
                    else
                    {
                        p_strDestinationFilePath = p_strDestinationFilePath + pathElement + "\\";
                    }
                }
            }

        }

        /// <summary>
        /// Returns the first backslash-separated segment that contains ".pst", with its extension
        /// kept. For example, C:\a\box.pst\Inbox gives "box.pst". If no segment matches, it returns
        /// an empty string. The match is ordinal and case-sensitive, so ".PST" is not found.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string FindPstSegment(string p_strSourcePath)
        {
            string pstFileName = string.Empty;
            if (p_strSourcePath.Contains(".pst"))
            {
                char[] chSeperator = { '\\' };
                string[] pathSource = p_strSourcePath.Split(chSeperator);

                foreach (string pathElement in pathSource)
                {
                    if (pathElement.Contains(".pst"))
                    {
                        pstFileName = pathElement;
                        break;
                    }
                }
            }
            return pstFileName;
        }

        /// <summary>
        /// Resolves the root of the target file's directory and raises the drive-full event when
        /// free space is at most 104857600 bytes (100 × 1024 × 1024). Any exception, such as from
        /// an invalid path or an unready drive, is swallowed, and then no event is raised.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckDriveSpace(string p_strFilePath)
        {
            try
            {

                FileInfo oMsgPath = new FileInfo(p_strFilePath);
                DriveInfo targetDrive = new DriveInfo(oMsgPath.Directory.Root.FullName);
                long size = targetDrive.AvailableFreeSpace;
                if (size <= 104857600)
                {
                    RaiseOnExportDriveFull();
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Copies encoding, subject, recipients, priority, date, body and inline content IDs from
        /// p_Mail onto the message. Each group runs in its own try block, so a failure in one
        /// group, such as a malformed CC, is logged and the later groups are still applied.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void setpropertyToMailObject(ref MailMessage p_Objmailmessage, TORTEZA.SysMessagingItems.Mail p_Mail)
        {
            string[] strMail = null;
            string[] strCCMail = null;
            string[] strBCCMail = null;
            Encoding encoding = null;

            try
            {
                try
                {
                    // An unknown code page makes GetEncoding throw. That is logged, and the
                    // message's body and subject encodings are left unchanged.
                    encoding = Encoding.GetEncoding(p_Mail.InternetCodepage);
                    p_Objmailmessage.BodyEncoding = encoding;
                    p_Objmailmessage.SubjectEncoding = encoding;
                }
                catch (System.Exception ex)
                {
                    ErrorLogger.LogError("ASPOSEWriter", " setpropertyToMailObject - Encoding ", ex);
                }

                p_Objmailmessage.Subject = p_Mail.Subject;
                try
                {
                    if (!string.IsNullOrEmpty(p_Mail.To))
                    {
                        // Existing To entries are cleared first, so calling this again replaces
                        // the recipients instead of appending to them.
                        if (p_Objmailmessage.To != null && p_Objmailmessage.To.Count > 0)
                            p_Objmailmessage.To.Clear();

                        if (p_Mail.To.Contains(";") || p_Mail.To.Contains(","))
                        {
                            if (p_Mail.To.Contains(";"))
                                strMail = p_Mail.To.Split(new char[] { ';' });
                            else if (p_Mail.To.Contains(","))
                                strMail = p_Mail.To.Split(new char[] { ',' });

                            foreach (string strToadd in strMail)
                            {
                                try
                                {
                                    if(!string.IsNullOrEmpty(strToadd))
                                    {
                                        // Entries with no "@", or with "CN=", use the two-argument
                                        // MailAddress constructor with true. Other entries have
                                        // their leading spaces trimmed first. A failing entry is
                                        // logged and skipped, and the rest are still added.
                                        if (!strToadd.Contains("@") || strToadd.Contains("CN="))
                                            p_Objmailmessage.To.Add(new MailAddress(strToadd, true));
                                        else
                                            p_Objmailmessage.To.Add(new MailAddress(strToadd.TrimStart(' ')));
                                    }
                                }
                                catch (System.Exception ex)
                                {
                                    ErrorLogger.LogError("ASPOSEWriter", " setpropertyToMailObject - TO - ", ex);
                                }
                            }
                        }
                        else
                        {
                            if (p_Mail.To.Contains("@") && !p_Mail.To.Contains("CN="))
                                p_Objmailmessage.To.Add(new MailAddress(p_Mail.To));
                            else
                                p_Objmailmessage.To.Add(new MailAddress(p_Mail.To, true));
                        }
                        strMail = null;
                    }
                    if (!string.IsNullOrEmpty(p_Mail.ReplyTo))
                    {
                        // Existing reply-to entries are cleared only on this multi-entry path. The
                        // single-entry branch below assigns one MailAddress to ReplyToList
                        // directly instead of adding to it.
                        if (p_Mail.ReplyTo.Contains(";") || p_Mail.ReplyTo.Contains(","))
                        {
                            if (p_Mail.ReplyTo.Contains(";"))
                                strMail = p_Mail.ReplyTo.Split(new char[] { ';' });
                            else if (p_Mail.ReplyTo.Contains(","))
                                strMail = p_Mail.ReplyTo.Split(new char[] { ',' });

                            if (!string.IsNullOrEmpty(p_Mail.ReplyTo))
                            {
                                if (p_Objmailmessage.ReplyToList.Count > 0)
                                {
                                    p_Objmailmessage.ReplyToList.Clear();
                                }
                            }

                            foreach (string strToadd in strMail)
                            {
                                try
                                {
                                    if (!string.IsNullOrEmpty(strToadd))
                                    {
                                        // Spaces are removed only for this check. An entry that is
                                        // blank or a lone "<" or ">" after that is skipped, for
                                        // example " > ".
                                        string x = strToadd.Replace(" ", string.Empty);
                                        if (!string.IsNullOrEmpty(x) && x != ">" && x != "<")
                                        {
                                            if (!strToadd.Contains("@"))
                                            {
                                                p_Objmailmessage.ReplyToList.Add(new MailAddress(strToadd, true));
                                            }
                                            else
                                            {
                                                p_Objmailmessage.ReplyToList.Add(new MailAddress(strToadd));
                                            }
                                        }
                                    }
                                }
                                catch (System.Exception ex)
                                {
                                    ErrorLogger.LogError("ASPOSEWriter", " setpropertyToMailObject - TO - ", ex);
                                }
                            }
                        }
                        else
                        {
                            if (p_Mail.ReplyTo.Contains("@"))
                            {
                                p_Objmailmessage.ReplyToList = new MailAddress(p_Mail.ReplyTo);
                            }
                            else
                            {
                                p_Objmailmessage.ReplyToList = new MailAddress(p_Mail.ReplyTo, true);
                            }
                        }
                        strMail = null;
                    }
                } 
                catch (System.Exception ex)
                {
                    ErrorLogger.LogError("ASPOSEWriter", " setpropertyToMailObject -TO - ", ex);
                }
                try
                {
                    if (!string.IsNullOrEmpty(p_Mail.CC))
                    {
                        if (p_Objmailmessage.CC != null && p_Objmailmessage.CC.Count > 0)
                            p_Objmailmessage.CC.Clear();
                       
                        // CC follows the same split and per-entry rules as To. Each entry gets its
                        // leading spaces trimmed, including entries that use the two-argument
                        // constructor.
                        try
                        {
                            if (p_Mail.CC.Contains(";") || p_Mail.CC.Contains(","))
                            {
                                if (p_Mail.CC.Contains(";"))
                                    strCCMail = p_Mail.CC.Split(new char[] { ';' });
                                else if (p_Mail.CC.Contains(","))
                                    strCCMail = p_Mail.CC.Split(new char[] { ',' });

                                foreach (string strTocc in strCCMail)
                                {
                                    try
                                    {
                                        if (!string.IsNullOrEmpty(strTocc))
                                        {
                                            if (!strTocc.Contains("@") || strTocc.Contains("CN="))
                                                p_Objmailmessage.CC.Add(new MailAddress(strTocc.TrimStart(' '), true));
                                            else
                                                p_Objmailmessage.CC.Add(new MailAddress(strTocc.TrimStart(' ')));
                                        }
                                    }
                                    catch (System.Exception ex)
                                    {
                                        ErrorLogger.LogError("ASPOSEWriter", " setpropertyToMailObject - CC ", ex);
                                    }
                                }
                            }
                            else
                            {
                                if (p_Mail.CC.Contains("@") || !p_Mail.CC.Contains("CN="))
                                    p_Objmailmessage.CC.Add(new MailAddress(p_Mail.CC));
                                else
                                    p_Objmailmessage.CC.Add(new MailAddress(p_Mail.CC, true));
                            }
                            strCCMail = null;
                        }
                        catch (System.Exception ex)
                        {
                            ErrorLogger.LogError("ASPOSEWriter", " setpropertyToMailObject ", ex);
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    ErrorLogger.LogError("ASPOSEWriter", " setpropertyToMailObject -CC ", ex);
                }

                try
                {
                    if (!string.IsNullOrEmpty(p_Mail.BCC))
                    {
                        if (p_Objmailmessage.Bcc != null && p_Objmailmessage.Bcc.Count > 0)
                            p_Objmailmessage.Bcc.Clear();

                        // The whole BCC loop shares one try block, so the first entry that throws
                        // stops the remaining BCC entries. To and CC catch errors per entry
                        // instead.
                        if (p_Mail.BCC.Contains(";") || p_Mail.BCC.Contains(","))
                        {
                            try
                            {
                                if (p_Mail.BCC.Contains(";"))
                                    strBCCMail = p_Mail.BCC.Split(new char[] { ';' });
                                else if (p_Mail.BCC.Contains(","))
                                    strBCCMail = p_Mail.BCC.Split(new char[] { ',' });

                                foreach (string strToBCC in strBCCMail)
                                {
                                    if (!string.IsNullOrEmpty(strToBCC))
                                    {
                                        if (!strToBCC.Contains("@") || strToBCC.Contains("CN="))
                                            p_Objmailmessage.Bcc.Add(new MailAddress(strToBCC.TrimStart(' '), true));
                                        else
                                            p_Objmailmessage.Bcc.Add(new MailAddress(strToBCC.TrimStart(' ')));
                                    }
                                }
                            }
                            catch (System.Exception ex)
                            {
                                ErrorLogger.LogError("ASPOSEWriter", " setpropertyToMailObject - BCC - IF - ", ex);
                            }
                        }
                        else
                        {
                            string sBCCMail = null;
                            if (p_Mail.BCC.Contains("@") || !p_Mail.BCC.Contains("CN="))
                            {
                                if (p_Mail.BCC.Contains("<") && p_Mail.BCC.Contains(">"))
                                {
                                    sBCCMail = p_Mail.BCC;
                                    sBCCMail = sBCCMail.Replace("<", " <");
                                    p_Objmailmessage.Bcc.Add(new MailAddress(sBCCMail.TrimStart(' ')));
                                }
                                else
                                {
                                    p_Objmailmessage.Bcc.Add(new MailAddress(p_Mail.BCC));
                                }
                            }
                            else
                                p_Objmailmessage.Bcc.Add(new MailAddress(p_Mail.BCC, true));
                        }
                        strBCCMail = null;
                    }
                }
                catch (System.Exception ex)
                {
                    ErrorLogger.LogError("ASPOSEWriter", " setpropertyToMailObject - BCC ", ex);
                }

                try
                {
                    // Importance 0, 1 and 2 map to Low, Normal and High. Any other value leaves
                    // Priority as it was.
                    switch (p_Mail.Importance)
                    {
                        case 0:
                            p_Objmailmessage.Priority = MailPriority.Low;
                            break;
                        case 1:
                            p_Objmailmessage.Priority = MailPriority.Normal;
                            break;
                        case 2:
                            p_Objmailmessage.Priority = MailPriority.High;
                            break;
                    }
                }
                catch (System.Exception ex)
                {
                    ErrorLogger.LogError("ASPOSEWriter", " setpropertyToMailObject - Importance ", ex);
                }

                // DateTime.MinValue and MaxValue are treated as unset, and the message Date is
                // left untouched for them.
                if (p_Mail.ReceivedDateTime != DateTime.MinValue && p_Mail.ReceivedDateTime != DateTime.MaxValue)
                {
                    p_Objmailmessage.Date = p_Mail.ReceivedDateTime;
                }

                if (p_Mail != null)
                {
                    // Body is used when present, with BodyPrefix as the fallback. If both are
                    // empty, the message body keeps its current value.
                    if (!string.IsNullOrEmpty(p_Mail.Body))
                    {
                        p_Objmailmessage.Body = p_Mail.Body;
                    }
                    else if (!string.IsNullOrEmpty(p_Mail.BodyPrefix))
                    {
                        p_Objmailmessage.Body = p_Mail.BodyPrefix;
                    }
                }

                if (p_Mail.Attachments != null && p_Mail.Attachments.Count > 0)
                {
                    for (int i = 0; i < p_Mail.Attachments.Count; i++)
                    {
                        try
                        {
                            TORTEZA.SysMessagingItems.Attachment attachment = (TORTEZA.SysMessagingItems.Attachment)p_Mail.Attachments[i];

                            // Attachments are not added here. For a hidden attachment, its
                            // ContentID is copied onto the first existing linked resource whose
                            // content-type name equals the attachment's file name, compared
                            // case-sensitively. Hidden attachments with no matching resource are
                            // ignored.
                            if (attachment.Hidden)
                            {
                                for (int j = 0; j < p_Objmailmessage.LinkedResources.Count; j++)
                                {
                                    LinkedResource resource = p_Objmailmessage.LinkedResources[j];
                                    
                                    if (attachment.FileName.Equals(resource.ContentType.Name))
                                    {
                                        p_Objmailmessage.LinkedResources[j].ContentId = attachment.ContentID;
                                        break;
                                    }
                                }
                            }
                        }
                        catch (System.Exception ex)
                        {
                            ErrorLogger.LogError("ASPOSEWriter", "setpropertyToMailObject::: Set content id ->", " Exception :" + ex?.ToString());
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                ErrorLogger.LogError("ASPOSEWriter", "setpropertyToMailObject", ex);
            }

        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private string ValidateEmailAddress(string p_emailAddress)
        {
            string EmailIdSet = string.Empty;
            string[] ToArray = null;
            try
            {
                if (string.IsNullOrEmpty(p_emailAddress))
                {
                    return null;
                }
                if(p_emailAddress.Contains(";"))
                {
                    ToArray = p_emailAddress.Split(new char[] { ';' });
                }
                else if(p_emailAddress.Contains(","))
                {
                    ToArray = p_emailAddress.Split(new char[] { ',' });
                }
                else
                    EmailIdSet = p_emailAddress;

                // With no separator ToArray stays null, so the loop runs over an empty array and
                // the input is returned as it was, with no cleaning.
                foreach (string strToAdd in ToArray ?? new string[0])
                {
                    string emailToAdd = strToAdd;
                    emailToAdd = emailToAdd.Replace("\"", "");
                    emailToAdd = emailToAdd.Replace("'", "");
                    emailToAdd = emailToAdd.Replace(" ", string.Empty);

                    if (!string.IsNullOrEmpty(emailToAdd) && emailToAdd != ">" && emailToAdd != "<")
                    {
                        // An entry that opens "<" but never closes it gets ">" appended, so each
                        // kept entry has balanced brackets.
                        if (emailToAdd.Contains("<") && !emailToAdd.Contains(">"))
                        {
                            EmailIdSet = EmailIdSet + emailToAdd + ">; ";
                        }
                        else
                        {
                            EmailIdSet = EmailIdSet + emailToAdd + "; ";
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                ErrorLogger.LogError("ASPOSEWriter", "ValidateEmailAddress", ex.Message);
                ErrorLogger.LogError("ASPOSEWriter", "ValidateEmailAddress", ex.StackTrace);
                // On any exception the original, uncleaned input is returned, so callers still get
                // a usable string.
                EmailIdSet = p_emailAddress;
            }
            return EmailIdSet;
        }
        #endregion

    }
}
