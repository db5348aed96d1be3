// Stand-in for the Aspose.Email library (MAPI tasks, journal entries and notes), written from the
// callers in 004_PSTWriter/src/PSTWriter. Only the members that code uses.
using System;
using System.IO;
using Aspose.Email.Storage.Mapi;

namespace Aspose.Email.Mapi
{
    public enum MapiTaskAcceptanceState { Unknown = 0, Accepted = 1, Rejected = 2 }

    /// <summary>Values as MS-OXOTASK gives them; the writer casts the others from numbers.</summary>
    public enum MapiTaskHistory { Assigned = 5 }

    public enum MapiTaskMode { }

    public enum MapiTaskState { }

    public enum MapiTaskOwnership { AssignersCopy = 1 }

    public enum MapiTaskStatus { Complete = 2 }

    [Flags]
    public enum MapiJournalDocumentStatus { None = 0, Printed = 1, Saved = 2, Routed = 4, Posted = 8 }

    public enum MapiJournalFlags { None = 0, Icon = 1 }

    public enum NoteColor { }

    public enum NoteSaveFormat { Msg }

    public class MapiTaskUsers
    {
        internal MapiTaskUsers() { }

        public string Owner { get; set; }

        public MapiTaskOwnership Ownership { get; set; }

        public MapiContactElectronicAddress Assigner { get; } = new MapiContactElectronicAddress();

        public string Delegator { get; set; }

        public MapiRecipientCollection Attendees { get; } = new MapiRecipientCollection();
    }

    public class MapiTask : MapiMessageItemBase
    {
        public MapiTask()
        {
            MessageClass = "IPM.Task";
        }

        public MapiTask(string subject, string body, DateTime startDate, DateTime dueDate) : this()
        {
            Subject = subject;
            Body = body;
            StartDate = startDate;
            DueDate = dueDate;
        }

        public MapiTaskAcceptanceState AcceptanceState { get; set; }

        public int ActualEffort { get; set; }

        public int EstimatedEffort { get; set; }

        public MapiTaskHistory History { get; set; }

        public MapiTaskMode Mode { get; set; }

        public string ReminderFileParameter { get; set; }

        public bool ReminderSet { get; set; }

        public DateTime ReminderTime { get; set; }

        public MapiTaskState State { get; set; }

        public MapiCalendarRecurrencePattern Recurrence { get; set; }

        public MapiTaskUsers Users { get; } = new MapiTaskUsers();

        public int PercentComplete { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime DueDate { get; set; }

        public DateTime DateCompleted { get; set; }

        public MapiTaskStatus Status { get; set; }
    }

    public class MapiJournal : MapiMessageItemBase
    {
        public MapiJournal()
        {
            MessageClass = "IPM.Activity";
        }

        public MapiJournalDocumentStatus DocumentStatus { get; set; }

        public string Description { get; set; }

        public MapiJournalFlags Flags { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public string[] Companies { get; set; }
    }

    public class MapiNote : MapiMessageItemBase
    {
        public MapiNote()
        {
            MessageClass = "IPM.StickyNote";
        }

        public DateTime CreationDate { get; set; }

        public int Height { get; set; }

        public int Width { get; set; }

        public NoteColor Color { get; set; }

        /// <summary>Writes the note as one record of the stand-in's file format.</summary>
        public void Save(Stream stream, NoteSaveFormat format)
        {
            // The format argument is ignored here: the note becomes one record of this stub's text
            // file, whereas Aspose.Email writes it as an Outlook MSG file.
            ItemRecord.Save(this, stream);
        }
    }
}
