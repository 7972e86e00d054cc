/*
 * Scales images to a fixed pixel size and stores images in a serializable form. ResizeImage draws
 * the source onto a new Bitmap with high-quality settings. ImageWrapper keeps an image as PNG
 * bytes and decodes them again whenever an image is requested.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace NORNERIO.Utility
{
    public class ImageHelper
    {
        public static Bitmap ResizeImage(Image image, int width, int height) {
        Rectangle destRect = new Rectangle(0, 0, width, height);
        // The target size is used exactly as given, so aspect ratio is not kept: a 32×16 source
        // resized to 16×16 is squashed horizontally.
        Bitmap destImage = new Bitmap(width, height);

        destImage.SetResolution(image.HorizontalResolution, image.VerticalResolution);

        using (Graphics graphics = Graphics.FromImage(destImage)) {
            graphics.CompositingMode = CompositingMode.SourceCopy;
            graphics.CompositingQuality = CompositingQuality.HighQuality;
            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            graphics.SmoothingMode = SmoothingMode.HighQuality;
            graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;

            using (ImageAttributes wrapMode = new ImageAttributes()) {
                // Mirrored tiling gives the bicubic filter real edge pixels to sample past the
                // source bounds, so a faint border is not blended into the edges.
                wrapMode.SetWrapMode(WrapMode.TileFlipXY);
                graphics.DrawImage(image, destRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, wrapMode);
            }
        }

        return destImage;
        }
    }

    /// <summary>
	/// Serializable image wrapper.
	/// </summary>
	[Serializable]
	public class ImageWrapper
		{
		#region Constructor
		/// <summary>
		/// Default constructor.
		/// </summary>
		public ImageWrapper() : this(null)
		{
		}
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="img">Image to store.</param>
		public ImageWrapper(Image img)
			{
			if (img != null)
				{
				using(MemoryStream stream = new MemoryStream())
					{
					// The stored bytes are PNG whatever the source format was. A null image leaves
					// _Bytes null, so ToImage returns null.
					img.Save(stream, ImageFormat.Png);
					_Bytes = stream.ToArray();
					}
				}
			}
		#endregion

		#region Public methods
		/// <summary>
		/// Convert stored bytes into an image.
		/// </summary>
		/// <returns>Wrapped image.</returns>
		public Image ToImage()
			{
			if (_Bytes == null)
				return null;
			// The stream stays open because the returned Image reads from it for its whole
			// lifetime. Each call decodes a separate Image.
			return Image.FromStream(new MemoryStream(_Bytes));
			}
		#endregion

		#region Private fields
		/// <summary>
		/// Actual wrapped image bytes.
		/// </summary>
		private byte[] _Bytes;
		#endregion
		}
}
