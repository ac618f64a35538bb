/*
 * Shows a bottom-right window while a downloaded installer runs. The constructor positions and
 * localizes the window, then starts ShellExecuteForLaunch on a background STA thread, registers
 * that thread in GlobalClass.Allthread and closes the download-start popup. ShellExecuteForLaunch
 * ends any running process with a fixed image name, waits, starts the file named by
 * GlobalClass.DownlodeExe from the temp folder with elevation and silent switches, and writes its
 * exit code to GlobalClass.success. ObjInstalling hands out one lazily created instance, and both
 * buttons shut the application down.
 */
using MahApps.Metro.Controls;
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Windows;

namespace NewPopup
{
    /// <summary>
    /// Interaction logic for Installing.xaml
    /// </summary>
    public partial class Installing : MetroWindow
    {
        private static string errorExe = string.Empty;

        readonly Graphics graphics = Graphics.FromHwnd(System.IntPtr.Zero);

        public Installing()
        {
            InitializeComponent();
            placeInBottomRightCorner();
            SetLanguageDictionary();

            // Each constructed window starts its own install run, so the ObjInstalling singleton
            // is what keeps it to one.
            Thread thread = new Thread(ShellExecuteForLaunch) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // MainWindow.DownlodeFileInstallation waits for it before reading GlobalClass.success.
            GlobalClass.Allthread.Add(thread);
            Closed += (sender, e) => graphics.Dispose();

            // The download popup closes only once this window has been set up, so one popup
            // follows the other.
            DownlodeStartPopup.Instance.Close();
        }

        public void placeInBottomRightCorner()
        {


            // Get the height and width of the Desktop area, then subtract the height and width of the popup from it. // Then you have the exact size of the Desktop - the popup.
            System.Windows.Rect workingArea = SystemParameters.WorkArea;
            // For setting the popup starting location of this is NOT a multi-monitor workspace.
            this.Left = workingArea.Right - this.Width;
            this.Top = workingArea.Bottom - this.Height;


        }

        #region Singleton Class

        /// <summary>
        /// Created on the first ObjInstalling read, which must happen on the UI thread because the
        /// constructor builds a WPF window.
        /// </summary>
        private static Installing objInstalling = null;

        public static Installing ObjInstalling
        {
            get
            {
                if (objInstalling == null)
                {
                    objInstalling = new Installing();
                }
                return objInstalling;
            }
        }

        #endregion

        private void btncancel_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }

        private void InstallCancel_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }

        #region Run downloaded exe file 

        public static void ShellExecuteForLaunch()
        {
            // Stays 1 if starting or waiting throws, for example when the user declines elevation,
            // so a failed launch reads as a non-zero result.
            var success = 1;

            try
            {
                // Starts taskkill through cmd without waiting for it; Dispose only releases the
                // process handle, and a failure to start cmd is ignored.
                Process.Start("cmd.exe", "/c taskkill /IM zentemex-backup.exe")?.Dispose();
            }

            catch (Exception ex)
            {

            }

            try
            {
                // Temp path plus file name, for example "…\Temp\" + "setup.exe".
                ProcessStartInfo startInfo = new ProcessStartInfo(GlobalClass.GetTemporaryDirectory() + GlobalClass.DownlodeExe);
                // The runas verb, which asks for elevation, is taken only through the shell.
                startInfo.UseShellExecute = true;
                // With UseShellExecute on, the window settings are passed to the shell, and Hidden
                // asks for no visible window.
                startInfo.CreateNoWindow = false;
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                startInfo.Verb = "runas";

                using Process p = new Process();
                // Switches handed to the installer so that it runs without dialogs.
                startInfo.Arguments = "/VERYSILENT /SUPPRESSMSGBOXES /NOICON";

                p.StartInfo = startInfo;
                // A 3-second pause that follows the unawaited taskkill above.
                Thread.Sleep(3000);
                p.Start();
                // Blocks only this worker thread; ExitCode can be read only after the process has
                // exited.
                p.WaitForExit();
                success = p.ExitCode;
            }
            catch (Exception ex)
            {
                GlobalClass.success = success;
                Console.WriteLine("An error occurred trying to print \"{0}\":\n{1}", GlobalClass.DownlodeExe, ex.Message);
            }
            // Written on both paths, so GlobalClass.success always holds either the real exit code
            // or 1.
            GlobalClass.success = success;
        }
        #endregion

        private void SetLanguageDictionary()
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {

                try
                {



                    ResourceDictionary dict = new ResourceDictionary();
                    // The same culture-to-file mapping as in CheckInternetpopup, with the same
                    // fallback.
                    switch (Thread.CurrentThread.CurrentCulture.ToString())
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
                    this.Resources.MergedDictionaries.Add(dict);
                }
                catch (Exception ex)
                {

                }



            }));
        }

    }

}
