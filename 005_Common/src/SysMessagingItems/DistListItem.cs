using System.Collections.Generic;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// One member of a distribution list.
    /// </summary>
    public class DistListEntry
    {
        public string Name;
        public string EmailID;
        /// <summary>The address type, for example "SMTP".</summary>
        public string Type;
        public string EntryID;
    }

    /// <summary>
    /// A distribution list (a Notes group) and its members.
    /// </summary>
    public class DistListItem : GenericMessageItem
    {
        public ItemID DistList_ID = new ItemID();
        public string DLName;
        public List<DistListEntry> Members = new List<DistListEntry>();

        public DistListItem()
        {
            m_objIPMClassType = IPMClassType.IPM_CLASS_DISTRIBUTIONLIST;
        }
    }
}
