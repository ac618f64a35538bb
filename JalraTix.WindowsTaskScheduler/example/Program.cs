/*
 * Creates a daily task that starts notepad every 30 minutes from 09:00 today for 8 hours. It
 * prints whether Execute succeeded, along with any error text, and then deletes the task by name.
 */
using System;
using JalraTix.WindowsTaskScheduler;
using JalraTix.WindowsTaskScheduler.Models;

namespace JalraTix.WindowsTaskScheduler.Example
{
    class Program
    {
        static void Main(string[] args)
        {
            String taskName = "JalraTixExample";

            SchedulerResponse response = WindowTaskScheduler.Configure()
                .CreateTask(taskName, @"C:\Windows\notepad.exe")
                .RunDaily()
                .RunEveryXMinutes(30)
                .SetStartTime(new TimeSpan(9, 0, 0))
                .SetStartDate(DateTime.Today)
                .RunDurationFor(new TimeSpan(8, 0, 0))
                .Execute();
            Console.WriteLine("Create {0}: IsSuccess={1} {2}", taskName, response.IsSuccess, response.ErrorMessage);

            // Configure() is called again, so the deletion works on the local machine, just as the
            // creation did.
            WindowTaskScheduler.Configure().DeleteTask(taskName);
            Console.WriteLine("Deleted {0}", taskName);
        }
    }
}
