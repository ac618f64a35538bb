/*
 * Base class that holds the ScheduleExecute its subclasses pass along and write their command-line
 * arguments into.
 */
using JalraTix.WindowsTaskScheduler.Interface;

namespace JalraTix.WindowsTaskScheduler
{
    class BaseScheduler
    {
        internal ScheduleExecute ScheduleExecute;
        internal BaseScheduler(ScheduleExecute execute)
        {
            ScheduleExecute = execute;
        }
    }
}
