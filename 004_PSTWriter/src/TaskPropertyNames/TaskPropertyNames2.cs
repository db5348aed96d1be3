/*
 * Collects four field-name strings for tasks and inherits the shared names, including Subject and
 * Categories, from CommonPropertyNames2.
 */
namespace TaskPropertyNames
{
    class TaskPropertyNames2 : CommonPropertyNames.CommonPropertyNames2
    {
        //PrivateProps
        internal static string CopyToName = "CopyTo";
        internal static string TaskName = "Task";
        internal static string DueDateName = "DueDate";
        internal static string ImportanceName = "Importance";
    }
}
