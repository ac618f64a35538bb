/*
 * Shows a popup in the bottom-right corner of the screen's work area that offers to start an
 * installed program or to close the application. A single window is created on first use through
 * InstanceSucessfull, and its constructor loads culture-specific strings and positions it.
 * Launching maps GlobalClass._TaskOPID to an Uninstall subkey name, reads that entry's DisplayIcon
 * value to get an executable path, starts it and shuts the application down. The launch path and
 * the cancel path both delete the scheduled task named from GlobalClass._CODE and _TaskOPID, and
 * they ignore any failure while doing so.
 */
using MahApps.Metro.Controls;
using Microsoft.Win32;
using Microsoft.Win32.TaskScheduler;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace NewPopup
{
    /// <summary>
    /// Interaction logic for sucessfull.xaml
    /// </summary>
    public partial class Sucessfull : MetroWindow
    {
       
        /// <summary>
        /// Backing field for InstanceSucessfull. It stays null until the property is first read.
        /// </summary>
        private static Sucessfull _instanceSucessfull;
   
        /// <summary>
        /// Holds the Uninstall subkey name being searched for. Launchfile sets it, and it may carry
        /// the "_is1" suffix while the fallback lookup runs.
        /// </summary>
        private string regditPath = string.Empty;
        /// <summary>
        /// Executable path taken from DisplayIcon. It stays empty when no matching registry entry
        /// was read, and Process.Start then fails.
        /// </summary>
        private string appLaunchPath = string.Empty;

        /// <summary>
        /// Graphics object for the desktop handle. It is created with the window and disposed by
        /// the Closed handler that the constructor registers.
        /// </summary>
        private System.Drawing.Graphics graphics = System.Drawing.Graphics.FromHwnd(IntPtr.Zero);
      
        private Sucessfull()
        {
            this.InitializeComponent();
            this.SetLanguageDictionary();
            // Positioning uses Width and Height, so it runs after InitializeComponent has applied
            // them from XAML.
            placeInBottomRightCorner();
            Closed += (sender, e) => graphics.Dispose();
        }
      
        public void placeInBottomRightCorner()
        {
            var workingArea = SystemParameters.WorkArea;
            // For example, a work area whose right edge is at 1920 and a window width of 400 give
            // Left = 1520, so the window sits flush against the right edge.
            this.Left = (workingArea.Right - this.Width);
            this.Top = (workingArea.Bottom - this.Height);
        }
      
        /// <summary>
        /// The constructor is private, so this property is the only way to get the window. It
        /// creates the window once and then returns the same instance.
        /// </summary>
        public static Sucessfull InstanceSucessfull
        {
            get
            {
                if (_instanceSucessfull == null)
                {
                    _instanceSucessfull = new Sucessfull();
                }
                return _instanceSucessfull;
            }
        }


        private void Launch_Click(object sender, RoutedEventArgs e)
        {
            this.Launchfile();
        }

        /// <summary>
        /// Deletes the scheduled task for this code and operation ID, then shuts the application
        /// down even if the deletion threw.
        /// </summary>
        private void suceesCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (TaskService ts = new TaskService())
                {
                    ts.RootFolder.DeleteTask(GlobalClass._CODE + "_" + GlobalClass._TaskOPID);
                }
            }
            catch (Exception ex)
            {

            }
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Finds the installed program's executable path in the registry, starts it, and then
        /// deletes the scheduled task. Any lookup failure is swallowed inside the first try, so
        /// control always reaches the start attempt.
        /// </summary>
        public void Launchfile()
        {
          

            // Maps each possible _TaskOPID value to the Uninstall subkey name of the program to
            // start.
            var regValues = new List<KeyValuePair<string, string>>();
            regValues.Add(new KeyValuePair<string, string>("201", "{17520B79-9D56-4107-891F-5207F2B5B4D8}"));
            regValues.Add(new KeyValuePair<string, string>("202", "{6C4F538B-A66F-444E-9615-A2EBC202EFC5}"));
            regValues.Add(new KeyValuePair<string, string>("203", "{7BAA8C5C-160C-4258-AEC0-729E43638F9B}"));
            regValues.Add(new KeyValuePair<string, string>("204", "{D78E5094-F665-4F98-A552-43AE08C6C105}"));
            regValues.Add(new KeyValuePair<string, string>("122", "{6D74EB04-2E10-4266-A435-C5012FC68A36}"));
            regValues.Add(new KeyValuePair<string, string>("151", "{76C8F882-DBFC-43FB-9483-E5DE5D7D5FFA}"));
            regValues.Add(new KeyValuePair<string, string>("147", "{A573D759-F894-448D-A420-3A9C31879F88}"));
            regValues.Add(new KeyValuePair<string, string>("205", "{2F4B8DB5-C0D1-478B-A127-FD25FA1CCDCA}"));
            regValues.Add(new KeyValuePair<string, string>("206", "{203FFCF4-6F3D-43C4-ACC9-80F5DB25841C}"));
            regValues.Add(new KeyValuePair<string, string>("123", "{30741E14-728C-4BA0-84C6-102155D65D89}"));
            regValues.Add(new KeyValuePair<string, string>("121", "{8DD5B1BF-E1BB-43DB-965C-DC6180A19518}"));
            regValues.Add(new KeyValuePair<string, string>("207", "{9F198151-82C8-4AE0-9290-4248B416BDF4}"));
            regValues.Add(new KeyValuePair<string, string>("139", "{789E7816-C3DD-4392-B486-7C913C26FEDA}"));
            regValues.Add(new KeyValuePair<string, string>("125", "{E1EEE93C-03D6-48E0-83AB-B13CCF966047}"));
            regValues.Add(new KeyValuePair<string, string>("133", "{665680CE-EABF-4678-94AA-F3253AD70B0A}"));
            regValues.Add(new KeyValuePair<string, string>("209", "{B8D1E97B-3C79-47A4-ADB7-09625917A2FB}"));
            regValues.Add(new KeyValuePair<string, string>("137", "{D3A5E63A-5648-48D8-9283-149D9BFE44E9}"));
            regValues.Add(new KeyValuePair<string, string>("135", "{C2E9BCE3-56A8-4A85-9944-6FF3DDCCE816}"));
            regValues.Add(new KeyValuePair<string, string>("114", "{A9432A9B-0D1B-48DC-B139-845471B56F74}"));
            regValues.Add(new KeyValuePair<string, string>("220", "{42409503-373A-43FE-B1B9-4923C7B7CB36}"));
            regValues.Add(new KeyValuePair<string, string>("221", "{1D5BBBD9-8A29-481F-AA43-5209B97D6FF1}"));
            regValues.Add(new KeyValuePair<string, string>("222", "{E8CFA44D-E9D9-4FBB-B5A5-7022E2FB8ACC}"));
            try
            {
                // Runs the lookup synchronously on the UI thread. The fields it sets are therefore
                // in place before the ProcessStartInfo below reads appLaunchPath.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    using RegistryKey localMachine64 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);

                    string RegKeyPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
                    using RegistryKey rk = localMachine64.OpenSubKey(RegKeyPath);

                    // If the Uninstall key cannot be opened, rk is null and this call throws. The
                    // outer catch then leaves appLaunchPath unchanged.
                    string[] subkeyNames = rk.GetSubKeyNames();
                    // Takes the first table entry whose key equals _TaskOPID. If nothing matches,
                    // indexing [0] throws and the lookup is abandoned.
                    string[] regditPaths = regValues.Where(x => x.Key == GlobalClass._TaskOPID).Select(y => y.Value).ToArray();
                    regditPath = regditPaths[0].Trim();
                    string[] RegistryRef = subkeyNames.Where(x => x.Equals(regditPath)).ToArray();
                    // Tries the exact subkey name first. If that is absent, it tries the same name
                    // with "_is1" appended.
                    if ((RegistryRef == null) || (RegistryRef.Count() == 0))
                    {
                        regditPath = regditPath + "_is1";
                        RegistryRef = subkeyNames.Where(x => x.Equals(regditPath)).ToArray();
                    }

                    // A match in the 64-bit view is read directly. Otherwise the search repeats
                    // under Registry.LocalMachine without the suffix.
                    if ((RegistryRef != null) && (RegistryRef.Count() != 0))
                    {
                        using RegistryKey registrySubKey = rk.OpenSubKey(RegistryRef[0]);
                        // The DisplayIcon value, without its quotes or an icon index such as ",0",
                        // is the executable to start.
                        appLaunchPath = System.Text.RegularExpressions.Regex.Replace((String)registrySubKey.GetValue("DisplayIcon"), ",-?[0-9]+$", string.Empty).Trim('"');

                    }
                    else
                    {
                        // Removes the suffix added above, so the second search uses the plain name
                        // from the table.
                        regditPath = regditPath.Replace("_is1", "");
                        string keyName = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
                        // Registry.LocalMachine uses the process's default registry view. For a
                        // 32-bit process this differs from the 64-bit view opened earlier.
                        using (var baseKey = Registry.LocalMachine.OpenSubKey(keyName))
                        {
                            if (baseKey != null)
                            {
                                // If the plain name is absent here too, versionKeyNames[0] throws
                                // and appLaunchPath keeps its previous value.
                                string[] versionKeyNames = baseKey.GetSubKeyNames().Where(x => x.Equals(regditPath)).ToArray();

                                using RegistryKey registrySubKey = baseKey.OpenSubKey(versionKeyNames[0]);

                                // Applies the same cleanup to DisplayIcon as in the 64-bit branch.
                                appLaunchPath = System.Text.RegularExpressions.Regex.Replace((String)registrySubKey.GetValue("DisplayIcon"), ",-?[0-9]+$", string.Empty).Trim('"');
                            }
                        }
                    }
                });
            }
            catch (Exception ex)
            {
              
            }
            ProcessStartInfo pc = new ProcessStartInfo();
            pc.CreateNoWindow = true;
            // With shell execution off, FileName must name an executable file directly. An empty
            // path makes Process.Start throw.
            pc.UseShellExecute = false;
            pc.FileName = appLaunchPath;
            try
            {
                // Disposing the Process object releases only its handle. The started program keeps
                // running after Shutdown.
                using (Process expProc = Process.Start(pc))

                {
                    Application.Current.Shutdown();
                }

            }
            catch (Exception ex)
            {
                // No launch path was found, or it could not be started.
                MessageBox.Show(ex.Message, "Alert!", MessageBoxButton.OK);
            }
            // Deletes the task named from _CODE and _TaskOPID, whether or not the launch
            // succeeded. Failures, such as the task not existing, are ignored.
            try
            {
                using (TaskService ts = new TaskService())
                {
                    ts.RootFolder.DeleteTask(GlobalClass._CODE + "_" + GlobalClass._TaskOPID);
                }
            }
            catch (Exception ex)
            {

            }
        }
      
        private void SetLanguageDictionary()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    ResourceDictionary dict = new ResourceDictionary();
                    // Chooses a dictionary from the current thread's culture name. en-IN shares
                    // the en-US file, es-AR shares the es-ES file, and any other culture falls
                    // back to StringResources.xaml.
                    switch (System.Threading.Thread.CurrentThread.CurrentCulture.ToString())
                    {
                        case "en-US":
                            dict.Source = new Uri("..\\Resources\\mainWIndow.en-US.xaml", UriKind.Relative);
                            break;
                        case "es-ES":
                            dict.Source = new Uri("..\\Resources\\LocalizationDictionary.es-ES.xaml", UriKind.Relative);
                            break;
                        case "en-IN":
                            dict.Source = new Uri("..\\Resources\\mainWIndow.en-US.xaml", UriKind.Relative);
                            break;
                        case "es-AR":
                            dict.Source = new Uri("..\\Resources\\LocalizationDictionary.es-ES.xaml", UriKind.Relative);
                            break;
                        case "he-IL":
                            dict.Source = new Uri("..\\Resources\\LocalizationDictionary.he-IL.xaml", UriKind.Relative);
                            break;
                        default:
                            dict.Source = new Uri("..\\Resources\\StringResources.xaml", UriKind.Relative);
                            break;
                    }
                    // The dictionary is merged into this window's own resources only. If loading
                    // fails, the exception is swallowed and no dictionary is added.
                    this.Resources.MergedDictionaries.Add(dict);
                }
                catch (Exception ex)
                {
                }

            }
                );
        }
    }
}
