// Stand-in for the Aspose.Email library (PST storage, folders and their contents), written from the
// callers in 004_PSTWriter/src/PSTWriter. Only the members that code uses, plus the read side a test
// needs (FolderInfo.GetContents, PersonalStorage.ExtractMessage). The file format is StoreFile's.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Mapi;

namespace Aspose.Email.Storage.Pst
{
    public enum FileFormatVersion { Unicode }

    public enum StandardIpmFolder { Contacts, Appointments, Tasks, Notes, Journal, Drafts, Inbox, Outbox, SentItems }

    public class FolderInfoCollection : List<FolderInfo> { }

    public class MessageInfoCollection : List<MessageInfo> { }

    public class MessageInfo
    {
        internal MessageInfo(string entryId, IDictionary<string, string> fields, long start)
        {
            EntryIdString = entryId;
            fields.TryGetValue("Subject", out string subject);
            fields.TryGetValue("MessageClass", out string messageClass);
            Subject = subject;
            MessageClass = messageClass;
            Start = start;
        }

        public string EntryIdString { get; }

        public string Subject { get; }

        public string MessageClass { get; }

        internal long Start { get; }
    }

    public class MessageStore
    {
        private readonly PersonalStorage storage;

        internal MessageStore(PersonalStorage storage) { this.storage = storage; }

        public string DisplayName { get; internal set; }

        public void ChangeDisplayName(string displayName)
        {
            storage.file.Append("S", displayName);
            DisplayName = displayName;
        }
    }

    public class FolderInfo
    {
        private readonly PersonalStorage storage;
        internal readonly int id;
        internal readonly FolderInfoCollection subFolders = new FolderInfoCollection();
        internal readonly MessageInfoCollection messages = new MessageInfoCollection();

        internal FolderInfo(PersonalStorage storage, int id, string displayName, string containerClass)
        {
            this.storage = storage;
            this.id = id;
            DisplayName = displayName;
            ContainerClass = containerClass;
        }

        public string DisplayName { get; }

        public string ContainerClass { get; internal set; }

        public void ChangeContainerClass(string containerClass)
        {
            if (containerClass == ContainerClass)
                return;
            storage.file.Append("C", Id(id), containerClass);
            ContainerClass = containerClass;
        }

        public FolderInfo AddSubFolder(string name)
        {
            return AddSubFolder(name, "IPF.Note");
        }

        /// <summary>Throws when the folder already has a subfolder of that name (in any case).</summary>
        public FolderInfo AddSubFolder(string name, string containerClass)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("A folder needs a name.", nameof(name));
            if (GetSubFolder(name) != null)
                throw new InvalidOperationException("The folder '" + name + "' already exists in '" + DisplayName + "'.");
            int newId = storage.folders.Count;
            storage.file.Append("F", Id(newId), Id(id), name, containerClass);
            return storage.AddFolder(newId, id, name, containerClass);
        }

        public FolderInfo GetSubFolder(string name)
        {
            return subFolders.FirstOrDefault(f => string.Equals(f.DisplayName, name, StringComparison.OrdinalIgnoreCase));
        }

        public FolderInfoCollection GetSubFolders()
        {
            var copy = new FolderInfoCollection();
            copy.AddRange(subFolders);
            return copy;
        }

        public int ContentCount => messages.Count;

        public MessageInfoCollection GetContents()
        {
            var copy = new MessageInfoCollection();
            copy.AddRange(messages);
            return copy;
        }

        /// <summary>Keeps the message; a meeting request is kept with the calendar it carries.</summary>
        public string AddMessage(MapiMessage message)
        {
            return Add(message.Stored());
        }

        /// <summary>Keeps the item and returns its entry id (Base64).</summary>
        public string AddMapiMessageItem(IMapiMessageItem item)
        {
            return Add(item);
        }

        private string Add(object item)
        {
            SortedDictionary<string, string> fields = ItemRecord.Fields(item);
            // The entry id is a fresh random Guid in Base64, so it carries nothing of the store,
            // folder or item, unlike a PST entry id from Aspose.Email.
            string entryId = Convert.ToBase64String(Guid.NewGuid().ToByteArray());
            long start = storage.file.Append(new[] { "M", Id(id), entryId }.Concat(fields.Select(f => f.Key + "=" + f.Value)).ToArray());
            messages.Add(new MessageInfo(entryId, fields, start));
            return entryId;
        }

        internal static string Id(int id)
        {
            return id.ToString(CultureInfo.InvariantCulture);
        }
    }

    public class PersonalStorage : IDisposable
    {
        internal readonly StoreFile file;
        internal readonly Dictionary<int, FolderInfo> folders = new Dictionary<int, FolderInfo>();

        private PersonalStorage(string path)
        {
            file = new StoreFile(path);
            Store = new MessageStore(this);
            RootFolder = AddFolder(0, -1, "Top of Personal Folders", "IPF.Note");
        }

        public FolderInfo RootFolder { get; }

        public MessageStore Store { get; }

        /// <summary>Creates (or overwrites) the file at once; every later addition is appended to it.</summary>
        public static PersonalStorage Create(string path, FileFormatVersion version)
        {
            var storage = new PersonalStorage(path);
            // The version argument is ignored: what gets written is StoreFile's tab-separated
            // UTF-8 text, not a PST file in Aspose.Email's Unicode format.
            storage.file.Create();
            storage.Store.ChangeDisplayName("Personal Folders");
            return storage;
        }

        /// <summary>Reads the folders and the list of items back; later additions are appended.</summary>
        public static PersonalStorage FromFile(string path)
        {
            var storage = new PersonalStorage(path);
            // Only a file whose first line is StoreFile's header is read; a real PST file makes
            // ReadAll throw InvalidDataException, where Aspose.Email would open it.
            storage.file.ReadAll((record, start) =>
            {
                switch (record[0])
                {
                    case "S":
                        storage.Store.DisplayName = record[1];
                        break;
                    case "F":
                        storage.AddFolder(int.Parse(record[1], CultureInfo.InvariantCulture), int.Parse(record[2], CultureInfo.InvariantCulture), record[3], record[4]);
                        break;
                    case "C":
                        storage.folders[int.Parse(record[1], CultureInfo.InvariantCulture)].ContainerClass = record[2];
                        break;
                    case "M":
                        storage.folders[int.Parse(record[1], CultureInfo.InvariantCulture)].messages.Add(new MessageInfo(record[2], StoreFile.Decode(record, 3), start));
                        break;
                }
            });
            return storage;
        }

        /// <summary>A standard folder directly under the root, with the container class of its kind.</summary>
        public FolderInfo CreatePredefinedFolder(string name, StandardIpmFolder folder)
        {
            string containerClass = folder == StandardIpmFolder.Contacts ? "IPF.Contact"
                                  : folder == StandardIpmFolder.Appointments ? "IPF.Appointment"
                                  : folder == StandardIpmFolder.Tasks ? "IPF.Task"
                                  : folder == StandardIpmFolder.Notes ? "IPF.StickyNote"
                                  : folder == StandardIpmFolder.Journal ? "IPF.Journal"
                                  : "IPF.Note";
            return RootFolder.GetSubFolder(name) ?? RootFolder.AddSubFolder(name, containerClass);
        }

        /// <summary>The stored item as a message; ToMapiMessageItem() gives the calendar, contact, ... back.</summary>
        public MapiMessage ExtractMessage(MessageInfo messageInfo)
        {
            return MapiMessage.FromRecord(StoreFile.Decode(file.ReadRecord(messageInfo.Start), 3));
        }

        internal FolderInfo AddFolder(int id, int parentId, string name, string containerClass)
        {
            var folder = new FolderInfo(this, id, name, containerClass);
            folders[id] = folder;
            if (folders.TryGetValue(parentId, out FolderInfo parent))
                parent.subFolders.Add(folder);
            return folder;
        }

        public void Dispose()
        {
            file.Close();
        }
    }
}
