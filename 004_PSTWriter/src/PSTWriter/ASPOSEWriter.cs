/*
 * Writes exported messaging items into Aspose.Email PST storages, in one of three layouts chosen
 * from flags set in the constructor: one storage for the whole export, a pool of storages shared
 * by thread-pool workers, or one storage per source file for a multipart export. AddItem picks the
 * ObjectData that holds a storage and its file name, and checkForSplit rolls over to a new
 * numbered PST once the file nears m_PSTMaxFileSize. Add then maps the item type to a save method
 * and raises one success or failure event. CreatePST creates or opens a file, picks a free name
 * such as Case_1.pst and adds the standard folders. Release disposes the storages and, for a
 * multipart export, writes a CSV that maps each source file to its PST.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.IO;
using TORTEZA.Writer;


using Logger;
using SysMessagingItems;
using System.Net.Mail;
using TORTEZA.SysMessagingItems;
using System.Collections.Concurrent;
using System.Threading;
using Aspose.Email;
using Aspose.Email.Storage.Pst;
using Aspose.Email.Mapi;

using TORTEZA.Writer.SysWriterCommon;
using System.Threading.Tasks;


namespace PSTWriter
{
    internal partial class ASPOSEWriter : PSTWriter
    {
        #region private members

        private const string CLASS_NAME = "ASPOSEWriter";
        private string[] m_strReplyTo;
        private Guid m_guid;

        /// <summary>
        /// Size limit in bytes, compared with the PST file length by both SplitPSTIfMaxSizeExceeded
        /// overloads; a value of zero or less turns splitting off. The constructor replaces this
        /// default with its argument.
        /// </summary>
        private double m_PSTMaxFileSize = TORTEZA.PSTWriter.CommonMessageLiterals.PSTMaxFileSizeLimit;

        /// <summary>
        /// Path of the current PST in the single-file flow. The parameterless split moves it to
        /// each new numbered file, Add passes it to the mail save, and Release sets it to null.
        /// </summary>
        public string m_pstFileName = null;
        public string m_pstFileNAME = null;
        public string m_pstCurrentFolderType = null;
        internal string m_tempStoragePath = null;
        /// <summary>
        /// Keeps the path given to the constructor, and splits do not change it; Release sets it to
        /// null.
        /// </summary>
        public string m_originalPSTFileName = null;
        /// <summary>
        /// m_CaseTitle and m_ExportJobTitle together name the mapping CSV as
        /// &lt;case&gt;_&lt;job&gt;.csv.
        /// </summary>
        internal string m_ExportJobTitle = string.Empty;
        /// <summary>
        /// Folder for the multipart mapping CSV, taken in the constructor as the directory part of
        /// the export path.
        /// </summary>
        internal string m_DestinationMutliPartExportCSV = string.Empty;

        /// <summary>
        /// Release clears this when it is not null.
        /// </summary>
        internal Dictionary<string, string> m_mappingPoolForMultiExprt = null;
        internal string m_CaseTitle = string.Empty;

        #endregion
        #region ASPOSE PRIVATE MEMBER

        /// <summary>
        /// Storage pool for the multithreaded mode. ExportWithMultithreading removes an ObjectData
        /// and Add puts it back, so no two workers hold the same pooled ObjectData at once.
        /// </summary>
        private BlockingCollection<ObjectData> _objectcollection_personalstorge = new BlockingCollection<ObjectData>();
        /// <summary>
        /// Four slots bound how many Add calls can be queued or running in the multithreaded mode;
        /// Add releases a slot when it finishes.
        /// </summary>
        private Semaphore _object_semaphore = new Semaphore(4, 4);
        private int _int_thread = 4;
        private ConcurrentDictionary<string, ConcurrentDictionary<string, FolderInfo>> _collectionDictionary_folders = new ConcurrentDictionary<string, ConcurrentDictionary<string, FolderInfo>>();
        private long _long_counter = 0;
        private ManualResetEvent _obect_ResetEvent = new ManualResetEvent(false);

        /// <summary>
        /// Multipart mode keeps one ObjectData per source file path. Release disposes each storage
        /// and writes the pairs to the mapping CSV.
        /// </summary>
        private ConcurrentDictionary<string, ObjectData> _dictionaryobject_MultipartFilePool = new System.Collections.Concurrent.ConcurrentDictionary<string, ObjectData>();
        /// <summary>
        /// Decides the branch taken in the constructor, AddItem, Add and clearAllPersonalStorage.
        /// </summary>
        private bool _bool_applymultithreading = false;


        /// <summary>
        /// Storage and file name used for every item when the export is neither multipart nor
        /// multithreaded. AddItem reads it and clearAllPersonalStorage disposes its storage.
        /// </summary>
        private ObjectData _objectMetadata_SingleThread = null;
        /// <summary>
        /// Export path without its extension, set in the constructor. CreatePST compares the base
        /// name it derives against this value to decide where to cut.
        /// </summary>
        private string _string_filename = string.Empty;
        private string IPM_CLASS_NOTE = "REPORT.IPM.Note";
        private string _STRING_TOP_OF_PEROSNAL_FOLDER = "Top of Personal Folders";

        #endregion



        /// <summary>
        /// Picks the storage layout from p_isExportMultipart and the multithreading flag. Errors
        /// are logged rather than thrown, so a failed setup leaves the writer only partly set up.
        /// </summary>
        public ASPOSEWriter(Mode p_PSTFileMode, string p_filePath, long p_PSTMaxFileSize, CreateWriterParams pObjectCreateWriterParams, bool p_isExportMultipart = false)
        {
            string METHOD_NAME = CLASS_NAME;

            try
            {
                m_isMultipartExport = p_isExportMultipart;
                _bool_applymultithreading = pObjectCreateWriterParams._bool_applymultithreading;
                // The value read from pObjectCreateWriterParams is replaced here, so the
                // constructor goes on with multithreading off.
                _bool_applymultithreading = false;
                m_objLogFile = new ExceptionLogger("ASPOSEManager");

                m_pstFileName = p_filePath;
                m_originalPSTFileName = p_filePath;
                m_PSTMaxFileSize = p_PSTMaxFileSize;
                m_guid = Guid.NewGuid();

                // Strips the extension and also keeps the result in _string_filename, e.g.
                // C:\out\Case.pst gives C:\out\Case. A path with no '.' makes Substring throw, and
                // the catch below logs it.
                p_filePath = _string_filename = p_filePath.Substring(0, p_filePath.LastIndexOf("."));

                // Non-multipart exports get their storage now. A multipart export gets its
                // storages later, one per source file, through getMultipartObject.
                if (!m_isMultipartExport && _bool_applymultithreading)
                {
                    createPersonalStorage(p_filePath, p_PSTFileMode);
                }
                else if (!m_isMultipartExport)
                {
                    createPersonalStorage_Single(p_filePath, p_PSTFileMode);
                }
                else
                {
                    //create for mappingCSV
                    m_DestinationMutliPartExportCSV = p_filePath.Substring(0, p_filePath.LastIndexOf("\\"));
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, " Error in Constructor due to :- " + ex.Message, ex);
            }
        }


        #region Proviate Methods

        /// <summary>
        /// Creates a new PST, or opens an existing one when p_PSTFileMode is not CREATE. The
        /// storage comes back through the out parameter and, on create, the file name actually used
        /// comes back through p_filePath. Returns false after logging on failure; a disk-full
        /// IOException raises the drive-full event instead of being logged.
        /// </summary>
        private bool CreatePST(ref string p_filePath, Mode p_PSTFileMode, out PersonalStorage pObject_PersonalStorge, int index = 1)
        {
            string METHOD_NAME = "createPST";
            bool returnValue = false;
            pObject_PersonalStorge = null;
            String tempFileName = string.Empty;
            try
            {
                if (String.IsNullOrEmpty(p_filePath))
                {
                    m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, " PST file path is empty while creating a file.");
                    return false;
                }

                if (p_PSTFileMode == Mode.CREATE)
                {
                    string FilePath = p_filePath;
                    // Each pass builds tempFileName + "_" + index + ".pst" and increments index
                    // until the name is free. For example, if C:\out\Case.pst exists the result is
                    // Case_1.pst, or Case_2.pst if that exists too. p_filePath does not change
                    // inside the loop, so every pass uses the same base.
                    while (File.Exists(FilePath))
                    {
                        try
                        {
                            // Gets the base name. It cuts at the last '_' of the file name so that
                            // an already numbered file such as "Case_3.pst" yields "Case".
                            // Otherwise it cuts at the extension.
                            if (Path.GetFileName(p_filePath).Contains("_"))
                                tempFileName = p_filePath.Substring(0, p_filePath.LastIndexOf('_'));
                            else if (p_filePath.Contains("."))
                                tempFileName = p_filePath.Substring(0, p_filePath.LastIndexOf('.'));
                            else
                                tempFileName = p_filePath;

                            // In a single export, a name with its own '_' (My_Case.pst, with
                            // _string_filename C:\out\My_Case) would be cut to C:\out\My. The
                            // mismatch makes the cut fall back to the extension, which gives
                            // C:\out\My_Case.
                            if (!m_isMultipartExport)
                            {
                                if (_string_filename != tempFileName)
                                {
                                    tempFileName = p_filePath.Substring(0, p_filePath.LastIndexOf('.'));
                                }
                            }

                            // Uses a GUID name when the cut leaves nothing, e.g. a bare _a.pst in
                            // a multipart export.
                            if (String.IsNullOrEmpty(tempFileName))
                                tempFileName = Guid.NewGuid().ToString();

                            FilePath = tempFileName + "_" + (index++).ToString() + ".pst";
                        }
                        catch (Exception) { }
                    }


                    // The chosen name goes back into p_filePath only after Create returns, so
                    // callers such as splitNewPST get the real file name.
                    pObject_PersonalStorge = PersonalStorage.Create(FilePath, FileFormatVersion.Unicode);
                    p_filePath = FilePath;

                    try
                    {
                        // Each standard folder is created in its own try, so a folder that fails
                        // is logged and the others are still created. Inbox, Sent Items and Drafts
                        // here are the targets that Add maps ($Inbox), ($Sent) and ($Drafts) onto.
                        if (pObject_PersonalStorge != null)
                        {
                            try { pObject_PersonalStorge.CreatePredefinedFolder("Contacts", StandardIpmFolder.Contacts); }
                            catch (Exception ex)
                            {
                                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, " Error while creating PredefinedFolder in " + p_filePath + " due to :- " + ex.Message);
                            }

                            try { pObject_PersonalStorge.CreatePredefinedFolder("Calendar", StandardIpmFolder.Appointments); }
                            catch (Exception ex)
                            {
                                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, " Error while creating PredefinedFolder in " + p_filePath + " due to :- " + ex.Message);
                            }

                            try { pObject_PersonalStorge.CreatePredefinedFolder("Tasks", StandardIpmFolder.Tasks); }
                            catch (Exception ex)
                            {
                                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, " Error while creating PredefinedFolder in " + p_filePath + " due to :- " + ex.Message);
                            }

                            try { pObject_PersonalStorge.CreatePredefinedFolder("Notes", StandardIpmFolder.Notes); }
                            catch (Exception ex)
                            {
                                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, " Error while creating PredefinedFolder in " + p_filePath + " due to :- " + ex.Message);
                            }

                            try { pObject_PersonalStorge.CreatePredefinedFolder("Journal", StandardIpmFolder.Journal); }
                            catch (Exception ex)
                            {
                                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, " Error while creating PredefinedFolder in " + p_filePath + " due to :- " + ex.Message);
                            }

                            try { pObject_PersonalStorge.CreatePredefinedFolder("Drafts", StandardIpmFolder.Drafts); }
                            catch (Exception ex)
                            {
                                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, " Error while creating PredefinedFolder in " + p_filePath + " due to :- " + ex.Message);
                            }

                            try { pObject_PersonalStorge.CreatePredefinedFolder("Inbox", StandardIpmFolder.Inbox); }
                            catch (Exception ex)
                            {
                                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, " Error while creating PredefinedFolder in " + p_filePath + " due to :- " + ex.Message);
                            }

                            try { pObject_PersonalStorge.CreatePredefinedFolder("Outbox", StandardIpmFolder.Outbox); }
                            catch (Exception ex)
                            {
                                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, " Error while creating PredefinedFolder in " + p_filePath + " due to :- " + ex.Message);
                            }

                            try { pObject_PersonalStorge.CreatePredefinedFolder("Sent Items", StandardIpmFolder.SentItems); }
                            catch (Exception ex)
                            {
                                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, " Error while creating PredefinedFolder in " + p_filePath + " due to :- " + ex.Message);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, " Error while creating PredefinedFolder in " + p_filePath + " due to :- " + ex.Message);
                    }

                    returnValue = true;

                    // The display name becomes the file name without its extension, e.g. Case_1.
                    // If this throws, the general catch still sets the result to false.
                    pObject_PersonalStorge.Store.ChangeDisplayName(System.IO.Path.GetFileNameWithoutExtension(p_filePath));
                }
                else
                {
                    // Open mode uses the existing file as it is and makes it the current
                    // m_pstFileName.
                    pObject_PersonalStorge = PersonalStorage.FromFile(p_filePath);
                    returnValue = true;


                    m_pstFileName = p_filePath;
                }
            }
            catch (IOException ex)
            {
                // A disk-full message raises the drive-full event and is not logged; every
                // IOException ends with false.
                if (ex.Message.Contains("There is not enough space on the disk"))
                {
                    RaiseOnExportDriveFull();
                }
                else
                {
                    m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, " Error while creating file " + p_filePath + " due to :- " + ex.Message);
                    returnValue = false;
                }
                returnValue = false;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, " Error while creating file " + p_filePath + " due to :- " + ex.Message);
                returnValue = false;
            }

            return returnValue;
        }

        #endregion

        #region Overriden Methods

        /// <summary>
        /// Returns false for any folder without touching a storage; the finally only clears the
        /// local references.
        /// </summary>
        public override bool AddFolder(TORTEZA.SysMessagingItems.Folder p_objFolder)
        {
            string METHOD_NAME = "AddFolder";
            bool returnValue = false;
            FolderInfo folderinfo = null;

            try
            {
                return false;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, ex);
            }
            finally
            {
                folderinfo = null;
                p_objFolder = null;
            }
            return returnValue;
        }

        /// <summary>
        /// Runs the size check on m_pstFileName once. It then builds an ItemInfo for each item from
        /// the folder's path and reader ID, and raises one success or failure event per item from
        /// the inner finally, according to returnValue.
        /// </summary>
        public override bool AddFolderItems(TORTEZA.SysMessagingItems.Folder p_objFolder, TORTEZA.SysMessagingItems.GenericMessageItem[] p_objItems)
        {
            string METHOD_NAME = "AddFolderItems";
            bool returnValue = false;
            string folderPath = string.Empty;
            string readerId = string.Empty;
            try
            {
                if (!File.Exists(m_pstFileName))
                {

                }
                // Moves m_pstFileName to a new numbered file first if the current one has reached
                // the limit.
                SplitPSTIfMaxSizeExceeded();
                string strPathTracker = p_objFolder.m_folderPath.ToString();
                foreach (TORTEZA.SysMessagingItems.GenericMessageItem l_objPSTItem in p_objItems)
                {
                    ItemInfo itemInfo = new ItemInfo();
                    // If the folder's ID chain is null, this throws outside the inner try. The
                    // outer catch then logs it, the loop stops, and that item and the later ones
                    // get no event.
                    readerId = p_objFolder.m_objFolderID.m_objMailboxId.m_strReaderID;

                    itemInfo.FolderPath = strPathTracker;
                    itemInfo.ReaderID = readerId;

                    try
                    {
                        if (l_objPSTItem != null)
                        {
                        }
                    }
                    catch (Exception e)
                    {
                        m_objLogFile.LogError(CLASS_NAME, METHOD_NAME + " Outer", " Exception :" + e.ToString());
                    }
                    finally
                    {
                        if (returnValue)
                        { RaiseOnExportSuccess(itemInfo); }
                        else
                        {
                            // Failure events carry Fail To Export in ErrorMsg, as in Add.
                            itemInfo.ErrorMsg = "Fail To Export";
                            RaiseOnExportFailure(itemInfo);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME + " Inner", " Exception :" + ex.ToString());
            }
            finally
            {
                p_objFolder = null;
            }
            return returnValue;
        }
        #endregion
        #region Multithreading
        /// <summary>
        /// Routes one item. In multithreaded non-multipart mode it is queued to the thread pool;
        /// otherwise it is written at once through Add, and Add's ReturnResult becomes the return
        /// value. The queued path returns false, because the result is known only when the worker
        /// runs and reaches listeners through the export events.
        /// </summary>
        public override bool AddItem(TORTEZA.SysMessagingItems.Folder pObject_Folder, TORTEZA.Writer.CreateParams pObject_params)
        {
            // This runs before the try, so a null pObject_params throws to the caller instead of
            // returning false.
            m_tempStoragePath = pObject_params.TempStorageFolderPath;
            bool returnParm = false;
            addParams newAddParams = null;
            try
            {
                if (pObject_params != null)
                {
                    if (pObject_params.objGenericMsgItem != null)
                    {

                        if (_bool_applymultithreading && !m_isMultipartExport)
                            ExportWithMultithreading(pObject_Folder, pObject_params);
                        else
                        {
                            newAddParams = new addParams();
                            newAddParams._object_messageitem = pObject_params.objGenericMsgItem;
                            newAddParams._object_Params = pObject_params;
                            newAddParams._object_folder = pObject_Folder;
                            if (m_isMultipartExport)
                            {


                                // The pool key is the item's SourceFilePath, so items from one
                                // source file share a storage.
                                getMultipartObject(pObject_params, ref newAddParams._object_data);


                            }
                            else
                            {
                                newAddParams._object_data = _objectMetadata_SingleThread;
                            }

                            // The split check runs before the write, so a file at the limit is
                            // replaced before this item goes in.
                            checkForSplit(newAddParams._object_data);
                            Add(newAddParams);
                            returnParm = newAddParams.ReturnResult;


                        }

                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "AddItem", ex);
            }

            return returnParm;
        }
        /// <summary>
        /// Waits for one of the four semaphore slots, takes a pooled ObjectData, checks it for a
        /// split and queues Add on the thread pool. Add's finally returns both the ObjectData and
        /// the slot.
        /// </summary>
        private void ExportWithMultithreading(TORTEZA.SysMessagingItems.Folder pObject_Folder, TORTEZA.Writer.CreateParams pObject_params)
        {
            addParams newAddParams = null;
            try
            {
                _object_semaphore.WaitOne();
                newAddParams = new addParams();

                newAddParams._object_messageitem = pObject_params.objGenericMsgItem;
                newAddParams._object_Params = pObject_params;
                newAddParams._object_folder = pObject_Folder;
                // TryTake removes the ObjectData from the pool, so this worker holds it alone
                // until Add puts it back.
                _objectcollection_personalstorge.TryTake(out newAddParams._object_data);
                checkForSplit(newAddParams._object_data);

                bool i = System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(Add), newAddParams);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, " ExportWithMultithreading ", ex);
            }
        }
        /// <summary>
        /// Looks up the ObjectData for the item's source file and, on a miss, takes the one
        /// returned by createPersonalStorageFor_MultiExport. Errors are logged and leave objectdata
        /// as it was.
        /// </summary>
        private void getMultipartObject(TORTEZA.Writer.CreateParams pObject_params, ref ObjectData objectdata)
        {
            try
            {
                if (_dictionaryobject_MultipartFilePool.ContainsKey(pObject_params.objGenericMsgItem.SourceFilePath))
                {

                    _dictionaryobject_MultipartFilePool.TryGetValue(pObject_params.objGenericMsgItem.SourceFilePath, out objectdata);

                }
                else
                {
                    objectdata = createPersonalStorageFor_MultiExport(pObject_params);


                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, " getMultipartObject ", ex);
            }
        }
        /// <summary>
        /// Returns true when a new PST replaced the full one. ObjectData is a reference type (its
        /// fields are set to null), so the split changes the shared object that the caller, the
        /// pool or the single-thread field also holds.
        /// </summary>
        private bool checkForSplit(ObjectData objectData)
        {
            bool returnparm = false;
            try
            {
                returnparm = SplitPSTIfMaxSizeExceeded(ref objectData);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, " checkForSplit ", ex);
            }
            return returnparm;

        }

        public override Guid GetWriterID()
        {
            // The GUID is made once in the constructor and stays the same for the writer's life.
            return m_guid;
        }
        /// <summary>
        /// Deletes the Attach folder beside the current PST and disposes every storage. It then
        /// clears the paths and the logger and, for a multipart export, writes the mapping CSV.
        /// </summary>
        public override void Release()
        {
            string METHOD_NAME = "Release";
            string attachmentdirectoryPath = string.Empty;
            try
            {
                // The Attach folder is looked up next to m_pstFileName, e.g. C:\out\Case_2.pst
                // gives C:\out\Attach.
                attachmentdirectoryPath = Path.GetDirectoryName(m_pstFileName);

                attachmentdirectoryPath = attachmentdirectoryPath + Path.DirectorySeparatorChar + "Attach";

                if (Directory.Exists(attachmentdirectoryPath))
                {
                    // A folder that cannot be deleted is logged, and the storages are still
                    // released below.
                    try
                    {
                        Directory.Delete(attachmentdirectoryPath, true);
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, ex);
                    }
                }

                // Storages are disposed before the CSV is written; the CSV only reads file names
                // from the pool.
                clearAllPersonalStorage();
                m_originalPSTFileName = null;
                m_pstFileName = null;
                // With the logger set to null, errors in the CSV step and in the catch below go
                // through the ?. calls and are not logged.
                m_objLogFile = null;
                if (m_isMultipartExport)
                {
                    CreateCSVReportofMultiPartExportMapping();
                }
                if (m_mappingPoolForMultiExprt != null)
                    m_mappingPoolForMultiExprt.Clear();
            }

            catch (Exception ex)
            {
                m_objLogFile?.LogError(CLASS_NAME, METHOD_NAME, ex);
            }
        }
        /// <summary>
        /// Disposes the storages of the active mode. In multithreaded mode it drains the pool;
        /// otherwise it disposes the single-thread storage and then every multipart storage.
        /// </summary>
        void clearAllPersonalStorage()
        {
            ObjectData objectData = null;
            try
            {
                if (_bool_applymultithreading && !m_isMultipartExport)
                {
                    // Only storages currently in the pool are counted. One taken by a worker
                    // returns only after that worker's Add ends.
                    while (_objectcollection_personalstorge.Count > 0)
                    {
                        try
                        {
                            _objectcollection_personalstorge.TryTake(out objectData);
                            objectData._object_Personalstorage.Dispose();
                        }
                        catch (Exception ex)
                        {
                            m_objLogFile.LogError(CLASS_NAME, " clearAllPersonalStorage ", ex);

                        }
                    }

                }
                else
                {
                    try
                    {
                        if (_objectMetadata_SingleThread != null && _objectMetadata_SingleThread._object_Personalstorage != null)
                        {
                            _objectMetadata_SingleThread._object_Personalstorage.Dispose();
                        }
                        foreach (string temp in _dictionaryobject_MultipartFilePool.Keys)
                        {
                            _dictionaryobject_MultipartFilePool[temp]._object_Personalstorage.Dispose();

                        }
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.LogError(CLASS_NAME, " clearAllPersonalStorage ", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, " clearAllPersonalStorage ", ex);
            }

        }
        /// <summary>
        /// Writes a two-column CSV, Source Filename and Mapped Filename, with one row per pool
        /// entry. The mapped name is the entry's current file, so after splits it is the latest
        /// numbered PST.
        /// </summary>
        void CreateCSVReportofMultiPartExportMapping()
        {
            string _data = string.Empty;
            try
            {
                _data = "Source Filename, Mapped Filename";
                _data += Environment.NewLine;
                // TrimEnd keeps a single separator, e.g. C:\out\ with case CaseA and job Job1
                // gives C:\out\CaseA_Job1.csv.
                string csvpath = m_DestinationMutliPartExportCSV.TrimEnd('\\') + "\\" + m_CaseTitle + "_" + m_ExportJobTitle + ".csv";

                if (!File.Exists(csvpath))
                {
                    // The file is created empty and closed at once; WriteAllText below replaces
                    // any earlier content.
                    FileStream fsfile = File.Create(csvpath);
                    fsfile.Dispose();
                    fsfile = null;
                }

                if (_dictionaryobject_MultipartFilePool != null)
                {
                    foreach (string temp in _dictionaryobject_MultipartFilePool.Keys)
                    {
                        _data += temp + "," + _dictionaryobject_MultipartFilePool[temp].string_filename;
                        _data += Environment.NewLine;
                    }
                }
                File.WriteAllText(csvpath, _data);
            }
            catch (Exception ex)
            {
                m_objLogFile?.LogError(CLASS_NAME, "CreateCSVReportofMultiPartExportMapping", ex);
            }
        }

        #region PST wrtier

        /// <summary>
        /// Compares the length of objectData's file against the limit. When the limit is reached,
        /// it replaces the storage with a new numbered PST, and returns true only when that
        /// replacement ran without an exception.
        /// </summary>
        private bool SplitPSTIfMaxSizeExceeded(ref ObjectData objectData)
        {
            long pstFileMaxSize = 0;
            // FileInfo is built before the try, so a null string_filename throws to the caller,
            // where checkForSplit logs it.
            FileInfo adnlFileInfo = new FileInfo(objectData.string_filename);
            string newPSTFileName = null;
            bool returnparm = false;
            adnlFileInfo.Refresh();
            try
            {
                long leavingBufferSpace = 104857600;//100mb 

                // Limits of 1 GiB (1073741824 bytes) or more keep 100 MiB in reserve. A 2 GiB
                // limit splits at 2042626048 bytes, while a 500 MiB limit splits at exactly
                // 524288000.
                if (m_PSTMaxFileSize >= 1073741824)
                    pstFileMaxSize = ((long)m_PSTMaxFileSize - leavingBufferSpace);
                else
                    pstFileMaxSize = (long)m_PSTMaxFileSize;

                // Splits when the length is at or above the threshold, and never when the limit is
                // zero or less. A missing file makes Length throw, and the outer catch logs it.
                if (m_PSTMaxFileSize > 0 && !(adnlFileInfo.Length < pstFileMaxSize))
                {
                    try
                    {
                        // The new storage and file name replace those in objectData, once the
                        // full storage is released. If the new file cannot be created, the file
                        // name becomes empty.
                        objectData._object_Personalstorage.Dispose();
                        // splitNewPST numbers from the current name, e.g. C:\out\Case.pst is
                        // followed by C:\out\Case_1.pst or the next free number.
                        newPSTFileName = splitNewPST(objectData.string_filename, out objectData._object_Personalstorage);
                        objectData.string_filename = newPSTFileName;

                        returnparm = true;
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.LogError(CLASS_NAME, "SplitPSTIfMaxSizeExceeded" + "::: Else Splitting pst ->", " Exception :" + ex);
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "SplitPSTIfMaxSizeExceeded", ex);
            }
            finally
            {
                adnlFileInfo = null;
            }
            return returnparm;
        }
        /// <summary>
        /// Applies the same threshold rule to m_pstFileName for the single-file flow. It only moves
        /// m_pstFileName forward and keeps no storage.
        /// </summary>
        private void SplitPSTIfMaxSizeExceeded()
        {
            long pstFileMaxSize = 0;
            FileInfo fileInfo = new FileInfo(m_pstFileName);
            PersonalStorage pObject_PersonalStorge = null;
            fileInfo.Refresh();
            try
            {
                long leavingBufferSpace = 104857600;//100mb 

                if (m_PSTMaxFileSize >= 1073741824)
                    //keeping the file is at least m_PSTMaxFileSize -100 mb  
                    pstFileMaxSize = ((long)m_PSTMaxFileSize - leavingBufferSpace);
                else
                    pstFileMaxSize = (long)m_PSTMaxFileSize;
                // Checked before Length is read, so a PST that is not on disk yet is left alone.
                if (!File.Exists(m_pstFileName))
                    return;
                if (m_PSTMaxFileSize > 0 && !(fileInfo.Length < pstFileMaxSize))
                {
                    try
                    {
                        // Only the file name is carried forward here. The storage opened for the
                        // new file is not kept by this method, so it is released at once.
                        m_pstFileName = splitNewPST(m_pstFileName, out pObject_PersonalStorge);
                        if (pObject_PersonalStorge != null)
                            pObject_PersonalStorge.Dispose();
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.LogError(CLASS_NAME, "SplitPSTIfMaxSizeExceeded" + "::: Else Splitting pst ->", " Exception :" + ex);
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "SplitPSTIfMaxSizeExceeded", ex);
            }
            finally
            {
                fileInfo = null;
            }
        }

        /// <summary>
        /// Asks CreatePST for a fresh file based on p_pstFileName and returns the chosen name, or
        /// an empty string when creation fails. The new storage comes back through the out
        /// parameter for the caller to keep or dispose.
        /// </summary>
        public string splitNewPST(string p_pstFileName, out PersonalStorage pObject_PersonalStorge)
        {
            string METHOD_NAME = "splitNewPST";

            string newFileName = "";
            pObject_PersonalStorge = null;

            try
            {
                // Copied into a local because CreatePST writes the final name back through its ref
                // parameter.
                newFileName = p_pstFileName;

                bool result = CreatePST(ref newFileName, Mode.CREATE, out pObject_PersonalStorge);

                if (!result)
                {
                    newFileName = "";
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME + "::: Error while  Splitting pst due to :- ", ex.Message);
            }

            return newFileName;
            #endregion
        }



        /// <summary>
        /// Takes object so it can serve as a thread-pool WaitCallback and can also be called
        /// directly from AddItem. It fills an ItemInfo for the item type, writes the item through
        /// the storage in addparams._object_data, stores the result in ReturnResult and raises one
        /// success or failure event.
        /// </summary>
        private void Add(object pObject_params)
        {

            Mail messageitem = null;
            TORTEZA.Writer.ItemInfo itemInfo = new TORTEZA.Writer.ItemInfo();
            addParams addparams = null;
            string folderPath = null;
            bool returnResult = false;
            try
            {
                addparams = (addParams)pObject_params;
                // Item types without a case here keep returnResult false and are reported as
                // failures.
                switch (addparams._object_messageitem.m_objIPMClassType)
                {

                    case IPMClassType.IPM_NOTE:
                        messageitem = (TORTEZA.SysMessagingItems.Mail)addparams._object_messageitem;
                        string emlPath = messageitem.m_strEMLFilePath;
                        string strsafeSaveTraceText = null;
                        itemInfo.Type = ItemType.Mail;
                        itemInfo.MD5 = messageitem.MD5;
                        itemInfo.SHA1 = messageitem.SHA1;
                        itemInfo.Subject = messageitem.Subject;
                        itemInfo.Subject = messageitem.Subject;
                        itemInfo.ExportedEntryID = messageitem.m_objMailID.GetUniqueID();
                        itemInfo.EmlPath = messageitem.m_strEMLFilePath;
                        // The Folder passed to AddItem wins over the item's own FolderPath, and
                        // the same rule holds in every case below.
                        if (addparams._object_folder != null)
                        {
                            itemInfo.FolderPath = folderPath = addparams._object_folder.m_folderPath;
                        }
                        else
                            itemInfo.FolderPath = folderPath = messageitem.FolderPath;

                        itemInfo.ReaderID = messageitem.m_objMailID.m_objFolderID.m_objMailboxId.m_strReaderID;


                        // Only the path used for writing is mapped; itemInfo.FolderPath keeps the
                        // source name. For example, ($Inbox)\Projects is written to
                        // Inbox\Projects, under a folder CreatePST made.
                        if (!string.IsNullOrEmpty(folderPath))
                        {
                            if (folderPath.Contains("($Inbox)"))
                                folderPath = folderPath.Replace("($Inbox)", "Inbox");

                            if (folderPath.Contains("($Sent)"))
                                folderPath = folderPath.Replace("($Sent)", "Sent Items");

                            if (folderPath.Contains("($Drafts)"))
                                folderPath = folderPath.Replace("($Drafts)", "Drafts");
                        }

                        // The mail path passes m_pstFileName and FolderType.inbox, with the
                        // storage from the chosen ObjectData.
                        returnResult = saveSysEmailToPST(messageitem, emlPath, folderPath, m_pstFileName, out strsafeSaveTraceText, FolderType.inbox, addparams._object_data._object_Personalstorage, addparams._object_Params);
                        // SavedFilePath records the ObjectData's file at write time, which is the
                        // new file if checkForSplit has just rolled over.
                        itemInfo.SavedFilePath = addparams._object_data.string_filename;
                        break;
                    case IPMClassType.IPM_APPOINTMENT:
                        TORTEZA.SysMessagingItems.AppointmentItem appointmentItem = (TORTEZA.SysMessagingItems.AppointmentItem)addparams._object_messageitem;

                        if (addparams._object_folder != null)
                        {
                            itemInfo.FolderPath = folderPath = addparams._object_folder.m_folderPath;
                        }
                        else
                            itemInfo.FolderPath = folderPath = appointmentItem.FolderPath;
                        itemInfo.ReaderID = appointmentItem.Appointment_ID.m_objFolderID.m_objMailboxId.m_strReaderID;
                        itemInfo.Subject = appointmentItem.Subject;
                        itemInfo.Type = ItemType.Appointment;
                        itemInfo.EmlPath = appointmentItem.ICSPath;
                        itemInfo.ExportedEntryID = appointmentItem.Appointment_ID.GetUniqueID();
                        itemInfo.MD5 = appointmentItem.MD5;
                        itemInfo.SHA1 = appointmentItem.SHA1;
                        itemInfo.Subject = appointmentItem.Subject;
                        returnResult = saveAppoinmentToPST((TORTEZA.SysMessagingItems.AppointmentItem)addparams._object_messageitem, folderPath, TORTEZA.SysMessagingItems.FolderType.calendar, addparams._object_data._object_Personalstorage, addparams._object_Params);
                        itemInfo.SavedFilePath = addparams._object_data.string_filename;
                        appointmentItem = null;

                        break;
                    case IPMClassType.IPM_CONTACT:
                        TORTEZA.SysMessagingItems.ContactItem objContactItem = (TORTEZA.SysMessagingItems.ContactItem)addparams._object_messageitem;


                        if (addparams._object_folder != null)
                        {
                            itemInfo.FolderPath = folderPath = addparams._object_folder.m_folderPath;
                        }
                        else
                            itemInfo.FolderPath = folderPath = objContactItem.FolderPath;

                        itemInfo.ReaderID = objContactItem.Contact_ID.m_objFolderID.m_objMailboxId.m_strReaderID;
                        itemInfo.Subject = objContactItem.FullName;
                        itemInfo.Type = ItemType.Appointment;

                        itemInfo.Subject = objContactItem.FullName;
                        itemInfo.ExportedEntryID = objContactItem.Contact_ID.GetUniqueID();
                        returnResult = saveContactItemToPST(objContactItem, folderPath, TORTEZA.SysMessagingItems.FolderType.contacts, addparams._object_data._object_Personalstorage, addparams._object_Params);
                        itemInfo.SavedFilePath = addparams._object_data.string_filename;
                        objContactItem = null;
                        break;
                    case IPMClassType.IPM_CLASS_DISTRIBUTIONLIST:
                        TORTEZA.SysMessagingItems.DistListItem objDistLstItem = (TORTEZA.SysMessagingItems.DistListItem)addparams._object_messageitem;

                        if (addparams._object_folder != null)
                        {
                            itemInfo.FolderPath = folderPath = addparams._object_folder.m_folderPath;
                        }
                        else
                            itemInfo.FolderPath = folderPath = objDistLstItem.FolderPath;

                        itemInfo.ReaderID = objDistLstItem.DistList_ID.m_objFolderID.m_objMailboxId.m_strReaderID;
                        itemInfo.Subject = objDistLstItem.DLName;
                        itemInfo.Type = ItemType.Appointment;
                        itemInfo.ExportedEntryID = objDistLstItem.DistList_ID.GetUniqueID();
                        returnResult = saveDistLstItemToPST(objDistLstItem, folderPath, TORTEZA.SysMessagingItems.FolderType.distlist, addparams._object_data._object_Personalstorage, addparams._object_Params);
                        itemInfo.SavedFilePath = addparams._object_data.string_filename;
                        objDistLstItem = null;
                        break;
                    case IPMClassType.IPM_TASK:
                        TORTEZA.SysMessagingItems.TaskItem objTaskItem = (TORTEZA.SysMessagingItems.TaskItem)addparams._object_messageitem;

                        if (addparams._object_folder != null)
                        {
                            itemInfo.FolderPath = folderPath = addparams._object_folder.m_folderPath;
                        }
                        else
                            itemInfo.FolderPath = folderPath = objTaskItem.FolderPath;

                        itemInfo.ReaderID = objTaskItem.Task_ID.m_objFolderID.m_objMailboxId.m_strReaderID;
                        itemInfo.Subject = objTaskItem.Subject;
                        itemInfo.Type = ItemType.Task;
                        itemInfo.ExportedEntryID = objTaskItem.Task_ID.GetUniqueID();
                        returnResult = saveTaskItemToPST(objTaskItem, folderPath, TORTEZA.SysMessagingItems.FolderType.tasks, addparams._object_data._object_Personalstorage, addparams._object_Params);
                        itemInfo.SavedFilePath = addparams._object_data.string_filename;
                        objTaskItem = null;
                        break;
                    case IPMClassType.IPM_JOURNAL:
                        TORTEZA.SysMessagingItems.JournalItem objJournalItem = (TORTEZA.SysMessagingItems.JournalItem)addparams._object_messageitem;

                        if (addparams._object_folder != null)
                        {
                            itemInfo.FolderPath = folderPath = addparams._object_folder.m_folderPath;
                        }
                        else
                            itemInfo.FolderPath = folderPath = objJournalItem.FolderPath;

                        itemInfo.ReaderID = objJournalItem.Journal_ID.m_objFolderID.m_objMailboxId.m_strReaderID;
                        itemInfo.Subject = objJournalItem.Subject;
                        itemInfo.Type = ItemType.Journal;
                        itemInfo.ExportedEntryID = objJournalItem.Journal_ID.GetUniqueID();
                        returnResult = saveJournalItemToPST(objJournalItem, folderPath, TORTEZA.SysMessagingItems.FolderType.journal, addparams._object_data._object_Personalstorage, addparams._object_Params);
                        itemInfo.SavedFilePath = addparams._object_data.string_filename;
                        objJournalItem = null;
                        break;
                }
            }
            catch (Exception ex)
            { m_objLogFile.LogError(CLASS_NAME, " Add ", ex.Message); }
            try
            {
                // In the synchronous path, AddItem returns this value.
                addparams.ReturnResult = returnResult;
                if (returnResult)
                { RaiseOnExportSuccess(itemInfo); }
                else
                {
                    itemInfo.ErrorMsg = "Fail To Export";
                    RaiseOnExportFailure(itemInfo);
                }
            }
            catch (Exception ex)
            { m_objLogFile.LogError(CLASS_NAME, " Add ", ex.Message); }
            finally
            {

                // The pooled ObjectData and the semaphore slot are returned here even when the
                // write or the events failed, so later ExportWithMultithreading calls do not wait
                // on them.
                if (!m_isMultipartExport && _bool_applymultithreading)
                {
                    _objectcollection_personalstorge.Add(addparams._object_data);
                    _object_semaphore.Release();
                }
            }


        }


        #endregion

        #region other datatype
        /// <summary>
        /// Adds a distribution list to the folder for p_strFolderPath. It builds the member list,
        /// names the list from DLName, sets categories, and adds it while the folder's container
        /// class is set to IPF.Contact. Returns true only after the add succeeds; without a folder
        /// the add throws and the method returns false.
        /// </summary>
        private bool saveDistLstItemToPST(TORTEZA.SysMessagingItems.DistListItem p_objDistListItem, string p_strFolderPath, TORTEZA.SysMessagingItems.FolderType p_FolderType, PersonalStorage object_PersonalStorge, TORTEZA.Writer.CreateParams p_objParams = null)
        {
            bool returnParam = false;
            MapiDistributionList asposeMapiDistributionList = null;
            FolderInfo asposeFolder = null;
            TORTEZA.SysMessagingItems.DistListEntry distListEntry = null;
            MapiDistributionListMember mapiDistributionListMember = null;

            string containerClass = null;
            try
            {
                asposeFolder = createAsposeFolder(p_strFolderPath, p_FolderType, object_PersonalStorge);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "saveDistLstItemToPST", "Error while reading contact folder from PST file due to :- " + ex.Message, ex);
            }
            try
            {
                MapiDistributionListMemberCollection members = new MapiDistributionListMemberCollection();

                // When the folder lookup failed, members stays empty and the method goes on to the
                // DLName check.
                if (asposeFolder != null)
                {
                    containerClass = asposeFolder.ContainerClass;

                    if (p_objDistListItem.Members != null)
                    {
                        foreach (var item in p_objDistListItem.Members)
                        {
                            try
                            {
                                distListEntry = (TORTEZA.SysMessagingItems.DistListEntry)item;
                                // Entries without an email address are left out. Each entry has
                                // its own try, so one bad entry does not stop the rest.
                                if (!string.IsNullOrEmpty(distListEntry.EmailID))
                                {
                                    mapiDistributionListMember = new MapiDistributionListMember(distListEntry.Name, distListEntry.EmailID);
                                    mapiDistributionListMember.AddressType = distListEntry.Type;
                                    // EntryID is stored as the UTF-8 bytes of its string form.
                                    if (distListEntry.EntryID != null)
                                        mapiDistributionListMember.EntryId = System.Text.Encoding.UTF8.GetBytes(distListEntry.EntryID);
                                    members.Add(mapiDistributionListMember);
                                }
                            }
                            catch (Exception ex)
                            {
                                m_objLogFile.LogError(CLASS_NAME, "saveDistLstItemToPST", ex);
                            }
                        }
                    }
                }
                distListEntry = null;
                // DLName is required; without it nothing is written and the method returns false.
                if (!string.IsNullOrEmpty(p_objDistListItem.DLName))
                    asposeMapiDistributionList = new MapiDistributionList(p_objDistListItem.DLName, members);
                else
                {
                    m_objLogFile.LogError(CLASS_NAME, "saveDistLstItemToPST", "Distribution List members found empty, can't save item");
                    return returnParam;
                }
                try
                {
                    // Categories are split on ';', e.g. Work;Family gives Work and Family.
                    if (!string.IsNullOrEmpty(p_objDistListItem.Categories))
                        asposeMapiDistributionList.Categories = p_objDistListItem.Categories.Split(new char[] { ';' });
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError(CLASS_NAME, "saveDistLstItemToPST", "Error Assinging Categories : " + ex.Message);
                    return returnParam;
                }

                try
                {
                    // The folder's own class was saved earlier, so it is restored after the add; a
                    // failure in either change is ignored.
                    asposeFolder.ChangeContainerClass("IPF.Contact");
                }
                catch
                {
                }
                asposeFolder.AddMapiMessageItem(asposeMapiDistributionList);
                try
                {
                    asposeFolder.ChangeContainerClass(containerClass);
                }
                catch
                {
                }
                returnParam = true;

            }


            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "saveDistLstItemToPST", ex);
            }
            return returnParam;
        }

        #endregion



    }
}
