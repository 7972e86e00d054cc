/*
 * Adds Clone(format) to Image, returning a new Bitmap in the requested pixel format. Bitmaps are
 * copied through Clone or GetThumbnailImage, and any other kind of Image is redrawn onto a fresh
 * Bitmap.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace NORNERIO.Utility.ImageExtensions
{
    public static class ImageExtension
    {
        public static Bitmap Clone(this Image image, PixelFormat format)
        {
            if(image == null)
            {
                throw new ArgumentNullException();
            }

            Bitmap bmp = image as Bitmap;
            if(bmp != null)
            {
                if(bmp.PixelFormat == format)
                {
                    return (Bitmap)bmp.Clone();
                }
                // A request for 32bppPArgb is served by a full-size GetThumbnailImage instead of
                // Clone(Rectangle, format).
                if(format == PixelFormat.Format32bppPArgb)
                {
                    return (Bitmap)bmp.GetThumbnailImage(bmp.Width, bmp.Height, null, IntPtr.Zero);
                }
                return bmp.Clone(new Rectangle(0, 0, bmp.Width, bmp.Height), format);
            }

            // Other images, such as metafiles, are drawn onto a new bitmap. If drawing fails, that
            // bitmap is disposed before the exception is rethrown, so only a finished copy is
            // returned.
            bmp = new Bitmap(image.Width, image.Height, format);
            try
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    if (Image.IsAlphaPixelFormat(format))
                    {
                        g.Clear(Color.Transparent);
                    }
                    g.DrawImage(image, 0, 0);
                }
            }
            catch
            {
                bmp.Dispose();
                throw;
            }
            return bmp;
        }
    }
}
