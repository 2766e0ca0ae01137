/*
 * Shows a small window centred on the working area of one screen, labelled with that screen's
 * device name and, for the primary screen, a primary marker. Screen must be assigned before the
 * window loads, since Window_Loaded reads it straight away.
 */
using WpfScreenHelper;

namespace SlideshowExtended.Windows
{
    public partial class DetectionWindow
    {
        public DetectionWindow()
        {
            InitializeComponent();
        }

        public Screen Screen { get; set; }

        private void Close_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Closes every open window titled "Detection", so one click dismisses the markers on
            // all screens together.
            foreach (System.Windows.Window window in System.Windows.Application.Current.Windows)
            {
                if (window.Title == "Detection")
                    window.Close();
            }
        }

        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            DisplayName.Text = Screen.DeviceName;
            if (Screen.Primary) IsPrimary.Visibility = System.Windows.Visibility.Visible;

            if (Screen.WorkingArea.Top == 0)
            {
                Top = Screen.WorkingArea.Height / 2 - Height / 2;
            }
            else
            {
                // Both branches compute WorkingArea.Top + half the area height − half the window
                // height: top 0, area height 1040 and window height 200 gives Top 420.
                Top = Screen.WorkingArea.Top + Screen.WorkingArea.Height / 2 - Height / 2;
            }

            if (Screen.WorkingArea.Left == 0)
            {
                Left = Screen.WorkingArea.Width / 2 - Width / 2;
            }
            else
            {
                Left = Screen.WorkingArea.Left + Screen.WorkingArea.Width / 2 - Width / 2;
            }
        }
    }
}
