using System.Windows;
using System.Windows.Markup;
using MahApps.Metro.Controls;

namespace Skup {
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : MetroWindow {
        public MainWindow() {
            InitializeComponent();

            // This weird preload is needed because InitializeComponent is way too much lazy
            // and dependecyProperties are not loaded untill they are accessed. But we need to present it and therefore load it in code.
            Application.Current.TryFindResource(typeof (System.Windows.Controls.TextBox));

            // Same forced lookup for the DecimalUpDown and CheckBox implicit styles, so they are
            // resolved now rather than on first use.
            Application.Current.TryFindResource(typeof(Xceed.Wpf.Toolkit.DecimalUpDown));

            Application.Current.TryFindResource(typeof(System.Windows.Controls.CheckBox));
        }
    }
}
