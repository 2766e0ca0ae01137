/*
 * Chooses whether a slideshow spans every display or runs on one chosen display.
 */
namespace SlideshowExtended.Classes
{
    public enum ScreenType
    {
        Single,
        All
    }
}
