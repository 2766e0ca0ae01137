/*
 * Shows a message with an icon in a small window; the text and type are held from construction and
 * applied once the window has loaded.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;

namespace SlideshowExtended.Windows
{
    public partial class MessageBoxWindow
    {
        public MessageBoxWindow(string message, MessageType type)
        {
            InitializeComponent();
            Message = message;
            Type = type;
        }

        private string Message { get; }
        private MessageType Type { get; }

        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            MessageText.Text = Message;
            // Error gets the error icon, and every other value, which here is only Warning, gets
            // the shield.
            Uri uri = Type == MessageType.Error ? new Uri("Images\\error-icon.png", UriKind.Relative) : new Uri("Images\\warning-shield.png", UriKind.Relative);
            ImageArea.Source = new BitmapImage(uri);
        }
    }

    public enum MessageType
    {
        Error,
        Warning
    }
}
