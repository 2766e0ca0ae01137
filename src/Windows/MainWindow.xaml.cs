/*
 * Lets the user pick an image folder and slideshow options, then scans that folder on a
 * BackgroundWorker and opens slideshow windows when the scan ends. The two start handlers check
 * the folder and interval, store the screen mode, folder and subfolder choice in properties, and
 * start the worker. The worker fills AllImages, numbering images 0,1,2… in the order found. The
 * completion handler, back on the UI thread, reports errors or an empty result. It then builds
 * ImagesPerScreen, one list per window, which CreateSlideshowWindow indexes. Favourite folders
 * feed the location combo box and are reloaded whenever the favourites window closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using Microsoft.WindowsAPICodePack.Dialogs;
using SlideshowExtended.Classes;
using WpfScreenHelper;

namespace SlideshowExtended.Windows
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// Matches any run of non-digit characters, so one stray character anywhere makes IsMatch
        /// true.
        /// </summary>
        private readonly Regex _numEx = new Regex(@"[^0-9]+");

        public MainWindow()
        {
            InitializeComponent();
            ResetComboItemsSource();
            SetupBackgroundWorker();
        }

        /// <summary>
        /// Replaced on every scan; written by the worker thread and read on the UI thread only
        /// after the worker completes.
        /// </summary>
        private List<Image> AllImages { get; set; }
        /// <summary>
        /// Element x is the list for the window created with index x.
        /// </summary>
        private List<Image>[] ImagesPerScreen { get; set; }
        private BackgroundWorker Worker { get; set; }
        /// <summary>
        /// These are set by the start handlers before RunWorkerAsync and then read during and after
        /// the scan.
        /// </summary>
        private ScreenType Type { get; set; }
        private string CurrentDirectory { get; set; }
        private bool IncludeSubFolders { get; set; }
        /// <summary>
        /// Starts at 1 for each run and grows by one per directory visited; the progress handler
        /// ignores it.
        /// </summary>
        private int CurrentProgress { get; set; }

        private void SetupBackgroundWorker()
        {
            // ReportProgress throws InvalidOperationException unless WorkerReportsProgress is
            // true.
            Worker = new BackgroundWorker {WorkerReportsProgress = true};

            Worker.DoWork += Worker_DoWork;
            Worker.ProgressChanged += Worker_ProgressChanged;
            Worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
        }

        /// <summary>
        /// Runs on the UI thread, so window creation and control access are allowed here.
        /// </summary>
        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            WaitingGrid.Visibility = Visibility.Hidden;

            // e.Error carries any exception that escaped DoWork, for example from reading the top
            // folder; no slideshow opens then.
            if (e.Error != null)
            {
                var errorWindow = new MessageBoxWindow(e.Error.Message, MessageType.Error) { Owner = this };
                errorWindow.ShowDialog();
                return;
            }

            if (!DirectoryHasImages())
                return;

            if (Type == ScreenType.All)
            {
                // Must run before the loop, because CreateSlideshowWindow reads ImagesPerScreen[x]
                // for each screen.
                SplitImagesByDisplay();

                var screens = Screen.AllScreens.ToList();
                for (var x = 0; x < screens.Count; x++)
                {
                    var window = CreateSlideshowWindow(screens[x], x);
                    window.Show();
                }
            }
            else
            {
                var window = new DisplayChoiceWindow {Owner = this};
                window.ShowDialog();
                if (window.DialogResult.HasValue && window.DialogResult.Value)
                {
                    // Matches the chosen name against each screen's DeviceName.
                    var displayChoice = Screen.AllScreens.FirstOrDefault(x => x.DeviceName == window.DisplayChoice);

                    // A single-screen show still goes through ImagesPerScreen so CreateSlideshowWindow
                    // can index it the same way as the all-screens path.
                    var rand = new Random();
                    ImagesPerScreen = new List<Image>[1];
                    // Shuffling orders a new list by random keys; without it the scan list is used
                    // as is, in discovery order.
                    ImagesPerScreen[0] = CheckShuffle.IsChecked == true ? AllImages.OrderBy(image => rand.Next()).ToList() : AllImages;

                    var slideshowWindow = CreateSlideshowWindow(displayChoice, 0);
                    slideshowWindow.Show();
                }
            }
        }

        private void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Shows the directory the worker last recorded rather than a percentage.
            TextFolderSearch.Text = $"Finding images in {CurrentDirectory}...";
        }

        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Exceptions thrown here reach the completion handler through e.Error.
            GetAllImages();
        }

        private void DetectScreens_Click(object sender, RoutedEventArgs e)
        {
            var screens = Screen.AllScreens;
            foreach (var screen in screens)
            {
                // Manual startup location makes the window honour Top and Left, placing it at the
                // top-left of that screen's working area.
                var window = new DetectionWindow
                {
                    WindowStartupLocation = WindowStartupLocation.Manual,
                    Screen = screen,
                    Top = screen.WorkingArea.Top,
                    Left = screen.WorkingArea.Left
                };
                window.Show();
            }
        }

        /// <summary>
        /// Gives each display a contiguous block of image numbers; the last display also takes the
        /// remainder.
        /// </summary>
        private void SplitImagesByDisplay()
        {
            var numberOfDisplays = Screen.AllScreens.Count();
            var imagesCount = AllImages.Count;
            var splitImageCount = 0;
            if (imagesCount == numberOfDisplays)
                    splitImageCount = 1;
            else
            {
                // imagesCount/numberOfDisplays is integer division before the result becomes a
                // double: 10 images on 3 displays gives 3.
                double division = imagesCount/numberOfDisplays;

                splitImageCount = (division%1 == 0)
                    ? Convert.ToInt32(division)
                    : Convert.ToInt32(division + 0.5);
            }

            var startNumber = 0;
            var endNumber = 0;
            var imagesPerScreen = new List<Image>[numberOfDisplays];
            for (var x = 0; x < numberOfDisplays; x++)
            {
                // Ranges follow on from each other: with 3 per screen, screen 0 gets 0–2, screen 1
                // gets 3–5, and the last screen gets 6 and above, i.e. 6–9 of 10.
                switch (x)
                {
                    case 0:
                        startNumber = 0;
                        endNumber = splitImageCount - 1;
                        break;
                    default:
                        startNumber = endNumber + 1;
                        endNumber = startNumber + splitImageCount - 1;
                        break;
                }

                List<Image> imageList;
                // The last display takes every number from its start, so nothing past the final
                // full block is lost.
                if (x == numberOfDisplays - 1)
                    imageList = AllImages.Where(img => img.Number >= startNumber).ToList();
                else
                    imageList = AllImages.Where(img => img.Number >= startNumber && img.Number <= endNumber).ToList();

                if (CheckShuffle.IsChecked == true)
                {
                    // Each image gets a key from 0 to 99999, and sorting by it shuffles this
                    // display's list alone.
                    var rand = new Random();
                    foreach (var img in imageList)
                    {
                        img.RandomNumber = rand.Next(0, 100000);
                    }

                    imageList = imageList.OrderBy(image => image.RandomNumber).ToList();
                }
                else
                    imageList = imageList.OrderBy(image => image.Number).ToList();

                // Every index is filled, because the loop runs once per display.
                imagesPerScreen[x] = imageList;
            }

            ImagesPerScreen = imagesPerScreen;
        }

        private void BrowseFolder_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new CommonOpenFileDialog
            {
                EnsurePathExists = true,
                EnsureFileExists = false,
                AllowNonFileSystemItems = false,
                IsFolderPicker = true,
                Title = "Please select a folder"
            };

            if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
                ComboLocations.Text = dialog.FileName;
        }

        private void ProcessFiles(string[] files)
        {
            foreach (var file in files)
            {
                var fileInfo = new System.IO.FileInfo(file);

                // Matches case-insensitively through ToLower; any other extension reaches
                // continue, which skips to the next file.
                switch (fileInfo.Extension.ToLower())
                {
                    case ".jpg":
                    case ".jpeg":
                    case ".png":
                    case ".gif":
                    case ".bmp":
                        break;

                    default:
                        continue;
                }

                // Number takes the list count before Add, so the third accepted image gets 2 and
                // numbers stay gap-free.
                var image = new Image
                {
                    Number = AllImages.Count,
                    Path = fileInfo.FullName,
                    Name = fileInfo.Name,
                    HasPlayed = false
                };

                AllImages.Add(image);
            }
        }

        /// <summary>
        /// Visits each subdirectory depth-first, adding its images before descending; files
        /// directly in directorySearch are not added here.
        /// </summary>
        private void AddFilesFromDirectories(string directorySearch)
        {
            CurrentDirectory = directorySearch;
            CurrentProgress += 1;
            // Raises ProgressChanged, which refreshes the status text with CurrentDirectory.
            Worker.ReportProgress(CurrentProgress);

            // For the top folder this call is outside any try, so a failure here ends the scan
            // with an error.
            var dir = System.IO.Directory.GetDirectories(directorySearch);
            foreach (var subDir in dir)
            {
                try
                {
                    ProcessFiles(System.IO.Directory.GetFiles(subDir));                    
                    AddFilesFromDirectories(subDir);
                }
                catch (Exception e)
                {
                    if (e is UnauthorizedAccessException)
                        System.Diagnostics.Debug.WriteLine($"No access to current folder: {e.Message}");
                }
            }
        }

        /// <summary>
        /// Top-folder images come first, so they hold the lowest numbers.
        /// </summary>
        private void GetAllImages()
        {
            AllImages = new List<Image>();

            ProcessFiles(System.IO.Directory.GetFiles(CurrentDirectory));

            if (IncludeSubFolders)
                AddFilesFromDirectories(CurrentDirectory);
        }

        /// <summary>
        /// An empty result shows an error and returns false, so no slideshow window opens.
        /// </summary>
        private bool DirectoryHasImages()
        {
            if (AllImages.Count == 0)
            {
                var window = new MessageBoxWindow(
                    "You must select a directory containing images you wish to play before you can start a slideshow",
                    MessageType.Error) { Owner = this };
                window.ShowDialog();
                return false;
            }

            return true;
        }

        private void StartAllScreens_Click(object sender, RoutedEventArgs e)
        {
            // Both checks show their own message box and stop here, so the worker only starts with
            // an existing folder and a valid interval.
            if (!ComboLocations.Text.DirectoryExists()) return;
            // IntervalIsInvalid returns true when the check fails.
            if (IntervalIsInvalid()) return;

            Type = ScreenType.All;
            WaitingGrid.Visibility = Visibility.Visible;
            CurrentDirectory = ComboLocations.Text;
            IncludeSubFolders = CheckSubFolders.IsChecked == true;
            CurrentProgress = 1;
            // RunWorkerAsync throws InvalidOperationException if a previous scan is still running.
            Worker.RunWorkerAsync();
        }

        private void StartSpecificScreen_Click(object sender, RoutedEventArgs e)
        {
            // Same checks and setup as the all-screens start, differing only in Type.
            if (!ComboLocations.Text.DirectoryExists()) return;
            if (IntervalIsInvalid()) return;

            Type = ScreenType.Single;
            WaitingGrid.Visibility = Visibility.Visible;
            CurrentDirectory = ComboLocations.Text;
            IncludeSubFolders = CheckSubFolders.IsChecked == true;
            CurrentProgress = 1;
            Worker.RunWorkerAsync();
        }

        private SlideshowWindow CreateSlideshowWindow(Screen screen, int index)
        {
            // The interval text has already been checked to be a whole number of seconds above 0.
            var slideshowWindow =
                new SlideshowWindow(Convert.ToInt32(SetInterval.Text),
                    ImagesPerScreen[index],
                    (CheckHideExitButton.IsChecked.HasValue && CheckHideExitButton.IsChecked.Value),
                    (CheckLoopImages.IsChecked.HasValue && CheckLoopImages.IsChecked.Value),
                    (CheckMaximizeImages.IsChecked.HasValue && CheckMaximizeImages.IsChecked.Value),
                    screen);

            return slideshowWindow;
        }

        private bool IntervalIsInvalid()
        {
            var interval = SetInterval.Text;
            // NumberStyles.None takes ASCII digits alone, so an empty field, pasted non-ASCII
            // numerals, 0 and a number too large for an int are all stopped here.
            if (int.TryParse(interval, NumberStyles.None, CultureInfo.InvariantCulture, out var seconds) && seconds > 0)
                return false;

            var window = new MessageBoxWindow(
                "The interval must be a whole number of seconds above 0, please correct it to continue",
                MessageType.Error)
            { Owner = this };
            window.ShowDialog();

            // True means invalid and the message has already been shown.
            return true;
        }

        private void SetInterval_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (!(sender is System.Windows.Controls.TextBox textBox)) return;

            // Checks the whole text with the new characters appended: "12" plus "a" gives "12a",
            // which matches, so the input is dropped.
            var fullText = textBox.Text + e.Text;

            e.Handled = _numEx.IsMatch(fullText);
        }

        private void ButtonSetFavourites_Click(object sender, RoutedEventArgs e)
        {
            var window = new SetFavouritesWindow { Owner = this };
            window.Closed += SetFavourites_OnClosed;
            // Closed fires once the modal dialog ends, refreshing the combo before ShowDialog
            // returns.
            window.ShowDialog();
        }

        private void SetFavourites_OnClosed(object sender, EventArgs e)
        {
            ResetComboItemsSource();
        }

        private void ResetComboItemsSource()
        {
            // Clearing first makes the combo rebind even when Favourites is the same collection
            // instance as before.
            ComboLocations.ItemsSource = null;
            ComboLocations.ItemsSource = Properties.Settings.Default.Favourites;
        }
    }
}
