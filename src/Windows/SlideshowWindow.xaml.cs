/*
 * Shows a list of image files on one screen, one at a time, advancing on a timer. On each tick
 * ChangeImage takes the first image whose HasPlayed flag is false, loads it on the UI thread
 * through the dispatcher and marks it played. Once all have played, it either clears the flags and
 * starts over or stops the timer and shows an end message. The file stream of the current image is
 * kept open in _mediaStream and closed before the next one loads. The exit button or Escape closes
 * every window titled "Slideshow".
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using SlideshowExtended.Classes;
using WpfScreenHelper;
using Image = SlideshowExtended.Classes.Image;

namespace SlideshowExtended.Windows
{
    public partial class SlideshowWindow
    {
        /// <summary>
        /// Holds the stream that the displayed bitmap was read from, until DisposeOfStream releases
        /// it.
        /// </summary>
        private Stream _mediaStream;

        public SlideshowWindow(int interval, List<Image> images, bool hideControls, bool loopImages, bool maximizeImages, Screen screen)
        {
            InitializeComponent();
            IntervalSeconds = interval;
            Images = images;
            HideControls = hideControls;
            LoopImages = loopImages;
            MaximizeImages = maximizeImages;

            // The window covers the screen's full bounds rather than its working area.
            Width = screen.Bounds.Width;
            Height = screen.Bounds.Height;
            Top = screen.Bounds.Top;
            Left = screen.Bounds.Left;

            if (MaximizeImages)
            {
                ImageArea.Width = MainGrid.ActualWidth;
                ImageArea.Height = MainGrid.ActualHeight;
                ImageArea.Margin = new Thickness(10);
            }
        }

        private Timer Timer { get; set; }
        private int IntervalSeconds { get; }
        private List<Image> Images { get; }
        private bool HideControls { get; }
        private bool LoopImages { get; }
        private bool MaximizeImages { get; }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Sizes the image area to the whole window; SetImageAreaSize then shrinks it for each
            // image unless MaximizeImages is set.
            ImageArea.Width = Width;
            ImageArea.Height = Height;
            ImageArea.Margin = new Thickness(0, 0, 0, 0);

            ControlsBorder.Visibility = HideControls ? Visibility.Collapsed : Visibility.Visible;

            // The interval is in seconds, so 5 becomes 5000 ms; System.Timers.Timer throws unless
            // the interval is greater than zero.
            Timer = new Timer
            {
                Interval = TimeSpan.FromSeconds(IntervalSeconds).TotalMilliseconds
            };

            // Elapsed is raised on a thread-pool thread, which is why ChangeImage touches controls
            // only inside Dispatcher.Invoke.
            Timer.Elapsed += Timer_Tick;
            Timer.Start();

            ChangeImage();
        }

        private void Timer_Tick(object sender, ElapsedEventArgs e)
        {
            ChangeImage();
        }

        private void ChangeImage()
        {
            // HasPlayed on each Image is the only record of progress, so the order shown is the
            // list order.
            int nextUnplayedIndex = Images.FindIndex(x => x.HasPlayed == false);

            switch (nextUnplayedIndex)
            {
                case -1 when LoopImages:
                    foreach (Image image in Images)
                    {
                        image.HasPlayed = false;
                    }
                    // The first image is shown on this same tick, so the last one isn't held for
                    // an extra interval.
                    if (Images.Count > 0) ChangeImage();
                    return;
                // This case is reached when the list has no unplayed images and looping is off,
                // which includes an empty list; with looping on, an empty list leaves the timer
                // ticking with nothing to show.
                case -1:
                    Dispatcher?.Invoke(() =>
                    {
                        Timer.Stop();
                        ImageArea.Visibility = Visibility.Collapsed;
                        TextEndOfSlideshow.Visibility = Visibility.Visible;
                    });
                    return;
            }

            Dispatcher?.Invoke(() =>
            {
                DisposeOfStream();

                try
                {
                    ImageArea.Visibility = Visibility.Collapsed;
                    BitmapImage bitmap = CreateNewBitmapImageFromPath(Images[nextUnplayedIndex].Path);
                    SetImageAreaSize(bitmap);
                    ImageArea.Source = bitmap;
                    ImageArea.Visibility = Visibility.Visible;
                }
                catch (Exception ex)
                {
                    Debug.WriteLine(ex.Message);
                }
            });

            // An image is marked played even when loading it threw, so a bad file is skipped and
            // the area stays hidden until the next tick.
            Images[nextUnplayedIndex].HasPlayed = true;
        }

        private void DisposeOfStream()
        {
            if (_mediaStream != null)
            {
                _mediaStream.Close();
                _mediaStream.Dispose();
                _mediaStream = null;

                // Runs a full, blocking, compacting collection each time a stream is released.
                GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced, true);
            }
        }

        private BitmapImage CreateNewBitmapImageFromPath(string path)
        {
            BitmapImage bitmapImage = new BitmapImage();
            _mediaStream = new FileStream(path, FileMode.Open, FileAccess.Read);

            bitmapImage.BeginInit();
            // With caching off the bitmap depends on the stream, which is why the stream stays
            // open until the next image replaces it.
            bitmapImage.CacheOption = BitmapCacheOption.None;
            bitmapImage.StreamSource = _mediaStream;
            bitmapImage.EndInit();
            bitmapImage.Freeze();

            return bitmapImage;
        }

        private void SetImageAreaSize(BitmapSource bitmap)
        {
            if (MaximizeImages) return;
            // Each side is clamped to the grid independently: a 4000×1000 image in a 1920×1080
            // grid gives an area of 1920×1000.
            ImageArea.Width = bitmap.PixelWidth > MainGrid.ActualWidth ? MainGrid.ActualWidth : bitmap.PixelWidth;
            ImageArea.Height = bitmap.PixelHeight > MainGrid.ActualHeight ? MainGrid.ActualHeight : bitmap.PixelHeight;
        }

        private void ExitSlideshow_Click(object sender, RoutedEventArgs e)
        {
            CloseAllSlideshowWindows();
        }

        private static void CloseAllSlideshowWindows()
        {
            foreach (Window window in Application.Current.Windows)
            {
                if (window.Title == "Slideshow")
                    window.Close();
            }
        }

        private void Window_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Any key other than Escape is ignored.
            if (e.Key.ToString() != "Escape") return;

            foreach (Window window in Application.Current.Windows)
            {
                if (window.Title == "Slideshow")
                    window.Close();
            }
        }
    }
}
