// Stand-in for the Aspose.Email library (mail message model), written from the callers in
// 004_PSTWriter/src/PSTWriter. Only the members that code uses.
//
// Throws NotSupportedException: MailMessage.Load with MsgLoadOptions (a binary .msg file; the writer
// loads one only when a mail's source file ends in .msg, which no reader hands over).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Aspose.Email
{
    public enum MailPriority { Low, Normal, High }

    public class LoadOptions { }

    public class EmlLoadOptions : LoadOptions
    {
        public Encoding PreferredTextEncoding { get; set; }
    }

    public class EmlxLoadOptions : LoadOptions { }

    public class MsgLoadOptions : LoadOptions { }

    /// <summary>Only constructed by the writer; it sets no licence.</summary>
    public class License { }

    public class MailAddress
    {
        public MailAddress(string address) : this(address, null, false) { }

        public MailAddress(string address, bool ignoreSyntaxErrors) : this(address, null, ignoreSyntaxErrors) { }

        public MailAddress(string address, string displayName) : this(address, displayName, false) { }

        /// <summary>"Name &lt;addr&gt;" is split into its name and address; a given display name wins.</summary>
        public MailAddress(string address, string displayName, bool ignoreSyntaxErrors)
        {
            string text = (address ?? string.Empty).Trim();
            string name = string.Empty;
            int open = text.LastIndexOf('<');
            if (open >= 0 && text.EndsWith(">"))
            {
                name = text.Substring(0, open).Trim().Trim('"').Trim();
                text = text.Substring(open + 1, text.Length - open - 2).Trim();
            }
            Address = text;
            DisplayName = string.IsNullOrWhiteSpace(displayName) ? name : displayName.Trim();
        }

        public string Address { get; }

        public string DisplayName { get; set; }
    }

    public class MailAddressCollection : List<MailAddress>
    {
        /// <summary>Adds each address of a ',' or ';' separated list; blank pieces are left out.</summary>
        public void Add(string addresses)
        {
            foreach (string piece in (addresses ?? string.Empty).Split(',', ';'))
                if (!string.IsNullOrWhiteSpace(piece))
                    Add(new MailAddress(piece));
        }

        public static implicit operator MailAddressCollection(MailAddress address)
        {
            return new MailAddressCollection { address };
        }
    }

    public class Attachment
    {
        /// <summary>Reads the file at once, so the attachment stays usable after Dispose.</summary>
        public Attachment(string path) : this(Path.GetFileName(path), File.ReadAllBytes(path)) { }

        internal Attachment(string name, byte[] data)
        {
            Name = name;
            Data = data;
        }

        internal string Name { get; }

        internal byte[] Data { get; }

        /// <summary>
        /// Dispose does nothing here because the bytes are already in memory, whereas in
        /// Aspose.Email it releases the attachment's content stream.
        /// </summary>
        public void Dispose() { }
    }

    public class LinkedResource
    {
        public LinkedResource(string path) : this(Path.GetFileName(path), File.ReadAllBytes(path), null) { }

        internal LinkedResource(string name, byte[] data, string contentId)
        {
            ContentType = new System.Net.Mime.ContentType { Name = name };
            Data = data;
            ContentId = contentId;
        }

        public string ContentId { get; set; }

        public System.Net.Mime.ContentType ContentType { get; }

        internal byte[] Data { get; }

        public void Dispose() { }
    }

    public class AlternateView
    {
        private AlternateView(string content, string mediaType)
        {
            Content = content;
            MediaType = mediaType;
        }

        /// <summary>
        /// contentEncoding is ignored and the content is kept as a string with only its media type,
        /// whereas Aspose.Email uses the encoding for the view's content and its charset.
        /// </summary>
        public static AlternateView CreateAlternateViewFromString(string content, Encoding contentEncoding, string mediaType)
        {
            return new AlternateView(content, mediaType);
        }

        internal string Content { get; }

        internal string MediaType { get; }

        public void Dispose() { }
    }

    public class MailMessage
    {
        internal readonly List<Attachment> attachments = new List<Attachment>();

        /// <summary>EML hands on to MimeKit; EMLX is an EML after a byte-count line.</summary>
        public static MailMessage Load(string path, LoadOptions options)
        {
            if (options is MsgLoadOptions)
                throw new NotSupportedException("Loading a binary .msg file is not supported by this stand-in.");
            return Mime.MimeReader.Read(path, (options as EmlLoadOptions)?.PreferredTextEncoding, options is EmlxLoadOptions);
        }

        public MailAddressCollection To { get; set; } = new MailAddressCollection();

        public MailAddressCollection CC { get; set; } = new MailAddressCollection();

        public MailAddressCollection Bcc { get; set; } = new MailAddressCollection();

        public MailAddressCollection ReplyToList { get; set; } = new MailAddressCollection();

        public MailAddress From { get; set; }

        public string Subject { get; set; }

        public DateTime Date { get; set; }

        public MailPriority Priority { get; set; } = MailPriority.Normal;

        public string Body { get; set; }

        public string HtmlBody { get; set; }

        public bool IsBodyHtml { get; set; }

        public Encoding BodyEncoding { get; set; }

        public Encoding SubjectEncoding { get; set; }

        public List<LinkedResource> LinkedResources { get; } = new List<LinkedResource>();

        public List<AlternateView> AlternateViews { get; } = new List<AlternateView>();

        public void AddAttachment(Attachment attachment)
        {
            if (attachment != null)
                attachments.Add(attachment);
        }

        public void AddAlternateView(AlternateView view)
        {
            AlternateViews.Add(view);
        }

        public void Dispose() { }
    }
}
