using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using NORNERIO.IO;
using NORNERIO.Utility;
using Xunit;

namespace NORNERIO.Tests
{
    public class IOTests : IDisposable
    {
        readonly string _dir = Path.Combine(Path.GetTempPath(), "nornerio-" + Guid.NewGuid().ToString("N"));

        public IOTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            DirectoryHelper.ForceDeleteDirectoryIfAlreadyExists(_dir);
        }

        string PathOf(string name)
        {
            return Path.Combine(_dir, name);
        }

        [Fact]
        public void XmlFileIsCreatedInTheSettingsFolderOnDemand()
        {
            var name = "created-" + Guid.NewGuid().ToString("N") + ".xml";
            var provider = new FileProviderBase(new XmlFileCreator(name, new SettingsFolderProvider(), "Settings"));
            try
            {
                Assert.Equal(SettingsHelper.GetSettingsFilePath(name), provider.GetFullFileName());
                provider.EnsureFileExists();
                Assert.Equal("Settings", XDocument.Load(provider.GetFullFileName()).Root.Name.LocalName);

                File.WriteAllText(provider.GetFullFileName(), "<Kept />");
                provider.EnsureFileExists();
                Assert.Equal("<Kept />", File.ReadAllText(provider.GetFullFileName()));
            }
            finally
            {
                File.Delete(provider.GetFullFileName());
            }
        }

        [Fact]
        public void LineReaderReadsAFileAndAStreamInItsEncoding()
        {
            File.WriteAllText(PathOf("a.txt"), "one\ntwo\n");
            var fromFile = new LineReader(PathOf("a.txt"));
            Assert.Equal(new[] { "one", "two" }, fromFile.ToArray());
            Assert.Equal(2, fromFile.Count());

            var cyrillic = Encoding.GetEncoding(1251);
            var bytes = cyrillic.GetBytes("Файл\r\nпуть");
            var fromStream = new LineReader(() => new MemoryStream(bytes), cyrillic);
            Assert.Equal(new[] { "Файл", "путь" }, fromStream.ToArray());
        }
    }
}
