using System.Collections.Generic;

namespace TORTEZA.MailExaminerCommon
{
    /// <summary>The codes a reader's GetLastErrorCode answers with.</summary>
    public static class ErrorCodes
    {
        public const int NetworkNotAvailable = 1;
        public const int InternetAccess = 2;
        public const int Completed = 3;
        public const int LoginFailed = 4;
        public const int Paused = 5;
    }

    /// <summary>What a reader reports when it has read a folder.</summary>
    public class ClsFolderCompletion
    {
        /// <summary>The folder's TORTEZA.SysMessagingItems.FolderID.</summary>
        public object m_objFolderID;
        public uint m_uiFolderItemsCnt;
        /// <summary>Duplicates left out, by item kind (IPMClassType name).</summary>
        public Dictionary<string, uint> FolderDuplicateEntriesCount = new Dictionary<string, uint>();
    }
}
