/*
 * Copies the fields of a source mail item onto an already built MAPI message as MAPI properties,
 * and supplies helpers used while building messages: inline image resources, plain and HTML
 * alternate views, file-name character cleanup, binary serialization and a check for non-mail
 * embedded items. ApplyMailProperties takes the message by reference and writes most values only
 * when the source value is present and, for dates, is neither DateTime.MinValue nor
 * DateTime.MaxValue. It reads sender fields, the subject and the attachment list from the message
 * itself, so callers run it after those are built. Every method except SerializeToBytes catches
 * its exceptions and logs them through ErrorLogger instead of throwing, so a failure can leave a
 * message only partly populated.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using Aspose.Email;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using Logger;
using TORTEZA.SysMessagingItems;

internal partial class AsposePstWriter : PSTWriter.PSTWriter
{
    /// <summary>
    /// Writes the mail's values onto message in a fixed order. When skipScheduleTimes is true, the
    /// deferred delivery and expiry times are left unset. The subject, sender address and sender
    /// name are filled only where the message has none, so values already on the message take
    /// priority. On-behalf settings can later overwrite the sender fields. Attachment timestamps
    /// are matched by position: the nth MAPI attachment gets the times of the nth source
    /// attachment.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ApplyMailProperties(ref MapiMessage message, Mail mail, bool skipScheduleTimes)
    {

        // Used only as a label in log entries.
        string methodName = "addByProperty";
        MapiProperty property = null;
        // UTF-8 is the fallback when the mail's code page cannot be resolved below.
        Encoding encoding = System.Text.Encoding.UTF8;
        bool useOnBehalf = false;

        try
        {
            try
            {
                // An unknown or unsupported code page number throws here. The error is logged and
                // UTF-8 stays in use for the subject bytes.
                encoding = System.Text.Encoding.GetEncoding(mail.InternetCodepage);
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError("ASPOSEWriter", methodName + "::: Unable to get encoding ->", " Exception :" + ex);
            }

            if (encoding != null)
            {
                // The code page id is written only when the mail has a subject. It is stored as
                // the little-endian bytes of the int, so 65001 (0xFDE9) becomes E9 FD 00 00.
                if (!string.IsNullOrEmpty((mail.Subject)))
                {
                    property = new MapiProperty(MapiPropertyTag.PR_CODE_PAGE_ID, System.BitConverter.GetBytes(mail.InternetCodepage));
                    message.SetProperty(property);

                    property = null;
                }
            }

            try
            {
                if (encoding != null)
                {
                    if (message != null)
                    {
                        // An existing message subject is kept. Otherwise the subject is encoded
                        // with the mail's own code page, not with the UTF-16 used for most of the
                        // later string properties. Any failure in this block is ignored and
                        // processing continues.
                        if (string.IsNullOrEmpty((message.Subject)))
                        {
                            if (!string.IsNullOrEmpty((mail.Subject)))
                            {
                                property = new MapiProperty(MapiPropertyTag.PR_SUBJECT, encoding.GetBytes(mail.Subject));
                                message.SetProperty(property);
                                property = null;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

            }

            // Masking out only the MSGFLAG_READ bit leaves every other flag on the message as it
            // was.
            if (mail.UnRead)
            {
                message.SetMessageFlags(message.Flags & ~MapiMessageFlags.MSGFLAG_READ);
            }

            if (FolderNames != null)
            {
                if (FolderNames.Length > 0)
                {
                    foreach (string folderName in FolderNames)
                    {
                        if (!string.IsNullOrEmpty((folderName)))
                        {
                            property = new MapiProperty(MapiPropertyTag.PR_IN_REPLY_TO_ID, encoding.GetBytes(folderName));
                            message.SetProperty(property);
                            property = null;
                        }
                    }
                }
            }



            // From here on, text values are written as UTF-16 little-endian bytes through
            // Encoding.Unicode.
            if (!string.IsNullOrEmpty(mail.Contacts))
            {
                property = new MapiProperty(MapiPropertyTag.PR_CONTACT_EMAIL_ADDRESSES, Encoding.Unicode.GetBytes(mail.Contacts));
                message.SetProperty(property);
                property = null;
            }

            if (!string.IsNullOrEmpty(mail.Companies))
            {
                property = new MapiProperty(MapiPropertyTag.PR_COMPANY_NAME, Encoding.Unicode.GetBytes(mail.Companies));//PR_COMPANY_NAME
                message.SetProperty(property);
                property = null;
            }

            if (!string.IsNullOrEmpty(mail.ConversationIndex))
            {
                property = new MapiProperty(7405826, Encoding.Unicode.GetBytes(mail.ConversationIndex));
                message.SetProperty(property);
                property = null;
            }

            if (!string.IsNullOrEmpty(mail.ConversationTopic))
            {
                property = new MapiProperty(7340063, Encoding.Unicode.GetBytes(mail.ConversationTopic));
                message.SetProperty(property);
                property = null;
            }

            // DateTime.MinValue and DateTime.MaxValue mean "not set" throughout this method. A
            // date with either value is skipped instead of being converted by ToFileTimeBytes.
            if (mail.CreationTime != DateTime.MinValue && mail.CreationTime != DateTime.MaxValue)
            {
                MapiProperty creationTimeProperty = new MapiProperty(MapiPropertyTag.PR_CREATION_TIME, ToFileTimeBytes(mail.CreationTime));
                message.SetProperty(creationTimeProperty);
                creationTimeProperty = null;
            }

            // Skipped entirely when the caller asks to leave schedule times out.
            if (!skipScheduleTimes)
            {
                if (mail.DeferredDeliveryTime != DateTime.MinValue && mail.DeferredDeliveryTime != DateTime.MaxValue)
                {
                    // Like the other dates, the deferred delivery and expiry times are stored as
                    // file times.
                    property = new MapiProperty(MapiPropertyTag.PR_DEFERRED_DELIVERY_TIME, ToFileTimeBytes(mail.DeferredDeliveryTime));
                    message.SetProperty(property);
                    property = null;
                }
            }

            if (!string.IsNullOrEmpty(mail.EntryID))
            {
                property = new MapiProperty(MapiPropertyTag.PR_ENTRYID, Encoding.Unicode.GetBytes(mail.EntryID));
                message.SetProperty(property);
                property = null;
            }

            if (!skipScheduleTimes)
            {
                if (mail.ExpiryTime != DateTime.MinValue && mail.ExpiryTime != DateTime.MaxValue)
                {
                    property = new MapiProperty(MapiPropertyTag.PR_EXPIRY_TIME, ToFileTimeBytes(mail.ExpiryTime));
                    message.SetProperty(property);
                    property = null;
                }
            }

            // Flag icon, flag status and, further down, sensitivity are written unconditionally,
            // including zero, as the little-endian bytes of their values.
            property = new MapiProperty(MapiPropertyTag.PR_FLAG_ICON, System.BitConverter.GetBytes(mail.FlagIcon));
            message.SetProperty(property);
            property = null;

            property = new MapiProperty(MapiPropertyTag.PR_FLAG_STATUS, System.BitConverter.GetBytes(mail.FlagStatus));
            message.SetProperty(property);
            property = null;

            try
            {
                // Only body format 3 with non-empty RTF changes the body. All three body types are
                // blanked first, and then the RTF is set, so no earlier plain or HTML text is left
                // beside it. Other formats leave the body as built. Errors here are ignored.
                if (mail.BodyFormat != 0)
                {
                    switch (mail.BodyFormat)
                    {
                        case 3:
                            if (!string.IsNullOrEmpty(mail.RTFBody))
                            {
                                message.SetBodyContent("", BodyContentType.PlainText);
                                message.SetBodyContent("", BodyContentType.Html);
                                message.SetBodyContent("", BodyContentType.Rtf);

                                message.SetBodyContent(mail.RTFBody, Aspose.Email.Mapi.BodyContentType.Rtf);
                            }

                            break;

                        default:
                            break;
                    }

                }
            }
            catch (Exception)
            {

            }


            if (!string.IsNullOrEmpty(mail.InetAcctID))
            {
                property = new MapiProperty(0x801B001F, Encoding.Unicode.GetBytes(mail.InetAcctID));
                message.SetProperty(property);
                property = null;
            }


            if (!string.IsNullOrEmpty(mail.InetAcctName))
            {
                property = new MapiProperty(0x801A001F, Encoding.Unicode.GetBytes(mail.InetAcctName));
                message.SetProperty(property);
                property = null;
            }


            if (!string.IsNullOrEmpty(mail.InternetMessageID))
            {
                property = new MapiProperty(0x1035001F, Encoding.Unicode.GetBytes(mail.InternetMessageID.ToString()));
                message.SetProperty(property);
                property = null;
            }

            // A class that contains DefaultMessageClass, compared case-insensitively, is replaced
            // by DefaultMessageClass itself. For example, if DefaultMessageClass were "IPM.Note",
            // the value "ipm.note" would be written as "IPM.Note". This also changes IPMClass on
            // the caller's mail object.
            if (!string.IsNullOrEmpty(mail.IPMClass))
            {
                if (mail.IPMClass.ToLower().Contains(DefaultMessageClass.ToLower()))
                {
                    mail.IPMClass = DefaultMessageClass;
                }
                property = new MapiProperty(0x1a001f, Encoding.Unicode.GetBytes(mail.IPMClass));
                message.SetProperty(property);
                property = null;
            }


            if (!string.IsNullOrEmpty(mail.ReceivedByName))
            {
                property = new MapiProperty(MapiPropertyTag.PR_RECEIVED_BY_NAME, Encoding.Unicode.GetBytes(mail.ReceivedByName));
                message.SetProperty(property);
                property = null;
            }

            // The reminder time is stored as the text of DateTime.ToString, so its format follows
            // the current culture.
            if (mail.ReminderSet)
            {
                property = new MapiProperty(0x801C000B, System.BitConverter.GetBytes(1));
                message.SetProperty(property);
                property = null;

                property = new MapiProperty(0x801F0003, Encoding.Unicode.GetBytes(mail.ReminderTime.ToString()));
                message.SetProperty(property);
                property = null;
            }

            // When the message has no sender address, the mail's address fills both the sender and
            // the sent-representing address. The on-behalf logic below may replace the
            // sent-representing value.
            if (string.IsNullOrEmpty(message.SenderEmailAddress))
            {
                if (!string.IsNullOrEmpty(mail.SenderEmailAddress))
                {
                    message.SenderEmailAddress = mail.SenderEmailAddress;
                    message.SentRepresentingEmailAddress = mail.SenderEmailAddress;
                }
            }

            if (string.IsNullOrEmpty(message.SenderName))
            {
                if (!string.IsNullOrEmpty(mail.SenderName))
                {
                    message.SenderName = mail.SenderName;
                    message.SentRepresentingName = mail.SenderName;
                }
            }


            property = new MapiProperty(MapiPropertyTag.PR_SENSITIVITY, System.BitConverter.GetBytes(mail.Sensitivity));
            message.SetProperty(property);
            property = null;

            if (!string.IsNullOrEmpty(mail.SentOnBehalfOfEmailAddress))
            {
                if (string.IsNullOrEmpty(mail.SenderEmailAddress))
                    useOnBehalf = true;
                else
                {
                    if (!mail.SenderEmailAddress.Equals(mail.SentOnBehalfOfEmailAddress))
                        useOnBehalf = true;
                    else
                        useOnBehalf = false;
                }

                if (useOnBehalf)
                {
                    message.SentRepresentingEmailAddress = mail.SentOnBehalfOfEmailAddress;
                    if (!string.IsNullOrEmpty(mail.SenderEmailAddress))
                    {
                        message.SenderEmailAddress = mail.SenderEmailAddress;
                    }
                    if (!string.IsNullOrEmpty(mail.SenderName))
                    {
                        message.SenderName = mail.SenderName;
                    }
                }
            }

            if (!string.IsNullOrEmpty(mail.SentOnBehalfOfName))
            {
                // The flag is recomputed here for the name. When no on-behalf name exists, the
                // flag keeps the address result for the else branch below.
                useOnBehalf = false;
                if (string.IsNullOrEmpty(mail.SenderName))
                    useOnBehalf = true;
                else
                {
                    if (!mail.SenderName.Equals(mail.SentOnBehalfOfName))
                        useOnBehalf = true;
                    else
                        useOnBehalf = false;
                }

                if (useOnBehalf)
                {
                    message.SentRepresentingName = mail.SentOnBehalfOfName;
                    if (!string.IsNullOrEmpty(mail.SenderEmailAddress))
                    {
                        message.SenderEmailAddress = mail.SenderEmailAddress;
                    }
                    if (!string.IsNullOrEmpty(mail.SenderName))
                    {
                        message.SenderName = mail.SenderName;
                    }
                }
            }
            else
            {
                // With an on-behalf address but no on-behalf name, the representing name falls
                // back to the on-behalf address. This replaces the sender name that may have been
                // copied into it above.
                if (useOnBehalf)
                {
                    message.SentRepresentingName = mail.SentOnBehalfOfEmailAddress;
                }
            }

            if (!string.IsNullOrEmpty(mail.TransportMessageHeader))
            {
                property = new MapiProperty(MapiPropertyTag.PR_TRANSPORT_MESSAGE_HEADERS_W, Encoding.Unicode.GetBytes(mail.TransportMessageHeader));
                message.SetProperty(property);
                property = null;
            }

            // The has-attachments flag is set to 1 only when the source lists at least one
            // attachment. It is never cleared here.
            if (mail.Attachments != null)
            {
                if (mail.Attachments.Count > 0)
                {
                    property = new MapiProperty(MapiPropertyTag.PR_HASATTACH, System.BitConverter.GetBytes(1));
                    message.SetProperty(property);
                    property = null;
                }
            }

            if (!string.IsNullOrEmpty(mail.Categories))
            {
                property = new MapiProperty(0x800F101F, Encoding.Unicode.GetBytes(mail.Categories));
                message.SetProperty(property);
                property = null;
            }

            // Categories are split on ';' and leading spaces are trimmed, so "Red; Blue;Green"
            // becomes ["Red","Blue","Green"]. A trailing ';' leaves an empty last entry. The array
            // is stored as a multi-valued Unicode property at the next free named-property id and
            // is mapped to the name "Keywords" under the given GUID.
            if (!string.IsNullOrEmpty(mail.Categories))
            {
                MapiNamedPropertyMappingStorage mapping = message.NamedPropertyMapping;
                System.Guid guid = new Guid("00020329-0000-0000-C000-000000000046");
                long id = mapping.GetNextAvailablePropertyId(MapiPropertyType.PT_MV_UNICODE);

                string[] categories = mail.Categories.Split(';');
                for (int i = 0; i < categories.Length; i++)
                {
                    try
                    {
                        if (categories[i].Contains(" "))
                        {
                            categories[i] = categories[i].TrimStart(' ');
                        }
                    }
                    catch (Exception)
                    {

                    }
                }

                MapiProperty keywordsProperty = new MapiProperty(id, categories);
                message.SetProperty(keywordsProperty);

                mapping.AddNamedPropertyMapping(keywordsProperty, "Keywords", guid);

                keywordsProperty = null;
                mapping = null;
                property = new MapiProperty(0x800F101F, Encoding.Unicode.GetBytes(mail.Categories));
                message.SetProperty(property);
                property = null;

                property = new MapiProperty(MapiPropertyTag.PR_KEYWORD, Encoding.Unicode.GetBytes(mail.Categories));
                message.SetProperty(property);
                property = null;

                property = new MapiProperty(MapiPropertyTag.PR_KEYWORD, Encoding.Unicode.GetBytes(mail.Categories));
                message.SetProperty(property);
                property = null;

                property = new MapiProperty(MapiPropertyTag.PR_KEYWORD_W, Encoding.Unicode.GetBytes(mail.Categories));
                message.SetProperty(property);
                property = null;
            }

            // The received time maps to the delivery time, and SentOn maps to the client submit
            // time.
            if (mail.ReceivedDateTime != DateTime.MinValue && mail.ReceivedDateTime != DateTime.MaxValue)
            {
                MapiProperty deliveryTimeProperty = new MapiProperty(MapiPropertyTag.PR_MESSAGE_DELIVERY_TIME, ToFileTimeBytes(mail.ReceivedDateTime));
                message.SetProperty(deliveryTimeProperty);
                deliveryTimeProperty = null;
            }

            if (mail.SentOn != DateTime.MinValue && mail.SentOn != DateTime.MaxValue)
            {
                MapiProperty submitTimeProperty = new MapiProperty(MapiPropertyTag.PR_CLIENT_SUBMIT_TIME, ToFileTimeBytes(mail.SentOn));
                message.SetProperty(submitTimeProperty);
                submitTimeProperty = null;
            }


            if (!string.IsNullOrEmpty(mail.SwappedToDOData))
            {
                MapiProperty swappedToDoProperty = new MapiProperty(MapiPropertyTag.PR_SWAPPED_TODO_DATA, Encoding.Unicode.GetBytes(mail.SwappedToDOData));
                message.SetProperty(swappedToDoProperty);
                swappedToDoProperty = null;
            }

            if (mail.ReplyTime != DateTime.MinValue && mail.ReplyTime != DateTime.MaxValue)
            {
                MapiProperty replyTimeProperty = new MapiProperty(MapiPropertyTag.PR_REPLY_TIME, ToFileTimeBytes(mail.ReplyTime));
                message.SetProperty(replyTimeProperty);
                replyTimeProperty = null;
            }

            // Source and MAPI attachments are paired by index. The loop stops once the source list
            // runs out, so with 3 MAPI attachments and 2 source attachments the third MAPI
            // attachment keeps its existing times.
            int attachmentIndex = 0;

            foreach (MapiAttachment attach in message.Attachments)
            {
                if (mail == null || mail.Attachments == null || mail.Attachments.Count <= attachmentIndex)
                {
                    break;
                }

                TORTEZA.SysMessagingItems.Attachment sourceAttachment = (TORTEZA.SysMessagingItems.Attachment)mail.Attachments[attachmentIndex];
                DateTime p_objCreationTime = sourceAttachment.CreationTime;
                DateTime objModificationTime = sourceAttachment.LastModificationTime;
                // An exception in this loop, such as a missing FileMetaDataProperties, is caught
                // only by the outer handler. The remaining attachments and the message's last
                // modification time are then not written.
                DateTime objAccessTime = sourceAttachment.FileMetaDataProperties.LastAccessTimeDate;

                string strLongFileName = sourceAttachment.FileNameLong;
                if (string.IsNullOrEmpty(strLongFileName))
                {
                    strLongFileName = sourceAttachment.FileName;
                }

                string strDisplayName = attach.LongFileName;
                if (string.IsNullOrEmpty(strLongFileName))
                {
                    strLongFileName = sourceAttachment.DisplayName;
                    strDisplayName = attach.DisplayName;
                }


                if (p_objCreationTime != DateTime.MinValue && p_objCreationTime != DateTime.MaxValue)
                {
                    byte[] CreateTime = ToFileTimeBytes(p_objCreationTime);
                    MapiProperty propAttachCreationTime = new MapiProperty(MapiPropertyTag.PR_CREATION_TIME, CreateTime);
                    attach.SetProperty(propAttachCreationTime);
                }
                if (objModificationTime != DateTime.MinValue && objModificationTime != DateTime.MaxValue)
                {
                    byte[] LastModifyTime = ToFileTimeBytes(objModificationTime);
                    MapiProperty propAttachmentLastModificationTime = new MapiProperty(MapiPropertyTag.PR_LAST_MODIFICATION_TIME, LastModifyTime);
                    attach.SetProperty(propAttachmentLastModificationTime);
                }
                if (objAccessTime != DateTime.MinValue && objAccessTime != DateTime.MaxValue)
                {
                    byte[] AccessTime = ToFileTimeBytes(objAccessTime);
                    MapiProperty PropAttachmentLastAccessTime = new MapiProperty(MapiPropertyTag.PR_LAST_ACCESS_TIME, AccessTime);
                    attach.SetProperty(PropAttachmentLastAccessTime);
                }
                attachmentIndex++;
            }

            if (mail.LastModificationTime != DateTime.MinValue && mail.LastModificationTime != DateTime.MaxValue)
            {
                MapiProperty lastModificationProperty = new MapiProperty(MapiPropertyTag.PR_LAST_MODIFICATION_TIME, ToFileTimeBytes(mail.LastModificationTime));
                message.SetProperty(lastModificationProperty);
                lastModificationProperty = null;
            }



        }
        catch (Exception ex)
        {
            // Properties set before a failure stay on the message. The caller gets no signal
            // beyond the log entry.
            ErrorLogger.LogError("ASPOSEWriter", methodName + "::: Creating Mail Outer->", " Exception :" + ex);
        }
    }


    /// <summary>
    /// Appends an inline image tag to strcid and adds the file at Attachment_Path as a linked
    /// resource with the attachment's content id, so the tag and resource match by id. Once added,
    /// the resource is released with the message; finally disposes it only if it was not added.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void GetCIDString(ref MailMessage f_ObjMailMessage, TORTEZA.SysMessagingItems.Attachment f_objAttach, ref string strcid)
    {
        string methodName = "GetCIDString";
        LinkedResource linkedResource = null;

        try
        {
            // Each call appends one tag, so ContentID "img1" adds "<img src=cid:img1>  <br> <br>".
            // The tag is appended before the file is loaded, so if loading the file fails, the tag
            // stays in strcid without a matching resource.
            strcid = strcid + "<img src=cid:" + f_objAttach.ContentID + ">  <br> <br>";
            linkedResource = new LinkedResource(f_objAttach.Attachment_Path);
            linkedResource.ContentId = f_objAttach.ContentID;
            f_ObjMailMessage.LinkedResources.Add(linkedResource);
            linkedResource = null;
        }
        catch (Exception ex)
        {
            ErrorLogger.LogError("ASPOSEWriter", methodName + "::: Outer loop ->", " Exception :" + ex);
        }
        finally
        {
            if (linkedResource != null)
                linkedResource.Dispose();
            linkedResource = null;
        }
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    private FolderInfo CreateFolder(string p_strSourceFolderPath)
    {
        FolderInfo fldr = null;
        FolderInfo objSubFolder = null;
        string[] strFolders = null;
        string strSubFolder = null;
        string strFolder2 = null;

        try
        {
            if (!string.IsNullOrEmpty(p_strSourceFolderPath))
            {
                strFolders = p_strSourceFolderPath.Split('\\');
            }

            if (objSubFolder == null)
            {
                for (int i = 0; i < strFolders.Length; i++)
                {
                    try
                    {
                        if (strFolders[i].Length == 0) continue;

                        strFolder2 = strSubFolder = strFolders[i];
                        // The replacement order decodes %2F and %5C before %25, so an escaped
                        // percent stays literal. For example, "%252F" becomes "%2F", not "/".
                        strSubFolder = strSubFolder.Replace("%2F", "/").Replace("%5C", @"\").Replace("%25", "%");
                    }
                    catch (Exception)
                    {
                    }
                }

            }
        }
        catch (Exception ex)
        {
            ErrorLogger.LogError("ASPOSEWriter", "CreateFolder", ex);
        }

        return objSubFolder;
    }

    /// <summary>
    /// Replaces each character that the platform reports as invalid in file names with '_', but
    /// keeps backslash and colon. On Windows, "a*b?:c\d" becomes "a_b_:c\d". A null name throws
    /// inside the loop, is logged, and is returned as null.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public string RemoveInvalidCharsFromFileName(string folderename)
    {
        string rtnstr = folderename;
        try
        {


            foreach (char ch in Path.GetInvalidFileNameChars())
            {
                if (ch == '\\')
                {
                    continue;
                }

                if (ch == ':')
                {
                    continue;
                }

                rtnstr = rtnstr.Replace(ch, '_');
            }
        }
        catch (Exception ex)
        {
            ErrorLogger.LogError("ASPOSEWriter", "RemoveInvalidCharsFromFileName", ex);
        }
        return rtnstr;
    }



    /// <summary>
    /// Adds plain and HTML views built from the current body; the content argument is not read.
    /// Added views are released with the message; finally disposes only a view not added.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void AddAlternateViews(ref MailMessage message, string content)
    {
        LinkedResource linkedResource = null;
        AlternateView plainView = null;
        AlternateView htmlView = null;
        try
        {
            // Both views copy message.Body as it is at call time, so the body must already be set.
            // Changes to the body made later are not reflected in the views.
            plainView = AlternateView.CreateAlternateViewFromString(message.Body, null, "text/plain");
            htmlView = AlternateView.CreateAlternateViewFromString(message.Body, null, "text/html");
            message.AlternateViews.Add(plainView);
            plainView = null;
            message.AlternateViews.Add(htmlView);
            htmlView = null;
        }
        catch (Exception ex)
        {
            ErrorLogger.LogError("ASPOSEWriter", "AddEmbededAttachment", ex);
        }
        finally
        {
            if (plainView != null)
                plainView.Dispose();
            plainView = null;
            if (htmlView != null)
                htmlView.Dispose();
            htmlView = null;
        }
    }

    /// <summary>
    /// Returns null for null input, and otherwise the BinaryFormatter encoding of the object graph.
    /// A non-serializable type makes Serialize throw, and that exception is not caught here, so it
    /// reaches the caller.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private byte[] SerializeToBytes(object value)
    {
        if (value == null)
            return null;

        BinaryFormatter formatter = new BinaryFormatter();
        MemoryStream stream = new MemoryStream();
        formatter.Serialize(stream, value);
        return stream.ToArray();
    }

    /// <summary>
    /// Returns true as soon as an attachment carries an embedded item whose full type name is not
    /// the mail type. The check uses an exact name compared case-insensitively, so a subclass of
    /// Mail also counts as another item. A null mail or an empty or missing attachment list gives
    /// false.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool IsOtherEmbeddedItemsPresent(Mail p_objMail)
    {
        bool _IsOtherEmbeddedItemsPresent = false;
        string methodName = "IsOtherEmbeddedItemsPresent";

        try
        {
            if (p_objMail != null)
            {
                if (p_objMail.Attachments == null)
                    return _IsOtherEmbeddedItemsPresent;
                else
                {
                    if (p_objMail.Attachments.Count == 0)
                        return _IsOtherEmbeddedItemsPresent;
                }

                int intAttachCount = p_objMail.Attachments.Count;

                for (short i = 0; i < intAttachCount; i++)
                {
                    try
                    {
                        TORTEZA.SysMessagingItems.Attachment objAttachment = (TORTEZA.SysMessagingItems.Attachment)p_objMail.Attachments[i];

                        // An embedded object that is not a GenericMessageItem makes this cast
                        // throw. The error is logged per attachment and the loop moves on,
                        // treating that attachment as not being another item.
                        GenericMessageItem embeddedMessageItem = (GenericMessageItem)objAttachment.EmbeddedMessage;
                        if (embeddedMessageItem != null)
                        {
                            if (!embeddedMessageItem.GetType().ToString().ToLower().Equals("torteza.sysmessagingitems.mail"))
                            {
                                _IsOtherEmbeddedItemsPresent = true;
                                break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ErrorLogger.LogInformation("In loop");
                        ErrorLogger.LogError("ASPOSEWriter", methodName, ex);
                    }
                }


            }
        }
        catch (Exception ex)
        {
            ErrorLogger.LogError("ASPOSEWriter", methodName, ex);
        }

        return _IsOtherEmbeddedItemsPresent;
    }

    /// <summary>
    /// Splits the path on backslashes and walks its segments, aiming to create or reuse one nested
    /// folder per segment and return the deepest one. Empty segments, such as the one produced by a
    /// leading backslash, are skipped.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private FolderInfo CreateFolderIfNotPresent(string p_strSourceFolderPath)
    {
        FolderInfo fldr = null;
        FolderInfo objSubFolder = null;
        string[] strFolders = null;
        string strSubFolder = null;
        string strFolder2 = null;

        try
        {
            if (!string.IsNullOrEmpty(p_strSourceFolderPath))
            {
                strFolders = p_strSourceFolderPath.Split('\\');

            }

            if (!string.IsNullOrEmpty(p_strSourceFolderPath))
            {
                if (fldr != null)
                {
                    p_strSourceFolderPath = p_strSourceFolderPath.Replace("%2F", "/").Replace("%5C", @"\").Replace("%25", "%");

                    if (objSubFolder == null)
                    {
                        for (int i = 0; i < strFolders.Length; i++)
                        {
                            if (strFolders[i].Length == 0) continue;

                            try
                            {
                                strSubFolder = strFolders[i];
                                // Invalid characters are cleaned before decoding, so a decoded '/'
                                // or '\' survives into the folder name. For example, "a%2Fb" is
                                // passed on as "a/b".
                                strSubFolder = RemoveInvalidCharsFromFileName(strSubFolder);
                                strSubFolder = strSubFolder.Replace("%2F", "/").Replace("%5C", @"\").Replace("%25", "%");

                                objSubFolder = fldr.AddSubFolder(strSubFolder);
                            }
                            catch (Exception)
                            {
                                // When AddSubFolder throws, an existing subfolder whose display
                                // name matches case-insensitively is used instead.
                                Aspose.Email.Storage.Pst.FolderInfoCollection objSubFolders = fldr.GetSubFolders();
                                foreach (FolderInfo objFolder in objSubFolders)
                                {
                                    try
                                    {
                                        if (objFolder.DisplayName.ToLower() == strSubFolder.ToLower())
                                        {
                                            fldr = objFolder;
                                            objSubFolder = fldr;
                                            break;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        ErrorLogger.LogError("ASPOSEWriter", "CreateFolderIfNotPresent", " iteratung folders:" + ex);
                                    }
                                }
                            }

                            // Moving fldr to the folder just created or found makes the next
                            // segment nest beneath it. For example, "Inbox\Work" places Work under
                            // Inbox.
                            if (strSubFolder != null)
                                fldr = objSubFolder;
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLogger.LogError("ASPOSEWriter", "CreateFolderIfNotPresent", ex);
        }

        return objSubFolder;
    }


}
