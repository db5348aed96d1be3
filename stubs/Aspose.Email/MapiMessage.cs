// Stand-in for the Aspose.Email library (MAPI messages and properties), written from the callers in
// 004_PSTWriter/src/PSTWriter. Only the members that code uses, plus the read side a test needs
// (MessageClass, Recipients, Attachments' data, Properties).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Aspose.Email.Calendar;
using Aspose.Email.Storage;
using Aspose.Email.Storage.Mapi;

namespace Aspose.Email.Mapi
{
    public enum BodyContentType { PlainText, Html, Rtf }

    public enum MapiRecipientType { MAPI_TO = 1, MAPI_CC = 2, MAPI_BCC = 3 }

    [Flags]
    public enum MapiMessageFlags { MSGFLAG_READ = 0x1, MSGFLAG_UNSENT = 0x8 }

    public enum MapiPropertyType { PT_MV_UNICODE = 0x101F }

    public enum MapiSensitivity { None = 0, Personal = 1, Private = 2, Confidential = 3, CompanyConfidential = 3 }

    /// <summary>Property tags (id in the high 16 bits, MAPI type in the low 16), as MS-OXPROPS names them.</summary>
    public static class MapiPropertyTag
    {
        public const long PR_MESSAGE_CLASS = 0x001A001E;
        public const long PR_SUBJECT = 0x0037001E;
        public const long PR_BODY_W = 0x1000001F;
        public const long PR_IMPORTANCE = 0x00170003;
        public const long PR_PRIORITY = 0x00260003;
        public const long PR_SENSITIVITY = 0x00360003;
        public const long PR_CLIENT_SUBMIT_TIME = 0x00390040;
        public const long PR_MESSAGE_DELIVERY_TIME = 0x0E060040;
        public const long PR_CREATION_TIME = 0x30070040;
        public const long PR_LAST_MODIFICATION_TIME = 0x30080040;
        /// <summary>No MAPI property of this name exists; the stand-in gives it a tag of its own.</summary>
        public const long PR_LAST_ACCESS_TIME = 0x30090040;
        public const long PR_DEFERRED_DELIVERY_TIME = 0x000F0040;
        public const long PR_EXPIRY_TIME = 0x00150040;
        public const long PR_REPLY_TIME = 0x00300040;
        public const long PR_FLAG_STATUS = 0x10900003;
        public const long PR_FLAG_COMPLETE_TIME = 0x10910040;
        public const long PR_FLAG_ICON = 0x10950003;
        public const long PR_CODE_PAGE_ID = 0x66C30003;
        public const long PR_COMPANY_NAME = 0x3A16001F;
        public const long PR_CONTACT_EMAIL_ADDRESSES = 0x3A56101F;
        public const long PR_ENTRYID = 0x0FFF0102;
        public const long PR_HASATTACH = 0x0E1B000B;
        public const long PR_IN_REPLY_TO_ID = 0x1042001F;
        public const long PR_KEYWORD = 0x3A0B001E;
        public const long PR_KEYWORD_W = 0x3A0B001F;
        public const long PR_ORIG_MESSAGE_CLASS = 0x004B001E;
        public const long PR_RECEIVED_BY_NAME = 0x0040001F;
        public const long PR_SWAPPED_TODO_DATA = 0x0E2D0102;
        public const long PR_TRANSPORT_MESSAGE_HEADERS_W = 0x007D001F;
    }

    public class MapiProperty
    {
        public MapiProperty(long tag, byte[] data)
        {
            Tag = tag;
            Data = data;
        }

        public MapiProperty(long tag, IList<object> values)
        {
            Tag = tag;
            Values = values;
        }

        public long Tag { get; }

        public byte[] Data { get; }

        /// <summary>The values of a multi-valued property.</summary>
        public IList<object> Values { get; }
    }

    /// <summary>A property known by name (KnownPropertyList) or, for PidTagPropertyDescriptor, by tag.</summary>
    public class PropertyDescriptor
    {
        internal PropertyDescriptor(string name) { Name = name; }

        internal string Name { get; }

        public static PidTagPropertyDescriptor GetInstance(long tag)
        {
            return new PidTagPropertyDescriptor(tag);
        }
    }

    public class PidTagPropertyDescriptor : PropertyDescriptor
    {
        internal PidTagPropertyDescriptor(long tag) : base(null) { Tag = tag; }

        internal long Tag { get; }
    }

    public static class KnownPropertyList
    {
        public static readonly PropertyDescriptor CalendarMeetingStatus = new PropertyDescriptor("CalendarMeetingStatus");
        public static readonly PropertyDescriptor Private = new PropertyDescriptor("Private");
        public static readonly PropertyDescriptor ResponseStatus = new PropertyDescriptor("ResponseStatus");
        public static readonly PropertyDescriptor AppointmentReplyTime = new PropertyDescriptor("AppointmentReplyTime");
    }

    /// <summary>Holds tagged properties (Properties) and named ones; both go into the PST file.</summary>
    public abstract class MapiPropertyContainer
    {
        internal readonly SortedDictionary<string, string> named = new SortedDictionary<string, string>();

        public IDictionary<long, MapiProperty> Properties { get; } = new SortedDictionary<long, MapiProperty>();

        public void SetProperty(MapiProperty property)
        {
            Properties[property.Tag] = property;
            OnSetProperty(property);
        }

        public void SetProperty(PropertyDescriptor descriptor, object value)
        {
            if (descriptor is PidTagPropertyDescriptor tagged)
                SetProperty(new MapiProperty(tagged.Tag, ItemRecord.Bytes(value)));
            else
                named[descriptor.Name] = ItemRecord.Scalar(value);
        }

        internal virtual void OnSetProperty(MapiProperty property) { }
    }

    public interface IMapiMessageItem { }

    /// <summary>What every stored item has: class, subject, bodies, sender, categories, attachments.</summary>
    public abstract class MapiMessageItemBase : MapiPropertyContainer, IMapiMessageItem
    {
        public string MessageClass { get; set; }

        public string Subject { get; set; }

        public string Body { get; set; }

        public string BodyHtml { get; set; }

        public string BodyRtf { get; set; }

        public string SenderName { get; set; }

        public string SenderEmailAddress { get; set; }

        public string[] Categories { get; set; }

        public MapiSensitivity Sensitivity { get; set; }

        public MapiAttachmentCollection Attachments { get; } = new MapiAttachmentCollection();

        public void SetBodyContent(string content, BodyContentType contentType)
        {
            if (contentType == BodyContentType.Html)
                BodyHtml = content;
            else if (contentType == BodyContentType.Rtf)
                BodyRtf = content;
            else
                Body = content;
        }

        /// <summary>Setting the class, subject or body tag sets the matching field too.</summary>
        internal override void OnSetProperty(MapiProperty property)
        {
            long id = property.Tag >> 16;
            if (property.Data == null || (id != 0x001A && id != 0x0037 && id != 0x1000))
                return;
            string value = ((property.Tag & 0xFFFF) == 0x1F ? Encoding.Unicode.GetString(property.Data) : Decode8(property.Data)).TrimEnd('\0');
            if (id == 0x001A)
                MessageClass = value;
            else if (id == 0x0037)
                Subject = value;
            else
                Body = value;
        }

        /// <summary>8-bit strings are read in the item's code page when one was set, else as UTF-8.</summary>
        private string Decode8(byte[] data)
        {
            try
            {
                if (Properties.TryGetValue(MapiPropertyTag.PR_CODE_PAGE_ID, out MapiProperty cp) && cp.Data != null && cp.Data.Length >= 4)
                    return Encoding.GetEncoding(BitConverter.ToInt32(cp.Data, 0)).GetString(data);
            }
            catch (Exception) { }
            return Encoding.UTF8.GetString(data);
        }

        /// <summary>
        /// Does nothing in this stub, and the class does not implement IDisposable here; in
        /// Aspose.Email a message is disposable and Dispose frees what it holds.
        /// </summary>
        public void Dispose() { }
    }

    public class MapiAttachment : MapiPropertyContainer
    {
        private MapiAttachment() { }

        internal MapiAttachment(string name, byte[] data)
        {
            LongFileName = DisplayName = name;
            BinaryData = data;
        }

        public string LongFileName { get; private set; }

        public string DisplayName { get; private set; }

        public byte[] BinaryData { get; private set; }
    }

    public class MapiAttachmentCollection : List<MapiAttachment>
    {
        public void Add(string name, byte[] data)
        {
            Add(new MapiAttachment(name, data));
        }
    }

    public class MapiRecipient
    {
        private MapiRecipient() { }

        internal MapiRecipient(string emailAddress, string displayName, MapiRecipientType type)
        {
            EmailAddress = emailAddress;
            DisplayName = displayName;
            RecipientType = type;
        }

        public string EmailAddress { get; private set; }

        public string DisplayName { get; private set; }

        public MapiRecipientType RecipientType { get; private set; }
    }

    public class MapiRecipientCollection : List<MapiRecipient>
    {
        public void Add(string address, string displayName, MapiRecipientType recipientType)
        {
            Add(new MapiRecipient(address, displayName, recipientType));
        }
    }

    public class MapiConversionOptions
    {
        private MapiConversionOptions() { }

        public static MapiConversionOptions UnicodeFormat { get; } = new MapiConversionOptions();
    }

    /// <summary>Gives named properties ids from 0x8000 up, past those the message already uses.</summary>
    public class MapiNamedPropertyMappingStorage
    {
        private readonly MapiPropertyContainer owner;

        internal MapiNamedPropertyMappingStorage(MapiPropertyContainer owner) { this.owner = owner; }

        public long GetNextAvailablePropertyId(MapiPropertyType type)
        {
            long id = Math.Max(0x7FFF, owner.Properties.Keys.Select(tag => tag >> 16).DefaultIfEmpty(0).Max()) + 1;
            return (id << 16) | (long)type;
        }

        public void AddNamedPropertyMapping(MapiProperty property, string name, Guid propertySet)
        {
            owner.named["{" + propertySet + "}:" + name] = "0x" + property.Tag.ToString("X8");
        }
    }

    public class FollowUpOptions
    {
        public FollowUpOptions(string flagRequest, DateTime startDate, DateTime dueDate, DateTime reminderTime)
        {
            FlagRequest = flagRequest;
            StartDate = startDate;
            DueDate = dueDate;
            ReminderTime = reminderTime;
        }

        public string FlagRequest { get; }

        public DateTime StartDate { get; }

        public DateTime DueDate { get; }

        public DateTime ReminderTime { get; }

        public string RecipientsFlagRequest { get; set; }

        public DateTime RecipientsReminderTime { get; set; }
    }

    /// <summary>Follow-up flags: PidTagFlagStatus 2 (flagged) or 1 (complete), the rest as named properties.</summary>
    public static class FollowUpManager
    {
        public static void SetOptions(MapiMessage message, FollowUpOptions options)
        {
            message.SetProperty(new MapiProperty(MapiPropertyTag.PR_FLAG_STATUS, BitConverter.GetBytes(2)));
            message.named["FlagRequest"] = options.FlagRequest;
            SetDate(message, "TaskStartDate", options.StartDate);
            SetDate(message, "TaskDueDate", options.DueDate);
            SetDate(message, "ReminderTime", options.ReminderTime);
            message.named["ReminderSet"] = ItemRecord.Scalar(options.ReminderTime > DateTime.MinValue);
            if (options.RecipientsFlagRequest != null)
                message.named["RecipientsFlagRequest"] = options.RecipientsFlagRequest;
            SetDate(message, "RecipientsReminderTime", options.RecipientsReminderTime);
        }

        public static void MarkAsCompleted(MapiMessage message)
        {
            message.SetProperty(new MapiProperty(MapiPropertyTag.PR_FLAG_STATUS, BitConverter.GetBytes(1)));
            message.SetProperty(new MapiProperty(MapiPropertyTag.PR_FLAG_COMPLETE_TIME, ItemRecord.Bytes(DateTime.Now)));
            message.named["TaskComplete"] = ItemRecord.Scalar(true);
        }

        private static void SetDate(MapiMessage message, string name, DateTime value)
        {
            if (value > DateTime.MinValue && value < DateTime.MaxValue)
                message.named[name] = ItemRecord.Scalar(value);
        }
    }

    public class MapiMessage : MapiMessageItemBase
    {
        /// <summary>The calendar a meeting-request view carried (FromMailMessage).</summary>
        private MapiCalendar calendar;

        /// <summary>The stored fields of an item read back from a file.</summary>
        private IDictionary<string, string> record;

        /// <summary>
        /// Private in this stub, so a message comes only from FromMailMessage, Load or FromRecord;
        /// Aspose.Email's MapiMessage has public constructors.
        /// </summary>
        private MapiMessage()
        {
            MessageClass = "IPM.Note";
        }

        public MapiMessageFlags Flags { get; private set; }

        public string SentRepresentingName { get; set; }

        public string SentRepresentingEmailAddress { get; set; }

        public MapiRecipientCollection Recipients { get; } = new MapiRecipientCollection();

        public MapiNamedPropertyMappingStorage NamedPropertyMapping => new MapiNamedPropertyMappingStorage(this);

        public void SetMessageFlags(MapiMessageFlags flags)
        {
            Flags = flags;
        }

        public static MapiMessage FromMailMessage(MailMessage mail)
        {
            return FromMailMessage(mail, MapiConversionOptions.UnicodeFormat);
        }

        /// <summary>
        /// Carries subject, bodies, sender, recipients, date, priority, attachments and inline
        /// resources across; a text/calendar view makes it a meeting request that carries the event.
        /// The new message is unsent.
        /// </summary>
        public static MapiMessage FromMailMessage(MailMessage mail, MapiConversionOptions options)
        {
            // The options argument is ignored in this stub; in Aspose.Email it steers the
            // conversion, and UnicodeFormat makes string properties Unicode.
            var m = new MapiMessage
            {
                Subject = mail.Subject ?? string.Empty,
                Body = mail.Body,
                BodyHtml = mail.HtmlBody,
                Flags = MapiMessageFlags.MSGFLAG_UNSENT,
            };
            if (mail.From != null && !string.IsNullOrWhiteSpace(mail.From.Address))
            {
                m.SenderName = m.SentRepresentingName = mail.From.DisplayName;
                m.SenderEmailAddress = m.SentRepresentingEmailAddress = mail.From.Address;
            }
            AddRecipients(m.Recipients, mail.To, MapiRecipientType.MAPI_TO);
            AddRecipients(m.Recipients, mail.CC, MapiRecipientType.MAPI_CC);
            AddRecipients(m.Recipients, mail.Bcc, MapiRecipientType.MAPI_BCC);
            if (mail.Date != default(DateTime))
                m.SetProperty(new MapiProperty(MapiPropertyTag.PR_CLIENT_SUBMIT_TIME, ItemRecord.Bytes(mail.Date)));
            m.SetProperty(new MapiProperty(MapiPropertyTag.PR_IMPORTANCE, BitConverter.GetBytes((int)mail.Priority)));
            foreach (Attachment attachment in mail.attachments)
                m.Attachments.Add(attachment.Name, attachment.Data);
            foreach (LinkedResource resource in mail.LinkedResources)
            {
                m.Attachments.Add(resource.ContentType.Name, resource.Data);
                if (resource.ContentId != null)   // PidTagAttachContentId
                    m.Attachments[m.Attachments.Count - 1].SetProperty(new MapiProperty(0x3712001F, Encoding.Unicode.GetBytes(resource.ContentId)));
            }
            foreach (AlternateView view in mail.AlternateViews)
            {
                if (view.MediaType == "text/calendar")
                    m.calendar = MapiCalendar.FromAppointment(Ics.Read(view.Content), m);
                else if (view.MediaType == "text/html" && m.BodyHtml == null)
                    m.BodyHtml = view.Content;
                else if (view.MediaType == "text/plain" && m.Body == null)
                    m.Body = view.Content;
            }
            return m;
        }

        private static void AddRecipients(MapiRecipientCollection recipients, MailAddressCollection addresses, MapiRecipientType type)
        {
            foreach (MailAddress address in addresses ?? new MailAddressCollection())
                if (!string.IsNullOrWhiteSpace(address.Address))
                    recipients.Add(address.Address, address.DisplayName, type);
        }

        /// <summary>Reads a message saved by MapiContact.Save or MapiNote.Save.</summary>
        public static MapiMessage Load(Stream stream)
        {
            // Aspose.Email loads an Outlook MSG file here; this stub reads only the text record
            // that its own Save methods write, and takes the first record in the stream.
            return FromRecord(StoreFile.Decode(StoreFile.Split(new StreamReader(stream, Encoding.UTF8).ReadToEnd().TrimEnd('\n')), 0));
        }

        internal static MapiMessage FromRecord(IDictionary<string, string> fields)
        {
            object item = ItemRecord.Create(fields);
            if (item is MapiMessage message)
                return message;
            // Another kind of item: the message has what every item has, the rest stays for ToMapiMessageItem.
            var m = new MapiMessage { record = fields };
            ItemRecord.CopyBase((MapiMessageItemBase)item, m);
            return m;
        }

        /// <summary>
        /// The typed item: a stored calendar, contact, task, journal or list as it was saved, with
        /// what was set on this message since; the calendar of a meeting request with this
        /// message's fields; else this message.
        /// </summary>
        public IMapiMessageItem ToMapiMessageItem()
        {
            if (record != null)
            {
                var item = (MapiMessageItemBase)ItemRecord.Create(record);
                ItemRecord.CopyBase(this, item);
                return item;
            }
            if (calendar == null)
                return this;
            ItemRecord.CopyBase(this, calendar);
            return calendar;
        }

        /// <summary>What a folder keeps: a meeting request is kept with the calendar it carries.</summary>
        internal object Stored()
        {
            return calendar != null ? (object)ToMapiMessageItem() : this;
        }
    }
}
