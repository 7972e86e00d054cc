using System;
using NORNERIO.Utility.IntPtrExtension;

namespace NORNERIO.Utility
{
    public sealed class Macros
    {
        public static int GET_X_LPARAM(IntPtr lParam)
        {
            // For lParam 0x00640032, X is 0x32 (50) and Y is 0x64 (100). Each word is signed, so
            // a position left of or above the primary monitor is negative.
            return (short)lParam.LoWord();
        }

        public static int GET_Y_LPARAM(IntPtr lParam)
        {
            return (short)lParam.HiWord();
        }

        public static bool IS_INTRESOURCE(IntPtr value)
        {
            // Values up to 0xFFFF are treated as integer resource IDs rather than string pointers.
            return (value.ToInt64() <= 0xFFFFL);
        }
    }
}
