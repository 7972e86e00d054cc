using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using NORNERIO.Utility;
using Xunit;

namespace NORNERIO.Tests
{
    /// <summary>
    /// Serves a 32x32 PNG on a free loopback port for every path, and 404 for paths with "missing".
    /// </summary>
    public sealed class IconServer : IDisposable
    {
        readonly HttpListener _listener = new HttpListener();
        public readonly string Authority;

        public IconServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Authority = "127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _listener.Prefixes.Add("http://" + Authority + "/");
            _listener.Start();
            byte[] png = ImageTests.Png(32);
            Task.Run(() =>
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = _listener.GetContext(); }
                    catch (Exception) { return; }
                    if (ctx.Request.Url.AbsolutePath.Contains("missing"))
                        ctx.Response.StatusCode = 404;
                    else
                        ctx.Response.OutputStream.Write(png, 0, png.Length);
                    ctx.Response.Close();
                }
            });
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }

    public class HttpHelperTests : IClassFixture<IconServer>
    {
        readonly string _authority;

        public HttpHelperTests(IconServer server)
        {
            _authority = server.Authority;
        }

        class Provider : HttpHelper.IFaviconUriProvider
        {
            public string Root;
            public string GetUriString(string adress) { return Root + adress; }
        }

        [Fact]
        public void StaticCallsFetchIconsAt16x16()
        {
            string site = "http://" + _authority + "/page";
            foreach (Image img in new[]
            {
                HttpHelper.GetFavIcon(site),
                HttpHelper.GetFavIcon(new Uri(site)),
                HttpHelper.GetFavIconByHost(_authority),
                HttpHelper.GetFavIconByService("http://example.com/", "http://" + _authority + "/service/"),
                HttpHelper.GetImageByRequest("http://" + _authority + "/favicon.ico")
            })
                Assert.Equal(new Size(16, 16), img.Size);
            Assert.ThrowsAny<WebException>(() => HttpHelper.GetImageByRequest("http://" + _authority + "/missing"));
        }

        [Fact]
        public void InstanceFallsBackOnAFailedRequest()
        {
            var fallback = new Bitmap(1, 1);
            var images = new Dictionary<string, Image> { { "site", fallback } };
            var helper = new HttpHelper(images, new Provider { Root = "http://" + _authority + "/" });
            Assert.Equal(new Size(16, 16), helper.GetFavIcon("ok", "site").Size);
            Assert.Null(helper.HttpError);

            Assert.Same(fallback, helper.GetFavIcon("missing", "site"));
            Assert.IsType<WebException>(helper.HttpError);
            Assert.Null(helper.GetFavIcon("missing", "other"));
            Assert.IsType<KeyNotFoundException>(helper.FileError);

            var byDelegate = new HttpHelper(file => file == "site" ? fallback : null, new Provider { Root = "http://" + _authority + "/" });
            Assert.Same(fallback, byDelegate.GetFavIcon("missing", "site"));
            Assert.NotNull(byDelegate.HttpError);
        }

        [Fact]
        public void PrefixHelperAsksTheService()
        {
            var fallback = new Bitmap(1, 1);
            var images = new Dictionary<string, Image> { { "site", fallback } };
            var helper = new HttpHelper(images, "http://" + _authority + "/service/");
            Assert.Equal(new Size(16, 16), helper.GetFavIcon("http://example.com/", "site").Size);
            Assert.Null(helper.HttpError);

            var failing = new HttpHelper(images, "http://" + _authority + "/missing/");
            Assert.Same(fallback, failing.GetFavIcon("http://example.com/", "site"));
            Assert.IsType<WebException>(failing.HttpError);
        }
    }
}
