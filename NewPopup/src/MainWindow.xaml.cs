/*
 * A small popup in the screen's bottom-right corner that offers to download and run a bundle
 * installer. On Install, if no network is available it swaps itself for a no-internet popup.
 * Otherwise it shows a download-start popup, closes, and starts a background thread. That thread
 * reads a download URL from the SQLite Bundle table using GlobalClass._CODE and _TaskOPID, saves
 * the file to a temporary folder and shows the Installing window. It then waits for
 * GlobalClass.Allthread and, based on GlobalClass.success, shows the success window or an alert.
 * The "don't show" checkbox writes a flag file beside the executable.
 */
using MahApps.Metro.Controls;
using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace NewPopup
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : MetroWindow
    {
        #region[variabvle]

        /// <summary>
        /// Set by DownlodeFileInstallation to the temporary folder that receives the downloaded
        /// file.
        /// </summary>
        private static string localDirectory = string.Empty;

        public double _ScreenWidth;
        public double _ScreenHeight;

        public propertis objpropertis = new propertis();
        SQLiteDataBase objSQLiteDataBase = new SQLiteDataBase();

        /// <summary>
        /// A GDI+ graphics object for the desktop window handle; it is released by the Closed
        /// handler in the constructor.
        /// </summary>
        System.Drawing.Graphics graphics = System.Drawing.Graphics.FromHwnd(IntPtr.Zero);
        #endregion[variables]

        #region [constructor]
        public MainWindow()
        {
            InitializeComponent();
            // Runs after InitializeComponent so the Width and Height from XAML are already set
            // when the corner position is computed.
            placeInBottomRightCorner();
            SetLanguageDictionary();
            DataContext = objpropertis;
            // Releases the GDI+ graphics object once the window closes.
            Closed += (sender, e) => graphics.Dispose();
        }
        #endregion[constructor]

        #region[location of pop in right-Down corner]

        public void placeInBottomRightCorner()
        {
            var desktopWorkingArea = System.Windows.SystemParameters.WorkArea;
            // The work area excludes the taskbar, so with a work area right edge of 1920 and a
            // width of 400, Left becomes 1520 and the popup sits just above the taskbar.
            this.Left = desktopWorkingArea.Right - this.Width;
            this.Top = desktopWorkingArea.Bottom - this.Height;
        }
        #endregion[ END POsition]

        private void cencile_Click(object sender, RoutedEventArgs e)
        {
            maincrossbtn.BorderBrush = new SolidColorBrush(Colors.Transparent);
            // Shutdown ends the whole application, not only this window.
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Times a blocking page download on the calling thread and reports bytes divided by
        /// seconds, so 50000 bytes in 0.5 s shows 100000.
        /// </summary>
        public void speedOfTheInerNet()
        {
            var stopwatch = new System.Diagnostics.Stopwatch();
            stopwatch.Reset();
            stopwatch.Start();
            using WebClient client = new WebClient();
            var data = client.DownloadData("http://www.codeproject.com");
            stopwatch.Stop();
            var elapsedSeconds = stopwatch.Elapsed.TotalSeconds;
            var bytesPerSecond = data.Count() / elapsedSeconds;
            MessageBox.Show(string.Format("Your speed: {0} bytes per second.", bytesPerSecond));
        }

        private void install_Click(object sender, RoutedEventArgs e)
        {
            // Invoke is synchronous, and a click handler already runs on the UI thread, so the
            // lambda runs inline before the handler returns.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                if (!NetworkInterface.GetIsNetworkAvailable())
                {
                    CheckInternetpopup instancecheckinternetopen = new CheckInternetpopup();
                    instancecheckinternetopen.Show();
                    Close();
                    return;
                }
                else
                {
                    #region [thread]
                    DownlodeStartPopup.Instance.Show();
                    Close();
                    // A background thread does not keep the process alive after shutdown, and the
                    // apartment state must be set before Start.
                    Thread newThread = new Thread(DownlodeFileInstallation);
                    newThread.IsBackground = true;
                    newThread.SetApartmentState(ApartmentState.STA);
                    newThread.Start();
                    #endregion[thread]
                    return;
                }
            });

        }

        private void later_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }

        // This is on_Checked function where you can write the logic when
        // checkbox is on Checked state

        private void chk_dontshow_Checked(object sender, RoutedEventArgs e)
        {
            checkBoxSeting();
        }

        /// <summary>
        /// Deleting first leaves the file with exactly two lines. For example, a _CODE of ABC
        /// writes "[BUNDLE_POPUP]" and then "ABC_DSP=TRUE".
        /// </summary>
        public void checkBoxSeting()
        {
            try
            {
                string path = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "xmlpopup.dat");
                if (System.IO.File.Exists(path))
                {
                    System.IO.File.Delete(path);
                }

                if (!System.IO.File.Exists(path))
                {
                    // Disposing the stream from Create releases the file handle, so AppendText can
                    // open the same file.
                    System.IO.File.Create(path).Dispose();

                    using (System.IO.StreamWriter sw = System.IO.File.AppendText(path))
                    {
                        sw.WriteLine("[BUNDLE_POPUP]");
                        sw.WriteLine(GlobalClass._CODE + "_DSP" + "=" + "TRUE");
                        sw.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // Unchecked, the box shows that the choice was not saved.
                chk_dontshow.IsChecked = false;
                return;
            }
            // When called from the Checked handler the box is already checked, so this does not
            // raise Checked again.
            chk_dontshow.IsChecked = true;
        }
        // This is change CULTURE AND LANGUAGE dynamically concept
        private void SetLanguageDictionary()
        {

            // The culture name picks the dictionary: en-IN shares the en-US file, es-AR shares
            // es-ES, and any other culture falls back to StringResources. Errors are swallowed, so
            // a missing dictionary leaves the window's existing resources in place.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                #region [chnage culture]
                try
                {
                    ResourceDictionary dict = new ResourceDictionary();
                    switch (System.Threading.Thread.CurrentThread.CurrentCulture.ToString())
                    {
                        case "en-US":
                            dict.Source = new Uri(@"..\Resources\mainWIndow.en-US.xaml", UriKind.Relative);
                            break;
                        case "es-ES":
                            dict.Source = new Uri(@"..\Resources\LocalizationDictionary.es-ES.xaml", UriKind.Relative);
                            break;
                        case "en-IN":
                            dict.Source = new Uri(@"..\Resources\mainWIndow.en-US.xaml", UriKind.Relative);
                            break;
                        case "es-AR":
                            dict.Source = new Uri(@"..\Resources\LocalizationDictionary.es-ES.xaml", UriKind.Relative);
                            break;
                        case "he-IL":
                            dict.Source = new Uri(@"..\Resources\LocalizationDictionary.he-IL.xaml", UriKind.Relative);
                            break;
                        default:
                            dict.Source = new Uri(@"..\Resources\StringResources.xaml", UriKind.Relative);
                            break;
                    }
                    // Merged after InitializeComponent, so only resource references resolved
                    // dynamically pick up these strings.
                    this.Resources.MergedDictionaries.Add(dict);
                }
                catch (Exception ex)
                {

                }
                #endregion[chnage culture]
                return;
            });
        }

        // this function DownlodefileInstalation to downlode the file from server and store our t
        // temporary folder

        public void DownlodeFileInstallation()
        {
            // This runs on the worker thread. A failure anywhere below, in the lookup, the
            // download or the later steps, ends in the no-internet popup.
            try
            {
                using (WebClient client = new WebClient())
                {
                    // here i get the code and task name los past so creating our comination for Select query;

                    string selectquery = "select DWLD from Bundle where CODE='" + (GlobalClass._CODE + "").Replace("'", "''") + "' and OPID='" + (GlobalClass._TaskOPID + "").Replace("'", "''") + "'";

                    // here we get data from table Bundle on the basics of code and opid
                    string dataFormSqliteBundle = objSQLiteDataBase.GetDataTable(selectquery);
                    // Single quotes in the key values are doubled in the query so they stay inside
                    // the SQL string literals. The string that comes back is used directly as the
                    // download URL.
                    GlobalClass._DWLD = dataFormSqliteBundle;

                    // here we split exe file name with witch downlode soon and stored in temp folder
                    // then with the exe file name we create path where went to place our downlode file
                    // solation of were path file stored

                    GlobalClass.DownlodeExe = dataFormSqliteBundle.Split('/').LastOrDefault();
                    localDirectory = GlobalClass.GetTemporaryDirectory();

                    // The file name is the URL's last '/' segment, so ".../files/setup.exe" is
                    // saved as setup.exe inside the temporary folder.
                    string destinationFilename = System.IO.Path.Combine(localDirectory, GlobalClass.DownlodeExe);

                    // DownloadFile blocks this worker thread until it finishes, which keeps the UI
                    // responsive.
                    client.DownloadFile(dataFormSqliteBundle, destinationFilename);
                    // This shows the Installing window through the dispatcher after a one-second
                    // pause.
                    flowOfExecution();
                    // The installer's threads set GlobalClass.success when the installer exits.
                    GlobalClass.Allthread.ForEach(installer => installer.Join());
                    // Zero takes the success path, and any other value shows the alert.
                    if (GlobalClass.success == 0)
                    {
                        // This pause keeps the Installing window visible a little longer before
                        // the success window replaces it.
                        Thread.Sleep(3000);
                        LastExecution();
                    }
                    else
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            MessageBoxResult result = MessageBox.Show("Somthing Wrong ?", "Alert!", MessageBoxButton.OK);

                            if (result == MessageBoxResult.OK)
                            {
                                // Shutdown ends the process, which also stops this background
                                // thread.
                                System.Windows.Application.Current.Shutdown();
                            }
                            return;
                        });
                    }

                }
            }
            catch (Exception ex)
            {
                // Windows must be created on the UI thread. Because Invoke is synchronous,
                // ShowDialog also holds this worker thread until the popup closes.
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    CheckInternetpopup objCheckInternetpopup = new CheckInternetpopup();
                    objCheckInternetpopup.ShowDialog();
                    return;
                });
            }
        }

        // this metadost are work here in this to over go full-screen popup for cuntion till the postTask
        // is complited;
        public void flowOfExecution()
        {
            // This delay runs on the worker thread, before the UI thread is asked to show
            // anything.
            Thread.Sleep(1000);
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    // ObjInstalling is a shared static instance. Any exception from Show, such as
                    // showing an instance that was already closed, is ignored.
                    Installing.ObjInstalling.Show();
                }
                catch (Exception ex)
                {
                }

                return;
            });

        }

        // this is fuction provied when downlodefile complite then execute this metadost
        public void LastExecution()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    // The success window is shown before Installing closes, so at least one window
                    // stays open between the two calls.
                    Sucessfull.InstanceSucessfull.Show();
                    Installing.ObjInstalling.Close();
                }
                catch (Exception ex)
                {

                }
                return;
            });
        }
    }
}
