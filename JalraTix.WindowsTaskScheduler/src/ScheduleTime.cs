/*
 * Provides the fluent start and end date and time steps that follow a trigger choice, all writing
 * into the shared ScheduleExecute. ScheduleTime also offers RunDurationFor and SetEndTime, each of
 * which returns a ScheduleTimeFilter. That narrower type still allows a start time and start and
 * end dates, but no second duration or end time. Both types end the chain with Execute, which runs
 * SCHTASKS.
 */
using System;
using System.Globalization;
using JalraTix.WindowsTaskScheduler.Interface;
using JalraTix.WindowsTaskScheduler.Models;

namespace JalraTix.WindowsTaskScheduler
{
    class BaseSchduleTime : BaseScheduler
    {
        internal BaseSchduleTime(ScheduleExecute execute) : base(execute)
        {

        }

        public void SetStartTimeArgument(TimeSpan timeSpan)
        {
            // TimeSpan.ToString gives hh:mm:ss, e.g. 9 hours 30 minutes becomes 09:30:00; a span
            // of a day or more adds a d. prefix.
            ScheduleExecute.SetArgument("st", timeSpan.ToString());
        }

        public void SetStartDateArgument(DateTime dateTime)
        {
            // The invariant culture keeps the slashes, whatever the current culture's date separator.
            ScheduleExecute.SetArgument("sd", dateTime.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture));
        }

        public void SetEndDateArgument(DateTime dateTime)
        {
            // Uses the same invariant, month-first form as the start date.
            ScheduleExecute.SetArgument("ed", dateTime.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture));
        }

        public SchedulerResponse Execute()
        {
            // Runs the shared ScheduleExecute, so any step in the chain can finish it.
            return ScheduleExecute.Execute();
        }
    }

    class ScheduleTimeFilter : BaseSchduleTime, IScheduleTimeFilter
    {
        internal ScheduleTimeFilter(ScheduleExecute execute) : base(execute)
        {

        }

        #region IScheduleTimeFilter Members

        public IScheduleTimeFilter SetStartTime(TimeSpan timeSpan)
        {
            this.SetStartTimeArgument(timeSpan);
            return this;
        }

        public IScheduleTimeFilter SetStartDate(DateTime dateTime)
        {
            this.SetStartDateArgument(dateTime);
            return this;
        }

        public IScheduleTimeFilter SetEndDate(DateTime dateTime)
        {
            this.SetEndDateArgument(dateTime);
            return this;
        }

        #endregion
    }

    class ScheduleTime : BaseSchduleTime, IScheduleTime
    {
        internal ScheduleTime(ScheduleExecute execute) : base(execute)
        {

        }


        #region IScheduleTime Members

        public IScheduleTime SetStartTime(TimeSpan timeSpan)
        {
            this.SetStartTimeArgument(timeSpan);
            return this;
        }

        public IScheduleTime SetStartDate(DateTime dateTime)
        {
            this.SetStartDateArgument(dateTime);
            return this;
        }

        public IScheduleTime SetEndDate(DateTime dateTime)
        {
            this.SetEndDateArgument(dateTime);
            return this;
        }

        /// <summary>
        /// Days count as hours: 1 day 2 hours gives 0026:00.
        /// </summary>
        public IScheduleTimeFilter RunDurationFor(TimeSpan duration)
        {
            // RI is checked only if an earlier step set it; without RI, the duration is accepted
            // as given.
            String runEveryMinutesArg = ScheduleExecute.GetArument("RI");
            if (!String.IsNullOrEmpty(runEveryMinutesArg))
            {
                int runEveryMinutes = Convert.ToInt32(runEveryMinutesArg);
                // The cast drops fractions, e.g. 90.5 minutes counts as 90.
                int totalDurationMinutes = (int)duration.TotalMinutes;
                if (totalDurationMinutes < runEveryMinutes)
                {
                    // Records the error but still writes DU and continues; Execute later returns
                    // this response without running SCHTASKS.
                    ScheduleExecute.Response.IsSuccess = false;
                    ScheduleExecute.Response.ErrorMessage = "Duration minutes should be greater than Run every minutes";
                }
            }

            // The truncated TotalHours includes whole days, and Minutes is the remainder, e.g. 2
            // hours 45 minutes gives 0002:45; seconds are dropped.
            ScheduleExecute.SetArgument("DU", String.Format("{0:D4}:{1:D2}", (int)duration.TotalHours, duration.Minutes));

            return new ScheduleTimeFilter(ScheduleExecute);
        }

        public IScheduleTimeFilter SetEndTime(TimeSpan timeSpan)
        {
            // Et takes the same hh:mm:ss form as the start time.
            ScheduleExecute.SetArgument("Et", timeSpan.ToString());
            return new ScheduleTimeFilter(ScheduleExecute);
        }

        #endregion
    }

}
