namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// The kind of a messaging item; the reader sets it and the writer switches on it.
    /// </summary>
    public enum IPMClassType
    {
        IPM_NOTE,
        IPM_APPOINTMENT,
        IPM_CONTACT,
        IPM_CLASS_DISTRIBUTIONLIST,
        IPM_TASK,
        IPM_JOURNAL,
        AccountTasks,
        Notification,
        OutlookInfoAlert,
        MailNote,
        MailUnknown,
        HTTPMail,
        MailSMS
    }

    /// <summary>
    /// The kind of PST folder an item is written to.
    /// </summary>
    public enum FolderType
    {
        inbox,
        calendar,
        contacts,
        distlist,
        tasks,
        journal,
        Email,
        Note,
        Undefined
    }

    public enum RecType
    {
        daily,
        weekly,
        monthly,
        yearly
    }

    /// <summary>
    /// regener: on a day number of the month; ryearth: on the nth week day.
    /// </summary>
    public enum RecSubType
    {
        regener,
        ryearth
    }

    public enum WeekDays
    {
        day,
        wday,
        weekend,
        Sunday,
        Monday,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday
    }

    public enum Weeks
    {
        first,
        second,
        third,
        fourth,
        last,
        FIFTH_WEEK
    }
}
