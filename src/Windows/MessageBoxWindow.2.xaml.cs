namespace SlideshowExtended.Windows
{
    /// <summary>
    /// Selects the kind of message shown by MessageBoxWindow.
    /// </summary>
    public enum MessageType
    {
        Error,
        Warning
    }
}
