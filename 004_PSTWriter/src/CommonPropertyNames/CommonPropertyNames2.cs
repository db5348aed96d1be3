namespace CommonPropertyNames
{
    /// <summary>
    /// Field names common to every item kind; the per-kind name classes inherit these so one lookup
    /// works for all.
    /// </summary>
    class CommonPropertyNames2
    {
        internal static string SubjectName = "Subject";//for MessageClass = Task,StickyNote //Superseeds Topic
        internal static string BodyName = "Body";//for (MessageClass=Task,StickyNote)
        internal static string FromName = "From"; //For (MessageClass=Task,StickyNote)
        internal static string FormName = "Form"; //For Form Name in the templates
        internal static string TypeName = "Type"; //for Contact
        internal static string CategoriesName = "Categories"; //For Tasks
        internal static string CalendarDateTimeName = "CalendarDateTime";
        /// <summary>
        /// Upper case on purpose, unlike EndDateTimeName; change the casing only together with
        /// every lookup that uses it.
        /// </summary>
        internal static string StartDateTimeUpperName = "STARTDATETIME"; //for MessageClass="IPM.Appointment";
        internal static string EndDateTimeName = "EndDateTime";   //for MessageClass="IPM.Appointment";
        /// <summary>
        /// Upper case like StartDateTimeUpperName, while EndDateName is mixed case.
        /// </summary>
        internal static string StartDateUpperName = "STARTDATE";     //for MessageClass="IPM.Appointment";
        internal static string EndDateName = "EndDate";       //for MessageClass="IPM.Appointment";
        internal static string StartTimeName = "StartTime";     //for MessageClass="IPM.Appointment";
        internal static string EndTimeName = "EndTime";       //for MessageClass="IPM.Appointment";
        internal static string AttachmentName = "Attachment"; //for MessageClass="IPM.Appointment";
    }
}
