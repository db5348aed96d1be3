/*
 * Holds MAPI property tags as constants that the writer uses to identify message properties, each
 * packing a 16-bit property ID above a 16-bit property type, so 0x3007_0040 is ID 0x3007 with type
 * 0x0040, a time value.
 */
namespace TORTEZA.PSTWriter
{
    /// <summary>
    /// Values are long although each tag fits in 32 bits; the low word gives the type: 0x0102
    /// binary, 0x001f Unicode string, 0x0003 32-bit integer, 0x000B boolean, 0x0040 time and 0x101f
    /// a multi-valued Unicode string. IDs from 0x8000 up, such as 0x801c, lie in the named-property
    /// range, whose numbers a store maps from names.
    /// </summary>
    internal class CommonTags
    {
        /// <summary>PidTagConversionIndex</summary>
        internal const long ConversionIndex = 0x0071_0102;
        /// <summary>PidTagConversionTopic</summary>
        internal const long ConversionTopic = 0x0070_001f;
        /// <summary>PidTagCreationTime</summary>
        internal const long CreationTime = 0x3007_0040;
        /// <summary>PidTagEntryId</summary>
        internal const long EntryId = 0x0fff_0102;
        /// <summary>PidTagLastModificationTime</summary>
        internal const long LastModificationTime = 0x3008_0040;
        /// <summary>PidTagMessageFlags</summary>
        internal const long MessageFlag = 0x0e07_0003;
        /// <summary>PidTagImportance</summary>
        internal const long Importance = 0x0017_0003;
        /// <summary>PidTagInternetAccountName</summary>
        internal const long InetAccountName = 0x801a_001f;
        /// <summary>PidTagInternetAccountId</summary>
        internal const long InetAccountID = 0x801b_001f;
        /// <summary>PidTagInternetMessageId</summary>
        internal const long InternetMessageID = 0x1035_001f;
        /// <summary>PIdTagMessageClass</summary>
        internal const long MessageClass = 0x001a_001f;
        /// <summary>PidTagReceivedByEntryId</summary>
        internal const long RecievedByEntryID = 0x003f_0102;
        /// <summary>PidTagReceivedByName</summary>
        internal const long RecievedByName = 0x0040_001f;
        /// <summary>PidTagSenderEntryId</summary>
        internal const long SenderEntryID = 0x0c19_0102;
        /// <summary>PidTagSenderName</summary>
        internal const long SenderName = 0x0c1a_001f;
        /// <summary>PidTagSensitivity</summary>
        internal const long Senstivity = 0x0036_0003;
        /// <summary>
        /// Unlike its neighbours this tag carries no property name; only its encoding is plain from
        /// the value, a multi-valued Unicode string under ID 0x812d in the named range.
        /// </summary>
        internal const long Contacts = 0x812d_101f;
        /// <summary>PidTagDeferredDeliveryTime</summary>
        internal const long DeferedDeliveredTime = 0x000F_0040;
        /// <summary>PidLidReminderSet</summary>
        internal const long IsReminderSet = 0x801c_000B;
        /// <summary>PidLidReminderDelta</summary>
        internal const long RemindertimeBeforeStart = 0x801f_0003;
        /// <summary>PidTagHtml</summary>
        internal const long HTMLBODY = 0x1013_0102;
        /// <summary>PidTagTransportMessageHeaders</summary>
        internal const long TransportHeader = 0x007d_001f;
        /// <summary>PidTagMessageDeliveryTime</summary>
        internal const long MessageDeliveryTime = 0x0e06_0040;
        /// <summary>PidNameKeywords</summary>
        internal const long Keyword = 0x800f_101f;
    }
}
