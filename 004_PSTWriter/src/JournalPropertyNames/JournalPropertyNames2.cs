/*
 * Collects three field-name strings for journal entries and inherits the shared names from
 * CommonPropertyNames2.
 */
namespace JournalPropertyNames
{
    class JournalPropertyNames2 : CommonPropertyNames.CommonPropertyNames2
    {
        //Private
        internal static string DairyDateName = "DairyDate";
        internal static string TimeCreatedName = "TimeCreated";
        internal static string JournalEntryName = "JournalEntry";
    }
}
