// Stand-in for the MahApps.Metro library, which NuGet does not serve here: only the MetroWindow
// that NewPopup's windows derive from, reachable from both XAML namespaces the windows use.
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
        /// <summary>False hides the window's title bar.</summary>
        public bool ShowTitleBar
        {
            get { return WindowStyle != WindowStyle.None; }
            set { WindowStyle = value ? WindowStyle.SingleBorderWindow : WindowStyle.None; }
        }
    }
}
