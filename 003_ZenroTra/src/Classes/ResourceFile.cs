namespace ZenroTra.Classes
{
    /// <summary>Fixed names and values of the program.</summary>
    internal static class ResourceFile
    {
        public const string APP_VERSION = "1.0.0.0";
        // folder beside the program where the reader puts the copies it hands on
        public const string TEMP_FOLDER_NAME = "Temp";

        // report columns of the item counts
        public enum eTypeColName
        {
            FinalRepMails,
            FinalRepContacts,
            FinalRepCalendars,
            FinalRepTasks,
            FinalRepJournals
        }
    }
}
