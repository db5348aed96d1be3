/*
 * Holds one journal entry, marked IPM_JOURNAL by its constructor, with its document flags, type,
 * companies, start and end times, and a duration.
 */
using System;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// A journal entry.
    /// </summary>
    public class JournalItem : GenericMessageItem
    {
        public ItemID Journal_ID = new ItemID();

        public bool DocPosted;
        public bool DocPrinted;
        public bool DocRouted;
        public bool DocSaved;
        public string TypeDescription;
        public string Type;
        public string Companies;
        public DateTime Start;
        /// <summary>
        /// Duration is kept on its own field and is not computed from Start and End here.
        /// </summary>
        public DateTime End;
        /// <summary>Length in minutes.</summary>
        public int Duration;

        public JournalItem()
        {
            m_objIPMClassType = IPMClassType.IPM_JOURNAL;
        }
    }
}
