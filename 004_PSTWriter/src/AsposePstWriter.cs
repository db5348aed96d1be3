/*
 * Writes exported message items into PST files through Aspose.Email's PersonalStorage. Items go
 * either into one output file or, in multi-part mode, into a separate file per source file,
 * tracked in SourceStorageMap. The constructor picks the mode and opens the first storage. AddItem
 * then builds an export request, resolves its target task, rotates that task to a new numbered
 * file once its size reaches the limit, and hands the request to ProcessExportRequest. Rotation
 * goes through splitNewPST and CreatePst, which pick the next free base_N.pst name and seed it
 * with the standard folders. Release comes last: it disposes the storages, clears the paths and,
 * in multi-part mode, writes a CSV that maps each source file to its final output path.
 */
using Aspose.Email.Storage.Pst;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using Logger;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;

/// <summary>Wrapper for Aspose API's</summary>
internal partial class AsposePstWriter : PSTWriter.PSTWriter
{
    private string[] FolderNames;
    public static ExceptionLogger ErrorLogger;
    /// <summary>
    /// Size limit in bytes, compared with the output file's length. The constructor replaces it
    /// with maxSize, and a value of zero or below turns rotation off in both split methods.
    /// </summary>
    private double MaxPstSize = ErrorMessages.ErrorText.ZeroAmount;
    public string CurrentPstPath = null;
    public string AlternatePstPath = null;
    public string TempFolderName = null;
    internal string TempFolderPath = null;
    public string OriginalPstPath = null;
    /// <summary>
    /// When true, each source file gets its own PST through SourceStorageMap and OutputDirectory;
    /// when false, items go to SinglePartStore.
    /// </summary>
    internal bool MultiPartMode;
    internal string ExportId = string.Empty;
    internal string OutputDirectory = string.Empty;
    internal Dictionary<string, string> FileNameMap = null;
    internal string FilePrefix = string.Empty;
    private Guid WriterId;
    /// <summary>
    /// Pool of storages for the threaded path: AddItemThreaded takes one per item with TryTake, and
    /// ClearAllPersonalStorage drains and disposes whatever is left.
    /// </summary>
    private BlockingCollection<ExportJobs.ExportTask> PendingStorages = new BlockingCollection<ExportJobs.ExportTask>();
    /// <summary>
    /// Caps the threaded path at four slots; AddItemThreaded blocks in WaitOne while all four are
    /// taken.
    /// </summary>
    private Semaphore ThreadSlots = new Semaphore(4, 4);
    private int FileCount = 4;
    private ConcurrentDictionary<string, ConcurrentDictionary<string, FolderInfo>> FolderCache = new ConcurrentDictionary<string, ConcurrentDictionary<string, FolderInfo>>();
    private long ExportedItemCount = 0L;
    private ManualResetEvent CompletionSignal = new ManualResetEvent(false);
    /// <summary>
    /// Maps a source file path to the task holding its output storage and current file path;
    /// Release disposes these storages, and the CSV report lists each key with its FilePath.
    /// </summary>
    private ConcurrentDictionary<string, ExportJobs.ExportTask> SourceStorageMap = new ConcurrentDictionary<string, ExportJobs.ExportTask>();
    private bool UseMultithreading = false;
    private ExportJobs.ExportTask SinglePartStore = null;
    /// <summary>
    /// Output path without its extension, set in the constructor; CreatePst compares the base name
    /// it derives against it when picking a numbered file name.
    /// </summary>
    private string BasePstPath = string.Empty;
    private string DefaultMessageClass = "REPORT.IPM.Note";
    private string PathTrimChars = "Top of Personal Folders";

    /// <summary>
    /// Chooses one of three setups from the flags: a pool of split storages, one storage opened at
    /// the extension-less path, or, in multi-part mode, only the output directory, with storages
    /// created per source later. Any exception, including a path with no dot (LastIndexOf gives -1
    /// and Substring throws), is logged and leaves the object without a storage.
    /// </summary>
    public AsposePstWriter(TORTEZA.Writer.SysWriterCommon.Mode mode, string pstFilePath, long maxSize, TORTEZA.Writer.SysWriterCommon.CreateWriterParams writerParams, bool multiPart = false)
    {
        string methodName = "ASPOSEWriter";
        try
        {
            MultiPartMode = multiPart;
            UseMultithreading = writerParams._bool_applymultithreading;
            UseMultithreading = false;
            ErrorLogger = new ExceptionLogger("ASPOSEManager");
            CurrentPstPath = pstFilePath;
            OriginalPstPath = pstFilePath;
            MaxPstSize = maxSize;
            WriterId = Guid.NewGuid();
            // Strips the extension, so C:\out\mail.pst gives C:\out\mail, which is kept in
            // BasePstPath and passed on.
            pstFilePath = BasePstPath = pstFilePath.Substring(0, pstFilePath.LastIndexOf("."));
            if (!MultiPartMode && UseMultithreading)
            {
                CreateSplitStorages(pstFilePath, mode);
            }
            else if (!MultiPartMode)
            {
                CreateSingleStorage(pstFilePath, mode);
            }
            else
            {
                // Takes everything before the last backslash, so C:\out\mail gives C:\out; the CSV
                // report is written there on release.
                OutputDirectory = pstFilePath.Substring(0, pstFilePath.LastIndexOf("\\"));
            }
        }
        catch (Exception ex)
        {
            ErrorLogger.LogError("ASPOSEWriter", methodName, " Error in Constructor due to :- " + ex.Message, ex);
        }
    }

    /// <summary>
    /// Creates a new PST in Create mode or opens an existing one otherwise, returning the storage
    /// through the out parameter and the chosen path through the ref parameter. Any failure is
    /// logged and returns false.
    /// </summary>
    private bool CreatePst(ref string pstPath, TORTEZA.Writer.SysWriterCommon.Mode mode, out PersonalStorage storage, int partNumber = 1)
    {
        string methodName = "createPST";
        bool created = false;
        storage = null;
        string baseName = string.Empty;
        try
        {
            if (string.IsNullOrEmpty(pstPath))
            {
                ErrorLogger.LogError("ASPOSEWriter", methodName, " PST file path is empty while creating a file.");
                return false;
            }
            if (mode == TORTEZA.Writer.SysWriterCommon.Mode.Create)
            {
                string newPath = pstPath;
                // Tries numbered names until one does not exist. The base is recomputed from the
                // unchanged pstPath on each pass and only partNumber moves. C:\out\mail.pst gives
                // base C:\out\mail and tries mail_1.pst, mail_2.pst and so on; C:\out\mail_3.pst
                // gives the same base, so a split from part 3 lands on the first free number.
                while (File.Exists(newPath))
                {
                    try
                    {
                        if (pstPath.Contains("_"))
                            baseName = pstPath.Substring(0, pstPath.LastIndexOf('_'));
                        else if (pstPath.Contains("."))
                            baseName = pstPath.Substring(0, pstPath.LastIndexOf('.'));
                        else
                            baseName = pstPath;
                        // The underscore test covers the whole path, so C:\my_dir\mail.pst cuts to
                        // C:\my. Outside multi-part mode a base that differs from BasePstPath is
                        // replaced by the path up to the extension, C:\my_dir\mail; in multi-part
                        // mode the cut at the underscore stands.
                        if (!MultiPartMode && BasePstPath != baseName)
                        {
                            baseName = pstPath.Substring(0, pstPath.LastIndexOf('.'));
                        }
                        if (string.IsNullOrEmpty(baseName))
                            baseName = Guid.NewGuid().ToString();
                        newPath = baseName + "_" + (partNumber++).ToString() + ".pst";
                    }
                    catch (Exception)
                    {
                    }
                }
                // The file is created in Unicode PST format at the chosen name, and pstPath is
                // updated so the caller sees the numbered file.
                storage = PersonalStorage.Create(newPath, FileFormatVersion.Unicode);
                pstPath = newPath;
                try
                {
                    if (storage != null)
                    {
                        // Seeds the new file with the standard Outlook folders; each folder is
                        // created in its own try, so one failure is logged and the rest still go
                        // ahead.
                        KeyValuePair<string, StandardIpmFolder>[] predefinedFolders =
                        {
                            new KeyValuePair<string, StandardIpmFolder>("Contacts", StandardIpmFolder.Contacts),
                            new KeyValuePair<string, StandardIpmFolder>("Calendar", StandardIpmFolder.Appointments),
                            new KeyValuePair<string, StandardIpmFolder>("Tasks", StandardIpmFolder.Tasks),
                            new KeyValuePair<string, StandardIpmFolder>("Notes", StandardIpmFolder.Notes),
                            new KeyValuePair<string, StandardIpmFolder>("Journal", StandardIpmFolder.Journal),
                            new KeyValuePair<string, StandardIpmFolder>("Drafts", StandardIpmFolder.Drafts),
                            new KeyValuePair<string, StandardIpmFolder>("Inbox", StandardIpmFolder.Inbox),
                            new KeyValuePair<string, StandardIpmFolder>("Outbox", StandardIpmFolder.Outbox),
                            new KeyValuePair<string, StandardIpmFolder>("Sent Items", StandardIpmFolder.SentItems)
                        };
                        foreach (KeyValuePair<string, StandardIpmFolder> predefinedFolder in predefinedFolders)
                        {
                            try
                            {
                                storage.CreatePredefinedFolder(predefinedFolder.Key, predefinedFolder.Value);
                            }
                            catch (Exception ex)
                            {
                                ErrorLogger.LogError("ASPOSEWriter", methodName, " Error while creating PredefinedFolder in " + pstPath + " due to :- " + ex.Message);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorLogger.LogError("ASPOSEWriter", methodName, " Error while creating PredefinedFolder in " + pstPath + " due to :- " + ex.Message);
                }
                created = true;
                // The store's display name becomes the file name without extension, for example
                // mail_2. If storage were null this throws, and the outer catch turns the result
                // back to false.
                storage.Store.ChangeDisplayName(Path.GetFileNameWithoutExtension(pstPath));
            }
            else
            {
                // Open mode uses the path as given, with no renaming, and is the only branch that
                // updates CurrentPstPath.
                storage = PersonalStorage.FromFile(pstPath);
                created = true;
                CurrentPstPath = pstPath;
            }
        }
        catch (IOException ex)
        {
            // A disk-full IOException is recognised by its message text and raised as the
            // drive-full event instead of being logged.
            if (ex.Message.Contains("There is not enough space on the disk"))
            {
                RaiseOnExportDriveFull();
            }
            else
            {
                ErrorLogger.LogError("ASPOSEWriter", methodName, " Error while creating file " + pstPath + " due to :- " + ex.Message);
            }
            created = false;
        }
        catch (Exception ex)
        {
            ErrorLogger.LogError("ASPOSEWriter", methodName, " Error while creating file " + pstPath + " due to :- " + ex.Message);
            created = false;
        }
        return created;
    }

    /// <summary>
    /// Returns false without touching any storage.
    /// </summary>
    public override bool AddFolder(Folder p_objFolder)
    {
        return false;
    }

    /// <summary>
    /// Runs the rotation on CurrentPstPath, then reports every item in the batch as failed with the
    /// same folder path and reader ID and returns false; no item is written here.
    /// </summary>
    public override bool AddFolderItems(Folder p_objFolder, GenericMessageItem[] p_objItems)
    {
        string methodName = "AddFolderItems";
        string readerId = string.Empty;
        try
        {
            SplitPSTIfMaxSizeExceeded();
            string folderPath = p_objFolder.m_folderPath.ToString();
            foreach (GenericMessageItem item in p_objItems)
            {
                ItemInfo itemInfo = new ItemInfo();
                readerId = p_objFolder.m_objFolderID.m_objMailboxId.m_strReaderID;
                itemInfo.FolderPath = folderPath;
                itemInfo.ReaderID = readerId;
                itemInfo.ErrorMsg = "Fail To Export";
                RaiseOnExportFailure(itemInfo);
            }
        }
        catch (Exception ex)
        {
            ErrorLogger.LogError("ASPOSEWriter", methodName + " Inner", " Exception :" + ex);
        }
        return false;
    }

    /// <summary>
    /// Handles one item. Without params or a message item, nothing happens and false is returned.
    /// The target is resolved before the size check, so an item that arrives after the file reached
    /// the limit is written to the new numbered file.
    /// </summary>
    public override bool AddItem(Folder pObject_Folder, CreateParams pObject_params)
    {
        bool result = false;
        ExportRequests.ExportRequest request = null;
        try
        {
            if (pObject_params != null)
            {
                TempFolderPath = pObject_params.TempStorageFolderPath;
                if (pObject_params.objGenericMsgItem != null)
                {
                    if (UseMultithreading && !MultiPartMode)
                    {
                        AddItemThreaded(pObject_Folder, pObject_params);
                    }
                    else
                    {
                        request = new ExportRequests.ExportRequest();
                        request.MessageItem = pObject_params.objGenericMsgItem;
                        request.Params = pObject_params;
                        request.Folder = pObject_Folder;
                        if (MultiPartMode)
                        {
                            // Multi-part targets are looked up by the item's source file path, so
                            // items from the same source share one output file.
                            GetMultipartObject(pObject_params, ref request.Target);
                        }
                        else
                        {
                            request.Target = SinglePartStore;
                        }
                        // Errors in the size check are logged inside CheckForSplit and do not stop
                        // the export below.
                        CheckForSplit(request.Target);
                        ProcessExportRequest(request);
                        // Success is filled in by ProcessExportRequest; any exception leaves the
                        // result false.
                        result = request.Success;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLogger.LogError("ASPOSEWriter", "AddItem", ex);
        }
        return result;
    }

    /// <summary>
    /// Takes a slot and a pooled storage, checks its size and queues the export on the thread pool,
    /// so the method returns before the item is written. TryTake does not wait: with the pool
    /// empty, Target stays null.
    /// </summary>
    private void AddItemThreaded(Folder folder, CreateParams createParams)
    {
        ExportRequests.ExportRequest request = null;
        try
        {
            ThreadSlots.WaitOne();
            request = new ExportRequests.ExportRequest();
            request.MessageItem = createParams.objGenericMsgItem;
            request.Params = createParams;
            request.Folder = folder;
            PendingStorages.TryTake(out request.Target);
            CheckForSplit(request.Target);
            ThreadPool.QueueUserWorkItem(new WaitCallback(ProcessExportRequest), request);
        }
        catch (Exception ex)
        {
            ErrorLogger.LogError("ASPOSEWriter", " ExportWithMultithreading ", ex);
        }
    }

    /// <summary>
    /// A source path seen before reuses its stored task; otherwise CreateStorageForItem supplies
    /// one. A null source path makes ContainsKey throw, which is logged and leaves task unchanged.
    /// </summary>
    private void GetMultipartObject(CreateParams createParams, ref ExportJobs.ExportTask task)
    {
        try
        {
            if (SourceStorageMap.ContainsKey(createParams.objGenericMsgItem.SourceFilePath))
            {
                SourceStorageMap.TryGetValue(createParams.objGenericMsgItem.SourceFilePath, out task);
            }
            else
            {
                task = CreateStorageForItem(createParams);
            }
        }
        catch (Exception ex)
        {
            ErrorLogger.LogError("ASPOSEWriter", " getMultipartObject ", ex);
        }
    }

    /// <summary>
    /// ExportTask is a reference type, so the new FilePath and Storage set during a split change
    /// the caller's object, such as request.Target or SinglePartStore.
    /// </summary>
    private bool CheckForSplit(ExportJobs.ExportTask task)
    {
        bool split = false;
        try
        {
            split = SplitPSTIfMaxSizeExceeded(ref task);
        }
        catch (Exception ex)
        {
            ErrorLogger.LogError("ASPOSEWriter", " checkForSplit ", ex);
        }
        return split;
    }

    public override Guid GetWriterID()
    {
        return WriterId;
    }

    /// <summary>
    /// The "Attach" folder beside the current file is deleted first; a failed delete is logged and
    /// the release goes on. Storages are disposed before paths are cleared, and the multi-part CSV
    /// is written last, because it reads each task's final FilePath. ErrorLogger is nulled here,
    /// so a later exception in this catch would throw on a null logger.
    /// </summary>
    public override void Release()
    {
        string methodName = "Release";
        string attachmentDirectory = string.Empty;
        try
        {
            attachmentDirectory = Path.GetDirectoryName(CurrentPstPath);
            attachmentDirectory = attachmentDirectory + Path.DirectorySeparatorChar.ToString() + "Attach";
            if (Directory.Exists(attachmentDirectory))
            {
                try
                {
                    Directory.Delete(attachmentDirectory, true);
                }
                catch (Exception ex)
                {
                    ErrorLogger.LogError("ASPOSEWriter", methodName, ex);
                }
            }
            ClearAllPersonalStorage();
            OriginalPstPath = null;
            CurrentPstPath = null;
            if (MultiPartMode)
            {
                CreateCSVReportofMultiPartExportMapping();
            }
            if (FileNameMap != null)
                FileNameMap.Clear();
            ErrorLogger = null;
        }
        catch (Exception ex)
        {
            ErrorLogger.LogError("ASPOSEWriter", methodName, ex);
        }
    }

    /// <summary>
    /// Disposes the storages for the mode in use. The threaded setup drains the pool one TryTake at
    /// a time. Otherwise the single store is disposed, then each per-source storage; a failure
    /// inside that loop ends it, so later storages stay open. Map entries are kept for the CSV
    /// report.
    /// </summary>
    private void ClearAllPersonalStorage()
    {
        ExportJobs.ExportTask task = null;
        try
        {
            if (UseMultithreading && !MultiPartMode)
            {
                // Each pass takes one storage; a failed dispose is logged and the loop goes on to
                // the next.
                while (PendingStorages.Count > 0)
                {
                    try
                    {
                        PendingStorages.TryTake(out task);
                        task.Storage.Dispose();
                    }
                    catch (Exception ex)
                    {
                        ErrorLogger.LogError("ASPOSEWriter", " clearAllPersonalStorage ", ex);
                    }
                }
            }
            else
            {
                try
                {
                    if (SinglePartStore != null && SinglePartStore.Storage != null)
                    {
                        SinglePartStore.Storage.Dispose();
                    }
                    foreach (string sourcePath in SourceStorageMap.Keys)
                    {
                        SourceStorageMap[sourcePath].Storage.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    ErrorLogger.LogError("ASPOSEWriter", " clearAllPersonalStorage ", ex);
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLogger.LogError("ASPOSEWriter", " clearAllPersonalStorage ", ex);
        }
    }

    /// <summary>
    /// Writes the whole report in one call, replacing any earlier content: a header line, then one
    /// source,mapped-path line per SourceStorageMap entry. With OutputDirectory C:\out\, FilePrefix
    /// Exp and ExportId 42, the report is C:\out\Exp_42.csv.
    /// </summary>
    private void CreateCSVReportofMultiPartExportMapping()
    {
        string content = string.Empty;
        try
        {
            content = "Source Filename, Mapped Filename";
            content += Environment.NewLine;
            string reportPath = OutputDirectory.TrimEnd(new char[] { '\\' }) + "\\" + FilePrefix + "_" + ExportId + ".csv";
            if (!File.Exists(reportPath))
            {
                FileStream stream = File.Create(reportPath);
                stream.Dispose();
            }
            if (SourceStorageMap != null)
            {
                foreach (string sourcePath in SourceStorageMap.Keys)
                {
                    // FilePath is the task's latest path, so a source whose file was rotated shows
                    // its newest numbered part, for example mail_2.pst.
                    content = content + sourcePath + "," + SourceStorageMap[sourcePath].FilePath;
                    content += Environment.NewLine;
                }
            }
            File.WriteAllText(reportPath, content);
        }
        catch (Exception ex)
        {
            ErrorLogger.LogError("ASPOSEWriter", "CreateCSVReportofMultiPartExportMapping", ex);
        }
    }

    /// <summary>
    /// Rotates one task's file once it reaches the limit. The new path and storage replace the
    /// task's fields through the ref parameter. The old storage is disposed once replaced.
    /// </summary>
    private bool SplitPSTIfMaxSizeExceeded(ref ExportJobs.ExportTask objectData)
    {
        long sizeLimit = 0L;
        FileInfo fileInfo = new FileInfo(objectData.FilePath);
        string newPath = null;
        bool split = false;
        fileInfo.Refresh();
        try
        {
            // The reserve is 100 MiB and applies only to limits of 1 GiB or more. A 2 GiB limit
            // (2147483648) becomes 2042626048 bytes, while a 500 MB limit is used as is.
            long reserve = 104857600L;
            if (MaxPstSize >= 1073741824d)
                sizeLimit = (long)MaxPstSize - reserve;
            else
                sizeLimit = (long)MaxPstSize;
            // Splits once the file length reaches the limit, not only when it passes it. A missing
            // file makes Length throw, which the outer catch logs.
            if (MaxPstSize > 0d && !(fileInfo.Length < sizeLimit))
            {
                try
                {
                    PersonalStorage oldStorage = objectData.Storage;
                    // splitNewPST creates the next free numbered file after the current path; the
                    // task's path and storage move to it before the old storage is disposed.
                    newPath = splitNewPST(objectData.FilePath, out objectData.Storage);
                    objectData.FilePath = newPath;
                    if (oldStorage != null)
                        oldStorage.Dispose();
                    split = true;
                }
                catch (Exception ex)
                {
                    ErrorLogger.LogError("ASPOSEWriter", "SplitPSTIfMaxSizeExceeded::: Else Splitting pst ->", " Exception :" + ex);
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLogger.LogError("ASPOSEWriter", "SplitPSTIfMaxSizeExceeded", ex);
        }
        return split;
    }

    /// <summary>
    /// Older variant that works on CurrentPstPath. The new storage it creates is not kept and is
    /// disposed at once. A missing file skips the check.
    /// </summary>
    private void SplitPSTIfMaxSizeExceeded()
    {
        long sizeLimit = 0L;
        FileInfo fileInfo = new FileInfo(CurrentPstPath);
        PersonalStorage storage = null;
        fileInfo.Refresh();
        try
        {
            long reserve = 104857600L;
            if (MaxPstSize >= 1073741824d)
                sizeLimit = (long)MaxPstSize - reserve;
            else
                sizeLimit = (long)MaxPstSize;
            // Unlike the task variant, a missing file returns quietly before Length is read.
            if (!File.Exists(CurrentPstPath))
                return;
            if (MaxPstSize > 0d && !(fileInfo.Length < sizeLimit))
            {
                try
                {
                    CurrentPstPath = splitNewPST(CurrentPstPath, out storage);
                    if (storage != null)
                        storage.Dispose();
                }
                catch (Exception ex)
                {
                    ErrorLogger.LogError("ASPOSEWriter", "SplitPSTIfMaxSizeExceeded::: Else Splitting pst ->", " Exception :" + ex);
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLogger.LogError("ASPOSEWriter", "SplitPSTIfMaxSizeExceeded", ex);
        }
    }

    /// <summary>
    /// Creates the next numbered PST after the given path through CreatePst in Create mode,
    /// starting the numbering at 1. Returns the new path, or an empty string when creation fails or
    /// throws, with the storage left null.
    /// </summary>
    public string splitNewPST(string p_pstFileName, out PersonalStorage pObject_PersonalStorge)
    {
        string methodName = "splitNewPST";
        string newPath = "";
        pObject_PersonalStorge = null;
        try
        {
            newPath = p_pstFileName;
            if (!CreatePst(ref newPath, TORTEZA.Writer.SysWriterCommon.Mode.Create, out pObject_PersonalStorge, 1))
            {
                newPath = "";
            }
        }
        catch (Exception ex)
        {
            ErrorLogger.LogError("ASPOSEWriter", methodName + "::: Error while  Splitting pst due to :- ", ex.Message);
        }
        return newPath;
    }
}
