/*
 * Converts a Mail into an Outlook .msg file with the MsgKit library. When the mail points to an
 * EML file that exists, that file is converted whole and the item's own fields are not used.
 * Otherwise a new message is built from the sender, subject, recipient strings, bodies, send time
 * and attachments, and SplitAddresses breaks each recipient string into single addresses.
 */
using System;
using System.IO;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.MessagingHelper
{
    /// <summary>
    /// Turns a mail item (for example one embedded in another item) into an Outlook .msg file.
    /// </summary>
    public class MailManipulator
    {
        /// <summary>
        /// Writes p_objMail to p_strMsgFilePath: its EML file converted when it has one, otherwise
        /// a message built from its fields and attachments. The temporary folder is made when missing.
        /// </summary>
        public void convertEmailItemToMsg(ref Mail p_objMail, string p_strMsgFilePath, string p_strTempFolder)
        {
            // Directory.CreateDirectory leaves an existing folder as it is, so calling this again
            // for the same folder does no harm.
            if (!string.IsNullOrEmpty(p_strTempFolder))
                Directory.CreateDirectory(p_strTempFolder);

            // The EML file takes precedence over every field, but only if it is still on disk; a
            // mail whose path is set but whose file is gone falls through to the field-built
            // message.
            if (!string.IsNullOrEmpty(p_objMail.m_strEMLFilePath) && File.Exists(p_objMail.m_strEMLFilePath))
            {
                MsgKit.Converter.ConvertEmlToMsg(p_objMail.m_strEMLFilePath, p_strMsgFilePath);
                return;
            }

            // A null sender address, sender name or subject becomes an empty string before it
            // reaches MsgKit.
            using (MsgKit.Email email = new MsgKit.Email(new MsgKit.Sender(p_objMail.SenderEmailAddress ?? string.Empty, p_objMail.SenderName ?? string.Empty), p_objMail.Subject ?? string.Empty))
            {
                foreach (string address in SplitAddresses(p_objMail.To))
                    email.Recipients.AddTo(address);
                foreach (string address in SplitAddresses(p_objMail.CC))
                    email.Recipients.AddCc(address);
                foreach (string address in SplitAddresses(p_objMail.BCC))
                    email.Recipients.AddBcc(address);

                email.BodyText = p_objMail.Body;
                email.BodyHtml = p_objMail.HTMLBody;
                // DateTime.MinValue stands for a mail with no send time, and SentOn is then left
                // unset on the message.
                if (p_objMail.SentOn != DateTime.MinValue)
                    email.SentOn = p_objMail.SentOn;

                if (p_objMail.Attachments != null)
                {
                    foreach (Attachment attachment in p_objMail.Attachments)
                    {
                        // Bytes held in memory win over a path; an attachment with neither, or
                        // whose path names a missing file, is skipped without notice.
                        if (attachment.AsArray != null)
                            email.Attachments.Add(new MemoryStream(attachment.AsArray), attachment.FileName);
                        else if (!string.IsNullOrEmpty(attachment.Attachment_Path) && File.Exists(attachment.Attachment_Path))
                            email.Attachments.Add(attachment.Attachment_Path);
                    }
                }

                email.Save(p_strMsgFilePath);
            }
        }

        /// <summary>
        /// Null or empty input gives an empty array, so the recipient loops run zero times; empty
        /// pieces such as those between ";;" are dropped.
        /// </summary>
        private static string[] SplitAddresses(string p_strAddresses)
        {
            if (string.IsNullOrEmpty(p_strAddresses))
                return new string[0];
            return p_strAddresses.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
