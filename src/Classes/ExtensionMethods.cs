/*
 * Checks that a folder path exists and, if it does not, shows a modal warning owned by the given
 * window (or the application's main window when none is passed) and returns false.
 */
using System.IO;
using System.Windows;
using SlideshowExtended.Windows;

namespace SlideshowExtended.Classes
{
    public static class ExtensionMethods
    {
        public static bool DirectoryExists(this string path, Window owner = null)
        {
            if (owner == null)
                owner = Application.Current.MainWindow;

            if (Directory.Exists(path))
                return true;

            // The warning blocks until dismissed, so the caller gets false only after the user has
            // closed it.
            var window = new MessageBoxWindow("The directory that you have selected does not exist, please ensure your path is correct", MessageType.Warning){Owner = owner};
            window.ShowDialog();

            return false;
        }
    }
}
