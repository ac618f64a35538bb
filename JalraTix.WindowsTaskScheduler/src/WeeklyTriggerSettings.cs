/*
 * Fills in the weekly part of the command: the days as /D and the week interval as /MO. The longer
 * overload also adds a repeat interval as /RI, with a matching /DU for intervals of an hour or
 * more. Both then pass on to a ScheduleTime.
 */
using JalraTix.WindowsTaskScheduler.Interface;
using JalraTix.WindowsTaskScheduler.Models;
using System;
using System.Linq;

namespace JalraTix.WindowsTaskScheduler
{
    class WeeklyTriggerSettings : BaseScheduler, IWeeklyTriggerSettings
    {
        internal WeeklyTriggerSettings(ScheduleExecute execute)
            : base(execute)
        {

        }

        public IScheduleTime SetWeeksToRun(int runEveryXWeeks = 1, params WeekDays[] weekDays)
        {

            // An empty day list leaves D unset; days are joined as, e.g., MON,WED.
            if (weekDays != null && weekDays.Count() > 0)
                ScheduleExecute.SetArgument("D", String.Join(",", weekDays.Select(x => x.ToString())));

            // Values above 52 mark the response as failed, but MO is still written; Execute then
            // stops before running SCHTASKS.
            if (runEveryXWeeks > 52)
            {
                ScheduleExecute.Response.IsSuccess = false;
                ScheduleExecute.Response.ErrorMessage = "RunEveryXWeeks value in SetWeeksToRun method should be less than 52";
            }

            ScheduleExecute.SetArgument("MO", runEveryXWeeks.ToString());
            return new ScheduleTime(ScheduleExecute);
        }


        public IScheduleTime SetWeeksToRun(int runEveryXWeeks = 1, int runEveryXMinutes = 0, params WeekDays[] weekDays)
        {

            // Sets the days and MO first; a failed week check stays in Response.
            this.SetWeeksToRun(runEveryXWeeks, weekDays);

            // DU is derived from the interval plus one minute, e.g. 125 minutes gives 0002:06 and
            // 119 minutes gives 0002:00.
            if (runEveryXMinutes >= 60)
            {
                int totalMinutes = runEveryXMinutes + 1;
                int hours = totalMinutes / 60;
                int minutes = totalMinutes - (hours * 60);
                ScheduleExecute.SetArgument("DU", String.Format("{0:D4}:{1:D2}", hours, minutes));
            }

            // Any nonzero value, negatives included, is written as RI; for values under 60, this
            // method sets no DU.
            if (runEveryXMinutes != 0)
                ScheduleExecute.SetArgument("RI", runEveryXMinutes.ToString());

            return new ScheduleTime(ScheduleExecute);

        }

    }
}
