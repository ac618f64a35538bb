/*
 * Fills in the monthly part of a SCHTASKS create command on the shared ScheduleExecute. It then
 * hands that instance to a ScheduleTime for the start, end and duration settings.
 */
using JalraTix.WindowsTaskScheduler.Interface;
using JalraTix.WindowsTaskScheduler.Models;
using System;
using System.Linq;

namespace JalraTix.WindowsTaskScheduler
{
    class MonthlyTriggerSettings : BaseScheduler, IMonthlyTriggerSettings
    {
        internal MonthlyTriggerSettings(ScheduleExecute execute)
            : base(execute)
        {

        }

        public IScheduleTime SetMonthsToRun(int runEveryXminutes = 0, int runOnDay = 0, params CalendarMonths[] calendarMonths)
        {
            // Zero or negative values skip RI and D, so those arguments are written only when
            // positive.
            if (runEveryXminutes > 0)
                ScheduleExecute.SetArgument("RI", runEveryXminutes.ToString());

            if (runOnDay > 0)
                ScheduleExecute.SetArgument("D", runOnDay.ToString());

            // A null array, or one containing All, sends /MO 1 and no month list; otherwise the
            // months are joined as, e.g., JAN,MAR, and an empty array gives an empty /M value.
            if (calendarMonths == null || calendarMonths.Contains(CalendarMonths.All))
            {
                ScheduleExecute.SetArgument("MO", "1");
            }
            else
            {
                ScheduleExecute.SetArgument("M", String.Join(",", calendarMonths.Select(x => x.ToString())));
            }

            return new ScheduleTime(ScheduleExecute);
        }


        public IScheduleTime SetMonthsToRun(int runEveryXminutes = 0, int runOnDay = 0, int runMonthsApart = 1)
        {
            if (runEveryXminutes > 0)
                ScheduleExecute.SetArgument("RI", runEveryXminutes.ToString());

            if (runOnDay > 0)
                ScheduleExecute.SetArgument("D", runOnDay.ToString());

            // Unlike the other overload, this one always writes MO, even for 0 or negative values,
            // and sets no /M list.
            ScheduleExecute.SetArgument("MO", runMonthsApart.ToString());

            return new ScheduleTime(ScheduleExecute);
        }

    }
}
