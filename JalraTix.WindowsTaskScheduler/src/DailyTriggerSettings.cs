/*
 * Handles the daily step of the chain: it optionally sets a repeat interval in minutes as /RI,
 * then passes the shared ScheduleExecute to a ScheduleTime.
 */
using JalraTix.WindowsTaskScheduler.Interface;
using JalraTix.WindowsTaskScheduler.Models;

namespace JalraTix.WindowsTaskScheduler
{
    class DailyTriggerSettings : BaseScheduler, IDailyTriggerSettings
    {

        internal DailyTriggerSettings(ScheduleExecute execute)
            : base(execute)
        {

        }

        public IScheduleTime RunEveryXMinutes(int? minutes = null)
        {

            // With null, any RI argument already stored is left untouched.
            if (minutes.HasValue)
                ScheduleExecute.SetArgument("RI", minutes.Value.ToString());

            return new ScheduleTime(ScheduleExecute);
        }
    }
}
