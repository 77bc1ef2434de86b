using System.Drawing;
using System.Windows.Forms;

namespace PELDEBEX.Client.Icon
{
    /// <summary>
    /// The 16-pixel icons of the controls; the images are blank placeholders.
    /// </summary>
    public static class ControlIconList
    {
        public const int Category = 0;

        public const int Comment = 1;

        public const int CategorySharing = 2;

        public static ImageList ImageList { get; } = CreateBlank(16, 3);

        internal static ImageList CreateBlank(int size, int count)
        {
            var imageList = new ImageList { ImageSize = new Size(size, size) };
            for (var index = 0; index < count; index++)
            {
                imageList.Images.Add(new Bitmap(size, size));
            }
            return imageList;
        }
    }

    /// <summary>
    /// The 32-pixel icons of the controls; the images are blank placeholders.
    /// </summary>
    public static class Control32IconList
    {
        public const int CategoryRoot = 0;

        public static ImageList ImageList { get; } = ControlIconList.CreateBlank(32, 1);
    }
}
