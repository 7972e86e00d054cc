using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;

namespace NORNERIO.Utility
{
    public class HttpHelper
    {
        public Exception HttpError { get; private set; }
        public Exception FileError { get; private set; }

        private readonly Dictionary<string, Image> _nfImages;
        private string _faviconUriPrefix;
        private IFaviconUriProvider _faviconUriProvider;
        private Func<string, Image> _getDefaultImage;

        public interface IFaviconUriProvider
        {
            string GetUriString(string adress);
        }

        public HttpHelper(Func<string, Image> getDefaultImage, IFaviconUriProvider faviconUriProvider)
        {
            _getDefaultImage = getDefaultImage;
            _faviconUriProvider = faviconUriProvider;
        }

        public HttpHelper(Dictionary<string, Image> nfImages, IFaviconUriProvider faviconUriProvider)
        {
            _nfImages = nfImages;
            _faviconUriProvider = faviconUriProvider;
        }

        public HttpHelper(Dictionary<string, Image> nfImages, string faviconUriPrefix)
        {
            _nfImages = nfImages;
            _faviconUriPrefix = faviconUriPrefix;
        }

        /// <summary>
        /// Clears both error properties, then tries the provider's icon URI, or without a provider
        /// the prefix service as GetFavIconByService does. If the request fails,
        /// the exception goes to HttpError and a fallback image keyed by file is returned. If the
        /// fallback also fails, that exception goes to FileError and null is returned.
        /// </summary>
        public Image GetFavIcon(string u, string file)
        {
            try
            {
                // Both errors are reset first so after each call they describe only that call.
                HttpError = null;
                FileError = null;
                if (_faviconUriProvider == null)
                    return GetFavIconByService(u, _faviconUriPrefix);
                return GetImageByRequest(_faviconUriProvider.GetUriString(u));
            }
            catch (Exception ex)
            {
                HttpError = ex;
                try
                {
                    // _nfImages is null only when the delegate constructor was used. A key missing
                    // from the dictionary throws KeyNotFoundException, which ends up in FileError.
                    if (_nfImages == null)
                    {
                        return _getDefaultImage.Invoke(file);
                    }
                    return _nfImages[file];
                }
                catch (Exception exx)
                {
                    FileError = exx;
                    return null;
                }
            }
        }

        public static Image GetFavIcon(string u)
        {
            Uri url = new Uri(u);
            return GetFavIcon(url);
        }
        public static Image GetFavIconByService(string u, string serviceUri)
        {
            string host = new Uri(u).Host;
            // Only the host of u is kept and is appended to serviceUri with a trailing slash, so
            // path, query, scheme and port are dropped.
            u = serviceUri + host+ "/";
            return GetImageByRequest(u);
        }

        public static Image GetFavIcon(Uri url)
        {
            // Always asks plain http for /favicon.ico on url's host and port, whatever scheme url
            // had.
            string uri = @"http://" + url.Authority + @"/favicon.ico";
            
            return GetImageByRequest(uri);
        }

        public static Image GetFavIconByHost(string host)
        {
            string uri = @"http://" + host + @"/favicon.ico";

            return GetImageByRequest(uri);
        }

        public static Image GetImageByRequest(String requestUriString)
        {
            WebRequest req = WebRequest.Create(requestUriString);
            WebResponse resp = null;
            try
            {
                resp = req.GetResponse();
                // The image reads its stream for as long as it lives, so it gets a copy in memory
                // that stays open after the response is closed.
                Stream stream = new MemoryStream();
                resp.GetResponseStream().CopyTo(stream);
                stream.Position = 0;
                Image img = Image.FromStream(stream);

                // Any icon that is not exactly 16×16 is rescaled, so a 32×32 or 48×48 icon comes
                // back as a new 16×16 Bitmap, and the decoded original is released.
                if (img.Height != 16 || img.Width != 16) {
                    Image original = img;
                    img = ImageHelper.ResizeImage(original, 16, 16);
                    original.Dispose();
                }

                return img;
            }
            catch (Exception)
            { throw; }
            finally
            {
                // The response is closed whether or not decoding succeeded, and any failure still
                // propagates to the caller.
                if (resp != null)
                    resp.Close();
            }
        }
    }
}
