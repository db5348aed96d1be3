namespace TORTEZA.Writer
{
    public enum ItemType
    {
        Mail,
        Appointment,
        Task,
        Journal
    }

    /// <summary>
    /// What the writer reports about one item with its success or failure event.
    /// </summary>
    public class ItemInfo
    {
        public string FolderPath;
        public string ReaderID;
        public string Subject;
        public ItemType Type;
        public string MD5;
        public string SHA1;
        public string ExportedEntryID;
        public string EmlPath;
        /// <summary>The output file the item was written to.</summary>
        public string SavedFilePath;
        public string ErrorMsg;
    }
}
