/*
 * Holds one image file found during a folder scan: where it is, its discovery order, a shuffle key
 * and a played flag.
 */
namespace SlideshowExtended.Classes
{
    public class Image
    {
        public Image()
        {
            // Defaults leave both strings empty rather than null.
            Number = 0;
            RandomNumber = 0;
            Path = "";
            Name = "";
            HasPlayed = false;
        }

        /// <summary>
        /// Number is the image's position in the scan's list, counted from 0; the screen split
        /// selects contiguous ranges of it.
        /// </summary>
        public int Number { get; set; }
        /// <summary>
        /// Sort key that the multi-screen shuffle fills with random values.
        /// </summary>
        public int RandomNumber { get; set; }
        public string Path { get; set; }
        public string Name { get; set; }
        public bool HasPlayed { get; set; }
    }
}
