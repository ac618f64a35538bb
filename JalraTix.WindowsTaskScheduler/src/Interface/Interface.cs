using JalraTix.WindowsTaskScheduler.Models;
using System;
using System.Collections.Generic;

namespace JalraTix.WindowsTaskScheduler.Interface
{
    public interface IDailyTriggerSettings
    {
        IScheduleTime RunEveryXMinutes(int? minutes = null);

    }

    public interface IWeeklyTriggerSettings
    {

        /// <summary>
        /// This API Set Weeks, Days and Run Every minutes value
        /// </summary>
        /// <param name="weekDays">List of days</param>
        /// <param name="runEveryXWeeks">Enter number to schedule every x weeks</param>
        /// <returns></returns>
        IScheduleTime SetWeeksToRun(int runEveryXWeeks = 1, params WeekDays[] weekDays);

        /// <param name="weekDays">List of days</param>
        /// <param name="runEveryXWeeks">Enter number to schedule every x weeks</param>
        /// <param name="runEveryXMinutes">Enter number to schedule every x minutes</param>
        /// <returns></returns>
        IScheduleTime SetWeeksToRun(int runEveryXWeeks = 1, int runEveryXMinutes = 0, params  WeekDays[] weekDays);

    }

    public interface IMonthlyTriggerSettings
    {
        /// <summary>
        /// This API Set Calendar Months and Days and Run Every minutes value
        /// </summary>
        /// <param name="calendarMonths">List of months</param>
        /// <param name="runOnDay">Run only on day</param>
        /// <returns></returns>
        IScheduleTime SetMonthsToRun(int runEveryXminutes = 0, int runOnDay = 0, params CalendarMonths[] calendarMonths);


        /// <summary>
        /// This API Run every x months on day and Run Every minutes value. 
        /// </summary>
        /// <param name="runEveryXminutes">optional Run Every minutes value</param>
        /// <param name="runOnDay">Run only on day</param>
        /// <param name="runMonthsApart">Run month every apart</param>
        /// <returns></returns>
        IScheduleTime SetMonthsToRun(int runEveryXminutes = 0, int runOnDay = 0, int runMonthsApart = 1);



    }


    public interface ITaskSchedulerInitialization
    {
        IScheduleTrigger CreateTask(String taskName, String taskPath);
        void DeleteTask(String taskName);
    }

    public interface IBaseTriggerSettings
    {
        IScheduleTime SetDefaultTrigger();
    }

    public interface IScheduleTime : IScheduleTaskExecute
    {
        IScheduleTime SetStartTime(TimeSpan timeSpan);
        IScheduleTime SetStartDate(DateTime dateTime);
        IScheduleTime SetEndDate(DateTime dateTime);

        /// <summary>
        /// Changes the duration of time that the current schedule execution lasts.
        /// </summary>
        /// <param name="duration">Duration is always more than RunEveryXminutes</param>
        IScheduleTimeFilter RunDurationFor(TimeSpan duration);
                
        /// <summary>
        /// Ends the repetition pattern on the specified time
        /// </summary>
        IScheduleTimeFilter SetEndTime(TimeSpan timeSpan);


    }

    public interface IScheduleTimeFilter : IScheduleTaskExecute
    {
        IScheduleTimeFilter SetStartTime(TimeSpan timeSpan);
        IScheduleTimeFilter SetStartDate(DateTime dateTime);
        IScheduleTimeFilter SetEndDate(DateTime dateTime);
    }

    public interface IScheduleTrigger
    {
        IMonthlyTriggerSettings RunMonthly();
        IDailyTriggerSettings RunDaily();
        IWeeklyTriggerSettings RunWeekly();
        IScheduleTime RunHourly(); 
    }

    interface ITaskScheduler
    {
        void Configure();
    }

    public interface IScheduleTaskExecute
    {
        SchedulerResponse Execute();
    }
}
