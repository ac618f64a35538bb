/*
 * Enum member names are written as they stand into SCHTASKS arguments via ToString, e.g.
 * WeekDays.MON becomes MON.
 */
namespace JalraTix.WindowsTaskScheduler.Models
{
    public enum CalendarMonths
    {
        /// <summary>
        /// All makes SetMonthsToRun send /MO 1 instead of a /M month list.
        /// </summary>
        All,
        JAN,
        FEB,
        MAR,
        APR,
        MAY,
        JUN,
        JUL,
        AUG,
        SEP,
        OCT,
        NOV,
        DEC
    }

    public enum WeekDays
    {
        MON,
        TUE,
        WED,
        THU,
        FRI,
        SAT,
        SUN
    }

    enum SchedulingFrequencyType
    {
        Monthly,
        Daily
    }

    
}
