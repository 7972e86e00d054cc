using System;
using NORNERIO.Utility;
using NORNERIO.Utility.IntPtrExtension;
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
                bool ok = int.TryParse(test, out value);
                return Tuple.Create(ok, value);
            }
        }

        [Fact]
        public void ParseHelperAnswersThroughTheChecker()
        {
            var helper = new ParseHelper<int>(new IntChecker());
            Assert.Equal(Tuple.Create(true, 42), helper.CanBeParsed("42"));
            Assert.False(helper.CanBeParsed("x").Item1);
        }

        [Fact]
        public void SafeEqualsComparesTheChosenWord()
        {
            var p = new IntPtr(0x00640032);
            Assert.True(p.SafeEquals(IntPtrPart.LoWord, (ushort)0x32));
            Assert.True(p.SafeEquals(IntPtrPart.HiWord, (ushort)0x64));
            Assert.False(p.SafeEquals(IntPtrPart.HiWord, (ushort)0x32));
            Assert.True(p.SafeEquals(IntPtrPart.Full, 0x00640032));
        }
    }
}
