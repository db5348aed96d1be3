/*
 * Copies the fields of a `Mail` item onto an Aspose.Email `MailMessage`: encodings, subject,
 * recipients, reply-to, priority, date, body and inline content IDs. It also decodes a Q-encoded
 * UTF-8 sender display name with a quoted-printable style byte decoder. Address strings are split
 * on ';' or ','. Each entry goes to a CN-based or e-mail-based display-name lookup depending on
 * whether it looks like an SMTP address. Each section has its own try/catch, so one failing
 * section is logged and the rest still run.
 */
using TORTEZA.SysMessagingItems;
using Logger;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Aspose.Email;
using MailAddress = Aspose.Email.MailAddress;
using Attachment = TORTEZA.SysMessagingItems.Attachment;



namespace PSTWriter
{
    internal partial class ASPOSEWriter : PSTWriter
    {
        /// <summary>
        /// Works on the message passed by reference, section by section. An exception outside the
        /// inner try blocks goes to the outer catch, which skips every later section. For example,
        /// a null sender or a bad Q-encoded name aborts the recipients, date and body. An empty
        /// `To`, `CC` or `BCC` value leaves that existing collection untouched. A non-empty value
        /// first clears it and then rebuilds it.
        /// </summary>
        private void setpropertyToMailObject(ref MailMessage p_Objmailmessage, Mail p_Mail)
        {
            string[] strs = null;
            string[] ccstrs = null;
            string[] bccstrs = null;
            string[] replyTostrs = null;
            // Marker that opens a Q-encoded UTF-8 word in a header. The sender's display name is
            // decoded only when it contains this marker.
            string strtest = "=?utf-8?Q?";
            // Stays `Encoding.Default` if the code-page lookup below throws. It is only assigned
            // to the message when the lookup succeeds.
            System.Text.Encoding bodyencoding = System.Text.Encoding.Default;
            string strRecipientDisplayName = null;

            try
            {
                string strCheckFromAddress = p_Objmailmessage.From.DisplayName;
                if (strCheckFromAddress.Contains(strtest))
                {
                    // Everything before the marker is dropped and only the text after it is kept.
                    // For example, "\"=?utf-8?Q?Caf=C3=A9?=\"" leaves "Caf=C3=A9?=\"", which
                    // becomes "Caf=C3=A9" after stripping and then "Café" after decoding.
                    string strFromAdd = p_Objmailmessage.From.DisplayName.Substring(strCheckFromAddress.IndexOf(strtest) + strtest.Length);
                    // Quotes and the closing "?=" are stripped and the text trimmed so the
                    // decoder sees only the encoded payload.
                    string strDisplayFromAddress = strFromAdd.Replace("\"", string.Empty).Replace("?=", string.Empty).Trim();
                    string underscoreFormult = Decode(strDisplayFromAddress, "utf-8");
                    p_Objmailmessage.From.DisplayName = underscoreFormult;
                    try
                    {
                        // The code-page lookup runs in both branches. An unknown or unsupported
                        // code page throws here and is only logged, so the body and subject keep
                        // their previous encodings.
                        bodyencoding = System.Text.Encoding.GetEncoding(p_Mail.InternetCodepage);
                        p_Objmailmessage.BodyEncoding = bodyencoding;
                        p_Objmailmessage.SubjectEncoding = bodyencoding;
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.LogError(CLASS_NAME, " setpropertyToMailObject - Encoding ", ex);
                    }
                }
                else
                {
                    try
                    {
                        bodyencoding = System.Text.Encoding.GetEncoding(p_Mail.InternetCodepage);
                        p_Objmailmessage.BodyEncoding = bodyencoding;
                        p_Objmailmessage.SubjectEncoding = bodyencoding;
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.LogError(CLASS_NAME, " setpropertyToMailObject - Encoding ", ex);
                    }
                }
                p_Objmailmessage.Subject = p_Mail.Subject;


                try
                {
                    // The existing `To` list is cleared only when there is replacement text, so an
                    // empty `To` field keeps whatever the message already had.
                    if (!String.IsNullOrEmpty(p_Mail.To))
                    {
                        if (p_Objmailmessage.To != null && p_Objmailmessage.To.Count > 0)
                            p_Objmailmessage.To.Clear();

                        if ((p_Mail.To.Contains(";")) || (p_Mail.To.Contains(",")))
                        {
                            if (p_Mail.To.Contains(";"))
                                strs = p_Mail.To.Split(';');
                            else if (p_Mail.To.Contains(","))
                                strs = p_Mail.To.Split(',');

                            foreach (string st in strs)
                            {
                                // Each entry has its own try, so a malformed entry is logged and
                                // the remaining entries are still added.
                                try
                                {
                                    if (!String.IsNullOrEmpty(st))
                                    {
                                        strRecipientDisplayName = null;

                                        // An entry with no '@' or with a "CN=" component is
                                        // treated as a directory-style name. It gets its display
                                        // name from the CN lookup and uses the three-argument
                                        // `MailAddress` overload with true. Everything else uses
                                        // the e-mail lookup.
                                        if (!st.Contains("@") || st.Contains("CN="))
                                        {
                                            strRecipientDisplayName = GetDisplayNameFromCNValues(st, p_Mail);
                                            p_Objmailmessage.To.Add(new MailAddress(st, strRecipientDisplayName, true));
                                        }
                                        else
                                        {
                                            strRecipientDisplayName = GetDisplayNameFromEmailID(st, p_Mail);
                                            p_Objmailmessage.To.Add(new MailAddress(st, strRecipientDisplayName));
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    m_objLogFile.LogError(CLASS_NAME, " setpropertyToMailObject - TO - ", ex);
                                }
                            }
                        }
                        else
                        {
                            // With a single address only "CN=" picks the CN path. A lone value
                            // without '@' and without "CN=" goes through the e-mail lookup here,
                            // unlike in the split case above.
                            if (p_Mail.To.Contains("CN="))
                                p_Objmailmessage.To.Add(new MailAddress(p_Mail.To, GetDisplayNameFromCNValues(p_Mail.To, p_Mail), true));
                            else
                                p_Objmailmessage.To.Add(new MailAddress(p_Mail.To, GetDisplayNameFromEmailID(p_Mail.To, p_Mail)));
                        }

                        strs = null;
                    }
                    // Reply-to shares the `To` block's try. An exception thrown outside the
                    // per-entry tries in the `To` handling skips reply-to entirely.
                    if (!String.IsNullOrEmpty(p_Mail.ReplyTo))
                    {
                        if ((p_Mail.ReplyTo.Contains(";")) || (p_Mail.ReplyTo.Contains(",")))
                        {
                            if (p_Mail.ReplyTo.Contains(";"))
                                strs = p_Mail.ReplyTo.Split(';');
                            else if (p_Mail.ReplyTo.Contains(","))
                                strs = p_Mail.ReplyTo.Split(',');

                            if (!String.IsNullOrEmpty(p_Mail.ReplyTo))
                            {
                                // `ReplyToList` is cleared only in the split case. In the
                                // single-address case below it is replaced by assignment instead.
                                if (p_Objmailmessage.ReplyToList.Count > 0)
                                {
                                    p_Objmailmessage.ReplyToList.Clear();
                                }
                            }

                            foreach (string st in strs)
                            {
                                try
                                {
                                    if (!String.IsNullOrEmpty(st))
                                    {
                                        // Spaces are removed only to test whether anything but
                                        // a lone bracket is left. The untrimmed entry is what
                                        // gets added.
                                        string strChkString = st.Replace(" ", string.Empty);
                                        // Entries that are empty or are a lone '<' or '>' after
                                        // removing spaces are skipped. These appear when a
                                        // separator splits inside "Name <addr>".
                                        if (!String.IsNullOrEmpty(strChkString) && strChkString != ">" && strChkString != "<")
                                        {
                                            // Here only a missing '@' selects the CN lookup; "CN="
                                            // is not checked, unlike the `To` and `CC` loops.
                                            if (!st.Contains("@"))
                                            {

                                                p_Objmailmessage.ReplyToList.Add(new MailAddress(st, GetDisplayNameFromCNValues(st, p_Mail), true));
                                            }
                                            else
                                            {
                                                p_Objmailmessage.ReplyToList.Add(new MailAddress(st, GetDisplayNameFromEmailID(st, p_Mail)));
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Reply-to entry failures are logged with the same "TO" tag as
                                    // the `To` block.
                                    m_objLogFile.LogError(CLASS_NAME, " setpropertyToMailObject - TO - ", ex);
                                }
                            }
                        }
                        else
                        {
                            if (p_Mail.ReplyTo.Contains("@"))
                            {
                                // Assigning a single `MailAddress` replaces the whole reply-to
                                // list rather than appending to it.
                                p_Objmailmessage.ReplyToList = new MailAddress(p_Mail.ReplyTo, GetDisplayNameFromEmailID(p_Mail.ReplyTo, p_Mail));
                            }
                            else
                            {
                                p_Objmailmessage.ReplyToList = new MailAddress(p_Mail.ReplyTo, GetDisplayNameFromCNValues(p_Mail.ReplyTo, p_Mail), true);
                            }

                        }

                        strs = null;
                    }
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError(CLASS_NAME, " setpropertyToMailObject -TO - ", ex);
                }

                try
                {
                    if (!String.IsNullOrEmpty(p_Mail.CC))
                    {
                        if (p_Objmailmessage.CC != null && p_Objmailmessage.CC.Count > 0)
                            p_Objmailmessage.CC.Clear();

                        try
                        {
                            if ((p_Mail.CC.Contains(";")) || (p_Mail.CC.Contains(",")))
                            {
                                if (p_Mail.CC.Contains(";"))
                                    ccstrs = p_Mail.CC.Split(';');
                                else if (p_Mail.CC.Contains(","))
                                    ccstrs = p_Mail.CC.Split(',');

                                foreach (string st in ccstrs)
                                {
                                    try
                                    {
                                        if (!String.IsNullOrEmpty(st))
                                        {
                                            if (!st.Contains("@") || st.Contains("CN="))
                                                p_Objmailmessage.CC.Add(new MailAddress(st.TrimStart(' '), GetDisplayNameFromCNValues(st, p_Mail), true));
                                            else
                                                p_Objmailmessage.CC.Add(new MailAddress(st.TrimStart(' '), GetDisplayNameFromEmailID(st, p_Mail)));
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        m_objLogFile.LogError(CLASS_NAME, " setpropertyToMailObject - CC ", ex);
                                    }
                                }
                            }
                            else
                            {
                                // For a single CC the CN path is taken only when there is no '@'
                                // and "CN=" is present. Any other value, including one with
                                // neither, uses the e-mail lookup.
                                if (p_Mail.CC.Contains("@") || !p_Mail.CC.Contains("CN="))
                                    p_Objmailmessage.CC.Add(new MailAddress(p_Mail.CC, GetDisplayNameFromEmailID(p_Mail.CC, p_Mail)));
                                else
                                    p_Objmailmessage.CC.Add(new MailAddress(p_Mail.CC, GetDisplayNameFromCNValues(p_Mail.CC, p_Mail), true));
                            }

                            ccstrs = null;
                        }
                        catch (Exception ex)
                        {
                            m_objLogFile.LogError(CLASS_NAME, " setpropertyToMailObject ", ex);
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError(CLASS_NAME, " setpropertyToMailObject -CC ", ex);
                }

                try
                {
                    if (!String.IsNullOrEmpty(p_Mail.BCC))
                    {
                        if (p_Objmailmessage.Bcc != null && p_Objmailmessage.Bcc.Count > 0)
                            p_Objmailmessage.Bcc.Clear();


                        if ((p_Mail.BCC.Contains(";")) || (p_Mail.BCC.Contains(",")))
                        {
                            // One try covers the whole BCC loop. Unlike `To` and `CC`, a failing
                            // entry stops all later BCC entries, though earlier ones stay added.
                            try
                            {
                                if (p_Mail.BCC.Contains(";"))
                                    bccstrs = p_Mail.BCC.Split(';');
                                else if (p_Mail.BCC.Contains(","))
                                    bccstrs = p_Mail.BCC.Split(',');

                                foreach (string st in bccstrs)
                                {
                                    if (!String.IsNullOrEmpty(st))
                                    {
                                        if (!st.Contains("@") || st.Contains("CN="))
                                            p_Objmailmessage.Bcc.Add(new MailAddress(st.TrimStart(' '), GetDisplayNameFromCNValues(st, p_Mail), true));
                                        else
                                            p_Objmailmessage.Bcc.Add(new MailAddress(st.TrimStart(' '), GetDisplayNameFromEmailID(st, p_Mail)));
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                m_objLogFile.LogError(CLASS_NAME, " setpropertyToMailObject - BCC - IF - ", ex);
                            }
                        }
                        else
                        {
                            string strBCC = null;

                            if (p_Mail.BCC.Contains("@") || !p_Mail.BCC.Contains("CN="))
                            {
                                if (p_Mail.BCC.Contains("<") && p_Mail.BCC.Contains(">"))
                                {
                                    strBCC = p_Mail.BCC;
                                    strBCC = strBCC.Replace("<", " <");
                                    p_Objmailmessage.Bcc.Add(new MailAddress(strBCC.TrimStart(' '), GetDisplayNameFromEmailID(strBCC, p_Mail)));
                                }
                                else
                                {
                                    p_Objmailmessage.Bcc.Add(new MailAddress(p_Mail.BCC, GetDisplayNameFromEmailID(p_Mail.BCC, p_Mail)));
                                }
                            }
                            else
                                p_Objmailmessage.Bcc.Add(new MailAddress(p_Mail.BCC, GetDisplayNameFromCNValues(p_Mail.BCC, p_Mail), true));
                        }

                        bccstrs = null;
                    }
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError(CLASS_NAME, " setpropertyToMailObject - BCC ", ex);
                }

                try
                {
                    // Only 0, 1 and 2 map to Low, Normal and High. Any other value leaves the
                    // message's priority as it was.
                    switch (p_Mail.Importance)
                    {
                        case 0:
                            p_Objmailmessage.Priority = MailPriority.Low;
                            break;
                        case 1:
                            p_Objmailmessage.Priority = MailPriority.Normal;
                            break;
                        case 2:
                            p_Objmailmessage.Priority = MailPriority.High;
                            break;
                    }
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError(CLASS_NAME, " setpropertyToMailObject - Importance ", ex);
                }

                //Sent date
                if (p_Mail.ReceivedDateTime != DateTime.MinValue && p_Mail.ReceivedDateTime != DateTime.MaxValue)
                {
                    p_Objmailmessage.Date = p_Mail.ReceivedDateTime;
                }

                //Body
                if (p_Mail != null)
                {
                    // `Body` is preferred and `BodyPrefix` is the fallback. If both are empty the
                    // message body is not touched.
                    if (!String.IsNullOrEmpty(p_Mail.Body))
                    {
                        p_Objmailmessage.Body = p_Mail.Body;
                    }
                    else if (!String.IsNullOrEmpty(p_Mail.BodyPrefix))
                    {
                        p_Objmailmessage.Body = p_Mail.BodyPrefix;
                    }
                }

                // Set content id's
                if (p_Mail.Attachments != null && p_Mail.Attachments.Count > 0)
                {
                    // Each attachment gets its own try, so a failed cast or a null file name is
                    // logged and the next attachment is still processed.
                    for (int i = 0; i < p_Mail.Attachments.Count; i++)
                    {
                        try
                        {
                            Attachment objGenAttachment = (Attachment)p_Mail.Attachments[i];
                            // Only hidden attachments are matched to inline linked resources.
                            // Visible attachments keep their content IDs unset by this step.
                            if (objGenAttachment.Hidden)
                            {
                                for (int k = 0; k < p_Objmailmessage.LinkedResources.Count; k++)
                                {
                                    LinkedResource lrAtt = p_Objmailmessage.LinkedResources[k];
                                    // Matching is an exact, case-sensitive comparison of the
                                    // attachment file name with the resource's content-type name.
                                    // Only the first matching resource receives the content ID.
                                    if (objGenAttachment.FileName.Equals(lrAtt.ContentType.Name))
                                    {
                                        p_Objmailmessage.LinkedResources[k].ContentId = objGenAttachment.ContentID;
                                        break;
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            m_objLogFile.LogError(CLASS_NAME, "setpropertyToMailObject::: Set content id ->", " Exception :" + ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "setpropertyToMailObject", ex);
            }
        }

        /// <summary>
        /// Decodes quoted-printable style text into bytes and then into a string. "=\r\n" soft
        /// breaks are dropped. "=XX" becomes the byte with hex value XX. Every other character is
        /// added as its low 8 bits. For example, "Caf=C3=A9" becomes the bytes 43 61 66 C3 A9,
        /// which UTF-8 reads as "Café".
        /// </summary>
        private static String Decode(string input, string bodycharset)
        {
            int index = 0;
            List<byte> byts = new List<byte>();
            while (index < input.Length)
            {
                // Every '=' must be followed by at least two characters, or indexing past the end
                // throws. "=" followed by non-hex characters makes `Convert.ToInt32` throw. Both
                // exceptions propagate to the caller.
                if (input[index] == '=' && input[index + 1] == '\r' && input[index + 2] == '\n')
                {
                    index = index + 3;
                }
                else if (input[index] == '=')
                {
                    string temp = input;
                    temp = temp.Substring(index + 1, 2);
                    int codeAsInt = System.Convert.ToInt32(temp, 16);
                    byte code = System.Convert.ToByte(codeAsInt);
                    byts.Add(code);
                    index = index + 3;
                }
                else
                {
                    byts.Add(((byte)input[index]));
                    index++;
                }
            }
            // An empty charset falls back to UTF-8. Otherwise the name is resolved through
            // `Encoding.GetEncoding`, which throws for an unknown name.
            if (String.IsNullOrEmpty(bodycharset))
                return System.Text.Encoding.UTF8.GetString(byts.ToArray());
            else
            {
                // The charset comparison ignores case. An "ISO-2022-JP" label is decoded with
                // Shift_JIS instead of the named encoding.
                if (String.Compare(bodycharset, "ISO-2022-JP", true) == 0)
                    return System.Text.Encoding.GetEncoding("Shift_JIS").GetString(byts.ToArray());
                else
                    return System.Text.Encoding.GetEncoding(bodycharset).GetString(byts.ToArray());
            }
        }

        /// <summary>
        /// Normalises an address-list string. Null or empty input returns null. A single address
        /// with no ';' or ',' is returned exactly as given, without any cleanup. A list is rebuilt
        /// with each entry followed by "; ".
        /// </summary>
        private string ValidateEmailAddress(string p_emailAddress)
        {
            string strToReturn = string.Empty;

            string[] strToAddress = null;

            try
            {
                if (string.IsNullOrEmpty(p_emailAddress))
                {
                    return null;
                }

                // As in `setpropertyToMailObject`, ';' takes precedence over ',', so a string
                // containing both is split only on ';'.
                if (p_emailAddress.Contains(";"))
                {
                    strToAddress = p_emailAddress.Split(';');
                }
                else if (p_emailAddress.Contains(","))
                {
                    strToAddress = p_emailAddress.Split(',');
                }
                else
                    strToReturn = p_emailAddress;

                if (strToAddress != null)
                {
                    foreach (string emailAdd in strToAddress)
                    {
                        string strToAdd = emailAdd;
                        strToAdd = strToAdd.Replace("\"", "");
                        strToAdd = strToAdd.Replace("'", "");
                        strToAdd = strToAdd.Replace(" ", string.Empty);
                        if (!String.IsNullOrEmpty(strToAdd) && strToAdd != ">" && strToAdd != "<")
                        {
                            if (strToAdd.Contains("<") && !strToAdd.Contains(">"))
                            {
                                strToReturn = strToReturn + strToAdd + ">; ";
                            }
                            else
                            {
                                strToReturn = strToReturn + strToAdd + "; ";
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // On any exception the message and stack trace are logged as two entries. The
                // original, unnormalised input is then returned instead of a partial result.
                m_objLogFile.LogError(CLASS_NAME, "ValidateEmailAddress", ex.Message);
                m_objLogFile.LogError(CLASS_NAME, "ValidateEmailAddress", ex.StackTrace);
                strToReturn = p_emailAddress;
            }

            return strToReturn;
        }

    }
}
