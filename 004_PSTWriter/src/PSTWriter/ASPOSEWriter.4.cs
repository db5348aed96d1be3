/*
 * Helper routines of the PST writer that turn a source Mail item into Aspose message data. The
 * main routine copies the source item's fields onto an already-built MapiMessage as MAPI
 * properties: subject, flags, sender and delegate details, categories, dates and attachment dates.
 * It expects the message's attachments to line up one-for-one with the source attachments. Two
 * routines prepare an Aspose MailMessage for inline images: one adds an img tag and linked
 * resource per content ID, the other adds plain and HTML views of the body. Smaller helpers
 * sanitise names, split folder paths, serialise objects and inspect embedded items. Most routines
 * log failures through m_objLogFile rather than rethrowing them.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Aspose.Email.Mapi;
using Aspose.Email.Tools.Search;
using Aspose.Email.Storage.Pst;
using Aspose.Email.Storage;
using Aspose.Email;
using System.Collections;
using System.Text;

using Logger = Logger.ExceptionLogger;
using Mail = TORTEZA.SysMessagingItems.Mail;
using GenericMessageItem = TORTEZA.SysMessagingItems.GenericMessageItem;
using Attachment = TORTEZA.SysMessagingItems.Attachment;
using MailAddress = Aspose.Email.MailAddress;
using TORTEZA.SysMessagingItems;

namespace PSTWriter
{
    
    internal partial class ASPOSEWriter : PSTWriter
    {
        #region Functions

        //Method To mepp Tags
        private void addByPropertyTag(ref MapiMessage p_Messageobj, Mail p_sysEmail, bool IsLoadEml)
        {
            // Copies the source mail's properties onto p_Messageobj in place. Most properties are
            // written only when the source value is non-empty, or when a date is not
            // DateTime.MinValue or DateTime.MaxValue, so unset source fields leave the message as
            // it is. Text is mostly stored as UTF-16 bytes, but the subject and reply-to values
            // use the mail's own code page. IsLoadEml only switches off the deferred-delivery and
            // expiry times. One outer try wraps everything, so an exception stops the remaining
            // writes while earlier ones stay on the message.
            string addByProperty = "addByProperty";
            MapiProperty mapiProperty = null;
            // UTF-8 is the fallback when the source code page cannot be resolved below.
            System.Text.Encoding encodding = System.Text.Encoding.UTF8;
            bool isShowOnBehalfOfPermission = false;
            try
            {
                //for Unicode character support
                try
                {
                    // An unknown or unsupported code page number makes GetEncoding throw; the
                    // error is logged and UTF-8 stays in use, so the rest of the method still
                    // runs.
                    encodding = System.Text.Encoding.GetEncoding(p_sysEmail.InternetCodepage);
                }
                catch (Exception ex)
                {
                        m_objLogFile.LogError(ASPOSEWriter.CLASS_NAME, addByProperty + "::: Unable to get encoding ->",
                                            " Exception :" + ex?.ToString());
                }
                if (encodding != null)
                {
                        if (!string.IsNullOrEmpty(p_sysEmail.Subject))
                        {
                            // The code page is stored as the four bytes of the int in the
                            // machine's byte order, and only when the source has a subject that
                            // the code page would apply to.
                            mapiProperty = new MapiProperty(MapiPropertyTag.PR_CODE_PAGE_ID, BitConverter.GetBytes(p_sysEmail.InternetCodepage));
                            p_Messageobj.SetProperty(mapiProperty);
                            mapiProperty = null;
                        }
                    
                }
                try
                {
                    // The subject is written only when the message has none yet, so a subject the
                    // message already carries is never replaced. It is encoded with the resolved
                    // code page, not UTF-16, and any failure here is silently ignored.
                    if (encodding != null && p_Messageobj != null && string.IsNullOrEmpty(p_Messageobj.Subject))
                    {

                        if (!string.IsNullOrEmpty(p_sysEmail.Subject))
                        {
                            mapiProperty = new MapiProperty(MapiPropertyTag.PR_SUBJECT, encodding.GetBytes(p_sysEmail.Subject));
                            p_Messageobj.SetProperty(mapiProperty);
                            mapiProperty = null;
                        }
                    }

                }
                catch (Exception)
                {
                }


                        // Only unread mails change the flags: the read bit is cleared and all
                        // other flag bits are kept. A read mail keeps whatever flags the message
                        // already had.
                        if (p_sysEmail.UnRead)
                        {
                            p_Messageobj.SetMessageFlags(p_Messageobj.Flags & ~MapiMessageFlags.MSGFLAG_READ);
                        }

                        // m_strReplyTo is class state filled elsewhere. Every non-empty entry is
                        // written in turn to the same in-reply-to tag, encoded with the mail's
                        // code page, and empty entries are skipped.
                        if (this.m_strReplyTo != null && m_strReplyTo.Length != 0)
                        {
                            foreach (string stringValue in this.m_strReplyTo)
                            {
                                if (!string.IsNullOrEmpty(stringValue))
                                {
                                    mapiProperty = new MapiProperty(MapiPropertyTag.PR_IN_REPLY_TO_ID, encodding.GetBytes(stringValue));
                                    p_Messageobj.SetProperty(mapiProperty);
                                    mapiProperty = null;
                                }
                            }
                        }

                        // Contacts and company names go in as UTF-16 bytes of the whole source
                        // string, with no splitting.
                        if (!string.IsNullOrEmpty(p_sysEmail.Contacts))
                        {
                            mapiProperty = new MapiProperty(MapiPropertyTag.PR_CONTACT_EMAIL_ADDRESSES, Encoding.Unicode.GetBytes(p_sysEmail.Contacts));
                            p_Messageobj.SetProperty(mapiProperty);
                            mapiProperty = null;
                        }

                        if (!string.IsNullOrEmpty(p_sysEmail.Companies))
                        {
                            mapiProperty = new MapiProperty(MapiPropertyTag.PR_COMPANY_NAME, Encoding.Unicode.GetBytes(p_sysEmail.Companies));
                            p_Messageobj.SetProperty(mapiProperty);
                            mapiProperty = null;
                        }

                        if (!string.IsNullOrEmpty(p_sysEmail.ConversationIndex))
                        {
                            // The conversation index and topic use raw numeric tags rather than
                            // named constants; both values are stored as UTF-16 text.
                            mapiProperty = new MapiProperty(7405826, Encoding.Unicode.GetBytes(p_sysEmail.ConversationIndex));
                            p_Messageobj.SetProperty(mapiProperty);
                            mapiProperty = null;
                        }

                        if (!string.IsNullOrEmpty(p_sysEmail.ConversationTopic))
                        {
                            mapiProperty = new MapiProperty(7340063, Encoding.Unicode.GetBytes(p_sysEmail.ConversationTopic));
                            p_Messageobj.SetProperty(mapiProperty);
                            mapiProperty = null;
                        }

                        // The creation date goes through convertDateTime, as every date written by
                        // this method does. A mapiProperty1 local is used for date values instead
                        // of the shared mapiProperty variable.
                        if ((p_sysEmail.CreationTime != DateTime.MinValue) && (p_sysEmail.CreationTime != DateTime.MaxValue))
                        {
                            MapiProperty mapiProperty1 = new MapiProperty(MapiPropertyTag.PR_CREATION_TIME, convertDateTime(p_sysEmail.CreationTime));
                            p_Messageobj.SetProperty(mapiProperty1);
                            mapiProperty1 = null;
                        }

                        // Deferred delivery and expiry are skipped for mail loaded from EML. When
                        // written, they are stored as file times, like the other dates.
                        if (!IsLoadEml)
                        {
                            if ((p_sysEmail.DeferredDeliveryTime != DateTime.MinValue) && (p_sysEmail.DeferredDeliveryTime != DateTime.MaxValue))
                            {
                                mapiProperty = new MapiProperty(MapiPropertyTag.PR_DEFERRED_DELIVERY_TIME, convertDateTime(p_sysEmail.DeferredDeliveryTime));
                                p_Messageobj.SetProperty(mapiProperty);
                                mapiProperty = null;
                            }
                        }

                        // The entry ID is kept as the UTF-16 bytes of its text form, not as
                        // decoded binary.
                        if (!string.IsNullOrEmpty(p_sysEmail.EntryID))
                        {
                            mapiProperty = new MapiProperty(MapiPropertyTag.PR_ENTRYID, Encoding.Unicode.GetBytes(p_sysEmail.EntryID));
                            p_Messageobj.SetProperty(mapiProperty);
                            mapiProperty = null;
                        }

                        if (!IsLoadEml)
                        {
                            if ((p_sysEmail.ExpiryTime != DateTime.MinValue) && (p_sysEmail.ExpiryTime != DateTime.MaxValue))
                            {
                                mapiProperty = new MapiProperty(MapiPropertyTag.PR_EXPIRY_TIME, convertDateTime(p_sysEmail.ExpiryTime));
                                p_Messageobj.SetProperty(mapiProperty);
                                mapiProperty = null;
                            }
                        }

                        // Flag icon and flag status are written unconditionally, so a zero value
                        // in the source also overwrites whatever the message held.
                        mapiProperty = new MapiProperty(MapiPropertyTag.PR_FLAG_ICON, BitConverter.GetBytes(p_sysEmail.FlagIcon));
                        p_Messageobj.SetProperty(mapiProperty);
                        mapiProperty = null;

                        mapiProperty = new MapiProperty(MapiPropertyTag.PR_FLAG_STATUS, BitConverter.GetBytes(p_sysEmail.FlagStatus));
                        p_Messageobj.SetProperty(mapiProperty);
                        mapiProperty = null;
                try
                {
                    // Only BodyFormat 3 is handled, and only when RTF text exists. All three body
                    // forms are blanked first so no earlier plain or HTML body remains beside the
                    // new RTF body. Any error in this block is ignored, and the remaining
                    // properties are still written.
                    if (p_sysEmail.BodyFormat != 0)
                    {
                        switch (p_sysEmail.BodyFormat)
                        {
                            case 3:
                                {
                                    if (!string.IsNullOrEmpty(p_sysEmail.RTFBody))
                                    {
                                        p_Messageobj.SetBodyContent("", BodyContentType.PlainText);
                                        p_Messageobj.SetBodyContent("", BodyContentType.Html);
                                        p_Messageobj.SetBodyContent("", BodyContentType.Rtf);
                                        p_Messageobj.SetBodyContent(p_sysEmail.RTFBody, BodyContentType.Rtf);
                                    }

                                    break;
                                }
                        }
                    }
                }
                catch (Exception)
                {
                }


                if (!string.IsNullOrEmpty(p_sysEmail.InetAcctID))
                        {
                            // The account ID, account name and Internet message ID use raw numeric
                            // tags; each value is stored as UTF-16 text.
                            mapiProperty = new MapiProperty(2149253151, Encoding.Unicode.GetBytes(p_sysEmail.InetAcctID));
                            p_Messageobj.SetProperty(mapiProperty);
                            mapiProperty = null;
                        }

                        if (!string.IsNullOrEmpty(p_sysEmail.InetAcctName))
                        {
                            mapiProperty = new MapiProperty(2149187615, Encoding.Unicode.GetBytes(p_sysEmail.InetAcctName));
                            p_Messageobj.SetProperty(mapiProperty);
                            mapiProperty = null;
                        }

                        if (!string.IsNullOrEmpty(p_sysEmail.InternetMessageID))
                        {
                            mapiProperty = new MapiProperty(271908895, Encoding.Unicode.GetBytes(p_sysEmail.InternetMessageID.ToString()));
                            p_Messageobj.SetProperty(mapiProperty);
                            mapiProperty = null;
                        }

                        if (!string.IsNullOrEmpty(p_sysEmail.IPMClass))
                        {
                            // Any class that contains IPM_CLASS_NOTE, compared case-insensitively,
                            // is replaced by that constant itself; for example, a longer class
                            // with extra dotted parts collapses to the plain note class. The
                            // replacement is written back to p_sysEmail, so the caller's mail
                            // object changes too.
                            if (p_sysEmail.IPMClass.ToLower().Contains(IPM_CLASS_NOTE.ToLower()))
                            {
                                p_sysEmail.IPMClass = IPM_CLASS_NOTE;
                            }

                            mapiProperty = new MapiProperty(1703967, Encoding.Unicode.GetBytes(p_sysEmail.IPMClass));
                            p_Messageobj.SetProperty(mapiProperty);
                            mapiProperty = null;
                        }

                        if (!string.IsNullOrEmpty(p_sysEmail.ReceivedByName))
                        {
                            mapiProperty = new MapiProperty(MapiPropertyTag.PR_RECEIVED_BY_NAME, Encoding.Unicode.GetBytes(p_sysEmail.ReceivedByName));
                            p_Messageobj.SetProperty(mapiProperty);
                            mapiProperty = null;
                        }

                        // A set reminder writes the integer 1 to one numeric tag and the reminder
                        // time to another. The time is written as DateTime.ToString() text, which
                        // follows the current culture's format. An unset reminder writes neither.
                        if (p_sysEmail.ReminderSet == true)
                        {
                            mapiProperty = new MapiProperty(2149318667, BitConverter.GetBytes(1));
                            p_Messageobj.SetProperty(mapiProperty);
                            mapiProperty = null;

                            mapiProperty = new MapiProperty(2149515267, Encoding.Unicode.GetBytes(p_sysEmail.ReminderTime.ToString()));
                            p_Messageobj.SetProperty(mapiProperty);
                            mapiProperty = null;
                        }

                        // Sender address and name are filled only when the message has none. Each
                        // one is copied to both the sender and the sent-representing fields so the
                        // two agree unless the delegate logic below changes them.
                        if (string.IsNullOrEmpty(p_Messageobj.SenderEmailAddress))
                        {
                            if (!string.IsNullOrEmpty(p_sysEmail.SenderEmailAddress))
                            {
                                p_Messageobj.SenderEmailAddress = p_sysEmail.SenderEmailAddress;
                                p_Messageobj.SentRepresentingEmailAddress = p_sysEmail.SenderEmailAddress;
                            }
                        }

                        if (string.IsNullOrEmpty(p_Messageobj.SenderName))
                        {
                            if (!string.IsNullOrEmpty(p_sysEmail.SenderName))
                            {
                                p_Messageobj.SenderName = p_sysEmail.SenderName;
                                p_Messageobj.SentRepresentingName = p_sysEmail.SenderName;
                            }
                        }

                        // Sensitivity is always written, including a zero value.
                        mapiProperty = new MapiProperty(MapiPropertyTag.PR_SENSITIVITY, BitConverter.GetBytes(p_sysEmail.Sensitivity));
                        p_Messageobj.SetProperty(mapiProperty);
                        mapiProperty = null;

                        // A delegate address is shown when the sender address is empty or differs
                        // from it by case-sensitive comparison. Example: sender a@x and on-behalf
                        // b@x give sent-representing b@x and sender a@x. In that case the source
                        // sender address and name overwrite the message's values even if they were
                        // already set. A matching address sets the flag to false.
                        if (!string.IsNullOrEmpty(p_sysEmail.SentOnBehalfOfEmailAddress))
                        {
                            if (string.IsNullOrEmpty(p_sysEmail.SenderEmailAddress))
                                isShowOnBehalfOfPermission = true;
                            else if (!p_sysEmail.SenderEmailAddress.Equals(p_sysEmail.SentOnBehalfOfEmailAddress))
                                isShowOnBehalfOfPermission = true;
                            else
                                isShowOnBehalfOfPermission = false;

                            if (isShowOnBehalfOfPermission)
                            {
                                p_Messageobj.SentRepresentingEmailAddress = p_sysEmail.SentOnBehalfOfEmailAddress;
                                if (!string.IsNullOrEmpty(p_sysEmail.SenderEmailAddress))
                                {
                                    p_Messageobj.SenderEmailAddress = p_sysEmail.SenderEmailAddress;
                                }

                                if (!string.IsNullOrEmpty(p_sysEmail.SenderName))
                                {
                                    p_Messageobj.SenderName = p_sysEmail.SenderName;
                                }
                            }
                        }

                        // The name check resets the flag and repeats the address logic with names.
                        // When no on-behalf name exists, the flag from the address check is kept
                        // and the else branch uses it.
                        if (!string.IsNullOrEmpty(p_sysEmail.SentOnBehalfOfName))
                        {
                            isShowOnBehalfOfPermission = false;
                            if (string.IsNullOrEmpty(p_sysEmail.SenderName))
                                isShowOnBehalfOfPermission = true;
                            else if (!p_sysEmail.SenderName.Equals(p_sysEmail.SentOnBehalfOfName))
                                isShowOnBehalfOfPermission = true;
                            else
                                isShowOnBehalfOfPermission = false;

                            if (isShowOnBehalfOfPermission)
                            {
                                p_Messageobj.SentRepresentingName = p_sysEmail.SentOnBehalfOfName;

                                if (!string.IsNullOrEmpty(p_sysEmail.SenderEmailAddress))
                                {
                                    p_Messageobj.SenderEmailAddress = p_sysEmail.SenderEmailAddress;
                                }

                                if (!string.IsNullOrEmpty(p_sysEmail.SenderName))
                                {
                                    p_Messageobj.SenderName = p_sysEmail.SenderName;
                                }
                            }
                        }
                        else if (isShowOnBehalfOfPermission)
                        {
                            // With a differing on-behalf address but no on-behalf name, the
                            // representing name falls back to the on-behalf address text.
                            p_Messageobj.SentRepresentingName = p_sysEmail.SentOnBehalfOfEmailAddress;
                        }

                        if (!string.IsNullOrEmpty(p_sysEmail.TransportMessageHeader))
                        {
                            mapiProperty = new MapiProperty(MapiPropertyTag.PR_TRANSPORT_MESSAGE_HEADERS_W, Encoding.Unicode.GetBytes(p_sysEmail.TransportMessageHeader));
                            p_Messageobj.SetProperty(mapiProperty);
                            mapiProperty = null;
                        }

                        if (p_sysEmail.Attachments != null && p_sysEmail.Attachments.Count > 0)
                        {
                            // The has-attachment flag is set to 1 only when the source lists
                            // attachments; otherwise the message's existing value is left alone.
                            mapiProperty = new MapiProperty(MapiPropertyTag.PR_HASATTACH, BitConverter.GetBytes(1));
                            p_Messageobj.SetProperty(mapiProperty);
                            mapiProperty = null;
                        }

                        if (!string.IsNullOrEmpty(p_sysEmail.Categories))
                        {
                            // Categories first go in as the raw semicolon-separated string under a
                            // numeric tag.
                            mapiProperty = new MapiProperty(2148470815, Encoding.Unicode.GetBytes(p_sysEmail.Categories));
                            p_Messageobj.SetProperty(mapiProperty);
                            mapiProperty = null;
                        }

                        if (!string.IsNullOrEmpty(p_sysEmail.Categories))
                        {
                            // The categories are also stored as a multi-value named property
                            // "Keywords" under the given property set GUID. A free property ID of
                            // multi-value Unicode type is taken from the message's named-property
                            // mapping before the property is set, and the mapping is added after
                            // it.
                            MapiNamedPropertyMappingStorage nPropStorage = (MapiNamedPropertyMappingStorage)p_Messageobj.NamedPropertyMapping;
                            Guid guid = new Guid("00020329-0000-0000-C000-000000000046");
                            long nextAvailable = (long)nPropStorage.GetNextAvailablePropertyId(MapiPropertyType.PT_MV_UNICODE);

                            // Empty segments survive the split; for example, "Red;Blue;" yields
                            // "Red", "Blue" and an empty string.
                            var splitValues = p_sysEmail.Categories.Split(';');

                            for (int i = 0; i < splitValues.Length; i++)
                            {
                                try
                                {
                                    //remove space from first index position of each value from splited string
                                    if (splitValues[i].Contains(" "))
                                    {
                                        char[] charsToTrim = { ' ' };
                                        splitValues[i] = splitValues[i].TrimStart(charsToTrim);
                                    }
                                }
                                catch (Exception)
                                {
                                    // If any issue occur while removing empty space then ignore the error
                                }
                            }

                            MapiProperty mappedProperty = new MapiProperty(nextAvailable,
                                                            (IList<object>)splitValues);
                            p_Messageobj.SetProperty(mappedProperty);
                            nPropStorage.AddNamedPropertyMapping(mappedProperty, "Keywords", guid);


                            mappedProperty = null;
                            nPropStorage = null;

                            // Besides the named property, the unsplit category string is written
                            // again to the numeric tag and to the keyword tags as UTF-16 text.
                            mapiProperty = new MapiProperty(2148470815, Encoding.Unicode.GetBytes(p_sysEmail.Categories));
                            p_Messageobj.SetProperty(mapiProperty);
                            mapiProperty = null;

                            mapiProperty = new MapiProperty(MapiPropertyTag.PR_KEYWORD, Encoding.Unicode.GetBytes(p_sysEmail.Categories));
                            p_Messageobj.SetProperty(mapiProperty);
                            mapiProperty = null;

                            mapiProperty = new MapiProperty(MapiPropertyTag.PR_KEYWORD, Encoding.Unicode.GetBytes(p_sysEmail.Categories));
                            p_Messageobj.SetProperty(mapiProperty);
                            mapiProperty = null;

                            mapiProperty = new MapiProperty(MapiPropertyTag.PR_KEYWORD_W, Encoding.Unicode.GetBytes(p_sysEmail.Categories));
                            p_Messageobj.SetProperty(mapiProperty);
                            mapiProperty = null;
                        }

                        // Received, sent and reply times map to delivery, client-submit and
                        // reply-time properties, each skipped when the source date is MinValue or
                        // MaxValue.
                        if ((p_sysEmail.ReceivedDateTime != DateTime.MinValue) && (p_sysEmail.ReceivedDateTime != DateTime.MaxValue))
                        {
                            MapiProperty mapiProperty1 = new MapiProperty(MapiPropertyTag.PR_MESSAGE_DELIVERY_TIME, convertDateTime(p_sysEmail.ReceivedDateTime));
                            p_Messageobj.SetProperty(mapiProperty1);
                            mapiProperty1 = null;
                        }

                        if ((p_sysEmail.SentOn != DateTime.MinValue) && (p_sysEmail.SentOn != DateTime.MaxValue))
                        {
                            MapiProperty mapiProperty1 = new MapiProperty(MapiPropertyTag.PR_CLIENT_SUBMIT_TIME, convertDateTime(p_sysEmail.SentOn));
                            p_Messageobj.SetProperty(mapiProperty1);
                            mapiProperty1 = null;
                        }

                        // The swapped to-do data is stored as UTF-16 text.
                        if (!string.IsNullOrEmpty(p_sysEmail.SwappedToDOData))
                        {
                            MapiProperty mapiProperty1 = new MapiProperty(MapiPropertyTag.PR_SWAPPED_TODO_DATA, Encoding.Unicode.GetBytes(p_sysEmail.SwappedToDOData));
                            p_Messageobj.SetProperty(mapiProperty1);
                            mapiProperty1 = null;
                        }

                        if ((p_sysEmail.ReplyTime != DateTime.MinValue) && (p_sysEmail.ReplyTime != DateTime.MaxValue))
                        {
                            MapiProperty mapiProperty1 = new MapiProperty(MapiPropertyTag.PR_REPLY_TIME, convertDateTime(p_sysEmail.ReplyTime));
                            p_Messageobj.SetProperty(mapiProperty1);
                            mapiProperty1 = null;
                        }

                        int counter = 0;

                        // The counter pairs the Nth stored attachment with the Nth source
                        // attachment. This relies on both lists holding the same attachments in
                        // the same order; stored attachments past the end of the source list are
                        // left as they are.
                        foreach (MapiAttachment mapiAttachment in p_Messageobj.Attachments)
                        {
                            // This numeric-ID property is set to 0 on every stored attachment,
                            // before the bounds check. Attachments with no source counterpart get
                            // it too.
                            PidTagPropertyDescriptor propertyDesc = PropertyDescriptor.GetInstance(924057603);

                            mapiAttachment.SetProperty(propertyDesc, 0);//&H373A0003;

                            // Once counter reaches the source attachment count, every remaining
                            // stored attachment skips the date copying, because counter no longer
                            // increases.
                            if (p_sysEmail == null || p_sysEmail.Attachments == null || p_sysEmail.Attachments.Count <= counter)
                            {
                                continue;
                            }

                            DateTime attachCreationDate = ((Attachment)p_sysEmail.Attachments[counter]).CreationTime;
                            DateTime attachmodificationDate = ((Attachment)p_sysEmail.Attachments[counter]).LastModificationTime;
                            // The last-access date comes from the attachment's file metadata,
                            // while creation and modification come from the attachment itself.
                            DateTime attachOpenDate = ((Attachment)p_sysEmail.Attachments[counter]).FileMetaDataProperties.LastAccessTimeDate;

                            string attachFileName = ((Attachment)p_sysEmail.Attachments[counter]).FileNameLong;

                            if (string.IsNullOrEmpty(attachFileName))
                            {
                                attachFileName = ((Attachment)p_sysEmail.Attachments[counter]).FileName;
                            }

                            string attachLongFileName = mapiAttachment.LongFileName;

                            if (string.IsNullOrEmpty(attachFileName))
                            {
                                attachFileName = ((Attachment)p_sysEmail.Attachments[counter]).DisplayName;
                                attachLongFileName = mapiAttachment.DisplayName;
                            }

                            // Each of the three attachment dates is written only when it is set.
                            // The attachment-level creation, modification and access properties
                            // use the same byte conversion as the message dates.
                            if (attachCreationDate != DateTime.MinValue && attachCreationDate != DateTime.MaxValue)
                            {
                                byte[] strCreationDate = convertDateTime(attachCreationDate);
                                MapiProperty mapiProperty1 = new MapiProperty(MapiPropertyTag.PR_CREATION_TIME, strCreationDate);
                                mapiAttachment.SetProperty(mapiProperty1);
                            }

                            if (attachmodificationDate != DateTime.MinValue && attachmodificationDate != DateTime.MaxValue)
                            {
                                byte[] strModificationDate = convertDateTime(attachmodificationDate);
                                MapiProperty mapiProperty1 = new MapiProperty(MapiPropertyTag.PR_LAST_MODIFICATION_TIME, strModificationDate);
                                mapiAttachment.SetProperty(mapiProperty1);
                            }

                            if (attachOpenDate != DateTime.MinValue && attachOpenDate != DateTime.MaxValue)
                            {
                                byte[] strOpenDate = convertDateTime(attachOpenDate);
                                MapiProperty mapiProperty1 = new MapiProperty(MapiPropertyTag.PR_LAST_ACCESS_TIME, strOpenDate);
                                mapiAttachment.SetProperty(mapiProperty1);
                            }
                            // counter advances only after a source attachment has been matched,
                            // which keeps stored item N paired with source item N.
                            counter++;
                        }

                        if (p_sysEmail.LastModificationTime != DateTime.MinValue && p_sysEmail.LastModificationTime != DateTime.MaxValue)
                        {
                            // The message's last-modification time is written last, after all the
                            // other property changes.
                            MapiProperty mapiProperty1 = new MapiProperty(MapiPropertyTag.PR_LAST_MODIFICATION_TIME, convertDateTime(p_sysEmail.LastModificationTime));
                            p_Messageobj.SetProperty(mapiProperty1);
                            mapiProperty1 = null;
                        }
            }
            catch (Exception ex)
            {
                        // Anything thrown outside the inner try blocks ends up here. It is logged,
                        // and the message keeps the properties already set.
                        m_objLogFile.LogError(ASPOSEWriter.CLASS_NAME, addByProperty + "::: Creating Mail Outer->",
                                            " Exception :" + ex?.ToString());

            }
        }

        /// <summary>
        /// Adds one inline image for f_objAttach: it appends an img tag that references the
        /// attachment's content ID, followed by two line breaks, to strcid. It then adds a linked
        /// resource loaded from the attachment path with the same content ID. Calling it once per
        /// inline attachment builds the HTML fragment and the resource set together.
        /// </summary>
        private void GetCIDString(ref MailMessage f_ObjMailMessage, Attachment f_objAttach, ref string strcid)
        {
            string GetCIDString = "GetCIDString";
            LinkedResource mailInlineResource = null;
            try
            {
                try
                {
                    // The tag is appended before the file is loaded, so strcid keeps the tag even
                    // when creating the resource fails and the error is logged.
                    strcid = strcid + "<img src=cid:" + f_objAttach.ContentID + ">  <br> <br>";

                    mailInlineResource = new LinkedResource(f_objAttach.Attachment_Path);
                    mailInlineResource.ContentId = f_objAttach.ContentID;
                    f_ObjMailMessage.LinkedResources.Add(mailInlineResource);
                    // The message owns the added resource now, so it is not disposed here.
                    mailInlineResource = null;
                }
                catch (Exception ex)
                {
                            m_objLogFile.LogError(ASPOSEWriter.CLASS_NAME, GetCIDString + "::: Outer loop ->",
                                            " Exception :" + ex?.ToString());

                }
            }
            finally
            {
                // Disposal happens only if the resource was created but never handed to the
                // message.
                if (mailInlineResource != null)
                    mailInlineResource.Dispose();

                mailInlineResource = null;
            }
        }

        /// <summary>
        /// Splits a backslash-separated source folder path into its segments and skips empty ones,
        /// such as the segment left by a leading or doubled backslash.
        /// </summary>
        private Aspose.Email.Storage.Pst.FolderInfo CreateFolder(string p_strSourceFolderPath)
        {
            Aspose.Email.Storage.Pst.FolderInfo folderInfo = null;
            Aspose.Email.Storage.Pst.FolderInfo mailFolder = null;
            string[] folderStructure = null;
            string decodedFolderName = null;
            String run_folder = null;

            try
            {
                if (!String.IsNullOrEmpty(p_strSourceFolderPath))
                {
                    folderStructure = p_strSourceFolderPath.Split('\\');
                }
                if (mailFolder == null)
                {
                    for (int j = 0; j < folderStructure.Length; j++)
                    {
                        try
                        {
                            if (folderStructure[j].Length == 0)
                            {
                                continue;
                            }

                            run_folder = decodedFolderName = folderStructure[j];

                            // "%25" is decoded last so an escaped percent cannot create a new
                            // escape; "%252F" becomes "%2F", not "/".
                            decodedFolderName = decodedFolderName.Replace("%2F", "/")
                                                                .Replace("%5C", "\\")
                                                                .Replace("%25", "%");
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "CreateFolder", ex);
            }

            return mailFolder;
        }

        /// <summary>
        /// Replaces each character the platform forbids in file names with '_', except '\\' and
        /// ':', so drive prefixes and path separators survive. For example, "Inbox\\Re: a/b?"
        /// becomes "Inbox\\Re: a_b_" on Windows. The platform's invalid-character set decides which
        /// characters change.
        /// </summary>
        public String RemoveInvalidCharsFromFileName(String folderename)
        {
            String folderClone = folderename;

            try
            {
                foreach (char invalidFileNameChar in Path.GetInvalidFileNameChars())
                {
                    if (invalidFileNameChar == '\\')
                    {
                        continue;
                    }
                    if (invalidFileNameChar == ':')
                    {
                        continue;
                    }
                    folderClone = folderClone.Replace(invalidFileNameChar, '_');
                }
            }
            catch (Exception ex)
            {
                // On a failure the name is returned with the replacements made so far; a null
                // input is logged and comes back as null.
                m_objLogFile.LogError(CLASS_NAME, "RemoveInvalidCharsFromFileName", ex);
            }
            return folderClone;
        }

        /// <summary>
        /// Adds a plain-text view and an HTML view to the message. Both are built from the same
        /// current Body string with no charset given.
        /// </summary>
        public void AddInlineAttachmentFromCid(ref MailMessage p_ObjMailMessage, string strCid)
        {
            AlternateView plainView = null;
            AlternateView htmlView = null;
            LinkedResource mailInlineResource = null;

            try
            {
                try
                {
                    // Add plain and html views for your email
                    plainView = AlternateView.CreateAlternateViewFromString(p_ObjMailMessage.Body, null, "text/plain");
                    htmlView = AlternateView.CreateAlternateViewFromString(p_ObjMailMessage.Body, null, "text/html");
                    // After both views have been added, the message owns them. Clearing the locals
                    // stops the finally block from disposing views that are still in use.
                    p_ObjMailMessage.AlternateViews.Add(plainView);
                    p_ObjMailMessage.AlternateViews.Add(htmlView);
                    // The message owns the added views now, so they are not disposed here.
                    plainView = null;
                    htmlView = null;
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError(CLASS_NAME, "AddEmbededAttachment", ex);
                }
            }
            finally
            {
                // Only views created before an exception and not yet added are disposed here.
                if (plainView != null)
                    plainView.Dispose();

                plainView = null;

                if (htmlView != null)
                    htmlView.Dispose();

                htmlView = null;
            }
        }

        /// <summary>
        /// Serialises any object with BinaryFormatter and returns the stream's bytes. It returns
        /// null for a null input, and serialisation errors propagate to the caller.
        /// </summary>
        private byte[] ObjectToByteArray(Object obj)
        {
            if (obj == null)
                return null;

            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            bf.Serialize(ms, obj);

            return ms.ToArray();
        }

        /// <summary>
        /// Returns true as soon as one attachment embeds a message item whose runtime type is not
        /// the Mail class. The check compares the full type name, case-insensitively. A mail with
        /// no attachments, or whose embedded items are all mails or absent, gives false.
        /// </summary>
        private Boolean IsOtherEmbeddedItemsPresent(Mail p_objMail)
        {
            Boolean isOtherItemPresent = false;
            string IsOtherEmbeddedItemsPresent = "IsOtherEmbeddedItemsPresent";
            try
            {
                if (p_objMail == null || p_objMail.Attachments == null || p_objMail.Attachments.Count == 0)
                    return false;

                Int32 totalAttachments = p_objMail.Attachments.Count;

                for (Int16 intATTCount = 0; intATTCount < totalAttachments; intATTCount++)
                {
                    try
                    {
                        Attachment objAttach = (Attachment)p_objMail.Attachments[intATTCount];
                        // Casting through object lets a failed cast throw inside the
                        // per-attachment try. That attachment is logged and the scan moves on to
                        // the next one.
                        GenericMessageItem item = (GenericMessageItem)(object)objAttach.EmbeddedMessage;
                        if (item != null)
                        {
                                if (!item.GetType().ToString().ToLower().Equals("torteza.sysmessagingitems.mail"))
                                {
                                    isOtherItemPresent = true;
                                    break;
                                }
                        }
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.LogInformation("In loop");
                        m_objLogFile.LogError(CLASS_NAME, IsOtherEmbeddedItemsPresent, ex);
                    }

                }
            }
            catch (Exception ex)
            {
                // Errors outside the loop are logged, and the result found so far is returned.
                m_objLogFile.LogError(CLASS_NAME, IsOtherEmbeddedItemsPresent, ex);
            }
            return isOtherItemPresent;
        }
        #endregion
    }
}
