/*
 * Native stock-icon record; cbSize must hold Marshal.SizeOf of this struct, and szPath is a
 * 260-character inline buffer.
 */
using System;
using System.Runtime.InteropServices;

namespace NORNERIO.Utility.Shell
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct SHSTOCKICONINFO
    {
        public int cbSize;
        public IntPtr hIcon;
        public int iSysImageIndex;
        public int iIcon;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szPath;
    }
}
