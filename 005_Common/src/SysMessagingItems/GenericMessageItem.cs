using System.Collections.Generic;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// What every messaging item has: its kind, where it came from and its attachments.
    /// </summary>
    public class GenericMessageItem
    {
        public IPMClassType m_objIPMClassType;
        public string SourceFilePath;
        public string FolderPath;
        public string MD5;
        public string SHA1;
        /// <summary>Size of the item in bytes.</summary>
        public long Size;
        public string Subject;
        public string Body;
        public string HTMLBody;
        public string RTFBody;
        public string Categories;
        public List<Attachment> Attachments = new List<Attachment>();
    }
}
