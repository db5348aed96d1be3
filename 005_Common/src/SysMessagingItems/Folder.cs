namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// The mailbox (source) a folder was read from.
    /// </summary>
    public class MailboxID
    {
        public string m_strReaderID;
    }

    /// <summary>
    /// Identifies a source folder and the mailbox it belongs to.
    /// </summary>
    public class FolderID
    {
        public string m_strFolderID;
        public MailboxID m_objMailboxId = new MailboxID();
    }

    /// <summary>
    /// Identifies one item inside its source folder.
    /// </summary>
    public class ItemID
    {
        public FolderID m_objFolderID = new FolderID();
        public string m_strItemID;

        /// <summary>
        /// The item's id, made unique across folders by the folder id before it.
        /// </summary>
        public string GetUniqueID()
        {
            return m_objFolderID?.m_strFolderID + "\\" + m_strItemID;
        }
    }

    /// <summary>
    /// A source folder as the reader hands it to the writer.
    /// </summary>
    public class Folder
    {
        public string m_folderPath;
        public string m_strFolderName;
        public FolderID m_objFolderID = new FolderID();
    }
}
