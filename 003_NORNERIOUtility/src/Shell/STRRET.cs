/*
 * Native union of a type tag and a string location; pOleStr and uOffset overlap at offset 4.
 */
using System;
using System.Runtime.InteropServices;

namespace NORNERIO.Utility.Shell
{
    [StructLayout(LayoutKind.Explicit, Size = 264)]
    public struct STRRET
    {
        [FieldOffset(0)]
        public STRRET_TYPE uType;

        [FieldOffset(4)]
        public IntPtr pOleStr;

        [FieldOffset(4)]
        public uint uOffset;
    }
}
