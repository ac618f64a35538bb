/*
 * Holds static state shared by the windows: the installer's result, the worker threads to wait on,
 * several code strings and the downloaded file name, plus a helper that returns the temp folder.
 */
using System.Collections.Generic;
using System.IO;

namespace NewPopup
{
    public class GlobalClass
    {
        /// <summary>
        /// Holds the installer's exit code, or 1 when it could not be run.
        /// </summary>
        public static int success = 0;
        public static List<System.Threading.Thread> Allthread = new List<System.Threading.Thread>();
        public static string _CODE = string.Empty;
        public static string _CallingOPID = string.Empty;
        public static string _TaskOPID = string.Empty;
        public static string _DWLD = string.Empty;
        public static string DownlodeExe = string.Empty;


        public static string GetTemporaryDirectory()
        {
            // GetTempPath ends with a separator, so callers append a file name directly.
            string tempDirectory = Path.GetTempPath();
            Directory.CreateDirectory(tempDirectory);
            return tempDirectory;
        }

    }
}
