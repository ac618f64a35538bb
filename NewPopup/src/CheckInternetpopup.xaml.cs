/*
 * Shows a small window in the bottom-right corner after a connection check fails, with retry and
 * cancel buttons. The constructor positions the window, merges a string dictionary chosen by the
 * thread's culture, and disposes a screen Graphics when the window closes. Retry shows the shared
 * download-start popup, closes this window and runs a new MainWindow's DownlodeFileInstallation on
 * a background STA thread. Cancel shuts the application down, and checkConnection closes the
 * download-start popup on the UI thread.
 */
using MahApps.Metro.Controls;
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace NewPopup
{
    /// <summary>
    /// Interaction logic for CheckInternetpopup.xaml
    /// </summary>
    public partial class CheckInternetpopup : MetroWindow
    {
        private double _ScreenWidth;
        private double _ScreenHeight;

        /// <summary>
        /// A Graphics for the window handle zero, which is the whole screen; it belongs to this
        /// window and is disposed in the Closed handler.
        /// </summary>
        readonly Graphics graphics = Graphics.FromHwnd(System.IntPtr.Zero);



        public CheckInternetpopup()
        {
            InitializeComponent();
            // Runs after InitializeComponent so Width and Height already hold the values from the
            // XAML.
            placeInBottomRightCorner();
            SetLanguageDictionary();
            Closed += (sender, e) => graphics.Dispose();
        }

        public void placeInBottomRightCorner()
        {


            // Get the height and width of the Desktop area, then subtract the height and width of the popup from it. // Then you have the exact size of the Desktop - the popup.
            System.Windows.Rect workingArea = SystemParameters.WorkArea;
            // For setting the popup starting location of this is NOT a multi-monitor workspace.
            this.Left = workingArea.Right - this.Width;
            // Work area 1920×1040 with a 400×200 window gives Left 1520 and Top 840, so the window
            // sits against the taskbar edge.
            this.Top = workingArea.Bottom - this.Height;






        }


        //when user clicks retry, show the download page and download the file again.
        private void Rettry_Click(object sender, RoutedEventArgs e)
        {
            // The download popup is shown before this window closes; the download itself runs off
            // the UI thread so the popups stay responsive.
            DownlodeStartPopup.Instance.Show();
            this.Close();

            //downlode Mtehod  
            Thread thread = new Thread(new MainWindow().DownlodeFileInstallation) { IsBackground = true };
            // The MainWindow object is built here on the UI thread, and only its method runs on
            // the worker. STA lets that thread use COM and UI objects, and IsBackground keeps it
            // from holding the process open after shutdown.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public void checkConnection()
        {
            // Invoke marshals the close to the UI thread, so this can be called from a worker
            // thread; it blocks until the close has run.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                DownlodeStartPopup.Instance.Close();


            }));

        }

        private void chekconnectionCancel_click(object sender, RoutedEventArgs e)
        {
            // Ends the whole application, and any background threads still running end with the
            // process.
            Application.Current.Shutdown();
        }

        private void SetLanguageDictionary()
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {

                try
                {



                    ResourceDictionary dict = new ResourceDictionary();
                    // The culture name picks the file: "en-IN" shares the US English file and
                    // "es-AR" the Spanish one, while any unlisted culture falls back to
                    // StringResources.xaml.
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
                    // Merged into this window's own resources so its resource lookups find the
                    // localized strings; if loading throws, the window keeps only what its XAML
                    // declares.
                    this.Resources.MergedDictionaries.Add(dict);
                }
                catch (Exception ex)
                {

                }



            }));
        }



    }
}
