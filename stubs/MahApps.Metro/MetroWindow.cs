// Stand-in for MahApps.Metro (not served here): a plain Window that MainWindow derives from.
using System.Windows;

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
    }
}
