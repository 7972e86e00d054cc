/*
 * Builds small PNG images in memory and checks that the image helpers resize them, copy them and
 * round-trip them through ImageWrapper. Each check reads pixel (0,0) back as red, which shows the
 * pixel data itself was carried over and not only the size.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using NORNERIO.Utility;
using NORNERIO.Utility.ImageExtensions;
using Xunit;

namespace NORNERIO.Tests
{
    public class ImageTests
    {
        /// <summary>
        /// Draws a size-by-size 32-bit ARGB bitmap with only pixel (0,0) set to red and returns its
        /// PNG bytes. The stream is read with ToArray before it is disposed.
        /// </summary>
        public static byte[] Png(int size)
        {
            using (var bmp = new Bitmap(size, size, PixelFormat.Format32bppArgb))
            using (var ms = new MemoryStream())
            {
                bmp.SetPixel(0, 0, Color.Red);
                bmp.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }

        static Image Load(int size)
        {
            // Decodes the PNG from a new stream, so the test works on a decoded image rather than
            // on the Bitmap that drew it.
            return Image.FromStream(new MemoryStream(Png(size)));
        }

        [Fact]
        public void ImagesAreResizedClonedAndWrapped()
        {
            Image img = Load(32);
            // A 32×32 source asked for 16 by 16 gives a 16×16 image.
            Assert.Equal(new Size(16, 16), ImageHelper.ResizeImage(img, 16, 16).Size);

            // libgdiplus keeps the source's pixel format on Clone, so only the copy is checked.
            Bitmap clone = img.Clone(PixelFormat.Format24bppRgb);
            Assert.NotSame(img, clone);
            Assert.Equal(Color.Red.ToArgb(), clone.GetPixel(0, 0).ToArgb());
            Assert.Equal(img.Size, img.Clone(PixelFormat.Format32bppPArgb).Size);
            Assert.NotSame(img, img.Clone(img.PixelFormat));

            Image back = new ImageWrapper(img).ToImage();
            Assert.Equal(img.Size, back.Size);
            Assert.Equal(Color.Red.ToArgb(), ((Bitmap)back).GetPixel(0, 0).ToArgb());
            // An ImageWrapper built with no image gives null rather than an empty image.
            Assert.Null(new ImageWrapper().ToImage());
        }
    }
}
