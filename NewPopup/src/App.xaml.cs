/*
 * Decides at startup whether the popup should keep running, from one underscore-separated
 * argument, the registry and a data file. OnStartup splits the argument into a code, a calling id
 * and a task id and stores them in GlobalClass. It then calls ExeRunningAlready, which maps the
 * task id to an uninstall key name. When that key yields an executable name, ExeRunningAlready
 * deletes the scheduled task named code_taskid and requests shutdown. OnStartup then does the same
 * when the data file's second line equals code plus "_DSP=TRUE".
 */
using Microsoft.Win32;
using Microsoft.Win32.TaskScheduler;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace NewPopup
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Holds the data file's second line. It stays empty when the file cannot be read, so the
        /// comparison below fails and no task is deleted.
        /// </summary>
        string doNotShowPopup = string.Empty;
        protected override void OnStartup(StartupEventArgs e)
        {
            try
            {
                // Example: argument "A_B_122" gives code "A", calling id "B" and task id "122". A
                // missing argument or fewer than three parts throws into the outer catch, which
                // skips base.OnStartup.
                OPID = e.Args[0];
                string[] OP = OPID.Split('_');
                GlobalClass._CODE = OP[0];
                GlobalClass._CallingOPID = OP[1];
                GlobalClass._TaskOPID = OP[2];
                try
                {
                    // Runs before the file check, so the registry check alone can delete the task
                    // and request shutdown.
                    ExeRunningAlready();
                    // Strips one leading quote, then '[' from both ends, all newlines and spaces,
                    // then outer quotes, and splits on '\r'. Example: "[x\r\nA_DSP=TRUE" becomes
                    // "x\rA_DSP=TRUE", so element 1 is "A_DSP=TRUE".
                    string[] arrayxml = System.Text.RegularExpressions.Regex.Split(System.IO.File.ReadAllText(System.IO.Path.Combine(System.Environment.ExpandEnvironmentVariables("%ProgramW6432%") + @"\Zentemex ONE", @"xmlpopup.dat")).TrimStart('"').Trim('[').Replace("\n", string.Empty).Replace(" ", string.Empty).Trim('"'), "\r");
                    // Text with no carriage return gives a one-element array, so this index throws
                    // and doNotShowPopup stays empty.
                    doNotShowPopup = arrayxml[1];
                }
                catch(Exception ex)
                { }
                // Ordinal, case-sensitive match: for code "A" only "A_DSP=TRUE" matches.
                if (doNotShowPopup.Equals(GlobalClass._CODE + "_DSP=TRUE"))
                {
                    try
                    {
                        using (TaskService ss = new TaskService())
                        {
                            // The task name is code plus "_" plus task id, the same name deleted
                            // in ExeRunningAlready. If the task does not exist, DeleteTask
                            // throws, so Shutdown is skipped.
                            ss.RootFolder.DeleteTask(GlobalClass._CODE+"_" + GlobalClass._TaskOPID, true);
                            Application.Current.Shutdown();
                        }
                    }
                    catch(Exception ex)
                    { }
                }
                base.OnStartup(e);
            }
            catch (Exception ex)
            { }
        }
        /// <summary>
        /// Raw first argument as passed, before splitting.
        /// </summary>
        public string OPID { get; set; }
        /// <summary>
        /// Static results of ExeRunningAlready: the DisplayIcon value, the looked-up key name and
        /// the last path segment of DisplayIcon.
        /// </summary>
        private static string appLaunchPath = string.Empty;
        private static string regditPath = string.Empty;
        private static string installExe = string.Empty;

        /// <summary>
        /// Treats the product mapped to the current task id as installed when its uninstall key has
        /// a DisplayIcon. It reads GlobalClass._TaskOPID and _CODE, so OnStartup must set them
        /// first.
        /// </summary>
        public static void ExeRunningAlready()
        {
            // Maps task ids to uninstall subkey names. The lookup below takes the first pair whose
            // key equals the task id.
            List<KeyValuePair<string, string>> regdits = new List<KeyValuePair<string, string>>();
            regdits.Add(new KeyValuePair<string, string>("201", "{17520B79-9D56-4107-891F-5207F2B5B4D8}"));
            regdits.Add(new KeyValuePair<string, string>("202", "{6C4F538B-A66F-444E-9615-A2EBC202EFC5}"));
            regdits.Add(new KeyValuePair<string, string>("203", "{7BAA8C5C-160C-4258-AEC0-729E43638F9B}"));
            regdits.Add(new KeyValuePair<string, string>("204", "{D78E5094-F665-4F98-A552-43AE08C6C105}"));
            regdits.Add(new KeyValuePair<string, string>("122", "{6D74EB04-2E10-4266-A435-C5012FC68A36}"));            
            regdits.Add(new KeyValuePair<string, string>("151", "{76C8F882-DBFC-43FB-9483-E5DE5D7D5FFA}"));
            regdits.Add(new KeyValuePair<string, string>("147", "{A573D759-F894-448D-A420-3A9C31879F88}"));
            regdits.Add(new KeyValuePair<string, string>("205", "{2F4B8DB5-C0D1-478B-A127-FD25FA1CCDCA}"));
            regdits.Add(new KeyValuePair<string, string>("206", "{203FFCF4-6F3D-43C4-ACC9-80F5DB25841C}"));
            regdits.Add(new KeyValuePair<string, string>("123", "{30741E14-728C-4BA0-84C6-102155D65D89}"));
            regdits.Add(new KeyValuePair<string, string>("121", "{8DD5B1BF-E1BB-43DB-965C-DC6180A19518}"));
            regdits.Add(new KeyValuePair<string, string>("207", "{9F198151-82C8-4AE0-9290-4248B416BDF4}"));
            regdits.Add(new KeyValuePair<string, string>("139", "{789E7816-C3DD-4392-B486-7C913C26FEDA}"));
            regdits.Add(new KeyValuePair<string, string>("125", "{E1EEE93C-03D6-48E0-83AB-B13CCF966047}"));
            regdits.Add(new KeyValuePair<string, string>("133", "{665680CE-EABF-4678-94AA-F3253AD70B0A}"));
            regdits.Add(new KeyValuePair<string, string>("209", "{B8D1E97B-3C79-47A4-ADB7-09625917A2FB}"));
            regdits.Add(new KeyValuePair<string, string>("137", "{D3A5E63A-5648-48D8-9283-149D9BFE44E9}"));            
            regdits.Add(new KeyValuePair<string, string>("135", "{C2E9BCE3-56A8-4A85-9944-6FF3DDCCE816}"));
            regdits.Add(new KeyValuePair<string, string>("114", "{A9432A9B-0D1B-48DC-B139-845471B56F74}"));    
            regdits.Add(new KeyValuePair<string, string>("220", "{42409503-373A-43FE-B1B9-4923C7B7CB36}"));    
            regdits.Add(new KeyValuePair<string, string>("221", "{1D5BBBD9-8A29-481F-AA43-5209B97D6FF1}"));    
            regdits.Add(new KeyValuePair<string, string>("222", "{E8CFA44D-E9D9-4FBB-B5A5-7022E2FB8ACC}"));
            try
            {
                using RegistryKey localMachine64 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                string Registy = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

                using RegistryKey localKey = localMachine64.OpenSubKey(Registy);
                // A missing Uninstall key makes localKey null, so this throws and the catch leaves
                // installExe unchanged.
                string[] subkeyNames = localKey.GetSubKeyNames();
                // A task id absent from the table makes [0] throw, so no task is deleted.
                regditPath = regdits.Where(x => x.Key == GlobalClass._TaskOPID).Select(y => y.Value).ToArray()[0].Trim();
                var matchingKeyNames = subkeyNames.Where(x => x.Equals(regditPath)).ToArray();
                // When the plain name is absent, retries with "_is1" appended.
                if (matchingKeyNames == null || matchingKeyNames.Count() == 0)
                {
                    regditPath = regditPath + "_is1";
                    matchingKeyNames = subkeyNames.Where(x => x.Equals(regditPath)).ToArray();
                }
                if (matchingKeyNames != null && matchingKeyNames.Count() != 0)
                {
                    using RegistryKey registrySubKey = localKey.OpenSubKey(matchingKeyNames[0]);
                    // A missing DisplayIcon casts to null and Split then throws. Example:
                    // "C:\Apps\tool.exe" gives installExe "tool.exe".
                    appLaunchPath = (string)registrySubKey.GetValue("DisplayIcon");
                    installExe = appLaunchPath.Split('\\').LastOrDefault();
                }
                // Drops the suffix so the second lookup uses the table value.
                regditPath = regditPath.Replace("_is1", "");
                string Registy2 = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
                // Registry.LocalMachine uses the process's default view, so a 32-bit process reads
                // the redirected keys here. A match overrides the values from the 64-bit view.
                using (RegistryKey hk = Registry.LocalMachine.OpenSubKey(Registy2))
                {
                    if (hk != null)
                    {
                        // With no match, [0] throws and the catch keeps what the 64-bit lookup
                        // set.
                        string[] versionKeyNames = hk.GetSubKeyNames().Where(x => x.Equals(regditPath)).ToArray();
                        using RegistryKey registrySubKey = hk.OpenSubKey(versionKeyNames[0]);
                        appLaunchPath = (string)registrySubKey.GetValue("DisplayIcon");
                        installExe = appLaunchPath.Split('\\').LastOrDefault();
                    }                    
                }
            }
            catch (Exception ex)
            { }            
            // Any non-empty name from DisplayIcon counts as installed.
            if (!string.IsNullOrEmpty(installExe))
            {
                try
                {
                    using (TaskService ss = new TaskService())
                    {
                        // The true argument makes a missing task throw, so Shutdown runs only
                        // after an actual deletion.
                        ss.RootFolder.DeleteTask(GlobalClass._CODE+"_" + GlobalClass._TaskOPID, true);
                        Application.Current.Shutdown();
                    }
                }
                catch(Exception ex)
                {} 
            }
        }
    }
}
