using System;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// How an appointment or a task repeats: the pattern kind, its range and the details of that kind.
    /// </summary>
    public class RecurrenceInfo
    {
        public RecType RecurrencePattern;
        public DateTime RecurrenceStartDate;
        public DateTime RecurrenceEndDate;
        public Daily DailyRecurrence = new Daily();
        public Weekly WeeklyRecurrence = new Weekly();
        public Monthly MonthlyRecurrence = new Monthly();
        public Yearly YearlyRecurrence = new Yearly();
    }

    /// <summary>
    /// The end of a repetition: none, after Occurrence times, or by the end date.
    /// </summary>
    public class RecurrenceRange
    {
        public bool NoEndDate;
        public bool EndAfter;
        public bool EndBy;
        public int Occurrence;
        public int Interval;
    }

    public class Daily : RecurrenceRange
    {
        public bool EveryWeekDay;
    }

    public class Weekly : RecurrenceRange
    {
        /// <summary>Week day names, separated by ';' (or ',').</summary>
        public string WeekDays;
    }

    public class Monthly : RecurrenceRange
    {
        public RecSubType RecSubType;
        public int DayOfMonth;
        /// <summary>"first", "second", ... "last" followed by the week day, for RecSubType.ryearth.</summary>
        public string Week_Day;
        public int Week;
        public int WeekDaysInNumber;
    }

    public class Yearly : RecurrenceRange
    {
        public RecSubType RecSubType;
        public int DayOfMonth;
        public WeekDays WeekDaysEnum;
        public Weeks WeekEnum;
        public int WeekDaysInNumber;
    }
}
