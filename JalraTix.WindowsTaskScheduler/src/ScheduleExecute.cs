/*
 * Collects SCHTASKS switches as key/value pairs from the builder chain and runs SCHTASKS.exe with
 * them once Execute is called. Builders share one instance and call SetArgument to add or
 * overwrite a switch. They may also mark Response as failed for invalid input; Execute then skips
 * the process and returns that response. Otherwise, stderr text, a timeout or an exception turns
 * the response into a failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalraTix.WindowsTaskScheduler.Interface;
using System.Diagnostics;
using JalraTix.WindowsTaskScheduler.Models;
using System.IO;

namespace JalraTix.WindowsTaskScheduler
{
    public class ScheduleExecute : IScheduleTaskExecute
    {
        /// <summary>
        /// Starts as successful; builders and Execute only ever set it to failed, never back to
        /// true.
        /// </summary>
        public SchedulerResponse Response;
        /// <summary>
        /// Holds one value per switch name; a later SetArgument for the same key replaces the
        /// earlier value.
        /// </summary>
        Dictionary<String, String> arguments = new Dictionary<String, String>();
        
        public SchedulerResponse Execute()
        {
            if (!Response.IsSuccess)
                return Response;

            try
            {
                ProcessStartInfo processStartInfo = TaskHelper.GetProcessStartInfo();            
                // Each pair becomes "/Key Value", e.g. SC=Daily gives /SC Daily; a null value is
                // formatted as empty, leaving a bare switch such as /Create.
                processStartInfo.Arguments = String.Join(" ", arguments.Select(x => String.Format("/{0} {1}", x.Key, x.Value)));            
                using (Process p = Process.Start(processStartInfo))
                using (StreamReader reader = p.StandardError)
                {
                    // This waits at most 30 seconds; a process still running then is stopped and
                    // the call fails.
                    if (!p.WaitForExit(30000))
                    {
                        p.Kill();
                        throw new TimeoutException("SCHTASKS.exe did not exit within 30 seconds.");
                    }

                    // Read after the process exits; any stderr text marks the run as failed, with
                    // that text as the message.
                    string result = reader.ReadToEnd();

                    if (!string.IsNullOrEmpty(result))
                    {
                        Response.IsSuccess = false;
                        Response.ErrorMessage = result ;
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure to start the process and the timeout both end here, keeping the
                // exception message.
                Response.IsSuccess = false;
                Response.ErrorMessage = ex.Message;
            }

            return Response;
        }

        internal ScheduleExecute()
        {
            Response = new SchedulerResponse() { IsSuccess = true };
        }

        
        internal void SetArgument(String argName, String argValue)
        {
            if (!arguments.ContainsKey(argName))
                arguments.Add(argName, "");

            arguments[argName] = argValue;
        }

        internal String GetArument(String argName)
        {
            // Returns null for a missing key, which RunDurationFor treats like an empty value.
            if (arguments.ContainsKey(argName))
                return arguments[argName];
            else
                return null;
        }

        internal bool ContainsKey(String key)
        {
            return arguments.ContainsKey(key);
        }

        /// <summary>
        /// The S, U and P arguments that Configure set for a remote machine, each as " /Key Value";
        /// empty for this machine.
        /// </summary>
        internal String GetRemoteArguments()
        {
            return String.Concat(new[] { "S", "U", "P" }.Where(ContainsKey).Select(x => String.Format(" /{0} {1}", x, arguments[x])));
        }

    }
}
