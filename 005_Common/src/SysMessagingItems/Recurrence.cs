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
        /// <summary>Week day numbers 0 (Sunday) to 6 (Saturday), separated by ';', e.g. "1;3;5".</summary>
        public string WeekDays;
    }

    public class Monthly : RecurrenceRange
    {
        public RecSubType RecSubType;
        public int DayOfMonth;
        /// <summary>"position.day" entries separated by ';' (position 1-4, 5 last; day 0-6 from Sunday), e.g. "2.4", for RecSubType.ryearth.</summary>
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
