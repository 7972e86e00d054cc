/*
 * Reports facts about the running Windows system: whether it is 64-bit, which release it is, and
 * the paths of its temp and Windows directories. The release is classified once into the ordered
 * OSVersion enum, and the Is* properties compare against that stored value, so most of them mean
 * "this release or later". Is64bitOS and the two directory properties call the Windows wrapper on
 * every read.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;

namespace NORNERIO.Utility
{
    public static class OS
    {
        public static bool Is64bitOS
        {
            get
            {
                // note: если процесс 64битный, то он запущен на 64битной OS.
                if (IntPtr.Size == 8)
                    return true;

                // Примечание: 32bit process on 64bit OS
                IntPtr hKernel32 = Windows.GetModuleHandle("Kernel32.dll");
                // IsWow64Process is called only when Kernel32 exports it. If it is missing or the
                // call fails, a 32-bit process reports a 32-bit OS.
                if (hKernel32 != IntPtr.Zero && Windows.GetProcAddress(hKernel32, "IsWow64Process") != IntPtr.Zero)
                {
                    var wow64Process = false;
                    if (Windows.IsWow64Process(Windows.GetCurrentProcess(), out wow64Process))
                        return wow64Process;
                }
                return false;
            }
        }

        /// <summary>
        /// Declaration order is the order the Is* properties compare in, so a newer release has to
        /// be placed after the releases it follows.
        /// </summary>
        private enum OSVersion
        {
            Unknown = 0,
            Win98,
            WinME,
            WinNT,
            Win2k,
            WinXP,
            WinVista,
            Win7,
            Win8
        }

        private static readonly Guid InvalidUUID = new Guid("FFFFFFFF-FFFF-FFFF-FFFF-FFFFFFFFFFFF");

        /// <summary>
        /// Classified once, so every Is* check reuses the same value.
        /// </summary>
        private static readonly OSVersion Version = GetVersion();

        private static OSVersion GetVersion()
        {
            switch (Environment.OSVersion.Platform)
            {
                case PlatformID.Win32Windows:
                    if (Environment.OSVersion.Version.Major == 4)
                    {
                        // Minor 10 through 89 is Win98 and 90 or above is WinME. Any other
                        // Win32Windows version falls through to Unknown.
                        if (Environment.OSVersion.Version.Minor < 90 && Environment.OSVersion.Version.Minor >= 10)
                            return OSVersion.Win98;
                        if (Environment.OSVersion.Version.Minor >= 90)
                            return OSVersion.WinME;
                    }
                    break;
                case PlatformID.Win32NT:
                    switch (Environment.OSVersion.Version.Major)
                    {
                        case 4:
                            return OSVersion.WinNT;
                        case 5:
                            // Under major 5, minor 0 is Win2k and any higher minor is XP. Under
                            // major 6, 0 is Vista, 1 is Win7 and 2 or above is Win8.
                            return (Environment.OSVersion.Version.Minor <= 0) ? OSVersion.Win2k : OSVersion.WinXP;
                        case 6:
                            if (Environment.OSVersion.Version.Minor >= 2)
                                return OSVersion.Win8;
                            else
                                return (Environment.OSVersion.Version.Minor <= 0) ? OSVersion.WinVista : OSVersion.Win7;
                        // Any other NT major, such as 10, is reported as Win8.
                        default:
                            return OSVersion.Win8;
                    }
            }
            return OSVersion.Unknown;
        }
        public static bool IsUnicode
        {
            get
            {
                // Only the NT platform counts as Unicode; Win32Windows releases such as 98 and ME
                // do not.
                return (Environment.OSVersion.Platform == PlatformID.Win32NT);
            }
        }
        public static bool IsWin2k
        {
            get
            {
                // Because the test is >=, IsWin2k is also true on XP, Vista, 7 and 8. IsWinME is
                // the only property that tests equality.
                return (Version >= OSVersion.Win2k);
            }
        }
        public static bool IsWin7
        {
            get
            {
                return (Version >= OSVersion.Win7);
            }
        }
        public static bool IsWin8
        {
            get
            {
                return (Version >= OSVersion.Win8);
            }
        }
        public static bool IsWinME
        {
            get
            {
                return (Version == OSVersion.WinME);
            }
        }
        public static bool IsWinNT
        {
            get
            {
                return (Version >= OSVersion.WinNT);
            }
        }
        public static bool IsWinVista
        {
            get
            {
                return (Version >= OSVersion.WinVista);
            }
        }
        public static bool IsWinXP
        {
            get
            {
                return (Version >= OSVersion.WinXP);
            }
        }

        public static string TempDirectory
        {
            get
            {
                var buf = new StringBuilder(260);
                // GetTempPath takes the length first, while GetWindowsDirectory below takes the
                // buffer first. In both, a zero return is treated as failure and raised as a
                // Win32Exception.
                if (Windows.GetTempPath(buf.Capacity, buf) == 0)
                {
                    throw new Win32Exception();
                }
                return buf.ToString();
            }
        }

        public static string WindowDirectory
        {
            get
            {
                var buf = new StringBuilder(260);
                if (Windows.GetWindowsDirectory(buf, buf.Capacity) == 0)
                {
                    throw new Win32Exception();
                }
                return buf.ToString();
            }
        }
    }
}
