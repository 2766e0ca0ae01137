/*
 * Offers the device names of all screens in a combo box and returns the chosen name through
 * DisplayChoice when the dialog is confirmed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using WpfScreenHelper;

namespace SlideshowExtended.Windows
{
    public partial class DisplayChoiceWindow
    {
        public DisplayChoiceWindow()
        {
            InitializeComponent();
        }

        public string DisplayChoice { get; set; }

        private void ButtonGo_Click(object sender, RoutedEventArgs e)
        {
            DisplayChoice = ComboDisplayChoice.Text;
            // Setting DialogResult closes a window opened with ShowDialog and makes that call
            // return true.
            DialogResult = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            List<string> displayArray = Screen.AllScreens.Select(screen => screen.DeviceName).ToList();

            ComboDisplayChoice.ItemsSource = displayArray;
            // The first listed screen is preselected.
            ComboDisplayChoice.SelectedIndex = 0;
        }
    }
}
