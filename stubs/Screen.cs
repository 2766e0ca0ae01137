// Stand-in for the WpfScreenHelper library's Screen class, which NuGet does not serve here: only
// the members that this program calls, handing on to the framework's System.Windows.Forms.Screen.
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace WpfScreenHelper
{
    public class Screen
    {
        private readonly System.Windows.Forms.Screen _screen;

        private Screen(System.Windows.Forms.Screen screen)
        {
            _screen = screen;
        }

        /// <summary>
        /// One Screen per monitor attached now.
        /// </summary>
        public static IEnumerable<Screen> AllScreens
        {
            get { return System.Windows.Forms.Screen.AllScreens.Select(screen => new Screen(screen)).ToList(); }
        }

        public string DeviceName
        {
            get { return _screen.DeviceName; }
        }

        public bool Primary
        {
            get { return _screen.Primary; }
        }

        public Rect Bounds
        {
            get { return ToRect(_screen.Bounds); }
        }

        public Rect WorkingArea
        {
            get { return ToRect(_screen.WorkingArea); }
        }

        private static Rect ToRect(System.Drawing.Rectangle rectangle)
        {
            return new Rect(rectangle.Left, rectangle.Top, rectangle.Width, rectangle.Height);
        }
    }
}
