namespace SlideshowExtended
{
    public partial class App
    {
    }
}
