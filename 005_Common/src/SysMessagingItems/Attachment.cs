using System;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// File times of an attachment as the source kept them.
    /// </summary>
    public class FileMetaData
    {
        public DateTime LastAccessTimeDate;
    }

    /// <summary>
    /// An attachment of an item: a file on disk (Attachment_Path), its bytes (AsArray) or an
    /// embedded item (EmbeddedMessage).
    /// </summary>
    public class Attachment
    {
        public bool Hidden;
        public bool IsEmbeded;
        public bool AttachmentContactPhoto;
        public string Attachment_Path;
        public string ContentID;
        public string FileName { get; set; }
        public string FileNameLong;
        public string DisplayName;
        public string Extension;
        public DateTime CreationTime;
        public DateTime LastModificationTime;
        public FileMetaData FileMetaDataProperties = new FileMetaData();
        public byte[] AsArray;
        public GenericMessageItem EmbeddedMessage;
    }
}
