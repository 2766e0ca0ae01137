/*
 * Edits the user-scoped Favourites folder list: a picked folder is added unless it is already
 * listed, and a row's button removes it. Each change is saved to settings at once and the list is
 * rebound, so closing the window loses nothing.
 */
using Microsoft.WindowsAPICodePack.Dialogs;
using System;
using System.Windows;
using System.Windows.Controls;
using SlideshowExtended.Classes;
using SlideshowExtended.Properties;

namespace SlideshowExtended.Windows
{
    public partial class SetFavouritesWindow
    {
        public SetFavouritesWindow()
        {
            InitializeComponent();
            ResetListItemsSource();

            if (Settings.Default.Favourites == null)
            {
                // Gives Add on a picked folder a collection to work on when no favourites have
                // been stored yet.
                Settings.Default.Favourites = new System.Collections.Specialized.StringCollection();
            }
        }

        private void BrowseFolder_OnClick(object sender, RoutedEventArgs e)
        {
            CommonOpenFileDialog dlg = new CommonOpenFileDialog
            {
                EnsurePathExists = true,
                EnsureFileExists = false,
                AllowNonFileSystemItems = false,
                IsFolderPicker = true,
                Title = "Please select a folder"
            };

            if (dlg.ShowDialog() != CommonFileDialogResult.Ok) return;
            TextLocation.Text = dlg.FileName;
            // Brings this window back to the front after the folder dialog closes.
            Activate();

            if (!ExtensionMethods.DirectoryExists(TextLocation.Text, this)) return;

            // Contains compares the exact strings, so two paths that differ only in letter case
            // are both stored.
            if (Settings.Default.Favourites != null && Settings.Default.Favourites.Contains(TextLocation.Text))
            {
                MessageBoxWindow messageBoxWindow = new MessageBoxWindow("This location already exists in your favourites list", MessageType.Warning){Owner = this};
                messageBoxWindow.ShowDialog();
                return;
            }

            Settings.Default.Favourites.Add(TextLocation.Text);
            Settings.Default.Save();
            TextLocation.Text = "";
            ResetListItemsSource();
        }

        private void ResetListItemsSource()
        {
            // StringCollection sends no change notifications, so the source is cleared and set
            // again to make the list show the current items.
            ListFavourites.ItemsSource = null;
            ListFavourites.ItemsSource = Settings.Default.Favourites;
        }

        private void ButtonRemoveFavourite_OnClick(object sender, RoutedEventArgs e)
        {
            Button button = (Button) sender;
            // The button's DataContext is the favourite string of its row; Remove drops the first
            // matching entry.
            string favourite = (string) button.DataContext;
            if (favourite == null) return;
            Settings.Default.Favourites.Remove(favourite);
            Settings.Default.Save();
            ResetListItemsSource();
        }

        private void ButtonSaveAndClose_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
