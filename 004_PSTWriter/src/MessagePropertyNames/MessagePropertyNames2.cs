/*
 * Collects field-name strings for mail messages, plus two folder names and two importance codes,
 * and inherits the shared names from CommonPropertyNames2. CopyTo, BlindCopyTo and OrgConfidential
 * hold the same strings as the matching fields in AppointmentPropertyNames2, but as separate
 * fields.
 */
namespace MessagePropertyNames
{
    class MessagePropertyNames2 : CommonPropertyNames.CommonPropertyNames2
    {
        //PrivateProps
        internal static string SendToName = "SendTo";
        internal static string BlindCopyToName = "BlindCopyTo";
        internal static string CopyToName = "CopyTo";
        internal static string MemoName = "Memo";
        internal static string DeliveryPriorityName = "DeliveryPriority";
        internal static string ImportanceName = "Importance";
        internal static string LowImportanceCode = "L";
        internal static string HighImportanceCode = "H";
        internal static string KeepPrivateName = "$KeepPrivate";
        internal static string OrgConfidentialName = "OrgConfidential";
        /// <summary>
        /// The folder names are stored in upper case, as is the JOURNAL label in ErrorText.
        /// </summary>
        internal static string SentItemsFolderName = "SENT ITEMS";
        internal static string PostedDateName = "PostedDate";
        internal static string DraftsFolderName = "DRAFTS";
        //PublicProps
        internal static string DocCreatedDateName = "DocCreatedDate";
        internal static string DisplayDateName = "DisplayDate"; //No in MS-OXCMSG PATHDISPLAY
        internal static string DeliveredDateName = "DeliveredDate";
    }
}
