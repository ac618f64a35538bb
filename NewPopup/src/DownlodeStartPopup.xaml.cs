/*
 * Shows a single download popup window in the bottom-right corner of the desktop work area, using
 * string resources chosen from the current thread culture. The constructor places the window,
 * merges a language dictionary and binds to one static DownlodePropertis object that every
 * instance shares. Both cancel handlers shut down the whole application, and one of them first
 * tries to delete a backup executable from a temporary directory.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Microsoft.Win32.TaskScheduler;
using System.Data.SqlClient;
using MahApps.Metro.Controls;
using NewPopup;
using System.Threading;
using System.Windows.Controls.Primitives;

namespace NewPopup
{
    /// <summary>
    /// Interaction logic for DownlodeStartPopup.xaml
    /// </summary>
    public partial class DownlodeStartPopup : MahApps.Metro.Controls.MetroWindow
    {
        /// <summary>
        /// This field is static, so a value such as scrollBinding set through it survives closing
        /// the window and is seen by the next instance that Instance builds.
        /// </summary>
        public static DownlodePropertis objDownlodePropertis = new DownlodePropertis();
        private static DownlodeStartPopup _instance = null;
        double _ScreenWidth;
        double _ScreenHeight;
        Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);

        /// <summary>
        /// Placement runs after InitializeComponent so that Width and Height already hold their
        /// XAML values.
        /// </summary>
        private DownlodeStartPopup()
        {
            InitializeComponent();

            placeInBottomRightCorner();

            SetLanguageDictionary();

            this.DataContext = objDownlodePropertis;

            // A closed window can't be shown again, so the next Instance builds a new one.
            Closed += (sender, e) => { graphics.Dispose(); _instance = null; };
        }
        public void placeInBottomRightCorner()
        {
            {
                // WorkArea is the desktop area the taskbar does not cover; for a 1920 by 1040 work
                // area and a 400 by 150 window, Left becomes 1520 and Top 890.
                Rect workingArea = SystemParameters.WorkArea;

                this.Left = workingArea.Right - this.Width;
                this.Top = workingArea.Bottom - this.Height;
            }
        }

        public static DownlodeStartPopup Instance
        {
            get
            {
                // Built on first access and reused until it is closed; the private constructor
                // makes this the only way to get the window.
                if (_instance == null)
                {
                    _instance = new DownlodeStartPopup();
                }
                return _instance;
            }
        }

        private void DownlodeCancel_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }
        private void downcancel_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                
                // FileInfo.Delete does nothing when the file is absent, and the catch swallows any
                // other failure, so the shutdown below runs either way.
                FileInfo backupFile = new FileInfo(System.IO.Path.Combine(GlobalClass.GetTemporaryDirectory(), "remo-backup.exe"));
                backupFile.Delete();
            }
            catch (Exception Ex)
            {
            }
            Application.Current.Shutdown();
        }

        private void SetLanguageDictionary()
        {
            // Invoke runs the delegate synchronously on the UI thread, so the dictionary is merged
            // before the constructor sets DataContext.
            System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() =>
            {
                try
                {
                    ResourceDictionary dict = new ResourceDictionary();
                    // Matches the full culture name: en-IN shares the en-US dictionary and es-AR
                    // shares the es-ES one, while any other name, such as fr-FR, falls to
                    // StringResources.xaml.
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
                    // If setting Source throws, the catch skips this Add and the window keeps only
                    // the resources it already had.
                    this.Resources.MergedDictionaries.Add(dict);
                }
                catch (Exception Ex)
                {
                }
            }));

        }

    }
}
