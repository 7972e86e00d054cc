using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using NORNERIO.IO;
using NORNERIO.IO.Replace;
using NORNERIO.IO.Replace.Sql;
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

        string PathOf(params string[] parts)
        {
            return Path.Combine(_dir, Path.Combine(parts));
        }

        string Write(string text, params string[] parts)
        {
            string path = PathOf(parts);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        class Checker : IFileExistsChecker
        {
            public bool Answer;
            public string AskedFor;
            public Func<bool> GetCanContinueIfExistsFunc(string fileName)
            {
                AskedFor = fileName;
                return () => Answer;
            }
        }

        [Fact]
        public void CopiersCopyAndRefuseOverwriteUnlessConfirmed()
        {
            string src = Write("new", "src.txt");
            string dest = PathOf("dest.txt");
            var checker = new Checker();
            var copier = new DestFileExistsCheckCopier(new SimpleFileCopier(src), checker);

            Assert.True(copier.Copy(dest, false));
            Assert.Equal("new", File.ReadAllText(dest));

            File.WriteAllText(dest, "old");
            Assert.False(copier.Copy(dest, false));
            Assert.NotNull(copier.Error);
            Assert.Null(checker.AskedFor);

            Assert.False(copier.Copy(dest, true));
            Assert.Equal(dest, checker.AskedFor);
            Assert.Equal("old", File.ReadAllText(dest));

            checker.Answer = true;
            Assert.True(copier.Copy(dest, true));
            Assert.Equal("new", File.ReadAllText(dest));
        }

        [Fact]
        public void CopierFailuresArePassedOn()
        {
            var inner = new SimpleFileCopier(PathOf("missing.txt"));
            Assert.False(inner.Copy(PathOf("d1.txt"), false));
            Assert.IsType<FileNotFoundException>(inner.Error);

            var outer = new DestFileExistsCheckCopier(new SimpleFileCopier(PathOf("missing.txt")), new Checker());
            Assert.False(outer.Copy(PathOf("d2.txt"), false));
            Assert.IsType<FileNotFoundException>(outer.Error);
        }

        [Fact]
        public void DeepestExistingFolderIsFound()
        {
            Directory.CreateDirectory(PathOf("b", "x"));
            Assert.Equal(PathOf("b"), new DirExistsChecker(_dir).GetExistedJoinedDir("b", "c", "x"));
            Assert.Equal(Path.GetTempPath(), new DirExistsChecker(PathOf("none")).GetExistedJoinedDir("b"));
        }

        [Fact]
        public void FolderHashSkipsIgnoredFilesAndSeesEditsAndRenames()
        {
            string tree = PathOf("tree");
            Write("a", "tree", "a.txt");
            Write("b", "tree", "sub", "b.txt");
            Func<string> hash = () => new DirHashCreator(tree, new[] { ".log" }, new[] { "obj" }).CreateMd5();
            string first = hash();
            Assert.Matches("^[0-9a-f]{32}$", first);

            Write("x", "tree", "skip.log");
            Write("x", "tree", "obj", "skip.txt");
            Assert.Equal(first, hash());

            Write("B", "tree", "sub", "b.txt");
            string edited = hash();
            Assert.NotEqual(first, edited);

            File.Move(PathOf("tree", "a.txt"), PathOf("tree", "c.txt"));
            Assert.NotEqual(edited, hash());
        }

        [Fact]
        public void FolderHousekeeping()
        {
            string dir = PathOf("house");
            string file = Write("x", "house", "sub", "ro.txt");
            File.SetAttributes(file, FileAttributes.ReadOnly);
            DirectoryHelper.ForceDeleteDirectory(dir);
            Assert.False(Directory.Exists(dir));

            DirectoryHelper.EnsureDirectoryExists(dir);
            Assert.True(Directory.Exists(dir));
            Assert.False(DirectoryHelper.CanForceDeleteDirectoryAlreadyExists(dir, () => false));
            Assert.True(Directory.Exists(dir));
            Assert.True(DirectoryHelper.CanForceDeleteDirectoryAlreadyExists(dir, () => true));
            Assert.False(Directory.Exists(dir));

            Assert.False(DirectoryHelper.CanCreateDirectory(dir, () => false));
            Assert.True(DirectoryHelper.CanCreateDirectory(dir, () => true));
            Assert.True(Directory.Exists(dir));

            Write("x", "house", "f.txt");
            DirectoryHelper.RecreateDirectory(dir);
            Assert.Empty(Directory.GetFileSystemEntries(dir));
            DirectoryHelper.ForceDeleteDirectoryIfAlreadyExists(dir);
            Assert.False(Directory.Exists(dir));
        }

        [Fact]
        public void NewestAndSecondNewestFilesArePicked()
        {
            for (int i = 1; i <= 3; i++)
                File.SetLastWriteTime(Write("x", "pick", i + ".txt"), new DateTime(2020, 1, i));
            string dir = PathOf("pick");

            var byFunc = DirectoryHelper.GetFilePathByFilter(dir, "*.txt", files => files.OrderBy(f => f.Name).First());
            Assert.Equal(Tuple.Create(PathOf("pick", "1.txt"), DirectoryHelper.DirHelperResult.Success), byFunc);
            var newest = DirectoryHelper.GetFilePathByFilter(dir, "*.txt", new DirectoryHelper.LastWriteTimeFilesFilter());
            Assert.Equal(PathOf("pick", "3.txt"), newest.Item1);
            Assert.Equal(PathOf("pick", "2.txt"), DirectoryHelper.GetNextToLastFile(dir, "*.txt",
                r => r == DirectoryHelper.DirHelperResult.Success, new DirectoryHelper.LastWriteTimeFilesFilter()));

            Assert.Equal(DirectoryHelper.DirHelperResult.FilesNotFound,
                DirectoryHelper.GetFilePathByFilter(dir, "*.log", new DirectoryHelper.LastWriteTimeFilesFilter()).Item2);
            Assert.Equal(Tuple.Create((string)null, DirectoryHelper.DirHelperResult.DirNotFound),
                DirectoryHelper.GetFilePathByFilter(PathOf("none"), "*.txt", new DirectoryHelper.LastWriteTimeFilesFilter()));
            Assert.False(DirectoryHelper.GetExistedDirInfo(PathOf("none")).Item1);
            Assert.Equal(dir, DirectoryHelper.GetExistedDirInfo(dir).Item2.FullName);
        }

        [Fact]
        public void TextFilesAreWrittenAndRead()
        {
            string text;
            Assert.False(FileTextReaderWriter.TryReadToEnd(PathOf("t.txt"), out text));
            Assert.Null(text);

            FileTextReaderWriter.WriteTextToFile("Привет", PathOf("t.txt"));
            FileTextReaderWriter.WriteTextToFile(" мир", true, Encoding.UTF8, PathOf("t.txt"));
            Assert.True(FileTextReaderWriter.TryReadToEnd(PathOf("t.txt"), out text));
            Assert.Equal("Привет мир", text);
        }

        [Fact]
        public void FilesAreFlattenedIntoFoldersByName()
        {
            Write("a", "in", "alpha", "deep", "a.txt");
            Write("b", "in", "beta", "b.txt");
            Write("c", "in", "alpha", "c.log");
            Write("d", "in", "other", "d.txt");
            new FilesFlatter(new[] { "alpha", "beta" }, PathOf("out"), new[] { ".log" }).Flat(PathOf("in"));

            Assert.Equal(new[] { PathOf("out", "alpha", "a.txt"), PathOf("out", "beta", "b.txt") },
                Directory.GetFiles(PathOf("out"), "*", SearchOption.AllDirectories).OrderBy(f => f));

            using (new FileStream(PathOf("in", "beta", "b.txt"), FileMode.Open, FileAccess.Read, FileShare.None))
                Assert.Throws<IOException>(() => new FilesFlatter(new[] { "beta" }, PathOf("locked")).Flat(PathOf("in")));
        }

        [Fact]
        public void PathIsMadeRelativeToTheTemplateFolder()
        {
            string file = PathOf("a", "b.txt");
            Assert.Equal(Path.Combine("a", "b.txt"), new PathExt(_dir).SubstractShablon(file));
            Assert.Equal(Path.Combine("a", "b.txt"), PathExt.SubstractShablon(file, _dir));
            Assert.Equal(file, PathExt.SubstractShablon(file, ""));
        }

        static string[] Rewrite(string script)
        {
            var writer = new StringWriter();
            var endCommands = new InsertTempTableEndCommands("INSERT #done VALUES('{0}')", "INSERT #kept VALUES('{0}')");
            new LineReplaceManager(new StringReader(script), writer, new SqlReplacerFactory(endCommands)).Replace();
            return writer.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.None);
        }

        [Fact]
        public void ProcedureScriptIsMadeRerunnable()
        {
            Assert.Equal(new[]
            {
                "IF NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.ROUTINES WHERE ROUTINE_NAME = 'GetItems' AND ROUTINE_TYPE = 'PROCEDURE')",
                "BEGIN",
                "exec('CREATE PROCEDURE [dbo].[GetItems] AS BEGIN SET NOCOUNT ON; END') ",
                "END",
                "SET ANSI_NULLS, ANSI_WARNINGS, QUOTED_IDENTIFIER ON",
                "GO",
                "ALTER PROCEDURE [dbo].[GetItems]",
                "AS",
                "SELECT 1",
                "GO",
                "INSERT #done VALUES('GetItems')",
                "GO",
                ""
            }, Rewrite("SET ANSI_NULLS ON\nCREATE PROCEDURE [dbo].[GetItems]\nAS\nSELECT 1"));

            string[] proc = Rewrite("CREATE PROC [dbo].[GetItems]\nAS\nSELECT 1");
            Assert.Equal("BEGIN", proc[1]);
            Assert.Equal("ALTER PROC [dbo].[GetItems]", proc[6]);

            string[] withParameter = Rewrite("CREATE PROC dbo.AddItem @name NVARCHAR(50)\nAS\nSELECT 1");
            Assert.DoesNotContain("@", withParameter[0]);
            Assert.DoesNotContain("@", withParameter[2]);
            Assert.Equal("ALTER PROC dbo.AddItem @name NVARCHAR(50)", withParameter[6]);

            string[] endsInS = Rewrite("CREATE PROC dbo.ListItems\nAS\nSELECT 1");
            Assert.Equal("IF NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.ROUTINES WHERE ROUTINE_NAME = 'ListItems' AND ROUTINE_TYPE = 'PROCEDURE')", endsInS[0]);
            Assert.Equal("exec('CREATE PROCEDURE dbo.ListItems AS BEGIN SET NOCOUNT ON; END') ", endsInS[2]);

            Assert.Equal("ALTER procedure dbo.CreatedItems", Rewrite("create procedure dbo.CreatedItems\nAS\nSELECT 1")[6]);
        }

        [Fact]
        public void TableScriptRunsOnlyWhenTheTableIsMissing()
        {
            Assert.Equal(new[]
            {
                "IF NOT(EXISTS(SELECT 1 FROM INFORMATION_SCHEMA.TABLES TT WHERE TT.TABLE_NAME =  'Items'))",
                "BEGIN",
                "CREATE TABLE [dbo].[Items](",
                "\t[Id] [int] NOT NULL",
                ") ON [PRIMARY]",
                "",
                "INSERT #done VALUES('Items')",
                "END",
                "ELSE",
                "BEGIN",
                "INSERT #kept VALUES('Items')",
                "END",
                ""
            }, Rewrite("CREATE TABLE [dbo].[Items](\n\t[Id] [int] NOT NULL\n) ON [PRIMARY]\nGO"));
        }

        [Fact]
        public void FunctionAndViewScriptsAreMadeRerunnable()
        {
            string[] func = Rewrite("CREATE FUNCTION [dbo].[fnOne]()\nRETURNS int\nAS\nBEGIN RETURN 1 END");
            Assert.Equal("IF NOT EXISTS(SELECT 1 FROM INFORMATION_SCHEMA.ROUTINES WHERE SPECIFIC_NAME = 'fnOne' AND ROUTINE_TYPE = 'FUNCTION') ", func[0]);
            Assert.Equal("exec('CREATE FUNCTION [dbo].[fnOne]() RETURNS BIT AS BEGIN RETURN 0 END')", func[2]);
            Assert.Equal("ALTER FUNCTION [dbo].[fnOne]()", func[6]);
            Assert.Equal("INSERT #done VALUES('fnOne')", func[func.Length - 3]);

            string[] view = Rewrite("CREATE VIEW [dbo].[vItems]\nAS\nSELECT 1 AS A");
            Assert.Equal("IF NOT EXISTS(SELECT 1 FROM INFORMATION_SCHEMA.VIEWS WHERE table_name = 'vItems') ", view[0]);
            Assert.Equal("exec('CREATE VIEW [dbo].[vItems] AS SELECT 1 AS A')", view[2]);
            Assert.Equal("ALTER VIEW [dbo].[vItems]", view[6]);
            Assert.Equal("INSERT #done VALUES('vItems')", view[view.Length - 3]);

            Assert.Equal("ALTER function dbo.fnOne()", Rewrite("create function dbo.fnOne()\nRETURNS int")[6]);
            Assert.Equal("ALTER view dbo.vItems", Rewrite("create view dbo.vItems\nAS\nSELECT 1 AS A")[6]);

            Assert.Equal(new[] { "" }, Rewrite("SELECT 1\nGO"));
        }

        [Fact]
        public void OnlyTheFirstLineIsReplacedWhenTheConditionHolds()
        {
            const string block = "-- old header\n-- old body";
            var condition = new IndexOfCondition("OLD");
            var changer = new FirstLineStringChanger(condition, new StringReaderWriterProvider(block),
                (s, what, with) => s.Replace(what, with), "old", "new");
            Assert.Equal("-- new header" + Environment.NewLine + "-- old body" + Environment.NewLine,
                new StringReplacer(block, condition, changer).Replace());

            var absent = new IndexOfCondition("none");
            Assert.Equal(block, new StringReplacer(block, absent, changer).Replace());

            Assert.True(new EmptyLineCondition().IsConditionTrue(" \t"));
            Assert.False(new EmptyLineCondition().IsConditionTrue(" x"));
        }

        [Fact]
        public void ConditionIsRemovedWithItsOwnComparison()
        {
            var condition = new IndexOfCondition("--");
            Assert.Equal("cd", condition.RemoveConditionFrom("ab--cd"));
            Assert.Equal("x-y", condition.RemoveConditionFrom("x-ab--y", 2));
            Assert.Equal("ab", new IndexOfCondition("GO").RemoveConditionFrom("xgoab"));
            Assert.Equal("-- x", condition.AddBefore(" x", "--"));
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
