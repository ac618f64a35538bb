/*
 * Builds SCHTASKS.exe process settings and argument strings for querying and deleting a task by
 * name. It checks whether a task exists by running a query and looking at the output.
 */
using System;
using System.IO;
using System.Diagnostics;

namespace JalraTix.WindowsTaskScheduler
{
    class TaskHelper
    {
        public static String GetTaskQueryArguments(String taskName)
        {
            return String.Format(@"/Query /TN {0} /FO LIST /v", QuoteArgument(taskName));
        }

        public static String GetTaskDeleteArguments(String taskName)
        {
            return String.Format("/delete /TN {0} /f", QuoteArgument(taskName));
        }

        private static String QuoteArgument(String value)
        {
            // Removes embedded quotes and wraps the value in quotes, so a name with spaces stays
            // one argument; null gives an empty quoted name.
            return "\"" + (value ?? String.Empty).Replace("\"", String.Empty) + "\"";
        }

        public static ProcessStartInfo GetProcessStartInfo()
        {
            // Both streams are redirected so callers read them instead of a console, and no window
            // is shown.
            return new ProcessStartInfo()
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                FileName = @"SCHTASKS.exe",
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
        }
        /// <summary>
        /// Any text on standard output counts as the task existing; the process is waited on once
        /// its output is read. remoteArguments name the machine that is asked.
        /// </summary>
        public static Boolean IsTaskExists(String taskName, String remoteArguments)
        {
            ProcessStartInfo processStartInfo = GetProcessStartInfo();
            processStartInfo.Arguments = GetTaskQueryArguments(taskName) + remoteArguments;

            using (Process p = Process.Start(processStartInfo))
            using (StreamReader reader = p.StandardOutput)
            {
                // Reading to the end before waiting keeps the process from blocking on a full
                // output pipe.
                string result = reader.ReadToEnd();
                p.WaitForExit();

                if (!string.IsNullOrEmpty(result))
                    return true;

                return false;
            }
        }

        
    }
}
