/*
 * Holds one task, marked IPM_TASK by its constructor, with the people involved, its dates, work
 * figures, status codes and a recurrence.
 */
using System;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// A task (a Notes to-do).
    /// </summary>
    public class TaskItem : GenericMessageItem
    {
        public ItemID Task_ID = new ItemID();

        public string Owner;
        public string Delegator;
        public string SenderEmailAddress;
        public string SenderEmailType;
        public string SenderName;
        public string To;
        public string CC;
        public string BCC;
        public string ReminderSoundFile;

        public DateTime StartDate;
        public DateTime DueDate;
        public DateTime DateCompleted;
        public DateTime ReminderTime;

        public bool TaskAccepted;
        public int ActualWork;
        public int TotalWork;
        public int TaskHistory;
        public int TaskMode;
        public int TaskState;
        public int Ownership;
        /// <summary>0 daily, 1 weekly, 2 monthly, 3 yearly.</summary>
        public int RecurrenceType;
        public int Importance;
        public int Priority;
        public int PercentComplete;
        /// <summary>0 not started, 1 in progress, 2 complete, 3 waiting, 4 deferred.</summary>
        public int Status;
        public bool ReminderSet;
        public bool IsRecurring;
        public bool Complete;

        /// <summary>
        /// Unlike AppointmentItem.RecurrenceObject, which stays null for a single appointment, this
        /// is always created, so a task that does not repeat still carries a RecurrenceInfo, and
        /// its presence alone does not show that the task repeats.
        /// </summary>
        public RecurrenceInfo ObjectRecurrence = new RecurrenceInfo();

        public TaskItem()
        {
            m_objIPMClassType = IPMClassType.IPM_TASK;
        }
    }
}
