/*
 * Picks the schedule frequency as the /SC argument and returns the builder for that frequency,
 * sharing the same ScheduleExecute. Calling a second Run method overwrites SC but keeps any
 * switches already set.
 */
using JalraTix.WindowsTaskScheduler.Interface;

namespace JalraTix.WindowsTaskScheduler
{
    class ScheduleTrigger : BaseScheduler, IScheduleTrigger
    {
        internal ScheduleTrigger(ScheduleExecute execute)
            : base(execute)
        {

        }

        public IMonthlyTriggerSettings RunMonthly()
        {
            ScheduleExecute.SetArgument("SC", "Monthly");
            return new MonthlyTriggerSettings(ScheduleExecute);
        }


        public IDailyTriggerSettings RunDaily()
        {
            ScheduleExecute.SetArgument("SC", "Daily");
            return new DailyTriggerSettings(ScheduleExecute);
        }

        public IWeeklyTriggerSettings RunWeekly()
        {
            ScheduleExecute.SetArgument("SC", "Weekly");
            return new WeeklyTriggerSettings(ScheduleExecute);

        }

        public IScheduleTime RunHourly()
        {
            ScheduleExecute.SetArgument("SC", "Hourly");            
            // Hourly has no frequency-specific settings here, so it goes straight to the time
            // step.
            return new ScheduleTime(ScheduleExecute);
        }
    }
}
