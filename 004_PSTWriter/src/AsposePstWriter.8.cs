/*
 * Builds task and journal items from messaging objects and writes them into Aspose.Email PST
 * folders. Both add methods resolve their target folder through createAsposeFolder, which walks a
 * backslash-separated path recursively from the root, creating each missing level and caching
 * every folder it resolves in FolderCache under the store's display name and its relative path.
 * Each item's properties are copied in separate guarded steps, so a failed step is logged and the
 * rest still run. Before the item is added, the folder's container class is switched to the item's
 * class and then restored. Embedded mail attachments that have no byte array go through
 * SaveEmbeddedMail as temporary files.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

// SysMessagingItems
using TORTEZA.SysMessagingItems;

// MessagingHelper
using TORTEZA.MessagingHelper;

// SysWriterCommon
using TORTEZA.Writer;
using System.Runtime.CompilerServices;

using Aspose.Email.Storage.Pst;
using Aspose.Email.Mapi;

partial class AsposePstWriter : PSTWriter.PSTWriter
{
    /// <summary>
    /// The end type of a task's recurrence from its range: NoEndDate wins over EndAfter, and
    /// otherwise the recurrence ends by its end date.
    /// </summary>
    private static MapiCalendarRecurrenceEndType GetTaskEndType(RecurrenceRange range)
    {
        if (range.NoEndDate)
            return MapiCalendarRecurrenceEndType.NeverEnd;
        if (range.EndAfter)
            return MapiCalendarRecurrenceEndType.EndAfterNOccurrences;
        return MapiCalendarRecurrenceEndType.EndAfterDate;
    }

    /// <summary>
    /// Returns false only when the final add to the folder, or something outside the inner guarded
    /// steps, throws; failures while copying properties are logged and the task is still added with
    /// whatever was set. If createAsposeFolder fails or returns null, taskFolder stays null and the
    /// add throws, so the call returns false.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private Boolean AddTaskItem(TaskItem taskItem, string folderPath, FolderType folderType, PersonalStorage personalStorage, CreateParams createParams = null)
    {
        string attachmentPath = null;
        FolderInfo taskFolder = null;
        MapiTask mapiTask = null;
        string originalContainerClass = null;


        try
        {
            // Remembered so the folder's own container class can be put back after the item is
            // added with the class forced to IPF.Task.
            taskFolder = createAsposeFolder(folderPath, folderType, personalStorage);

            if (taskFolder != null)
                originalContainerClass = taskFolder.ContainerClass;
        }
        catch (Exception folderException)
        {
            ErrorLogger.LogError("ASPOSEWriter", "AddTaskItem", "Error while getiing Task folder from pst file due to :- " + folderException.Message, folderException);
        }


        // The four-argument constructor is used only when both subject and body exist. The dates
        // are applied later, in the start and due date block, which skips unset ones.
        if (!(string.IsNullOrEmpty(taskItem.Subject)) && !(string.IsNullOrEmpty(taskItem.Body)))
            mapiTask = new MapiTask(taskItem.Subject, taskItem.Body, DateTime.MinValue, DateTime.MinValue);
        else
            mapiTask = new MapiTask();

        try
        {
            // Property copying is wrapped in its own try, so an exception in an unguarded step
            // here (user details, recipients, percent, subject) skips the remaining property
            // steps, but categories and the add to the folder still run.
            try
            {
                #region mapi task basic property assign
                try
                {
                    mapiTask.ActualEffort = taskItem.ActualWork;
                    mapiTask.EstimatedEffort = taskItem.TotalWork;
                    mapiTask.History = (MapiTaskHistory)taskItem.TaskHistory;
                    mapiTask.Mode = (MapiTaskMode)taskItem.TaskMode;
                    mapiTask.ReminderFileParameter = taskItem.ReminderSoundFile;
                    mapiTask.ReminderSet = taskItem.ReminderSet;
                    mapiTask.ReminderTime = taskItem.ReminderTime;

                    // Values outside 0 to 4 leave the task's default state.
                    if (taskItem.TaskState >= 0 && taskItem.TaskState <= 4)
                        mapiTask.State = (MapiTaskState)taskItem.TaskState;
                }
                catch (Exception basicPropertyException)
                {
                    ErrorLogger.LogError("ASPOSEWriter", "AddTaskItem", basicPropertyException);
                }
                #endregion

                #region mapi recurreance
                try
                {
                    // If ObjectRecurrence or the chosen range throws, the assignment below is
                    // skipped and the task keeps whatever recurrence it had, rather than being
                    // cleared.
                    MapiCalendarRecurrencePattern recurrencePattern = null;

                    // The switch is on RecurrenceType, and the end type comes from the range of
                    // that kind. Type 3, and any value not listed, leaves the pattern null, which
                    // clears the recurrence.
                    switch (taskItem.RecurrenceType)
                    {
                        // Daily and monthly patterns get only calendar type, end type and pattern
                        // type here; weekly patterns are also passed by reference to J7wXO05OBG
                        // before being stored.
                        case 0:
                            recurrencePattern = new MapiCalendarDailyRecurrencePattern();
                            recurrencePattern.CalendarType = MapiCalendarRecurrenceCalendarType.Default;
                            recurrencePattern.EndType = GetTaskEndType(taskItem.ObjectRecurrence.DailyRecurrence);
                            recurrencePattern.PatternType = MapiCalendarRecurrencePatternType.Day;

                            break;
                        case 2:
                            recurrencePattern = new MapiCalendarMonthlyRecurrencePattern();
                            recurrencePattern.CalendarType = MapiCalendarRecurrenceCalendarType.Default;
                            recurrencePattern.EndType = GetTaskEndType(taskItem.ObjectRecurrence.MonthlyRecurrence);
                            recurrencePattern.PatternType = MapiCalendarRecurrencePatternType.Month;

                            break;
                        case 1:
                            MapiCalendarWeeklyRecurrencePattern weeklyPattern = new MapiCalendarWeeklyRecurrencePattern();
                            weeklyPattern.CalendarType = MapiCalendarRecurrenceCalendarType.Default;
                            weeklyPattern.EndType = GetTaskEndType(taskItem.ObjectRecurrence.WeeklyRecurrence);
                            weeklyPattern.PatternType = MapiCalendarRecurrencePatternType.Week;
                            J7wXO05OBG(taskItem, ref weeklyPattern);
                            recurrencePattern = weeklyPattern;
                            break;
                        case 3:
                            break;
                    }
                    mapiTask.Recurrence = recurrencePattern;
                }
                catch (Exception recurrenceException)
                {
                    ErrorLogger.LogError("ASPOSEWriter", "AddTaskItem", "Error While set Recurrence : " + recurrenceException?.ToString());
                }
                #endregion

                #region MAPI importante priority flag
                try
                {
                    // The value is stored as the raw bytes BitConverter produces for the
                    // Importance value's own type.
                    MapiProperty importanceProperty = new MapiProperty(MapiPropertyTag.PR_IMPORTANCE, BitConverter.GetBytes(taskItem.Importance));
                    mapiTask.SetProperty(importanceProperty);
                    importanceProperty = null;
                }
                catch (Exception importanceException)
                {
                    ErrorLogger.LogError("ASPOSEWriter", "AddTaskItem", importanceException);
                }

                #endregion

                #region set the MAPI proiorty
                try
                {
                    MapiProperty priorityProperty = new MapiProperty(MapiPropertyTag.PR_PRIORITY, BitConverter.GetBytes(taskItem.Priority));
                    mapiTask.SetProperty(priorityProperty);
                    priorityProperty = null;
                }
                catch (Exception priorityException)
                {
                    ErrorLogger.LogError("ASPOSEWriter", "AddTaskItem", priorityException);
                }
                #endregion

                #region user details
                // Ownership is always copied from the item, but may be overwritten later when the
                // task has To recipients.
                if (!string.IsNullOrEmpty(taskItem.Owner))
                    mapiTask.Users.Owner = taskItem.Owner;
                mapiTask.Users.Ownership = (MapiTaskOwnership)taskItem.Ownership;


                if (!string.IsNullOrEmpty(taskItem.SenderEmailAddress))
                    mapiTask.Users.Assigner.EmailAddress = taskItem.SenderEmailAddress;
                if (!string.IsNullOrEmpty(taskItem.SenderEmailType))
                    mapiTask.Users.Assigner.AddressType = taskItem.SenderEmailType;
                // The sender name is written to both the display name and the original display
                // name of the assigner.
                if (!string.IsNullOrEmpty(taskItem.SenderName))
                    mapiTask.Users.Assigner.DisplayName = mapiTask.Users.Assigner.OriginalDisplayName = taskItem.SenderName;

                if (!string.IsNullOrEmpty(taskItem.Delegator))
                    mapiTask.Users.Delegator = taskItem.Delegator;
                #endregion 

                #region SET RECIPENTS
                //// To
                if (!string.IsNullOrEmpty(taskItem.To))
                {

                    // Each non-empty recipient string is handed on together with its MAPI
                    // recipient type; an empty field adds no recipients of that type.
                    AddTaskRecipeints(taskItem.To, MapiRecipientType.MAPI_TO, ref mapiTask);
                }

                //// CC
                if (!string.IsNullOrEmpty(taskItem.CC))
                {

                    AddTaskRecipeints(taskItem.CC, MapiRecipientType.MAPI_CC, ref mapiTask);
                }

                //// BCC

                if (!string.IsNullOrEmpty(taskItem.BCC))
                {
                    AddTaskRecipeints(taskItem.BCC, MapiRecipientType.MAPI_BCC, ref mapiTask);
                }

                #endregion

                #region percentage completed
                // A percent of 0, or one above 100, leaves the task's default value.
                if (taskItem.PercentComplete > 0 && taskItem.PercentComplete <= 100)
                    mapiTask.PercentComplete = taskItem.PercentComplete;
                #endregion

                #region assigne subjecte subject
                if (!string.IsNullOrEmpty(taskItem.Subject))
                    mapiTask.Subject = taskItem.Subject;
                #endregion

                #region ASSIGNE STRAT DATE and duedate to mapi task
                try
                {
                    // The start date takes only the date part of StartDate. If that date is unset
                    // (1 Jan 4500, MinValue or MaxValue) but a due date is set, the start becomes
                    // one day before the full due date and time, for example due 10 Mar 14:30
                    // gives start 9 Mar 14:30.
                    if (taskItem.StartDate.Date != DateTime.Parse("1/1/4500 12:00:00 AM").Date && taskItem.StartDate.Date != DateTime.MinValue && taskItem.StartDate.Date != DateTime.MaxValue)
                        mapiTask.StartDate = taskItem.StartDate.Date;
                    else if (taskItem.DueDate.Date != DateTime.Parse("1/1/4500 12:00:00 AM").Date && taskItem.DueDate.Date != DateTime.MaxValue && taskItem.DueDate.Date != DateTime.MinValue)
                    {
                        TimeSpan oneDay = new TimeSpan(24, 0, 0);
                        // An unset due date leaves the start date untouched.
                        mapiTask.StartDate = taskItem.DueDate.Subtract(oneDay);
                    }
                }
                catch (Exception)
                {
                }

                try
                {
                    // The due date is stored as its date part only, and only when it is not one of
                    // the three unset values.
                    if (taskItem.DueDate.Date != DateTime.Parse("1/1/4500 12:00:00 AM").Date && taskItem.DueDate.Date != DateTime.MaxValue && taskItem.DueDate.Date != DateTime.MinValue)
                        mapiTask.DueDate = taskItem.DueDate.Date;
                }
                catch (Exception)
                {
                }
                #endregion

                #region Assigne to datecompleted
                try
                {
                    // Unlike the start and due dates, the completion date is compared and stored
                    // with its time of day.
                    if (taskItem.DateCompleted != DateTime.Parse("1/1/4500 12:00:00 AM") && taskItem.DateCompleted != DateTime.MinValue && taskItem.DateCompleted != DateTime.MaxValue)
                        mapiTask.DateCompleted = taskItem.DateCompleted;
                }
                catch (Exception)
                {
                }
                #endregion

                #region assigne to status
                try
                {
                    // Order matters: a positive status is copied first, and the Complete flag then
                    // overrides it, so a completed task always ends with MapiTaskStatus.Complete.
                    if ((int)taskItem.Status > 0)
                        mapiTask.Status = taskItem.Status;

                    if (taskItem.Complete)
                        mapiTask.Status = MapiTaskStatus.Complete;
                }
                catch (Exception)
                {
                }

                #endregion

                #region BODY

                try
                {
                    // Plain, RTF and HTML bodies are applied in that order, each only when
                    // non-empty, so when several are present the HTML content is set last.
                    if (!string.IsNullOrEmpty(taskItem.Body))
                        mapiTask.Body = taskItem.Body;

                    if (!string.IsNullOrEmpty(taskItem.RTFBody))
                    {
                        mapiTask.SetBodyContent(taskItem.RTFBody, BodyContentType.Rtf);
                    }

                    if (!string.IsNullOrEmpty(taskItem.HTMLBody))
                    {
                        mapiTask.SetBodyContent(taskItem.HTMLBody, BodyContentType.Html);
                    }
                }
                catch (Exception)
                {
                }

                #endregion

                #region Atachment
                if (taskItem.Attachments != null)
                {
                    foreach (Attachment attachment in taskItem.Attachments)
                    {
                        try
                        {
                            // An attachment with a byte array is added under its own file name; an
                            // embedded mail with no bytes goes through a temporary file; an
                            // attachment that is neither is skipped.
                            if (attachment.AsArray != null)
                                mapiTask.Attachments.Add(attachment.FileName, attachment.AsArray);
                            else if (attachment.AsArray == null && attachment.IsEmbeded)
                            {
                                // Embedded mails with no byte array are written to a temporary
                                // .msg file, read back as bytes and then deleted. If any step
                                // fails, that attachment is logged and skipped and its file is
                                // deleted.
                                attachmentPath = SaveEmbeddedMail(attachmentPath, attachment);
                                // The stored attachment name is the file name part of the
                                // temporary path, which SaveEmbeddedMail builds from the cleaned
                                // attachment name.
                                string attachmentFileName = Path.GetFileName(attachmentPath);
                                mapiTask.Attachments.Add(attachmentFileName, File.ReadAllBytes(attachmentPath));
                                File.Delete(attachmentPath);
                            }
                        }
                        catch (Exception attachmentException)
                        {
                            ErrorLogger.LogError("ASPOSEWriter", "AddTaskItem", attachmentException);
                            // attachmentPath keeps its value across loop iterations, so this check
                            // looks at the path from the latest SaveEmbeddedMail call, if any.
                            if (File.Exists(attachmentPath))
                                File.Delete(attachmentPath);
                        }
                    }
                }
                #endregion

            }
            catch (Exception propertyException)
            {
                string errorMessage = "Erroe while assigning Task property due to :- " + propertyException.Message + Environment.NewLine;
                ErrorLogger.LogError("ASPOSEWriter", "AddTaskItem", errorMessage);
            }

            #region ADD CATEGORIES TO MAPI Task
            try
            {
                // Categories are split on commas and semicolons with empty entries dropped but no
                // trimming, so "Work;;Home," gives "Work" and "Home", while "Work, Home" gives
                // "Work" and " Home".
                if (!string.IsNullOrEmpty(taskItem.Categories))
                {
                    char[] categorySeparators = { ',', ';' };
                    string[] categories = taskItem.Categories.Split(categorySeparators, StringSplitOptions.RemoveEmptyEntries);
                    mapiTask.Categories = categories;
                }
            }
            catch (Exception categoryException)
            {
                ErrorLogger.LogError("ASPOSEWriter", "AddTaskItem", "Error while adding categories to Task :- " + categoryException.Message);
            }
            #endregion

            try
            {
                // A task assigned to someone is stored as the assigner's copy of an assigned task;
                // any other task keeps the History and Ownership read from the item.
                if (!string.IsNullOrEmpty(taskItem.To))
                {
                    mapiTask.History = MapiTaskHistory.Assigned;
                    mapiTask.Users.Ownership = MapiTaskOwnership.AssignersCopy;
                }
                // Any failure to change the container class is ignored, so the item is still
                // added; the original class is restored afterwards, again ignoring failures.
                try
                {
                    taskFolder.ChangeContainerClass("IPF.Task");
                }
                catch
                {

                }
                taskFolder.AddMapiMessageItem(mapiTask);
                try
                {
                    taskFolder.ChangeContainerClass(originalContainerClass);
                }
                catch
                {

                }
            }
            catch (Exception addException)
            {
                string errorMessage = "Error while adding Task object to task folder due to :- " + addException.Message + Environment.NewLine;
                ErrorLogger.LogError("ASPOSEWriter", "AddTaskItem", errorMessage);
                return false;
            }
        }
        catch (Exception taskException)
        {
            string errorMessage = "Erroe while adding task details due to :- " + taskException.Message + Environment.NewLine;
            ErrorLogger.LogError("ASPOSEWriter", "AddTaskItem", errorMessage);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Replaces invalid file name characters in the attachment's FileName with '_' (changing the
    /// attachment itself), builds a path in TempFolderPath and has MailManipulator write the
    /// embedded mail there; the incoming path argument is replaced. With no Extension the cleaned
    /// name is used as is; with an Extension and a name lacking one the Extension is appended, so
    /// "report" plus ".msg" gives "report.msg"; a name that already has an extension gets ".msg"
    /// added, so "report.eml" gives "report.eml.msg".
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private string SaveEmbeddedMail(string attachmentPath, Attachment attachment)
    {
        Mail embeddedMail = (Mail)attachment.EmbeddedMessage;
        char[] arr = Path.GetInvalidFileNameChars();

        foreach (char ch in arr)
        {
            attachment.FileName = attachment.FileName.Replace(ch, '_');
        }

        if (string.IsNullOrEmpty(attachment.Extension))
        {
            attachmentPath = this.TempFolderPath + "\\" + attachment.FileName.ToString();
        }
        else
        {
            if (string.IsNullOrEmpty(Path.GetExtension(attachment.FileName)))
            {
                attachmentPath = this.TempFolderPath + "\\" + attachment.FileName.ToString() + attachment.Extension.ToString();

            }
            else
                attachmentPath = this.TempFolderPath + "\\" + attachment.FileName.ToString() + ".msg";
        }

        MailManipulator mailManipulator = new MailManipulator();
        mailManipulator.convertEmailItemToMsg(ref embeddedMail, attachmentPath, this.TempFolderPath);
        return attachmentPath;
    }

    /// <summary>
    /// Returns true once the journal is added to the folder; property failures are logged inside
    /// one guarded block and the item is still added. A null folder from createAsposeFolder makes
    /// the add throw, so the call returns false.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool AddJournalItem(JournalItem journalItem, string folderPath, FolderType folderType, PersonalStorage personalStorage, CreateParams createParams = null)
    {
        MapiJournal mapiJournal = new MapiJournal();
        FolderInfo journalFolder = null;
        string originalContainerClass = null;
        string attachmentPath = null;
        try
        {
            try
            {
                journalFolder = createAsposeFolder(folderPath, folderType, personalStorage);

                if (journalFolder != null)
                    originalContainerClass = journalFolder.ContainerClass;

            }
            catch (Exception folderException)
            {
                ErrorLogger.LogError("ASPOSEWriter", "CreateJournals", " Error while getting journal folder from PST file due to :- " + folderException.Message, folderException);
            }

            #region Body
            try
            {
                if (!(string.IsNullOrEmpty(journalItem.Body)))
                    mapiJournal.Body = journalItem.Body;
                // Only one document status is kept, checked in the order Posted, Printed, Routed,
                // Saved; when none is set the enum's default value is used.
                if (journalItem.DocPosted)
                    mapiJournal.DocumentStatus = MapiJournalDocumentStatus.Posted;
                else if (journalItem.DocPrinted)
                    mapiJournal.DocumentStatus = MapiJournalDocumentStatus.Printed;
                else if (journalItem.DocRouted)
                    mapiJournal.DocumentStatus = MapiJournalDocumentStatus.Routed;
                else if (journalItem.DocSaved)
                    mapiJournal.DocumentStatus = MapiJournalDocumentStatus.Saved;
                else
                    mapiJournal.DocumentStatus = default(MapiJournalDocumentStatus);

                // Description is set from TypeDescription first, then overwritten by Type when
                // Type is non-empty.
                if (!(string.IsNullOrEmpty(journalItem.TypeDescription)))
                    mapiJournal.Description = journalItem.TypeDescription;
                if (journalItem.Attachments != null && journalItem.Attachments.Count > 0)
                    mapiJournal.Flags = MapiJournalFlags.Attachment;
                else
                    mapiJournal.Flags = 0;
                // A start of 1 Jan 4500 is skipped, but MinValue and MaxValue starts are copied.
                if (journalItem.Start != DateTime.Parse("1/1/4500 12:00:00 AM"))
                    mapiJournal.StartTime = journalItem.Start;

                if (journalItem.End != DateTime.Parse("1/1/4500 12:00:00 AM") && journalItem.End != DateTime.MinValue)
                    mapiJournal.EndTime = journalItem.End;
                else
                {
                    // Without a usable end, the end is the journal's start plus Duration minutes,
                    // for example a 09:00 start with Duration 45 gives 09:45; if the start was
                    // skipped this uses the journal's existing StartTime.
                    mapiJournal.EndTime = mapiJournal.StartTime.Add(new TimeSpan(0, journalItem.Duration, 0));
                }

                if (!(string.IsNullOrEmpty(journalItem.Subject)))
                    mapiJournal.Subject = journalItem.Subject;
                if (!(string.IsNullOrEmpty(journalItem.Type)))
                    mapiJournal.Description = journalItem.Type;
                // Companies are split on semicolons only, and empty entries are kept.
                if (!(string.IsNullOrEmpty(journalItem.Companies)))
                    mapiJournal.Companies = journalItem.Companies.Split(';');

                if (!string.IsNullOrEmpty(journalItem.Categories))
                {
                    char[] categorySeparators = { ',', ';' };
                    string[] categories = journalItem.Categories.Split(categorySeparators, StringSplitOptions.RemoveEmptyEntries);
                    mapiJournal.Categories = categories;
                }

                // An RTF body is converted to plain text through a WinForms RichTextBox and
                // replaces any plain Body set above.
                if (!(string.IsNullOrEmpty(journalItem.RTFBody)))
                {
                    using (System.Windows.Forms.RichTextBox richTextBox = new System.Windows.Forms.RichTextBox())
                    {
                        richTextBox.Rtf = journalItem.RTFBody;
                        mapiJournal.Body = richTextBox.Text;
                    }
                }

                if (journalItem.Attachments != null)
                {
                    foreach (Attachment attachment in journalItem.Attachments)
                    {
                        try
                        {
                            if (attachment.AsArray != null)
                                mapiJournal.Attachments.Add(attachment.FileName, attachment.AsArray);
                            else if (attachment.AsArray == null && attachment.IsEmbeded)
                            {
                                // Embedded mails without bytes follow the same temporary-file
                                // steps as in AddTaskItem: save, read back, delete, and on failure
                                // log and delete.
                                attachmentPath = SaveEmbeddedMail(attachmentPath, attachment);
                                string attachmentFileName = Path.GetFileName(attachmentPath);
                                mapiJournal.Attachments.Add(attachmentFileName, File.ReadAllBytes(attachmentPath));
                                File.Delete(attachmentPath);
                            }
                        }
                        catch (Exception attachmentException)
                        {
                            ErrorLogger.LogError("ASPOSEWriter", "CreateJournals", attachmentException);
                            if (File.Exists(attachmentPath))
                                File.Delete(attachmentPath);
                        }
                    }
                }
            }
            catch (Exception propertyException)
            {
                ErrorLogger.LogError("ASPOSEWriter", "CreateJournals", "Error while adding categories to journal :- " + propertyException.Message);
            }
            #endregion
            try
            {
                journalFolder.ChangeContainerClass("IPF.Journal");
            }
            catch
            {

            }
            journalFolder.AddMapiMessageItem(mapiJournal);
            try
            {
                journalFolder.ChangeContainerClass(originalContainerClass);
            }
            catch
            {

            }
            return true;
        }
        catch (Exception journalException)
        {
            ErrorLogger.LogError("ASPOSEWriter", "CreateJournals", " Error while adding journals item due to :- " + journalException.Message);
            return false;
        }
    }

    /// <summary>
    /// Returns the root folder for a null or empty path. Otherwise the leading and trailing
    /// backslashes are trimmed, the cache is checked, the parent path is resolved by a recursive
    /// call and the last segment is added under it, so "A\B" first resolves "A" from the root and
    /// then adds "B". Any error is logged and the result may be null.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private FolderInfo createAsposeFolder(string p_FolderPath, TORTEZA.SysMessagingItems.FolderType p_FolderType, PersonalStorage pObject_PersonalStorge)
    {
        string function = "createAsposeFolder";
        string[] pArrMapiContactFolderPath = null;
        int intPathlength = 0;
        FolderInfo folderItemInfo = null;
        FolderInfo folderinfo = null;
        string MapiContactItemClass = string.Empty;
        string mFolderPath = null;
        string ParentFolderPath = null;
        string string_Name = null;
        string Display_name = null;
        Boolean alreadycreated = false;

        try
        {
            mFolderPath = p_FolderPath;
            #region check no empty folder path and remove slashes from starting and ending
            if (string.IsNullOrEmpty(mFolderPath))
                return pObject_PersonalStorge.RootFolder;
            if (mFolderPath.EndsWith("\\"))
                mFolderPath = mFolderPath.TrimEnd(new char[] { '\\' });
            mFolderPath = mFolderPath.TrimStart(new char[] { '\\' });
            #endregion
            #region Check folder already in dictionary object
            // Lookup failures are ignored, so a broken cache entry just leads to the folder being
            // resolved again.
            try
            {
                if (FolderCache.ContainsKey(pObject_PersonalStorge.Store.DisplayName))
                {
                    if (FolderCache[pObject_PersonalStorge.Store.DisplayName].ContainsKey(mFolderPath))
                    {
                        return FolderCache[pObject_PersonalStorge.Store.DisplayName][mFolderPath];
                    }
                }
            }
            catch (Exception)
            {

            }
            #endregion
            #region put mapiitempitem class in MapiContactItemClass variable
            // Calendar maps to IPF.Note, both contact types to IPF.Contact, appointment and
            // personal folders to an empty string, and any type not listed keeps the empty initial
            // value.
            switch (p_FolderType)
            {
                case TORTEZA.SysMessagingItems.FolderType.Calendar:
                    MapiContactItemClass = "IPF.Note";
                    break;
                case TORTEZA.SysMessagingItems.FolderType.ContactList:
                    MapiContactItemClass = "IPF.Contact";
                    break;
                case TORTEZA.SysMessagingItems.FolderType.Contacts:
                    MapiContactItemClass = "IPF.Contact";
                    break;
                case TORTEZA.SysMessagingItems.FolderType.Email:
                    MapiContactItemClass = "IPF.Mail";
                    break;
                case TORTEZA.SysMessagingItems.FolderType.IPF_Appointment:
                    MapiContactItemClass = "";
                    break;
                case TORTEZA.SysMessagingItems.FolderType.IPF_StickyNote:
                    MapiContactItemClass = "IPF.StickyNote";
                    break;
                case TORTEZA.SysMessagingItems.FolderType.IPF_Task:
                    MapiContactItemClass = "IPF.Task";
                    break;
                case TORTEZA.SysMessagingItems.FolderType.Personal:
                    MapiContactItemClass = "";
                    break;
            }
            #endregion



            folderinfo = pObject_PersonalStorge.RootFolder;
            if (!string.IsNullOrEmpty(mFolderPath))
            {
                // The raw path is split only to count its segments; a path made only of
                // backslashes was trimmed to empty above and returned the root.
                pArrMapiContactFolderPath = p_FolderPath.Split(new string[] { "\\" }, StringSplitOptions.RemoveEmptyEntries);
            }
            if (pArrMapiContactFolderPath != null) intPathlength = pArrMapiContactFolderPath.Length;
            if (intPathlength == 0)
            {
                folderItemInfo = folderinfo;
            }
            else
            {
                // For a single segment the parent path is null, and the recursive call then
                // returns the root folder.
                ParentFolderPath = GetParentFolderPath(mFolderPath, out string_Name);
                Display_name = string_Name;
                folderinfo = createAsposeFolder(ParentFolderPath, p_FolderType, pObject_PersonalStorge);
                if (!string.IsNullOrEmpty(ParentFolderPath))
                {
                    // The parent path is normalised and given a trailing backslash so that the
                    // cache key matches the trimmed lookup key, for example parent "A" and name
                    // "B" give key "A\B".
                    ParentFolderPath = ParentFolderPath.TrimStart(PathTrimChars.ToCharArray());
                    ParentFolderPath = ParentFolderPath.TrimStart(new char[] { '\\' });
                    ParentFolderPath += "\\";
                }
                // Escaped characters in the segment are restored, and "%25" is replaced last, so
                // "%252F" becomes "%2F" rather than "/".
                string_Name = string_Name.Replace("%2F", "/").Replace("%5C", "\\").Replace("%25","%");
                try
                {
                    folderItemInfo = folderinfo.AddSubFolder(string_Name);
                }

                catch (Exception addFolderException)
                {
                    // Any exception from AddSubFolder is logged, and the existing subfolder with
                    // that name is fetched instead.
                    alreadycreated = true;
                    ErrorLogger.LogError("ASPOSEWriter", function, addFolderException);
                }

                if (alreadycreated)
                    folderItemInfo = folderinfo.GetSubFolder(string_Name);

                // The cache is keyed first by the store's display name, then by the relative
                // folder path; TryAdd keeps the first folder stored for a key.
                if (FolderCache.ContainsKey(pObject_PersonalStorge.Store.DisplayName))
                {
                    FolderCache[pObject_PersonalStorge.Store.DisplayName].TryAdd(ParentFolderPath + Display_name, folderItemInfo);
                }
                else
                {
                    ConcurrentDictionary<string, FolderInfo> mDict = new ConcurrentDictionary<string, FolderInfo>();
                    mDict.TryAdd(ParentFolderPath + Display_name, folderItemInfo);
                    FolderCache.TryAdd(pObject_PersonalStorge.Store.DisplayName, mDict);
                }

            }

        }
        catch (Exception folderException)
        {
            ErrorLogger.LogError("ASPOSEWriter", function, folderException);
        }
        return folderItemInfo;
    }

    /// <summary>
    /// Splits at the last backslash, so "A\B\C" returns "A\B" with name "C". A path with no
    /// backslash returns null with the whole path as the name; an exception, such as on a null
    /// path, is logged and also returns null.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private string GetParentFolderPath(string p_FolderPath, out string string_Name)
    {
        string retVal = null;
        string_Name = null;
        try
        {
            if (p_FolderPath.Contains("\\"))
            {
                //Finding last occurance of \\
                retVal = p_FolderPath.Substring(0, p_FolderPath.LastIndexOf("\\"));
                string_Name = p_FolderPath.Substring(p_FolderPath.LastIndexOf("\\"));
                string_Name = string_Name.TrimStart(new char[] { '\\' });
            }
            else
                string_Name = p_FolderPath;
        }
        catch (Exception pathException)
        {
            ErrorLogger.LogError("ASPOSEWriter", "---> getParentFolderpath ", pathException);
        }
        return retVal;
    }

    /// <summary>
    /// Creates two Unicode PST files whose names are built from the current time down to the
    /// second, and swallows any exception. The first holds two contacts and a distribution list
    /// whose members point at those contacts; the second holds a list whose members carry only a
    /// name and address.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void CreateSampleContactStores()
    {
        try
        {
            string firstName = "Dana Fielding";
            string emailAddress = "dana.fielding@mail.example";
            string secondName = "Omar Lindqvist";
            string secondEmailAddress = "omar.lindqvist@mail.example";
            string firstEntryId;
            string secondEntryId;
            #region contact list
            using (PersonalStorage contactStore = PersonalStorage.Create("C:\\Users\\sampleuser\\Desktop\\EMAIL_11111" + "\\contact_" + DateTime.Now.Year.ToString() + "_" + DateTime.Now.Month.ToString() + "_" + DateTime.Now.Day.ToString() + "_" + DateTime.Now.Hour.ToString() + "_" + DateTime.Now.Minute.ToString() + "_" + DateTime.Now.Second.ToString() + ".pst", FileFormatVersion.Unicode))
            {
                FolderInfo contactsFolder = contactStore.CreatePredefinedFolder("Contacts", StandardIpmFolder.Contacts);
                // The entry id returned by AddMapiMessageItem is a Base64 string, which is decoded
                // below into each list member's EntryId so the member refers to the stored
                // contact.
                firstEntryId = contactsFolder.AddMapiMessageItem(new MapiContact(firstName, emailAddress));
                secondEntryId = contactsFolder.AddMapiMessageItem(new MapiContact(secondName, secondEmailAddress));
                //Now we build our list 

                MapiDistributionListMember firstMember =
                new MapiDistributionListMember(firstName, emailAddress);
                firstMember.EntryIdType = MapiDistributionListEntryIdType.MapiContact;
                firstMember.EntryId = System.Convert.FromBase64String(firstEntryId);
                MapiDistributionListMember secondMember =
                new MapiDistributionListMember(secondName, secondEmailAddress);
                secondMember.EntryIdType = MapiDistributionListEntryIdType.MapiContact;
                secondMember.EntryId = System.Convert.FromBase64String(secondEntryId);
                MapiDistributionListMemberCollection members = new MapiDistributionListMemberCollection();
                members.Add(firstMember);
                members.Add(secondMember);
                MapiDistributionList contactList = new MapiDistributionList("Contact list", members);

                contactsFolder.AddMapiMessageItem(contactList);
            }
            #endregion

            #region simple list
            using (PersonalStorage simpleStore = PersonalStorage.Create("C:\\Users\\sampleuser\\Desktop\\EMAIL_11111" + "\\contact_" + DateTime.Now.Year.ToString() + "_" + DateTime.Now.Month.ToString() + "_" + DateTime.Now.Day.ToString() + "_" + DateTime.Now.Hour.ToString() + "_" + DateTime.Now.Minute.ToString() + "_" + DateTime.Now.Second.ToString() + ".pst", FileFormatVersion.Unicode))
            {
                FolderInfo simpleFolder = simpleStore.CreatePredefinedFolder("Contacts", StandardIpmFolder.Contacts);

                //Now we build our list 
                MapiDistributionListMemberCollection simpleMembers = new MapiDistributionListMemberCollection();
                simpleMembers.Add(new MapiDistributionListMember("Priya N. Castell", "priya.castell@mail.example"));
                simpleMembers.Add(new MapiDistributionListMember("Rosa Kemble", "rosa.kemble@mail.example"));

                MapiDistributionList simpleList = new MapiDistributionList("Simple list", simpleMembers);
                simpleFolder.AddMapiMessageItem(simpleList);
            }
            #endregion
        }
        catch (Exception)
        {
        }
    }


    /// <summary>
    /// Sets the submit, delivery, creation and modification times only when each is neither
    /// MinValue nor MaxValue, and importance only when it is 0 to 3. Any exception is logged and
    /// stops the remaining steps.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void SetAppointmentCalenderMapiFields(AppointmentItem p_AppointmentObj, ref MapiMessage f_objMapiMsg)
    {
        try
        {
            if (p_AppointmentObj.SentOn != DateTime.MinValue && p_AppointmentObj.SentOn != DateTime.MaxValue)
            {
                MapiProperty submitTimeProperty = new MapiProperty(MapiPropertyTag.PR_CLIENT_SUBMIT_TIME,
                ToFileTimeBytes(p_AppointmentObj.SentOn));
                f_objMapiMsg.SetProperty(submitTimeProperty);
                submitTimeProperty = null;
            }
            if (p_AppointmentObj.ReceivedTime != DateTime.MinValue && p_AppointmentObj.ReceivedTime != DateTime.MaxValue)
            {
                MapiProperty deliveryTimeProperty = new MapiProperty(MapiPropertyTag.PR_MESSAGE_DELIVERY_TIME,
                ToFileTimeBytes(p_AppointmentObj.ReceivedTime));
                f_objMapiMsg.SetProperty(deliveryTimeProperty);
                deliveryTimeProperty = null;
            }
            if (p_AppointmentObj.CreationTime != DateTime.MinValue && p_AppointmentObj.CreationTime != DateTime.MaxValue)
            {
                MapiProperty creationTimeProperty = new MapiProperty(MapiPropertyTag.PR_CREATION_TIME,
                ToFileTimeBytes(p_AppointmentObj.CreationTime));
                f_objMapiMsg.SetProperty(creationTimeProperty);
                creationTimeProperty = null;
            }
            if (p_AppointmentObj.LastModificationTime != DateTime.MinValue && p_AppointmentObj.LastModificationTime != DateTime.MaxValue)
            {
                MapiProperty modificationTimeProperty = new MapiProperty(MapiPropertyTag.PR_LAST_MODIFICATION_TIME,
                ToFileTimeBytes(p_AppointmentObj.LastModificationTime));
                f_objMapiMsg.SetProperty(modificationTimeProperty);
                modificationTimeProperty = null;
            }
            if (p_AppointmentObj.Importance >= 0 && p_AppointmentObj.Importance <= 3)
            {
                // Importance is written as the first byte of an eight-byte array whose other bytes
                // stay zero, for example 2 gives 02 00 00 00 00 00 00 00.
                byte[] importanceBytes = new byte[8];
                importanceBytes[0] = Convert.ToByte(p_AppointmentObj.Importance);
                MapiProperty importanceProperty = new MapiProperty(MapiPropertyTag.PR_IMPORTANCE, importanceBytes);
                f_objMapiMsg.SetProperty(importanceProperty);
                importanceProperty = null;
            }
        }
        catch (Exception appointmentException)
        {
            ErrorLogger.LogError("ASPOSEWriter", "SetAppointmentCalenderMapiFields", appointmentException);
        }
    }

    /// <summary>
    /// Converts the time with ToFileTime, which treats it as local time and counts 100-nanosecond
    /// intervals since 1601 UTC, and returns the eight bytes low byte first regardless of platform,
    /// so 0x0102030405060708 gives 08 07 06 05 04 03 02 01.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static byte[] ToFileTimeBytes(DateTime p_DateTime)
    {
        Int64 m_dateTime = p_DateTime.ToFileTime();
        byte[] fileTimeBytes = new byte[8];
        fileTimeBytes[0] = (byte)(m_dateTime & 0xFF);
        fileTimeBytes[1] = (byte)((m_dateTime & 0xFF00) >> 8);
        fileTimeBytes[2] = (byte)((m_dateTime & 0xFF0000) >> 16);
        fileTimeBytes[3] = (byte)((m_dateTime & 0xFF000000) >> 24);
        fileTimeBytes[4] = (byte)((m_dateTime & 0xFF00000000) >> 32);
        fileTimeBytes[5] = (byte)((m_dateTime & 0xFF0000000000) >> 40);
        fileTimeBytes[6] = (byte)((m_dateTime & 0xFF000000000000) >> 48);
        // The top byte is shifted as an unsigned value, so the sign bit is not carried into the
        // result.
        fileTimeBytes[7] = (byte)(((ulong)(m_dateTime & unchecked((Int64)0xFF00000000000000))) >> 56);
        return fileTimeBytes;
    }
}
