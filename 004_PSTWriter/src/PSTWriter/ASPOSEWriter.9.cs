/*
 * Converts task and journal items from the program's messaging model into Aspose MAPI objects and
 * stores them in folders of a PST file, creating any missing folders along the way. Both item
 * savers first resolve their target folder through createAsposeFolder. That method walks the path
 * recursively from the root and caches every FolderInfo it resolves in
 * _collectionDictionary_folders, keyed by store display name and then by path, so later calls
 * reuse earlier lookups. Properties are copied in many small try blocks, so a failing field is
 * logged and the remaining fields are still copied. Embedded-message attachments pass through a
 * temporary file built by CreateEmbeddedAttachment under m_tempStoragePath. While an item is
 * added, the folder's container class is switched to the item's class and then set back.
 */
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using TORTEZA.SysMessagingItems;
using TORTEZA.SysWriterCommon;
using Logger;
using Microsoft.Win32;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.IO;
using System.Windows.Forms;

namespace PSTWriter
{
    internal partial class ASPOSEWriter : PSTWriter
    {
        /// <summary>
        /// The end type of a task's recurrence from its range: NoEndDate wins over EndAfter, and
        /// otherwise the recurrence ends by its end date.
        /// </summary>
        private static MapiCalendarRecurrenceEndType getTaskEndType(RecurrenceRange p_objRange)
        {
            if (p_objRange.NoEndDate)
                return MapiCalendarRecurrenceEndType.NeverEnd;
            if (p_objRange.EndAfter)
                return MapiCalendarRecurrenceEndType.EndAfterNOccurrences;
            // Reached only when neither flag is set; only the end type is decided here, and no end
            // date or occurrence count is copied by this helper.
            return MapiCalendarRecurrenceEndType.EndAfterDate;
        }

        /// <summary>
        /// Function :- saveTaskItemToPST
        /// To save tasks item to pst file
        /// </summary>
        /// <param name="p_objTaskItem"></param>
        /// <param name="p_FolderPath"></param>
        /// <param name="p_FolderType"></param>
        /// <param name="object_PersonalStorge"></param>
        /// <param name="p_objParams"></param>
        /// <returns></returns>
        private bool saveTaskItemToPST(
            TORTEZA.SysMessagingItems.TaskItem p_objTaskItem, String p_FolderPath, FolderType p_FolderType,
            PersonalStorage object_PersonalStorge, TORTEZA.Writer.CreateParams p_objParams = null)
        {
            // Shared by every pass of the attachment loop below, so it holds the path of the most
            // recent temporary file; the loop's catch uses it to delete the file of the attachment
            // that failed.
            String l_szMsgFilePath = null;
            FolderInfo objFolderInfo = null;
            MapiTask objMapiTask = null;
            String szOriFolderContainerClass = null;
            try
            {
                // A failed lookup is only logged and leaves objFolderInfo null; the task is still
                // built, but the later AddMapiMessageItem call then throws and the method returns
                // false.
                objFolderInfo = createAsposeFolder(p_FolderPath, p_FolderType, object_PersonalStorge);
                if (objFolderInfo != null)
                    szOriFolderContainerClass = objFolderInfo.ContainerClass;
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "AddTaskItem", "Error while getiing Task folder from pst file due to :- " + exp.Message, exp);
            }
            // The four-argument constructor is used only when both subject and body are present;
            // otherwise the empty task gets its subject and body later, each one only when it is
            // non-empty.
            if (!String.IsNullOrEmpty(p_objTaskItem.Subject) && !String.IsNullOrEmpty(p_objTaskItem.Body))
                // The dates are set below, only when they are given.
                objMapiTask = new MapiTask(p_objTaskItem.Subject, p_objTaskItem.Body, DateTime.MinValue, DateTime.MinValue);
            else
                objMapiTask = new MapiTask();

            try
            {
                try
                {
                    // TaskAccepted is matched through its lower-cased string form, so a value that
                    // prints as "True" gives Accepted and "False" gives Rejected; any other text,
                    // including an empty one, gives Unknown.
                    switch (p_objTaskItem.TaskAccepted.ToString().ToLower())
                    {
                        case "true":
                            objMapiTask.AcceptanceState = MapiTaskAcceptanceState.Accepted;
                            break;

                        case "false":
                            objMapiTask.AcceptanceState = MapiTaskAcceptanceState.Rejected;
                            break;

                        default:
                            objMapiTask.AcceptanceState = MapiTaskAcceptanceState.Unknown;
                            break;
                    }
                    // History and Mode are plain numeric casts with no range check; an exception
                    // from any line here skips the rest of this block only, and the recurrence and
                    // property blocks below still run.
                    try
                    {
                        objMapiTask.ActualEffort = p_objTaskItem.ActualWork;
                        objMapiTask.EstimatedEffort = p_objTaskItem.TotalWork;
                        objMapiTask.History = (MapiTaskHistory)p_objTaskItem.TaskHistory;
                        objMapiTask.Mode = (MapiTaskMode)p_objTaskItem.TaskMode;
                        objMapiTask.ReminderFileParameter = p_objTaskItem.ReminderSoundFile;
                        objMapiTask.ReminderSet = p_objTaskItem.ReminderSet;
                        objMapiTask.ReminderTime = p_objTaskItem.ReminderTime;
                        // Only states 0 to 4 are cast; a value such as 7 or -1 leaves the task's
                        // default state untouched.
                        if (p_objTaskItem.TaskState >= 0 && p_objTaskItem.TaskState <= 4)
                            objMapiTask.State = (MapiTaskState)p_objTaskItem.TaskState;
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.LogError(CLASS_NAME, "AddTaskItem", ex);
                    }
                    try
                    {
                        // A non-recurring item never touches Recurrence. Apart from the weekly
                        // details filled in by AssignWeeklyRec_task, each pattern keeps its
                        // constructor defaults except for calendar type, end type and pattern
                        // type.
                        if (p_objTaskItem.IsRecurring)
                        {
                            MapiCalendarRecurrencePattern pattern = null;
                            // The recurrence kind is cast from RecurrenceType, and the end type
                            // comes from the range of that kind. For type 3 and any other value,
                            // pattern stays null and the task gets no recurrence pattern.
                            switch (p_objTaskItem.RecurrenceType)
                            {
                                case 0:
                                    pattern = new MapiCalendarDailyRecurrencePattern();
                                    pattern.CalendarType = MapiCalendarRecurrenceCalendarType.Default;
                                    pattern.EndType = getTaskEndType(p_objTaskItem.ObjectRecurrence.DailyRecurrence);
                                    pattern.PatternType = MapiCalendarRecurrencePatternType.Day;
                                    break;

                                case 2:
                                    pattern = new MapiCalendarMonthlyRecurrencePattern();
                                    pattern.CalendarType = MapiCalendarRecurrenceCalendarType.Default;
                                    pattern.EndType = getTaskEndType(p_objTaskItem.ObjectRecurrence.MonthlyRecurrence);
                                    pattern.PatternType = MapiCalendarRecurrencePatternType.Month;
                                    break;

                                case 1:
                                    MapiCalendarWeeklyRecurrencePattern weekRecurrence = new MapiCalendarWeeklyRecurrencePattern();
                                    weekRecurrence.CalendarType = MapiCalendarRecurrenceCalendarType.Default;
                                    weekRecurrence.EndType = getTaskEndType(p_objTaskItem.ObjectRecurrence.WeeklyRecurrence);
                                    weekRecurrence.PatternType = MapiCalendarRecurrencePatternType.Week;
                                    // The weekly pattern goes by ref so AssignWeeklyRec_task can
                                    // fill in its weekly details from the task item before it is
                                    // stored in pattern.
                                    AssignWeeklyRec_task(p_objTaskItem, ref weekRecurrence);
                                    pattern = weekRecurrence;
                                    break;

                                case 3://MapiCalendarYearlyRecurrencePattern pattern here the constructor need argument
                                    break;
                            }
                            // When pattern is still null, null is assigned, so the task carries no
                            // recurrence even though IsRecurring was true.
                            objMapiTask.Recurrence = pattern;
                        }
                    }
                    catch (Exception exc)
                    {
                        m_objLogFile.LogError(CLASS_NAME, "AddTaskItem", "Error While set Recurrence : " + exc);
                    }
                    try
                    {
                        // The value is stored as the raw bytes from BitConverter, in the machine's
                        // byte order, with a length set by Importance's declared type; a failure
                        // here is logged and does not stop the priority step.
                        MapiProperty mapiPropertyImport = new MapiProperty(MapiPropertyTag.PR_IMPORTANCE, BitConverter.GetBytes(p_objTaskItem.Importance));
                        objMapiTask.SetProperty(mapiPropertyImport);

                        mapiPropertyImport = null;
                    }
                    catch (Exception ef)
                    {
                        m_objLogFile.LogError(CLASS_NAME, "AddTaskItem", ef);
                    }
                    try
                    {
                        // Written the same way as importance, in a try block of its own, so a
                        // failure in one property does not skip the other.
                        MapiProperty mapiPropertyProirity = new MapiProperty(MapiPropertyTag.PR_PRIORITY, BitConverter.GetBytes(p_objTaskItem.Priority));
                        objMapiTask.SetProperty(mapiPropertyProirity);

                        mapiPropertyProirity = null;
                    }
                    catch (Exception ef)
                    {
                        m_objLogFile.LogError(CLASS_NAME, "AddTaskItem", ef);
                    }

                    // Owner, assigner and delegator fields are copied only when non-empty, so an
                    // empty source value keeps whatever the task already has; Ownership is always
                    // cast, with no range check.
                    if (!String.IsNullOrEmpty(p_objTaskItem.Owner))
                        objMapiTask.Users.Owner = p_objTaskItem.Owner;
                    objMapiTask.Users.Ownership = (MapiTaskOwnership)p_objTaskItem.Ownership;
                    if (!String.IsNullOrEmpty(p_objTaskItem.SenderEmailAddress))
                        objMapiTask.Users.Assigner.EmailAddress = p_objTaskItem.SenderEmailAddress;
                    if (!String.IsNullOrEmpty(p_objTaskItem.SenderEmailType))
                        objMapiTask.Users.Assigner.AddressType = p_objTaskItem.SenderEmailType;
                    if (!String.IsNullOrEmpty(p_objTaskItem.SenderName))
                        objMapiTask.Users.Assigner.DisplayName = objMapiTask.Users.Assigner.OriginalDisplayName = p_objTaskItem.SenderName;
                    if (!String.IsNullOrEmpty(p_objTaskItem.Delegator))
                        objMapiTask.Users.Delegator = p_objTaskItem.Delegator;

                    if (!String.IsNullOrEmpty(p_objTaskItem.To))
                    {
                        // Each non-empty recipient string goes to AddTaskRecipeints with its
                        // recipient type, and the task is passed by ref so the recipients are
                        // added to this same object.
                        AddTaskRecipeints(p_objTaskItem.To, MapiRecipientType.MAPI_TO, ref objMapiTask);
                    }
                    if (!String.IsNullOrEmpty(p_objTaskItem.CC))
                    {
                        AddTaskRecipeints(p_objTaskItem.CC, MapiRecipientType.MAPI_CC, ref objMapiTask);
                    }
                    if (!String.IsNullOrEmpty(p_objTaskItem.BCC))
                    {
                        AddTaskRecipeints(p_objTaskItem.BCC, MapiRecipientType.MAPI_BCC, ref objMapiTask);
                    }

                    // Only values from 1 to 100 are copied: 0 keeps the task's default, 150 is
                    // ignored, and 100 is copied.
                    if (p_objTaskItem.PercentComplete > 0 && p_objTaskItem.PercentComplete <= 100)
                        objMapiTask.PercentComplete = p_objTaskItem.PercentComplete;
                    // Set again even when the constructor already received it, so the
                    // parameterless path also ends up with a subject.
                    if (!string.IsNullOrEmpty(p_objTaskItem.Subject))
                        objMapiTask.Subject = p_objTaskItem.Subject;

                    try
                    {
                        // A start date equal to the 4500-01-01 placeholder, MinValue or MaxValue
                        // counts as unset. The start is then placed one day before the due date,
                        // for example a due date of 10 March at 09:00 gives a start of 9 March at
                        // 09:00. If the due date is also unset, the start is left as it is.
                        if (p_objTaskItem.StartDate != DateTime.Parse("1/1/4500  12:00:00 AM") && p_objTaskItem.StartDate != DateTime.MinValue && p_objTaskItem.StartDate != DateTime.MaxValue)
                            objMapiTask.StartDate = p_objTaskItem.StartDate;
                        else if (p_objTaskItem.DueDate != DateTime.Parse("1/1/4500  12:00:00 AM") && p_objTaskItem.DueDate != DateTime.MaxValue && p_objTaskItem.DueDate != DateTime.MinValue)
                        {
                            //#7940
                            TimeSpan subtractTS = new TimeSpan(24, 0, 0);
                            // A due date less than one day after DateTime.MinValue makes Subtract
                            // throw; the empty catch then leaves the start date unset.
                            objMapiTask.StartDate = p_objTaskItem.DueDate.Subtract(subtractTS);
                        }
                    }
                    catch (Exception) { }
                    try
                    {
                        // The due date is excluded for the same three values as the start date, so
                        // an unset due date keeps the task's default.
                        if (p_objTaskItem.DueDate != DateTime.Parse("1/1/4500  12:00:00 AM") && p_objTaskItem.DueDate != DateTime.MaxValue && p_objTaskItem.DueDate != DateTime.MinValue)
                            objMapiTask.DueDate = p_objTaskItem.DueDate;
                    }
                    catch (Exception) { }
                    try
                    {
                        // DateCompleted follows the same three-value rule, and a failure is
                        // ignored.
                        if (p_objTaskItem.DateCompleted != DateTime.Parse("1/1/4500  12:00:00 AM") && p_objTaskItem.DateCompleted != DateTime.MinValue && p_objTaskItem.DateCompleted != DateTime.MaxValue)
                            objMapiTask.DateCompleted = p_objTaskItem.DateCompleted;
                    }
                    catch (Exception) { }
                    try
                    {
                        // Only a positive status is cast, so 0 keeps the default. Complete is
                        // checked afterwards and overrides it: Status 1 with Complete true ends as
                        // MapiTaskStatus.Complete.
                        if ((int)p_objTaskItem.Status > 0)
                            objMapiTask.Status = (MapiTaskStatus)p_objTaskItem.Status;
                        if (p_objTaskItem.Complete)
                            objMapiTask.Status = MapiTaskStatus.Complete;
                    }
                    catch (Exception) { }

                    try
                    {
                        // Each body format that is present goes to SetBodyContent in the order
                        // plain text, RTF, HTML, and an empty format is skipped; any exception
                        // drops the remaining formats without logging.
                        if (!string.IsNullOrEmpty(p_objTaskItem.Body))
                        {
                            objMapiTask.Body = p_objTaskItem.Body;
                            objMapiTask.SetBodyContent(p_objTaskItem.Body, BodyContentType.PlainText);//add plain text body
                        }
                        if (!string.IsNullOrEmpty(p_objTaskItem.RTFBody))
                        {
                            objMapiTask.SetBodyContent(p_objTaskItem.RTFBody, BodyContentType.Rtf);
                        }
                        if (!string.IsNullOrEmpty(p_objTaskItem.HTMLBody))
                        {
                            objMapiTask.SetBodyContent(p_objTaskItem.HTMLBody, BodyContentType.Html);
                        }
                    }
                    catch (Exception) { }

                    // An attachment with a byte array is always added from it; one with no byte
                    // array that is not flagged as embedded is skipped without logging.
                    if (p_objTaskItem.Attachments != null)
                    {
                        foreach (Attachment attach in p_objTaskItem.Attachments)
                        {
                            try
                            {
                                if (attach.AsArray != null)
                                {
                                    // Added under the source file name exactly as given, with no
                                    // character replacement; only the embedded branch cleans the
                                    // name.
                                    objMapiTask.Attachments.Add(attach.FileName, attach.AsArray);
                                }
                                else if (attach.AsArray == null && attach.IsEmbeded)
                                {
                                    // Embedded messages have no byte array. They are written to a
                                    // temporary file, read back as bytes, and the file is deleted.
                                    // If any step throws, the attachment is logged and skipped and
                                    // its temporary file is deleted.
                                    l_szMsgFilePath = CreateEmbeddedAttachment(l_szMsgFilePath, attach);
                                    string attachFileName = Path.GetFileName(l_szMsgFilePath);
                                    objMapiTask.Attachments.Add(attachFileName, File.ReadAllBytes(l_szMsgFilePath));
                                    File.Delete(l_szMsgFilePath);
                                }
                            }
                            catch (Exception ex)
                            {
                                m_objLogFile.LogError(CLASS_NAME, "AddTaskItem", ex);
                                if (File.Exists(l_szMsgFilePath))
                                    File.Delete(l_szMsgFilePath);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any exception that escapes the property steps is logged here, and the method
                    // still goes on to categories and the add, so a partly filled task can still
                    // be stored.
                    string msg = "Erroe while assigning Task property due to :- " + e.Message + Environment.NewLine;
                    m_objLogFile.LogError(CLASS_NAME, "AddTaskItem", msg);
                }
                try
                {
                    if (!String.IsNullOrEmpty(p_objTaskItem.Categories))
                    {
                        char[] delim = { ',', ';' };
                        // Splits on both comma and semicolon and drops empty pieces without
                        // trimming: "Work;, Home" gives "Work" and " Home", with the leading space
                        // kept.
                        String[] categories = p_objTaskItem.Categories.Split(delim, StringSplitOptions.RemoveEmptyEntries);
                        objMapiTask.Categories = categories;
                    }
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError(CLASS_NAME, "AddTaskItem", "Error while adding categories to Task :- " + ex.Message);
                }

                try
                {
                    // A task assigned to someone is written as the assigner's copy of an
                    // assigned task; any other task keeps the History and Ownership copied from
                    // the source item earlier.
                    if (!String.IsNullOrEmpty(p_objTaskItem.To))
                    {
                        objMapiTask.History = MapiTaskHistory.Assigned;
                        objMapiTask.Users.Ownership = MapiTaskOwnership.AssignersCopy;
                    }

                    try
                    {
                        // The folder holds the task class only while this item is added; a failed
                        // change, including one on a null folder, is ignored.
                        objFolderInfo.ChangeContainerClass("IPF.Task");
                    }
                    catch { }

                    // Written as UTF-8 bytes with no terminator, set just before the item goes
                    // into the folder.
                    objMapiTask.SetProperty(new MapiProperty(MapiPropertyTag.PR_ORIG_MESSAGE_CLASS, Encoding.UTF8.GetBytes("IPM.Task")));
                    // Throws when objFolderInfo is null, which lands in the catch below and
                    // returns false.
                    objFolderInfo.AddMapiMessageItem(objMapiTask);

                    try
                    {
                        // Sets back the class read right after the folder lookup, so the folder
                        // keeps its earlier class once the item is in.
                        objFolderInfo.ChangeContainerClass(szOriFolderContainerClass);
                    }
                    catch { }
                }
                catch (Exception exAdd)
                {
                    string msg = "Error while adding Task object to task folder due to :- " + exAdd.Message + Environment.NewLine;
                    m_objLogFile.LogError(CLASS_NAME, "AddTaskItem", msg);
                    // False here means the item was not added; earlier logged property errors
                    // alone never lead to false.
                    return false;
                }
            }
            catch (Exception exOut)
            {
                string msg = "Erroe while adding task details due to :- " + exOut.Message + Environment.NewLine;
                m_objLogFile.LogError(CLASS_NAME, "AddTaskItem", msg);
                // Reached only for exceptions outside every inner block, such as one thrown from a
                // catch handler's own logging.
                return false;
            }
            // True means AddMapiMessageItem returned without throwing, even if some properties
            // were logged as failed and left unset.
            return true;
        }

        /// <summary>
        /// function :- CreateEmbeddedAttachment
        /// To create embbeded attachemnt with part of its parent msg file
        /// </summary>
        /// <param name="f_msgFilePath"></param>
        /// <param name="attach"></param>
        /// <returns></returns>
        private string CreateEmbeddedAttachment(string f_msgFilePath, Attachment attach)
        {
            // The cast throws for an embedded message that is not a Mail; both callers catch it in
            // their attachment loop, which logs it and skips the attachment.
            Mail msg = (Mail)attach.EmbeddedMessage;

            // Changes the source attachment's FileName itself, for example "a:b" becomes "a_b", so
            // callers see the cleaned name afterwards.
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                attach.FileName = attach.FileName.Replace(c, '_');
            }

            // The incoming path is replaced in every branch. With no Extension, "report" becomes
            // "report"; with Extension ".msg", "report" becomes "report.msg"; and a name that
            // already has an extension gets ".msg" added, so "report.pdf" becomes
            // "report.pdf.msg".
            if (string.IsNullOrEmpty(attach.Extension))
            {
                f_msgFilePath = m_tempStoragePath + @"\" + attach.FileName;
            }
            else
            {
                if (string.IsNullOrEmpty(Path.GetExtension(attach.FileName)))
                {
                    f_msgFilePath = m_tempStoragePath + @"\" + attach.FileName + attach.Extension;
                }
                else
                    f_msgFilePath = m_tempStoragePath + @"\" + attach.FileName + ".msg";
            }

            TORTEZA.MessagingHelper.MailManipulator mani = new TORTEZA.MessagingHelper.MailManipulator();
            // The message goes by ref to the converter, which writes it to f_msgFilePath; the
            // caller then reads the bytes and deletes that file.
            mani.convertEmailItemToMsg(ref msg, f_msgFilePath, m_tempStoragePath);

            return f_msgFilePath;
        }

        /// <summary>
        /// Writes the source attachment's name under three MAPI property tags, but only when the
        /// name has non-ASCII characters; ASCII names and null arguments leave the MAPI attachment
        /// unchanged.
        /// </summary>
        private void ApplyUnicodeAttachmentName(MapiAttachment p_mapiAttachment, Attachment p_sourceAttachment, string p_methodName)
        {
            try
            {
                if (p_mapiAttachment == null || p_sourceAttachment == null)
                    return;

                // The first non-empty name wins, in the order FileNameLong, DisplayName, FileName.
                string sourceFileName = p_sourceAttachment.FileNameLong;
                if (string.IsNullOrEmpty(sourceFileName))
                    sourceFileName = p_sourceAttachment.DisplayName;
                if (string.IsNullOrEmpty(sourceFileName))
                    sourceFileName = p_sourceAttachment.FileName;

                // Returns early when no character is above 127: "report.pdf" is left alone, while
                // "résumé.pdf" is written because é is 233.
                if (string.IsNullOrEmpty(sourceFileName) ||
                    !sourceFileName.Any(character => character > 127))
                    return;

                // Aspose/MAPI string PT_UNICODE values are stored as UTF-16LE with explicit NUL termination.
                byte[] attachmentNameBytes = Encoding.Unicode.GetBytes(sourceFileName + "\0");
                // All three tags get the same bytes; for a name "ab" that is 61 00 62 00 00 00,
                // six bytes with the two-byte terminator.
                p_mapiAttachment.SetProperty(new MapiProperty(0x3707001F, attachmentNameBytes));
                p_mapiAttachment.SetProperty(new MapiProperty(0x3704001F, attachmentNameBytes));
                p_mapiAttachment.SetProperty(new MapiProperty(0x3001001F, attachmentNameBytes));
            }
            catch (Exception exc)
            {
                // Errors are logged under the caller's method name with this helper's name added,
                // and they never reach the caller.
                m_objLogFile.LogError(CLASS_NAME, p_methodName + " -> ApplyUnicodeAttachmentName", exc);
            }
        }

        /// <summary>
        /// Function :- saveJournalItemToPST
        /// To save journal item to pst file
        /// </summary>
        /// <param name="JrnlItem"></param>
        /// <param name="p_FolderPath"></param>
        /// <param name="p_FolderType"></param>
        /// <param name="object_PersonalStorge"></param>
        /// <param name="p_objParams"></param>
        /// <returns></returns>
        private Boolean saveJournalItemToPST(
            TORTEZA.SysMessagingItems.JournalItem JrnlItem, String p_FolderPath, FolderType p_FolderType,
            PersonalStorage object_PersonalStorge, TORTEZA.Writer.CreateParams p_objParams = null)
        {
            // Built before the folder lookup so the properties are filled even when that lookup
            // fails; the add later throws in that case.
            MapiJournal objMapiJournal = new MapiJournal();

            FolderInfo objFolderInfo = null;
            String szOriFolderContainerClass = null;
            String l_szMsgFilePath = null;
            try
            {
                try
                {
                    // A failed lookup is logged and leaves objFolderInfo null, which makes the add
                    // below throw and the method return false.
                    objFolderInfo = createAsposeFolder(p_FolderPath, p_FolderType, object_PersonalStorge);
                    if (objFolderInfo != null)
                        szOriFolderContainerClass = objFolderInfo.ContainerClass;
                }
                catch (Exception exp)
                {
                    m_objLogFile.LogError(CLASS_NAME, "CreateJournals", " Error while getting journal folder from PST file due to :- " + exp.Message, exp);
                }

                try
                {
                    if (!string.IsNullOrEmpty(JrnlItem.Body))
                        objMapiJournal.Body = JrnlItem.Body;
                    // Only the first set flag counts, in the order posted, printed, routed, saved;
                    // an item flagged both printed and saved is stored as Printed.
                    if (JrnlItem.DocPosted)
                        objMapiJournal.DocumentStatus = MapiJournalDocumentStatus.Posted;
                    else if (JrnlItem.DocPrinted)
                        objMapiJournal.DocumentStatus = MapiJournalDocumentStatus.Printed;
                    else if (JrnlItem.DocRouted)
                        objMapiJournal.DocumentStatus = MapiJournalDocumentStatus.Routed;
                    else if (JrnlItem.DocSaved)
                        objMapiJournal.DocumentStatus = MapiJournalDocumentStatus.Saved;
                    else
                        objMapiJournal.DocumentStatus = MapiJournalDocumentStatus.None;
                    if (!string.IsNullOrEmpty(JrnlItem.TypeDescription))
                        objMapiJournal.Description = JrnlItem.TypeDescription;
                    // The Icon flag is set when the item has at least one attachment; an empty or
                    // null list gives None.
                    if (JrnlItem.Attachments != null && JrnlItem.Attachments.Count > 0)
                        objMapiJournal.Flags = MapiJournalFlags.Icon;
                    else
                        objMapiJournal.Flags = MapiJournalFlags.None;
                    // Only the sentinel date is excluded here, so a DateTime.MinValue start is
                    // still copied.
                    if (JrnlItem.Start != DateTime.Parse("1/1/4500  12:00:00 AM"))
                        objMapiJournal.StartTime = JrnlItem.Start;
                    // With no usable end, the end is the start plus Duration minutes: a 09:00
                    // start with Duration 45 ends at 09:45, and Duration 0 ends at the start.
                    if (JrnlItem.End != DateTime.Parse("1/1/4500  12:00:00 AM") && JrnlItem.End != DateTime.MinValue)
                        objMapiJournal.EndTime = JrnlItem.End;
                    else
                    {
                        //#7940 Aspose EndTime Issue
                        objMapiJournal.EndTime = objMapiJournal.StartTime.Add(new TimeSpan(0, JrnlItem.Duration, 0));
                    }
                    if (!string.IsNullOrEmpty(JrnlItem.Subject))
                        objMapiJournal.Subject = JrnlItem.Subject;
                    // Type overwrites the description set from TypeDescription above whenever both
                    // are present.
                    if (!string.IsNullOrEmpty(JrnlItem.Type))
                        objMapiJournal.Description = JrnlItem.Type;
                    // Split on semicolons only, and empty pieces are kept: "A;;B" gives "A", ""
                    // and "B".
                    if (!string.IsNullOrEmpty(JrnlItem.Companies))
                        objMapiJournal.Companies = JrnlItem.Companies.Split(new char[] { ';' });
                    if (!string.IsNullOrEmpty(JrnlItem.Categories))
                    {
                        char[] delim = { ',', ';' };
                        String[] categories = JrnlItem.Categories.Split(delim, StringSplitOptions.RemoveEmptyEntries);
                        objMapiJournal.Categories = categories;
                    }

                    if (!string.IsNullOrEmpty(JrnlItem.RTFBody))
                    {
                        // The RTF is loaded into a Windows Forms RichTextBox only to take its
                        // plain text, which replaces the Body set at the top of this block.
                        using (RichTextBox rtb = new RichTextBox())
                        {
                            rtb.Rtf = JrnlItem.RTFBody;
                            objMapiJournal.Body = rtb.Text;
                        }
                    }
                    // Handled the same way as task attachments: byte arrays are added directly,
                    // and embedded messages go through a temporary file that is always deleted.
                    if (JrnlItem.Attachments != null)
                    {
                        foreach (Attachment attach in JrnlItem.Attachments)
                        {
                            try
                            {
                                if (attach.AsArray != null)
                                {
                                    objMapiJournal.Attachments.Add(attach.FileName, attach.AsArray);
                                }
                                else if (attach.AsArray == null && attach.IsEmbeded)
                                {
                                    l_szMsgFilePath = CreateEmbeddedAttachment(l_szMsgFilePath, attach);
                                    string attachFileName = Path.GetFileName(l_szMsgFilePath);
                                    objMapiJournal.Attachments.Add(attachFileName, File.ReadAllBytes(l_szMsgFilePath));
                                    File.Delete(l_szMsgFilePath);
                                }
                            }
                            catch (Exception ex)
                            {
                                m_objLogFile.LogError(CLASS_NAME, "CreateJournals", ex);
                                if (File.Exists(l_szMsgFilePath))
                                    File.Delete(l_szMsgFilePath);
                            }
                        }
                    }
                }
                catch (Exception exp)
                {
                    // Any failure in the property block is logged with this message, whatever its
                    // cause, and the journal is still added with the properties set so far.
                    m_objLogFile.LogError(CLASS_NAME, "CreateJournals", "Error while adding categories to journal :- " + exp.Message);
                }
                try
                {
                    // As with tasks, the folder holds the journal class only while the item is
                    // added, and a failed change is ignored.
                    objFolderInfo.ChangeContainerClass("IPF.Journal");
                }
                catch { }
                // Throws when the folder lookup failed, which the outer catch turns into false.
                objFolderInfo.AddMapiMessageItem(objMapiJournal);
                try
                {
                    objFolderInfo.ChangeContainerClass(szOriFolderContainerClass);
                }
                catch { }
                // True once the add returns, even if the property block logged an error.
                return true;
            }
            catch (Exception exOut)
            {
                m_objLogFile.LogError(CLASS_NAME, "CreateJournals", " Error while adding journals item due to :- " + exOut.Message);
                return false;
            }
        }

        /// <summary>
        /// Function :-createAsposeFolder
        /// To create folder in pst file
        /// </summary>
        /// <param name="p_FolderPath"></param>
        /// <param name="p_FolderType"></param>
        /// <param name="pObject_PersonalStorge"></param>
        /// <returns></returns>
        private FolderInfo createAsposeFolder(String p_FolderPath, FolderType p_FolderType, PersonalStorage pObject_PersonalStorge)
        {
            // Builds the folder chain recursively: each call resolves the parent path first, adds
            // or finds the last segment under it, and caches the result. For "Inbox\Work\Reports"
            // the calls go "Inbox\Work", then "Inbox", then an empty path that returns the root.
            String l_szMethodName = "createAsposeFolder";
            String[] arrl_szSplitedFolderPath = null;
            int l_intTemp1 = 0;
            FolderInfo l_objFolderInfo_Current = null;
            FolderInfo l_objFolderInfo_New = null;
            String l_szFolderClass = string.Empty;
            string l_szCurrentFolderPath = null;
            string l_szParentFolderPath = null;
            string l_szNewFolderName = null;
            string l_szNewFolderPath = null;
            bool l_bIsExistingFolderError = false;
            try
            {
                try
                {
                    l_szCurrentFolderPath = p_FolderPath;
                    // An empty path returns the root at once and is never cached; the recursion
                    // ends here.
                    if (string.IsNullOrEmpty(l_szCurrentFolderPath))
                        return pObject_PersonalStorge.RootFolder;
                    // Leading and trailing backslashes are removed before the cache lookup, so
                    // "\Inbox\Work\" is looked up as "Inbox\Work".
                    if (l_szCurrentFolderPath.EndsWith("\\"))
                        l_szCurrentFolderPath = l_szCurrentFolderPath.TrimEnd('\\');
                    l_szCurrentFolderPath = l_szCurrentFolderPath.TrimStart('\\');
                    // The cache has two levels, first the store's display name and then the
                    // trimmed path; any exception during the lookup is swallowed and the folder is
                    // built instead.
                    if (_collectionDictionary_folders.ContainsKey(pObject_PersonalStorge.Store.DisplayName) &&
                        _collectionDictionary_folders[pObject_PersonalStorge.Store.DisplayName].ContainsKey(l_szCurrentFolderPath))
                    {
                        return _collectionDictionary_folders[pObject_PersonalStorge.Store.DisplayName][l_szCurrentFolderPath];
                    }
                }
                catch (Exception) { }

                switch (p_FolderType)
                {
                    case FolderType.calendar:
                        l_szFolderClass = "IPF.Note";
                        break;

                    case FolderType.contacts:
                        l_szFolderClass = "IPF.Contact";
                        break;

                    case FolderType.distlist:
                        l_szFolderClass = "IPF.Contact";
                        break;

                    case FolderType.Email:
                        l_szFolderClass = "IPF.Mail";
                        break;

                    case FolderType.inbox:
                        l_szFolderClass = "";
                        break;

                    case FolderType.Note:
                        l_szFolderClass = "IPF.StickyNote";
                        break;

                    case FolderType.tasks:
                        l_szFolderClass = "IPF.Task";
                        break;

                    case FolderType.Undefined:
                        l_szFolderClass = "";
                        break;
                }

                l_objFolderInfo_Current = pObject_PersonalStorge.RootFolder;
                if (!string.IsNullOrEmpty(l_szCurrentFolderPath))
                {
                    // The split reads the untrimmed p_FolderPath and is only used to count
                    // segments. For a path of only "\", the trimmed path is empty, no split
                    // happens, the count stays 0 and the root is returned.
                    arrl_szSplitedFolderPath = p_FolderPath.Split(new string[] { @"\" }, StringSplitOptions.RemoveEmptyEntries);
                }

                if (arrl_szSplitedFolderPath != null)
                    l_intTemp1 = arrl_szSplitedFolderPath.Length;

                if (l_intTemp1 == 0)
                {
                    l_objFolderInfo_New = l_objFolderInfo_Current;
                }
                else
                {
                    // The path is cut at its last backslash: the parent part goes to the recursive
                    // call, and the last segment ends up in both l_szNewFolderName and
                    // l_szParentFolderPath.
                    l_szNewFolderPath = getParentFolderpath(l_szCurrentFolderPath, out l_szNewFolderName);
                    l_szParentFolderPath = l_szNewFolderName;
                    // Resolving the parent first makes sure each ancestor exists before the child
                    // is added; a top-level name has a null parent, which yields the root.
                    l_objFolderInfo_Current = createAsposeFolder(l_szNewFolderPath, p_FolderType, pObject_PersonalStorge);

                    // The parent path becomes the cache key prefix with a trailing backslash, so
                    // "Inbox\Work" plus "Reports" is stored as "Inbox\Work\Reports", the same form
                    // the trimmed lookup above uses.
                    if (!string.IsNullOrEmpty(l_szNewFolderPath))
                    {
                        // The top folder's name is removed only when the path starts with it.
                        if (l_szNewFolderPath.StartsWith(_STRING_TOP_OF_PEROSNAL_FOLDER))
                            l_szNewFolderPath = l_szNewFolderPath.Substring(_STRING_TOP_OF_PEROSNAL_FOLDER.Length);
                        l_szNewFolderPath = l_szNewFolderPath.TrimStart('\\');
                        l_szNewFolderPath += @"\";
                    }
                    // Escape codes in a segment are decoded after the split, so a folder name can
                    // hold a slash or a backslash. "%25" is replaced last, so "%252F" becomes the
                    // literal "%2F" and not a slash.
                    l_szNewFolderName = l_szNewFolderName.Replace("%2F", "/").Replace("%5C", @"\").Replace("%25", "%");
                    try
                    {
                        // When adding fails, for example because the name already exists under
                        // this parent, the error is logged and the existing subfolder is fetched
                        // by name instead.
                        l_objFolderInfo_New = l_objFolderInfo_Current.AddSubFolder(l_szNewFolderName);
                    }
                    catch (Exception exc)
                    {
                        l_bIsExistingFolderError = true;
                        m_objLogFile.LogError(CLASS_NAME, l_szMethodName, exc);
                    }
                    if (l_bIsExistingFolderError)
                        l_objFolderInfo_New = l_objFolderInfo_Current.GetSubFolder(l_szNewFolderName);
                    // TryAdd never replaces an entry, so the first FolderInfo cached for a key
                    // stays; a store seen for the first time gets its own new inner dictionary.
                    if (_collectionDictionary_folders.ContainsKey(pObject_PersonalStorge.Store.DisplayName))
                    {
                        _collectionDictionary_folders[pObject_PersonalStorge.Store.DisplayName].TryAdd(l_szNewFolderPath + l_szParentFolderPath, l_objFolderInfo_New);
                    }
                    else
                    {
                        ConcurrentDictionary<string, FolderInfo> collections_folders = new ConcurrentDictionary<string, FolderInfo>();
                        collections_folders.TryAdd(l_szNewFolderPath + l_szParentFolderPath, l_objFolderInfo_New);
                        _collectionDictionary_folders.TryAdd(pObject_PersonalStorge.Store.DisplayName, collections_folders);
                    }
                }
            }
            catch (Exception exOut)
            {
                // Errors are logged and whatever l_objFolderInfo_New holds is returned, which may
                // be null; both callers then fail when they add their item.
                m_objLogFile.LogError(CLASS_NAME, l_szMethodName, exOut);
            }
            return l_objFolderInfo_New;
        }

        /// <summary>
        /// Splits a path at its last backslash: "Inbox\Work\Reports" gives the parent "Inbox\Work"
        /// and the name "Reports", while "Inbox" gives a null parent and the name "Inbox".
        /// </summary>
        private string getParentFolderpath(string pString_FolderPath, out string pstring_FolderName)
        {
            string l_szParentPath = null;
            pstring_FolderName = null;
            try
            {
                if (pString_FolderPath.Contains(@"\"))
                {
                    l_szParentPath = pString_FolderPath.Substring(0, pString_FolderPath.LastIndexOf(@"\"));
                    pstring_FolderName = pString_FolderPath.Substring(pString_FolderPath.LastIndexOf(@"\"));
                    pstring_FolderName = pstring_FolderName.TrimStart('\\');
                }
                else
                    pstring_FolderName = pString_FolderPath;
            }
            catch (Exception exc)
            {
                // On an exception, such as a null path, the error is logged and a null parent is
                // returned, with the name either null or already set.
                m_objLogFile.LogError(CLASS_NAME, "---> getParentFolderpath ", exc);
            }
            return l_szParentPath;
        }

        /// <summary>
        /// Writes two new Unicode PST files, each with a Contacts folder and one distribution list.
        /// Any exception ends the method without a report.
        /// </summary>
        public void CreateDistributionList()
        {
            try
            {
                String member_1_name = "Alex Sample";
                String member_1_emailAddress = "alex.sample@mail.example";

                String member_2_name = "Jamie Example";
                String member_2_emailAddress = "jamie.example@mail.example";

                String idOne;
                String idTwo;

                // The file name carries a timestamp down to the second. The second block below
                // builds its name the same way with "_2" added, so the two files do not clash.
                using (PersonalStorage pstFile = PersonalStorage.Create(@"C:\Users\sampleuser\Desktop\EMAIL_11111" + @"\contact_" + DateTime.Now.Year.ToString() + "_" + DateTime.Now.Month.ToString() + "_" + DateTime.Now.Day.ToString() + "_" + DateTime.Now.Hour.ToString() + "_" + DateTime.Now.Minute.ToString() + "_" + DateTime.Now.Second.ToString() + ".pst", FileFormatVersion.Unicode))
                {
                    // The folder is created as the predefined Contacts folder of the new file, and
                    // both contacts and the list are added to it.
                    FolderInfo fldrInfo = pstFile.CreatePredefinedFolder("Contacts", StandardIpmFolder.Contacts);

                    // AddMapiMessageItem returns the stored item's entry id as a Base64 string; it
                    // is decoded below so each list member points at the contact stored here.
                    idOne = fldrInfo.AddMapiMessageItem(
                          new MapiContact(member_1_name, member_1_emailAddress));

                    idTwo = fldrInfo.AddMapiMessageItem(
                          new MapiContact(member_2_name, member_2_emailAddress));

                    MapiContact distributionList = new MapiContact();

                    MapiDistributionListMember member_1 = new MapiDistributionListMember(member_1_name, member_1_emailAddress);
                    member_1.EntryIdType = MapiDistributionListEntryIdType.Contact;
                    member_1.EntryId = Convert.FromBase64String(idOne);

                    MapiDistributionListMember member_2 = new MapiDistributionListMember(member_2_name, member_2_emailAddress);
                    member_2.EntryIdType = MapiDistributionListEntryIdType.Contact;
                    member_2.EntryId = Convert.FromBase64String(idTwo);

                    MapiDistributionListMemberCollection distributionListMembers = new MapiDistributionListMemberCollection();
                    distributionListMembers.Add(member_1);
                    distributionListMembers.Add(member_2);

                    // The list goes into the same folder as the two contacts whose entry ids its
                    // members carry.
                    MapiDistributionList mdl = new MapiDistributionList("Contact list", distributionListMembers);
                    fldrInfo.AddMapiMessageItem(mdl);
                }

                using (PersonalStorage pstFile = PersonalStorage.Create(@"C:\Users\sampleuser\Desktop\EMAIL_11111" + @"\contact_" + DateTime.Now.Year.ToString() + "_" + DateTime.Now.Month.ToString() + "_" + DateTime.Now.Day.ToString() + "_" + DateTime.Now.Hour.ToString() + "_" + DateTime.Now.Minute.ToString() + "_" + DateTime.Now.Second.ToString() + "_2.pst", FileFormatVersion.Unicode))
                {
                    // The second file's list members carry only a name and an address, with no
                    // entry id linking them to any stored contact.
                    FolderInfo fldrInfo = pstFile.CreatePredefinedFolder("Contacts", StandardIpmFolder.Contacts);
                    MapiDistributionListMemberCollection distributionListMembers = new MapiDistributionListMemberCollection();
                    distributionListMembers.Add(new MapiDistributionListMember("Robin Test", "robin.test@mail.example"));
                    distributionListMembers.Add(new MapiDistributionListMember("Casey Demo", "casey.demo@mail.example"));

                    MapiDistributionList mdl = new MapiDistributionList("Simple list", distributionListMembers);
                    fldrInfo.AddMapiMessageItem(mdl);
                }
            }
            catch (Exception)
            { }
        }
    }
}
