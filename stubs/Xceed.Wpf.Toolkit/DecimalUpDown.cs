// Stand-in for Extended.Wpf.Toolkit (not served here): the type MainWindow looks its style up by.
using System.Windows.Controls;

namespace Xceed.Wpf.Toolkit
{
    public class DecimalUpDown : Control
    {
    }
}
