/*
 * Entry point of the fluent chain: Configure creates the ScheduleExecute, optionally with switches
 * for a remote machine and credentials. CreateTask adds the create, name and program switches
 * before handing over to trigger selection. DeleteTask and the existence check run SCHTASKS
 * straight away, while the create command runs only when Execute ends the chain.
 */
using System;
using JalraTix.WindowsTaskScheduler.Interface;
using System.Diagnostics;

namespace JalraTix.WindowsTaskScheduler
{
    public class WindowTaskScheduler
    {
        public static ITaskSchedulerInitialization Configure()
        {
            ScheduleExecute execute = new ScheduleExecute();
            return new TaskSchedulerInitialization(execute);
        }

        public static ITaskSchedulerInitialization Configure(String machineName, String username, String password)
        {
            ScheduleExecute execute = new ScheduleExecute();
            // S, U and P are sent with every command of this chain, including the query and the
            // delete.
            execute.SetArgument("S", machineName);
            execute.SetArgument("U", username);
            execute.SetArgument("P", password);
            return new TaskSchedulerInitialization(execute);
        }

    }


    class TaskSchedulerInitialization : BaseScheduler, ITaskSchedulerInitialization
    {
        internal TaskSchedulerInitialization(ScheduleExecute execute)
            : base(execute)
        {

        }
        #region ITaskSchedulerInitialization Members

        /// <summary>
        /// An existing task with the same name on the same machine is deleted first, so creating a
        /// task replaces it.
        /// </summary>
        IScheduleTrigger ITaskSchedulerInitialization.CreateTask(string taskName, string taskPath)
        {
            // The query runs now rather than at Execute, so the delete happens even if the chain
            // is never executed.
            if (TaskHelper.IsTaskExists(taskName, ScheduleExecute.GetRemoteArguments()))
                DeleteTask(taskName);

            // A null value makes Execute write just /Create with no value.
            ScheduleExecute.SetArgument("Create", null);
            // The quotes keep names and paths that contain spaces as single arguments.
            ScheduleExecute.SetArgument("TN", "\"" + taskName + "\"");
            ScheduleExecute.SetArgument("TR", "\"" + taskPath + "\"");
            return new ScheduleTrigger(ScheduleExecute);
        }

        public void DeleteTask(string taskName)
        {
            ProcessStartInfo processStartInfo = TaskHelper.GetProcessStartInfo();
            processStartInfo.Arguments = TaskHelper.GetTaskDeleteArguments(taskName) + ScheduleExecute.GetRemoteArguments();
            using (Process p = Process.Start(processStartInfo))
            {
                // Waits for the delete to finish before CreateTask continues.
                p.WaitForExit();
            }
        }

        #endregion
    }
}
