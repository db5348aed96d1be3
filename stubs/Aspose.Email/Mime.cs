// Stand-in for the Aspose.Email library (MIME reading), written from the callers in
// 004_PSTWriter/src/PSTWriter: MailMessage.Load hands the parsing of an EML file on to MimeKit.
using System.IO;
using System.Linq;
using System.Text;
using MimeKit;

namespace Aspose.Email.Mime
{
    internal static class MimeReader
    {
        internal static MailMessage Read(string path, Encoding preferredTextEncoding, bool emlx)
        {
            ParserOptions options = ParserOptions.Default.Clone();
            if (preferredTextEncoding != null)
                options.CharsetEncoding = preferredTextEncoding;

            MimeMessage mime;
            using (FileStream file = File.OpenRead(path))
            {
                Stream source = file;
                if (emlx)
                {
                    // The first line holds the length of the message that follows it.
                    var line = new StringBuilder();
                    int b;
                    while ((b = file.ReadByte()) >= 0 && b != '\n')
                        line.Append((char)b);
                    var body = new byte[int.Parse(line.ToString().Trim())];
                    int read = 0, n;
                    while (read < body.Length && (n = file.Read(body, read, body.Length - read)) > 0)
                        read += n;
                    source = new MemoryStream(body, 0, read);
                }
                mime = MimeMessage.Load(options, source);
            }

            var mail = new MailMessage
            {
                Subject = mime.Subject,
                Date = mime.Date.UtcDateTime,
                Body = mime.TextBody,
                HtmlBody = mime.HtmlBody,
                IsBodyHtml = mime.HtmlBody != null,
                Priority = mime.Priority == MessagePriority.Urgent || mime.Importance == MessageImportance.High ? MailPriority.High
                         : mime.Priority == MessagePriority.NonUrgent || mime.Importance == MessageImportance.Low ? MailPriority.Low
                         : MailPriority.Normal,
            };
            MailboxAddress from = mime.From.Mailboxes.FirstOrDefault();
            if (from != null)
                mail.From = new MailAddress(from.Address, from.Name);
            Copy(mime.To, mail.To);
            Copy(mime.Cc, mail.CC);
            Copy(mime.Bcc, mail.Bcc);
            Copy(mime.ReplyTo, mail.ReplyToList);

            foreach (MimeEntity entity in mime.Attachments)
                mail.AddAttachment(new Attachment(Name(entity), Bytes(entity)));
            foreach (MimePart part in mime.BodyParts.OfType<MimePart>())
            {
                if (part.IsAttachment)
                    continue;
                if (part is TextPart text && text.ContentType.IsMimeType("text", "calendar"))
                    mail.AddAlternateView(AlternateView.CreateAlternateViewFromString(text.Text, null, "text/calendar"));
                else if (!string.IsNullOrEmpty(part.ContentId) && !(part is TextPart))
                    mail.LinkedResources.Add(new LinkedResource(Name(part), Bytes(part), part.ContentId));
            }
            return mail;
        }

        private static void Copy(InternetAddressList from, MailAddressCollection to)
        {
            foreach (MailboxAddress address in from.Mailboxes)
                to.Add(new MailAddress(address.Address, address.Name));
        }

        private static string Name(MimeEntity entity)
        {
            if (entity is MessagePart message)
                return (message.Message?.Subject ?? "message") + ".eml";
            return ((MimePart)entity).FileName ?? entity.ContentId ?? "attachment";
        }

        private static byte[] Bytes(MimeEntity entity)
        {
            using (var stream = new MemoryStream())
            {
                if (entity is MessagePart message)
                    message.Message.WriteTo(stream);
                else
                    ((MimePart)entity).Content?.DecodeTo(stream);
                return stream.ToArray();
            }
        }
    }
}
