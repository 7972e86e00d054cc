/*
 * Covers the small utility helpers: parsing through a checker, IntPtr word and type handling,
 * window-message macros, factorials, OS flags and folders, string cutting and joining, and tuple
 * copying. Most tests work on fixed inputs whose expected results are spelled out in the asserts.
 * The folder test changes the WINDIR environment variable and puts back its earlier value in a
 * finally block, so later tests see the process environment unchanged.
 */
using System;
using System.ComponentModel;
using System.IO;
using NORNERIO.Utility;
using NORNERIO.Utility.IntPtrExtension;
using NORNERIO.Utility.MathExtensions;
using NORNERIO.Utility.TupleExtensions;
using Xunit;

namespace NORNERIO.Tests
{
    public class UtilityTests
    {
        class IntChecker : IParseChecker<int>
        {
            public Tuple<bool, int> CanBeParsed(string test)
            {
                int value;
                // On failure TryParse leaves value at 0, so the tuple is (false, 0).
                bool ok = int.TryParse(test, out value);
                return Tuple.Create(ok, value);
            }
        }

        [Fact]
        public void ParseHelperAnswersThroughTheChecker()
        {
            // The helper answers only through the checker it was given.
            var helper = new ParseHelper<int>(new IntChecker());
            Assert.Equal(Tuple.Create(true, 42), helper.CanBeParsed("42"));
            Assert.False(helper.CanBeParsed("x").Item1);
        }

        [Fact]
        public void SafeEqualsComparesTheChosenWord()
        {
            var p = new IntPtr(0x00640032);
            // 0x00640032 splits into low word 0x32 and high word 0x64.
            Assert.True(p.SafeEquals(IntPtrPart.LoWord, (ushort)0x32));
            Assert.True(p.SafeEquals(IntPtrPart.HiWord, (ushort)0x64));
            Assert.False(p.SafeEquals(IntPtrPart.HiWord, (ushort)0x32));
            Assert.True(p.SafeEquals(IntPtrPart.Full, 0x00640032));
            // A byte never equals the low word, even with the same numeric value, so the
            // comparand's type must match the part's width.
            Assert.False(p.SafeEquals(IntPtrPart.LoWord, (byte)0x32));
            // An enum backed by ushort is compared by its underlying value, 0x32.
            Assert.True(p.SafeEquals(IntPtrPart.LoWord, Code.Left));
        }

        enum Code : ushort { Left = 0x32 }

        enum Small : byte { Ff = 0xFF }

        [Fact]
        public void WindowMessageValuesAreSplitAndConverted()
        {
            var p = new IntPtr(0x00640032);
            Assert.Equal(0x32, p.LoWord());
            Assert.Equal(0x64, p.HiWord());
            // Offset adds to the pointer value, so 0x00640032 plus 3 gives 0x00640035.
            Assert.Equal(new IntPtr(0x00640035), p.Offset(3));
            Assert.Equal(50, Macros.GET_X_LPARAM(p));
            Assert.Equal(100, Macros.GET_Y_LPARAM(p));
            // The low word is read as signed, so 0xFFCE gives -50 rather than 65486.
            Assert.Equal(-50, Macros.GET_X_LPARAM(new IntPtr(0x0064FFCE)));
            Assert.True(Macros.IS_INTRESOURCE(new IntPtr(5)));
            // A value counts as a resource ordinal only while it fits in the low 16 bits, so 5
            // passes and 0x10000 fails.
            Assert.False(Macros.IS_INTRESOURCE(new IntPtr(0x10000)));

            var wide = new IntPtr(0x1FF);
            // 0x1FF is cut to its low byte, 0xFF, for both byte and the byte-backed enum.
            Assert.Equal((byte)0xFF, wide.SafeConvert<byte>());
            Assert.Equal(Small.Ff, wide.SafeConvert<Small>());
            // Conversion to double gives 0.0, not 511.
            Assert.Equal(0.0, wide.SafeConvert<double>());
            // -1 keeps its bit pattern as ulong, so it becomes ulong.MaxValue.
            Assert.Equal(ulong.MaxValue, new IntPtr(-1).SafeConvert<ulong>());
            // A short of 0x1FF matches, but a bool never does.
            Assert.True(wide.SafeEquals((short)0x1FF));
            Assert.False(wide.SafeEquals(true));
        }

        [Fact]
        public void FactorialsAreExactThenApproximate()
        {
            Assert.Equal(120, 5.FactorialFn());
            // Negative input gives 1 instead of failing.
            Assert.Equal(1, (-3).FactorialFn());
            // 20! is the largest factorial that fits in a long.
            Assert.Equal(2432902008176640000L, 20.Factorial());
            Assert.Equal(8222838654177922817725562880000000d, Fn.FactorialExt(31));
            // 32! is checked only to a relative tolerance of 1e-9 against 32 times 31!.
            Assert.Equal(32 * Fn.FactorialExt(31), Fn.FactorialExt(32), 1e-9 * Fn.FactorialExt(32));
            // GammaLn(5) equals ln(4!) = ln 24 to nine decimal places.
            Assert.Equal(Math.Log(24), Fn.GammaLn(5), 9);
            Assert.Throws<ArgumentOutOfRangeException>(() => Fn.FactorialExt(-1));
        }

        [Fact]
        public void NoWindowsVersionHoldsOffWindows()
        {
            Assert.Equal(IntPtr.Size == 8, OS.Is64bitOS);
            Assert.False(OS.IsUnicode);
            // Every Windows version flag is expected to be false, and so is IsUnicode.
            Assert.False(OS.IsWinNT || OS.IsWin2k || OS.IsWinXP || OS.IsWinVista || OS.IsWin7 || OS.IsWin8 || OS.IsWinME);
        }

        [Fact]
        public void FoldersComeFromTheSystem()
        {
            Assert.Equal(Path.GetTempPath(), OS.TempDirectory);
            string windir = Environment.GetEnvironmentVariable("WINDIR");
            try
            {
                Environment.SetEnvironmentVariable("WINDIR", "/opt/windows");
                Assert.Equal("/opt/windows", OS.WindowDirectory);
                Environment.SetEnvironmentVariable("WINDIR", null);
                // With WINDIR unset, the property throws Win32Exception rather than returning
                // null.
                Assert.Throws<Win32Exception>(() => OS.WindowDirectory);
            }
            finally
            {
                // Restores the earlier value; a null earlier value removes the variable again.
                Environment.SetEnvironmentVariable("WINDIR", windir);
            }
        }

        [Fact]
        public void StringsAreCutAndJoined()
        {
            // Chop drops the last separator and everything after it.
            Assert.Equal("a/b", StringHelper.Chop("a/b/c", "/"));
            Assert.Equal("abc", StringHelper.Chop("abc", "/"));
            // A separator at index 0 is not cut, so "/abc" comes back whole.
            Assert.Equal("/abc", StringHelper.Chop("/abc", "/"));
            Assert.Equal("file.txt", StringHelper.ClipToLast(@"dir\file.txt", '\\'));
            // A trailing separator leaves nothing after it, and the whole input is returned.
            Assert.Equal("dir\\", StringHelper.ClipToLast("dir\\", '\\'));
            Assert.Equal("b", StringHelper.ClipToLastString("a::x::b", "::"));
            Assert.Equal("ab", StringHelper.ClipToLastString("ab", "::"));
            // The second argument is used only for its length, so two characters are removed even
            // though "xy" never occurs.
            Assert.Equal("cd", StringHelper.RemoveFirst("abcd", "xy"));
            // Text before the first separator is dropped and the separator is kept. A missing
            // separator throws an ArgumentException or a subclass.
            Assert.Equal("=cd", StringHelper.RemoveFirstChar("ab=cd", "="));
            Assert.ThrowsAny<ArgumentException>(() => StringHelper.RemoveFirstChar("abcd", "="));
            // Only the text before the first "." is kept, so "name.tar.gz" gives "name".
            Assert.Equal("name", StringHelper.ClipToFirstString("name.tar.gz", "."));
            Assert.ThrowsAny<ArgumentException>(() => StringHelper.ClipToFirstString("name", "."));

            // The delimiter goes before every item, the first one included.
            Assert.Equal(",1,2", StringHelper.GetJoinedStringDelimFirst(",", 1, 2));
            Assert.Equal("1, 2, 3", StringHelper.GetJoinedString(", ", 1, 2, 3));
            // No items give the empty string.
            Assert.Equal("", StringHelper.GetJoinedString(",", new int[0]));
            Assert.Equal("a;b", StringHelper.GetJoinedString(";", "a", "b"));
            Assert.Equal("", StringHelper.GetJoinedString(";", ""));
        }

        [Fact]
        public void TupleGetsANewFirstItem()
        {
            var t = Tuple.Create(1, "x");
            Assert.Equal(Tuple.Create(2, "x"), t.WhereItem1Is(2));
            // WhereItem1Is returns a new tuple and leaves the original's Item1 at 1.
            Assert.Equal(1, t.Item1);
        }
    }
}
