/*
 * Wraps the shared ScheduleExecute with two private helpers that write a minute count as the RI or
 * DU argument, replacing any value already stored under that key.
 */
using JalraTix.WindowsTaskScheduler.Interface;
using JalraTix.WindowsTaskScheduler.Models;

namespace JalraTix.WindowsTaskScheduler
{
    class BaseTriggerSettings : BaseScheduler
    {

        internal BaseTriggerSettings(ScheduleExecute execute)
            : base(execute)
        {

        }

        private void RunEveryMinutes(int minutes)
        {
            ScheduleExecute.SetArgument("RI", minutes.ToString());
        }

        private void SetRunForDurtion(int hours,int minutes)
        {
            ScheduleExecute.SetArgument("DU", minutes.ToString());
        }
        
    }
}
