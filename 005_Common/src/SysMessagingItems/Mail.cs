/*
 * Holds one mail, marked IPM_NOTE by its constructor, as either an EML file path or a full set of
 * Outlook-style fields. MailManipulator converts the EML file when it exists, and otherwise builds
 * a .msg from Subject, the recipient strings, bodies, SentOn and attachments. UserNameMapping
 * pairs Notes names with UserData entries.
 */
using System;
using System.Collections.Generic;
using TORTEZA.MailExaminerCommon;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// A mail: either an EML file (m_strEMLFilePath) or the fields below.
    /// </summary>
    public class Mail : GenericMessageItem
    {
        public ItemID m_objMailID = new ItemID();
        public string m_strEMLFilePath;

        /// <summary>
        /// To, CC and BCC each hold several addresses in one string, separated by ';' or ',';
        /// MailManipulator splits them and drops empty pieces.
        /// </summary>
        public string To;
        public string CC;
        public string BCC;
        public string ReplyTo;
        public string SenderEmailAddress;
        public string SenderName;
        public string SentOnBehalfOfEmailAddress;
        public string SentOnBehalfOfName;
        public string BodyPrefix;
        /// <summary>1 plain text, 2 HTML, 3 RTF.</summary>
        public int BodyFormat;
        public int InternetCodepage;

        public int Importance;
        public int Sensitivity;
        public int FlagIcon;
        public int FlagStatus;
        public string FlagRequest;
        /// <summary>
        /// FlagStartBy is the only nullable date here, so a missing start is null, while any other
        /// unset date stays DateTime.MinValue; MailManipulator reads a MinValue SentOn as no send
        /// time.
        /// </summary>
        public DateTime? FlagStartBy;
        public DateTime FlagDueBy;
        public DateTime FlagCompleted;
        public bool ReminderSet;
        public DateTime ReminderTime;
        public bool UnRead;

        public DateTime SentOn;
        public DateTime ReceivedDateTime;
        public DateTime CreationTime;
        public DateTime DeferredDeliveryTime;
        public DateTime ExpiryTime;
        public DateTime ReplyTime;
        public DateTime LastModificationTime;

        public string Contacts;
        public string Companies;
        public string ConversationIndex;
        public string ConversationTopic;
        public string EntryID;
        public string InetAcctID;
        public string InetAcctName;
        public string InternetMessageID;
        public string IPMClass { get; set; }
        public string ReceivedByName;
        public string TransportMessageHeader;
        public string SwappedToDOData;

        /// <summary>Notes names (CN=...) and the users they stand for.</summary>
        public IDictionary<string, UserData> UserNameMapping = new Dictionary<string, UserData>();

        public Mail()
        {
            m_objIPMClassType = IPMClassType.IPM_NOTE;
        }
    }
}
