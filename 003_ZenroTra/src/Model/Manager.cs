/*
 * Runs one export of a source mail file to a PST, MBOX, Office 365 or Exchange target and records
 * the outcome in CSV reports. StartMigration sets up a reader and a writer, opens the folder
 * report, then starts the reader's scan, whose callbacks the constructor registered. Folder
 * callbacks register each folder by id and create it in the writer; item callbacks write items
 * into those folders and update counters; folder-completion callbacks write one report row and
 * reset the per-folder counts. Progress is re-raised as this class's events keyed by the source
 * path, and one pause flag governs resuming and final reporting.
 */
using System;
using System.Net;
using System.Windows.Forms;
using System.Threading;
using System.ComponentModel;
using ZenroTra.Classes;
using log4net;
using TORTEZA.MailExaminerCommon;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using TORTEZA.ADExchangeManager;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZenroTra.Model;
using System.Diagnostics;
using System.Reflection;
using MailMigrationWizard;
using SysWriterCommon = TORTEZA.Writer.SysWriterCommon;
namespace ZenroTra.Model
{
    /// <summary>
    /// Wrapper class to handle the export of a source file
    /// and handle the report file
    /// </summary>
    class Manager
    {
        #region [ Member(s) Declaration ]

        #region Private Members
        /// <summary>
        /// Prefix written before the method name in every log line of this class.
        /// </summary>
        private String CLASS_NAME = "Manager";
        /// <summary>
        /// Static logger shared by every instance; the handlers below write their errors here
        /// instead of rethrowing, so a failure in one callback never reaches the reader or writer
        /// that raised it.
        /// </summary>
        public static log4net.ILog m_objLogFile = LogManager.GetLogger("Manager");
        /// <summary>
        /// Assigned from the argument of StartMigration; InitializeReader, InitializeWriter, the
        /// folder handler and the report code all read it, so none of them can run before
        /// StartMigration sets it.
        /// </summary>
        private ExportThreadParams m_objThreadData;
        private MainForm m_objMainForm;
        private MMReaderManager m_objReaderMgr;
        private MMWriterManager m_objWriterMgr;
        /// <summary>
        /// Maps a folder id string to its Folder; the folder-found handler fills it and the item
        /// and folder-completion handlers read it to find where an item belongs. For each id, the
        /// first Folder registered is the one kept.
        /// </summary>
        private Dictionary<string, Folder> m_objFolderDictionary = new Dictionary<string, Folder>();
        bool m_IsDemoVersion = false;
        #region package counter
        /// <summary>
        /// Running totals per item kind for the whole run, sent through eUpdateCount after each
        /// successful write; only ResetCounter sets them back to zero, folder completion does not.
        /// </summary>
        private int m_iMailCnt = 0;
        private int m_iCalCnt = 0;
        private int m_iContactCnt = 0;
        private int m_iJournalCnt = 0;
        private int m_iTaskCnt = 0;
        #endregion
        #region Report specific member
        /// <summary>
        /// Items written and failed within the current folder; the folder-completion handler puts
        /// both into that folder's report row and then resets them to zero.
        /// </summary>
        private int m_iFolderExportCount = 0;
        private int m_iFoldFailCount = 0;
        /// <summary>
        /// Per-folder written counts by item class. AddFolderReport and the item handler index it
        /// directly, so InitFolderCounter must have added all five keys before any item or folder
        /// row, or the indexer throws.
        /// </summary>
        private Dictionary<IPMClassType, int> FolderCounter = new Dictionary<IPMClassType, int>();
        /// <summary>
        /// Source file path set by InitializeReader; every event this class raises passes it as the
        /// user id.
        /// </summary>
        private string m_CurrentFilePath = "";
        private string m_strMailboxName = "";
        Stopwatch m_objStopWatch = null;
        StreamWriter m_objFolderReport = null;
        /// <summary>
        /// Report base path without extension; the folder report appends ".csv" and the failure
        /// report appends "_Report.csv".
        /// </summary>
        private string m_strFoldRepFilePath = "";
        StreamWriter m_objExportReport = null;
        /// <summary>
        /// Set by StopReader, by a drive-full signal and by a failed resume, cleared when a resume
        /// starts; while set, StartMigration sends no final file record and a finished resume does
        /// not restart the writer.
        /// </summary>
        bool m_bPause = false;
        /// <summary>
        /// Starts unsignalled and is set only by raiseExportCompleted.
        /// </summary>
        ManualResetEvent m_objCompletedEvent = new ManualResetEvent(false);
        Source m_SourceType;
        Target m_TargetType;
        /// <summary>
        /// Created in InitializeWriter; its m_Use64BitProcess flag, combined with the PST or
        /// Exchange 2003 target check, decides everywhere whether folders and items go to the
        /// service-hosted writer or to the writer manager's own writer.
        /// </summary>
        WCFSeviceManager m_objServiceManager = null;
        /// <summary>
        /// Sum of the Size of every item a writer accepted; GetFileSize turns it into the megabyte
        /// figure of the final file record.
        /// </summary>
        private long m_lngExportedBytes = 0;
        #endregion
        #endregion
        #endregion
        #region Public Delegates and events

        /// <summary>
        /// Receives the reader's percentage, the source path as user id, and whole seconds since
        /// StartMigration started the stopwatch.
        /// </summary>
        public delegate void UpdatePercentageDel(int p_Percentage, String p_UserID, long p_TimeInSeconds);

        public delegate void UpdateStatusDel(String p_UserID, String p_Status);

        public delegate void ExportCompleted(String p_UserID, long p_TimeInSeconds);

        public delegate void StopExplicitly(String p_UserID);

        public delegate void UpdateCountDelegate(int p_MailCount, String p_ItemColName, String p_UserID, 
            long p_TimeInSeconds);

        /// <summary>
        /// Final per-file record: source path, elapsed seconds, exported megabytes, and whether the
        /// scan reported completion.
        /// </summary>
        public delegate void UpdateFileRecord(string p_strFilePath, long p_TimeInSeconds, float p_SizeInMB,bool IsExported);

        public event UpdateCountDelegate eUpdateCount;

        public event UpdatePercentageDel eUpdatePercentage;

        public event UpdateStatusDel eUpdateStatus;

        public event ExportCompleted eExportCompleted;

        public event StopExplicitly eReaderStopped;

        public event UpdateFileRecord eUpdateFileRecord;

        #endregion

        #region Delegate Implementation

        /// <summary>
        /// Reader callback for a finished folder: writes that folder's report row from the reader's
        /// item count, the counts gathered since the previous completion and the reader's duplicate
        /// map, then resets the per-folder counters. The row is correct only if the reader raises
        /// all item events of a folder before that folder's completion.
        /// </summary>
        private void m_objReaderMgr_eveFolderCompletion(Object p_obj)
        {
            const string METHOD_NAME = "m_objReaderMgr_eveFolderCompletion";
            FolderID folderid = null;
            Folder objFolder = null;
            // The as-cast yields null for any other argument type; the dereference below then
            // throws and the catch only logs it.
            ClsFolderCompletion objFolderInfo = p_obj as ClsFolderCompletion;
            try
            {
                folderid = (FolderID)objFolderInfo.m_objFolderID;
                // An id missing from the dictionary leaves objFolder null, so reading its path
                // throws, the catch logs it, and the counter reset below is skipped, carrying
                // these counts into the next folder's row.
                if (m_objFolderDictionary.ContainsKey(folderid.m_strFolderID))
                    objFolder = m_objFolderDictionary[folderid.m_strFolderID];

                AddFolderReport(objFolder.m_folderPath,
                    objFolderInfo.m_uiFolderItemsCnt.ToString(),
                    m_iFolderExportCount.ToString(), m_iFoldFailCount.ToString(), objFolderInfo.FolderDuplicateEntriesCount);

                
                // Reset after the row is written so the next folder starts from zero;
                // InitFolderCounter clears the type counts and re-adds all five keys.
                m_iFoldFailCount = 0;
                m_iFolderExportCount = 0;
                InitFolderCounter();
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME + " : " + ex.Message);
                m_objLogFile.Error("Stack Trace : " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Appends one CSV row whose columns follow the header from createFolderReport: path,
        /// reader count, export count, fail count, then mail, calendar, excluded calendar
        /// duplicates, contact, task and journal counts.
        /// </summary>
        private void AddFolderReport(String p_strFolderPath, String p_strFolderCount, String p_strExportCount, String p_strFailCount, Dictionary<string, uint> DuplicateFolderCounter)
        {
            uint uiDuplicateCalendarCount = 0;

            try
            {
                // The duplicate map is keyed by the enum member name as a string, so only its
                // "IPM_APPOINTMENT" entry is read; a null map or a missing key writes 0.
                if (DuplicateFolderCounter != null && DuplicateFolderCounter.ContainsKey(IPMClassType.IPM_APPOINTMENT.ToString()))
                    uiDuplicateCalendarCount = DuplicateFolderCounter[IPMClassType.IPM_APPOINTMENT.ToString()];

                // Trailing backslashes are removed and commas become underscores, so "\Inbox\A,B\"
                // is written as "\Inbox\A_B" and cannot shift the CSV columns; a null path throws
                // here and is logged.
                p_strFolderPath = p_strFolderPath.TrimEnd('\\');
                p_strFolderPath = p_strFolderPath.Replace(",", "_");
                // Null when createFolderReport failed, in which case rows are skipped without any
                // log entry.
                if (m_objFolderReport != null)
                {
                    m_objFolderReport.WriteLine(p_strFolderPath + "," +
                        p_strFolderCount + "," + p_strExportCount +
                        "," + p_strFailCount + "," +
                        FolderCounter[IPMClassType.IPM_NOTE] + "," +
                        FolderCounter[IPMClassType.IPM_APPOINTMENT] + "," +
                        uiDuplicateCalendarCount + "," +
                        FolderCounter[IPMClassType.IPM_CONTACT] + "," +
                        FolderCounter[IPMClassType.IPM_TASK] + "," +
                        FolderCounter[IPMClassType.IPM_JOURNAL]);
                    // Flushed per row so the report on disk stays current even if the run stops
                    // later.
                    m_objFolderReport.Flush();
                }
            }
            catch (Exception e)
            {
                m_objLogFile.Error(CLASS_NAME + " AddFolderReport: ", e);
            }
        }
        /// <summary>
        /// Writes one line to the failure report, opening that file on first use.
        /// </summary>
        private void AddFailCount(String p_strFolderPath, String p_Subject, String p_Reason)
        {
            try
            {

                // createFolderReport sets this writer to null, so the first failure of a run
                // creates "<base>_Report.csv" with its header and every later failure appends to
                // it.
                if (m_objExportReport == null)
                {
                    m_objExportReport = new StreamWriter(m_strFoldRepFilePath + "_Report.csv");
                    m_objExportReport.WriteLine("Folder Path, Subject, Reason");
                    m_objExportReport.Flush();
                }
                // Commas in subject and path become underscores to keep three columns; the reason
                // text is written unchanged.
                p_Subject = p_Subject.Replace(",", "_");
                p_strFolderPath = p_strFolderPath.Replace(",", "_");
                m_objExportReport.WriteLine(p_strFolderPath + "," +
                    p_Subject + "," + p_Reason);
                m_objExportReport.Flush();

            }
            catch (Exception e)
            {
                m_objLogFile.Error(CLASS_NAME + " AddFailCount: ", e);
            }
        }

        /// <summary>
        /// Writer callback for a failed item: counts the failure for the current folder's row and,
        /// when both folder path and subject are present, adds a "Writing Failed" line to the
        /// failure report. The fail count rises even when no line can be written.
        /// </summary>
        private void m_objWriterMgr_eveExportFailure(ItemInfo p_objItemInfo)
        {
            const string METHOD_NAME = "m_objWriterMgr_eveExportFailure";

            try
            {
                m_iFoldFailCount++;
                if (!String.IsNullOrEmpty(p_objItemInfo.FolderPath) && p_objItemInfo.Subject != null)
                {
                    AddFailCount(p_objItemInfo.FolderPath, p_objItemInfo.Subject, "Writing Failed");
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME + ": " + exp.Message);
                m_objLogFile.Error("Stack Trace : " + exp.StackTrace);
            }
        }

        /// <summary>
        /// Writer callback for a full drive: stops the reader and marks the run paused, so
        /// StartMigration sends no final record and the run can later continue through
        /// ResumeReader. Nothing happens when there is no reader manager.
        /// </summary>
        private void m_objWriterMgr_eveExportDriveFull()
        {
            const string METHOD_NAME = "m_objWriterMgr_eveExportDriveFull";

            try
            {
                if (m_objReaderMgr != null)
                {
                    m_objReaderMgr.StopReader();
                    m_bPause = true;
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME + ": " + exp.Message);
                m_objLogFile.Error("Stack Trace : " + exp.StackTrace);
            }
        }

        /// <summary>
        /// Reader callback for a new folder: normalizes its path, registers it by id, and creates
        /// it in the active writer so that its items, which arrive later, have a target folder.
        /// </summary>
        private void m_objReaderMgr_eveFolderFound(Object p_obj)
        {
            const string METHOD_NAME = "m_objReaderMgr_eveFolderFound";
            Folder objFolder = null;
            string[] path = null;

            try
            {
                // The merge and non-merge branches perform the same steps and differ only in how
                // the hierarchy case is guarded; both end by creating the folder in the same
                // writer.
                if (m_objThreadData.FilterOptions.ISMergePST)
                {

                    objFolder = (Folder)p_obj;
                    // Without hierarchy every folder is flattened to its own name, so all folders
                    // are created directly under the target root and same-named folders share a
                    // path.
                    if (!m_objThreadData.FilterOptions.IsMaintainFoldHierarchy)
                    {
                        objFolder.m_folderPath = objFolder.m_strFolderName;
                        if (!m_objFolderDictionary.ContainsKey(objFolder.m_objFolderID.m_strFolderID))
                            m_objFolderDictionary.Add(objFolder.m_objFolderID.m_strFolderID, objFolder);
                    }
                    else
                    {
                        // With hierarchy the path is rebuilt once per id, dropping the first
                        // segment and any empty segments: "\\Root\Inbox\\Sub" trims to
                        // "Root\Inbox\\Sub", splits into Root, Inbox, empty, Sub, and becomes
                        // "\Inbox\Sub". A single-segment path such as "\Root" leaves m_folderPath
                        // null.
                        if (!m_objFolderDictionary.ContainsKey(objFolder.m_objFolderID.m_strFolderID))
                        {
                            objFolder.m_folderPath = objFolder.m_folderPath.TrimStart('\\');
                            path = (objFolder.m_folderPath).Split('\\');
                            objFolder.m_folderPath = null;

                            for (int i = 1; i < path.Length; i++)
                            {
                                if (path[i].Length == 0)
                                    continue;
                                else
                                    objFolder.m_folderPath = objFolder.m_folderPath + @"\" + path[i];
                            }
                            m_objFolderDictionary.Add(objFolder.m_objFolderID.m_strFolderID, objFolder);
                        }
                    }
                    // Uses the service-hosted writer only when the service flag is set and the
                    // target is PST or Exchange 2003; otherwise the in-process writer, if one
                    // exists. The result of AddFolder is not used.
                    if (m_objServiceManager.m_Use64BitProcess && (m_TargetType == Target.PST || (m_TargetType == Target.EXCHANGE && m_objThreadData.m_objExchUsrCredentials.ExchangeVersion.ToString() == ExchangeVer.Exchange_Server_2003.ToString())))
                    {
                        if (m_objServiceManager.AddFolder(objFolder))
                            ;
                    }
                    else if (m_objWriterMgr.m_WriterObj != null)
                    {
                        if (m_objWriterMgr.m_WriterObj.AddFolder(objFolder))
                            ;
                    }
                }
                else
                {
                    objFolder = (Folder)p_obj;

                    // In this branch the flattened folder is added at once, so the ContainsKey
                    // check below is false for it and the path rebuild is skipped.
                    if (!m_objThreadData.FilterOptions.IsMaintainFoldHierarchy)
                    {
                        objFolder.m_folderPath = objFolder.m_strFolderName;
                        if (!m_objFolderDictionary.ContainsKey(objFolder.m_objFolderID.m_strFolderID))
                            m_objFolderDictionary.Add(objFolder.m_objFolderID.m_strFolderID, objFolder);
                    }
                    // Same rebuild as in the merge branch: the first segment and empty segments
                    // are dropped, and a single-segment path ends as null.
                    if (!m_objFolderDictionary.ContainsKey(objFolder.m_objFolderID.m_strFolderID))
                    {
                        objFolder.m_folderPath = objFolder.m_folderPath.TrimStart('\\');
                        path = (objFolder.m_folderPath).Split('\\');
                        objFolder.m_folderPath = null;

                        for (int i = 1; i < path.Length; i++)
                        {
                            if (path[i].Length == 0)
                                continue;
                            else
                                objFolder.m_folderPath = objFolder.m_folderPath + @"\" + path[i];
                        }
                        m_objFolderDictionary.Add(objFolder.m_objFolderID.m_strFolderID, objFolder);
                    }
                    if (m_objServiceManager.m_Use64BitProcess && (m_TargetType == Target.PST || (m_TargetType == Target.EXCHANGE && m_objThreadData.m_objExchUsrCredentials.ExchangeVersion.ToString() == ExchangeVer.Exchange_Server_2003.ToString())))
                    {
                        if (m_objServiceManager.AddFolder(objFolder))
                            ;
                    }
                    else if (m_objWriterMgr.m_WriterObj != null)
                    {
                        if (m_objWriterMgr.m_WriterObj.AddFolder(objFolder))
                            ;
                    }
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME + ": " + exp.Message);
                m_objLogFile.Error("Stack Trace : " + exp.StackTrace);
            }
        }

        /// <summary>
        /// Relays the reader's percentage with the source path and elapsed whole seconds; integer
        /// division means 2999 ms reports 2 seconds. Any exception, including a null stopwatch
        /// before StartMigration runs, is dropped silently.
        /// </summary>
        private void m_objReaderMgr_eveUpdatePercentage(int p_iPercentatge)
        {
            try
            {
                long lngMilliSec = m_objStopWatch.ElapsedMilliseconds;
                long lngSeconds = Convert.ToInt64(lngMilliSec / 1000);

                if (this.eUpdatePercentage != null) this.eUpdatePercentage(p_iPercentatge,
                    m_CurrentFilePath, lngSeconds);

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Raises eUpdateCount when subscribed; an exception from a subscriber is logged here so it
        /// does not abort the item handler that called this.
        /// </summary>
        private void UpdateCount(int p_MailCount, String p_ItemColName, String p_UserID, long p_TimeInSeconds)
        {
            const string METHOD_NAME = "UpdateCount";
            try
            {
                if (this.eUpdateCount != null) this.eUpdateCount(p_MailCount, p_ItemColName, p_UserID, p_TimeInSeconds);
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME + ": " + exp.Message);
                m_objLogFile.Error("Stack Trace: " + exp.StackTrace);
            }
        }

        /// <summary>
        /// Raises the final per-file record when subscribed; StartMigration calls it once, and only
        /// for a run that is not paused.
        /// </summary>
        private void updateFinalProgressbar(string p_strFilePath, long p_Seconds, float p_Size, bool IsExported)
        {
            const string METHOD_NAME = "updateFinalProgressbar";

            try
            {
                if (this.eUpdateFileRecord != null) this.eUpdateFileRecord(p_strFilePath, p_Seconds, p_Size, IsExported);
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME + ": " + exp.Message);
                m_objLogFile.Error("Stack Trace: " + exp.StackTrace);
            }
        }

        /// <summary>
        /// Raises eReaderStopped when subscribed, logging any exception a subscriber throws.
        /// </summary>
        private void ReaderStoped(String p_UserID)
        {
            const string METHOD_NAME = "ReaderStoped";

            try
            {
                if (this.eReaderStopped != null) this.eReaderStopped(p_UserID);
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME + ": " + exp.Message);
                m_objLogFile.Error("Stack Trace: " + exp.StackTrace);
            }
        }

        /// <summary>
        /// Reader callback for an item: finds the folder by the item's folder id, writes the item
        /// through the same writer choice as folders, and on success updates the run total for its
        /// kind, the per-folder counts, the byte sum and the count event. Types are matched by
        /// upper-cased full type name, so any other class reaches default and is ignored.
        /// </summary>
        private void m_objReaderMgr_eveItemFound(Object p_obj)
        {
            const string METHOD_NAME = "m_objReaderMgr_eveItemFound";
            // This direct cast sits outside the try, so a non-item argument throws back to the
            // reader instead of being logged.
            GenericMessageItem objItem = (GenericMessageItem)p_obj;
            String strType = "";
            Folder objGenericFolder = null;
            // One parameter object per item; only its objGenericMsgItem is set.
            TORTEZA.Writer.CreateParams objCreateParam = new TORTEZA.Writer.CreateParams();
            try
            {
                #region ExportActions
                strType = objItem.GetType().ToString().ToUpperInvariant();
                long lngMilliSec = 0;
                
                    switch (strType)
                    {
                        case "TORTEZA.SYSMESSAGINGITEMS.MAIL":
                            Mail objMail = (Mail)p_obj;

                            // An id missing from the dictionary leaves objGenericFolder null, and
                            // null is what AddItem receives.
                            if (m_objFolderDictionary.ContainsKey(objMail.m_objMailID.m_objFolderID.m_strFolderID))
                            {
                                objGenericFolder = m_objFolderDictionary[objMail.m_objMailID.m_objFolderID.m_strFolderID];
                            }
                            objCreateParam.objGenericMsgItem = objMail;

                            // Same routing as for folders; when AddItem returns false no counter,
                            // byte sum or event changes here.
                            if (m_objServiceManager.m_Use64BitProcess && (m_TargetType == Target.PST || (m_TargetType == Target.EXCHANGE && m_objThreadData.m_objExchUsrCredentials.ExchangeVersion.ToString() == ExchangeVer.Exchange_Server_2003.ToString())))
                            {
                              
                                if (m_objServiceManager.AddItem(objGenericFolder, objCreateParam))
                                {
                                    m_iMailCnt++;
                                    m_iFolderExportCount++;
                                    FolderCounter[IPMClassType.IPM_NOTE]++;
                                    // Adds the item's own Size, so the final megabyte figure is
                                    // the total of written item sizes, not the size of the output
                                    // file.
                                    m_lngExportedBytes += objMail.Size;
                                    lngMilliSec = m_objStopWatch.ElapsedMilliseconds;
                                    long lngSeconds = Convert.ToInt64(lngMilliSec / 1000);
                                    // Sends the run total for mails, not the per-folder count,
                                    // under the enum member name as the column key.
                                    UpdateCount(m_iMailCnt, ResourceFile.eTypeColName.FinalRepMails.ToString(), m_CurrentFilePath, lngSeconds);
                                }
                            }
                            else if (m_objWriterMgr.m_WriterObj.AddItem(objGenericFolder, objCreateParam))
                            {
                                m_iMailCnt++;
                                m_iFolderExportCount++;
                                FolderCounter[IPMClassType.IPM_NOTE]++;
                                m_lngExportedBytes += objMail.Size;
                                lngMilliSec = m_objStopWatch.ElapsedMilliseconds;
                                long lngSeconds = Convert.ToInt64(lngMilliSec / 1000);
                                UpdateCount(m_iMailCnt, ResourceFile.eTypeColName.FinalRepMails.ToString(), m_CurrentFilePath, lngSeconds);
                            }
                            // The temporary EML file is removed after the attempt whether or not
                            // the write succeeded.
                            if (File.Exists(objMail.m_strEMLFilePath))
                            {
                                File.Delete(objMail.m_strEMLFilePath);
                            }
                            break;
                        // Contacts update the contact total, the folder's export count and the
                        // IPM_CONTACT column.
                        case "TORTEZA.SYSMESSAGINGITEMS.CONTACTITEM":
                            ContactItem objContact = (ContactItem)p_obj;

                            if (m_objFolderDictionary.ContainsKey(objContact.Contact_ID.m_objFolderID.m_strFolderID))
                            {
                                objGenericFolder = m_objFolderDictionary[objContact.Contact_ID.m_objFolderID.m_strFolderID];
                            }
                            objCreateParam.objGenericMsgItem = objContact;

                            if (m_objServiceManager.m_Use64BitProcess && (m_TargetType == Target.PST || (m_TargetType == Target.EXCHANGE && m_objThreadData.m_objExchUsrCredentials.ExchangeVersion.ToString() == ExchangeVer.Exchange_Server_2003.ToString())))
                            {
                             
                                if (m_objServiceManager.AddItem(objGenericFolder, objCreateParam))
                                {
                                    m_iContactCnt++;
                                    m_iFolderExportCount++;
                                    
                                    FolderCounter[IPMClassType.IPM_CONTACT]++;
                                    m_lngExportedBytes += objContact.Size;
                                    lngMilliSec = m_objStopWatch.ElapsedMilliseconds;
                                    long lngSeconds = Convert.ToInt64(lngMilliSec / 1000);
                                    UpdateCount(m_iContactCnt, ResourceFile.eTypeColName.FinalRepContacts.ToString(), m_CurrentFilePath, lngSeconds);
                                }
                            }
                            else if (m_objWriterMgr.m_WriterObj.AddItem(objGenericFolder, objCreateParam))
                            {
                                m_iContactCnt++;
                                m_iFolderExportCount++;
                              
                                FolderCounter[IPMClassType.IPM_CONTACT]++;
                                m_lngExportedBytes += objContact.Size;
                                lngMilliSec = m_objStopWatch.ElapsedMilliseconds;
                                long lngSeconds = Convert.ToInt64(lngMilliSec / 1000);
                                UpdateCount(m_iContactCnt, ResourceFile.eTypeColName.FinalRepContacts.ToString(), m_CurrentFilePath, lngSeconds);
                            }
                            break;
                        case "TORTEZA.SYSMESSAGINGITEMS.APPOINTMENTITEM":
                            AppointmentItem objApp = (AppointmentItem)p_obj;

                            if (m_objFolderDictionary.ContainsKey(objApp.Appointment_ID.m_objFolderID.m_strFolderID))
                            {
                                objGenericFolder = m_objFolderDictionary[objApp.Appointment_ID.m_objFolderID.m_strFolderID];
                            }

                            objCreateParam.objGenericMsgItem = objApp;

                            // Appointments feed the calendar total and the IPM_APPOINTMENT column
                            // of the folder row.
                            if (m_objServiceManager.m_Use64BitProcess && (m_TargetType == Target.PST || (m_TargetType == Target.EXCHANGE && m_objThreadData.m_objExchUsrCredentials.ExchangeVersion.ToString() == ExchangeVer.Exchange_Server_2003.ToString())))
                            {
                                if (m_objServiceManager.AddItem(objGenericFolder, objCreateParam))
                                {
                                    m_iCalCnt++;
                                    m_iFolderExportCount++;
                                    FolderCounter[IPMClassType.IPM_APPOINTMENT]++;
                                    m_lngExportedBytes += objApp.Size;
                                    lngMilliSec = m_objStopWatch.ElapsedMilliseconds;
                                    long lngSeconds = Convert.ToInt64(lngMilliSec / 1000);
                                    UpdateCount(m_iCalCnt, ResourceFile.eTypeColName.FinalRepCalendars.ToString(), m_CurrentFilePath, lngSeconds);
                                }
                            }
                            else if (m_objWriterMgr.m_WriterObj.AddItem(objGenericFolder, objCreateParam))
                            {
                                m_iCalCnt++;
                                m_iFolderExportCount++;
                                FolderCounter[IPMClassType.IPM_APPOINTMENT]++;
                                m_lngExportedBytes += objApp.Size;
                                lngMilliSec = m_objStopWatch.ElapsedMilliseconds;
                                long lngSeconds = Convert.ToInt64(lngMilliSec / 1000);
                                UpdateCount(m_iCalCnt, ResourceFile.eTypeColName.FinalRepCalendars.ToString(), m_CurrentFilePath, lngSeconds);
                            }

                            // The temporary ICS file is removed after the attempt whether or not
                            // the write succeeded.
                            if (File.Exists(objApp.ICSPath))
                            {
                                File.Delete(objApp.ICSPath);
                            }


                            break;
                        // Tasks feed the task total and the IPM_TASK column; no temporary file is
                        // removed for them.
                        case "TORTEZA.SYSMESSAGINGITEMS.TASKITEM":
                            TaskItem objTask = (TaskItem)p_obj;

                            if (m_objFolderDictionary.ContainsKey(objTask.Task_ID.m_objFolderID.m_strFolderID))
                            {
                                objGenericFolder = m_objFolderDictionary[objTask.Task_ID.m_objFolderID.m_strFolderID];
                            }
                            objCreateParam.objGenericMsgItem = objTask;

                            if (m_objServiceManager.m_Use64BitProcess && (m_TargetType == Target.PST || (m_TargetType == Target.EXCHANGE && m_objThreadData.m_objExchUsrCredentials.ExchangeVersion.ToString() == ExchangeVer.Exchange_Server_2003.ToString())))
                            {
                               
                                if (m_objServiceManager.AddItem(objGenericFolder, objCreateParam))
                                {
                                    m_iTaskCnt++;
                                    m_iFolderExportCount++;
                                  
                                    FolderCounter[IPMClassType.IPM_TASK]++;
                                    m_lngExportedBytes += objTask.Size;
                                    lngMilliSec = m_objStopWatch.ElapsedMilliseconds;
                                    long lngSeconds = Convert.ToInt64(lngMilliSec / 1000);
                                    UpdateCount(m_iTaskCnt, ResourceFile.eTypeColName.FinalRepTasks.ToString(), m_CurrentFilePath, lngSeconds);
                                }
                            }
                            else if (m_objWriterMgr.m_WriterObj.AddItem(objGenericFolder, objCreateParam))
                            {
                                m_iTaskCnt++;
                                m_iFolderExportCount++;
                                FolderCounter[IPMClassType.IPM_TASK]++;
                                m_lngExportedBytes += objTask.Size;
                                lngMilliSec = m_objStopWatch.ElapsedMilliseconds;
                                long lngSeconds = Convert.ToInt64(lngMilliSec / 1000);
                                UpdateCount(m_iTaskCnt, ResourceFile.eTypeColName.FinalRepTasks.ToString(), m_CurrentFilePath, lngSeconds);
                            }
                            break;
                        // Journals feed the journal total and the IPM_JOURNAL column.
                        case "TORTEZA.SYSMESSAGINGITEMS.JOURNALITEM":
                            JournalItem objJournal = (JournalItem)p_obj;

                            if (m_objFolderDictionary.ContainsKey(objJournal.Journal_ID.m_objFolderID.m_strFolderID))
                            {
                                objGenericFolder = m_objFolderDictionary[objJournal.Journal_ID.m_objFolderID.m_strFolderID];
                            }
                            objCreateParam.objGenericMsgItem = objJournal;

                            if (m_objServiceManager.m_Use64BitProcess && (m_TargetType == Target.PST || (m_TargetType == Target.EXCHANGE && m_objThreadData.m_objExchUsrCredentials.ExchangeVersion.ToString() == ExchangeVer.Exchange_Server_2003.ToString())))
                            {
                              
                                if (m_objServiceManager.AddItem(objGenericFolder, objCreateParam))
                                {
                                    m_iJournalCnt++;
                                    m_iFolderExportCount++;
                                    FolderCounter[IPMClassType.IPM_JOURNAL]++;
                                    m_lngExportedBytes += objJournal.Size;
                                    lngMilliSec = m_objStopWatch.ElapsedMilliseconds;
                                    long lngSeconds = Convert.ToInt64(lngMilliSec / 1000);
                                    UpdateCount(m_iJournalCnt, ResourceFile.eTypeColName.FinalRepJournals.ToString(), m_CurrentFilePath, lngSeconds);
                                }
                            }
                            else if (m_objWriterMgr.m_WriterObj.AddItem(objGenericFolder, objCreateParam))
                            {
                                m_iJournalCnt++;
                                m_iFolderExportCount++;
                                FolderCounter[IPMClassType.IPM_JOURNAL]++;
                                m_lngExportedBytes += objJournal.Size;
                                lngMilliSec = m_objStopWatch.ElapsedMilliseconds;
                                long lngSeconds = Convert.ToInt64(lngMilliSec / 1000);
                                UpdateCount(m_iJournalCnt, ResourceFile.eTypeColName.FinalRepJournals.ToString(), m_CurrentFilePath, lngSeconds);
                            }
                            break;
                        // Distribution lists are counted as contacts in both the run total and the
                        // folder row's contact column.
                        case "TORTEZA.SYSMESSAGINGITEMS.DISTLISTITEM":
                            DistListItem objDistList = (DistListItem)p_obj;

                            if (m_objFolderDictionary.ContainsKey(objDistList.DistList_ID.m_objFolderID.m_strFolderID))
                            {
                                objGenericFolder = m_objFolderDictionary[objDistList.DistList_ID.m_objFolderID.m_strFolderID];
                            }
                            objCreateParam.objGenericMsgItem = objDistList;

                            if (m_objServiceManager.m_Use64BitProcess && (m_TargetType == Target.PST || (m_TargetType == Target.EXCHANGE && m_objThreadData.m_objExchUsrCredentials.ExchangeVersion.ToString() == ExchangeVer.Exchange_Server_2003.ToString())))
                            {
                              
                                if (m_objServiceManager.AddItem(objGenericFolder, objCreateParam))
                                {
                                    m_iContactCnt++;
                                    m_iFolderExportCount++;
                                   
                                    FolderCounter[IPMClassType.IPM_CONTACT]++;
                                    m_lngExportedBytes += objDistList.Size;
                                    lngMilliSec = m_objStopWatch.ElapsedMilliseconds;
                                    long lngSeconds = Convert.ToInt64(lngMilliSec / 1000);
                                    UpdateCount(m_iContactCnt, ResourceFile.eTypeColName.FinalRepContacts.ToString(), m_CurrentFilePath, lngSeconds);
                                }
                            }
                            else if (m_objWriterMgr.m_WriterObj.AddItem(objGenericFolder, objCreateParam))
                            {
                                m_iContactCnt++;
                                m_iFolderExportCount++;
                              
                                FolderCounter[IPMClassType.IPM_CONTACT]++;
                                m_lngExportedBytes += objDistList.Size;
                                lngMilliSec = m_objStopWatch.ElapsedMilliseconds;
                                long lngSeconds = Convert.ToInt64(lngMilliSec / 1000);
                                UpdateCount(m_iContactCnt, ResourceFile.eTypeColName.FinalRepContacts.ToString(), m_CurrentFilePath, lngSeconds);
                            }
                            break;
                        // Note items, like any unlisted type, are read but neither written nor
                        // counted.
                        case "TORTEZA.SYSMESSAGINGITEMS.NOTEITEM":
                            break;
                        default:
                            break;
                    }
                #endregion
               
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME + ": " + exp.Message);
                m_objLogFile.Error("Stack Trace: " + exp.StackTrace);
            }
            finally
            {
                // Forces a full garbage collection after every item, whether it was written,
                // skipped or failed.
                GC.Collect();
            }
        }
        #endregion


        #region Public Methods and Constructors

        /// <summary>
        /// Wires the reader and writer callbacks before any scan can raise them; source and target
        /// stay at their enum defaults and demo mode stays off.
        /// </summary>
        public Manager()
        {
            m_objReaderMgr = new MMReaderManager();
            RegisterReaderMgrEvents();
            m_objWriterMgr = new MMWriterManager();
            RegisterWriterMgrEvents();
            InitFolderCounter();
        }

        /// <summary>
        /// Same wiring, and also stores source, target and demo flag, which InitializeReader,
        /// InitializeWriter and StartMigration branch on.
        /// </summary>
        public Manager(Source p_SourceType, Target p_TargetType, bool p_IsDemoVersion)
        {
            m_objReaderMgr = new MMReaderManager();
            RegisterReaderMgrEvents();
            m_objWriterMgr = new MMWriterManager();
            RegisterWriterMgrEvents();
            m_SourceType = p_SourceType;
            m_TargetType = p_TargetType;
            m_IsDemoVersion = p_IsDemoVersion;
            InitFolderCounter();
        }

        /// <summary>
        /// Runs one source file to the end on the calling thread: stopwatch, reader, writer,
        /// report, scan, final record, release. Taking an object lets it serve as a
        /// ParameterizedThreadStart; the argument must be an ExportThreadParams, or the cast throws
        /// and is logged.
        /// </summary>
        public void StartMigration(Object p_objThread)
        {
            const string METHOD_NAME = "StartMigration";
            ScanParams objScanParams = null;
            float fltFileSize = 0.0f;
            try
            {
                m_objStopWatch = new Stopwatch();
                m_objStopWatch.Start();
                // Must precede the initializers, which read paths, filters and credentials from
                // it.
                m_objThreadData = (ExportThreadParams)p_objThread;
                // A failed reader or writer setup returns before any report is opened; the finally
                // block still runs.
                if (!InitializeReader())
                    return;
                if (!InitializeWriter())
                {
                    return;
                }
                // Runs after InitializeWriter because an unmerged PST export moves DestFolderPath
                // into a newly created subfolder, and the report is written there.
                createFolderReport();
                bool bCopleted = false;
                if (m_objReaderMgr != null)
                {
                    try
                    {
                        objScanParams = new ScanParams();
                        objScanParams.m_objGetParams = new GetParams();
                        objScanParams.m_objGetParams.AttachFilter = new AttachFilterOptions();
                        // Only NSF sources get a standalone deep scan that keeps attachments and
                        // passes the converted filters and the names-file setting; any other
                        // source scans with a default ScanParams.
                        if (m_SourceType == Source.NSF)
                        {
                            objScanParams.m_objMode = Mode.STANDALONE;
                            objScanParams.m_objScanType = ScanType.DEEP_SCAN;

                            objScanParams.m_objGetParams.AttachFilter = new AttachFilterOptions();
                            objScanParams.m_objGetParams.AttachFilter.ExcludeAll = false;
                            objScanParams.m_objGetParams.ObjectFilter = GetFilterOption(m_objThreadData.FilterOptions);
                            objScanParams.m_objGetParams.m_IsNamesFileAdded = MessageClass.bIsNamesFilePathAdded;
                            objScanParams.m_objGetParams.m_NamesFilePath = MessageClass.strNamesFilePath;
                        }
                        // Its return becomes the completed flag of the final file record; an
                        // exception from the scan is swallowed and leaves the flag false.
                        bCopleted = m_objReaderMgr.StartScan(objScanParams);
                    }
                    catch (Exception)
                    {


                    }
                }
                // Computed from the bytes summed in the item handler; GetFileSize does not read
                // the path passed here.
                fltFileSize = GetFileSize(m_CurrentFilePath);
                long lngMilliSec = m_objStopWatch.ElapsedMilliseconds;
                long lngSeconds = Convert.ToInt64(lngMilliSec / 1000);
                m_objStopWatch.Stop();
                // A paused run sends no final record, since it may still be resumed.
                if (!m_bPause)
                    updateFinalProgressbar(m_CurrentFilePath, lngSeconds, fltFileSize, bCopleted);
                m_objReaderMgr.ReleaseReader();
                // On the service route the remote writer is closed, given ten seconds, and then
                // its host is stopped; otherwise the in-process writer is released.
                if (m_objServiceManager.m_Use64BitProcess && (m_TargetType == Target.PST || (m_TargetType == Target.EXCHANGE && m_objThreadData.m_objExchUsrCredentials.ExchangeVersion.ToString() == ExchangeVer.Exchange_Server_2003.ToString())))
                {
                    m_objServiceManager.CloseWriterObj();
                    int iSleepTime = 10000;
                    Thread.Sleep(iSleepTime);
                    m_objServiceManager.StopWCFService();
                }
                else
                {
                    m_objWriterMgr.Release();
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME + ": " + exp.Message);
                m_objLogFile.Error("Stack Trace: " + exp.StackTrace);

            }
            finally
            {
                // Both reports are closed even after an exception or early return, and the service
                // host is stopped again if that route applies, which also covers failures before
                // the normal stop above.
                if (m_objExportReport != null)
                {
                    m_objExportReport.Close();
                }
                if (m_objFolderReport != null)
                {
                    m_objFolderReport.Close();
                }
                // The null check covers an early return before InitializeWriter created the
                // service manager.
                if (m_objServiceManager != null && m_objServiceManager.m_Use64BitProcess && (m_TargetType == Target.PST || (m_TargetType == Target.EXCHANGE && m_objThreadData.m_objExchUsrCredentials.ExchangeVersion.ToString() == ExchangeVer.Exchange_Server_2003.ToString())))
                {
                    if (m_objServiceManager != null)
                        m_objServiceManager.StopWCFService();
                }
            }
        }


        /// <summary>
        /// Resumes on a BackgroundWorker so the caller is not blocked: DoWork clears the pause flag
        /// and resumes the reader, and the completed handler decides whether the writer resumes
        /// too.
        /// </summary>
        public void ResumeReader()
        {
            string strMethodName = "ResumeReader";

            try
            {
                BackgroundWorker objResumeBGWorker = new BackgroundWorker();
                objResumeBGWorker.DoWork += new DoWorkEventHandler(f_ResumeBGWorker_DoWork);
                objResumeBGWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(f_ResumeBGWorker_RunWorkerCompleted);
                objResumeBGWorker.RunWorkerAsync();
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + strMethodName + ": " + exp.Message);
                m_objLogFile.Error("Stack Trace : " + exp.StackTrace);
            }
        }

        /// <summary>
        /// Called once the Resume of Reader  Background worker Completes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void f_ResumeBGWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            string strMethodName = "f_ResumeBGWorker_RunWorkerCompleted";

            try
            {
                // If a stop or drive-full signal arrived while the reader was resuming, the flag
                // is set again and neither reader errors nor the writer are touched.
                if (!m_bPause)
                {
                    string strErrMsg = "";
                    int iErrorCode = 0;
                    m_objReaderMgr.GetLastErrorCode(out strErrMsg, out iErrorCode);
                    // Any error text other than empty or the exact success text counts as a failed
                    // resume: the code is mapped to a message, sent as status, and the run is
                    // paused again. When nobody subscribes to eUpdateStatus this branch is skipped
                    // and the writer resumes.
                    if (!string.IsNullOrEmpty(strErrMsg) && strErrMsg != " Download completed successfully." && this.eUpdateStatus != null)
                    {
                        strErrMsg = GetErrorMsg(iErrorCode);
                        this.eUpdateStatus(m_CurrentFilePath, strErrMsg);
                        m_bPause = true;
                    }
                    else
                    {
                        m_objWriterMgr.Resume();
                    }
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + strMethodName + ": " + exp.Message);
                m_objLogFile.Error("Stack Trace : " + exp.StackTrace);
            }
        }

        /// <summary>
        /// Called when the Resume of the Reader Background Worker
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void f_ResumeBGWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            string strMethodName = "f_ResumeBGWorker_DoWork";

            try
            {

                // Cleared before the reader resumes so callbacks raised during the resume see an
                // active run.
                m_bPause = false;
                m_objReaderMgr.ResumeReader();


            }
            catch (Exception exp)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + strMethodName + ": " + exp.Message);
                m_objLogFile.Error("Stack Trace : " + exp.StackTrace);
            }
        }

        /// <summary>
        /// Stop Migration process
        /// </summary>
        public void StopReader()
        {
            string strMethodName = "StopReader";

            try
            {
                // The pause flag is set only when a reader manager exists; once set,
                // StartMigration skips the final file record.
                if (m_objReaderMgr != null)
                {
                    m_objReaderMgr.StopReader();
                    m_bPause = true;
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + strMethodName + ": " + exp.Message);
                m_objLogFile.Error("Stack Trace : " + exp.StackTrace);
            }
        }

        private void f_StopBGWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            const string METHOD_NAME = "f_StopBGWorker_RunWorkerCompleted";

            try
            {
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME + ": " + exp.Message);
                m_objLogFile.Error("Stack Trace : " + exp.StackTrace);
            }
        }

        /// <summary>
        /// Stops the reader as a BackgroundWorker's work, logging any error.
        /// </summary>
        private void f_StopBGWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            const string METHOD_NAME = "f_StopBGWorker_DoWork";

            try
            {
                m_objReaderMgr.StopReader();
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME + " : " + exp.Message);
                m_objLogFile.Error("Stack Trace : " + exp.StackTrace);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The constructors call this before any scan so all four reader callbacks reach this
        /// class; an exception while subscribing is ignored.
        /// </summary>
        private void RegisterReaderMgrEvents()
        {
            try
            {
                m_objReaderMgr.eveItemFound += new MMReaderManager.ItemFound(m_objReaderMgr_eveItemFound);
                m_objReaderMgr.eveUpdatePercentage += new MMReaderManager.UpdatePercentage(m_objReaderMgr_eveUpdatePercentage);
                m_objReaderMgr.eveFolderFound += new MMReaderManager.FolderFound(m_objReaderMgr_eveFolderFound);
                m_objReaderMgr.eveFolderCompletion +=
                    new MMReaderManager.FolderCompletion(m_objReaderMgr_eveFolderCompletion);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Clearing first lets this run again without duplicate-key errors; afterwards all five
        /// type keys exist with zero counts.
        /// </summary>
        private void InitFolderCounter()
        {
            FolderCounter.Clear();
            FolderCounter.Add(IPMClassType.IPM_NOTE, 0);
            FolderCounter.Add(IPMClassType.IPM_APPOINTMENT, 0);
            FolderCounter.Add(IPMClassType.IPM_CONTACT, 0);
            FolderCounter.Add(IPMClassType.IPM_TASK, 0);
            FolderCounter.Add(IPMClassType.IPM_JOURNAL, 0);
        }

        /// <summary>
        /// Only the writer manager's drive-full and failure callbacks are handled; an exception
        /// while subscribing is ignored.
        /// </summary>
        private void RegisterWriterMgrEvents()
        {
            try
            {
                m_objWriterMgr.eveExportDriveFull +=
                    new MMWriterManager.ExportDriveFull(m_objWriterMgr_eveExportDriveFull);
                m_objWriterMgr.eveExportFailure +=
                    new MMWriterManager.ExportFailure(m_objWriterMgr_eveExportFailure);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Method to initialize the reader components
        /// </summary>
        /// <returns></returns>
        private Boolean InitializeReader()
        {
            // Builds the reader's create parameters for the source file and passes them to the
            // reader manager; returns true only when that call succeeds, and false after any
            // exception.
            const string METHOD_NAME = "InitiazeReader";
            Boolean bIsInintialized = false;
            CreateParam objCreateParam = null;
            string strSourcePath = "";
            try
            {
                // args[0] carries the create parameters; for NSF sources args[1] gets a fixed
                // identifier string, for others it stays null.
                object[] args = new object[2];
                // Only NSF sources create objCreateParam; for any other source it stays null, the
                // property assignment below throws, and the method returns false.
                if (m_SourceType == Source.NSF)
                {
                    // A Domino server mailbox passes the server name and client password; a local
                    // file passes the password only when one is given.
                    if (m_objThreadData.m_ISDominoMailBoxSelected)
                    {
                        strSourcePath = m_objThreadData.SourceFilePath;
                        objCreateParam = new NSFCreateParam(true, m_objThreadData.DominoServerName, m_objThreadData.DominoClientPassword);
                    }
                    else
                    {
                        strSourcePath = m_objThreadData.SourceFilePath;
                        objCreateParam = new NSFCreateParam();
                        if (!string.IsNullOrEmpty(m_objThreadData.DominoClientPassword))
                            ((NSFCreateParam)objCreateParam).DominoClientPassword = m_objThreadData.DominoClientPassword;
                    }
                    args[1] = "{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}";
                }
                // Stored for events and report naming; the mailbox name keeps the extension, so
                // the report file is named after the full file name.
                m_CurrentFilePath = strSourcePath;
                m_strMailboxName = Path.GetFileName(m_CurrentFilePath);
                objCreateParam.m_strSourcePath = strSourcePath;
                // Working files go to a temp folder beside the executing assembly, created here
                // when missing.
                objCreateParam.m_strDestinationPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + ResourceFile.TEMP_FOLDER_NAME;
                objCreateParam.m_IsDemoVersion = m_IsDemoVersion;
                objCreateParam.m_IsOfflineActivated = ZenroTra.View.LicenseActivationForm.IsOfflineActivated;
                if (!Directory.Exists(objCreateParam.m_strDestinationPath))
                    Directory.CreateDirectory(objCreateParam.m_strDestinationPath);
                args[0] = objCreateParam;
                if (!m_objReaderMgr.IntializeReader(args))
                {
                    return false;
                }
                bIsInintialized = true;
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME + ": " + exp.Message);
                m_objLogFile.Error("Stack Trace: " + exp.StackTrace);
            }
            return bIsInintialized;
        }

        /// <summary>
        /// Method to initiazesthe wiriter components
        /// </summary>
        /// <returns></returns>
        private Boolean InitializeWriter()
        {
            // Builds writer parameters for the target and creates the writer, either in-process
            // through the writer manager or inside the service host; returns true only when
            // creation succeeds. With this empty name, its log lines read "Manager->: ".
            const string METHOD_NAME = "";
            Boolean bIsInintialized = false;
            SysWriterCommon.CreateWriterParams objCreateParam = null;
            try
            {
                object[] args = new object[1];
              
                objCreateParam = new SysWriterCommon.CreateWriterParams();
                // A new service manager per run; its flag is cleared whenever the target is PST or
                // Exchange 2003.
                m_objServiceManager = new WCFSeviceManager();
                string destFilename = Path.GetFileNameWithoutExtension(m_objThreadData.SourceFilePath);
                if (m_TargetType == Target.PST || (m_TargetType == Target.EXCHANGE && m_objThreadData.m_objExchUsrCredentials.ExchangeVersion.ToString() == ExchangeVer.Exchange_Server_2003.ToString()))
                {
                    m_objServiceManager.m_Use64BitProcess = false;
                }

                if (m_TargetType == Target.PST)
                {
                    if (!m_objThreadData.FilterOptions.ISMergePST)
                    {
                        Int32 iCount = 1;
                        string strDirName = m_objThreadData.DestFolderPath + "\\" + destFilename;
                        while (Directory.Exists(strDirName))
                        {
                            strDirName = m_objThreadData.DestFolderPath + "\\" + destFilename + "(" + iCount++ + ")";
                        }
                        Directory.CreateDirectory(strDirName);
                        // DestFolderPath is replaced, so the report that StartMigration creates
                        // afterwards lands in this new folder.
                        m_objThreadData.DestFolderPath = strDirName;
                        destFilename = strDirName + "\\" + destFilename + ".pst";
                        
                        objCreateParam.p_strPath = destFilename;
                        objCreateParam.objMode = SysWriterCommon.Mode.CREATE;
                        // Split size in bytes: "MB" multiplies the limit by 1024², any other
                        // SplitType by 1024³; 500 MB gives 524,288,000 and 5 GB gives
                        // 5,368,709,120.
                        if (m_objThreadData.FilterOptions.ISSplitPST)
                        {
                            if (m_objThreadData.FilterOptions.SplitType == "MB")
                                objCreateParam.SizeLimit = (Convert.ToInt64(m_objThreadData.FilterOptions.Splitlimit) *
                                    1024 * 1024);
                            else
                                objCreateParam.SizeLimit = (Convert.ToInt64(m_objThreadData.FilterOptions.Splitlimit) *
                                    1024 * 1024 * 1024);

                        }
                        else
                        {
                            // Without splitting the limit is 2,147,483,648 × 24 = 51,539,607,552
                            // bytes.
                            objCreateParam.SizeLimit = (long)2147483648 * 24;
                        }
                        args[0] = objCreateParam;

                    }
                    else
                    {
                        // Merging writes every source into one "MergedExport.pst" in the
                        // destination; if it already exists it is opened in INJECT mode so later
                        // sources add to it, otherwise it is created.
                        string strFilePath = m_objThreadData.DestFolderPath + "\\" + Path.GetFileNameWithoutExtension("MergedExport") + ".pst";
                        if (File.Exists(strFilePath))
                        {
                            objCreateParam.p_strPath = strFilePath;
                            objCreateParam.objMode = SysWriterCommon.Mode.INJECT;
                        }
                        else
                        {
                            objCreateParam.p_strPath = strFilePath;
                            objCreateParam.objMode = SysWriterCommon.Mode.CREATE;
                        }
                        if (m_objThreadData.FilterOptions.ISSplitPST)
                        {
                            if (m_objThreadData.FilterOptions.SplitType == "MB")
                                objCreateParam.SizeLimit = (Convert.ToInt64(m_objThreadData.FilterOptions.Splitlimit) * 1024
                                    * 1024);
                            else
                                objCreateParam.SizeLimit = (Convert.ToInt64(m_objThreadData.FilterOptions.Splitlimit) * 1024
                                    * 1024 * 1024);

                        }
                        else
                        {
                            objCreateParam.SizeLimit = (long)2147483648 * 24;
                        }
                        args[0] = objCreateParam;
                    }
                }
                else if (m_TargetType == Target.MBOX)
                {
                    //This will Created a new Folder with EML File Name at the Target Location
                    //And Will Save MBOX in that very folder...
                    string strDirName = m_objThreadData.DestFolderPath + "\\" + Path.GetFileNameWithoutExtension(m_objThreadData.SourceFilePath);
                    // Same numbered-folder search as for unmerged PST, giving
                    // "<folder>\<base>.mbox" as the writer path.
                    Int32 iCount = 1;
                    while (Directory.Exists(strDirName))
                    {
                        strDirName = m_objThreadData.DestFolderPath + "\\" + Path.GetFileNameWithoutExtension(m_objThreadData.SourceFilePath) + "(" + iCount++ + ")";
                    }
                    strDirName = strDirName + "\\" + Path.GetFileNameWithoutExtension(m_objThreadData.SourceFilePath) + ".mbox";
                    objCreateParam.p_strPath = strDirName;
                    objCreateParam.objMode = SysWriterCommon.Mode.CREATE;

                    args[0] = objCreateParam;
                }
                else if (m_TargetType == Target.OFFICE365)
                {
                    // Office 365 always sends the admin credentials; with impersonation the target
                    // SAM account name is added and the impersonation flag is set.
                    SysWriterCommon.CreateMailboxWriterParams objMailboxWriterParams = new SysWriterCommon.CreateMailboxWriterParams();
                    objMailboxWriterParams.userInfo = new SysWriterCommon.GenericUserInfo();
                    objMailboxWriterParams.tempPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + '\\' + ResourceFile.TEMP_FOLDER_NAME;
                    if (m_objThreadData.m_ISOffice365UserImpersonation)
                    {
                        SysWriterCommon.ExchangeUserCredentials exchUserCredentials = new SysWriterCommon.ExchangeUserCredentials();
                        exchUserCredentials.UserAdmin = new SysWriterCommon.Credentials(m_objThreadData.m_objExchUsrCredentials.UserAdmin.UserName, m_objThreadData.m_objExchUsrCredentials.UserAdmin.Password);
                        exchUserCredentials.SamAccountName = m_objThreadData.m_objExchUsrCredentials.SamAccountName;
                        objMailboxWriterParams.userInfo = exchUserCredentials;
                        objMailboxWriterParams.ISOffice365UserImpersonation = true;
                    }
                    else
                    {
                        //For office 365 No impersonation is needed so Service Account credentials will be used.
                        SysWriterCommon.ExchangeUserCredentials exchUserCredentials = new SysWriterCommon.ExchangeUserCredentials();
                        exchUserCredentials.UserAdmin = new SysWriterCommon.Credentials(m_objThreadData.m_objExchUsrCredentials.UserAdmin.UserName, m_objThreadData.m_objExchUsrCredentials.UserAdmin.Password);
                        objMailboxWriterParams.userInfo = exchUserCredentials;
                        objMailboxWriterParams.ISOffice365UserImpersonation = false;
                    }
                    args[0] = objMailboxWriterParams;
                }
                else if (m_TargetType == Target.EXCHANGE)
                {
                    SysWriterCommon.CreateMailboxWriterParams objMailboxWriterParams = new SysWriterCommon.CreateMailboxWriterParams();
                    objMailboxWriterParams.tempPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + '\\' + ResourceFile.TEMP_FOLDER_NAME;
                    // Exchange 2003 needs the server name and the user's SMTP address, both looked
                    // up in Active Directory by SAM account name; the server name is logged at
                    // error level.
                    if (m_objThreadData.m_objExchUsrCredentials.ExchangeVersion.ToString() == ExchangeVer.Exchange_Server_2003.ToString())
                    {
                        //In 2003 We Need ExchSever Name for Creating Profile, So checking for "2003" condition
                        //Hence for 2003 We can't move ahead without getting Exchange Server Name
                        SysWriterCommon.ExchangeUserCredentials exchUserCredentials2003 = new SysWriterCommon.ExchangeUserCredentials();
                        ADOperations adOperations = new ADOperations();
                        objMailboxWriterParams.userInfo = new SysWriterCommon.GenericUserInfo();
                        exchUserCredentials2003 = m_objThreadData.m_objExchUsrCredentials;
                        exchUserCredentials2003.SamAccountName = m_objThreadData.m_objExchUsrCredentials.SamAccountName;
                        exchUserCredentials2003.exchServerName =
                            adOperations.getExchServerName(exchUserCredentials2003.SamAccountName);
                        m_objLogFile.Error(CLASS_NAME + "ServerName: " + exchUserCredentials2003.exchServerName);
                        exchUserCredentials2003.UserSMTPAdd =
                            adOperations.getUserSMTPAddress(exchUserCredentials2003.SamAccountName);
                        objMailboxWriterParams.userInfo = exchUserCredentials2003;
                        args[0] = objMailboxWriterParams;
                    }
                    else
                    {
                        SysWriterCommon.ExchangeUserCredentials exchUserCredentials2003 = new SysWriterCommon.ExchangeUserCredentials();
                        objMailboxWriterParams.userInfo = new SysWriterCommon.GenericUserInfo();
                        exchUserCredentials2003 = m_objThreadData.m_objExchUsrCredentials;
                        exchUserCredentials2003.SamAccountName = m_objThreadData.m_objExchUsrCredentials.SamAccountName;
                        // For other Exchange versions the SAM account name value is sent as the
                        // SMTP address.
                        exchUserCredentials2003.UserSMTPAdd = m_objThreadData.m_objExchUsrCredentials.SamAccountName;
                        objMailboxWriterParams.userInfo = exchUserCredentials2003;
                        args[0] = objMailboxWriterParams;

                    }

                }
                // Service route: start the host executable beside the assembly, wait 30 seconds,
                // read the writer class and DLL from the writer XML file, then create that writer
                // inside the service with the same args.
                if (m_objServiceManager.m_Use64BitProcess && (m_TargetType == Target.PST || (m_TargetType == Target.EXCHANGE && m_objThreadData.m_objExchUsrCredentials.ExchangeVersion.ToString() == ExchangeVer.Exchange_Server_2003.ToString())))
                {
                    string sWCFExePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\MailMigrationWCFServiceHost.exe";
                    m_objServiceManager.StartWCFService(sWCFExePath);
                    int iSleepTime = 30000;
                    Thread.Sleep(iSleepTime);
                 
                    string sWriterXmlFile = "";
                    string sDLLFilePath = "";

                    if (m_TargetType == Target.EXCHANGE && m_objThreadData.m_objExchUsrCredentials.ExchangeVersion.ToString() == ExchangeVer.Exchange_Server_2003.ToString())
                    {
                        m_objWriterMgr.GetClassNameFromWriterXMLFile(m_TargetType.ToString(), out sWriterXmlFile, out sDLLFilePath, ExchangeVer.Exchange_Server_2003.ToString());
                    }
                    else
                        m_objWriterMgr.GetClassNameFromWriterXMLFile(m_TargetType.ToString(), out sWriterXmlFile, out sDLLFilePath);

                    string sAbsDLLPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\" + sDLLFilePath;

                    if (!m_objServiceManager.CreateWriterObj(sAbsDLLPath, sWriterXmlFile, args))
                    {
                        return bIsInintialized;
                    }
                    else
                    {
                        bIsInintialized = true;
                    }
                }
                else
                {
                    // In-process route: the writer manager picks the writer by target name, with a
                    // version string only for Exchange 2003.
                    if (m_TargetType == Target.EXCHANGE && m_objThreadData.m_objExchUsrCredentials.ExchangeVersion.ToString() == ExchangeVer.Exchange_Server_2003.ToString())
                    {
                        if (!m_objWriterMgr.GetWriter(args, m_TargetType.ToString(), ExchangeVer.Exchange_Server_2003.ToString()))
                        {
                            return bIsInintialized;
                        }
                    }
                    else if (!m_objWriterMgr.GetWriter(args, m_TargetType.ToString(), ""))
                    {
                        return bIsInintialized;
                    }
                    bIsInintialized = true;
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME + ": " + exp.Message);
                m_objLogFile.Error("Stack Trace: " + exp.StackTrace);

            }
            return bIsInintialized;
        }

        /// <summary>
        /// Convert FilterOption in required format 
        /// </summary>
        /// <param name="p_objFilterOptions"></param>
        /// <returns></returns>
        public FilterOption GetFilterOption(FilterOptions p_objFilterOptions)
        {
            // Copies the UI filter choices field by field into the reader's FilterOption; a null
            // input returns a default FilterOption, and an exception returns whatever was copied
            // before it.
            FilterOption objOption = new FilterOption();
            try
            {
                if (p_objFilterOptions != null)
                {
                    objOption.bAllDocument = p_objFilterOptions.AllDocs;
                    objOption.bInternetHeader = p_objFilterOptions.InetHeader;
                    objOption.bIsEncryption = p_objFilterOptions.RemoveEncryption;
                    objOption.bIsHTML = p_objFilterOptions.HTMLFormatting;
                    objOption.bIsDockLink = p_objFilterOptions.DockLinks;

                    objOption.bIsEmailFilter = p_objFilterOptions.EmailDateFilter;
                    objOption.bIsCalFilter = p_objFilterOptions.CalendarDateFilter;
                    objOption.bIsTaskFilter = p_objFilterOptions.TaskDateFilter;

                    objOption.ObjDateMailFrom = p_objFilterOptions.EmailFrom;
                    objOption.ObjDateMailTo = p_objFilterOptions.EmailTo;
                    objOption.ObjDateCalFrom = p_objFilterOptions.CalFrom;
                    objOption.ObjDateCalTo = p_objFilterOptions.CalTo;
                    objOption.ObjDateTaskFrom = p_objFilterOptions.TaskFrom;
                    objOption.ObjDateTaskTo = p_objFilterOptions.TaskTo;
                    objOption.bIsJournalFilter = p_objFilterOptions.JournalDateFilter;
                    objOption.ObjJournalFrom = p_objFilterOptions.JournalFrom;
                    objOption.ObjJournalTo = p_objFilterOptions.JournalTo;

                    objOption.bIsExcludeDupContacts = p_objFilterOptions.IsExcludDupContacts;
                    objOption.DupContactFields = p_objFilterOptions.DupContactFields;

                    objOption.bIsSetSMTP = p_objFilterOptions.SetSMTP;
                    objOption.SMTPFormat = p_objFilterOptions.SMTPFormat;
                    objOption.DomainName = p_objFilterOptions.DomainName;

                    objOption.bIsAddCSV = p_objFilterOptions.AddCSV;
                    objOption.CSVFilePath = p_objFilterOptions.CSVFilePath;
                    objOption.CSVDictionary = new Dictionary<string, TORTEZA.MailExaminerCommon.UserData>();
                    // The CSV user mapping comes from the static UserMappingInfo and is copied
                    // entry by entry into new UserData objects holding email, first and last name.
                    objOption.CSVDictionary = UserMappingInfo.CSVDictionary.ToDictionary(k => k.Key, k => new TORTEZA.MailExaminerCommon.UserData
                    {
                        UserEmailID = k.Value.UserEmailID,
                        FirstName = k.Value.FirstName,
                        LastName = k.Value.LastName
                    });

                    objOption.bIsFolderMapping = p_objFilterOptions.FolderMapping;
                    objOption.objMapFoldDictionary = p_objFilterOptions.objMapFoldDictionary;

                    objOption.bIsIncludeFolder = p_objFilterOptions.bIsIncludeFold;
                    objOption.IncludeFoldList = p_objFilterOptions.IncludeFolderList;
                    // Selected item kinds, passed to the reader as the item-type filter.
                    CheckItemType objItem = new CheckItemType();
                    objItem.bCkhMail = p_objFilterOptions.MailSelected;
                    objItem.bCkhCalendar = p_objFilterOptions.CalendarSelected;
                    objItem.bCkhContact = p_objFilterOptions.ContactSelected;
                    objItem.bCkhJournal = p_objFilterOptions.JournalSelected;
                    objItem.bCkhTask = p_objFilterOptions.TaskSelected;


                    objOption.ObjChkItemType = objItem;


                }
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(CLASS_NAME + "->GetFilterOption: ", exp);
            }
            return objOption;
        }

        /// <summary>
        /// CHecks the internet availability
        /// </summary>
        /// <returns></returns>
        private Boolean InternetConnection()
        {
            // Returns true when a public host name resolves through DNS and false on any
            // exception; it tests name resolution only, not a connection.
            try
            {
                IPHostEntry hostEntry = Dns.GetHostEntry("www.google.com");
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Sends a status, sets the completed event, then raises eExportCompleted with whole
        /// elapsed seconds; any exception is logged.
        /// </summary>
        private void raiseExportCompleted(String p_Status)
        {
            string METHOD_NAME = "RaiseExportCompleted";

            try
            {
                if (this.eUpdateStatus != null) this.eUpdateStatus(m_CurrentFilePath, p_Status);
                m_objCompletedEvent.Set();
                long lngMilliSec = m_objStopWatch.ElapsedMilliseconds;
                long lngSeconds = Convert.ToInt64(lngMilliSec / 1000);
                if (this.eExportCompleted != null) this.eExportCompleted(m_CurrentFilePath, lngSeconds);
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME + ": " + exp.Message);
                m_objLogFile.Error("Stack Trace: " + exp.StackTrace);
            }

        }

        /// <summary>
        /// This funtion is used to get the Mailbox Size
        /// </summary>
        /// <returns>MailboxSize in Megabytes</returns>
        private float GetFileSize(string p_strFilePath)
        {
            // Derives megabytes from m_lngExportedBytes as whole megabytes plus whole kilobytes of
            // the remainder, dropping bytes under 1 KB. 3,670,016 bytes gives 3 MB and 512 KB, so
            // 3.5; 300,000 bytes gives 0 MB and 292 KB, so 0.28515625, kept to four places as
            // 0.2852 because sizes under 1 MB keep more decimals.
            long bytes = 1048576;
            long MB = 0;
            float KB = 0;
            float fltSize = 0;

            try
            {
                MB = m_lngExportedBytes / bytes;
                // The remainder is divided by 1024 as a long before it is stored, so partial
                // kilobytes are truncated.
                KB = m_lngExportedBytes % bytes / 1024;
                if (MB != 0)
                    fltSize = (float)Math.Round((double)(MB + KB / 1024f), 2);
                else
                    fltSize = (float)Math.Round((double)(MB + KB / 1024f), 4);
            }
            catch (Exception e)
            {
                m_objLogFile.Error(CLASS_NAME + "->GetFileSize(): ", e);
            }
            return fltSize;
        }



        /// <summary>
        /// Maps a reader error code to status text; network and internet errors share one message,
        /// and any unknown code reads "Completed". Case labels require the ErrorCodes members to be
        /// constants.
        /// </summary>
        private string GetErrorMsg(int p_ErrorCode)
        {
            string strErrmsg = "";
            try
            {
                switch (p_ErrorCode)
                {
                    case ErrorCodes.NetworkNotAvailable:
                    case ErrorCodes.InternetAccess:
                        strErrmsg = "Network Not Available";
                        break;
                    case ErrorCodes.Completed:
                        strErrmsg = "Completed";
                        break;
                    case ErrorCodes.LoginFailed:
                        strErrmsg = "Login Failed";
                        break;
                    case ErrorCodes.Paused:
                        strErrmsg = "Pause";
                        break;
                    default:
                        strErrmsg = "Completed";
                        break;
                }
            }
            catch (Exception)
            { }
            return strErrmsg;
        }



        #region Reset Count

        /// <summary>
        /// Zeroes the run totals and the per-folder counts and re-creates the type counts.
        /// </summary>
        private void ResetCounter()
        {
            m_iMailCnt = 0;
            m_iCalCnt = 0;
            m_iContactCnt = 0;
            m_iJournalCnt = 0;
            m_iTaskCnt = 0;
            m_iFolderExportCount = 0;
            m_iFoldFailCount = 0;
            InitFolderCounter();
        }
        #endregion

        #region Report Functions

        /// <summary>
        /// Opens the per-folder report in the destination folder, or in an ExportReport folder
        /// beside the assembly when none is set, creating the folder when missing.
        /// </summary>
        private void createFolderReport()
        {
            string strPath = "";
            try
            {
                if (!String.IsNullOrEmpty(m_objThreadData.DestFolderPath))
                    strPath = m_objThreadData.DestFolderPath;
                else
                    strPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\ExportReport";

                if (!Directory.Exists(strPath))
                {
                    Directory.CreateDirectory(strPath);
                }
                strPath = strPath + "\\" + m_strMailboxName;

                // Base name is the mailbox file name plus local day-month-year and
                // hour-minute-second without zero padding; the failure report reuses this base.
                m_strFoldRepFilePath = strPath + "_" + DateTime.Now.Day.ToString() + "-" + DateTime.Now.Month.ToString() + "-" + DateTime.Now.Year.ToString()
                      + "_" + DateTime.Now.Hour.ToString() + "-" + DateTime.Now.Minute.ToString() + "-" + DateTime.Now.Second.ToString();

                strPath = m_strFoldRepFilePath;

                strPath += ".csv";
                m_objFolderReport = new StreamWriter(strPath);
                // Header columns match the order AddFolderReport writes.
                m_objFolderReport.WriteLine("Folder Path, Folder Count, Export Count, Fail Count,Email Export Count,Calendar Export Count,Calendar Duplicate Count(Exclude),Contact Export Count,Task Export Count,Jornal Export Count");
                m_objFolderReport.Flush();
                // Reset so AddFailCount opens the failure report only when the first failure
                // occurs.
                m_objExportReport = null;
            }
            catch (Exception e)
            {
                m_objLogFile.Error(CLASS_NAME + " CreateFoderReport: ", e);
            }
        }

        #endregion

        #endregion
    }
}
